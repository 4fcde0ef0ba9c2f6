// Stand-in for the image search server that the program asks (http://www.google.com/images), which
// can't be reached from here. It is an HTTP proxy on 127.0.0.1: the program's ProxyName and
// ProxyPort settings send every request to it, whatever the host. It searches the pictures of one
// folder by file name and serves them and their thumbnails.
// Usage: mono ImageSearch.exe PORT FOLDER
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace ImageSearch
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
			listener.Start();
			Console.WriteLine("Image search stand-in on 127.0.0.1:" + args[0] + " for " + args[1]);
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				ThreadPool.QueueUserWorkItem(delegate { Serve(client, args[0], Path.GetFullPath(args[1])); });
			}
		}

		/// <summary>
		/// Answers one request: GET of an absolute URI (as to a proxy) or of a path.
		/// </summary>
		private static void Serve(TcpClient client, string port, string folder)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				try
				{
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
					while (!string.IsNullOrEmpty(reader.ReadLine())) { }
					Uri uri = new Uri(new Uri("http://127.0.0.1:" + port + "/"), request.Length > 1 ? request[1] : "/");
					string self = "http://127.0.0.1:" + port;
					string name = HttpUtility.UrlDecode(uri.AbsolutePath.Substring(uri.AbsolutePath.IndexOf('/', 1) + 1));
					string file = Path.Combine(folder, Path.GetFileName(name));
					if (uri.AbsolutePath == "/images")
					{
						Answer(stream, "200 OK", "text/html", Encoding.UTF8.GetBytes(Page(folder, self, HttpUtility.ParseQueryString(uri.Query))));
					}
					else if (uri.AbsolutePath.StartsWith("/full/") && File.Exists(file))
					{
						Answer(stream, "200 OK", "image/" + Path.GetExtension(file).Substring(1), File.ReadAllBytes(file));
					}
					else if (uri.AbsolutePath.StartsWith("/thumb/") && File.Exists(file))
					{
						Answer(stream, "200 OK", "image/png", Thumbnail(file));
					}
					else
					{
						Answer(stream, "404 Not Found", "text/plain", Encoding.ASCII.GetBytes("Not found"));
					}
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine(ex.Message);
				}
			}
		}

		private static void Answer(Stream stream, string status, string type, byte[] body)
		{
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			stream.Write(body, 0, body.Length);
		}

		/// <summary>
		/// The results page: the pictures whose file name holds every word of q, kept by the size
		/// (isz) and aspect (iar) of tbs, one line a result.
		/// </summary>
		public static string Page(string folder, string self, System.Collections.Specialized.NameValueCollection query)
		{
			string[] words = (query["q"] ?? string.Empty).Replace("\"", " ").ToLowerInvariant().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			Dictionary<string, string> tbs = (query["tbs"] ?? string.Empty).Split(',').Where(p => p.Contains(":")).ToDictionary(p => p.Split(':')[0], p => p.Split(':')[1]);
			StringBuilder page = new StringBuilder("<html><body>\n");
			foreach (string file in Directory.GetFiles(folder).Where(f => f.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".png", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f))
			{
				string name = Path.GetFileName(file);
				if (!words.All(w => name.ToLowerInvariant().Contains(w))) { continue; }
				Size size;
				using (FileStream stream = File.OpenRead(file))
				using (Image image = Image.FromStream(stream))
				{
					size = image.Size;
				}
				if (tbs.ContainsKey("isz") && !Fits(tbs["isz"], size)) { continue; }
				if (tbs.ContainsKey("iar") && !Fits(tbs["iar"], size)) { continue; }
				string encoded = Uri.EscapeDataString(name);
				page.Append("<a href=\"/imgres?imgurl=" + self + "/full/" + encoded + "&amp;imgrefurl=" + self + "/&amp;h=" + size.Height + "&amp;w=" + size.Width + "&amp;sz=1\"><img src=\"" + self + "/thumb/" + encoded + "\"></a>\n");
			}
			return page.Append("</body></html>\n").ToString();
		}

		/// <summary>
		/// Size codes i, m, l and aspect codes t, w, s, xw.
		/// </summary>
		public static bool Fits(string code, Size size)
		{
			int longer = Math.Max(size.Width, size.Height);
			switch (code)
			{
				case "i": return longer <= 128;
				case "m": return longer > 128 && longer < 800;
				case "l": return longer >= 800;
				case "t": return size.Height > size.Width;
				case "w": return size.Width > size.Height;
				case "s": return Math.Abs(size.Width - size.Height) <= longer / 10;
				case "xw": return size.Width >= size.Height * 2;
				default: return true;
			}
		}

		private static byte[] Thumbnail(string file)
		{
			using (FileStream stream = File.OpenRead(file))
			using (Image image = Image.FromStream(stream))
			{
				double scale = Math.Min(1.0, 128.0 / Math.Max(image.Width, image.Height));
				using (Bitmap thumb = new Bitmap(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale))))
				using (MemoryStream png = new MemoryStream())
				{
					using (Graphics g = Graphics.FromImage(thumb))
					{
						g.InterpolationMode = InterpolationMode.HighQualityBicubic;
						g.DrawImage(image, 0, 0, thumb.Width, thumb.Height);
					}
					thumb.Save(png, ImageFormat.Png);
					return png.ToArray();
				}
			}
		}
	}
}
