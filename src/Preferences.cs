/*
 * Edits the program's settings. Load copies each stored setting into its control; the Ok click
 * first compares the settings the movie scan depends on with the edited values, sets RefreshMovies
 * if any differs, then writes every control back and saves. Cancel closes without writing
 * anything. The browse buttons fill text boxes from folder or file dialogs, and the auto-set
 * buttons run the AutoSetImages dialog with MainWindow, after which RefreshMovies is set whether
 * or not Ok follows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MoviesCollection2
{
	/// <summary>
	/// Settings dialog. OK saves the settings and sets RefreshMovies when the wall needs a rescan.
	/// </summary>
	public class Preferences : Form
	{
		private IContainer components;
		internal Label label1;
		internal TextBox txtMoviesPath;
		internal Button btnMoviesPath;
		internal CheckBox chkMoviesPathRecursive;
		internal Label label2;
		internal TextBox txtCoversPath;
		internal Button btnCoversPath;
		internal Label label3;
		internal TextBox txtFanartsPath;
		internal Button btnFanartsPath;
		internal Label label4;
		internal TextBox txtMoviesExts;
		internal Label label5;
		internal TextBox txtSubsExts;
		internal Label label6;
		internal TextBox txtImmsExts;
		internal Label label7;
		internal TextBox txtPlayer;
		internal Button btnPlayer;
		internal Label label8;
		internal TextBox txtWallpaper;
		internal Button btnWallpaper;
		internal Button btnSearchWallpaper;
		internal Label label9;
		internal TextBox txtTrailerSearch;
		internal Label label10;
		internal TextBox txtInfoSearch;
		internal Label label11;
		internal NumericUpDown nudViewRows;
		internal Label label12;
		internal NumericUpDown nudDaysNewMovie;
		internal CheckBox chkShowSplashScreen;
		internal CheckBox chkStartFullscreen;
		internal CheckBox chkShowFanart;
		internal CheckBox chkCoversMirror;
		internal CheckBox chkHideBoxCase;
		internal CheckBox chkShowDebug;
		internal Label label13;
		internal TextBox txtProxyName;
		internal Label label14;
		internal NumericUpDown nudProxyPort;
		internal Label lblSystemProxy;
		internal Button btnAutoSetCovers;
		internal Button btnAutoSetFanarts;
		internal Button btnOk;
		internal Button btnCancel;
		/// <summary>
		/// Only handed on to AutoSetImages; this form reads nothing else from it.
		/// </summary>
		public Start MainWindow;
		/// <summary>
		/// Starts false and is only ever set to true here; the caller reads it after the dialog
		/// closes.
		/// </summary>
		public bool RefreshMovies;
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
			this.txtMoviesPath = new TextBox();
			this.btnMoviesPath = new Button();
			this.chkMoviesPathRecursive = new CheckBox();
			this.label2 = new Label();
			this.txtCoversPath = new TextBox();
			this.btnCoversPath = new Button();
			this.label3 = new Label();
			this.txtFanartsPath = new TextBox();
			this.btnFanartsPath = new Button();
			this.label4 = new Label();
			this.txtMoviesExts = new TextBox();
			this.label5 = new Label();
			this.txtSubsExts = new TextBox();
			this.label6 = new Label();
			this.txtImmsExts = new TextBox();
			this.label7 = new Label();
			this.txtPlayer = new TextBox();
			this.btnPlayer = new Button();
			this.label8 = new Label();
			this.txtWallpaper = new TextBox();
			this.btnWallpaper = new Button();
			this.btnSearchWallpaper = new Button();
			this.label9 = new Label();
			this.txtTrailerSearch = new TextBox();
			this.label10 = new Label();
			this.txtInfoSearch = new TextBox();
			this.label11 = new Label();
			this.nudViewRows = new NumericUpDown();
			this.label12 = new Label();
			this.nudDaysNewMovie = new NumericUpDown();
			this.chkShowSplashScreen = new CheckBox();
			this.chkStartFullscreen = new CheckBox();
			this.chkShowFanart = new CheckBox();
			this.chkCoversMirror = new CheckBox();
			this.chkHideBoxCase = new CheckBox();
			this.chkShowDebug = new CheckBox();
			this.label13 = new Label();
			this.txtProxyName = new TextBox();
			this.label14 = new Label();
			this.nudProxyPort = new NumericUpDown();
			this.lblSystemProxy = new Label();
			this.btnAutoSetCovers = new Button();
			this.btnAutoSetFanarts = new Button();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			base.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label1.Location = new Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new Size(0, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Movies folder";
			this.txtMoviesPath.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtMoviesPath.Location = new Point(150, 12);
			this.txtMoviesPath.Name = "txtMoviesPath";
			this.txtMoviesPath.Size = new Size(380, 23);
			this.txtMoviesPath.TabIndex = 1;
			this.btnMoviesPath.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnMoviesPath.Location = new Point(536, 10);
			this.btnMoviesPath.Name = "btnMoviesPath";
			this.btnMoviesPath.Size = new Size(36, 27);
			this.btnMoviesPath.TabIndex = 2;
			this.btnMoviesPath.Text = "...";
			this.btnMoviesPath.UseVisualStyleBackColor = true;
			this.btnMoviesPath.Click += new System.EventHandler(this.btnMoviesPath_Click);
			this.chkMoviesPathRecursive.AutoSize = true;
			this.chkMoviesPathRecursive.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.chkMoviesPathRecursive.Location = new Point(150, 42);
			this.chkMoviesPathRecursive.Name = "chkMoviesPathRecursive";
			this.chkMoviesPathRecursive.Size = new Size(0, 20);
			this.chkMoviesPathRecursive.TabIndex = 3;
			this.chkMoviesPathRecursive.Text = "Search movies in subfolders";
			this.chkMoviesPathRecursive.UseVisualStyleBackColor = true;
			this.label2.AutoSize = true;
			this.label2.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label2.Location = new Point(12, 75);
			this.label2.Name = "label2";
			this.label2.Size = new Size(0, 16);
			this.label2.TabIndex = 4;
			this.label2.Text = "Covers folder";
			this.txtCoversPath.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtCoversPath.Location = new Point(150, 72);
			this.txtCoversPath.Name = "txtCoversPath";
			this.txtCoversPath.Size = new Size(380, 23);
			this.txtCoversPath.TabIndex = 5;
			this.btnCoversPath.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnCoversPath.Location = new Point(536, 70);
			this.btnCoversPath.Name = "btnCoversPath";
			this.btnCoversPath.Size = new Size(36, 27);
			this.btnCoversPath.TabIndex = 6;
			this.btnCoversPath.Text = "...";
			this.btnCoversPath.UseVisualStyleBackColor = true;
			this.btnCoversPath.Click += new System.EventHandler(this.btnCoversPath_Click);
			this.label3.AutoSize = true;
			this.label3.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label3.Location = new Point(12, 105);
			this.label3.Name = "label3";
			this.label3.Size = new Size(0, 16);
			this.label3.TabIndex = 7;
			this.label3.Text = "Fanarts folder";
			this.txtFanartsPath.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtFanartsPath.Location = new Point(150, 102);
			this.txtFanartsPath.Name = "txtFanartsPath";
			this.txtFanartsPath.Size = new Size(380, 23);
			this.txtFanartsPath.TabIndex = 8;
			this.btnFanartsPath.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnFanartsPath.Location = new Point(536, 100);
			this.btnFanartsPath.Name = "btnFanartsPath";
			this.btnFanartsPath.Size = new Size(36, 27);
			this.btnFanartsPath.TabIndex = 9;
			this.btnFanartsPath.Text = "...";
			this.btnFanartsPath.UseVisualStyleBackColor = true;
			this.btnFanartsPath.Click += new System.EventHandler(this.btnFanartsPath_Click);
			this.label4.AutoSize = true;
			this.label4.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label4.Location = new Point(12, 135);
			this.label4.Name = "label4";
			this.label4.Size = new Size(0, 16);
			this.label4.TabIndex = 10;
			this.label4.Text = "Movies extensions";
			this.txtMoviesExts.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtMoviesExts.Location = new Point(150, 132);
			this.txtMoviesExts.Name = "txtMoviesExts";
			this.txtMoviesExts.Size = new Size(380, 23);
			this.txtMoviesExts.TabIndex = 11;
			this.label5.AutoSize = true;
			this.label5.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label5.Location = new Point(12, 165);
			this.label5.Name = "label5";
			this.label5.Size = new Size(0, 16);
			this.label5.TabIndex = 12;
			this.label5.Text = "Subtitles extensions";
			this.txtSubsExts.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtSubsExts.Location = new Point(150, 162);
			this.txtSubsExts.Name = "txtSubsExts";
			this.txtSubsExts.Size = new Size(380, 23);
			this.txtSubsExts.TabIndex = 13;
			this.label6.AutoSize = true;
			this.label6.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label6.Location = new Point(12, 195);
			this.label6.Name = "label6";
			this.label6.Size = new Size(0, 16);
			this.label6.TabIndex = 14;
			this.label6.Text = "Images extensions";
			this.txtImmsExts.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtImmsExts.Location = new Point(150, 192);
			this.txtImmsExts.Name = "txtImmsExts";
			this.txtImmsExts.Size = new Size(380, 23);
			this.txtImmsExts.TabIndex = 15;
			this.label7.AutoSize = true;
			this.label7.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label7.Location = new Point(12, 225);
			this.label7.Name = "label7";
			this.label7.Size = new Size(0, 16);
			this.label7.TabIndex = 16;
			this.label7.Text = "Player";
			this.txtPlayer.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtPlayer.Location = new Point(150, 222);
			this.txtPlayer.Name = "txtPlayer";
			this.txtPlayer.Size = new Size(380, 23);
			this.txtPlayer.TabIndex = 17;
			this.btnPlayer.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnPlayer.Location = new Point(536, 220);
			this.btnPlayer.Name = "btnPlayer";
			this.btnPlayer.Size = new Size(36, 27);
			this.btnPlayer.TabIndex = 18;
			this.btnPlayer.Text = "...";
			this.btnPlayer.UseVisualStyleBackColor = true;
			this.btnPlayer.Click += new System.EventHandler(this.btnPlayer_Click);
			this.label8.AutoSize = true;
			this.label8.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label8.Location = new Point(12, 255);
			this.label8.Name = "label8";
			this.label8.Size = new Size(0, 16);
			this.label8.TabIndex = 19;
			this.label8.Text = "Wallpaper";
			this.txtWallpaper.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtWallpaper.Location = new Point(150, 252);
			this.txtWallpaper.Name = "txtWallpaper";
			this.txtWallpaper.Size = new Size(380, 23);
			this.txtWallpaper.TabIndex = 20;
			this.btnWallpaper.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnWallpaper.Location = new Point(536, 250);
			this.btnWallpaper.Name = "btnWallpaper";
			this.btnWallpaper.Size = new Size(36, 27);
			this.btnWallpaper.TabIndex = 21;
			this.btnWallpaper.Text = "...";
			this.btnWallpaper.UseVisualStyleBackColor = true;
			this.btnWallpaper.Click += new System.EventHandler(this.btnWallpaper_Click);
			this.btnSearchWallpaper.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnSearchWallpaper.Location = new Point(150, 282);
			this.btnSearchWallpaper.Name = "btnSearchWallpaper";
			this.btnSearchWallpaper.Size = new Size(150, 27);
			this.btnSearchWallpaper.TabIndex = 22;
			this.btnSearchWallpaper.Text = "Search wallpaper";
			this.btnSearchWallpaper.UseVisualStyleBackColor = true;
			this.btnSearchWallpaper.Click += new System.EventHandler(this.btnSearchWallpaper_Click);
			this.label9.AutoSize = true;
			this.label9.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label9.Location = new Point(12, 319);
			this.label9.Name = "label9";
			this.label9.Size = new Size(0, 16);
			this.label9.TabIndex = 23;
			this.label9.Text = "Trailer search";
			this.txtTrailerSearch.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtTrailerSearch.Location = new Point(150, 316);
			this.txtTrailerSearch.Name = "txtTrailerSearch";
			this.txtTrailerSearch.Size = new Size(422, 23);
			this.txtTrailerSearch.TabIndex = 24;
			this.label10.AutoSize = true;
			this.label10.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label10.Location = new Point(12, 349);
			this.label10.Name = "label10";
			this.label10.Size = new Size(0, 16);
			this.label10.TabIndex = 25;
			this.label10.Text = "Info search";
			this.txtInfoSearch.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtInfoSearch.Location = new Point(150, 346);
			this.txtInfoSearch.Name = "txtInfoSearch";
			this.txtInfoSearch.Size = new Size(422, 23);
			this.txtInfoSearch.TabIndex = 26;
			this.label11.AutoSize = true;
			this.label11.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label11.Location = new Point(12, 379);
			this.label11.Name = "label11";
			this.label11.Size = new Size(0, 16);
			this.label11.TabIndex = 27;
			this.label11.Text = "Rows";
			((ISupportInitialize)this.nudViewRows).BeginInit();
			this.nudViewRows.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.nudViewRows.Location = new Point(150, 376);
			this.nudViewRows.Minimum = new decimal(1);
			this.nudViewRows.Maximum = new decimal(10);
			this.nudViewRows.Name = "nudViewRows";
			this.nudViewRows.Size = new Size(70, 23);
			this.nudViewRows.TabIndex = 28;
			this.nudViewRows.TextAlign = HorizontalAlignment.Center;
			this.label12.AutoSize = true;
			this.label12.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label12.Location = new Point(250, 379);
			this.label12.Name = "label12";
			this.label12.Size = new Size(0, 16);
			this.label12.TabIndex = 29;
			this.label12.Text = "Days of a new movie";
			((ISupportInitialize)this.nudDaysNewMovie).BeginInit();
			this.nudDaysNewMovie.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.nudDaysNewMovie.Location = new Point(400, 376);
			this.nudDaysNewMovie.Minimum = new decimal(0);
			this.nudDaysNewMovie.Maximum = new decimal(3650);
			this.nudDaysNewMovie.Name = "nudDaysNewMovie";
			this.nudDaysNewMovie.Size = new Size(70, 23);
			this.nudDaysNewMovie.TabIndex = 30;
			this.nudDaysNewMovie.TextAlign = HorizontalAlignment.Center;
			this.chkShowSplashScreen.AutoSize = true;
			this.chkShowSplashScreen.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.chkShowSplashScreen.Location = new Point(12, 406);
			this.chkShowSplashScreen.Name = "chkShowSplashScreen";
			this.chkShowSplashScreen.Size = new Size(0, 20);
			this.chkShowSplashScreen.TabIndex = 31;
			this.chkShowSplashScreen.Text = "Show splash screen";
			this.chkShowSplashScreen.UseVisualStyleBackColor = true;
			this.chkStartFullscreen.AutoSize = true;
			this.chkStartFullscreen.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.chkStartFullscreen.Location = new Point(202, 406);
			this.chkStartFullscreen.Name = "chkStartFullscreen";
			this.chkStartFullscreen.Size = new Size(0, 20);
			this.chkStartFullscreen.TabIndex = 32;
			this.chkStartFullscreen.Text = "Start fullscreen";
			this.chkStartFullscreen.UseVisualStyleBackColor = true;
			this.chkShowFanart.AutoSize = true;
			this.chkShowFanart.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.chkShowFanart.Location = new Point(392, 406);
			this.chkShowFanart.Name = "chkShowFanart";
			this.chkShowFanart.Size = new Size(0, 20);
			this.chkShowFanart.TabIndex = 33;
			this.chkShowFanart.Text = "Show fanarts";
			this.chkShowFanart.UseVisualStyleBackColor = true;
			this.chkCoversMirror.AutoSize = true;
			this.chkCoversMirror.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.chkCoversMirror.Location = new Point(12, 432);
			this.chkCoversMirror.Name = "chkCoversMirror";
			this.chkCoversMirror.Size = new Size(0, 20);
			this.chkCoversMirror.TabIndex = 34;
			this.chkCoversMirror.Text = "Mirror covers";
			this.chkCoversMirror.UseVisualStyleBackColor = true;
			this.chkHideBoxCase.AutoSize = true;
			this.chkHideBoxCase.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.chkHideBoxCase.Location = new Point(202, 432);
			this.chkHideBoxCase.Name = "chkHideBoxCase";
			this.chkHideBoxCase.Size = new Size(0, 20);
			this.chkHideBoxCase.TabIndex = 35;
			this.chkHideBoxCase.Text = "Hide box case";
			this.chkHideBoxCase.UseVisualStyleBackColor = true;
			this.chkShowDebug.AutoSize = true;
			this.chkShowDebug.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.chkShowDebug.Location = new Point(392, 432);
			this.chkShowDebug.Name = "chkShowDebug";
			this.chkShowDebug.Size = new Size(0, 20);
			this.chkShowDebug.TabIndex = 36;
			this.chkShowDebug.Text = "Show debug";
			this.chkShowDebug.UseVisualStyleBackColor = true;
			this.label13.AutoSize = true;
			this.label13.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label13.Location = new Point(12, 469);
			this.label13.Name = "label13";
			this.label13.Size = new Size(0, 16);
			this.label13.TabIndex = 37;
			this.label13.Text = "Proxy server";
			this.txtProxyName.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtProxyName.Location = new Point(150, 466);
			this.txtProxyName.Name = "txtProxyName";
			this.txtProxyName.Size = new Size(180, 23);
			this.txtProxyName.TabIndex = 38;
			this.label14.AutoSize = true;
			this.label14.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label14.Location = new Point(340, 469);
			this.label14.Name = "label14";
			this.label14.Size = new Size(0, 16);
			this.label14.TabIndex = 39;
			this.label14.Text = "Port";
			((ISupportInitialize)this.nudProxyPort).BeginInit();
			this.nudProxyPort.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.nudProxyPort.Location = new Point(380, 466);
			this.nudProxyPort.Minimum = new decimal(0);
			this.nudProxyPort.Maximum = new decimal(65535);
			this.nudProxyPort.Name = "nudProxyPort";
			this.nudProxyPort.Size = new Size(70, 23);
			this.nudProxyPort.TabIndex = 40;
			this.nudProxyPort.TextAlign = HorizontalAlignment.Center;
			this.lblSystemProxy.AutoSize = true;
			this.lblSystemProxy.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblSystemProxy.Location = new Point(150, 496);
			this.lblSystemProxy.Name = "lblSystemProxy";
			this.lblSystemProxy.Size = new Size(0, 16);
			this.lblSystemProxy.TabIndex = 41;
			this.btnAutoSetCovers.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnAutoSetCovers.Location = new Point(12, 522);
			this.btnAutoSetCovers.Name = "btnAutoSetCovers";
			this.btnAutoSetCovers.Size = new Size(140, 27);
			this.btnAutoSetCovers.TabIndex = 42;
			this.btnAutoSetCovers.Text = "Auto set covers";
			this.btnAutoSetCovers.UseVisualStyleBackColor = true;
			this.btnAutoSetCovers.Click += new System.EventHandler(this.btnAutoSetCovers_Click);
			this.btnAutoSetFanarts.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnAutoSetFanarts.Location = new Point(158, 522);
			this.btnAutoSetFanarts.Name = "btnAutoSetFanarts";
			this.btnAutoSetFanarts.Size = new Size(140, 27);
			this.btnAutoSetFanarts.TabIndex = 43;
			this.btnAutoSetFanarts.Text = "Auto set fanarts";
			this.btnAutoSetFanarts.UseVisualStyleBackColor = true;
			this.btnAutoSetFanarts.Click += new System.EventHandler(this.btnAutoSetFanarts_Click);
			this.btnOk.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnOk.Location = new Point(338, 522);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(114, 27);
			this.btnOk.TabIndex = 44;
			this.btnOk.Text = "Ok";
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			this.btnCancel.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.btnCancel.Location = new Point(458, 522);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(114, 27);
			this.btnCancel.TabIndex = 45;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.UseVisualStyleBackColor = true;
			base.AcceptButton = this.btnOk;
			base.AutoScaleDimensions = new SizeF(7f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.btnCancel;
			base.ClientSize = new Size(584, 562);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.txtMoviesPath);
			base.Controls.Add(this.btnMoviesPath);
			base.Controls.Add(this.chkMoviesPathRecursive);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.txtCoversPath);
			base.Controls.Add(this.btnCoversPath);
			base.Controls.Add(this.label3);
			base.Controls.Add(this.txtFanartsPath);
			base.Controls.Add(this.btnFanartsPath);
			base.Controls.Add(this.label4);
			base.Controls.Add(this.txtMoviesExts);
			base.Controls.Add(this.label5);
			base.Controls.Add(this.txtSubsExts);
			base.Controls.Add(this.label6);
			base.Controls.Add(this.txtImmsExts);
			base.Controls.Add(this.label7);
			base.Controls.Add(this.txtPlayer);
			base.Controls.Add(this.btnPlayer);
			base.Controls.Add(this.label8);
			base.Controls.Add(this.txtWallpaper);
			base.Controls.Add(this.btnWallpaper);
			base.Controls.Add(this.btnSearchWallpaper);
			base.Controls.Add(this.label9);
			base.Controls.Add(this.txtTrailerSearch);
			base.Controls.Add(this.label10);
			base.Controls.Add(this.txtInfoSearch);
			base.Controls.Add(this.label11);
			base.Controls.Add(this.nudViewRows);
			base.Controls.Add(this.label12);
			base.Controls.Add(this.nudDaysNewMovie);
			base.Controls.Add(this.chkShowSplashScreen);
			base.Controls.Add(this.chkStartFullscreen);
			base.Controls.Add(this.chkShowFanart);
			base.Controls.Add(this.chkCoversMirror);
			base.Controls.Add(this.chkHideBoxCase);
			base.Controls.Add(this.chkShowDebug);
			base.Controls.Add(this.label13);
			base.Controls.Add(this.txtProxyName);
			base.Controls.Add(this.label14);
			base.Controls.Add(this.nudProxyPort);
			base.Controls.Add(this.lblSystemProxy);
			base.Controls.Add(this.btnAutoSetCovers);
			base.Controls.Add(this.btnAutoSetFanarts);
			base.Controls.Add(this.btnOk);
			base.Controls.Add(this.btnCancel);
			this.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "Preferences";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Movies Collection 2 - Settings";
			base.Load += new System.EventHandler(this.Preferences_Load);
			((ISupportInitialize)this.nudViewRows).EndInit();
			((ISupportInitialize)this.nudDaysNewMovie).EndInit();
			((ISupportInitialize)this.nudProxyPort).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		public Preferences()
		{
			this.InitializeComponent();
		}
		private void Preferences_Load(object sender, EventArgs e)
		{
			// Settings.Default is the shared settings instance, so the values shown are those the
			// rest of the program uses.
			Properties.Settings settings = Properties.Settings.Default;
			this.txtMoviesPath.Text = settings.MoviesPath;
			this.chkMoviesPathRecursive.Checked = settings.MoviesPathRecursive;
			this.txtCoversPath.Text = settings.CoversPath;
			this.txtFanartsPath.Text = settings.FanartsPath;
			this.txtMoviesExts.Text = settings.MoviesExts;
			this.txtSubsExts.Text = settings.SubsExts;
			this.txtImmsExts.Text = settings.ImmsExts;
			this.txtPlayer.Text = settings.Player;
			this.txtWallpaper.Text = settings.Wallpaper;
			this.txtTrailerSearch.Text = settings.TrailerSearch;
			this.txtInfoSearch.Text = settings.InfoSearch;
			// Setting Value outside Minimum..Maximum throws ArgumentOutOfRangeException, so stored
			// values must stay within 1-10 rows, 0-3650 days and, below, port 0-65535.
			this.nudViewRows.Value = settings.ViewRows;
			this.nudDaysNewMovie.Value = settings.DaysNewMovie;
			this.chkShowSplashScreen.Checked = settings.ShowSplashScreen;
			this.chkStartFullscreen.Checked = settings.StartFullscreen;
			this.chkShowFanart.Checked = settings.ShowFanart;
			this.chkCoversMirror.Checked = settings.CoversMirror;
			this.chkHideBoxCase.Checked = settings.HideBoxCase;
			this.chkShowDebug.Checked = settings.ShowDebug;
			this.txtProxyName.Text = settings.ProxyName;
			this.nudProxyPort.Value = settings.ProxyPort;
			// Shown for reference only; the system proxy is not copied into the settings.
			this.lblSystemProxy.Text = "System proxy: " + Utility.GetProxyServerName() + " (port " + Utility.GetProxyServerPort() + ")";
		}
		private void btnOk_Click(object sender, EventArgs e)
		{
			Properties.Settings settings = Properties.Settings.Default;
			// The movies are read again only when what the scan reads or works out has changed.
			if (settings.MoviesPath != this.txtMoviesPath.Text || settings.MoviesPathRecursive != this.chkMoviesPathRecursive.Checked ||
				settings.CoversPath != this.txtCoversPath.Text || settings.FanartsPath != this.txtFanartsPath.Text ||
				settings.MoviesExts != this.txtMoviesExts.Text || settings.SubsExts != this.txtSubsExts.Text || settings.ImmsExts != this.txtImmsExts.Text ||
				settings.DaysNewMovie != (int)this.nudDaysNewMovie.Value)
			{
				// For example, changing only Player or ViewRows leaves the flag false, while
				// changing DaysNewMovie from 30 to 60 sets it.
				this.RefreshMovies = true;
			}
			// The writes follow the comparison, which must still see the old stored values.
			settings.MoviesPath = this.txtMoviesPath.Text;
			settings.MoviesPathRecursive = this.chkMoviesPathRecursive.Checked;
			settings.CoversPath = this.txtCoversPath.Text;
			settings.FanartsPath = this.txtFanartsPath.Text;
			settings.MoviesExts = this.txtMoviesExts.Text;
			settings.SubsExts = this.txtSubsExts.Text;
			settings.ImmsExts = this.txtImmsExts.Text;
			settings.Player = this.txtPlayer.Text;
			settings.Wallpaper = this.txtWallpaper.Text;
			settings.TrailerSearch = this.txtTrailerSearch.Text;
			settings.InfoSearch = this.txtInfoSearch.Text;
			// The casts drop any fractional part of the decimal Value.
			settings.ViewRows = (int)this.nudViewRows.Value;
			settings.DaysNewMovie = (int)this.nudDaysNewMovie.Value;
			settings.ShowSplashScreen = this.chkShowSplashScreen.Checked;
			settings.StartFullscreen = this.chkStartFullscreen.Checked;
			settings.ShowFanart = this.chkShowFanart.Checked;
			settings.CoversMirror = this.chkCoversMirror.Checked;
			settings.HideBoxCase = this.chkHideBoxCase.Checked;
			settings.ShowDebug = this.chkShowDebug.Checked;
			settings.ProxyName = this.txtProxyName.Text;
			settings.ProxyPort = (int)this.nudProxyPort.Value;
			// Without Save the new values would last only until the program exits.
			settings.Save();
		}
		/// <summary>
		/// Opens at the folder already typed; a cancelled dialog leaves the text as it was.
		/// </summary>
		private void BrowseFolder(TextBox target)
		{
			using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
			{
				folderBrowserDialog.SelectedPath = target.Text;
				if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
				{
					target.Text = folderBrowserDialog.SelectedPath;
				}
			}
		}
		/// <summary>
		/// The filter uses the description|pattern pairs of FileDialog.Filter; the typed path is
		/// offered as the starting file name.
		/// </summary>
		private void BrowseFile(TextBox target, string filter)
		{
			using (OpenFileDialog openFileDialog = new OpenFileDialog())
			{
				openFileDialog.FileName = target.Text;
				openFileDialog.Filter = filter;
				if (openFileDialog.ShowDialog() == DialogResult.OK)
				{
					target.Text = openFileDialog.FileName;
				}
			}
		}
		private void btnMoviesPath_Click(object sender, EventArgs e)
		{
			this.BrowseFolder(this.txtMoviesPath);
		}
		private void btnCoversPath_Click(object sender, EventArgs e)
		{
			this.BrowseFolder(this.txtCoversPath);
		}
		private void btnFanartsPath_Click(object sender, EventArgs e)
		{
			this.BrowseFolder(this.txtFanartsPath);
		}
		private void btnPlayer_Click(object sender, EventArgs e)
		{
			this.BrowseFile(this.txtPlayer, "All files|*.*");
		}
		private void btnWallpaper_Click(object sender, EventArgs e)
		{
			this.BrowseFile(this.txtWallpaper, "Images|*.jpg;*.png|All files|*.*");
		}
		private void btnSearchWallpaper_Click(object sender, EventArgs e)
		{
			// SearchImages saves the chosen wallpaper in the current directory.
			string wallpaper = Path.Combine(Environment.CurrentDirectory, "Wallpaper.jpg");
			// The wallpaper field changes only when the search reports success; the path depends
			// on the working directory at the moment of the click.
			if (Utility.SearchImage("wallpaper", string.Empty, wallpaper))
			{
				this.txtWallpaper.Text = wallpaper;
			}
		}
		/// <summary>
		/// typeImage arrives as "Covers" or "Fanarts", capitalised unlike the "cover" used by
		/// InfoMovie. The dialog is disposed on return, whatever result ShowDialog gave.
		/// </summary>
		private void AutoSetImages(string typeImage)
		{
			using (AutoSetImages autoSetImages = new AutoSetImages())
			{
				autoSetImages.MainWindow = this.MainWindow;
				autoSetImages.TypeImage = typeImage;
				autoSetImages.ShowDialog();
			}
			// The new pictures are in Movies.xml: the wall reads them again after OK.
			this.RefreshMovies = true;
		}
		private void btnAutoSetCovers_Click(object sender, EventArgs e)
		{
			this.AutoSetImages("Covers");
		}
		private void btnAutoSetFanarts_Click(object sender, EventArgs e)
		{
			this.AutoSetImages("Fanarts");
		}
	}
}
