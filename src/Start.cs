/*
 * Runs a movie-library browser as an XNA game. A background thread scans the configured folders
 * into a DataTable cached in Movies.xml, then filters and sorts it into CollMovies and lays the
 * covers out as a horizontally scrolling wall, while more threads load cover and fanart textures.
 * Each Update first re-checks the window size. Once the splash sequence ends, ProcessInput reads
 * mouse and keyboard, and ProcessTimer advances hover zoom, bar fades and inertial scrolling. Draw
 * then paints the wallpaper, the spinner or covers, bars, toolbar and a drawn cursor. The game
 * loop and the worker threads share the movie lists, boolLoading, SelMovie and the thread fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Threading;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Color = Microsoft.Xna.Framework.Graphics.Color;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using ButtonState = Microsoft.Xna.Framework.Input.ButtonState;

namespace MoviesCollection2
{
	/// <summary>
	/// Game subclass that holds all of the browser's state. It also treats its own window as a
	/// WinForms Form so it can change the border, position and buttons directly.
	/// </summary>
	public class Start : Microsoft.Xna.Framework.Game
	{
		/// <summary>
		/// Read from settings once, when the object is built. While true, Update skips ProcessInput
		/// and ProcessTimer and Draw shows only DrawSplashScreen, which sets it to false once the
		/// logo has faded in.
		/// </summary>
		private bool ShowSplashScreen           = MoviesCollection2.Properties.Settings.Default.ShowSplashScreen;

		/// <summary>
		/// Divisor that turns design-unit sizes into pixels, set in RefreshWindowResize as the
		/// larger of 266 over the short side and 492 over the long side. For a 1024x768 client that
		/// is max(0.346, 0.480) = 0.480, so a 20-unit bar becomes about 42 pixels; smaller windows
		/// give a larger DimScale and smaller elements.
		/// </summary>
		private float DimScale;
		/// <summary>
		/// Cached client size used by all layout code. RefreshWindowResize compares it with
		/// Window.ClientBounds on each Update and rebuilds the layout when they differ; a 0x0 value
		/// makes Draw skip the frame.
		/// </summary>
		private System.Drawing.Size ClientRectangle;

		private GraphicsDeviceManager graphics;
		private SpriteBatch spriteBatch;
		/// <summary>
		/// Shared by LoadCover and LoadFanart, so textures loaded by the worker threads use DXT1
		/// compression with five point-filtered mip levels, as set up in the constructor.
		/// </summary>
		private TextureCreationParameters textureParameters;

		private bool Fullscreen = false;

		private SoundEffect seIntro;

		private Texture2D t2dMovies;
		private Texture2D t2dCollection;
		private Texture2D t2dTwo;
		private Texture2D t2dLogo;

		/// <summary>
		/// Splash fade values, stepped once per frame by DrawSplashScreen up to 250 (200 for the
		/// logo); each stage starts only after the previous one passes a threshold.
		/// </summary>
		private byte AlphaMovies                = 0;
		private byte AlphaCollection            = 0;
		private byte AlphaTwo                   = 0;
		private byte AlphaLogo                  = 0;

		/// <summary>
		/// Cache of the scanned movie table. UpdateMovies reads it on a normal reload and rewrites
		/// it after a scan, and SetInfo rewrites it after adding video details.
		/// </summary>
		public String MoviesXML                 = Environment.CurrentDirectory + "\\Movies.xml";

		private System.Windows.Forms.Form MainWindow;
		/// <summary>
		/// Mouse state saved at the end of ProcessInput. ProcessTimer and Draw test hovering
		/// against it, so they see the position from the latest processed input; the early returns
		/// in ProcessInput leave it unchanged.
		/// </summary>
		private MouseState PreviousMouseState;
		/// <summary>
		/// Point of the current left-button drag. It is set on press, moved to the current position
		/// after each drag step, and reset to an empty point once the button has been up for two
		/// frames in a row. An empty value therefore means no drag, which ProcessTimer's inertia
		/// and the closed-hand cursor both rely on.
		/// </summary>
		private System.Drawing.Point MousePos   = new System.Drawing.Point();
		private bool PreviousMouseClicked       = false;
		/// <summary>
		/// Total game milliseconds at the last accepted press, or 0 while the button stays
		/// released. A release within 250 ms of it counts as a click, and a hold longer than 500 ms
		/// keeps the scroll thumb visible.
		/// </summary>
		private double MouseDownGameTime        = 0;
		/// <summary>
		/// Release time of the last single click; a second click released within 250 ms of it
		/// toggles fullscreen instead.
		/// </summary>
		private double PreviousGameTimeClick    = 0;

		private Texture2D CursorHandOpen;
		private Texture2D CursorHandClose;
		private Texture2D CursorHandInd;

		private SpriteFont MyFontRegular;
		private SpriteFont MyFontBold;

		/// <summary>
		/// Thread running UpdateMovies; LoadThreadMovies replaces it after StopAllThreads has
		/// aborted whatever is still alive.
		/// </summary>
		private Thread thrUpdate                = null;
		/// <summary>
		/// True for the whole UpdateMovies run. While it is set, Draw shows the spinner and
		/// progress bar instead of covers, clicks and hover zoom are ignored, and the top bar is
		/// forced fully visible.
		/// </summary>
		private bool boolLoading                = false;
		/// <summary>
		/// Spinner frame from 1 to 8, advanced once per drawn frame and wrapped back to 1.
		/// UpdateMovies resets it to 0, which matches no case, so that frame draws bmpLoading1.
		/// </summary>
		private byte LoadingFrame               = 1;

		/// <summary>
		/// Worker threads that fill the Cover and Fanart textures of CollMovies. Each one sets its
		/// own field to null when its loop finishes, which the debug overlay reports.
		/// </summary>
		private Thread thrLoadCovers            = null;
		private Thread thrLoadFanarts           = null;

		/// <summary>
		/// Thread running SetInfo for the hovered movie. ProcessTimer starts a new one only while
		/// this field is null, and SetInfo clears it when it ends.
		/// </summary>
		private Thread thrInfo                  = null;

		/// <summary>
		/// Movies currently shown, rebuilt by UpdateMovies from the sorted and filtered table.
		/// SelMovie and FanartID are indices into this list, and each Movie's Position is relative
		/// to the wall origin CoversPos.
		/// </summary>
		public List<Movie> CollMovies           = new List<Movie>();
		/// <summary>
		/// Movie files found by the last scan; its count is the denominator of the loading progress
		/// and the total in the loading title.
		/// </summary>
		private StringCollection CollFiles      = new StringCollection();
		/// <summary>
		/// One row per movie file, keyed by FileName, with title, last-write time, subtitle flag,
		/// cover and fanart paths, size, duration and codecs. This is what Movies.xml stores and
		/// what UpdateMovies sorts through DefaultView.
		/// </summary>
		public DataTable CollAllMoviesFound     = new DataTable();
		/// <summary>
		/// Either "Title" or "DateAdded"; empty until the first UpdateMovies run picks one. The
		/// letter bar is shown only in "Title" order.
		/// </summary>
		private String CollOrder                = String.Empty;
		/// <summary>
		/// Subtitle, cover and fanart files found by the last scan, matched to movies by base file
		/// name when new rows are added.
		/// </summary>
		private StringCollection CollSubtitles  = new StringCollection();
		private StringCollection CollCovers     = new StringCollection();
		private StringCollection CollFanarts    = new StringCollection();

		/// <summary>
		/// GDI+ bitmaps tiled with a TextureBrush, both opened from gfx when the object is built.
		/// The first fills the loading progress bar; the second fills the reflection strip under
		/// the covers when CoversMirror is on.
		/// </summary>
		private Bitmap bmpLoadingBar            = new Bitmap(System.IO.File.OpenRead(Environment.CurrentDirectory + "\\gfx\\LoadingBar.png"));
		private Bitmap bmpMirror                = new Bitmap(System.IO.File.OpenRead(Environment.CurrentDirectory + "\\gfx\\Mirror.png"));
		/// <summary>
		/// Texture of the tiled reflection strip; Draw destroys and recreates it every frame while
		/// mirroring is on.
		/// </summary>
		private Texture2D t2dMirroring;

		/// <summary>
		/// Cover and gap sizes in pixels, derived in RefreshWindowResize from the design sizes in
		/// settings divided by DimScale and by ViewRows, so more rows give smaller covers.
		/// </summary>
		private System.Drawing.Size CoverSize;
		private System.Drawing.Size CoverSpace;
		/// <summary>
		/// Screen offset of the wall origin. CheckCoversPosition keeps X between
		/// ClientRectangle.Width - MaxMoviesPos.X and CoverSpace.Width; SetMoviesPosAndBottomBar
		/// sets Y so the last row ends just above the letter bar.
		/// </summary>
		private System.Drawing.Point CoversPos;
		/// <summary>
		/// Scroll velocity in pixels. Keys, the wheel and fast drags add to it, and ProcessTimer
		/// moves the wall by a tenth of it each frame while it decays. A non-zero value also blocks
		/// cover loading, detail lookups, cover clicks and the pointing cursor.
		/// </summary>
		private int LastStepX                   = 0;

		/// <summary>
		/// Wallpaper texture, reloaded by RefreshWindowResize from the Wallpaper setting on every
		/// relayout.
		/// </summary>
		private Texture2D bmpBack;
		private Texture2D bmpDefaultDVD;
		private Texture2D bmpDVDBox;
		private Texture2D bmpInfo;
		private Texture2D bmpTrailer;
		private Texture2D bmpSubtitles;
		private Texture2D bmpReload;
		private Texture2D bmpShowAll;
		private Texture2D bmpNewOn;
		private Texture2D bmpNewOff;
		private Texture2D bmpNoCoversOn;
		private Texture2D bmpNoCoversOff;
		private Texture2D bmpNoFanartsOn;
		private Texture2D bmpNoFanartsOff;
		private Texture2D bmpLast10On;
		private Texture2D bmpLast10Off;
		private Texture2D bmpLast30On;
		private Texture2D bmpLast30Off;
		private Texture2D bmpLast50On;
		private Texture2D bmpLast50Off;
		private Texture2D bmpLast100On;
		private Texture2D bmpLast100Off;
		private Texture2D bmpSearchOn;
		private Texture2D bmpSearchOff;
		private Texture2D bmpSettings;
		private Texture2D bmpAbout;
		private Texture2D bmpWinClose;
		private Texture2D bmpBackTitle;
		/// <summary>
		/// The eight spinner frames, chosen by LoadingFrame.
		/// </summary>
		private Texture2D bmpLoading1;
		private Texture2D bmpLoading2;
		private Texture2D bmpLoading3;
		private Texture2D bmpLoading4;
		private Texture2D bmpLoading5;
		private Texture2D bmpLoading6;
		private Texture2D bmpLoading7;
		private Texture2D bmpLoading8;
		/// <summary>
		/// Text that movie titles must contain, matched ignoring case and outer spaces; an empty
		/// string means no text filter.
		/// </summary>
		private String TopBarSearchString       = String.Empty;
		/// <summary>
		/// Top bar opacity in percent, from 0 to 100, stepped by 20 per frame in ProcessTimer. The
		/// toolbar buttons react to clicks only while it is above 0.
		/// </summary>
		private int TopBarOp                    = 0;
		/// <summary>
		/// Toolbar strip and its square buttons, all as high as the strip, rebuilt by
		/// RefreshWindowResize whenever the size changes.
		/// </summary>
		private System.Drawing.Rectangle TopBarRect;
		private System.Drawing.Rectangle TopBarReload;
		private System.Drawing.Rectangle TopBarShowAll;
		private System.Drawing.Rectangle TopBarNew;
		private System.Drawing.Rectangle TopBarNoCovers;
		private System.Drawing.Rectangle TopBarNoFanarts;
		private System.Drawing.Rectangle TopBarLast10;
		private System.Drawing.Rectangle TopBarLast30;
		private System.Drawing.Rectangle TopBarLast50;
		private System.Drawing.Rectangle TopBarLast100;
		private System.Drawing.Rectangle TopBarSearch;
		private System.Drawing.Rectangle TopBarAbout;
		private System.Drawing.Rectangle TopBarSettings;
		private System.Drawing.Rectangle TopBarClose;

		/// <summary>
		/// Scroll thumb skins: normal, while being dragged, and hovered.
		/// </summary>
		private Texture2D bmpBarNormal;
		private Texture2D bmpBarSel;
		private Texture2D bmpBarOver;

		/// <summary>
		/// Distinct upper-cased first characters of the titles in CollMovies, in list order.
		/// BottomBarLettersRect holds the matching cell for each letter at the same index.
		/// </summary>
		private StringCollection BottomBarLetters = new StringCollection();
		private List<System.Drawing.Rectangle> BottomBarLettersRect = new List<System.Drawing.Rectangle>();
		/// <summary>
		/// Letter bar opacity in percent, handled like TopBarOp but kept at 0 unless the order is
		/// by title and the wall is wider than the window.
		/// </summary>
		private int BottomBarOp                 = 0;
		private System.Drawing.Rectangle BottomBarRect;

		/// <summary>
		/// Filter and limit toggles set from the toolbar. MouseClick keeps the four Last flags
		/// exclusive, and any Last flag forces date order in UpdateMovies.
		/// </summary>
		private bool MenuProgramNew             = false;
		private bool MenuProgramWithoutCover    = false;
		private bool MenuProgramWithoutFanart   = false;
		private bool MenuProgramLast10          = false;
		private bool MenuProgramLast30          = false;
		private bool MenuProgramLast50          = false;
		private bool MenuProgramLast100         = false;

		/// <summary>
		/// Fanart texture drawn as wallpaper while FanartID is not -1; ProcessTimer takes it from
		/// the hovered movie's Fanart.
		/// </summary>
		private Texture2D Fanart;
		/// <summary>
		/// True while a drag that began on the scroll thumb is in progress. It switches dragging to
		/// thumb mode and hides both bars.
		/// </summary>
		private bool MouseOnBar                 = false;
		/// <summary>
		/// Thumb size (60x8 design units) and rectangle, recomputed on every ProcessTimer call from
		/// CoversPos.
		/// </summary>
		private System.Drawing.Size SizeBar;
		private System.Drawing.Rectangle RectBar;

		/// <summary>
		/// Index in CollMovies of the movie whose fanart is shown, or -1 for the wallpaper.
		/// </summary>
		public int FanartID                     = -1;
		/// <summary>
		/// Index of the hovered movie, or -1. ProcessTimer resets it each frame and sets it to the
		/// last hovered cover in list order.
		/// </summary>
		public int SelMovie                     = -1;
		/// <summary>
		/// Debug counters: Fps counts ProcessTimer calls in the current wall-clock second, and
		/// LastFps keeps the previous second's total.
		/// </summary>
		private int LastSec                     = 0;
		private int LastFps                     = 0;
		private int Fps                         = 0;

		/// <summary>
		/// Ratio of the hidden wall width to the thumb's travel. With a 3000-pixel wall, a
		/// 1000-pixel window and a 125-pixel thumb it is 2000 / 875 ≈ 2.29, so one thumb pixel
		/// scrolls the wall about 2.3 pixels.
		/// </summary>
		private float RappWall;
		/// <summary>
		/// X is the total wall width, including one trailing gap per column. Y is the bottom of the
		/// last row relative to the wall origin, which DrawCover also uses to pick the row that
		/// gets a reflection.
		/// </summary>
		private System.Drawing.Point MaxMoviesPos;
		/// <summary>
		/// Makes the next RefreshWindowResize rebuild the layout even if the size hasn't changed;
		/// it is set after the preferences dialog closes with OK.
		/// </summary>
		private bool ForceRefresh               = false;


		#region "GAME"

		/// <summary>
		/// Prepares the graphics manager, settings, window handle and texture parameters; content
		/// and layout are set up later, in LoadContent.
		/// </summary>
		public Start()
		{
			Application.EnableVisualStyles();

			graphics = new GraphicsDeviceManager(this);
			Content.RootDirectory = "Content";

			// Upgrade copies the user's previous settings into the current store. Saving
			// SettingsValid as true afterwards makes this block run only until it has completed
			// once.
			if (!MoviesCollection2.Properties.Settings.Default.SettingsValid)
			{
				MoviesCollection2.Properties.Settings.Default.Upgrade();
				MoviesCollection2.Properties.Settings.Default.SettingsValid = true;
				MoviesCollection2.Properties.Settings.Default.Save();
			}

			// The game window handle is wrapped as a WinForms Form so SetResolution can change its
			// border style, position and window buttons.
			MainWindow = (System.Windows.Forms.Form)System.Windows.Forms.Form.FromHandle(Window.Handle);
			// The system cursor is hidden because Draw paints one of three hand textures at the
			// mouse position.
			this.IsMouseVisible = false;
			Window.Title += " - Version " + Application.ProductVersion;

			PreviousMouseState = Mouse.GetState();

			// DXT1 compression with point-filtered mips for the cover and fanart textures loaded
			// by LoadCover and LoadFanart.
			textureParameters = TextureCreationParameters.Default;
			textureParameters.Format = Microsoft.Xna.Framework.Graphics.SurfaceFormat.Dxt1;
			textureParameters.MipFilter = FilterOptions.Point;
			textureParameters.MipLevels = 5;
		}

		protected override void Initialize()
		{
			base.Initialize();
		}

		/// <summary>
		/// Loads the fonts and splash assets through the content pipeline and the UI images
		/// straight from the gfx folder, then sizes the layout and the window before starting the
		/// first scan.
		/// </summary>
		protected override void LoadContent()
		{
			spriteBatch = new SpriteBatch(GraphicsDevice);

			MyFontRegular = Content.Load<SpriteFont>("MyFontRegular");
			MyFontBold = Content.Load<SpriteFont>("MyFontBold");

			seIntro         = Content.Load<SoundEffect>("Intro"); 

			t2dMovies       = Content.Load<Texture2D>("Movies");
			t2dCollection   = Content.Load<Texture2D>("Collection");
			t2dTwo          = Content.Load<Texture2D>("2");
			t2dLogo         = Content.Load<Texture2D>("Logo");

			CursorHandOpen  = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\HandOpen.png");
			CursorHandClose = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\HandClose.png");
			CursorHandInd   = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\HandInd.png");

			bmpReload             = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Reload.png");
			bmpShowAll            = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\ShowAll.png");
			bmpNewOn              = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\New_On.png");
			bmpNewOff             = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\New_Off.png");
			bmpNoCoversOn         = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\NoCovers_On.png");
			bmpNoCoversOff        = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\NoCovers_Off.png");
			bmpNoFanartsOn        = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\NoFanarts_On.png");
			bmpNoFanartsOff       = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\NoFanarts_Off.png");
			bmpLast10On           = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Last10_On.png");
			bmpLast10Off          = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Last10_Off.png");
			bmpLast30On           = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Last30_On.png");
			bmpLast30Off          = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Last30_Off.png");
			bmpLast50On           = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Last50_On.png");
			bmpLast50Off          = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Last50_Off.png");
			bmpLast100On          = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Last100_On.png");
			bmpLast100Off         = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Last100_Off.png");
			bmpSearchOn           = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Search_On.png");
			bmpSearchOff          = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Search_Off.png");
			bmpSettings           = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Settings.png");
			bmpAbout              = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\About.png");
			bmpWinClose           = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\WinClose.png");

			bmpDefaultDVD         = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\DefaultDVD.png");
			bmpDVDBox             = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\DVDBox.png");
			bmpInfo               = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Info.png");
			bmpTrailer            = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Trailer.png");
			bmpSubtitles          = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Subtitles.png");
			bmpBackTitle          = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\BackTitle.png");

			bmpLoading1           = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Loading1.png");
			bmpLoading2           = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Loading2.png");
			bmpLoading3           = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Loading3.png");
			bmpLoading4           = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Loading4.png");
			bmpLoading5           = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Loading5.png");
			bmpLoading6           = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Loading6.png");
			bmpLoading7           = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Loading7.png");
			bmpLoading8           = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\Loading8.png");

			bmpBarNormal          = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\BarNormal.png");
			bmpBarSel             = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\BarSel.png");
			bmpBarOver            = Texture2D.FromFile(GraphicsDevice, Environment.CurrentDirectory + "\\gfx\\BarOver.png");

			// RefreshWindowResize has to run first because it sets DimScale, ClientRectangle and
			// the bar rectangles that the rest of the layout uses. SetResolution then changes the
			// back buffer, and the next Update picks up the new size.
			RefreshWindowResize();
			SetResolution(MoviesCollection2.Properties.Settings.Default.StartFullscreen);

			// Mode 1 rescans the folders but starts from Movies.xml when it exists.
			LoadThreadMovies(1);
		}

		/// <summary>
		/// Aborts every worker thread that is still alive: scan, detail lookup, cover loader and
		/// fanart loader.
		/// </summary>
		protected override void UnloadContent()
		{
			StopAllThreads(true, true, true, true);
		}

		protected override void Update(GameTime gameTime)
		{
			// Runs before input so the hit tests in ProcessInput use rectangles for the current
			// window size.
			RefreshWindowResize();

			// During the splash, no input is read and no zoom, fade or scroll advances.
			if (!ShowSplashScreen)
			{
				ProcessInput(gameTime);
				ProcessTimer();
			}

			base.Update(gameTime);
		}


		/// <summary>
		/// Paints one frame in layers, back to front: wallpaper or hovered fanart, then either the
		/// spinner and progress bar during a scan or the covers with reflection strip, thumb, title
		/// plate and letter bar, then the toolbar, debug text and the drawn cursor. Every hover
		/// test uses PreviousMouseState, which ProcessInput has already updated for this frame.
		/// </summary>
		protected override void Draw(GameTime gameTime)
		{
			// Nothing is drawn while the window lacks focus or has no client area, for example
			// when minimized.
			if (!System.Windows.Forms.Form.FromHandle(Window.Handle).Focused ||
				(ClientRectangle.Width == 0 && ClientRectangle.Height == 0))
			{
				return;
			}

			GraphicsDevice.Clear(Color.Black);

			spriteBatch.Begin();

			if (ShowSplashScreen)
			{
				DrawSplashScreen(gameTime);
			}
			else
			{
				// Set by the first DrawCover call of the frame to that movie's initial. The letter
				// bar highlights it and shows it large while the thumb is being dragged.
				String FirstLetter = String.Empty;

				/************************************
				 * Draw Wallpaper
				 ************************************/

				try
				{
					// Full opacity normally, alpha 100 while a scan runs.
					Microsoft.Xna.Framework.Graphics.Color Alpha = new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, 255);
					if (boolLoading) { Alpha = new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, 100); }

					// FanartID of -1 means no hovered movie has a fanart to show, so the
					// configured wallpaper is used; otherwise the fanart chosen by ProcessTimer
					// replaces it. Either image is fitted into the client area with
					// Utility.FitImage.
					if (FanartID == -1)
					{
						if (bmpBack != null)
						{
							System.Drawing.Rectangle DrawRect = Utility.FitImage(new System.Drawing.Size(bmpBack.Width, bmpBack.Height), ClientRectangle);

							spriteBatch.Draw(
								bmpBack,
								Utility.SystemRectToXNA(DrawRect),
								Alpha);
						}
					}
					else
					{
						if (Fanart != null)
						{
							System.Drawing.Rectangle DrawRect = Utility.FitImage(new System.Drawing.Size(Fanart.Width, Fanart.Height), ClientRectangle);
							spriteBatch.Draw(
								Fanart,
								Utility.SystemRectToXNA(DrawRect),
								Alpha);
						}
					}
				}
				catch (Exception) { }

				/************************************
				 * Draw Loading
				 ************************************/

				if (boolLoading)
				{
					Texture2D BoxLoading = bmpLoading1;

					// A LoadingFrame value outside 1 to 8 keeps bmpLoading1.
					switch (LoadingFrame)
					{
						case 1: BoxLoading = bmpLoading1; break;
						case 2: BoxLoading = bmpLoading2; break;
						case 3: BoxLoading = bmpLoading3; break;
						case 4: BoxLoading = bmpLoading4; break;
						case 5: BoxLoading = bmpLoading5; break;
						case 6: BoxLoading = bmpLoading6; break;
						case 7: BoxLoading = bmpLoading7; break;
						case 8: BoxLoading = bmpLoading8; break;
					}

					// The spinner is a 50-unit square centred in the window.
					spriteBatch.Draw(
						BoxLoading,
						new Microsoft.Xna.Framework.Rectangle(
							Utility.RoundInt32((ClientRectangle.Width - 50 / DimScale) / 2),
							Utility.RoundInt32((ClientRectangle.Height - 50 / DimScale) / 2),
							Utility.RoundInt32(50 / DimScale),
							Utility.RoundInt32(50 / DimScale)),
						Microsoft.Xna.Framework.Graphics.Color.White);

					LoadingFrame++;
					if (LoadingFrame > 8) { LoadingFrame = 1; }


					// Progress is shown only once both the table and the file list are non-empty.
					// The row count is capped at the file count because a table read from the
					// cache can hold more rows than the files found.
					if (CollAllMoviesFound.Rows.Count > 0 && CollFiles.Count > 0)
					{
						int n1 = CollAllMoviesFound.Rows.Count;
						if (n1 > CollFiles.Count) { n1 = CollFiles.Count; }

						// The track is the window width minus 200 units, leaving a 100-unit margin
						// on each side, and the fill is 2 units narrower. For a 1000-pixel window
						// at DimScale 0.5 the track is 600 pixels; with 50 of 200 files done the
						// fill is (1000 - 404) / 200 * 50 = 149 pixels.
						int Wrect = Utility.RoundInt32(ClientRectangle.Width - 200 / DimScale);
						int WrectLoad = Utility.RoundInt32(((ClientRectangle.Width - 202 / DimScale) / CollFiles.Count) * n1);

						// Dark track texture, drawn translucent behind the fill.
						Texture2D BoxWhite = Utility.CreateRectangle(
							GraphicsDevice,
							Wrect,
							Utility.RoundInt32(10 / DimScale),
							Microsoft.Xna.Framework.Graphics.Color.Black);

						spriteBatch.Draw(
							BoxWhite,
							new Microsoft.Xna.Framework.Vector2(100 / DimScale, ClientRectangle.Height / 2 + 30 / DimScale),
							new Microsoft.Xna.Framework.Graphics.Color(10, 10, 10, 150));

						System.Drawing.Rectangle RectLoad =
							new System.Drawing.Rectangle(
								Utility.RoundInt32(101 / DimScale),
								ClientRectangle.Height / 2 + Utility.RoundInt32(31 / DimScale),
								WrectLoad,
								Utility.RoundInt32(8 / DimScale));

						// A zero-width fill is skipped because a Bitmap can't be created with zero
						// width.
						if (WrectLoad > 0)
						{
							// The fill is painted by tiling bmpLoadingBar into a bitmap of the
							// fill's size, which is turned into a texture on each frame.
							using (Bitmap BoxWhiteLoading = new Bitmap(RectLoad.Width, RectLoad.Height))
							{
								using (Graphics g = Graphics.FromImage(BoxWhiteLoading))
								using (TextureBrush brush = new TextureBrush(bmpLoadingBar))
								{
									g.FillRectangle(brush, 0, 0, BoxWhiteLoading.Width, BoxWhiteLoading.Height);
								}
								Texture2D BoxWhiteLoadingT2D = Utility.BitmapToTexture2D(GraphicsDevice, BoxWhiteLoading);

								spriteBatch.Draw(
									BoxWhiteLoadingT2D,
									Utility.SystemRectToXNA(RectLoad),
									Microsoft.Xna.Framework.Graphics.Color.White);
							}
						}
					}
				}
				else
				{
					/************************************
					 * Draw covers movies
					 ************************************/

					if (CollMovies.Count > 0)
					{
						// The reflection strip starts 20 units (divided by ViewRows) above the top
						// of the scroll thumb and runs to the bottom of the window; it is filled
						// by tiling bmpMirror.
						if (MoviesCollection2.Properties.Settings.Default.CoversMirror)
						{
							System.Drawing.Rectangle RectDestMirroring = new System.Drawing.Rectangle(
								0,
								Utility.RoundInt32(RectBar.Top - 20 / DimScale / MoviesCollection2.Properties.Settings.Default.ViewRows),
								ClientRectangle.Width,
								Utility.RoundInt32(ClientRectangle.Height - (RectBar.Top - 20 / DimScale / MoviesCollection2.Properties.Settings.Default.ViewRows)));

							using (Bitmap bmpDest = new Bitmap(RectDestMirroring.Width, RectDestMirroring.Height))
							{
								using (Graphics g = Graphics.FromImage(bmpDest))
								using (TextureBrush brush = new TextureBrush(bmpMirror))
								{
									g.FillRectangle(brush, 0, 0, bmpDest.Width, bmpDest.Height);
								}
								// The strip texture from the previous frame is destroyed before
								// being replaced.
								Utility.DestroyT2D(ref t2dMirroring);
								t2dMirroring = Utility.BitmapToTexture2D(GraphicsDevice, bmpDest);

								spriteBatch.Draw(
										t2dMirroring,
										Utility.SystemRectToXNA(RectDestMirroring),
										Microsoft.Xna.Framework.Graphics.Color.White);
							}
						}

						try
						{
							// Covers are drawn in list order, then all "new" badges so they sit
							// above neighbouring covers. The hovered cover and its badge come
							// last, so the zoomed cover overlaps everything else.
							List<Movie> CollMoviesOnScreen = CollMovies.FindAll(FindMoviesOnScreen);
							for (int n1 = 0; n1 < CollMoviesOnScreen.Count; n1++)
							{
								DrawCover(CollMoviesOnScreen[n1], ref FirstLetter, false);
							}

							DrawCoversNew();

							if (SelMovie >= 0)
							{
								DrawCover(CollMovies[SelMovie], ref FirstLetter, true);
								DrawCoversNew(CollMovies[SelMovie]);
							}
						}
						catch (Exception) { }
					}
					else
					{
						// With an empty list, the message tells whether the new-movies filter is
						// what left it empty.
						if (MenuProgramNew)
						{
							Utility.DrawText(
								"No new movies" + Environment.NewLine + "        found!",
								ref spriteBatch, MyFontBold,
								new Microsoft.Xna.Framework.Vector2(ClientRectangle.Width / 2, ClientRectangle.Height / 2),
								Microsoft.Xna.Framework.Graphics.Color.White, true,
								new Microsoft.Xna.Framework.Vector2(ClientRectangle.Width / 2, ClientRectangle.Height / 2 + 2 / DimScale),
								Microsoft.Xna.Framework.Graphics.Color.Black, "Middle",
								0, 0.5f / DimScale);
						}
						else
						{
							Utility.DrawText(
								"No movies" + Environment.NewLine + "    found!",
								ref spriteBatch, MyFontBold,
								new Microsoft.Xna.Framework.Vector2(ClientRectangle.Width / 2, ClientRectangle.Height / 2),
								Microsoft.Xna.Framework.Graphics.Color.White, true,
								new Microsoft.Xna.Framework.Vector2(ClientRectangle.Width / 2, ClientRectangle.Height / 2 + 2 / DimScale),
								Microsoft.Xna.Framework.Graphics.Color.Black, "Middle",
								0, 0.5f / DimScale);
						}
					}



					/************************************
					 * Bar
					 ************************************/

					if (MaxMoviesPos.X > ClientRectangle.Width && !RectBar.IsEmpty)
					{
						// The thumb is considered only when the wall is wider than the window and
						// the thumb has a size.
						Texture2D barSkin = bmpBarNormal;
						// CheckRect is a strip twice the thumb's height, just above the letter
						// bar.
						System.Drawing.Rectangle CheckRect = new System.Drawing.Rectangle(0,
							BottomBarRect.Top - RectBar.Height * 2,
							ClientRectangle.Width,
							RectBar.Height * 2);

						// The pressed skin is used while the thumb is dragged, the hover skin
						// while the mouse is over it.
						if (MouseOnBar)
						{
							barSkin = bmpBarSel;
						}
						else if (RectBar.Contains(PreviousMouseState.X, PreviousMouseState.Y))
						{ barSkin = bmpBarOver; }

						// The thumb is drawn when the mouse is near the bottom or over the letter
						// bar, after the button has been held for 500 ms, or while inertia is
						// still scrolling.
						if (CheckRect.Contains(PreviousMouseState.X, PreviousMouseState.Y) ||
							BottomBarRect.Contains(PreviousMouseState.X, PreviousMouseState.Y) ||
							(MouseDownGameTime != 0 && gameTime.TotalGameTime.TotalMilliseconds - MouseDownGameTime > 500) ||
							LastStepX != 0)
						{
							Microsoft.Xna.Framework.Graphics.Color Alpha = new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, 200);
							spriteBatch.Draw(
								barSkin,
								Utility.SystemRectToXNA(RectBar),
								new Microsoft.Xna.Framework.Rectangle(0, 0, barSkin.Width, barSkin.Height),
								Alpha,
								0,
								Microsoft.Xna.Framework.Vector2.Zero,
								SpriteEffects.FlipVertically,
								0);
						}
					}

					/************************************
					 * Draw title and dimension of title
					 ************************************/

					if (SelMovie >= 0 && CollMovies.Count > SelMovie)
					{
						// The title fades with the hovered cover's zoom: with ZoomMax 20 and Zoom
						// 10 the alpha is 10 * 255 / 20 = 127.
						byte ZoomByte255 = (byte)(CollMovies[SelMovie].Zoom * 255 / MoviesCollection2.Properties.Settings.Default.ZoomMax);
						int MovTi = Utility.RoundInt32(MyFontRegular.MeasureString(CollMovies[SelMovie].Title).X);
						int w = Utility.RoundInt32(250 / DimScale);
						// The title plate is at least 250 units wide. When the title drawn at
						// scale 0.2 would not fit, the plate widens to 0.22 times the measured
						// width.
						if ((MovTi * (0.2f / DimScale)) > w) { w = Utility.RoundInt32(MovTi * (0.22f / DimScale)); }
						System.Drawing.Rectangle TitleRect = new System.Drawing.Rectangle(
								(ClientRectangle.Width - w) / 2,
								Utility.RoundInt32(4 / DimScale),
								w,
								Utility.RoundInt32(50 / DimScale));

						Microsoft.Xna.Framework.Graphics.Color Alpha = new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, ZoomByte255);
						spriteBatch.Draw(bmpBackTitle,
							Utility.SystemRectToXNA(TitleRect),
							Alpha);

						Microsoft.Xna.Framework.Graphics.Color color1 = new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, ZoomByte255);
						Microsoft.Xna.Framework.Graphics.Color color2 = new Microsoft.Xna.Framework.Graphics.Color(0, 0, 0, ZoomByte255);

						Utility.DrawText(CollMovies[SelMovie].Title,
							ref spriteBatch, MyFontRegular,
							new Microsoft.Xna.Framework.Vector2(ClientRectangle.Width / 2, 5 / DimScale),
							color1, true,						
							new Microsoft.Xna.Framework.Vector2(ClientRectangle.Width / 2, 6 / DimScale),
							color2, "Center",
							0, 0.2f / DimScale);

						// Two detail lines are built: "Duration - Size" and "Video - Audio". The
						// first part of each adds a trailing " - ", which is cut off when the
						// second part is missing.
						String strDuration = String.Empty;
						String strParameters = String.Empty;
						if (CollMovies[SelMovie].Duration != null && CollMovies[SelMovie].Duration != String.Empty) { strDuration = "Duration: " + CollMovies[SelMovie].Duration + " - "; }
						if (CollMovies[SelMovie].FileSize > 0) { strDuration = strDuration + "Size: " + Utility.ConvertBytes(CollMovies[SelMovie].FileSize); }
						if (CollMovies[SelMovie].VideoCodec != null && CollMovies[SelMovie].VideoCodec != String.Empty) { strParameters = "Video: " + CollMovies[SelMovie].VideoCodec + " - "; }
						if (CollMovies[SelMovie].AudioCodec != null && CollMovies[SelMovie].AudioCodec != String.Empty) { strParameters = strParameters + "Audio: " + CollMovies[SelMovie].AudioCodec; }
						if (strDuration.EndsWith(" - ")) { strDuration = strDuration.Substring(0, strDuration.Length - 3); }
						if (strParameters.EndsWith(" - ")) { strParameters = strParameters.Substring(0, strParameters.Length - 3); }
						if (strDuration != String.Empty)
						{
							Utility.DrawText(strDuration,
								ref spriteBatch, MyFontRegular,
								new Microsoft.Xna.Framework.Vector2(ClientRectangle.Width / 2, 22 / DimScale),
								color1, true,
								new Microsoft.Xna.Framework.Vector2(ClientRectangle.Width / 2, 23 / DimScale),
								color2, "Center",
								0, 0.15f / DimScale);
						}
						if (strParameters != String.Empty)
						{
							Utility.DrawText(strParameters,
								ref spriteBatch, MyFontRegular,
								new Microsoft.Xna.Framework.Vector2(ClientRectangle.Width / 2, 35 / DimScale),
								color1, true,
								new Microsoft.Xna.Framework.Vector2(ClientRectangle.Width / 2, 36 / DimScale),
								color2, "Center",
								0, 0.15f / DimScale);
						}
					}

					/************************************
					 * Draw group letters
					 ************************************/

					if (BottomBarLetters.Count > 0 && CollOrder == "Title")
					{
						// The letter bar is used only in title order, where BottomBarLetters
						// follows the sorted titles.
						if (BottomBarOp > 0)
						{
							// The bar background peaks at alpha 150 when BottomBarOp is 100, and
							// the letters use the same alpha.
							Microsoft.Xna.Framework.Graphics.Color Alpha = new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, (byte)(BottomBarOp * 150 / 100));

							spriteBatch.Draw(
								Utility.CreateRectangle(GraphicsDevice, BottomBarRect.Width, BottomBarRect.Height, Microsoft.Xna.Framework.Graphics.Color.Black),
								Utility.SystemRectToXNA(BottomBarRect),
								Alpha);

							for (int n1 = 0; n1 < BottomBarLetters.Count; n1++)
							{
								// Highlights the cell for the letter of the first cover drawn this
								// frame.
								if (FirstLetter == BottomBarLetters[n1])
								{
									spriteBatch.Draw(
										Utility.CreateRectangle(GraphicsDevice, BottomBarLettersRect[n1].Width, BottomBarLettersRect[n1].Height, Microsoft.Xna.Framework.Graphics.Color.Gray),
										Utility.SystemRectToXNA(BottomBarLettersRect[n1]),
										Alpha);
								}

								// Hovering a letter shows it large in a centred box, marking where
								// a click would jump.
								if (!MouseOnBar && BottomBarLettersRect[n1].Contains(PreviousMouseState.X, PreviousMouseState.Y))
								{
									spriteBatch.Draw(
										Utility.CreateRectangle(GraphicsDevice, Utility.RoundInt32(100 / DimScale), Utility.RoundInt32(100 / DimScale), Microsoft.Xna.Framework.Graphics.Color.Black),
										Utility.SystemRectToXNA(
												new System.Drawing.Rectangle(
													Utility.RoundInt32((ClientRectangle.Width - 100 / DimScale) / 2),
													Utility.RoundInt32((ClientRectangle.Height - 100 / DimScale) / 2),
													Utility.RoundInt32(100 / DimScale),
													Utility.RoundInt32(100 / DimScale))),
										new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, 150));

									Utility.DrawText(BottomBarLetters[n1],
										ref spriteBatch, MyFontBold,
										new Microsoft.Xna.Framework.Vector2(ClientRectangle.Width / 2, ClientRectangle.Height / 2),
										Microsoft.Xna.Framework.Graphics.Color.White, false,									
										Microsoft.Xna.Framework.Vector2.Zero,
										Microsoft.Xna.Framework.Graphics.Color.Black, "Middle",
										0, 0.6f / DimScale);

									spriteBatch.Draw(
										Utility.CreateRectangle(GraphicsDevice, BottomBarLettersRect[n1].Width, BottomBarLettersRect[n1].Height, Microsoft.Xna.Framework.Graphics.Color.DarkGray),
										Utility.SystemRectToXNA(BottomBarLettersRect[n1]),
										Alpha);
								}

								Utility.DrawText(BottomBarLetters[n1],
									ref spriteBatch, MyFontBold,
									new Microsoft.Xna.Framework.Vector2(
										BottomBarLettersRect[n1].Left + BottomBarLettersRect[n1].Width / 2,
										BottomBarLettersRect[n1].Top + BottomBarLettersRect[n1].Height / 2),
									Alpha, false,
									Microsoft.Xna.Framework.Vector2.Zero,
									Microsoft.Xna.Framework.Graphics.Color.Black, "Middle",
									0, 0.2f / DimScale);
							}
						}

						// While the thumb is dragged, the current first letter is shown large in
						// the centre.
						if (MouseOnBar)
						{
							spriteBatch.Draw(
								Utility.CreateRectangle(GraphicsDevice, Utility.RoundInt32(100 / DimScale), Utility.RoundInt32(100 / DimScale), Microsoft.Xna.Framework.Graphics.Color.Black),
								Utility.SystemRectToXNA(
										new System.Drawing.Rectangle(
											Utility.RoundInt32((ClientRectangle.Width - 100 / DimScale) / 2),
											Utility.RoundInt32((ClientRectangle.Height - 100 / DimScale) / 2),
											Utility.RoundInt32(100 / DimScale),
											Utility.RoundInt32(100 / DimScale))),
								new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, 150));

							Utility.DrawText(FirstLetter,
								ref spriteBatch, MyFontBold,
								new Microsoft.Xna.Framework.Vector2(ClientRectangle.Width / 2, ClientRectangle.Height / 2),
								Microsoft.Xna.Framework.Graphics.Color.White, false,							
								Microsoft.Xna.Framework.Vector2.Zero,
								Microsoft.Xna.Framework.Graphics.Color.Black, "Middle",
								0, 0.6f / DimScale);
						}
					}
				}


				/************************************
				 * Top Bar
				 ************************************/

				if (TopBarOp > 0)
				{
					// Alpha caps the bar background at 150, while Alpha2 brings icons and text to
					// full opacity when TopBarOp reaches 100.
					Microsoft.Xna.Framework.Graphics.Color Alpha = new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, (byte)(TopBarOp * 150 / 100));
					Microsoft.Xna.Framework.Graphics.Color Alpha2 = new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, (byte)(TopBarOp * 255 / 100));

					spriteBatch.Draw(Utility.CreateRectangle(GraphicsDevice, TopBarRect.Width, TopBarRect.Height, Microsoft.Xna.Framework.Graphics.Color.Black),
						Utility.SystemRectToXNA(TopBarRect),
						Alpha);

					// Title
					String Title = String.Empty;
					// Title priority: loading progress first, then search results, then a Last N
					// count, then the total.
					if (boolLoading)
					{
						int n1 = CollAllMoviesFound.Rows.Count;
						if (n1 > CollFiles.Count) { n1 = CollFiles.Count; }
						Title = "Loading movies " + n1.ToString() + "/" + CollFiles.Count.ToString();
					}
					else if (TopBarSearchString != String.Empty) { Title = "Found" + (MenuProgramNew ? " new " : " ") + "movies with \"" + TopBarSearchString + "\" (" + CollMovies.Count.ToString() + ")"; }
					else if (MenuProgramLast10 || MenuProgramLast30 || MenuProgramLast50 || MenuProgramLast100)
					{
						Title = "Last " + CollMovies.Count.ToString() + (MenuProgramNew ? " new " : " ") + "movies";
					}
					else { Title = "Total" + (MenuProgramNew ? " new " : " ") + "movies " + CollMovies.Count.ToString(); }

					float FontScale = 0.1f / DimScale;
					if (Title != String.Empty)
					{
						Utility.DrawText(Title,
							ref spriteBatch, MyFontRegular,
							new Microsoft.Xna.Framework.Vector2(TopBarSearch.Right  + 4 / DimScale , 6 / DimScale),
							Alpha2, false,						
							Microsoft.Xna.Framework.Vector2.Zero,
							Microsoft.Xna.Framework.Graphics.Color.Black, "Left",
							0, FontScale);
					}

					Utility.DrawText(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString(),
							ref spriteBatch, MyFontRegular,
							new Microsoft.Xna.Framework.Vector2(TopBarSettings.Left - 4 / DimScale , 6 / DimScale),
							Alpha2, false,
							Microsoft.Xna.Framework.Vector2.Zero,
							Microsoft.Xna.Framework.Graphics.Color.Black, "Right",
							0, FontScale);

					String TitleMouse = String.Empty;

					// Each icon shows its "on" image when its filter is active or the mouse is
					// over it. The hovered button sets TitleMouse, which is drawn as a tooltip
					// below the cursor.
					spriteBatch.Draw(bmpReload, Utility.SystemRectToXNA(TopBarReload), Alpha2);
					if (TopBarReload.Contains(PreviousMouseState.X, PreviousMouseState.Y)) { TitleMouse = "Reload movies"; }

					spriteBatch.Draw(bmpShowAll, Utility.SystemRectToXNA(TopBarShowAll), Alpha2);
					// The tooltip names the order that a click will switch to.
					if (TopBarShowAll.Contains(PreviousMouseState.X, PreviousMouseState.Y)) { TitleMouse = "Show all movies order by " + (CollOrder == "Title" ? "Date" : "Title"); }

					spriteBatch.Draw((MenuProgramNew || TopBarNew.Contains(PreviousMouseState.X, PreviousMouseState.Y) ? bmpNewOn : bmpNewOff), Utility.SystemRectToXNA(TopBarNew), Alpha2);
					if (TopBarNew.Contains(PreviousMouseState.X, PreviousMouseState.Y)) { TitleMouse = "Filter new movies"; }

					spriteBatch.Draw((MenuProgramWithoutCover || TopBarNoCovers.Contains(PreviousMouseState.X, PreviousMouseState.Y) ? bmpNoCoversOn : bmpNoCoversOff), Utility.SystemRectToXNA(TopBarNoCovers), Alpha2);
					if (TopBarNoCovers.Contains(PreviousMouseState.X, PreviousMouseState.Y)) { TitleMouse = "Filter movies without covers"; }

					spriteBatch.Draw((MenuProgramWithoutFanart || TopBarNoFanarts.Contains(PreviousMouseState.X, PreviousMouseState.Y) ? bmpNoFanartsOn : bmpNoFanartsOff), Utility.SystemRectToXNA(TopBarNoFanarts), Alpha2);
					if (TopBarNoFanarts.Contains(PreviousMouseState.X, PreviousMouseState.Y)) { TitleMouse = "Filter movies without fanarts"; }

					spriteBatch.Draw((MenuProgramLast10 || TopBarLast10.Contains(PreviousMouseState.X, PreviousMouseState.Y) ? bmpLast10On : bmpLast10Off), Utility.SystemRectToXNA(TopBarLast10), Alpha2);
					if (TopBarLast10.Contains(PreviousMouseState.X, PreviousMouseState.Y)) { TitleMouse = "Show last 10 movies"; }

					spriteBatch.Draw((MenuProgramLast30 || TopBarLast30.Contains(PreviousMouseState.X, PreviousMouseState.Y) ? bmpLast30On : bmpLast30Off), Utility.SystemRectToXNA(TopBarLast30), Alpha2);
					if (TopBarLast30.Contains(PreviousMouseState.X, PreviousMouseState.Y)) { TitleMouse = "Show last 30 movies"; }

					spriteBatch.Draw((MenuProgramLast50 || TopBarLast50.Contains(PreviousMouseState.X, PreviousMouseState.Y) ? bmpLast50On : bmpLast50Off), Utility.SystemRectToXNA(TopBarLast50), Alpha2);
					if (TopBarLast50.Contains(PreviousMouseState.X, PreviousMouseState.Y)) { TitleMouse = "Show last 50 movies"; }

					spriteBatch.Draw((MenuProgramLast100 || TopBarLast100.Contains(PreviousMouseState.X, PreviousMouseState.Y) ? bmpLast100On : bmpLast100Off), Utility.SystemRectToXNA(TopBarLast100), Alpha2);
					if (TopBarLast100.Contains(PreviousMouseState.X, PreviousMouseState.Y)) { TitleMouse = "Show last 100 movies"; }

					spriteBatch.Draw((TopBarSearchString != String.Empty || TopBarSearch.Contains(PreviousMouseState.X, PreviousMouseState.Y) ? bmpSearchOn : bmpSearchOff), Utility.SystemRectToXNA(TopBarSearch), Alpha2);
					if (TopBarSearch.Contains(PreviousMouseState.X, PreviousMouseState.Y)) { TitleMouse = "Filter movies title by text"; }

					spriteBatch.Draw(bmpSettings, Utility.SystemRectToXNA(TopBarSettings), Alpha2);
					spriteBatch.Draw(bmpAbout, Utility.SystemRectToXNA(TopBarAbout), Alpha2);

					// In windowed mode RefreshWindowResize places this button just past the right
					// edge of the client area, so it is only seen in fullscreen.
					spriteBatch.Draw(bmpWinClose, Utility.SystemRectToXNA(TopBarClose), Alpha2);

					if (TitleMouse != String.Empty)
					{
						Utility.DrawText(TitleMouse,
							ref spriteBatch, MyFontRegular,
							new Microsoft.Xna.Framework.Vector2(PreviousMouseState.X, PreviousMouseState.Y + 20 / DimScale),
							Microsoft.Xna.Framework.Graphics.Color.White, true,
							new Microsoft.Xna.Framework.Vector2(PreviousMouseState.X, PreviousMouseState.Y + 20 / DimScale + 1 / DimScale),
							Microsoft.Xna.Framework.Graphics.Color.Black, "Left",
							0, 0.12f / DimScale);
					}
				}

				/************************************
				 * Debug
				 ************************************/

				if (MoviesCollection2.Properties.Settings.Default.ShowDebug)
				{
					// Debug overlay, drawn only when ShowDebug is set, listing counters, mouse
					// state and layout state.
					String Title =
						LastFps.ToString() + " Fps" + Environment.NewLine +
						"Window Size: " + ClientRectangle.ToString() + Environment.NewLine +
						"Mouse: " + PreviousMouseState.ToString() + Environment.NewLine +
						"Prev Mouse click: " + PreviousMouseClicked.ToString() + Environment.NewLine +
						"Prev Game Time Click: " + PreviousGameTimeClick.ToString() + Environment.NewLine +
						"Fullscreen: " + Fullscreen.ToString() + Environment.NewLine +
						"LastStepX: " + LastStepX.ToString() + Environment.NewLine +
						"CoversPos: " + CoversPos.ToString() + Environment.NewLine +
						"Load Covers: " + (thrLoadCovers != null ? " Yes " : " No ") + Environment.NewLine +
						"Load Fanarts: " + (thrLoadFanarts != null ? " Yes " : " No ");

					Utility.DrawText(Title, ref spriteBatch, MyFontRegular,
						new Microsoft.Xna.Framework.Vector2(0, 0),
						Microsoft.Xna.Framework.Graphics.Color.White, true,
						new Microsoft.Xna.Framework.Vector2(0, 1 / DimScale),
						Microsoft.Xna.Framework.Graphics.Color.Black, "Left",
						0, 0.15f / DimScale);
				}

				/************************************
				 * Cursor Mouse
				 ************************************/

				if ((SelMovie >= 0 && LastStepX == 0) ||
					(BottomBarOp > 0 && BottomBarRect.Contains(PreviousMouseState.X, PreviousMouseState.Y) && !MouseOnBar) ||
					(TopBarRect.Contains(PreviousMouseState.X, PreviousMouseState.Y) && !MouseOnBar))
				{
					// Cursor choice: a pointing hand over a cover at rest or over a visible bar, a
					// closed hand while dragging a wall wider than the window, and an open hand
					// otherwise. The pointing hand is offset by 6x3 units so its tip is at the
					// mouse; the other two are centred.
					spriteBatch.Draw(CursorHandInd,
						new Microsoft.Xna.Framework.Rectangle(PreviousMouseState.X - Utility.RoundInt32(6 / DimScale), PreviousMouseState.Y - Utility.RoundInt32(3 / DimScale), Utility.RoundInt32(20 / DimScale), Utility.RoundInt32(20 / DimScale)),
						Microsoft.Xna.Framework.Graphics.Color.White);

				}
				else if (!MousePos.IsEmpty && MaxMoviesPos.X > ClientRectangle.Width)
				{
					spriteBatch.Draw(CursorHandClose,
						new Microsoft.Xna.Framework.Rectangle(PreviousMouseState.X - Utility.RoundInt32(10 / DimScale), PreviousMouseState.Y - Utility.RoundInt32(10 / DimScale), Utility.RoundInt32(20 / DimScale), Utility.RoundInt32(20 / DimScale)),
						Microsoft.Xna.Framework.Graphics.Color.White);
				}
				else
				{
					spriteBatch.Draw(CursorHandOpen,
						new Microsoft.Xna.Framework.Rectangle(PreviousMouseState.X - Utility.RoundInt32(10 / DimScale), PreviousMouseState.Y - Utility.RoundInt32(10 / DimScale), Utility.RoundInt32(20 / DimScale), Utility.RoundInt32(20 / DimScale)), 
						Microsoft.Xna.Framework.Graphics.Color.White);
				}
			}


			spriteBatch.End();

			base.Draw(gameTime);
		}

		#endregion


		#region "DRAW METHODS"

		/// <summary>
		/// Draws one cover at its zoomed position: the cover image or default DVD, the case frame,
		/// a subtitle badge, a reflection for bottom-row covers, and trailer and info buttons that
		/// fade in with the zoom. MouseClick rebuilds the same button rectangles, so both places
		/// must change together.
		/// </summary>
		private void DrawCover(Movie mv, ref String FirstLetter, bool DrawSelMovie)
		{
			// In the normal pass the hovered movie is skipped so it can be drawn last, on top. The
			// test compares titles, so any movie with the same title as the hovered one is skipped
			// as well.
			if ((SelMovie >= 0 && CollMovies[SelMovie].Title == mv.Title) && !DrawSelMovie) { return; }
			System.Drawing.Rectangle RectBox = GetPosMovie(mv);

			// Only the first cover drawn in a frame sets FirstLetter.
			if (FirstLetter == String.Empty) { FirstLetter = mv.Title.ToUpper().Trim().Substring(0, 1); }

			// A missing texture with a file name is loaded here on the render thread, but only
			// while nothing is loading or scrolling; the default DVD is drawn until then. A
			// texture without a file name is released.
			Texture2D bmpCover = bmpDefaultDVD;
			if (mv.Cover == null && mv.CoverFileName != String.Empty)
			{
				if (!boolLoading && LastStepX == 0 && !MouseOnBar) { LoadCover(ref mv, false); }
			}
			else if (mv.Cover != null && mv.CoverFileName != String.Empty) { bmpCover = mv.Cover; }
			else if (mv.Cover != null && mv.CoverFileName == String.Empty) { Utility.DestroyT2D(ref mv.Cover); }

			Microsoft.Xna.Framework.Rectangle RectCoverW;
			Microsoft.Xna.Framework.Rectangle RectCoverSubt;
			// With HideBoxCase, the cover fills the whole box. Otherwise it is inset by 14 and 4
			// units (divided by ViewRows) and sized 84% by 94% of the box to sit inside the case
			// image. The subtitle badge takes the top-left 20% by 18% either way.
			if (MoviesCollection2.Properties.Settings.Default.HideBoxCase)
			{
				RectCoverW = Utility.SystemRectToXNA(RectBox);
				RectCoverSubt = new Microsoft.Xna.Framework.Rectangle(
					RectBox.X,
					RectBox.Y,
					RectBox.Width * 20 / 100,
					RectBox.Height * 18 / 100);
			}
			else
			{
				RectCoverW = new Microsoft.Xna.Framework.Rectangle(
					RectBox.X + Utility.RoundInt32(14 / MoviesCollection2.Properties.Settings.Default.ViewRows / DimScale),
					RectBox.Y + Utility.RoundInt32(4 / MoviesCollection2.Properties.Settings.Default.ViewRows / DimScale),
					RectBox.Width * 84 / 100,
					RectBox.Height * 94 / 100);
				RectCoverSubt = new Microsoft.Xna.Framework.Rectangle(
					RectBox.X + Utility.RoundInt32(14 / MoviesCollection2.Properties.Settings.Default.ViewRows / DimScale),
					RectBox.Y + Utility.RoundInt32(4 / MoviesCollection2.Properties.Settings.Default.ViewRows / DimScale),
					RectBox.Width * 20 / 100,
					RectBox.Height * 18 / 100);
			}

			spriteBatch.Draw(
				bmpCover,
				RectCoverW,
				new Microsoft.Xna.Framework.Rectangle(0, 0, bmpCover.Width, bmpCover.Height),
				Microsoft.Xna.Framework.Graphics.Color.White);

			if (!MoviesCollection2.Properties.Settings.Default.HideBoxCase)
			{
				spriteBatch.Draw(bmpDVDBox, Utility.SystemRectToXNA(RectBox), Microsoft.Xna.Framework.Graphics.Color.White);
			}

			if (mv.Subtitles)
			{
				spriteBatch.Draw(
					bmpSubtitles,
					RectCoverSubt,
					new Microsoft.Xna.Framework.Rectangle(0, 0, bmpSubtitles.Width, bmpSubtitles.Height),
					Microsoft.Xna.Framework.Graphics.Color.White);
			}

            // Mirroring

			if (MoviesCollection2.Properties.Settings.Default.CoversMirror)
			{
                // Only covers whose bottom equals MaxMoviesPos.Y, the last row, get a reflection.
                // It repeats the same images flipped vertically, moved down by one box height and
                // drawn at alpha 100.
                if (mv.Position.Bottom == MaxMoviesPos.Y)
                {
					Microsoft.Xna.Framework.Graphics.Color MirroringAlpha = new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, 100);

					System.Drawing.Rectangle RectBoxMirror = RectBox;
					RectBoxMirror.Offset(0, RectBox.Height);
					RectCoverW.Offset(0, RectBox.Height);

					spriteBatch.Draw(
							bmpCover,
							RectCoverW,
							new Microsoft.Xna.Framework.Rectangle(0, 0, bmpCover.Width, bmpCover.Height),
							MirroringAlpha,
							0,
							Microsoft.Xna.Framework.Vector2.Zero,
							SpriteEffects.FlipVertically,
							0);

					if (!MoviesCollection2.Properties.Settings.Default.HideBoxCase)
					{
						spriteBatch.Draw(
							bmpDVDBox, 
							Utility.SystemRectToXNA(RectBoxMirror), 
							new Microsoft.Xna.Framework.Rectangle(0, 0, bmpDVDBox.Width, bmpDVDBox.Height), 
							MirroringAlpha,
							0,
							Microsoft.Xna.Framework.Vector2.Zero,
							SpriteEffects.FlipVertically,
							0);
					}
				}				
			}

			/* TrailerSearch & InfoSearch */

			System.Drawing.Size MoviesOffset = new System.Drawing.Size((RectBox.Width * 2) / 100, 0);

			// Button alpha follows the zoom, from 0 at rest to 255 at ZoomMax. The reflected
			// buttons use the 0 to 100 value instead, so they stay fainter.
			byte ZoomByte255 = (byte)(mv.Zoom * 255 / MoviesCollection2.Properties.Settings.Default.ZoomMax);
			byte ZoomByte100 = (byte)(mv.Zoom * 100 / MoviesCollection2.Properties.Settings.Default.ZoomMax);
			Microsoft.Xna.Framework.Graphics.Color Alpha = new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, ZoomByte255);

			if (MoviesCollection2.Properties.Settings.Default.TrailerSearch != String.Empty)
			{
				// The trailer button is 25% by 18% of the box, in the bottom-left corner and inset
				// 2% of the box width. It is drawn only once the cover has started to zoom, but
				// its label shows whenever the mouse is over it.
				System.Drawing.Size SizeBox = new System.Drawing.Size(
					((RectBox.Width * 25) / 100),
					((RectBox.Height * 18) / 100));
				System.Drawing.Rectangle RectBoxBtn = new System.Drawing.Rectangle(RectBox.Left + MoviesOffset.Width, RectBox.Bottom - SizeBox.Height + MoviesOffset.Height, SizeBox.Width, SizeBox.Height);				
				if (ZoomByte255 > 0)
				{					
					spriteBatch.Draw(bmpTrailer, Utility.SystemRectToXNA(RectBoxBtn), Alpha);

					if (MoviesCollection2.Properties.Settings.Default.CoversMirror)
					{
						if (mv.Position.Bottom == MaxMoviesPos.Y)
						{
							Microsoft.Xna.Framework.Graphics.Color color1 = new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, ZoomByte100);

							System.Drawing.Rectangle RectBoxBtn2 = RectBoxBtn;
							RectBoxBtn2.Offset(0, RectBoxBtn.Height);

							spriteBatch.Draw(
									bmpTrailer, 
									Utility.SystemRectToXNA(RectBoxBtn2),
									new Microsoft.Xna.Framework.Rectangle(0, 0, bmpTrailer.Width, bmpTrailer.Height), 
									color1, 
									0, 
									Microsoft.Xna.Framework.Vector2.Zero, 
									SpriteEffects.FlipVertically, 
									0);
						}
					}
				}	
				if (RectBoxBtn.Contains(PreviousMouseState.X, PreviousMouseState.Y))
				{
					Utility.DrawText("Trailer",
						ref spriteBatch, MyFontRegular,
						new Microsoft.Xna.Framework.Vector2(RectBoxBtn.Left + RectBoxBtn.Width / 2, RectBoxBtn.Bottom),
						Microsoft.Xna.Framework.Graphics.Color.White, true,
						new Microsoft.Xna.Framework.Vector2(RectBoxBtn.Left + RectBoxBtn.Width / 2, Utility.RoundInt32(RectBoxBtn.Bottom + 1 / DimScale)),
						Microsoft.Xna.Framework.Graphics.Color.Black, "Center",
						0, 0.12f / DimScale);
				}				
			}
			if (MoviesCollection2.Properties.Settings.Default.InfoSearch != String.Empty)
			{
				System.Drawing.Size SizeBox = new System.Drawing.Size(
					((RectBox.Width * 25) / 100),
					((RectBox.Height * 18) / 100));
				// The info button mirrors the trailer button in the bottom-right corner.
				System.Drawing.Rectangle RectBoxBtn = new System.Drawing.Rectangle(RectBox.Right - SizeBox.Width - MoviesOffset.Width, RectBox.Bottom - SizeBox.Height + MoviesOffset.Height, SizeBox.Width, SizeBox.Height);
				if (ZoomByte255 > 0)
				{
					spriteBatch.Draw(bmpInfo, Utility.SystemRectToXNA(RectBoxBtn), Alpha);

					if (MoviesCollection2.Properties.Settings.Default.CoversMirror)
					{
						if (mv.Position.Bottom == MaxMoviesPos.Y)
						{
							Microsoft.Xna.Framework.Graphics.Color color1 = new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, ZoomByte100);

							System.Drawing.Rectangle RectBoxBtn2 = RectBoxBtn;
							RectBoxBtn2.Offset(0, RectBoxBtn.Height);

							spriteBatch.Draw(
									bmpInfo,
									Utility.SystemRectToXNA(RectBoxBtn2), 
									new Microsoft.Xna.Framework.Rectangle(0, 0, bmpInfo.Width, bmpInfo.Height), 
									color1, 
									0, 
									Microsoft.Xna.Framework.Vector2.Zero,
									SpriteEffects.FlipVertically, 
									0);
						}
					}
				}
				if (RectBoxBtn.Contains(PreviousMouseState.X, PreviousMouseState.Y))
				{
					Utility.DrawText("Info",
						ref spriteBatch, MyFontRegular,
						new Microsoft.Xna.Framework.Vector2(RectBoxBtn.Left + RectBoxBtn.Width / 2, RectBoxBtn.Bottom),
						Microsoft.Xna.Framework.Graphics.Color.White, true,
						new Microsoft.Xna.Framework.Vector2(RectBoxBtn.Left + RectBoxBtn.Width / 2, Utility.RoundInt32(RectBoxBtn.Bottom + 1 / DimScale)),
						Microsoft.Xna.Framework.Graphics.Color.Black, "Center",
						0, 0.12f / DimScale);
				}
			}
		}

		/// <summary>
		/// Draws the "new" badge for every movie currently on screen.
		/// </summary>
		private void DrawCoversNew()
		{
			List<Movie> moviesonscreen = CollMovies.FindAll(FindMoviesOnScreen);
			foreach (Movie m in moviesonscreen)
			{
				DrawCoversNew(m);
			}
		}

		/// <summary>
		/// The badge is a square 40% of the box width, overlapping the right edge by 15% and rising
		/// above the top by 15% of the width.
		/// </summary>
		private void DrawCoversNew(Movie mv)
		{
			System.Drawing.Rectangle RectBox = GetPosMovie(mv);
            if (mv.NewMovie)
            {
                spriteBatch.Draw(bmpNewOn, new Microsoft.Xna.Framework.Rectangle(
                    RectBox.Right - 25 * RectBox.Width / 100,
                    RectBox.Top - 15 * RectBox.Width / 100,
                    40 * RectBox.Width / 100,
                    40 * RectBox.Width / 100),
                    new Microsoft.Xna.Framework.Rectangle(0, 0, bmpNewOn.Width, bmpNewOn.Height), Microsoft.Xna.Framework.Graphics.Color.White,
                    0,
                    Microsoft.Xna.Framework.Vector2.Zero,
                    SpriteEffects.None,
                    1.0f);
            }
        }

		/// <summary>
		/// Turns a movie's wall position into screen coordinates and applies its zoom: the box
		/// grows by Zoom percent on each side and is then shifted up so its bottom edge stays put.
		/// A 100x150 box at zoom 10 inflates to 120x180 at (-10, -15), then moves up 15 to y = -30,
		/// so its bottom stays at 150.
		/// </summary>
		private System.Drawing.Rectangle GetPosMovie(Movie mv)
		{
			System.Drawing.Rectangle returnrect = mv.Position;

			returnrect.Offset(CoversPos.X, CoversPos.Y);
			returnrect.Inflate(Utility.RoundInt32(mv.Zoom * mv.Position.Width / 100F), Utility.RoundInt32(mv.Zoom * mv.Position.Height / 100F));
			returnrect.Offset(0, Utility.RoundInt32(-(mv.Zoom * mv.Position.Height) / 100F));

			return returnrect;
		}

		#endregion


		#region "PROCESS METHODS"

		/// <summary>
		/// Switches between windowed and fullscreen. Fullscreen here is a borderless window at 0,0
		/// the size of the primary screen's working area. Windowed mode uses the saved WindowSize
		/// and centres the window. Both leave the window in Normal state without maximize or
		/// minimize buttons.
		/// </summary>
		private void SetResolution(bool SetFullScreen)
		{
			// A saved size of 0x0 means none was stored yet, so half the working area becomes the
			// default.
			if (MoviesCollection2.Properties.Settings.Default.WindowSize.Width == 0 &&
				MoviesCollection2.Properties.Settings.Default.WindowSize.Height == 0)
			{
				MoviesCollection2.Properties.Settings.Default.WindowSize = new System.Drawing.Size(
					System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / 2,
					System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height / 2);
				MoviesCollection2.Properties.Settings.Default.Save();
			}

			Fullscreen = SetFullScreen;

			if (Fullscreen)
			{
				graphics.PreferredBackBufferWidth = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
				graphics.PreferredBackBufferHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
				graphics.ApplyChanges();

				MainWindow.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
				MainWindow.Location = new System.Drawing.Point(0, 0);
			}
			else
			{
				graphics.PreferredBackBufferWidth = MoviesCollection2.Properties.Settings.Default.WindowSize.Width;
				graphics.PreferredBackBufferHeight = MoviesCollection2.Properties.Settings.Default.WindowSize.Height;
				graphics.ApplyChanges();

				MainWindow.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
				// Centring uses the window's outer size after ApplyChanges has resized the back
				// buffer.
				MainWindow.Location = new System.Drawing.Point(
					(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - MainWindow.Width) / 2,
					(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - MainWindow.Height) / 2);
			}

			MainWindow.WindowState = System.Windows.Forms.FormWindowState.Normal;
			MainWindow.MaximizeBox = false;
			MainWindow.MinimizeBox = false;
			MainWindow.ShowIcon = true;
		}

		/// <summary>
		/// Aborts the selected worker threads that are still alive and clears their fields so new
		/// ones can start; a field whose thread has already ended is left unchanged.
		/// </summary>
		private void StopAllThreads(bool MoviesUpdate, bool MoviesInfo, bool MoviesCovers, bool MoviesFanarts)
		{
			if (MoviesUpdate && thrUpdate != null && thrUpdate.IsAlive)
			{
				thrUpdate.Abort();
				thrUpdate = null;
			}
			if (MoviesInfo && thrInfo != null && thrInfo.IsAlive)
			{
				thrInfo.Abort();
				thrInfo = null;
			}
			if (MoviesCovers && thrLoadCovers != null && thrLoadCovers.IsAlive)
			{
				thrLoadCovers.Abort();
				thrLoadCovers = null;
			}
			if (MoviesFanarts && thrLoadFanarts != null && thrLoadFanarts.IsAlive)
			{
				thrLoadFanarts.Abort();
				thrLoadFanarts = null;
			}
		}

		/// <summary>
		/// Reload mode 0 only refilters and re-sorts the existing table; 1 rescans the folders
		/// starting from Movies.xml; 2 rescans without reading the cache. Every worker is stopped
		/// first, so the new scan doesn't overlap an old one.
		/// </summary>
		public void LoadThreadMovies(int Reload)
		{
			StopAllThreads(true, true, true, true);

			thrUpdate = new Thread(UpdateMovies);
			thrUpdate.Priority = System.Threading.ThreadPriority.AboveNormal;
			thrUpdate.Start(Reload);
		}


		/// <summary>
		/// Worker body started by LoadThreadMovies. With a non-zero mode it fixes the folder
		/// settings, scans the files, reconciles the table with the disk and saves it. In every
		/// mode it then rebuilds CollMovies from the sorted, filtered table, lays out the wall
		/// again and restarts the texture loaders.
		/// </summary>
		private void UpdateMovies(object state)
		{
			int Reload = (int)state;
			// boolLoading stays true until the very end, after the loader threads have been
			// started.
			boolLoading = true;
			LoadingFrame = 0;

			if (Reload != 0)
			{
				// An empty or missing folder setting falls back to the working directory for
				// movies, or to its Covers and Fanarts subfolders, which are created if needed.
				// The corrected settings are saved.
				if (MoviesCollection2.Properties.Settings.Default.MoviesPath == String.Empty || !System.IO.Directory.Exists(MoviesCollection2.Properties.Settings.Default.MoviesPath))
				{
					MoviesCollection2.Properties.Settings.Default.MoviesPath = Environment.CurrentDirectory; 
				}
				if (MoviesCollection2.Properties.Settings.Default.CoversPath == String.Empty || !System.IO.Directory.Exists(MoviesCollection2.Properties.Settings.Default.CoversPath))
				{
					MoviesCollection2.Properties.Settings.Default.CoversPath = Environment.CurrentDirectory + "\\Covers"; 
				}
				if (MoviesCollection2.Properties.Settings.Default.FanartsPath == String.Empty || !System.IO.Directory.Exists(MoviesCollection2.Properties.Settings.Default.FanartsPath))
				{
					MoviesCollection2.Properties.Settings.Default.FanartsPath = Environment.CurrentDirectory + "\\Fanarts";
				}

				if (!System.IO.Directory.Exists(MoviesCollection2.Properties.Settings.Default.CoversPath)) { System.IO.Directory.CreateDirectory(MoviesCollection2.Properties.Settings.Default.CoversPath); }
				if (!System.IO.Directory.Exists(MoviesCollection2.Properties.Settings.Default.FanartsPath)) { System.IO.Directory.CreateDirectory(MoviesCollection2.Properties.Settings.Default.FanartsPath); }
				MoviesCollection2.Properties.Settings.Default.Save();

				// Rows are cleared but the schema is kept; the columns and the FileName primary
				// key are created only on the first run.
				CollAllMoviesFound.Clear();
				if (CollAllMoviesFound.Columns.Count == 0)
				{
					CollAllMoviesFound.TableName = "Movies";
					CollAllMoviesFound.Columns.Add("FileName", System.Type.GetType("System.String"));
					CollAllMoviesFound.Columns.Add("Title", System.Type.GetType("System.String"));
					CollAllMoviesFound.Columns.Add("DateAdded", System.Type.GetType("System.DateTime"));
					CollAllMoviesFound.Columns.Add("Subtitles", System.Type.GetType("System.Boolean"));
					CollAllMoviesFound.Columns.Add("CoverFileName", System.Type.GetType("System.String"));
					CollAllMoviesFound.Columns.Add("FanartFileName", System.Type.GetType("System.String"));
					CollAllMoviesFound.Columns.Add("Filesize", System.Type.GetType("System.Int64"));
					CollAllMoviesFound.Columns.Add("Duration", System.Type.GetType("System.String"));
					CollAllMoviesFound.Columns.Add("VideoCodec", System.Type.GetType("System.String"));
					CollAllMoviesFound.Columns.Add("AudioCodec", System.Type.GetType("System.String"));
					CollAllMoviesFound.PrimaryKey = new DataColumn[] { CollAllMoviesFound.Columns["FileName"] };
				}

				// Movies and subtitles are listed from the movies folder, recursively when
				// MoviesPathRecursive is set. Covers and fanarts come from their own folders
				// without recursion.
				Utility.LoadCollFiles(MoviesCollection2.Properties.Settings.Default.MoviesPath, ref CollFiles, MoviesCollection2.Properties.Settings.Default.MoviesExts, true, MoviesCollection2.Properties.Settings.Default.MoviesPathRecursive);
				Utility.LoadCollFiles(MoviesCollection2.Properties.Settings.Default.MoviesPath, ref CollSubtitles, MoviesCollection2.Properties.Settings.Default.SubsExts, true, MoviesCollection2.Properties.Settings.Default.MoviesPathRecursive);
				Utility.LoadCollFiles(MoviesCollection2.Properties.Settings.Default.CoversPath, ref CollCovers, MoviesCollection2.Properties.Settings.Default.ImmsExts, true, false);
				Utility.LoadCollFiles(MoviesCollection2.Properties.Settings.Default.FanartsPath, ref CollFanarts, MoviesCollection2.Properties.Settings.Default.ImmsExts, true, false);


				// Mode 2 skips the cache, so the table stays empty and every file found is added
				// as a new row below.
				if (System.IO.File.Exists(MoviesXML) && Reload != 2)
				{
					CollAllMoviesFound.ReadXml(MoviesXML);
				}

				// Reconciling runs only when the row count differs from the file count, or in mode
				// 2. A row survives only if its file still exists under the movies folder
				// (compared ignoring case) and its stored DateAdded text equals the text of the
				// file's current last-write time. Every other row is deleted.
				if (CollFiles.Count != CollAllMoviesFound.Rows.Count || Reload == 2)
				{
					StringCollection CollAllMoviesFound2Clean = new StringCollection();
					foreach (System.Data.DataRow r in CollAllMoviesFound.Rows)
					{
						if (System.IO.File.Exists(r["FileName"].ToString()) &&
							r["FileName"].ToString().ToLower().Trim().StartsWith(MoviesCollection2.Properties.Settings.Default.MoviesPath.ToLower().Trim()))
						{
							if (System.IO.File.Exists(r["FileName"].ToString()))
							{
								if (r["DateAdded"].ToString() == System.IO.File.GetLastWriteTime(r["FileName"].ToString()).ToString()) { continue; }
							}
						}

						CollAllMoviesFound2Clean.Add(r["FileName"].ToString());
					}
					// Names are collected first and the rows are deleted afterwards, so the Rows
					// enumeration is not changed while it runs.
					foreach (String s in CollAllMoviesFound2Clean)
					{
						CollAllMoviesFound.Rows.Find(s).Delete();
					}
				}

				foreach (String v in CollFiles)
				{
					// A file without a row gets one. The title comes from the file name without
					// extension and DateAdded from the last-write time. Subtitles is true when
					// Utility.GetPathFile finds a subtitle name starting with the base name. Cover
					// and fanart paths come from an exact base-name match. Duration and codecs
					// stay empty until SetInfo fills them.
					if (CollAllMoviesFound.Rows.Find(v) == null)
					{
						// Load
						CollAllMoviesFound.Rows.Add(
							v,
							System.IO.Path.GetFileNameWithoutExtension(v),
							System.IO.File.GetLastWriteTime(v),
							Utility.GetPathFile(CollSubtitles, MoviesCollection2.Properties.Settings.Default.MoviesPath, System.IO.Path.GetFileNameWithoutExtension(v), "StartsWith") != String.Empty,
							Utility.GetPathFile(CollCovers, MoviesCollection2.Properties.Settings.Default.CoversPath, System.IO.Path.GetFileNameWithoutExtension(v), "Equal"),
							Utility.GetPathFile(CollFanarts, MoviesCollection2.Properties.Settings.Default.FanartsPath, System.IO.Path.GetFileNameWithoutExtension(v), "Equal"),
							new System.IO.FileInfo(v).Length,
							String.Empty,
							String.Empty,
							String.Empty);
					}
				}

				// The reconciled table is saved, and the next mode-1 run starts from it.
				CollAllMoviesFound.WriteXml(MoviesXML);
			}

			// Any Last filter forces date order, newest first, which also becomes the stored
			// order; otherwise titles are sorted ascending.
			CollMovies.Clear();
			if (CollOrder == "DateAdded" || MenuProgramLast10 || MenuProgramLast30 || MenuProgramLast50 || MenuProgramLast100)
			{
				CollAllMoviesFound.DefaultView.Sort = "DateAdded DESC";
				CollOrder = "DateAdded";
			}
			else
			{
				CollAllMoviesFound.DefaultView.Sort = "Title";
				CollOrder = "Title";
			}

			// The limit is stored as N - 1 because the loop breaks once the accepted count exceeds
			// it. For Last 10, n1 reaches 10 after the tenth accepted movie and the next row stops
			// the loop. Only movies that pass the other filters are counted.
			int MenuProgramLast = 0;
			if (MenuProgramLast10) { MenuProgramLast = 9; }
			else if (MenuProgramLast30) { MenuProgramLast = 29; }
			else if (MenuProgramLast50) { MenuProgramLast = 49; }
			else if (MenuProgramLast100) { MenuProgramLast = 99; }

			int n1 = 0;
			foreach (System.Data.DataRowView r in CollAllMoviesFound.DefaultView)
			{
				if (MenuProgramLast != 0 && n1 > MenuProgramLast) { break; }

				Movie mv = new Movie();
				mv.FileName = r["FileName"].ToString();
				mv.Title = r["Title"].ToString();
				mv.DateAdded = (DateTime)r["DateAdded"];
				// NewMovie marks files whose last-write time falls within DaysNewMovie days of
				// now.
				mv.NewMovie = (DateTime)r["DateAdded"] >= DateTime.Now.AddDays(-MoviesCollection2.Properties.Settings.Default.DaysNewMovie);
				mv.Subtitles = (bool)r["Subtitles"];
				mv.CoverFileName = r["CoverFileName"].ToString();
				mv.FanartFileName = r["FanartFileName"].ToString();
				mv.FileSize = (Int64)r["FileSize"];
				mv.Duration = r["Duration"].ToString();
				mv.VideoCodec = r["VideoCodec"].ToString();
				mv.AudioCodec = r["AudioCodec"].ToString();

				// Every filter must pass: the title contains the search text, the movie is new
				// when that filter is on, and it has no cover file or no fanart file when those
				// filters are on.
				if (TopBarSearchString == String.Empty || (TopBarSearchString != String.Empty && mv.Title.Trim().ToLower().IndexOf(TopBarSearchString.Trim().ToLower()) >= 0))
				{
					if (!MenuProgramNew || (MenuProgramNew && mv.NewMovie))
					{
						if (!MenuProgramWithoutCover || (MenuProgramWithoutCover && mv.CoverFileName == String.Empty))
						{
							if (!MenuProgramWithoutFanart || (MenuProgramWithoutFanart && mv.FanartFileName == String.Empty))
							{
								CollMovies.Add(mv);
								n1++;
							}
						}
					}
				}
			}

			// Positions are laid out before the loaders start; Draw and ProcessTimer use them once
			// boolLoading is cleared.
			SetMoviesPosAndBottomBar();

			// Loaders left from the previous list are aborted before new ones start on the new
			// Movie objects. Fanarts are loaded ahead of time only when ShowFanart is on.
			StopAllThreads(false, false, true, true);
			thrLoadCovers = new Thread(LoadAllCovers);
			thrLoadCovers.Priority = System.Threading.ThreadPriority.AboveNormal;
			thrLoadCovers.Start();

			if (MoviesCollection2.Properties.Settings.Default.ShowFanart)
			{
				thrLoadFanarts = new Thread(LoadAllFanarts);
				thrLoadFanarts.Priority = System.Threading.ThreadPriority.AboveNormal;
				thrLoadFanarts.Start();
			}
			
			boolLoading = false;
		}

		/// <summary>
		/// Places the covers row by row, Columns covers per row, across ViewRows rows. It also
		/// resets their zoom, collects the letters for the bottom bar, and computes the wall's size
		/// and vertical placement. Columns is the count divided by Rows rounded up: 7 movies in 2
		/// rows give 4 columns, so movies 0 to 3 fill the top row and 4 to 6 the second.
		/// </summary>
		private void SetMoviesPosAndBottomBar()
		{
			System.Drawing.Point dp = new System.Drawing.Point(0, 0);
			int n1 = 0;
			int Rows = MoviesCollection2.Properties.Settings.Default.ViewRows;
			int Columns = CollMovies.Count % Rows > 0 ? (CollMovies.Count / Rows) + 1 : (CollMovies.Count / Rows);

			BottomBarLetters.Clear();
			BottomBarLettersRect.Clear();

			for (int n1c = 0; n1c < CollMovies.Count; n1c++)
			{
				CollMovies[n1c].Zoom = 0;

				// The first character of the trimmed, upper-cased title is the movie's letter
				// group.
				String firstchar = CollMovies[n1c].Title.ToUpper().Trim().Substring(0, 1);
				if (!BottomBarLetters.Contains(firstchar))
				{
					BottomBarLetters.Add(firstchar);
				}

				CollMovies[n1c].Position = new System.Drawing.Rectangle(dp.X, dp.Y, CoverSize.Width, CoverSize.Height);

				n1++;
				// Wraps to the next row after Columns covers. With one row the wall never wraps and
				// dp.Y stays 0.
				if (Rows > 1 && n1 >= Columns)
				{
					dp = new System.Drawing.Point(0, dp.Y + CoverSize.Height + CoverSpace.Height);
					n1 = 0;
				}
				else { dp.Offset(CoverSize.Width + CoverSpace.Width, 0); }
			}


			if (BottomBarLetters.Count > 0)
			{
				// The letter cells split the window width evenly: 25 letters in a 1000-pixel
				// window give cells 40 pixels wide, each inset 3 units at top and bottom inside
				// the bar.
				float Lrect = (float)ClientRectangle.Width / BottomBarLetters.Count;
				for (int n1c = 0; n1c < BottomBarLetters.Count; n1c++)
				{
					BottomBarLettersRect.Add(
						new System.Drawing.Rectangle(
							Utility.RoundInt32(n1c * Lrect),
							Utility.RoundInt32(BottomBarRect.Top + 3 / DimScale),
							Utility.RoundInt32(Lrect),
							Utility.RoundInt32(BottomBarRect.Height - 6 / DimScale)));
				}
			}


			// The wall width includes one trailing gap per column.
			MaxMoviesPos.X = Columns * (CoverSize.Width + CoverSpace.Width);
			// With a partial last row, dp still points at that row's top. When the count divides
			// evenly by Columns, the last cover has already moved dp one row down, so
			// subtracting the row gap gives the bottom of the last row.
			if (Columns > 0 && CollMovies.Count % Columns > 0)
			{
                MaxMoviesPos.Y = dp.Y + CoverSize.Height;
            }
			else { MaxMoviesPos.Y = dp.Y - CoverSpace.Height; }
			// With one row, every cover stays in row 0 and the else branch gives a negative value,
			// as it also does for an empty list; the height then falls back to one cover.
			if (MaxMoviesPos.Y <= 0) { MaxMoviesPos.Y = CoverSize.Height; }
			// The wall is placed so its last row ends 10 units above the letter bar.
			CoversPos.Y = Utility.RoundInt32(ClientRectangle.Height - MaxMoviesPos.Y - BottomBarRect.Height - 10/DimScale);
		}

		/// <summary>
		/// Rebuilds everything that depends on the client size when the size changes or
		/// ForceRefresh is set. It saves the windowed size, reloads the wallpaper, recomputes
		/// DimScale, cover sizes, bar and button rectangles and the wall layout, and keeps the
		/// leftmost visible movie at the left edge.
		/// </summary>
		private void RefreshWindowResize()
		{
			if (ClientRectangle.Width != Window.ClientBounds.Width ||
				ClientRectangle.Height != Window.ClientBounds.Height ||
				ForceRefresh)
			{
				// The size is saved only in windowed mode and only when both the cached and the
				// current size are non-zero, so the first call and a minimized window don't
				// overwrite it.
				if (ClientRectangle.Width != 0 && ClientRectangle.Height != 0 &&
					MainWindow.ClientSize.Width != 0 && MainWindow.ClientSize.Height != 0 &&
					!Fullscreen)
				{
					MoviesCollection2.Properties.Settings.Default.WindowSize = new System.Drawing.Size(MainWindow.ClientSize.Width, MainWindow.ClientSize.Height);
					MoviesCollection2.Properties.Settings.Default.Save();
				}

				ClientRectangle = new System.Drawing.Size(Window.ClientBounds.Width, Window.ClientBounds.Height);

				Utility.DestroyT2D(ref bmpBack);

				// An empty or missing wallpaper setting is replaced by gfx\Back.png and saved.
				if (MoviesCollection2.Properties.Settings.Default.Wallpaper == String.Empty ||
					(MoviesCollection2.Properties.Settings.Default.Wallpaper != String.Empty && !System.IO.File.Exists(MoviesCollection2.Properties.Settings.Default.Wallpaper)))
				{
					MoviesCollection2.Properties.Settings.Default.Wallpaper = Environment.CurrentDirectory + "\\gfx\\Back.png";
					MoviesCollection2.Properties.Settings.Default.Save();
				}
				bmpBack = Texture2D.FromFile(GraphicsDevice, MoviesCollection2.Properties.Settings.Default.Wallpaper);

				DimScale = Math.Max(266F / Math.Min(ClientRectangle.Width, ClientRectangle.Height), 492F / Math.Max(ClientRectangle.Width, ClientRectangle.Height));

				CoverSize = new System.Drawing.Size(
					Utility.RoundInt32(MoviesCollection2.Properties.Settings.Default.DefaultCoverSize.Width / DimScale / MoviesCollection2.Properties.Settings.Default.ViewRows),
					Utility.RoundInt32(MoviesCollection2.Properties.Settings.Default.DefaultCoverSize.Height / DimScale / MoviesCollection2.Properties.Settings.Default.ViewRows));
				CoverSpace = new System.Drawing.Size(
					Utility.RoundInt32(MoviesCollection2.Properties.Settings.Default.DefaultCoverSpace.Width / DimScale / MoviesCollection2.Properties.Settings.Default.ViewRows),
					Utility.RoundInt32(MoviesCollection2.Properties.Settings.Default.DefaultCoverSpace.Height / DimScale / MoviesCollection2.Properties.Settings.Default.ViewRows));

				// Before the relayout, finds the first movie whose old screen X is positive, which
				// is the leftmost visible one. After SetMoviesPosAndBottomBar, the wall is shifted
				// so that movie again starts one gap from the left edge.
				int n1 = 0;
				while (n1 < CollMovies.Count)
				{
					System.Drawing.Rectangle rectcheck = CollMovies[n1].Position;
					rectcheck.Offset(CoversPos.X, CoversPos.Y);
					if (rectcheck.X > 0) { break; }
					else { n1++; }
				}

				TopBarRect = new System.Drawing.Rectangle(0, 0, ClientRectangle.Width, Utility.RoundInt32(20 / DimScale));
				TopBarReload    = new System.Drawing.Rectangle(0, 0, TopBarRect.Height, TopBarRect.Height);
				TopBarShowAll   = new System.Drawing.Rectangle(TopBarReload.Right, 0, TopBarRect.Height, TopBarRect.Height);
				TopBarNew       = new System.Drawing.Rectangle(TopBarShowAll.Right, 0, TopBarRect.Height, TopBarRect.Height);
				TopBarNoCovers  = new System.Drawing.Rectangle(TopBarNew.Right, 0, TopBarRect.Height, TopBarRect.Height);
				TopBarNoFanarts = new System.Drawing.Rectangle(TopBarNoCovers.Right, 0, TopBarRect.Height, TopBarRect.Height);
				TopBarLast10    = new System.Drawing.Rectangle(TopBarNoFanarts.Right, 0, TopBarRect.Height, TopBarRect.Height);
				TopBarLast30    = new System.Drawing.Rectangle(TopBarLast10.Right, 0, TopBarRect.Height, TopBarRect.Height);
				TopBarLast50    = new System.Drawing.Rectangle(TopBarLast30.Right, 0, TopBarRect.Height, TopBarRect.Height);
				TopBarLast100   = new System.Drawing.Rectangle(TopBarLast50.Right, 0, TopBarRect.Height, TopBarRect.Height);
				TopBarSearch    = new System.Drawing.Rectangle(TopBarLast100.Right, 0, TopBarRect.Height, TopBarRect.Height);
				// In fullscreen the close button sits at the right edge; in a window it is placed
				// just outside the client area. About and Settings follow it leftwards.
				if (Fullscreen) { TopBarClose = new System.Drawing.Rectangle((ClientRectangle.Width - TopBarRect.Height), 0, TopBarRect.Height, TopBarRect.Height); }
				else { TopBarClose = new System.Drawing.Rectangle(ClientRectangle.Width, 0, TopBarRect.Height, TopBarRect.Height); }
				TopBarAbout     = new System.Drawing.Rectangle(TopBarClose.Left - TopBarRect.Height, 0, TopBarRect.Height, TopBarRect.Height);
				TopBarSettings  = new System.Drawing.Rectangle(TopBarAbout.Left - TopBarRect.Height, 0, TopBarRect.Height, TopBarRect.Height);

				// The letter bar is the bottom 20 units of the window, across its full width.
				BottomBarRect = new System.Drawing.Rectangle(0, Utility.RoundInt32(ClientRectangle.Height - 20 / DimScale), ClientRectangle.Width, Utility.RoundInt32(20 / DimScale));                

				SetMoviesPosAndBottomBar();

				if (CollMovies.Count > 0 && CollMovies.Count > n1)
				{
					CoversPos.X = CoverSpace.Width - CollMovies[n1].Position.X;
				}
				else { CoversPos.X = CoverSpace.Width; }

				CheckCoversPosition();

				ForceRefresh = false;
			}
		}

		/// <summary>
		/// Clamps the wall so its right end can't move left of the window's right edge and its
		/// start can't move right of one gap from the left edge. With a 3000-pixel wall in a
		/// 1000-pixel window, X stays in -2000 to CoverSpace.Width. When the wall is narrower than
		/// the window, the second test wins and the wall stays at the left. The thumb is kept
		/// inside the window too.
		/// </summary>
		private void CheckCoversPosition()
		{
			if (CoversPos.X < -MaxMoviesPos.X + ClientRectangle.Width) { CoversPos.X = -MaxMoviesPos.X + ClientRectangle.Width; }
			if (CoversPos.X > CoverSpace.Width) { CoversPos.X = CoverSpace.Width; }
			if (RectBar.X < 0) { RectBar.X = 0; }
			if (RectBar.Right > ClientRectangle.Width) { RectBar.X = ClientRectangle.Width - SizeBar.Width; }
		}

		/// <summary>
		/// Loader thread body: loads the cover textures one by one in list order, then clears
		/// thrLoadCovers.
		/// </summary>
		private void LoadAllCovers()
		{
			for (int n1 = 0; n1 < CollMovies.Count; n1++)
			{
				Movie MovieOut = CollMovies[n1];
				LoadCover(ref MovieOut, false);
			}
			thrLoadCovers = null;
		}

		/// <summary>
		/// Loads the cover texture when the movie has a cover file that exists and either has no
		/// texture yet or ForceLoad is set; in every other case Cover ends up null.
		/// </summary>
		public void LoadCover(ref Movie mv, bool ForceLoad)
		{
			try
			{
				if (mv.CoverFileName != String.Empty && System.IO.File.Exists(mv.CoverFileName) &&
					(mv.Cover == null || ForceLoad))
				{
					mv.Cover = Texture2D.FromFile(GraphicsDevice, mv.CoverFileName, textureParameters);
				}
				else { mv.Cover = null; }
			}
			catch (ThreadAbortException) { }
			// A file that can't be read shows the default DVD, so that it isn't read again each
			// frame; an aborted loader leaves the cover unset.
			catch (Exception) { mv.Cover = bmpDefaultDVD; }
		}

		/// <summary>
		/// Loader thread body: loads the fanart textures one by one in list order, then clears
		/// thrLoadFanarts.
		/// </summary>
		private void LoadAllFanarts()
		{
			for (int n1 = 0; n1 < CollMovies.Count; n1++)
			{
				Movie MovieOut = CollMovies[n1];
				LoadFanart(ref MovieOut, false);
			}
			thrLoadFanarts = null;
		}

		/// <summary>
		/// Same rule as LoadCover for the fanart, except that any error is swallowed and leaves
		/// Fanart as it was.
		/// </summary>
		public void LoadFanart(ref Movie mv, bool ForceLoad)
		{
			try
			{
				if (mv.FanartFileName != String.Empty && System.IO.File.Exists(mv.FanartFileName) &&
					(mv.Fanart == null || ForceLoad))
				{
					mv.Fanart = Texture2D.FromFile(GraphicsDevice, mv.FanartFileName, textureParameters);
				}
				else { mv.Fanart = null; }
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Predicate for List.FindAll: true when the zoomed box's left or right edge lies within
		/// (0, ClientRectangle.Width], so partly visible covers count as on screen.
		/// </summary>
		private bool FindMoviesOnScreen(Movie mv)
		{
			System.Drawing.Rectangle RectBox = GetPosMovie(mv);
			if ((RectBox.Left > 0 && RectBox.Left <= ClientRectangle.Width) ||
				(RectBox.Right > 0 && RectBox.Right <= ClientRectangle.Width))
			{ return true; }
			return false;
		}

		/// <summary>
		/// Reads mouse and keyboard once per Update. Keys and wheel feed the scroll velocity, a
		/// held left button drags either the wall or the thumb, and press and release timing
		/// becomes clicks and double clicks. PreviousMouseState is stored last, so every test in
		/// this call compares against the previous frame.
		/// </summary>
		private void ProcessInput(GameTime gameTime)
		{
			MouseState MS = Mouse.GetState();
			KeyboardState KS = Keyboard.GetState();

			// Input is ignored while the mouse is outside the client area, unless inertia is still
			// running, and whenever the window lacks focus.
			if (!new System.Drawing.Rectangle(0, 0, ClientRectangle.Width, ClientRectangle.Height).Contains(MS.X, MS.Y) && LastStepX == 0)
			{
				return;
			}

			if (!System.Windows.Forms.Form.FromHandle(Window.Handle).Focused)
			{
				return;
			}

			// Escape exits at once.
			if (KS.IsKeyDown(Keys.Escape)) { this.Exit(); }
			// Holding Left or Right adds 10 units plus a sixth of the current velocity on each
			// frame, so scrolling speeds up: at DimScale 0.5 the velocity goes 20, 43, 70 and so
			// on.
			if (KS.IsKeyDown(Keys.Left)) { LastStepX += (Utility.RoundInt32(10F / DimScale) + Math.Abs(LastStepX / 6)); }
			if (KS.IsKeyDown(Keys.Right)) { LastStepX -= (Utility.RoundInt32(10F / DimScale) + Math.Abs(LastStepX / 6)); }
			// Up jumps to the start. Down sets X to -MaxMoviesPos.X, which CheckCoversPosition in
			// ProcessTimer then clamps to the end of the wall.
			if (KS.IsKeyDown(Keys.Up)) { CoversPos.X = CoverSpace.Width; }
			if (KS.IsKeyDown(Keys.Down)) { CoversPos.X = -MaxMoviesPos.X; }
            // Wheel deltas go straight into the velocity; a notch of 120 moves the wall 12 pixels
            // on the next frame and then keeps coasting.
            if (MS.ScrollWheelValue != PreviousMouseState.ScrollWheelValue) { LastStepX += (MS.ScrollWheelValue - PreviousMouseState.ScrollWheelValue); }

			// Mouse

			if (PreviousMouseState.LeftButton == ButtonState.Released && MS.LeftButton == ButtonState.Pressed)
			{
				// A new press records its time and position unless a scan is running. It enters
				// thumb mode only when it lands on the thumb of a scrollable wall.
				if (!boolLoading)
				{
					MouseDownGameTime = gameTime.TotalGameTime.TotalMilliseconds;
					MousePos = new System.Drawing.Point(MS.X, MS.Y);
					if (MaxMoviesPos.X > ClientRectangle.Width && RectBar.Contains(MousePos))
					{
						MouseOnBar = true;
					}
				}
			}
			else if (PreviousMouseState.LeftButton == ButtonState.Released && MS.LeftButton == ButtonState.Released)
			{
				// The button has been released on two frames in a row, so any drag state ends.
				MouseDownGameTime = 0;
				MousePos = new System.Drawing.Point();
				MouseOnBar = false;
			}
			else if (PreviousMouseState.LeftButton == ButtonState.Pressed &&
				MS.LeftButton == ButtonState.Pressed &&
				!MousePos.IsEmpty &&
				CollMovies.Count > 0 &&
				MaxMoviesPos.X > ClientRectangle.Width)
			{
				// Runs while the button stays held after an accepted press on a scrollable wall. A
				// step is skipped when the last drag point is on the letter bar (unless in thumb
				// mode or the bar is hidden) or on the toolbar (unless in thumb mode).
				if (!BottomBarRect.Contains(MousePos) || (BottomBarRect.Contains(MousePos) && MouseOnBar || BottomBarOp == 0))
				{
					if (!TopBarRect.Contains(MousePos) || (TopBarRect.Contains(MousePos) && MouseOnBar))
					{
                        int DiffNew = MS.X - MousePos.X;

                        // Thumb mode moves the thumb by the mouse delta and the wall the opposite
                        // way by delta times RappWall: 10 pixels at RappWall 2.29 scroll the wall
                        // 23 pixels left.
                        if (MouseOnBar)
                        {
                            if (MaxMoviesPos.X > ClientRectangle.Width && !RectBar.IsEmpty) { RectBar.X += DiffNew; }
                            CoversPos.X -= Utility.RoundInt32(DiffNew * RappWall);
                        }
						else
						{
							// Wall mode moves the wall with the mouse. A per-frame move over 20
							// pixels also adds to the velocity, so a quick drag keeps coasting
							// after release.
							if (Math.Abs(DiffNew) > 20) { LastStepX += DiffNew; }
							if (MaxMoviesPos.X > ClientRectangle.Width && !RectBar.IsEmpty) { RectBar.Offset(Utility.RoundInt32(-DiffNew / RappWall), 0); }
							CoversPos.X += DiffNew;
						}

						CheckCoversPosition();

						// Storing the current point makes the next delta a per-frame one.
						MousePos = new System.Drawing.Point(MS.X, MS.Y);
					}
				}
			}


			// A second click, released within 250 ms of the previous click's release, toggles
			// fullscreen and is not passed to MouseClick.
			if (PreviousMouseClicked &&
				MS.LeftButton == ButtonState.Released &&
				PreviousMouseState.LeftButton == ButtonState.Pressed &&
				((gameTime.TotalGameTime.TotalMilliseconds - PreviousGameTimeClick) < 250))
            {
                PreviousMouseClicked = false;

                /* Fullscreen */
                SetResolution(!Fullscreen);
            }
            else if (MS.LeftButton == ButtonState.Released && PreviousMouseState.LeftButton == ButtonState.Pressed)
            {
                // A release within 250 ms of the press counts as a click and calls MouseClick; a
                // longer hold, such as a drag, only records the release time.
                PreviousGameTimeClick = gameTime.TotalGameTime.TotalMilliseconds;                
                PreviousMouseClicked = (MS.LeftButton == ButtonState.Released &&
                                        PreviousMouseState.LeftButton == ButtonState.Pressed &&
                                        (gameTime.TotalGameTime.TotalMilliseconds - MouseDownGameTime) < 250);
                if (PreviousMouseClicked) { MouseClick(); }
            }


			// Stored only when input was processed; ProcessTimer and Draw treat it as the current
			// mouse.
			PreviousMouseState = MS;
		}

		/// <summary>
		/// Acts on a click at MousePos, which at release still holds the press point or the last
		/// drag point. Toolbar buttons are tested first, and only while the top bar is visible.
		/// After that come the letter bar, then the hovered cover's trailer and info buttons, then
		/// the cover itself.
		/// </summary>
		private void MouseClick()
		{
			if (TopBarOp > 0 && TopBarReload.Contains(MousePos))
			{
				// Reload rebuilds the table from disk without using the cache.
				if (!boolLoading) { LoadThreadMovies(2); }
			}
			else if (TopBarOp > 0 && TopBarShowAll.Contains(MousePos))
			{
				// Show all clears every filter and the search text and switches the order between
				// title and date.
				MenuProgramNew = false;
				MenuProgramWithoutCover = false;
				MenuProgramWithoutFanart = false;
                MenuProgramLast10 = false;
                MenuProgramLast30 = false;
                MenuProgramLast50 = false;
                MenuProgramLast100 = false;
				TopBarSearchString = String.Empty;

				if (CollOrder == "Title")
				{
					CollOrder = "DateAdded";
				}
				else { CollOrder = "Title"; }
				// Mode 0 refilters the existing table on a new thread, and the wall jumps back to
				// its start.
				LoadThreadMovies(0);
				CoversPos.X = CoverSpace.Width;
			}
			else if (TopBarOp > 0 && TopBarNew.Contains(MousePos))
			{
				MenuProgramNew = !MenuProgramNew;
				LoadThreadMovies(0);
				CoversPos.X = CoverSpace.Width;
			}
			else if (TopBarOp > 0 && TopBarNoCovers.Contains(MousePos))
			{
				MenuProgramWithoutCover = !MenuProgramWithoutCover;
				LoadThreadMovies(0);
				CoversPos.X = CoverSpace.Width;
			}
			else if (TopBarOp > 0 && TopBarNoFanarts.Contains(MousePos))
			{
				MenuProgramWithoutFanart = !MenuProgramWithoutFanart;
				LoadThreadMovies(0);
				CoversPos.X = CoverSpace.Width;
			}
			else if (TopBarOp > 0 && TopBarLast10.Contains(MousePos))
			{
                // The four Last buttons act as a radio group that can also be switched off
                // entirely.
                MenuProgramLast10 = !MenuProgramLast10;
                MenuProgramLast30 = false;
                MenuProgramLast50 = false;
                MenuProgramLast100 = false;
				LoadThreadMovies(0);
				CoversPos.X = CoverSpace.Width;
			}
			else if (TopBarOp > 0 && TopBarLast30.Contains(MousePos))
			{
                MenuProgramLast10 = false;
				MenuProgramLast30 = !MenuProgramLast30;
				MenuProgramLast50 = false;
				MenuProgramLast100 = false;
				LoadThreadMovies(0);
				CoversPos.X = CoverSpace.Width;
			}
			else if (TopBarOp > 0 && TopBarLast50.Contains(MousePos))
			{
                MenuProgramLast10 = false;
                MenuProgramLast30 = false;
				MenuProgramLast50 = !MenuProgramLast50;
				MenuProgramLast100 = false;
				LoadThreadMovies(0);
				CoversPos.X = CoverSpace.Width;
			}
			else if (TopBarOp > 0 && TopBarLast100.Contains(MousePos))
			{
                MenuProgramLast10 = false;
                MenuProgramLast30 = false;
                MenuProgramLast50 = false;
				MenuProgramLast100 = !MenuProgramLast100;
				LoadThreadMovies(0);
				CoversPos.X = CoverSpace.Width;
			}
			else if (TopBarOp > 0 && TopBarSearch.Contains(MousePos))
			{
				if (!boolLoading)
				{
					// The search dialog is modal, and the list is rebuilt only if the text
					// changed.
					String NewSearch = Utility.InputBox("Insert words to search:", "Search movies", TopBarSearchString);
					if (NewSearch != TopBarSearchString)
					{
						TopBarSearchString = NewSearch;
						LoadThreadMovies(0);
						CoversPos.X = CoverSpace.Width;
					}
				}
			}
			else if (TopBarOp > 0 && TopBarSettings.Contains(MousePos))
			{
				// OK can request a full rescan. ForceRefresh always lays the layout out again on
				// the next Update so new sizes and wallpaper apply.
				using (Preferences frm = new Preferences())
				{
					frm.MainWindow = this;
					frm.ShowDialog();
					if (frm.DialogResult == DialogResult.OK)
					{
						if (frm.RefreshMovies) { LoadThreadMovies(2); }
						ForceRefresh = true;
					}
				}
			}
			else if (TopBarOp > 0 && TopBarAbout.Contains(MousePos))
			{
				using (About frm = new About())
				{
					frm.ShowDialog();
				}
			}
			else if (TopBarOp > 0 && TopBarClose.Contains(MousePos))
			{
				// Worker threads are stopped before exiting.
				this.UnloadContent();
				this.Exit();
			}
			else
			{
				if (!boolLoading && BottomBarOp > 0 && BottomBarLetters.Count > 0)
				{
					// Clicking a letter scrolls so the first movie starting with it sits half a
					// gap from the left edge, and the click handling ends there.
					for (int n1 = 0; n1 < BottomBarLetters.Count; n1++)
					{
						if (BottomBarLettersRect[n1].Contains(MousePos))
						{
							foreach (Movie m in CollMovies)
							{
								if (m.Title.ToUpper().Trim().Substring(0, 1) == BottomBarLetters[n1])
								{
									CoversPos.X = -m.Position.X + (CoverSpace.Width/2);
									CheckCoversPosition();
									return;
								}
							}
						}
					}
				}

				// Cover actions need a hovered movie with no scrolling in progress; the button
				// rectangles match those in DrawCover.
				if (!boolLoading && SelMovie >= 0 && LastStepX == 0)
				{
					Movie mv = CollMovies[SelMovie];
					System.Drawing.Rectangle RectBox = GetPosMovie(mv);
					System.Drawing.Size MoviesOffset = new System.Drawing.Size((RectBox.Width * 2) / 100, 0);

					if (MoviesCollection2.Properties.Settings.Default.TrailerSearch != String.Empty)
					{
						System.Drawing.Size SizeBox = new System.Drawing.Size(
							((RectBox.Width * 25) / 100),
							((RectBox.Height * 18) / 100));
						System.Drawing.Rectangle RectBoxBtn = new System.Drawing.Rectangle(RectBox.Left + MoviesOffset.Width, RectBox.Bottom - SizeBox.Height + MoviesOffset.Height, SizeBox.Width, SizeBox.Height);
						if (RectBoxBtn.Contains(MousePos))
						{
							try
							{
								// The title, in single quotes, is appended to the TrailerSearch
								// setting and the result is opened through the shell; errors are
								// ignored.
								Utility.ShellOpen(MoviesCollection2.Properties.Settings.Default.TrailerSearch + "'" + mv.Title + "'");
							}
							catch (Exception) { }
							return;
						}

					}
					if (MoviesCollection2.Properties.Settings.Default.InfoSearch != String.Empty)
					{
						System.Drawing.Size SizeBox = new System.Drawing.Size(
							((RectBox.Width * 25) / 100),
							((RectBox.Height * 18) / 100));
						System.Drawing.Rectangle RectBoxBtn = new System.Drawing.Rectangle(RectBox.Right - SizeBox.Width - MoviesOffset.Width, RectBox.Bottom - SizeBox.Height + MoviesOffset.Height, SizeBox.Width, SizeBox.Height);
						if (RectBoxBtn.Contains(MousePos))
						{
							// The info dialog is modal and receives this game object through its
							// MainWindow field.
							using (InfoMovie frm = new InfoMovie())
							{
								frm.MainWindow = this;
								frm.ShowDialog();
							}
							return;
						}
					}

					if (RectBox.Contains(MousePos))
					{
						try
						{
							// Uses the configured player with the quoted file name when that
							// program exists; otherwise the file is opened through the shell with
							// its associated program.
							if (MoviesCollection2.Properties.Settings.Default.Player != String.Empty && System.IO.File.Exists(MoviesCollection2.Properties.Settings.Default.Player))
							{
								System.Diagnostics.Process.Start(MoviesCollection2.Properties.Settings.Default.Player, "\"" + mv.FileName + "\"");
							}
							else
							{
								Utility.ShellOpen(mv.FileName);
							}
						}
						catch (Exception) { }
					}
				}
			}
		}


		/// <summary>
		/// Per-frame animation step after ProcessInput. It grows the hovered cover's zoom and
		/// shrinks the others, starts detail lookups and swaps in fanart for the hovered movie,
		/// fades the bars, recomputes the thumb and applies inertial scrolling.
		/// </summary>
		private void ProcessTimer()
        {
            SelMovie = -1;
            try
			{
                if (!boolLoading)
                {
                    // Zoom moves 2 per frame, so with ZoomMax 20 a cover reaches full size in 10
                    // frames and shrinks back in 10. Zoomed covers can overlap, and the last
                    // hovered one in list order becomes SelMovie.
                    for (int n1 = 0; n1 < CollMovies.Count; n1++)
                    {
                        Movie mv = CollMovies[n1];
                        System.Drawing.Rectangle RectBox = GetPosMovie(mv);

                        if (PreviousMouseState.X >= 0 && PreviousMouseState.X <= ClientRectangle.Width && PreviousMouseState.Y >= 0 && PreviousMouseState.Y <= ClientRectangle.Height &&
                            RectBox.Contains(PreviousMouseState.X, PreviousMouseState.Y))
                        {
                            mv.Zoom += 2;
                            if (mv.Zoom > MoviesCollection2.Properties.Settings.Default.ZoomMax) { mv.Zoom = MoviesCollection2.Properties.Settings.Default.ZoomMax; }
                            SelMovie = n1;

							// LOAD DETAILS
							if (mv.FileSize == 0 || 
								(mv.Duration == null || mv.Duration == String.Empty) || 
								(mv.VideoCodec == null || mv.VideoCodec == String.Empty) || 
								(mv.AudioCodec == null || mv.AudioCodec == String.Empty))
							{
								// A missing size, duration or codec starts a SetInfo thread,
								// unless one is already running.
								if (thrInfo == null)
								{
									thrInfo = new Thread(SetInfo);
									thrInfo.Priority = System.Threading.ThreadPriority.Highest;
									thrInfo.Start();
								}
							}

							// LOAD FANARTS
                            if (MoviesCollection2.Properties.Settings.Default.ShowFanart)
                            {
                                // Fanart changes only when a different movie is hovered. A texture
                                // already loaded is reused, a missing one is loaded here
                                // synchronously without the compressed parameters, and having no
                                // file clears it. With ShowFanart off, the hovered movie's fanart
                                // is released.
                                if (FanartID != n1)
                                {
                                    if (mv.Fanart != null && mv.FanartFileName != String.Empty)
                                    {
                                        Fanart = mv.Fanart;
                                        FanartID = n1;                                        
                                    }
                                    else if (mv.FanartFileName != String.Empty && System.IO.File.Exists(mv.FanartFileName))
                                    {
                                        mv.Fanart = Texture2D.FromFile(GraphicsDevice, mv.FanartFileName);
                                        Fanart = mv.Fanart;
                                        FanartID = n1;
                                    }
                                    else
                                    {
                                        Utility.DestroyT2D(ref mv.Fanart);
                                        FanartID = -1;
                                        
                                    }
                                }
                                else if (mv.Fanart != null && mv.FanartFileName == String.Empty) { Utility.DestroyT2D(ref mv.Fanart); FanartID = -1; }
                            }
                            else { Utility.DestroyT2D(ref mv.Fanart); FanartID = -1; }
                        }
                        else
                        {
                            mv.Zoom -= 2;
                            if (mv.Zoom < 0) { mv.Zoom = 0; }
                        }
                    }
                }
            }
            catch (Exception) { }

            // With nothing hovered, the wallpaper comes back.
            if (SelMovie < 0) { FanartID = -1; }

            // Bars fade by 20 percent per frame, so they take five frames to appear or disappear;
            // both stay hidden while the thumb is dragged.
            if (!MouseOnBar)
            {
                if (TopBarRect.Contains(PreviousMouseState.X, PreviousMouseState.Y))
                {
                    TopBarOp += 20;
                    if (TopBarOp >= 100) { TopBarOp = 100; }
                }
                else
                {
                    TopBarOp -= 20;
                    if (TopBarOp <= 0) { TopBarOp = 0; }
                }

                if (CollOrder == "Title" && MaxMoviesPos.X > ClientRectangle.Width)
                {
                    if (BottomBarRect.Contains(PreviousMouseState.X, PreviousMouseState.Y))
                    {
                        BottomBarOp += 20;
                        if (BottomBarOp >= 100) { BottomBarOp = 100; }
                    }
                    else
                    {
                        BottomBarOp -= 20;
                        if (BottomBarOp <= 0) { BottomBarOp = 0; }
                    }
                }
                else { BottomBarOp = 0; }
            }
            else
            {
                TopBarOp = 0;
                BottomBarOp = 0;
            }
            // During a scan the top bar stays fully visible to show the progress title.
            if (boolLoading) { TopBarOp = 100; }

            // The thumb is rebuilt every frame from CoversPos: with CoversPos.X at -1000 and
            // RappWall 2.29, its X is about 437.
            SizeBar = new System.Drawing.Size(Utility.RoundInt32(60 / DimScale), Utility.RoundInt32(8 / DimScale));
            RappWall = (float)(MaxMoviesPos.X - ClientRectangle.Width) / (ClientRectangle.Width - SizeBar.Width);
            RectBar = new System.Drawing.Rectangle(Utility.RoundInt32(-CoversPos.X / RappWall), BottomBarRect.Top - SizeBar.Height, SizeBar.Width, SizeBar.Height);

            // When not dragging, the wall moves by a tenth of the velocity and the velocity loses
            // a tenth each frame, so 200 moves 20, 18, 16 and so on; during a drag the velocity
            // only decays. A velocity of 9 or less is dropped.
            if (LastStepX != 0)
            {
                if (MousePos.IsEmpty) { CoversPos.X += LastStepX / 10; }
                LastStepX -= LastStepX / 10;

                if (Math.Abs(LastStepX) <= 9) 
				{ 
					LastStepX = 0; 
				}
            }

            CheckCoversPosition();

			// Counts calls per wall-clock second for the debug overlay.
			if (MoviesCollection2.Properties.Settings.Default.ShowDebug)
			{
				if (LastSec != DateTime.Now.Second)
				{
					LastSec = DateTime.Now.Second;
					LastFps = Fps;
					Fps = 1;
				}
				else { Fps++; }
			}
        }

		/// <summary>
		/// Thread body for the detail lookup. When a movie is hovered and no thumb drag or inertia
		/// is running, it gets the video details, copies them into the movie's table row and saves
		/// Movies.xml. thrInfo is cleared at the end either way, so ProcessTimer can start the next
		/// lookup; errors are ignored.
		/// </summary>
		public void SetInfo()
		{
			if (!MouseOnBar && LastStepX == 0 && SelMovie >= 0)
			{
				try
				{
					Movie mv = CollMovies[SelMovie];
					GetVideoInfo(ref mv);

					CollAllMoviesFound.Rows.Find(mv.FileName)["FileSize"] = mv.FileSize;
					CollAllMoviesFound.Rows.Find(mv.FileName)["Duration"] = mv.Duration;
					CollAllMoviesFound.Rows.Find(mv.FileName)["VideoCodec"] = mv.VideoCodec;
					CollAllMoviesFound.Rows.Find(mv.FileName)["AudioCodec"] = mv.AudioCodec;
					CollAllMoviesFound.WriteXml(MoviesXML);
				}
				catch (Exception) { }
			}
			thrInfo = null;
		}

		/// <summary>
		/// Fills in the duration and codecs by parsing the text output of helper programs found in
		/// the working directory.
		/// </summary>
		private void GetVideoInfo(ref Movie mv)
		{
			// The first helper is run with -i and the quoted file name, and its standard error is
			// read to the end.
			if (System.IO.File.Exists(Environment.CurrentDirectory + "\\ffmpeg.exe"))
			{
				System.Diagnostics.Process pStats = new System.Diagnostics.Process();
				pStats.StartInfo.UseShellExecute = false;
				pStats.StartInfo.ErrorDialog = false;
				pStats.StartInfo.RedirectStandardError = true;
				pStats.StartInfo.FileName = Environment.CurrentDirectory + "\\ffmpeg.exe";
				pStats.StartInfo.Arguments = "-i \"" + mv.FileName + "\"";
                pStats.StartInfo.CreateNoWindow = true;
				pStats.Start();

				System.IO.StreamReader stdError = pStats.StandardError;
				pStats.WaitForExit(100);

				String StrStats = stdError.ReadToEnd();
				pStats.Dispose();
				// The duration is the 8 characters following "Duration: ", in the hh:mm:ss form.
				mv.Duration = StrStats.Substring(StrStats.IndexOf("Duration: ") + "Duration: ".Length, "00:00:00".Length);

				if (StrStats.IndexOf("Video: ") >= 0)
				{
					// A codec is the text from just after its label up to the next comma,
					// upper-cased: "Video: abc1 (x), more" gives "ABC1 (X)".
					int n1 = StrStats.IndexOf("Video: ") + "Video: ".Length;
					int n2 = StrStats.IndexOf(",", n1);
					mv.VideoCodec = StrStats.Substring(n1, n2 - n1).ToUpper();
				}

				if (StrStats.IndexOf("Audio: ") >= 0)
				{
					int n1 = StrStats.IndexOf("Audio: ") + "Audio: ".Length;
					int n2 = StrStats.IndexOf(",", n1);
					mv.AudioCodec = StrStats.Substring(n1, n2 - n1).ToUpper();
				}
			}

			// When the second helper is present, the 4 characters after "vids " in its standard
			// output replace the video codec.
			if (System.IO.File.Exists(Environment.CurrentDirectory + "\\qaviinfo.exe"))
			{
				System.Diagnostics.Process pStats = new System.Diagnostics.Process();
				pStats.StartInfo.UseShellExecute = false;
				pStats.StartInfo.ErrorDialog = false;
				pStats.StartInfo.RedirectStandardOutput = true;
				pStats.StartInfo.FileName = Environment.CurrentDirectory + "\\qaviinfo.exe";
				pStats.StartInfo.Arguments = "\"" + mv.FileName + "\"";
                pStats.StartInfo.CreateNoWindow = true;
				pStats.Start();

				System.IO.StreamReader stdOutput = pStats.StandardOutput;
				pStats.WaitForExit(100);

				String StrStats = stdOutput.ReadToEnd();
				pStats.Dispose();

				if (StrStats.IndexOf("vids ") >= 0)
				{
					int n1 = StrStats.IndexOf("vids ") + "vids ".Length;
					mv.VideoCodec = StrStats.Substring(n1, 4).ToUpper().Trim();
				}
			}			

			// An empty codec becomes "Not recognized!", which ProcessTimer no longer counts as
			// missing.
			if (mv.VideoCodec == String.Empty) { mv.VideoCodec = "Not recognized!"; }
            if (mv.AudioCodec == String.Empty) { mv.AudioCodec = "Not recognized!"; }
		}

		/// <summary>
		/// Draws the intro one frame at a time. The sound starts on the first frame; the first word
		/// fades in while sliding from the left, and the second slides in from the right once the
		/// first passes 120. The third then shrinks into place and the logo fades in last.
		/// Thread.Sleep pauses the game thread for one second as the logo starts and for two
		/// seconds at the end, before ShowSplashScreen is cleared.
		/// </summary>
		private void DrawSplashScreen(GameTime gameTime)
		{
			// AlphaLogo first becomes 5 at the end of a frame, so this one-second pause happens at
			// the start of the following frame.
			if (AlphaLogo == 5) { Thread.Sleep(1000); }
			if (AlphaMovies == 0) { seIntro.Play(); }

			// These byte values land exactly on 250: steps of 5 and 10 from 0, and for the third
			// value steps of 5 to 100, 10 to 150, then 25. None of them wraps.
			if (AlphaMovies < 250) { AlphaMovies += 5; }
			if (AlphaMovies > 120 && AlphaCollection < 250) { AlphaCollection += 10; }
			if (AlphaCollection >= 250)
			{
				if (AlphaTwo < 100) { AlphaTwo += 5; }
				else if (AlphaTwo < 150) { AlphaTwo += 10; }
				else if (AlphaTwo < 250) { AlphaTwo += 25; }
				else { AlphaTwo = 250; }
			}
			if (AlphaTwo >= 250 && AlphaLogo < 200) { AlphaLogo += 5; }

			Microsoft.Xna.Framework.Rectangle RectMovies = new Microsoft.Xna.Framework.Rectangle(0, 0, Utility.RoundInt32(t2dMovies.Width / 2 / DimScale), Utility.RoundInt32(t2dMovies.Height / 2 / DimScale));
			// AlphaMovies has already been increased on this frame, so the divisor is never 0. The
			// left offset is the width times 255 / alpha: 51 widths at alpha 5, about one at 250.
			RectMovies.Offset(ClientRectangle.Width / 2 - RectMovies.Width * 255 / AlphaMovies, ClientRectangle.Height / 2 - RectMovies.Height * 2);

			Microsoft.Xna.Framework.Rectangle RectCollection = new Microsoft.Xna.Framework.Rectangle(0, 0, Utility.RoundInt32(t2dCollection.Width / 2 / DimScale), Utility.RoundInt32(t2dCollection.Height / 2 / DimScale));
			// The second word starts 250 - AlphaCollection pixels right of its final place and
			// slides left as its alpha rises.
			RectCollection.Offset(ClientRectangle.Width / 2 - (RectMovies.Width / 2 - (250 - AlphaCollection)), RectMovies.Bottom);

			Microsoft.Xna.Framework.Rectangle RectTwo = new Microsoft.Xna.Framework.Rectangle(0, 0, Utility.RoundInt32(t2dTwo.Width / 2 / DimScale), Utility.RoundInt32(t2dTwo.Height / 2 / DimScale));
			RectTwo.Offset(ClientRectangle.Width / 2 + RectCollection.Width / 10, RectCollection.Bottom);
			// The third image starts inflated by 250 - AlphaTwo pixels on each side and shrinks to
			// its normal size.
			RectTwo.Inflate(250 - AlphaTwo, 250 - AlphaTwo);

			Microsoft.Xna.Framework.Rectangle RectLogoLocation = new Microsoft.Xna.Framework.Rectangle(0, 0, Utility.RoundInt32(200 / DimScale), Utility.RoundInt32(200 / DimScale));
			RectLogoLocation.Offset((ClientRectangle.Width - RectLogoLocation.Width) / 2, (ClientRectangle.Height - RectLogoLocation.Height) / 2);

			// The logo is drawn first, so the words appear over it.
			spriteBatch.Draw(t2dLogo, RectLogoLocation, new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, AlphaLogo));
			spriteBatch.Draw(t2dMovies, RectMovies, new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, AlphaMovies));
			spriteBatch.Draw(t2dCollection, RectCollection, new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, AlphaCollection));
			spriteBatch.Draw(t2dTwo, RectTwo, new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, AlphaTwo));

			if (AlphaLogo >= 200) { Thread.Sleep(2000); ShowSplashScreen = false; }
		}

		#endregion
	}
}
