using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using MoviesCollection2.Properties;
using Xunit;

namespace MoviesCollection2.Tests
{
	/// <summary>
	/// The image search stand-in, started on a free loopback port over a folder of pictures.
	/// </summary>
	public sealed class ImageServer : IDisposable
	{
		private readonly Process process;
		public readonly int Port;

		public ImageServer()
		{
			// The Guid gives each fixture its own picture folder, so runs don't share files.
			string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mc2-pictures-" + Guid.NewGuid().ToString("N"))).FullName;
			// The three sizes let each search filter pick out one picture: 200x400 is tall,
			// 900x400 wide and large, and 100x100 small.
			Harness.Picture(Path.Combine(folder, "Alien cover.png"), 200, 400, Color.Red);
			Harness.Picture(Path.Combine(folder, "Alien fanart.jpg"), 900, 400, Color.Blue);
			Harness.Picture(Path.Combine(folder, "Alien icon.png"), 100, 100, Color.Green);
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			Port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			ProcessStartInfo start = new ProcessStartInfo("mono", "ImageSearch.exe " + Port + " \"" + folder + "\"");
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
			process = Process.Start(start);
			process.StandardOutput.ReadLine();
		}

		/// <summary>
		/// Points the program's proxy settings at the stand-in.
		/// </summary>
		public void Use()
		{
			Settings.Default.ProxyName = "localhost";
			Settings.Default.ProxyPort = Port;
		}

		public void Dispose()
		{
			process.Kill();
			process.Dispose();
		}
	}

	/// <summary>
	/// The image search and its two dialogs, and the settings dialog.
	/// </summary>
	public class DialogTests : IClassFixture<ImageServer>
	{
		private readonly ImageServer server;

		public DialogTests(ImageServer server)
		{
			this.server = server;
		}

		/// <summary>
		/// Keeps the unescaped last path segment of each URL, so a URL ending in
		/// "Alien%20cover.png" gives "Alien cover.png".
		/// </summary>
		private string[] Names(System.Collections.Generic.List<string> urls)
		{
			return urls.Select(u => Uri.UnescapeDataString(u.Substring(u.LastIndexOf('/') + 1))).ToArray();
		}

		[Fact]
		public void GoogleSearchImagesFindsPicturesBySizeAndAspectThroughTheStandIn()
		{
			Func<string, string, string, System.Collections.Generic.List<string>> search = (size, aspect, type) => Utility.GoogleSearchImages("Alien", 0, size, aspect, type, "localhost", server.Port);
			// Empty size and aspect filter nothing, so all three pictures come back in folder
			// order. Type "s" returns sizes as width x height instead of URLs.
			Assert.Equal(new[] { "Alien cover.png", "Alien fanart.jpg", "Alien icon.png" }, Names(search("", "", "i")));
			Assert.Equal(new[] { "Alien fanart.jpg" }, Names(search("l", "w", "i")));
			Assert.Equal(new[] { "Alien cover.png" }, Names(search("", "t", "i")));
			Assert.Equal(new[] { "Alien icon.png" }, Names(search("i", "", "t")));
			Assert.Equal(new[] { "200x400", "900x400", "100x100" }, search("", "", "s").ToArray());
			Assert.Empty(Utility.GoogleSearchImages("Heat", 0, "", "", "i", "localhost", server.Port));
			// The '&' must stay part of the title. A query cut down to "Alien" would match the
			// pictures.
			Assert.Empty(Utility.GoogleSearchImages("Alien & Heat", 0, "", "", "i", "localhost", server.Port));
		}

		[Fact]
		public void ExtractorsKeepHttpResultsUpToMaxResults()
		{
			// The first entry's relative URLs are dropped, as only http and https results are
			// kept. Sizes read h then w but come out as width x height, so h=30&w=20 gives
			// "20x30". A maximum of 0 keeps every result.
			string page = "<a href=\"/imgres?imgurl=/local.jpg&h=1&w=2&\"><img src=\"/local-thumb.jpg\"></a>\\n" +
				"<a href=\"/imgres?imgurl=http://a/1.jpg&h=30&w=20&\"><img src=\"http://a/t1.jpg\"></a>\\n" +
				"<a href=\"/imgres?imgurl=https://a/2.jpg&h=40&w=50&\"><img src=\"https://a/t2.jpg\"></a>\\n";
			Assert.Equal(new[] { "http://a/1.jpg", "https://a/2.jpg" }, Utility.ExtractImgURLs(page, 0).ToArray());
			Assert.Equal(new[] { "http://a/1.jpg" }, Utility.ExtractImgURLs(page, 1).ToArray());
			Assert.Equal(new[] { "20x30", "50x40" }, Utility.ExtractImgSizes(page, 0).ToArray());
			Assert.Equal(new[] { "20x30" }, Utility.ExtractImgSizes(page, 1).ToArray());
			Assert.Equal(new[] { "http://a/t1.jpg", "https://a/t2.jpg" }, Utility.ExtractImgThumbURLs(page, 0).ToArray());
			Assert.Equal(new[] { "http://a/t1.jpg" }, Utility.ExtractImgThumbURLs(page, 1).ToArray());
		}

