/*
 * Drives the program through Harness from its first frames: each test lays out a movies folder,
 * builds a Start game with Harness.NewGame, and hands Harness.Play a sequence of Func<bool> steps
 * that either act on the game or check it. The asserts then run on values captured during those
 * steps. The tests share Settings.Default, the working folder's Movies.xml and the dialogs that
 * the top bar icons open.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using MoviesCollection2.Properties;
using Xunit;

namespace MoviesCollection2.Tests
{
	/// <summary>
	/// The program as Program.Main starts it: start, scan, reload, video details, fullscreen, the
	/// settings and about icons.
	/// </summary>
	public class StartTests
	{
		[Fact]
		public void StartShowsTheSplashScreenThenTheWall()
		{
			Harness.NewMovies("Alien", "Brazil");
			Settings.Default.ShowSplashScreen = true;
			Start game = Harness.NewGame();
			string title = null;
			Harness.Play(game,
				() => Harness.Get<byte>(game, "AlphaMovies") > 0 && Harness.Window(game).Visible,
				() => Harness.Shown(game, 2),
				() => (title = game.Window.Title) != null);
			// With ShowSplashScreen on, the test expects the logo alpha to be 200 once both covers
			// are shown, and the window title to carry the version.
			Assert.Equal(200, Harness.Get<byte>(game, "AlphaLogo"));
			Assert.Contains(" - Version ", title);
		}

		[Fact]
		public void ScanFindsMoviesSubtitlesCoversAndFanartsAndKeepsMoviesXmlInStep()
		{
			string movies = Harness.NewMovies("Alien", "Brazil");
			// Dune sits one folder down, so finding it shows the scan reaches subfolders;
			// Notes.txt has no movie extension and must stay out.
			string dune = Path.Combine(Directory.CreateDirectory(Path.Combine(movies, "More")).FullName, "Dune.mkv");
			File.WriteAllText(dune, "Dune");
			File.WriteAllText(Path.Combine(movies, "Notes.txt"), "not a movie");
			// The subtitle is named after Brazil, with a language part before .srt; the test
			// expects it to set Brazil's Subtitles column and not Alien's.
			File.WriteAllText(Path.Combine(movies, "Brazil.eng.srt"), "subtitle");
			string cover = Path.Combine(Settings.Default.CoversPath, "Alien.jpg");
			string fanart = Path.Combine(Settings.Default.FanartsPath, "Brazil.png");
			Harness.Picture(cover, 10, 14, System.Drawing.Color.Red);
			Harness.Picture(fanart, 16, 9, System.Drawing.Color.Blue);
			Start game = Harness.NewGame();
			string xml = null;
			// Movies.xml is read while Dune still exists. Dune is then deleted and
			// LoadThreadMovies(1) rescans, so the last step waits for the count to drop from 3 to
			// 2, and the file read afterwards must have lost Dune.
			Harness.Play(game,
				() => Harness.Shown(game, 3),
				() => { xml = File.ReadAllText("Movies.xml"); File.Delete(dune); game.LoadThreadMovies(1); return true; },
				() => Harness.Shown(game, 2));
			Assert.Contains("Dune.mkv", xml);
			Assert.DoesNotContain("Dune.mkv", File.ReadAllText("Movies.xml"));
			// CollAllMoviesFound is looked up with Rows.Find by full path, so its rows are keyed
			// on the file path; covers and fanarts matched by title land in CoverFileName and
			// FanartFileName.
			Assert.Equal(cover, game.CollAllMoviesFound.Rows.Find(Path.Combine(movies, "Alien.avi"))["CoverFileName"]);
			System.Data.DataRow brazil = game.CollAllMoviesFound.Rows.Find(Path.Combine(movies, "Brazil.avi"));
			Assert.Equal(fanart, brazil["FanartFileName"]);
			Assert.True((bool)brazil["Subtitles"]);
			// CollMovies[0] is Alien, which has no subtitle file.
			Assert.False(game.CollMovies[0].Subtitles);
		}

		[Fact]
		public void ReloadIconRescansTheFolder()
		{
			string movies = Harness.NewMovies("Alien");
			Start game = Harness.NewGame();
			// Brazil.avi is written only after the first wall is shown, so only the reload click
			// can bring the count to 2; Brazil is then the second title, after Alien.
			Harness.Play(game,
				() => Harness.Shown(game, 1),
				() => { File.WriteAllText(Path.Combine(movies, "Brazil.avi"), "Brazil"); return true; },
				Harness.ClickTopBar(game, "TopBarReload"),
				() => Harness.Shown(game, 2));
			Assert.Equal("Brazil", game.CollMovies[1].Title);
		}

		[Fact]
		public void HoverStoresDurationAndCodecsFromFfmpeg()
		{
			string movies = Harness.NewMovies();
			// Builds a real clip from a 64x48 test pattern at 5 frames per second and a sine tone,
			// cut by -t 2 and -shortest, so the expected duration is 00:00:02.
			Process.Start("ffmpeg", "-loglevel error -f lavfi -i testsrc=size=64x48:rate=5 -f lavfi -i sine -t 2 -shortest \"" + Path.Combine(movies, "Alien.avi") + "\"").WaitForExit();
			// The program is expected to call ffmpeg.exe from the working folder, so a symlink to
			// /usr/bin/ffmpeg is made under that name; finally removes it even if the run fails.
			Process.Start("ln", "-sf /usr/bin/ffmpeg ffmpeg.exe").WaitForExit();
			try
			{
				Start game = Harness.NewGame();
				// The first hover starts reading the file; the last step hovers again on each try
				// until Duration is no longer empty.
				Harness.Play(game,
					() => Harness.Shown(game, 1),
					Harness.Hover(game, 0),
					() => { Harness.Hover(game, 0)(); return game.CollMovies[0].Duration != string.Empty; });
			}
			finally { File.Delete("ffmpeg.exe"); }
			string xml = File.ReadAllText("Movies.xml");
			Assert.Contains("<Duration>00:00:02</Duration>", xml);
			Assert.Contains("<VideoCodec>MPEG4", xml);
			Assert.DoesNotContain("Not recognized!", xml);
		}

		[Fact]
		public void DoubleClickTogglesFullscreenAndEscapeExits()
		{
			Harness.NewMovies("Alien");
			Start game = Harness.NewGame();
			Form window = Harness.Window(game);
			// Starts as Sizable so the assertion fails if the fullscreen step never ran.
			FormBorderStyle fullscreen = FormBorderStyle.Sizable;
			// Both double-clicks land at 600,150. The border style is read while Fullscreen is
			// true, and the second click must bring back both Fullscreen false and a Sizable
			// border before Escape is sent and the game is expected to exit by itself.
			Harness.Play(game,
				() => Harness.Shown(game, 1),
				Harness.DoubleClick(game, 600, 150),
				() => { fullscreen = window.FormBorderStyle; return Harness.Get<bool>(game, "Fullscreen"); },
				Harness.DoubleClick(game, 600, 150),
				() => !Harness.Get<bool>(game, "Fullscreen") && window.FormBorderStyle == FormBorderStyle.Sizable,
				() => { Harness.Key(game, "OnKeyDown", Keys.Escape); return true; },
				Harness.ExitsItself);
			Assert.Equal(FormBorderStyle.None, fullscreen);
		}

		[Fact]
		public void SettingsIconOpensPreferencesAndANewFolderIsScanned()
		{
			string other = Harness.NewMovies("Brazil", "Casablanca");
			// The folder made last is the one the game scans first, as the wall of one movie
			// shows; other holds two movies and is the target of the change.
			Harness.NewMovies("Alien");
			Start game = Harness.NewGame();
			Harness.Play(game,
				() => Harness.Shown(game, 1),
				Harness.ClickTopBar(game, "TopBarSettings"),
				() =>
				{
					// Returns false while the Preferences dialog isn't open yet, so the step
					// doesn't count as done.
					Preferences preferences = Harness.Dialog<Preferences>();
					if (preferences == null) { return false; }
					preferences.txtMoviesPath.Text = other;
					preferences.btnOk.PerformClick();
					return true;
				},
				() => Harness.Shown(game, 2));
			// The OK click must both save the new path to Settings and lead to a scan that shows
			// its two movies.
			Assert.Equal(other, Settings.Default.MoviesPath);
		}

		[Fact]
		public void AboutIconOpensAbout()
		{
			Harness.NewMovies("Alien");
			Start game = Harness.NewGame();
			string product = null;
			Harness.Play(game,
				() => Harness.Shown(game, 1),
				Harness.ClickTopBar(game, "TopBarAbout"),
				() =>
				{
					About about = Harness.Dialog<About>();
					if (about == null) { return false; }
					product = about.lblProduct.Text;
					about.btnOk.PerformClick();
					return true;
				},
				() => Harness.Dialog<About>() == null);
			Assert.Equal("Movies Collection 2", product);
		}
	}
}
