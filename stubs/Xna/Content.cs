// Stand-in for the XNA Framework 3.x (Content and Audio): content is read from plain files under
// RootDirectory, and sound effects play nothing, as there is no sound device. Not the real framework.
using System;
using System.Drawing;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
	public class ContentManager
	{
		public string RootDirectory { get; set; }

		/// <summary>
		/// A SpriteFont is read from name.spritefont (FontName, Size, Style), a Texture2D from
		/// name.png and a SoundEffect from name.wav.
		/// </summary>
		public T Load<T>(string assetName)
		{
			string path = Path.Combine(RootDirectory, assetName);
			object asset;
			if (typeof(T) == typeof(SpriteFont))
			{
				XmlDocument xml = new XmlDocument();
				xml.Load(path + ".spritefont");
				FontStyle style = (FontStyle)Enum.Parse(typeof(FontStyle), xml.SelectSingleNode("//Style").InnerText.Trim());
				asset = new SpriteFont(new Font(xml.SelectSingleNode("//FontName").InnerText.Trim(), float.Parse(xml.SelectSingleNode("//Size").InnerText, System.Globalization.CultureInfo.InvariantCulture), style, GraphicsUnit.Pixel));
			}
			else if (typeof(T) == typeof(Texture2D))
			{
				asset = Texture2D.FromFile(null, path + ".png");
			}
			else if (typeof(T) == typeof(SoundEffect))
			{
				if (!File.Exists(path + ".wav")) { throw new ContentLoadException("No file " + path + ".wav"); }
				asset = new SoundEffect();
			}
			else
			{
				throw new ContentLoadException("No loader for " + typeof(T).Name);
			}
			return (T)asset;
		}
	}

	public class ContentLoadException : Exception
	{
		public ContentLoadException(string message) : base(message) { }
	}
}

namespace Microsoft.Xna.Framework.Audio
{
	public class SoundEffect
	{
		internal SoundEffect() { }

		/// <summary>
		/// Plays nothing: there is no sound device.
		/// </summary>
		public void Play() { }
	}
}