		[Fact]
		public void SearchImagesShowsThumbnailsAndSavesTheChosenCover()
		{
			Harness.NewMovies("Alien");
			server.Use();
			SearchImages dialog = null;
			string none = null, found = null, item = null;
			Harness.WhileShown(() => { using (dialog = new SearchImages()) { dialog.TypeImage = "Cover"; dialog.Title = "Alien"; dialog.ShowDialog(); } }, () => dialog.Close(),
				() => dialog != null && dialog.Visible,
				() => { dialog.txtSearch.Text = "nothing"; dialog.btnSearch.PerformClick(); none = dialog.lblState.Text; return true; },
				() => { dialog.txtSearch.Text = "alien"; dialog.btnSearch.PerformClick(); found = dialog.lblState.Text; return true; },
				() => { item = dialog.lvImages.Items[0].Text + " " + dialog.ilImages.Images.Count; dialog.lvImages.Items[0].Selected = true; return true; },
				Harness.Press(() => dialog.btnOk),
				Harness.ExitsItself);
			Assert.Equal("No images found!", none);
			// A cover search is expected to find only the tall 200x400 picture.
			Assert.Equal("Images founded: 1", found);
			Assert.Equal("Size 200x400 1", item);
			// The bytes are read first so no open file handle outlives the check, which
			// Image.FromFile would keep.
			using (Image cover = Image.FromStream(new MemoryStream(File.ReadAllBytes(Path.Combine(Settings.Default.CoversPath, "Alien.jpg")))))
			{
				Assert.Equal(new Size(200, 400), cover.Size);
			}
		}

		[Fact]
		public void AutoSetImagesSetsTheMissedCoversAndCountsTheOnesNotFound()
		{
			// Dune already has a cover, so "Set only missed" has to leave it. Heat matches no
			// picture and is expected to be counted as not found.
			Harness.NewMovies("Alien", "Heat", "Dune");
			string dune = Path.Combine(Settings.Default.CoversPath, "Dune.png");
			Harness.Picture(dune, 10, 14, Color.Yellow);
			server.Use();
			Start game = Harness.NewGame();
			Harness.Play(game, () => Harness.Shown(game, 3));
			AutoSetImages dialog = null;
			System.Windows.Forms.Form notSet = null;
			Harness.WhileShown(() => { using (dialog = new AutoSetImages()) { dialog.MainWindow = game; dialog.TypeImage = "Covers"; dialog.ShowDialog(); } }, () => dialog.Close(),
				Harness.Press(() => Harness.Button("Movies Collection 2 - Auto Set Images", "Set only missed")),
				Harness.Press(() => Harness.Button("Request confirm", "Yes")),
				() => (notSet = Harness.Window("Movies Collection 2")) != null,
				Harness.Press(() => Harness.Button("Movies Collection 2", "OK")),
				() => Harness.Window("Movies Collection 2") != notSet,
				Harness.Press(() => Harness.Button("Movies Collection 2", "OK")),
				() => dialog.Size == dialog.MinimumSize);
			Assert.Equal(Path.Combine(Settings.Default.CoversPath, "Alien.jpg"), game.CollAllMoviesFound.Rows.Find(Path.Combine(Settings.Default.MoviesPath, "Alien.avi"))["CoverFileName"]);
			Assert.Equal(string.Empty, game.CollAllMoviesFound.Rows.Find(Path.Combine(Settings.Default.MoviesPath, "Heat.avi"))["CoverFileName"]);
			Assert.Equal(dune, game.CollAllMoviesFound.Rows.Find(Path.Combine(Settings.Default.MoviesPath, "Dune.avi"))["CoverFileName"]);
			Assert.Contains("Alien.jpg", File.ReadAllText("Movies.xml"));
			Assert.True(File.Exists(Path.Combine(Settings.Default.CoversPath, "Alien.jpg")));
			// A fanart that can't be saved is told, and the run stays on its movie.
			Settings.Default.FanartsPath = Path.Combine(Settings.Default.FanartsPath, "missing");
			bool running = false;
			Harness.WhileShown(() => { using (dialog = new AutoSetImages()) { dialog.MainWindow = game; dialog.TypeImage = "Fanarts"; dialog.ShowDialog(); } }, () => dialog.Close(),
				Harness.Press(() => Harness.Button("Movies Collection 2 - Auto Set Images", "Set only missed")),
				Harness.Press(() => Harness.Button("Request confirm", "Yes")),
				Harness.Press(() => Harness.Get<System.Windows.Forms.PictureBox>(dialog, "pbImage").Image == null ? null : Harness.Get<System.Windows.Forms.Button>(dialog, "btnOk")),
				Harness.Press(() => Harness.Button("Movies Collection 2", "OK")),
				() => { running = dialog.Size == dialog.MaximumSize; return Harness.Window("Movies Collection 2") == null; },
				Harness.Press(() => Harness.Button("Movies Collection 2 - Auto Set Images", "Close")),
				Harness.Press(() => Harness.Button("Reqeust confirm", "Yes")),
				Harness.ExitsItself);
			Assert.True(running, "the run stays on the movie");
			Assert.Equal(string.Empty, game.CollAllMoviesFound.Rows.Find(Path.Combine(Settings.Default.MoviesPath, "Alien.avi"))["FanartFileName"]);
		}

