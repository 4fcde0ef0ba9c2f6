// Stand-in for the XNA Framework 3.x (Microsoft.Xna.Framework.Graphics): textures are Bitmaps and
// the sprite batch draws them with System.Drawing on the device's back buffer. Not the real framework.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using XnaRectangle = Microsoft.Xna.Framework.Rectangle;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace Microsoft.Xna.Framework.Graphics
{
	public struct Color
	{
		public byte R, G, B, A;

		public Color(byte r, byte g, byte b, byte a) { R = r; G = g; B = b; A = a; }

		public static Color White { get { return new Color(255, 255, 255, 255); } }
		public static Color Black { get { return new Color(0, 0, 0, 255); } }
		public static Color Gray { get { return new Color(128, 128, 128, 255); } }
		public static Color DarkGray { get { return new Color(169, 169, 169, 255); } }

		internal System.Drawing.Color ToDrawing() { return System.Drawing.Color.FromArgb(A, R, G, B); }
	}

	public enum SurfaceFormat { Color, Dxt1 }
	public enum FilterOptions { None, Point }
	public enum TextureUsage { None }
	public enum SpriteEffects { None, FlipHorizontally, FlipVertically }

	/// <summary>
	/// Format, MipFilter and MipLevels are kept and not used: the pictures stay as they are read.
	/// </summary>
	public struct TextureCreationParameters
	{
		public SurfaceFormat Format;
		public FilterOptions MipFilter;
		public int MipLevels;

		public static TextureCreationParameters Default { get { return new TextureCreationParameters(); } }
	}

	/// <summary>
	/// Holds the back buffer, sized to the window's client area, that the window shows after Draw.
	/// </summary>
	public class GraphicsDevice
	{
		private readonly GameForm form;

		internal GraphicsDevice(GameForm form) { this.form = form; }

		internal Bitmap BackBuffer { get { return form.BackBuffer; } }

		public void Clear(Color color)
		{
			System.Drawing.Size size = form.ClientSize;
			if (form.BackBuffer == null || form.BackBuffer.Size != size)
			{
				Bitmap old = form.BackBuffer;
				form.BackBuffer = new Bitmap(Math.Max(size.Width, 1), Math.Max(size.Height, 1), PixelFormat.Format32bppArgb);
				if (old != null) { old.Dispose(); }
			}
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(form.BackBuffer))
			{
				g.Clear(color.ToDrawing());
			}
		}
	}

	public class Texture2D : IDisposable
	{
		internal Bitmap Bitmap;

		private Texture2D(Bitmap bitmap) { Bitmap = bitmap; }

		/// <summary>
		/// The device, level count, usage and format are ignored in this stub: every texture is a
		/// 32-bit ARGB bitmap, whereas XNA creates the texture with the requested format and
		/// levels.
		/// </summary>
		public Texture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, TextureUsage usage, SurfaceFormat format)
			: this(new Bitmap(width, height, PixelFormat.Format32bppArgb)) { }

		public int Width { get { return Bitmap.Width; } }
		public int Height { get { return Bitmap.Height; } }

		/// <summary>
		/// The device is ignored here, so ContentManager can pass null; XNA throws an
		/// ArgumentNullException for a null device.
		/// </summary>
		public static Texture2D FromFile(GraphicsDevice graphicsDevice, string filename)
		{
			// Through a FileStream, so that MONO_IOMAP maps the path's backslashes.
			using (FileStream stream = File.OpenRead(filename))
			{
				return FromFile(graphicsDevice, stream);
			}
		}

		public static Texture2D FromFile(GraphicsDevice graphicsDevice, string filename, TextureCreationParameters creationParameters)
		{
			return FromFile(graphicsDevice, filename);
		}

		public static Texture2D FromFile(GraphicsDevice graphicsDevice, Stream textureStream)
		{
			using (Image image = Image.FromStream(textureStream))
			{
				return new Texture2D(new Bitmap(image));
			}
		}

		public void SetData(Color[] data)
		{
			int[] argb = new int[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				argb[i] = (data[i].A << 24) | (data[i].R << 16) | (data[i].G << 8) | data[i].B;
			}
			BitmapData bits = Bitmap.LockBits(new System.Drawing.Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			// Data of the wrong length is cut short, or leaves the remaining pixels unchanged, in
			// this stub; XNA throws an ArgumentException when the array size doesn't match the
			// texture.
			Marshal.Copy(argb, 0, bits.Scan0, Math.Min(argb.Length, Width * Height));
			Bitmap.UnlockBits(bits);
		}

		public void Dispose() { Bitmap.Dispose(); }
	}

	/// <summary>
	/// A font read by ContentManager from a .spritefont file; sizes are in pixels.
	/// </summary>
	public class SpriteFont
	{
		private static readonly System.Drawing.Graphics measure = System.Drawing.Graphics.FromImage(new Bitmap(1, 1));
		internal readonly Font Font;

		internal SpriteFont(Font font) { Font = font; }

		public Vector2 MeasureString(string text)
		{
			lock (measure)
			{
				SizeF size = measure.MeasureString(text, Font);
				return new Vector2(size.Width, size.Height);
			}
		}
	}

	public class SpriteBatch
	{
		private readonly GraphicsDevice device;
		/// <summary>
		/// This stays null outside Begin and End, so a Draw or End without Begin fails here with a
		/// NullReferenceException, where XNA throws an InvalidOperationException.
		/// </summary>
		private System.Drawing.Graphics g;

		public SpriteBatch(GraphicsDevice graphicsDevice) { device = graphicsDevice; }

		public void Begin()
		{
			g = System.Drawing.Graphics.FromImage(device.BackBuffer);
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
		}

		public void End()
		{
			g.Dispose();
			g = null;
		}

		public void Draw(Texture2D texture, XnaRectangle destinationRectangle, Color color)
		{
			Draw(texture, destinationRectangle, null, color, 0, Vector2.Zero, SpriteEffects.None, 0);
		}

		public void Draw(Texture2D texture, Vector2 position, Color color)
		{
			Draw(texture, new XnaRectangle((int)position.X, (int)position.Y, texture.Width, texture.Height), color);
		}

		public void Draw(Texture2D texture, XnaRectangle destinationRectangle, XnaRectangle? sourceRectangle, Color color)
		{
			Draw(texture, destinationRectangle, sourceRectangle, color, 0, Vector2.Zero, SpriteEffects.None, 0);
		}

		/// <summary>
		/// The tint's channels, alpha too, scale the picture's; rotation is in radians around the
		/// origin, in source pixels.
		/// </summary>
		public void Draw(Texture2D texture, XnaRectangle destinationRectangle, XnaRectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
		{
			if (destinationRectangle.Width == 0 || destinationRectangle.Height == 0 || color.A == 0) { return; }
			XnaRectangle src = sourceRectangle ?? new XnaRectangle(0, 0, texture.Width, texture.Height);
			GraphicsState state = g.Save();
			g.TranslateTransform(destinationRectangle.X, destinationRectangle.Y);
			g.RotateTransform((float)(rotation * 180 / Math.PI));
			g.ScaleTransform(
				(float)destinationRectangle.Width / src.Width * (effects == SpriteEffects.FlipHorizontally ? -1 : 1),
				(float)destinationRectangle.Height / src.Height * (effects == SpriteEffects.FlipVertically ? -1 : 1));
			g.TranslateTransform(-origin.X - (effects == SpriteEffects.FlipHorizontally ? src.Width : 0), -origin.Y - (effects == SpriteEffects.FlipVertically ? src.Height : 0));
			using (ImageAttributes attributes = new ImageAttributes())
			{
				ColorMatrix tint = new ColorMatrix();
				tint.Matrix00 = color.R / 255f;
				tint.Matrix11 = color.G / 255f;
				tint.Matrix22 = color.B / 255f;
				tint.Matrix33 = color.A / 255f;
				attributes.SetColorMatrix(tint);
				attributes.SetWrapMode(WrapMode.TileFlipXY);
				g.DrawImage(texture.Bitmap, new System.Drawing.Rectangle(0, 0, src.Width, src.Height), src.X, src.Y, src.Width, src.Height, GraphicsUnit.Pixel, attributes);
			}
			g.Restore(state);
		}

		public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
		{
			if (color.A == 0 || scale == 0) { return; }
			GraphicsState state = g.Save();
			g.TranslateTransform(position.X, position.Y);
			g.RotateTransform((float)(rotation * 180 / Math.PI));
			g.ScaleTransform(scale, scale);
			g.TranslateTransform(-origin.X, -origin.Y);
			using (SolidBrush brush = new SolidBrush(color.ToDrawing()))
			{
				g.DrawString(text, spriteFont.Font, brush, 0, 0);
			}
			g.Restore(state);
		}
	}
}
