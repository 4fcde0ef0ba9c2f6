/*
 * Static helpers for a media-collection viewer that works with both WinForms and XNA. They release
 * textures, format byte counts, gather and match files by extension, and convert bitmaps and
 * rectangles into XNA types. They also compute letterbox (ZoomImage) and crop (FitImage) placement
 * rectangles, draw aligned text, and open modal dialogs. GoogleSearchImages fetches a results page
 * and passes it to one of the Extract* regex scanners, and GetProxyServerName and
 * GetProxyServerPort supply its proxy arguments. No state is kept between calls, but
 * GoogleSearchImages changes the process-wide default web proxy.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Net;
using System.Text.RegularExpressions;
using System.Collections.Generic;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MoviesCollection2
{
	#region Class: Utility
	public class Utility
	{
		#region Method: DestroyT2D
		/// <summary>
		/// Because the texture is passed by ref, the caller's variable is set to null after
		/// disposal, so calling this twice on the same variable is harmless.
		/// </summary>
		public static void DestroyT2D(ref Texture2D T2D)
		{
			if (T2D != null)
			{
				T2D.Dispose();
				T2D = null;
			}
		}
		#endregion

		#region Method: DestroyBMP
		public static void DestroyBMP(Bitmap BMP)
		{
			if (BMP != null)
			{
				BMP.Dispose();
				BMP = null;
			}
		}
		#endregion

		#region Method: ConvertBytes
		/// <summary>
		/// Picks the largest binary unit the value reaches and rounds to two decimals, e.g. 1536
		/// gives "1.5 Kb" and 500 gives "500 bytes"; negative values fall through to the bytes
		/// branch.
		/// </summary>
		public static string ConvertBytes(long Bytes)
		{
			string strB = string.Empty;

			if (Bytes >= (1024 * 1024 * 1024))
			{
				strB = string.Format("{0} Gb", Math.Round(((float)Bytes/(1024 * 1024 * 1024)),2));
			}
			else if (Bytes >= (1024 * 1024))
			{
				strB = string.Format("{0} Mb", Math.Round(((float)Bytes/(1024 * 1024)),2));
			}
			else if (Bytes >= 1024)
			{
				strB = string.Format("{0} Kb", Math.Round((Bytes/1024f),2));
			}
			else
			{
				strB = string.Format("{0} bytes", Bytes);
			}

			return strB;
		}
		#endregion
		
		#region Method: LoadCollFiles
		/// <summary>
		/// Adds to Coll the files in FilesPath whose extension matches one of the comma-separated
		/// Exts, ignoring case and spaces, e.g. "jpg, PNG". If the folder does not exist, nothing
		/// is added, but the collection is still cleared when ClearColl is set.
		/// </summary>
		public static void LoadCollFiles(string FilesPath, ref StringCollection Coll, string Exts, bool ClearColl, bool Recursive)
		{
			if (ClearColl)
			{
				Coll.Clear();
			}

			if (Directory.Exists(FilesPath))
			{
				foreach (string sFile in Directory.GetFiles(FilesPath))
				{
					foreach (string sExt in Exts.Split(','))
					{
						if (sFile.ToLower().Trim().EndsWith("." + sExt.ToLower().Trim()))
						{
							Coll.Add(sFile);
							// Stops after the first matching extension so that a file listed under
							// two extensions is added only once.
							break;
						}
					}
				}

				if (Recursive)
				{
					foreach (string sDir in Directory.GetDirectories(FilesPath))
					{
						// Subfolders are always scanned with ClearColl false, so their files are
						// appended after the files already collected.
						Utility.LoadCollFiles(sDir, ref Coll, Exts, false, Recursive);
					}
				}
			}
		}
		#endregion

		#region Method: GetPathFile
		/// <summary>
		/// Returns the first file in Coll whose path without extension matches PathFile plus
		/// FileNameWithoutExtension, ignoring case. "Equal" needs an exact match, "StartsWith"
		/// accepts a prefix, and any other mode, or no match, returns an empty string. For example,
		/// "C:\Movies\Alien.jpg" matches ("C:\Movies", "Alien") under both modes, and
		/// "C:\Movies\Alien2.jpg" matches only under "StartsWith".
		/// </summary>
		public static string GetPathFile(StringCollection Coll, string PathFile, string FileNameWithoutExtension, string EqualOrStartsWith)
		{
			string Res	= string.Empty;

			foreach (string sFile in Coll)
			{
				if ((EqualOrStartsWith == "StartsWith" && Path.Combine(Path.GetDirectoryName(sFile), Path.GetFileNameWithoutExtension(sFile)).ToLower().Trim().StartsWith(Path.Combine(PathFile, FileNameWithoutExtension).ToLower().Trim())) ||
					(EqualOrStartsWith == "Equal"      && Path.Combine(Path.GetDirectoryName(sFile), Path.GetFileNameWithoutExtension(sFile)).ToLower().Trim() == Path.Combine(PathFile, FileNameWithoutExtension).ToLower().Trim()))
				{
					Res = sFile;
					break;
				}
			}

			return Res;
		}
		#endregion

		#region Method: BitmapToTexture2D
		public static Texture2D BitmapToTexture2D(GraphicsDevice GraphicsDevice, Bitmap image)
		{
			Texture2D Res = null;
			
			using (MemoryStream memoryStream = new MemoryStream())
			{
				// The bitmap is encoded to PNG in memory because the texture loader reads an
				// encoded image stream, not raw bitmap pixels.
				image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);

				// Saving leaves the stream position at the end, so it must be rewound or the
				// loader would read nothing.
				memoryStream.Seek(0, SeekOrigin.Begin);

				Res = Texture2D.FromFile(GraphicsDevice, memoryStream);
			}

			return Res;
		}
		#endregion

		#region Method: SystemRectToXNA
		public static Microsoft.Xna.Framework.Rectangle SystemRectToXNA(System.Drawing.Rectangle rect)
		{
			return new Microsoft.Xna.Framework.Rectangle(rect.X, rect.Y, rect.Width , rect.Height);
		}
		#endregion

		#region Method: CreateRectangle
		/// <summary>
		/// Builds a solid single-mip texture of width*height pixels. The caller owns the returned
		/// texture and can release it with DestroyT2D.
		/// </summary>
		public static Texture2D CreateRectangle(GraphicsDevice GraphicsDevice, int width, int height, Microsoft.Xna.Framework.Graphics.Color col)
		{
			Texture2D rectangleTexture = new Texture2D(GraphicsDevice, width, height, 1, TextureUsage.None, SurfaceFormat.Color);
			
			Microsoft.Xna.Framework.Graphics.Color[] color = new Microsoft.Xna.Framework.Graphics.Color[width * height];
			
			for (int pixel = 0; pixel < color.Length; pixel++)
			{
				// The alpha of col is ignored: every pixel is fully opaque.
				color[pixel] = new Microsoft.Xna.Framework.Graphics.Color(col.R, col.G, col.B, 255);
			}
			
			rectangleTexture.SetData(color);
			
			return rectangleTexture;
		}
		#endregion

		#region Method: ZoomImage
		/// <summary>
		/// Returns the largest rectangle with the image's aspect ratio that fits inside SpaceSize,
		/// centred, so the unused bands lie at the sides or top and bottom. For example, an image
		/// of 400x300 in a space of 200x100 gives sVer 150, which is clamped to 100, then sOri 133,
		/// so the result is (33, 0, 133, 100). All arithmetic is integer division, so sizes round
		/// down, and a zero image dimension throws.
		/// </summary>
		public static System.Drawing.Rectangle ZoomImage(System.Drawing.Size ImageSize, System.Drawing.Size SpaceSize)
		{
			int sVer, sOri;

			if (ImageSize.Width > ImageSize.Height)
			{
				if (SpaceSize.Width > SpaceSize.Height)
				{
					sVer = (ImageSize.Height * SpaceSize.Width) / ImageSize.Width;

					if (sVer > SpaceSize.Height)
					{
						sVer = SpaceSize.Height;
					}

					sOri = (ImageSize.Width * sVer) / ImageSize.Height;
				}
				else
				{
					sOri = (ImageSize.Width * SpaceSize.Height) / ImageSize.Height;

					if (sOri > SpaceSize.Width)
					{
						sOri = SpaceSize.Width;
					}

					sVer = (ImageSize.Height * sOri) / ImageSize.Width;
				}
			}
			else
			{
				if (SpaceSize.Width > SpaceSize.Height)
				{
					sOri = (ImageSize.Width * SpaceSize.Height) / ImageSize.Height;

					if (sOri > SpaceSize.Width)
					{
						sOri = SpaceSize.Width;
					}

					sVer = (ImageSize.Height * sOri) / ImageSize.Width;
				}
				else
				{
					sVer = (ImageSize.Height * SpaceSize.Width) / ImageSize.Width;

					if (sVer > SpaceSize.Height)
					{
						sVer = SpaceSize.Height;
					}

					sOri = (ImageSize.Width * sVer) / ImageSize.Height;
				}
			}

			return new System.Drawing.Rectangle((SpaceSize.Width-sOri)/2, (SpaceSize.Height-sVer)/2, sOri, sVer);
		}
		#endregion
		
		#region Method: FitImage
		/// <summary>
		/// Mirror of ZoomImage with the clamps reversed: the image is scaled until it covers the
		/// whole space, and the overflow gives negative offsets. For the same image of 400x300 in a
		/// space of 200x100, sVer stays 150 and sOri becomes 200, so the result is (0, -25, 200,
		/// 150).
		/// </summary>
		public static System.Drawing.Rectangle FitImage(System.Drawing.Size ImageSize, System.Drawing.Size SpaceSize)
		{
			int sVer, sOri;

			if (ImageSize.Width > ImageSize.Height)
			{
				if (SpaceSize.Width > SpaceSize.Height)
				{
					sVer = (ImageSize.Height * SpaceSize.Width) / ImageSize.Width;

					if (sVer < SpaceSize.Height)
					{
						sVer = SpaceSize.Height;
					}

					sOri = (ImageSize.Width * sVer) / ImageSize.Height;
				}
				else
				{
					sOri = (ImageSize.Width * SpaceSize.Height) / ImageSize.Height;

					if (sOri < SpaceSize.Width)
					{
						sOri = SpaceSize.Width;
					}

					sVer = (ImageSize.Height * sOri) / ImageSize.Width;
				}
			}
			else
			{
				if (SpaceSize.Width > SpaceSize.Height)
				{
					sOri = (ImageSize.Width * SpaceSize.Height) / ImageSize.Height;

					if (sOri < SpaceSize.Width)
					{
						sOri = SpaceSize.Width;
					}

					sVer = (ImageSize.Height * sOri) / ImageSize.Width;
				}
				else
				{
					sVer = (ImageSize.Height * SpaceSize.Width) / ImageSize.Width;

					if (sVer < SpaceSize.Height)
					{
						sVer = SpaceSize.Height;
					}

					sOri = (ImageSize.Width * sVer) / ImageSize.Height;
				}
			}

			return new System.Drawing.Rectangle((SpaceSize.Width-sOri)/2, (SpaceSize.Height-sVer)/2, sOri, sVer);
		}
		#endregion

		#region Method: RoundInt32
		public static int RoundInt32(float s)
		{
			// Uses banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4.
			return (int)Math.Round(s , MidpointRounding.ToEven);
		}
		#endregion

		#region Method: InputBox
		public static string InputBox(string LabelText, string Title, string DefaultText)
		{
			// The dialog's label and text box are set directly as fields of the form before it is
			// shown modally.
			using (InputBox _input = new InputBox())
			{
				_input.Text = Title;
				_input.lblLabelText.Text	= LabelText;
				_input.txtInputBox.Text		= DefaultText;
				_input.ShowDialog();

				if (_input.DialogResult == DialogResult.OK)
				{
					return _input.txtInputBox.Text;
				}
				else
				{
					// Cancelling or closing the dialog returns the original DefaultText, so the
					// caller cannot tell a cancel from an unchanged OK.
					return DefaultText;
				}
			}
		}
		#endregion

		#region Method: SearchImage
		/// <summary>
		/// Shows SearchImages. True when it saved the chosen picture as FileName while it was open.
		/// </summary>
		public static bool SearchImage(string TypeImage, string Title, string FileName)
		{
			// The timestamp is read before the dialog opens so that any write during the dialog
			// shows up as a different value afterwards. For a missing file this call still returns
			// a fixed placeholder time, so a file created while the dialog is open also counts as
			// a change.
			DateTime written = File.GetLastWriteTime(FileName);
			using (SearchImages _search = new SearchImages())
			{
				_search.TypeImage	= TypeImage;
				_search.Title		= Title;
				_search.ShowDialog();
			}
			return File.Exists(FileName) && File.GetLastWriteTime(FileName) != written;
		}
		#endregion

		#region Method: GetProxyServerName
		public static string GetProxyServerName()
		{
			try
			{
				// Any failure, such as no proxy being configured, yields "Not Specified".
				// GetProxyServerPort returns 0 in the same cases, and a port of 0 makes
				// GoogleSearchImages skip the proxy.
				return WebProxy.GetDefaultProxy().Address.Host;
			}
			catch (Exception)
			{
				return "Not Specified";
			}
		}
		#endregion

		#region Method: GetProxyServerPort
		public static int GetProxyServerPort()
		{
			try
			{
				return WebProxy.GetDefaultProxy().Address.Port;
			}
			catch (Exception)
			{
				return 0;
			}
		}
		#endregion

		#region Method: ShellOpen
		public static void ShellOpen(string Target)
		{
			try
			{
				// Starts the target through the shell, so documents and web addresses open in
				// their associated program.
				System.Diagnostics.Process.Start(Target);
			}
			catch (System.ComponentModel.Win32Exception)
			{
				// Mono can't open a file or an address through the shell: xdg-open does it there.
				if (Environment.OSVersion.Platform == PlatformID.Win32NT) throw;
				// The target is wrapped in quotes so that paths containing spaces reach xdg-open
				// as one argument.
				System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo("xdg-open", "\"" + Target + "\"");
				psi.UseShellExecute = false;
				System.Diagnostics.Process.Start(psi);
			}
		}
		#endregion

		#region Method: DrawText
		/// <summary>
		/// Draws Text using the SpriteBatch.
		/// </summary>
		/// <param name="txt">Text string to draw</param>
		/// <param name="MyFont">Font to use</param>
		/// <param name="Position">Position to draw text at</param>
		/// <param name="FontColor">Color of the text</param>
		/// <param name="Alignment">Center, Middle, Left or Right</param>
		/// <param name="Rotation">Rotation of the text.</param>
		/// <param name="spriteEffect">Effects to apply (usualy SpriteEffects.None)</param>
		public static void DrawText(string txt, ref SpriteBatch spriteBatch, SpriteFont MyFont, Vector2 Position, Microsoft.Xna.Framework.Graphics.Color FontColor, bool Shadow, Vector2 ShadowPosition, Microsoft.Xna.Framework.Graphics.Color ShadowColor, string Alignment, float Rotation, float Scale, SpriteEffects spriteEffect = SpriteEffects.None)
		{
			// The measured size sets the origin that DrawString subtracts from Position. "center"
			// anchors the top middle, "middle" anchors the exact centre, "right" anchors the top
			// right, and any other value behaves like "left". For example, text measuring 100x20
			// with "middle" gets origin (50,10). Rotation and Scale are applied around that
			// origin.
			Microsoft.Xna.Framework.Vector2 textSize	= MyFont.MeasureString(txt);
			Microsoft.Xna.Framework.Vector2 Align		= Microsoft.Xna.Framework.Vector2.Zero;

			if (Alignment.ToLower().Trim() == "center")
			{
				Align = new Microsoft.Xna.Framework.Vector2(textSize.X / 2, 0);
			}
			else if (Alignment.ToLower().Trim() == "middle")
			{
				Align = new Microsoft.Xna.Framework.Vector2(textSize.X / 2, textSize.Y / 2);
			}
			else if (Alignment.ToLower().Trim() == "left")
			{
				Align = Microsoft.Xna.Framework.Vector2.Zero;
			}
			else if (Alignment.ToLower().Trim() == "right")
			{
				Align = new Microsoft.Xna.Framework.Vector2(textSize.X, 0);
			}

			if (Shadow)
			{
				// The shadow is drawn first so that the main text lands on top of it.
				spriteBatch.DrawString(MyFont, txt, ShadowPosition, ShadowColor, Rotation, Align, Scale, spriteEffect, 0);
			}

			spriteBatch.DrawString(MyFont, txt, Position, FontColor, Rotation, Align, Scale, spriteEffect, 0);
		}
		#endregion

		#region Method: GoogleSearchImages
		public static List<string> GoogleSearchImages(string Text, int MaxResults, string ImageSize, string AspectRatio, string Type, string ProxyName, int ProxyPort)
		{
			List<string> Result	= new List<string>();

			//Ustawia Server Proxy.
			if (ProxyName != string.Empty && ProxyPort != 0)
			{
				// The proxy is installed as the process-wide default, so it also applies to every
				// later WebRequest in the program until this method runs again.
				WebProxy myProxy			= new WebProxy(ProxyName, ProxyPort);

				myProxy.UseDefaultCredentials	= true;
				myProxy.Credentials				= CredentialCache.DefaultCredentials;
				WebRequest.DefaultWebProxy		= myProxy;
			}
			else
			{
				WebRequest.DefaultWebProxy		= null;
			}

			try
			{
				//Formats value
				Text = Text.ToLower();
				// Punctuation becomes spaces and a few accented vowels and ç are reduced to plain
				// letters before the text is escaped into the query string.
				Text = Text.Replace("'"," ");
				Text = Text.Replace("@"," ");
				Text = Text.Replace("-"," ");
				Text = Text.Replace("_"," ");
				Text = Text.Replace("."," ");
				Text = Text.Replace(","," ");
				Text = Text.Replace("à","a");
				Text = Text.Replace("á","a");
				Text = Text.Replace("è","e");
				Text = Text.Replace("é","e");
				Text = Text.Replace("ì","i");
				Text = Text.Replace("í","i");
				Text = Text.Replace("ò","o");
				Text = Text.Replace("ó","o");
				Text = Text.Replace("ù","u");
				Text = Text.Replace("ç","c");
				
				//search value
				string strURL = "http://www.google.com/images?q=" + Uri.EscapeDataString(Text);

				//get from image size
				if (!ImageSize.Equals(string.Empty))
				{
					// Size and aspect filters share one tbs parameter separated by a comma, e.g.
					// ImageSize "l" with AspectRatio "w" gives "&tbs=isz:l,iar:w".
					strURL = strURL + "&tbs=isz:" + ImageSize;
				}

				//get from aspect ratio
				if (!AspectRatio.Equals(string.Empty))
				{
					if (!ImageSize.Equals(string.Empty))
					{
						strURL = strURL + ",iar:" + AspectRatio;
					}
					else
					{
						strURL = strURL + "&tbs=iar:" + AspectRatio;
					}
				}

				//create the connection 
				HttpWebRequest webRequest	= (HttpWebRequest)WebRequest.Create(strURL);
				webRequest.Method			= "GET";

				HttpWebResponse webResponse	= (HttpWebResponse)webRequest.GetResponse();

				StreamReader resultData = new StreamReader(webResponse.GetResponseStream());

				string Page	= string.Empty;
				
				try
				{
					Page	= resultData.ReadToEnd();
				}
				finally
				{
					// Reader and response are closed even when reading fails, and the exception
					// then reaches the outer catch.
					resultData.Close();
					webResponse.Close();
				}
				 
				// Type chooses the output: "a" returns the raw page as a single item, "i" returns
				// full image URLs, "t" returns thumbnail URLs and "s" returns "widthxheight"
				// strings. Any other value returns an empty list.
				if (Type.ToLower() == "a")
				{
					Result.Add(Page);
				}
				else if (Type.ToLower() == "i")
				{
					Result = ExtractImgURLs(Page, MaxResults);
				}
				else if (Type.ToLower() == "t")
				{
					Result = ExtractImgThumbURLs(Page, MaxResults);
				}
				else if (Type.ToLower() == "s")
				{
					Result = ExtractImgSizes(Page, MaxResults);
				}
			}
			catch (Exception e)
			{
				// Errors are reported in a message box instead of being thrown, so the caller
				// receives an empty list on failure.
				MessageBox.Show("GoogleSearchImages: " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return Result;
		}
		#endregion

		#region Method: ExtractURLs
		/// <summary>
		/// Extracts all the URLs in the given string
		/// </summary>
		/// <param name="str">The string to get URLs from</param>
		/// <returns>A List(of string) of URLs</returns>
		public static List<string> ExtractURLs(string str, int MaxResults)
		{
			// Lazy quantifiers make each match stop at the first closing quote and the first
			// "</a>", so adjacent links are captured separately.
			string matchPattern = @"<a.*?href=[""'](?<url>.*?)[""'].*?>(?<name>.*?)</a>";
			
			MatchCollection matches	= Regex.Matches(str, matchPattern, RegexOptions.IgnoreCase);
			List<string>resultURLs	= new List<string>();

			foreach (Match match in matches)
			{
				resultURLs.Add(match.Groups["url"].Value);

				// A MaxResults of 0 means no limit. The same rule applies in every Extract*
				// method.
				if (MaxResults != 0)
				{
					if (resultURLs.Count >= MaxResults)
					{
						break;
					}
				}
			}
			
			return resultURLs;
		}
		#endregion

		#region Method: ExtractImgURLs
		/// <summary>
		/// Extracts the full image URLs in the given string
		/// </summary>
		/// <param name="str">The string to get URLs from</param>
		/// <returns>A List(of string) of URLs</returns>
		public static List<string> ExtractImgURLs(string str, int MaxResults)
		{
			// The url group takes the text from imgurl= up to the next '&' in the link, without
			// URL-decoding it.
			string matchPattern = @"<a.*?href=[""'].*?[?&]imgurl=(?<url>.*?)&.*?[""'].*?>(?<name>.*?)</a>";
			
			MatchCollection matches	= Regex.Matches(str, matchPattern, RegexOptions.IgnoreCase);
			List<string>resultURLs	= new List<string>();

			foreach (Match match in matches)
			{
				// Only absolute http or https values are kept, and relative or other links are
				// skipped before counting toward MaxResults.
				if (match.Groups["url"].Value.StartsWith("http://") || match.Groups["url"].Value.StartsWith("https://"))
				{
					resultURLs.Add(match.Groups["url"].Value);

					if (MaxResults != 0)
					{
						if (resultURLs.Count >= MaxResults)
						{
							break;
						}
					}
				}
			}
			
			return resultURLs;
		}
		#endregion

		#region Method: ExtractImgSizes
		/// <summary>
		/// Extracts the image sizes (width x height) in the given string
		/// </summary>
		/// <param name="str">The string to get sizes from</param>
		/// <returns>A List(of string) of sizes</returns>
		public static List<string> ExtractImgSizes(string str, int MaxResults)
		{
			// The pattern needs h= to come before w= inside the link, and links in the other order
			// do not match.
			string matchPattern = @"<a.*?href=[""'].*?[?&]imgurl=(?<url>.*?)&.*?h=(?<h>.*?)&.*?w=(?<w>.*?)&.*?[""'].*?>.*?</a>";
			
			MatchCollection matches	= Regex.Matches(str, matchPattern, RegexOptions.IgnoreCase);
			List<string>resultSizes	= new List<string>();

			foreach (Match match in matches)
			{
				if (match.Groups["url"].Value.StartsWith("http://") || match.Groups["url"].Value.StartsWith("https://"))
				{
					// Width comes first in the output even though height is captured first, e.g.
					// h=300 and w=400 give "400x300".
					resultSizes.Add(match.Groups["w"].Value + "x" + match.Groups["h"].Value);

					if (MaxResults != 0)
					{
						if (resultSizes.Count >= MaxResults)
						{
							break;
						}
					}
				}
			}
			
			return resultSizes;
		}
		#endregion

		#region Method: ExtractImgThumbURLs
		/// <summary>
		/// Extracts the thumbnail image URLs in the given string
		/// </summary>
		/// <param name="str">The string to get URLs from</param>
		/// <returns>A List(of string) of URLs</returns>
		public static List<string> ExtractImgThumbURLs(string str, int MaxResults)
		{
			// Matches an img tag's src up to the next "</a>", so images outside a link, or on the
			// last link, may not be found.
			string matchPattern = @"<img.*?src=[""'](?<url>.*?)[""'].*?>(?<name>.*?)</a>";
			
			MatchCollection matches	= Regex.Matches(str, matchPattern, RegexOptions.IgnoreCase);
			List<string> resultURLs	= new List<string>();

			foreach (Match match in matches)
			{
				if (match.Groups["url"].Value.StartsWith("http://") || match.Groups["url"].Value.StartsWith("https://"))
				{
					resultURLs.Add(match.Groups["url"].Value);

					if (MaxResults != 0)
					{
						if (resultURLs.Count >= MaxResults)
						{
							break;
						}
					}
				}
			}
			
			return resultURLs;
		}
		#endregion
	}
	#endregion
}
