/*
 * A dialog that searches the web for images through Utility and lists their thumbnails.
 * Double-clicking a thumbnail previews the full image, and Ok saves the selected image as a cover,
 * fanart or wallpaper JPEG. The caller sets TypeImage and Title before showing the form, because
 * Load and Ok read both. Each search fills three parallel lists that share an index. The
 * full-image URL is the key in both the ImageList and the ListView, and that key ties each list
 * item back to its URL and size. The size and result-count choices are saved to the application
 * settings on every search.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace MoviesCollection2
{
	public class SearchImages : Form
	{
		private IContainer components;
		internal Label Label17;
		internal NumericUpDown nudMaxSearchImagesResults;
		internal ComboBox cmbImmSize;
		internal Label Label2;
		internal Label Label1;
		internal Button btnOk;
		internal Button btnCancel;
		internal Button btnSearch;
		internal TextBox txtSearch;
		internal ImageList ilImages;
		internal Label lblState;
		internal ListView lvImages;
		internal ComboBox cmbAspect;
		internal Label label3;
		/// <summary>
		/// Must be set before the form loads, because a null value makes ToLower throw in Load. It
		/// is matched case-insensitively against "cover", "fanart" and "wallpaper".
		/// </summary>
		public string TypeImage;
		/// <summary>
		/// The file name stem for a saved cover or fanart. For example, Title "Alien" becomes
		/// Alien.jpg in the configured folder.
		/// </summary>
		public string Title;
		/// <summary>
		/// These three lists run in parallel: entry i of each describes the same result.
		/// ImagesResults holds full-image URLs, which also serve as image keys.
		/// </summary>
		private List<string> ImagesResults;
		private List<string> ImagesResultsSizes;
		private List<string> ImagesResultsThumbs;
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(SearchImages));
			this.Label17 = new Label();
			this.nudMaxSearchImagesResults = new NumericUpDown();
			this.cmbImmSize = new ComboBox();
			this.Label2 = new Label();
			this.Label1 = new Label();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.btnSearch = new Button();
			this.txtSearch = new TextBox();
			this.ilImages = new ImageList(this.components);
			this.lblState = new Label();
			this.lvImages = new ListView();
			this.cmbAspect = new ComboBox();
			this.label3 = new Label();
			((ISupportInitialize)this.nudMaxSearchImagesResults).BeginInit();
			base.SuspendLayout();
			this.Label17.AutoSize = true;
			this.Label17.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.Label17.Location = new Point(13, 58);
			this.Label17.Name = "Label17";
			this.Label17.Size = new Size(73, 16);
			this.Label17.TabIndex = 2;
			this.Label17.Text = "Max results";
			this.nudMaxSearchImagesResults.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.nudMaxSearchImagesResults.Location = new Point(92, 56);
			this.nudMaxSearchImagesResults.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
			this.nudMaxSearchImagesResults.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudMaxSearchImagesResults.Name = "nudMaxSearchImagesResults";
			this.nudMaxSearchImagesResults.Size = new Size(62, 23);
			this.nudMaxSearchImagesResults.TabIndex = 3;
			this.nudMaxSearchImagesResults.TextAlign = HorizontalAlignment.Center;
			this.nudMaxSearchImagesResults.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.cmbImmSize.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbImmSize.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.cmbImmSize.FormattingEnabled = true;
			this.cmbImmSize.Items.AddRange(new object[]
			{
				"All",
				"Icon",
				"Medium",
				"Large"
			});
			this.cmbImmSize.Location = new Point(261, 55);
			this.cmbImmSize.Name = "cmbImmSize";
			this.cmbImmSize.Size = new Size(141, 24);
			this.cmbImmSize.TabIndex = 5;
			this.Label2.AutoSize = true;
			this.Label2.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.Label2.Location = new Point(179, 58);
			this.Label2.Name = "Label2";
			this.Label2.Size = new Size(76, 16);
			this.Label2.TabIndex = 4;
			this.Label2.Text = "Images size";
			this.Label1.AutoSize = true;
			this.Label1.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.Label1.Location = new Point(10, 18);
			this.Label1.Name = "Label1";
			this.Label1.Size = new Size(73, 16);
			this.Label1.TabIndex = 0;
			this.Label1.Text = "Search text";
			this.btnOk.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnOk.Font = new Font("Verdana", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnOk.Location = new Point(523, 467);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(114, 33);
			this.btnOk.TabIndex = 11;
			this.btnOk.Text = "Ok";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			this.btnCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Font = new Font("Verdana", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnCancel.Location = new Point(643, 467);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(114, 33);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.btnSearch.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.btnSearch.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnSearch.Location = new Point(643, 50);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new Size(114, 33);
			this.btnSearch.TabIndex = 8;
			this.btnSearch.Text = "Search";
			this.btnSearch.UseVisualStyleBackColor = true;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.txtSearch.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.txtSearch.Font = new Font("Tahoma", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtSearch.Location = new Point(89, 12);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.Size = new Size(668, 27);
			this.txtSearch.TabIndex = 1;
			this.ilImages.ColorDepth = ColorDepth.Depth32Bit;
			this.ilImages.ImageSize = new Size(128, 128);
			this.ilImages.TransparentColor = Color.Transparent;
			this.lblState.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.lblState.AutoSize = true;
			this.lblState.Font = new Font("Tahoma", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblState.Location = new Point(12, 472);
			this.lblState.Name = "lblState";
			this.lblState.Size = new Size(0, 19);
			this.lblState.TabIndex = 10;
			this.lvImages.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.lvImages.Cursor = Cursors.Hand;
			this.lvImages.LargeImageList = this.ilImages;
			this.lvImages.Location = new Point(13, 89);
			this.lvImages.MultiSelect = false;
			this.lvImages.Name = "lvImages";
			this.lvImages.Size = new Size(744, 372);
			this.lvImages.TabIndex = 9;
			this.lvImages.UseCompatibleStateImageBehavior = false;
			this.lvImages.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvImages_MouseDoubleClick);
			this.cmbAspect.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbAspect.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.cmbAspect.FormattingEnabled = true;
			this.cmbAspect.Items.AddRange(new object[]
			{
				"All",
				"Tall",
				"Wide",
				"Square",
				"Extra Wide"
			});
			this.cmbAspect.Location = new Point(481, 55);
			this.cmbAspect.Name = "cmbAspect";
			this.cmbAspect.Size = new Size(141, 24);
			this.cmbAspect.TabIndex = 7;
			this.label3.AutoSize = true;
			this.label3.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label3.Location = new Point(429, 58);
			this.label3.Name = "label3";
			this.label3.Size = new Size(46, 16);
			this.label3.TabIndex = 6;
			this.label3.Text = "Aspect";
			base.AcceptButton = this.btnSearch;
			base.AutoScaleDimensions = new SizeF(7f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.btnCancel;
			base.ClientSize = new Size(769, 512);
			base.Controls.Add(this.cmbAspect);
			base.Controls.Add(this.label3);
			base.Controls.Add(this.lvImages);
			base.Controls.Add(this.lblState);
			base.Controls.Add(this.Label17);
			base.Controls.Add(this.nudMaxSearchImagesResults);
			base.Controls.Add(this.cmbImmSize);
			base.Controls.Add(this.Label2);
			base.Controls.Add(this.Label1);
			base.Controls.Add(this.btnOk);
			base.Controls.Add(this.btnCancel);
			base.Controls.Add(this.btnSearch);
			base.Controls.Add(this.txtSearch);
			this.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.Icon = ((Icon)componentResourceManager.GetObject("$this.Icon"));
			base.MinimizeBox = false;
			base.Name = "SearchImages";
			base.SizeGripStyle = SizeGripStyle.Show;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Movies Collection 2 - Search Images";
			base.Load += new System.EventHandler(this.SearchImages_Load);
			((ISupportInitialize)this.nudMaxSearchImagesResults).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		public SearchImages()
		{
			this.InitializeComponent();
		}
		/// <summary>
		/// Restores the last size and result count. Then it picks a default aspect from TypeImage:
		/// cover gives Tall, fanart gives Wide, and anything else gives All.
		/// </summary>
		private void SearchImages_Load(object sender, EventArgs e)
		{
			this.cmbImmSize.Text = Properties.Settings.Default.ImagesSize;
			this.nudMaxSearchImagesResults.Value = Properties.Settings.Default.MaxSearchImagesResults;
			if (this.TypeImage.ToLower() == "cover")
			{
				this.cmbAspect.Text = "Tall";
				return;
			}
			if (this.TypeImage.ToLower() == "fanart")
			{
				this.cmbAspect.Text = "Wide";
				return;
			}
			this.cmbAspect.Text = "All";
		}
		/// <summary>
		/// Saves the chosen options, clears the previous results, maps each label to a short code,
		/// runs the search, then downloads thumbnails one at a time.
		/// </summary>
		private void btnSearch_Click(object sender, EventArgs e)
		{
			Properties.Settings.Default.ImagesSize = this.cmbImmSize.Text;
			Properties.Settings.Default.MaxSearchImagesResults = (int)this.nudMaxSearchImagesResults.Value;
			Properties.Settings.Default.Save();
			this.ilImages.Images.Clear();
			this.lvImages.Items.Clear();
			// ImagesResults stays null until the first successful search.
			if (this.ImagesResults != null)
			{
				this.ImagesResults.Clear();
			}
			this.lblState.Text = "Searching";
			// Lets the state label repaint before the blocking network call.
			Application.DoEvents();
			// Maps each label to the code passed to the search, for example "Medium" becomes "m"
			// and "All" becomes an empty string.
			string sizeCode = this.cmbImmSize.Text;
			if (sizeCode == "All")
			{
				sizeCode = string.Empty;
			}
			if (sizeCode == "Icon")
			{
				sizeCode = "i";
			}
			if (sizeCode == "Medium")
			{
				sizeCode = "m";
			}
			if (sizeCode == "Large")
			{
				sizeCode = "l";
			}
			string aspectCode = this.cmbAspect.Text;
			if (aspectCode == "All")
			{
				aspectCode = string.Empty;
			}
			if (aspectCode == "Tall")
			{
				aspectCode = "t";
			}
			if (aspectCode == "Wide")
			{
				aspectCode = "w";
			}
			if (aspectCode == "Square")
			{
				aspectCode = "s";
			}
			if (aspectCode == "Extra Wide")
			{
				aspectCode = "xw";
			}
			try
			{
				// Only the first element of the returned array is used. All three extractors then
				// parse that same text with the same result limit.
				string source = Utility.GoogleSearchImages(this.txtSearch.Text, (int)this.nudMaxSearchImagesResults.Value, sizeCode, aspectCode, "a", Properties.Settings.Default.ProxyName, Properties.Settings.Default.ProxyPort)[0];
				this.ImagesResults = Utility.ExtractImgURLs(source, (int)this.nudMaxSearchImagesResults.Value);
				this.ImagesResultsSizes = Utility.ExtractImgSizes(source, (int)this.nudMaxSearchImagesResults.Value);
				this.ImagesResultsThumbs = Utility.ExtractImgThumbURLs(source, (int)this.nudMaxSearchImagesResults.Value);
			}
			catch (Exception)
			{
				// The error is reported but not rethrown, so the code below still runs and the
				// form is re-enabled.
				MessageBox.Show("Problems with Servers! Try later!", "Movies Collection 2 - Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			// The form takes no clicks while the thumbnails load, so that no handler runs inside the
			// loop.
			this.Enabled = false;
			// Covers the case where no search has ever filled the lists.
			if (this.ImagesResults != null && this.ImagesResultsThumbs != null && this.ImagesResultsSizes != null)
			{
				// The loop runs over ImagesResults.Count and indexes the other two lists with the
				// same i. A thumbnail that fails to download or decode is skipped silently, so
				// that result gets no item.
				for (int i = 0; i < this.ImagesResults.Count; i++)
				{
					using (WebClient webClient = new WebClient())
					{
						try
						{
							Image thumbnail = Image.FromStream(new System.IO.MemoryStream(webClient.DownloadData(this.ImagesResultsThumbs[i])));
							// Keying the thumbnail by its full URL lets the ListViewItem find its
							// picture. Double-click and Ok later download the full image from that
							// same key.
							this.ilImages.Images.Add(this.ImagesResults[i], thumbnail);
							string caption = "Size " + this.ImagesResultsSizes[i];
							ListViewItem item = new ListViewItem(caption, this.ImagesResults[i]);
							this.lvImages.Items.Add(item);
						}
						catch (Exception)
						{
						}
					}
					// Appends one progress dot per result and removes the run once it reaches six.
					// For example, "Searching" plus six dots becomes "Searching" again.
					this.lblState.Text += ".";
					this.lblState.Text = this.lblState.Text.Replace("......", "");
					Application.DoEvents();
				}
			}
			this.Enabled = true;
			if (this.lvImages.Items.Count == 0)
			{
				this.lblState.Text = "No images found!";
				return;
			}
			this.lblState.Text = "Images founded: " + this.lvImages.Items.Count;
		}
		/// <summary>
		/// Downloads the selected full image by its key and shows it in a zooming, resizable dialog
		/// sized from the recorded dimensions.
		/// </summary>
		private void lvImages_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (this.lvImages.SelectedItems.Count > 0)
			{
				try
				{
					Image image = null;
					using (WebClient webClient = new WebClient())
					{
						try
						{
							image = Image.FromStream(new System.IO.MemoryStream(webClient.DownloadData(this.lvImages.SelectedItems[0].ImageKey)));
						}
						catch (Exception ex)
						{
							MessageBox.Show("Error: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						}
					}
					if (image != null)
					{
						// Looks up the key to find the result's size string and URL.
						int resultIndex = this.ImagesResults.IndexOf(this.lvImages.SelectedItems[0].ImageKey);
						using (Form form = new Form())
						{
							PictureBox pictureBox = new PictureBox();
							pictureBox.Left = 0;
							pictureBox.Top = 0;
							pictureBox.Visible = true;
							pictureBox.Dock = DockStyle.Fill;
							pictureBox.Image = image;
							pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
							form.Controls.Add(pictureBox);
							form.StartPosition = FormStartPosition.CenterScreen;
							form.FormBorderStyle = FormBorderStyle.Sizable;
							form.MinimizeBox = false;
							form.MaximizeBox = true;
							// The size string is expected as "WxH". For example, "800x600" gives a
							// window of 820 by 640. A value that does not parse throws and is
							// caught by the outer handler.
							form.Width = int.Parse(this.ImagesResultsSizes[resultIndex].Split('x')[0]) + 20;
							form.Height = int.Parse(this.ImagesResultsSizes[resultIndex].Split('x')[1]) + 40;
							form.ShowIcon = false;
							form.ShowInTaskbar = false;
							form.SizeGripStyle = SizeGripStyle.Show;
							form.Text = this.ImagesResults[resultIndex];
							form.ShowDialog();
						}
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show("Error: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}
		private void btnCancel_Click(object sender, EventArgs e)
		{
			base.Close();
		}
		/// <summary>
		/// Downloads the selected full image, saves it as a JPEG according to TypeImage, and
		/// closes. If nothing is selected, it does nothing. An unrecognised TypeImage closes the
		/// form without saving.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			if (this.lvImages.SelectedItems.Count > 0)
			{
				try
				{
					using (WebClient webClient = new WebClient())
					{
						try
						{
							Image image = Image.FromStream(new System.IO.MemoryStream(webClient.DownloadData(this.lvImages.SelectedItems[0].ImageKey)));
							if (this.TypeImage.ToLower() == "cover")
							{
								try
								{
									if (System.IO.File.Exists(System.IO.Path.Combine(Properties.Settings.Default.CoversPath, this.Title + ".jpg")))
									{
										// Forces pending finalizers to run first, so that any
										// unreferenced object still holding the file open releases
										// it before Delete.
										GC.Collect();
										GC.WaitForPendingFinalizers();
										System.IO.File.Delete(System.IO.Path.Combine(Properties.Settings.Default.CoversPath, this.Title + ".jpg"));
									}
								}
								catch (Exception ex)
								{
									// A failed delete is only reported, and Save is still
									// attempted afterwards.
									MessageBox.Show(ex.Message, "Error delete file", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								}
								image.Save(System.IO.Path.Combine(Properties.Settings.Default.CoversPath, this.Title + ".jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
							}
							else if (this.TypeImage.ToLower() == "fanart")
							{
								try
								{
									if (System.IO.File.Exists(System.IO.Path.Combine(Properties.Settings.Default.FanartsPath, this.Title + ".jpg")))
									{
										GC.Collect();
										GC.WaitForPendingFinalizers();
										System.IO.File.Delete(System.IO.Path.Combine(Properties.Settings.Default.FanartsPath, this.Title + ".jpg"));
									}
								}
								catch (Exception ex)
								{
									MessageBox.Show(ex.Message, "Error delete file", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								}
								image.Save(System.IO.Path.Combine(Properties.Settings.Default.FanartsPath, this.Title + ".jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
							}
							else if (this.TypeImage.ToLower() == "wallpaper")
							{
								try
								{
									// Wallpapers use a fixed file name in the current working
									// directory, not a settings folder.
									if (System.IO.File.Exists(System.IO.Path.Combine(Environment.CurrentDirectory, "Wallpaper.jpg")))
									{
										GC.Collect();
										GC.WaitForPendingFinalizers();
										System.IO.File.Delete(System.IO.Path.Combine(Environment.CurrentDirectory, "Wallpaper.jpg"));
									}
								}
								catch (Exception ex)
								{
									MessageBox.Show(ex.Message, "Error delete file", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								}
								image.Save(System.IO.Path.Combine(Environment.CurrentDirectory, "Wallpaper.jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
							}
							// The form closes only if the download and save did not throw. On an
							// error it stays open so another image can be chosen.
							base.Close();
						}
						catch (Exception ex)
						{
							MessageBox.Show("Error: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						}
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show("Error: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}
	}
}
