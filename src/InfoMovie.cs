/*
 * Displays the movie the main window has selected and lets the user fetch a new cover or fanart
 * for it, or open an info search. On Load it takes the movie from MainWindow.CollMovies at
 * SelMovie, fills the labels and draws both pictures through ShowPicture. A successful picture
 * search updates the Movie object, its row in CollAllMoviesFound, the main window's texture and
 * this dialog's picture box in turn, then writes the whole table to MainWindow.MoviesXML.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MoviesCollection2
{
	/// <summary>
	/// Details of the hovered movie of the wall, with searches for its cover, fanart and info.
	/// </summary>
	public class InfoMovie : Form
	{
		private IContainer components;
		internal Label label1;
		internal Label lblTitle;
		internal Label label2;
		internal Label lblFileName;
		internal Label label3;
		internal Label lblDateAdded;
		internal Label label4;
		internal Label lblSize;
		internal Label label5;
		internal Label lblDuration;
		internal Label label6;
		internal Label lblVideoCodec;
		internal Label label7;
		internal Label lblAudioCodec;
		internal Label label8;
		internal Label lblSubtitles;
		internal PictureBox pbCover;
		internal PictureBox pbFanart;
		internal Button btnSearchCover;
		internal Button btnSearchFanart;
		internal Button btnSearchInfo;
		internal Button btnClose;
		/// <summary>
		/// Must be assigned before the form is shown, since InfoMovie_Load reads the selection
		/// through it.
		/// </summary>
		public Start MainWindow;
		private Movie movie;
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
			this.label1 = new Label();
			this.lblTitle = new Label();
			this.label2 = new Label();
			this.lblFileName = new Label();
			this.label3 = new Label();
			this.lblDateAdded = new Label();
			this.label4 = new Label();
			this.lblSize = new Label();
			this.label5 = new Label();
			this.lblDuration = new Label();
			this.label6 = new Label();
			this.lblVideoCodec = new Label();
			this.label7 = new Label();
			this.lblAudioCodec = new Label();
			this.label8 = new Label();
			this.lblSubtitles = new Label();
			this.pbCover = new PictureBox();
			this.pbFanart = new PictureBox();
			this.btnSearchCover = new Button();
			this.btnSearchFanart = new Button();
			this.btnSearchInfo = new Button();
			this.btnClose = new Button();
			base.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label1.Location = new Point(12, 12);
			this.label1.Name = "label1";
			this.label1.Size = new Size(0, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Title";
			this.lblTitle.AutoSize = true;
			this.lblTitle.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblTitle.Location = new Point(110, 12);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(0, 16);
			this.lblTitle.TabIndex = 1;
			this.label2.AutoSize = true;
			this.label2.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label2.Location = new Point(12, 36);
			this.label2.Name = "label2";
			this.label2.Size = new Size(0, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "File";
			this.lblFileName.AutoSize = true;
			this.lblFileName.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblFileName.Location = new Point(110, 36);
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.Size = new Size(0, 16);
			this.lblFileName.TabIndex = 3;
			this.label3.AutoSize = true;
			this.label3.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label3.Location = new Point(12, 60);
			this.label3.Name = "label3";
			this.label3.Size = new Size(0, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Date added";
			this.lblDateAdded.AutoSize = true;
			this.lblDateAdded.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblDateAdded.Location = new Point(110, 60);
			this.lblDateAdded.Name = "lblDateAdded";
			this.lblDateAdded.Size = new Size(0, 16);
			this.lblDateAdded.TabIndex = 5;
			this.label4.AutoSize = true;
			this.label4.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label4.Location = new Point(12, 84);
			this.label4.Name = "label4";
			this.label4.Size = new Size(0, 16);
			this.label4.TabIndex = 6;
			this.label4.Text = "Size";
			this.lblSize.AutoSize = true;
			this.lblSize.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblSize.Location = new Point(110, 84);
			this.lblSize.Name = "lblSize";
			this.lblSize.Size = new Size(0, 16);
			this.lblSize.TabIndex = 7;
			this.label5.AutoSize = true;
			this.label5.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label5.Location = new Point(12, 108);
			this.label5.Name = "label5";
			this.label5.Size = new Size(0, 16);
			this.label5.TabIndex = 8;
			this.label5.Text = "Duration";
			this.lblDuration.AutoSize = true;
			this.lblDuration.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblDuration.Location = new Point(110, 108);
			this.lblDuration.Name = "lblDuration";
			this.lblDuration.Size = new Size(0, 16);
			this.lblDuration.TabIndex = 9;
			this.label6.AutoSize = true;
			this.label6.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label6.Location = new Point(12, 132);
			this.label6.Name = "label6";
			this.label6.Size = new Size(0, 16);
			this.label6.TabIndex = 10;
			this.label6.Text = "Video codec";
			this.lblVideoCodec.AutoSize = true;
			this.lblVideoCodec.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblVideoCodec.Location = new Point(110, 132);
			this.lblVideoCodec.Name = "lblVideoCodec";
			this.lblVideoCodec.Size = new Size(0, 16);
			this.lblVideoCodec.TabIndex = 11;
			this.label7.AutoSize = true;
			this.label7.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label7.Location = new Point(12, 156);
			this.label7.Name = "label7";
			this.label7.Size = new Size(0, 16);
			this.label7.TabIndex = 12;
			this.label7.Text = "Audio codec";
			this.lblAudioCodec.AutoSize = true;
			this.lblAudioCodec.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblAudioCodec.Location = new Point(110, 156);
			this.lblAudioCodec.Name = "lblAudioCodec";
			this.lblAudioCodec.Size = new Size(0, 16);
			this.lblAudioCodec.TabIndex = 13;
			this.label8.AutoSize = true;
			this.label8.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label8.Location = new Point(12, 180);
			this.label8.Name = "label8";
			this.label8.Size = new Size(0, 16);
			this.label8.TabIndex = 14;
			this.label8.Text = "Subtitles";
			this.lblSubtitles.AutoSize = true;
			this.lblSubtitles.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblSubtitles.Location = new Point(110, 180);
			this.lblSubtitles.Name = "lblSubtitles";
			this.lblSubtitles.Size = new Size(0, 16);
			this.lblSubtitles.TabIndex = 15;
			((ISupportInitialize)this.pbCover).BeginInit();
			this.pbCover.BorderStyle = BorderStyle.FixedSingle;
			this.pbCover.Location = new Point(12, 210);
			this.pbCover.Name = "pbCover";
			this.pbCover.Size = new Size(180, 252);
			this.pbCover.SizeMode = PictureBoxSizeMode.Zoom;
			this.pbCover.TabIndex = 16;
			this.pbCover.TabStop = false;
			((ISupportInitialize)this.pbFanart).BeginInit();
			this.pbFanart.BorderStyle = BorderStyle.FixedSingle;
			this.pbFanart.Location = new Point(204, 210);
			this.pbFanart.Name = "pbFanart";
			this.pbFanart.Size = new Size(448, 252);
			this.pbFanart.SizeMode = PictureBoxSizeMode.Zoom;
			this.pbFanart.TabIndex = 17;
			this.pbFanart.TabStop = false;
			this.btnSearchCover.Font = new Font("Verdana", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnSearchCover.Location = new Point(12, 474);
			this.btnSearchCover.Name = "btnSearchCover";
			this.btnSearchCover.Size = new Size(130, 30);
			this.btnSearchCover.TabIndex = 18;
			this.btnSearchCover.Text = "Search cover";
			this.btnSearchCover.UseVisualStyleBackColor = true;
			this.btnSearchCover.Click += new System.EventHandler(this.btnSearchCover_Click);
			this.btnSearchFanart.Font = new Font("Verdana", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnSearchFanart.Location = new Point(148, 474);
			this.btnSearchFanart.Name = "btnSearchFanart";
			this.btnSearchFanart.Size = new Size(130, 30);
			this.btnSearchFanart.TabIndex = 19;
			this.btnSearchFanart.Text = "Search fanart";
			this.btnSearchFanart.UseVisualStyleBackColor = true;
			this.btnSearchFanart.Click += new System.EventHandler(this.btnSearchFanart_Click);
			this.btnSearchInfo.Font = new Font("Verdana", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnSearchInfo.Location = new Point(284, 474);
			this.btnSearchInfo.Name = "btnSearchInfo";
			this.btnSearchInfo.Size = new Size(130, 30);
			this.btnSearchInfo.TabIndex = 20;
			this.btnSearchInfo.Text = "Search info";
			this.btnSearchInfo.UseVisualStyleBackColor = true;
			this.btnSearchInfo.Click += new System.EventHandler(this.btnSearchInfo_Click);
			this.btnClose.Font = new Font("Verdana", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnClose.Location = new Point(538, 474);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(114, 30);
			this.btnClose.TabIndex = 21;
			this.btnClose.Text = "Close";
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.UseVisualStyleBackColor = true;
			base.AutoScaleDimensions = new SizeF(7f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.btnClose;
			base.ClientSize = new Size(664, 516);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.lblTitle);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.lblFileName);
			base.Controls.Add(this.label3);
			base.Controls.Add(this.lblDateAdded);
			base.Controls.Add(this.label4);
			base.Controls.Add(this.lblSize);
			base.Controls.Add(this.label5);
			base.Controls.Add(this.lblDuration);
			base.Controls.Add(this.label6);
			base.Controls.Add(this.lblVideoCodec);
			base.Controls.Add(this.label7);
			base.Controls.Add(this.lblAudioCodec);
			base.Controls.Add(this.label8);
			base.Controls.Add(this.lblSubtitles);
			base.Controls.Add(this.pbCover);
			base.Controls.Add(this.pbFanart);
			base.Controls.Add(this.btnSearchCover);
			base.Controls.Add(this.btnSearchFanart);
			base.Controls.Add(this.btnSearchInfo);
			base.Controls.Add(this.btnClose);
			this.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "InfoMovie";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Movies Collection 2 - Movie Info";
			base.Load += new System.EventHandler(this.InfoMovie_Load);
			((ISupportInitialize)this.pbCover).EndInit();
			((ISupportInitialize)this.pbFanart).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		public InfoMovie()
		{
			this.InitializeComponent();
		}
		private void InfoMovie_Load(object sender, EventArgs e)
		{
			// The movie is fixed at Load; later changes of SelMovie do not reach an open dialog.
			this.movie = this.MainWindow.CollMovies[this.MainWindow.SelMovie];
			this.lblTitle.Text = this.movie.Title;
			this.lblFileName.Text = this.movie.FileName;
			this.lblDateAdded.Text = this.movie.DateAdded.ToString();
			this.lblSize.Text = Utility.ConvertBytes(this.movie.FileSize);
			this.lblDuration.Text = this.movie.Duration;
			this.lblVideoCodec.Text = this.movie.VideoCodec;
			this.lblAudioCodec.Text = this.movie.AudioCodec;
			this.lblSubtitles.Text = this.movie.Subtitles ? "Yes" : "No";
			this.ShowPicture(this.pbCover, this.movie.CoverFileName);
			this.ShowPicture(this.pbFanart, this.movie.FanartFileName);
		}
		/// <summary>
		/// Disposes the previous image first, so repeated searches do not pile up bitmaps; an empty
		/// path, a missing file or null (for which File.Exists returns false) leaves the box blank.
		/// </summary>
		private void ShowPicture(PictureBox pictureBox, string fileName)
		{
			if (pictureBox.Image != null)
			{
				pictureBox.Image.Dispose();
				pictureBox.Image = null;
			}
			if (fileName != string.Empty && File.Exists(fileName))
			{
				// Read through a stream and copied, so that the file is not kept open.
				using (FileStream stream = File.OpenRead(fileName))
				{
					using (Image image = Image.FromStream(stream))
					{
						pictureBox.Image = new Bitmap(image);
					}
				}
			}
		}
		/// <summary>
		/// Any typeImage other than "cover" is treated as fanart. For a movie titled Alien and
		/// "cover" the target is CoversPath\Alien.jpg; when the search returns false nothing is
		/// changed or saved.
		/// </summary>
		private void SearchImage(string typeImage)
		{
			// SearchImages saves the chosen picture as Title.jpg in the covers or fanarts folder.
			string fileName = Path.Combine(typeImage == "cover" ? Properties.Settings.Default.CoversPath : Properties.Settings.Default.FanartsPath, this.movie.Title + ".jpg");
			if (Utility.SearchImage(typeImage, this.movie.Title, fileName))
			{
				// Rows.Find searches the primary key, so this relies on file names being the
				// table's key.
				DataRow row = this.MainWindow.CollAllMoviesFound.Rows.Find(this.movie.FileName);
				if (typeImage == "cover")
				{
					this.movie.CoverFileName = fileName;
					row["CoverFileName"] = fileName;
					this.MainWindow.LoadCover(ref this.movie, true);
					this.ShowPicture(this.pbCover, fileName);
				}
				else
				{
					this.movie.FanartFileName = fileName;
					row["FanartFileName"] = fileName;
					this.MainWindow.LoadFanart(ref this.movie, true);
					this.ShowPicture(this.pbFanart, fileName);
				}
				this.MainWindow.CollAllMoviesFound.WriteXml(this.MainWindow.MoviesXML);
				// The wall takes the new fanart on the next hover.
				this.MainWindow.FanartID = -1;
			}
		}
		private void btnSearchCover_Click(object sender, EventArgs e)
		{
			this.SearchImage("cover");
		}
		private void btnSearchFanart_Click(object sender, EventArgs e)
		{
			this.SearchImage("fanart");
		}
		private void btnSearchInfo_Click(object sender, EventArgs e)
		{
			try
			{
				// The title is appended in single quotes to the InfoSearch setting; any exception
				// from the open is swallowed, so nothing is shown when it fails.
				Utility.ShellOpen(Properties.Settings.Default.InfoSearch + "'" + this.movie.Title + "'");
			}
			catch (Exception)
			{
			}
		}
	}
}
