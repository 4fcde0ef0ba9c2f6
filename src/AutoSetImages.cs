/*
 * Runs a step-by-step image search over the main window's movie table and saves a cover or fanart
 * for each movie. A start button resets the layout and counters, then SearchImage handles one
 * movie per call. For that movie it queries an image search, lists the results, downloads and
 * previews the best-shaped one, and starts a countdown timer. When the countdown runs out, or the
 * user confirms, the image is saved as a JPEG and the table is written back to XML, and
 * SearchImage moves on to the next row. The form's size doubles as the running flag that
 * FormClosing checks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Windows.Forms;
namespace MoviesCollection2
{
    public partial class AutoSetImages : Form
    {
        /// <summary>
        /// Provides CollAllMoviesFound, the table walked row by row, and MoviesXML, the file that
        /// table is written to after each save; it must be assigned before either start button is
        /// used.
        /// </summary>
        public Start MainWindow;
        /// <summary>
        /// Compared with the exact strings "Covers" and "Fanarts"; when searching and saving, any
        /// value other than "Covers" follows the fanart branch.
        /// </summary>
        public string TypeImage;
        /// <summary>
        /// SelectedMovie indexes the table rows, SelectedResult indexes the current results,
        /// ImmNotSetFound counts movies left without an image, and OkTimeout is the countdown read
        /// by the timer.
        /// </summary>
        private int SelectedMovie, SelectedResult, ImmNotSetFound, OkTimeout = 5;
        private bool SetAllMovies; 
        /// <summary>
        /// Parallel lists from one search: entry i of the URL list matches entry i of the "WxH"
        /// size list and item i of lbListImages.
        /// </summary>
        private List<string> ImagesResults, ImagesResultsSizes;
        /// <summary>
        /// Downloaded images keyed by result index for the current movie, disposed and cleared for
        /// each new movie.
        /// </summary>
        private SortedList<int, Image> CollImages;

        public AutoSetImages()
        {
            InitializeComponent();
        }

        private void AutoSetImages_Load(object sender, EventArgs e)
        {
            // TypeImage must already be set here, since it is appended to the heading.
            lblText.Text += TypeImage;
            // Starting at MinimumSize keeps the closing prompt off until a run begins.
            this.Size = this.MinimumSize;
        }

        private void btnStartAll_Click(object sender, EventArgs e)
        {
            if (MainWindow.CollAllMoviesFound.Rows.Count == 0)
            {
                MessageBox.Show("There arent movies to set " + TypeImage.ToLower() + "!", "Movies Collection 2", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Answering No leaves the form idle and unchanged.
            if (MessageBox.Show("Are you sure to set images all "+TypeImage+"?" + Environment.NewLine + "(All the old " + TypeImage.ToLower() + " images will be overwritten)", "Request confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;
            StartEndProcedure(true);
            StartSetImages(true);
        }

        private void btnStartMissed_Click(object sender, EventArgs e)
        {
            if (MainWindow.CollAllMoviesFound.Rows.Count == 0)
            {
                MessageBox.Show("There arent movies to set " + TypeImage.ToLower() + "!", "Movies Collection 2", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (MessageBox.Show("Are you sure to set images of missed " + TypeImage + "?" , "Request confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;
            StartEndProcedure(true);
            StartSetImages(false);
        }

        /// <summary>
        /// Toggles between the idle and running layouts; the chosen size is also the state that
        /// AutoSetImages_FormClosing tests.
        /// </summary>
        private void StartEndProcedure(bool start)
        {
            btnStartAll.Enabled = !start;
            btnStartMissed.Enabled = !start;
            btnPrev.Enabled = start;
            btnNext.Enabled = start;
            btnOk.Enabled = start;
            btnPause.Enabled = start;
            btnSkip.Enabled = start;
            lblTitleMovie.Text = string.Empty;
            lblInfoImage.Text = string.Empty;
            lblNResult.Text = "Results";
            lblState.Text = string.Empty;
            lblState.Visible = false;
            lblNImage.Text = string.Empty;
            pbBarImages.Value = 0;
            lbListImages.Items.Clear();
            if (pbImage.Image != null)
            {
                pbImage.Image.Dispose();
                pbImage.Image = null;
            }
            this.Size = start ? this.MaximumSize : this.MinimumSize;
        }

        private void StartSetImages(bool AllMovies)
        {
            lblTitleMovie.Text = string.Empty;
            lblInfoImage.Text = string.Empty;
            lblNImage.Text = string.Empty;
            lblNResult.Text = string.Empty;
            if (pbImage.Image != null) { pbImage.Image.Dispose(); pbImage.Image = null; }
            pbBarImages.Value = 0;
            // The bar's Maximum is the movie count, and SearchImage uses it as the stop bound for
            // SelectedMovie.
            pbBarImages.Maximum = MainWindow.CollAllMoviesFound.Rows.Count;
            Application.DoEvents();
            this.SelectedResult = 0;
            this.SelectedMovie = 0;
            this.ImmNotSetFound = 0;
            this.SetAllMovies = AllMovies;
            SearchImage();
        }

        /// <summary>
        /// Handles the movie at SelectedMovie. Every path either starts the countdown, finishes the
        /// run, or increments SelectedMovie and calls itself for the next row.
        /// </summary>
        private void SearchImage()
        {
            lblState.Visible = false;
            lblState.Text = string.Empty;
            Application.DoEvents();
            // Past the last row, it reports movies left unset, then resets to the idle layout.
            if (SelectedMovie >= pbBarImages.Maximum)
            {
                if (this.ImmNotSetFound > 0)
                    MessageBox.Show("There are "+this.ImmNotSetFound+" "+ this.TypeImage + " not set! You can search and set " + this.TypeImage.ToLower()+" manually!", "Movies Collection 2", MessageBoxButtons.OK, MessageBoxIcon.Information);
                MessageBox.Show("Auto set " + TypeImage.ToLower() + " images completed.", "Movies Collection 2", MessageBoxButtons.OK, MessageBoxIcon.Information);
                StartEndProcedure(false);
                return;
            }
            // The bar advances for every row, including rows skipped because they already have an
            // image.
            pbBarImages.Increment(1);
            lblNImage.Text = "Movies " + this.TypeImage + " " + pbBarImages.Value + "/" + pbBarImages.Maximum;
            Application.DoEvents(); 
            System.Data.DataRow Row = MainWindow.CollAllMoviesFound.Rows[SelectedMovie];
            if (ImagesResults != null)
                ImagesResults.Clear();
            if (CollImages != null)
            {
                // Cached downloads belong to the previous movie, so they are disposed before the
                // cache is reused.
                foreach (Image I in CollImages.Values) if (I != null) I.Dispose();
                CollImages.Clear();
            }
            else
                CollImages = new SortedList<int, Image>();
            lbListImages.Items.Clear();
            if (pbImage.Image != null) { pbImage.Image.Dispose();  pbImage.Image = null; }
            Application.DoEvents();
            lblInfoImage.Text = string.Empty;
            Application.DoEvents(); 
            // In "Set all" mode every row is processed; otherwise only rows with an empty
            // CoverFileName or FanartFileName, matching TypeImage, are processed.
            if (this.SetAllMovies || (!this.SetAllMovies && this.TypeImage=="Covers" && Row["CoverFileName"].ToString() == string.Empty) || (!this.SetAllMovies && this.TypeImage == "Fanarts" && Row["FanartFileName"].ToString() == string.Empty))
            {
                lblTitleMovie.Text = Row["Title"].ToString();
                Application.DoEvents(); 
                lblState.Visible = true;
                lblState.Text = "Searching...";
                Application.DoEvents(); 
                try
                {
                    // Up to 32 results are requested for the quoted title, and the fourth argument
                    // differs between covers and fanarts. Any exception during the search or
                    // parsing ends the whole run, not just this movie.
                    string html = Utility.GoogleSearchImages("\"" + Row["Title"] + "\"", 32, string.Empty, (TypeImage == "Covers") ? "t" : "w", "a", Properties.Settings.Default.ProxyName, Properties.Settings.Default.ProxyPort)[0];
                    ImagesResults = Utility.ExtractImgURLs(html, 32);
                    ImagesResultsSizes = Utility.ExtractImgSizes(html, 32);
                }
                catch (Exception)
                {
                    MessageBox.Show("Problems with Servers! Try later!", "Movies Collection 2 - Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    StartEndProcedure(false);
                    return;
                }
                if (ImagesResults.Count > 0)
                {
                    for(int i=0;i<ImagesResults.Count;i++)
                        this.lbListImages.Items.Add((i + 1) + " (" + ImagesResultsSizes[i]+")");
                    // Starting from -1 makes SearchInResults scan from index 0.
                    SelectedResult = -1;
                    SearchInResults();
                    SetPictureBoxImage();
                    // If the best-shaped candidate failed to load, it tries index 0, and then the
                    // loop walks forward until some image loads or the list runs out.
                    if (pbImage.Image == null)
                    {
                        SelectedResult = 0;
                        SetPictureBoxImage();
                    }
                    while (pbImage.Image == null)
                    {
                        SelectedResult++;
                        if (SelectedResult >= ImagesResults.Count)
                            break;
                        SetPictureBoxImage();
                    }
                    // No result could be loaded, so the movie counts as not set and the run
                    // continues.
                    if (pbImage.Image == null)
                    {
                        this.ImmNotSetFound++;
                        this.SelectedMovie++;
                        SearchImage();
                        return;
                    }
                    // Five plus the first tick at zero gives about seven one-second ticks before
                    // the automatic save.
                    OkTimeout = 5;
                    tmrSetImage.Start();
                }
                else
                {
                    this.ImmNotSetFound++;
                    this.SelectedMovie++;
                    SearchImage();
                }
            }
            else
            {
                // Movies that already have an image in "only missed" mode are skipped without
                // searching.
                this.SelectedMovie++;
                SearchImage();
            }
        }

        /// <summary>
        /// Picks the first result after SelectedResult whose shape fits. Covers need height at
        /// least width plus 150, so 300x500 qualifies because 500 is at least 450. Fanarts need
        /// width at least height plus 200, so 1280x720 qualifies. If nothing matches,
        /// SelectedResult is left unchanged.
        /// </summary>
        private void SearchInResults()
        {
            for (int i = SelectedResult + 1; i < ImagesResults.Count; i++)
            {
                int W = int.Parse(ImagesResultsSizes[i].Split('x')[0]);
                int H = int.Parse(ImagesResultsSizes[i].Split('x')[1]);
                if ((this.TypeImage == "Covers" && H >= W + 150) || (this.TypeImage == "Fanarts" && W >= H + 200))
                {
                    SelectedResult = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Shows the result at SelectedResult, downloading it only the first time it is viewed for
        /// the current movie.
        /// </summary>
        private void SetPictureBoxImage()
        {
            if (pbImage.Image != null) { pbImage.Image.Dispose(); pbImage.Image = null; }
            Application.DoEvents(); 
            if (SelectedResult < 0)
                SelectedResult = 0;
            SetResultLabel();
            using (WebClient Webclient = new WebClient())
            {
                lblState.Visible = true;
                lblState.Text = "Loading image...";
                Application.DoEvents();
                lblInfoImage.Text = "Size " + ImagesResultsSizes[SelectedResult];
                Application.DoEvents();
                // A failed download is cached as null, so revisiting that index shows the error
                // without downloading again.
                if (!CollImages.ContainsKey(SelectedResult))
                {
                    Image I = null; 
                    try
                    {
                        I = Image.FromStream(new MemoryStream(Webclient.DownloadData(ImagesResults[SelectedResult])));
                    }
                    catch (Exception){}
                    CollImages.Add(SelectedResult, I);
                }
                if (CollImages[SelectedResult] == null)
                {
                    lblState.Visible = true;
                    lblState.Text = "Error: File not found on server page";
                    Application.DoEvents();
                }
                else
                {
                    // A clone is shown, so disposing pbImage.Image does not dispose the cached
                    // copy.
                    pbImage.Image = (Image)CollImages[SelectedResult].Clone();
                    Application.DoEvents();
                }
                if (pbImage.Image != null)
                {
                    lblState.Visible = false;
                    lblState.Text = string.Empty;
                    Application.DoEvents();
                }
                // If the index changes, the list's SelectedIndexChanged handler stops the timer
                // and runs this method again for the same index, served from the cache. That
                // nested call sets an unchanged index, so the chain stops there.
                lbListImages.SelectedIndex = SelectedResult;
            }
        }

        private void SetResultLabel()
        {
            lblNResult.Text = "Results: "+(SelectedResult+1)+"/"+ImagesResults.Count ;
        }

        private void StopTimer()
        {
            tmrSetImage.Stop();
            btnOk.Text = "Set this image";
        }

        /// <summary>
        /// Counting from 5, ticks show 5, 4, 3, 2, 1, 0, and the seventh tick finds -1 and saves
        /// the shown image.
        /// </summary>
        private void tmrSetImage_Tick(object sender, EventArgs e)
        {
            if (this.OkTimeout < 0)
                btnOk_Click(sender,e);
            else
            {
                btnOk.Text = "Set this image (" + this.OkTimeout + ")";
                Application.DoEvents();
                OkTimeout--;
            }
        }

        /// <summary>
        /// Saves the previewed image for the current row and advances. If nothing is shown, it does
        /// nothing and stays on this movie.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            StopTimer(); 
            System.Data.DataRow Row = MainWindow.CollAllMoviesFound.Rows[SelectedMovie];
            if (pbImage.Image != null)
            {
                if (TypeImage == "Covers")
                {
                    // The file is named after the title, so two rows with the same title share one
                    // file.
                    string CoverPath = Path.Combine(Properties.Settings.Default.CoversPath, Row["Title"].ToString() + ".jpg");
                    try
                    {
                        if (File.Exists(CoverPath))
                        {
                            // Runs pending finalizers first, so an undisposed object still holding
                            // the old file is released before the delete.
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                            File.Delete(CoverPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed delete is only reported, and the save is still attempted.
                        MessageBox.Show(ex.Message, "Error delete file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    try
                    {
                        pbImage.Image.Save(CoverPath, ImageFormat.Jpeg);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Error during save image!", "Movies Collection 2", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // A failed save stops here with the timer already stopped, leaving the
                        // user on this movie.
                        return;
                    }
                    // Finds the row by the table's primary key using its FileName value, then
                    // writes the whole table to disk after every saved image.
                    MainWindow.CollAllMoviesFound.Rows.Find(Row["FileName"].ToString())["CoverFileName"] = CoverPath;
                    MainWindow.CollAllMoviesFound.WriteXml(MainWindow.MoviesXML);
                }
                else
                {
                    string FanartPath = Path.Combine(Properties.Settings.Default.FanartsPath, Row["Title"].ToString() + ".jpg");
                    try
                    {
                        if (File.Exists(FanartPath))
                        {
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                            File.Delete(FanartPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Error delete file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    try
                    {
                        pbImage.Image.Save(FanartPath, ImageFormat.Jpeg);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Error during save image!", "Movies Collection 2", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    MainWindow.CollAllMoviesFound.Rows.Find(Row["FileName"].ToString())["FanartFileName"] = FanartPath;
                    MainWindow.CollAllMoviesFound.WriteXml(MainWindow.MoviesXML);
                }
                SelectedMovie++;
                SearchImage();
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            StopTimer();
            // Wraps around: with 3 results, Next from index 2 goes to 0.
            SelectedResult++;
            if (SelectedResult >= ImagesResults.Count)
                SelectedResult = 0;
            SetPictureBoxImage();
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            StopTimer();
            SelectedResult--;
            // Wraps around: with 3 results, Prev from index 0 goes to 2.
            if (SelectedResult < 0)
                SelectedResult = ImagesResults.Count -1;
            SetPictureBoxImage();
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            StopTimer(); 
        }

        private void btnSkip_Click(object sender, EventArgs e)
        {
            StopTimer();
            // The movie is not counted in ImmNotSetFound.
            this.SelectedMovie++;
            SearchImage();
        }

        private void AutoSetImages_FormClosing(object sender, FormClosingEventArgs e)
        {
            // MaximumSize means a run is in progress, so closing asks for confirmation first.
            if (this.Size == this.MaximumSize)
            {
                if (MessageBox.Show("The auto set images procedure is starting, you want exit?", "Reqeust confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) e.Cancel = true;
            }
        }

        private void lbListImages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the list fires this event with no items left; the guard ignores that case.
            if (lbListImages.Items.Count > 0)
            {
                StopTimer();
                this.SelectedResult = lbListImages.SelectedIndex;
                SetPictureBoxImage();
            }
        }

        /// <summary>
        /// Opens a resizable modal preview sized to the image plus a small margin, sharing the
        /// displayed Image object rather than a copy.
        /// </summary>
        private void pbImage_Click(object sender, EventArgs e)
        {
            if (pbImage.Image != null)
            {
                StopTimer();
                using (Form Form = new Form())
                {
                    PictureBox PictureBox = new PictureBox();
                    PictureBox.Left = 0;
                    PictureBox.Top = 0;
                    PictureBox.Visible = true;
                    PictureBox.Dock = DockStyle.Fill;
                    PictureBox.Image = pbImage.Image;
                    PictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                    Form.Controls.Add(PictureBox);
                    Form.StartPosition = FormStartPosition.CenterScreen;
                    Form.FormBorderStyle = FormBorderStyle.Sizable;
                    Form.MinimizeBox = false;
                    Form.MaximizeBox = true;
                    Form.Width = PictureBox.Image.Width + 20;
                    Form.Height = PictureBox.Image.Height + 40;
                    Form.ShowIcon = false;
                    Form.ShowInTaskbar = false;
                    Form.SizeGripStyle = SizeGripStyle.Show;
                    Form.Text = "Preview...";
                    Form.ShowDialog();
                }
            }
        }
    }
}
