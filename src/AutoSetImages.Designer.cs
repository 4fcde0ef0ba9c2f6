namespace MoviesCollection2
{
    partial class AutoSetImages
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoSetImages));
            this.btnStartAll = new System.Windows.Forms.Button();
            this.btnStartMissed = new System.Windows.Forms.Button();
            this.lblText = new System.Windows.Forms.Label();
            this.pbImage = new System.Windows.Forms.PictureBox();
            this.lblTitleMovie = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.pbBarImages = new System.Windows.Forms.ProgressBar();
            this.lblInfoImage = new System.Windows.Forms.Label();
            this.lblNImage = new System.Windows.Forms.Label();
            this.tmrSetImage = new System.Windows.Forms.Timer(this.components);
            this.btnPrev = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnPause = new System.Windows.Forms.Button();
            this.lblNResult = new System.Windows.Forms.Label();
            this.btnSkip = new System.Windows.Forms.Button();
            this.lblState = new System.Windows.Forms.Label();
            this.lbListImages = new System.Windows.Forms.ListBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
            this.SuspendLayout();
            // 
            // btnStartAll
            // 
            this.btnStartAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStartAll.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStartAll.Location = new System.Drawing.Point(159, 436);
            this.btnStartAll.Name = "btnStartAll";
            this.btnStartAll.Size = new System.Drawing.Size(103, 30);
            this.btnStartAll.TabIndex = 11;
            this.btnStartAll.Text = "Set all";
            this.btnStartAll.UseVisualStyleBackColor = true;
            this.btnStartAll.Click += new System.EventHandler(this.btnStartAll_Click);
            // 
            // btnStartMissed
            // 
            this.btnStartMissed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStartMissed.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStartMissed.Location = new System.Drawing.Point(268, 436);
            this.btnStartMissed.Name = "btnStartMissed";
            this.btnStartMissed.Size = new System.Drawing.Size(122, 30);
            this.btnStartMissed.TabIndex = 12;
            this.btnStartMissed.Text = "Set only missed";
            this.btnStartMissed.UseVisualStyleBackColor = true;
            this.btnStartMissed.Click += new System.EventHandler(this.btnStartMissed_Click);
            // 
            // lblText
            // 
            this.lblText.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblText.Location = new System.Drawing.Point(12, 11);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(459, 35);
            this.lblText.TabIndex = 0;
            this.lblText.Text = "Auto set images of ";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbImage
            // 
            this.pbImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbImage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbImage.Location = new System.Drawing.Point(145, 140);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new System.Drawing.Size(326, 214);
            this.pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbImage.TabIndex = 2;
            this.pbImage.TabStop = false;
            this.pbImage.Click += new System.EventHandler(this.pbImage_Click);
            // 
            // lblTitleMovie
            // 
            this.lblTitleMovie.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleMovie.Location = new System.Drawing.Point(12, 49);
            this.lblTitleMovie.Name = "lblTitleMovie";
            this.lblTitleMovie.Size = new System.Drawing.Size(459, 45);
            this.lblTitleMovie.TabIndex = 1;
            this.lblTitleMovie.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Location = new System.Drawing.Point(396, 436);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 30);
            this.btnClose.TabIndex = 13;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // pbBarImages
            // 
            this.pbBarImages.Location = new System.Drawing.Point(12, 393);
            this.pbBarImages.Name = "pbBarImages";
            this.pbBarImages.Size = new System.Drawing.Size(459, 23);
            this.pbBarImages.Step = 1;
            this.pbBarImages.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pbBarImages.TabIndex = 9;
            // 
            // lblInfoImage
            // 
            this.lblInfoImage.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfoImage.Location = new System.Drawing.Point(12, 91);
            this.lblInfoImage.Name = "lblInfoImage";
            this.lblInfoImage.Size = new System.Drawing.Size(459, 45);
            this.lblInfoImage.TabIndex = 2;
            this.lblInfoImage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNImage
            // 
            this.lblNImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblNImage.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNImage.Location = new System.Drawing.Point(12, 436);
            this.lblNImage.Name = "lblNImage";
            this.lblNImage.Size = new System.Drawing.Size(142, 30);
            this.lblNImage.TabIndex = 10;
            this.lblNImage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tmrSetImage
            // 
            this.tmrSetImage.Interval = 1000;
            this.tmrSetImage.Tick += new System.EventHandler(this.tmrSetImage_Tick);
            // 
            // btnPrev
            // 
            this.btnPrev.Location = new System.Drawing.Point(12, 360);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(61, 23);
            this.btnPrev.TabIndex = 3;
            this.btnPrev.Text = "Prev";
            this.btnPrev.UseVisualStyleBackColor = true;
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(78, 360);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(61, 23);
            this.btnNext.TabIndex = 4;
            this.btnNext.Text = "Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(145, 360);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(127, 23);
            this.btnOk.TabIndex = 5;
            this.btnOk.Text = "Set this image";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnPause
            // 
            this.btnPause.Location = new System.Drawing.Point(278, 360);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(95, 23);
            this.btnPause.TabIndex = 7;
            this.btnPause.Text = "Pause";
            this.btnPause.UseVisualStyleBackColor = true;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // lblNResult
            // 
            this.lblNResult.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNResult.Location = new System.Drawing.Point(12, 140);
            this.lblNResult.Name = "lblNResult";
            this.lblNResult.Size = new System.Drawing.Size(127, 25);
            this.lblNResult.TabIndex = 6;
            this.lblNResult.Text = "Results";
            this.lblNResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSkip
            // 
            this.btnSkip.Location = new System.Drawing.Point(379, 360);
            this.btnSkip.Name = "btnSkip";
            this.btnSkip.Size = new System.Drawing.Size(92, 23);
            this.btnSkip.TabIndex = 8;
            this.btnSkip.Text = "Skip movie";
            this.btnSkip.UseVisualStyleBackColor = true;
            this.btnSkip.Click += new System.EventHandler(this.btnSkip_Click);
            // 
            // lblState
            // 
            this.lblState.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblState.Font = new System.Drawing.Font("Verdana", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblState.Location = new System.Drawing.Point(157, 196);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(301, 97);
            this.lblState.TabIndex = 14;
            this.lblState.Text = "Loading...";
            this.lblState.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbListImages
            // 
            this.lbListImages.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbListImages.FormattingEnabled = true;
            this.lbListImages.Location = new System.Drawing.Point(12, 170);
            this.lbListImages.Name = "lbListImages";
            this.lbListImages.Size = new System.Drawing.Size(127, 184);
            this.lbListImages.TabIndex = 15;
            this.lbListImages.SelectedIndexChanged += new System.EventHandler(this.lbListImages_SelectedIndexChanged);
            // 
            // AutoSetImages
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(484, 472);
            this.Controls.Add(this.lbListImages);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.btnSkip);
            this.Controls.Add(this.lblNResult);
            this.Controls.Add(this.btnPause);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.lblNImage);
            this.Controls.Add(this.pbBarImages);
            this.Controls.Add(this.btnStartMissed);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.pbImage);
            this.Controls.Add(this.btnStartAll);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.lblTitleMovie);
            this.Controls.Add(this.lblInfoImage);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(490, 500);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(490, 130);
            this.Name = "AutoSetImages";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Movies Collection 2 - Auto Set Images";
            this.Load += new System.EventHandler(this.AutoSetImages_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AutoSetImages_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.PictureBox pbImage;
        private System.Windows.Forms.Label lblTitleMovie;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnStartAll;
        private System.Windows.Forms.Button btnStartMissed;
        private System.Windows.Forms.ProgressBar pbBarImages;
        private System.Windows.Forms.Label lblInfoImage;
        private System.Windows.Forms.Label lblNImage;
        private System.Windows.Forms.Timer tmrSetImage;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.Label lblNResult;
        private System.Windows.Forms.Button btnSkip;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.ListBox lbListImages;
    }
}