		[Fact]
		public void PreferencesSavesOnOkAndAsksForARescanOnlyWhenTheScanChanges()
		{
			Harness.NewMovies("Alien");
			Settings.Default.ShowDebug = false;
			Preferences dialog = null;
			Harness.WhileShown(() => { using (dialog = new Preferences()) { dialog.ShowDialog(); } }, () => dialog.Close(),
				() => { if (dialog == null || !dialog.Visible) { return false; } dialog.chkShowDebug.Checked = true; dialog.nudViewRows.Value = 3; return true; },
				Harness.Press(() => dialog.btnOk),
				Harness.ExitsItself);
			// Debug output and row count don't change the scan, so no rescan is asked for.
			Assert.False(dialog.RefreshMovies);
			Assert.True(Settings.Default.ShowDebug);
			Assert.Equal(3, Settings.Default.ViewRows);
			Harness.WhileShown(() => { using (dialog = new Preferences()) { dialog.ShowDialog(); } }, () => dialog.Close(),
				() => { if (dialog == null || !dialog.Visible) { return false; } dialog.chkShowDebug.Checked = false; dialog.txtImmsExts.Text = "png"; return true; },
				Harness.Press(() => dialog.btnCancel),
				Harness.ExitsItself);
			// Cancel leaves every setting as it was, including the extension list.
			Assert.True(Settings.Default.ShowDebug);
			Assert.Equal("jpg,png", Settings.Default.ImmsExts);
			File.WriteAllText("Wallpaper.jpg", "from an earlier search");
			Harness.WhileShown(() => { using (dialog = new Preferences()) { dialog.ShowDialog(); } }, () => dialog.Close(),
				() => { if (dialog == null || !dialog.Visible) { return false; } dialog.txtImmsExts.Text = "png"; dialog.txtWallpaper.Text = "Other.jpg"; return true; },
				Harness.Press(() => dialog.btnSearchWallpaper),
				Harness.Press(() => Harness.Dialog<SearchImages>() == null ? null : Harness.Dialog<SearchImages>().btnCancel),
				() => Harness.Dialog<SearchImages>() == null,
				Harness.Press(() => dialog.btnOk),
				Harness.ExitsItself);
			File.Delete("Wallpaper.jpg");
			// Changing the image extensions changes the scan, so a rescan is asked for.
			Assert.True(dialog.RefreshMovies);
			Assert.Equal("png", Settings.Default.ImmsExts);
			Assert.Equal("Other.jpg", Settings.Default.Wallpaper);
			Harness.WhileShown(() => { using (dialog = new Preferences()) { dialog.ShowDialog(); } }, () => dialog.Close(),
				() => { if (dialog == null || !dialog.Visible) { return false; } dialog.nudDaysNewMovie.Value = 0; return true; },
				Harness.Press(() => dialog.btnOk),
				Harness.ExitsItself);
			// The days a movie counts as new also take a rescan, even when set to 0.
			Assert.True(dialog.RefreshMovies);
		}
	}
}
