// Stand-in for the XNA Framework 3.x (Microsoft.Xna.Framework.Input): mouse and keyboard states
// are kept from the game window's own events. Not the real framework.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Xna.Framework.Input
{
	public enum ButtonState { Released, Pressed }

	/// <summary>
	/// The codes are those of System.Windows.Forms.Keys.
	/// </summary>
	public enum Keys { Escape = 27, Left = 37, Up = 38, Right = 39, Down = 40 }

	public struct MouseState
	{
		public int X, Y, ScrollWheelValue;
		public ButtonState LeftButton;

		public override string ToString()
		{
			return "{X:" + X + " Y:" + Y + " Left:" + LeftButton + " Wheel:" + ScrollWheelValue + "}";
		}
	}

	public static class Mouse
	{
		private static MouseState state;

		internal static void Attach(Form form)
		{
			state = new MouseState();
			form.MouseMove += delegate(object sender, MouseEventArgs e) { state.X = e.X; state.Y = e.Y; };
			form.MouseDown += delegate(object sender, MouseEventArgs e) { state.X = e.X; state.Y = e.Y; if (e.Button == MouseButtons.Left) { state.LeftButton = ButtonState.Pressed; } };
			form.MouseUp += delegate(object sender, MouseEventArgs e) { state.X = e.X; state.Y = e.Y; if (e.Button == MouseButtons.Left) { state.LeftButton = ButtonState.Released; } };
			form.MouseWheel += delegate(object sender, MouseEventArgs e) { state.ScrollWheelValue += e.Delta; };
			form.Deactivate += delegate { state.LeftButton = ButtonState.Released; };
		}

		public static MouseState GetState() { return state; }
	}

	public struct KeyboardState
	{
		private readonly HashSet<Keys> down;

		internal KeyboardState(HashSet<Keys> down) { this.down = new HashSet<Keys>(down); }

		public bool IsKeyDown(Keys key) { return down != null && down.Contains(key); }
	}

	public static class Keyboard
	{
		private static readonly HashSet<Keys> down = new HashSet<Keys>();

		internal static void Attach(Form form)
		{
			down.Clear();
			form.KeyDown += delegate(object sender, KeyEventArgs e) { down.Add((Keys)e.KeyCode); };
			form.KeyUp += delegate(object sender, KeyEventArgs e) { down.Remove((Keys)e.KeyCode); };
			form.Deactivate += delegate { down.Clear(); };
		}

		public static KeyboardState GetState() { return new KeyboardState(down); }
	}
}
