// Stand-in for the XNA Framework 3.x (Microsoft.Xna.Framework): only the members that the program
// calls, drawn with System.Drawing in a Windows Forms window. It is not the real framework.
using System;
using System.Windows.Forms;

namespace Microsoft.Xna.Framework
{
	public class Game : IDisposable
	{
		private readonly GameForm form = new GameForm();
		private readonly Timer timer = new Timer();
		private DateTime started;
		private bool initialized, inTick;
		private Exception failure;

		public Game()
		{
			Window = new GameWindow(form);
			Content = new Content.ContentManager();
			GraphicsDevice = new Graphics.GraphicsDevice(form);
			Input.Mouse.Attach(form);
			Input.Keyboard.Attach(form);
			timer.Interval = 16;
			timer.Tick += delegate { Tick(); };
			form.FormClosed += delegate { timer.Stop(); UnloadContent(); };
		}

		public GameWindow Window { get; private set; }
		public Content.ContentManager Content { get; private set; }
		public Graphics.GraphicsDevice GraphicsDevice { get; private set; }

		/// <summary>
		/// False hides the system cursor while it is over the active game window.
		/// </summary>
		public bool IsMouseVisible
		{
			get { return form.MouseVisible; }
			set { form.MouseVisible = value; }
		}

		/// <summary>
		/// Shows the window and runs the loop on a timer until Exit; an exception of the loop
		/// closes the window and is thrown again from here.
		/// </summary>
		public void Run()
		{
			started = DateTime.Now;
			form.Shown += delegate { form.Activate(); timer.Start(); };
			Application.Run(form);
			if (failure != null) { throw failure; }
		}

		public void Exit()
		{
			form.Close();
		}

		private void Tick()
		{
			// A dialog opened from Update runs its own message loop, which keeps the timer
			// ticking: those ticks are skipped.
			if (inTick || form.IsDisposed) { return; }
			inTick = true;
			try
			{
				if (!initialized) { initialized = true; Initialize(); }
				GameTime gameTime = new GameTime(DateTime.Now - started);
				int focusLosses = form.FocusLosses;
				Update(gameTime);
				// A dialog that Update opened is closed now: the window that had the focus gets it
				// back, as Windows does for the owner of a closed dialog.
				if (focusLosses != form.FocusLosses && !form.IsDisposed && Application.OpenForms.Count == 1) { form.BeginInvoke(new MethodInvoker(delegate { form.Activate(); form.Focus(); })); }
				if (!form.IsDisposed)
				{
					Draw(gameTime);
					form.Invalidate();
				}
			}
			catch (Exception ex)
			{
				failure = ex;
				form.Close();
			}
			finally { inTick = false; }
		}

		protected virtual void Initialize() { LoadContent(); }
		protected virtual void LoadContent() { }
		protected virtual void UnloadContent() { }
		protected virtual void Update(GameTime gameTime) { }
		protected virtual void Draw(GameTime gameTime) { }

		public void Dispose()
		{
			timer.Dispose();
			form.Dispose();
		}
	}

	/// <summary>
	/// The game's form: it shows the device's back buffer.
	/// </summary>
	internal class GameForm : Form
	{
		internal System.Drawing.Bitmap BackBuffer;
		internal bool MouseVisible = true;
		internal int FocusLosses;
		private bool hidden;

		public GameForm()
		{
			DoubleBuffered = true;
			KeyPreview = true;
			MouseEnter += delegate { ShowCursor(MouseVisible || !ContainsFocus); };
			MouseLeave += delegate { ShowCursor(true); };
			Deactivate += delegate { ShowCursor(true); };
			LostFocus += delegate { FocusLosses++; };
			// The title starts as the program's: its assembly title, else its name.
			System.Reflection.Assembly entry = System.Reflection.Assembly.GetEntryAssembly();
			if (entry != null)
			{
				System.Reflection.AssemblyTitleAttribute title = (System.Reflection.AssemblyTitleAttribute)Attribute.GetCustomAttribute(entry, typeof(System.Reflection.AssemblyTitleAttribute));
				Text = title != null ? title.Title : entry.GetName().Name;
			}
		}

		private void ShowCursor(bool show)
		{
			if (show == hidden)
			{
				hidden = !show;
				if (show) { Cursor.Show(); } else { Cursor.Hide(); }
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e) { }

		protected override void OnPaint(PaintEventArgs e)
		{
			if (BackBuffer != null) { e.Graphics.DrawImageUnscaled(BackBuffer, 0, 0); }
		}
	}

	public class GameWindow
	{
		private readonly Form form;

		internal GameWindow(Form form) { this.form = form; }

		public IntPtr Handle { get { return form.Handle; } }
		public string Title { get { return form.Text; } set { form.Text = value; } }
		public Rectangle ClientBounds
		{
			get
			{
				System.Drawing.Rectangle r = form.RectangleToScreen(form.ClientRectangle);
				return new Rectangle(r.X, r.Y, r.Width, r.Height);
			}
		}
	}

	public class GameTime
	{
		public GameTime(TimeSpan totalGameTime) { TotalGameTime = totalGameTime; }
		public TimeSpan TotalGameTime { get; private set; }
	}

	public class GraphicsDeviceManager
	{
		private readonly Game game;

		public GraphicsDeviceManager(Game game) { this.game = game; }

		public int PreferredBackBufferWidth { get; set; }
		public int PreferredBackBufferHeight { get; set; }

		public void ApplyChanges()
		{
			Control.FromHandle(game.Window.Handle).ClientSize = new System.Drawing.Size(PreferredBackBufferWidth, PreferredBackBufferHeight);
		}
	}

	public struct Rectangle
	{
		public int X, Y, Width, Height;

		public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }

		public int Left { get { return X; } }
		public int Top { get { return Y; } }
		public int Right { get { return X + Width; } }
		public int Bottom { get { return Y + Height; } }

		public void Offset(int offsetX, int offsetY) { X += offsetX; Y += offsetY; }

		public void Inflate(int horizontalAmount, int verticalAmount)
		{
			X -= horizontalAmount;
			Y -= verticalAmount;
			Width += horizontalAmount * 2;
			Height += verticalAmount * 2;
		}
	}

	public struct Vector2
	{
		public float X, Y;

		public Vector2(float x, float y) { X = x; Y = y; }

		public static Vector2 Zero { get { return new Vector2(0, 0); } }
	}
}

namespace Microsoft.Xna.Framework.GamerServices { }

namespace Microsoft.Xna.Framework.Media { }
