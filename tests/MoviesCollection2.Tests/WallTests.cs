/*
 * Exercises the cover wall through the game's own drawing and input handlers. Tests lay out movies
 * and pictures, run Harness.Play steps that hover, click, scroll or press keys, and read private
 * fields with Harness.Get and pixels from the window's BackBuffer. Settings.Default values such as
 * ViewRows, ShowFanart and Player are set before the game is built or between steps. A shell
 * script from Script is set as the player or put on PATH as xdg-open, and the test waits for the
 * file it writes with the argument it was given.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MoviesCollection2.Properties;
using Xunit;

namespace MoviesCollection2.Tests
{
	/// <summary>
	/// The wall: covers and hover, scrolling, the top bar's filters, and a click on a cover or its
	/// buttons.
	/// </summary>
	public class WallTests
	{
		/// <summary>
		/// Reads one pixel of the last drawn frame, which is why the window is cast to GameForm.
		/// </summary>
		private static Color Pixel(Start game, Point p)
		{
			return ((Microsoft.Xna.Framework.GameForm)Harness.Window(game)).BackBuffer.GetPixel(p.X, p.Y);
		}

		[Fact]
		public void WallDrawsCoversInRowsAndZoomsTheHoveredOneOverItsFanart()
		{
			Harness.NewMovies("Alien", "Brazil", "Casablanca", "old Dune");
			Harness.Picture(Path.Combine(Settings.Default.CoversPath, "Alien.png"), 10, 14, Color.Red);
			Harness.Picture(Path.Combine(Settings.Default.FanartsPath, "Brazil.png"), 16, 9, Color.Blue);
			Start game = Harness.NewGame();
			Color cover = Color.Empty, fanart = Color.Empty;
			// The cover pixel is taken at the centre of box 0 while it is hovered. Hovering box 1
			// repeats until FanartID becomes 1, and only then is the fanart pixel at 620,60 taken.
			Harness.Play(game,
				() => Harness.Shown(game, 4),
				Harness.Hover(game, 0),
				() => { cover = Pixel(game, Harness.Center(Harness.Box(game, 0))); return true; },
				Harness.Hover(game, 1),
				() => { Harness.Hover(game, 1)(); return game.FanartID == 1; },
				() => { fanart = Pixel(game, new Point(620, 60)); return true; });
			Assert.True(cover.R > 200 && cover.G < 60, "the cover is drawn: " + cover);
			Assert.True(fanart.B > 200 && fanart.R < 60, "the fanart is drawn: " + fanart);
			// Alien and Brazil share a row and Casablanca starts the next one under Alien, so the
			// default layout puts two covers in a row.
			Assert.Equal(game.CollMovies[0].Position.X, game.CollMovies[2].Position.X);
			Assert.True(game.CollMovies[2].Position.Y > game.CollMovies[0].Position.Y);
			Assert.Equal(game.CollMovies[0].Position.Y, game.CollMovies[1].Position.Y);
			Assert.True(game.CollMovies[0].NewMovie);
			// The 'old ' title is the one the test expects not to be marked new.
			Assert.False(game.CollMovies[3].NewMovie);
		}

		[Fact]
		public void FanartShowsAgainAfterShowFanartsIsTurnedOffAndOn()
		{
			Harness.NewMovies("Alien", "Brazil");
			Harness.Picture(Path.Combine(Settings.Default.FanartsPath, "Alien.png"), 16, 9, Color.Blue);
			Start game = Harness.NewGame();
			// Turning ShowFanart off must clear FanartID to -1 on the next hover, and turning it
			// back on must bring back both the ID and the blue fanart on screen.
			Harness.Play(game,
				() => Harness.Shown(game, 2),
				() => { Harness.Hover(game, 0)(); return game.FanartID == 0; },
				() => { Settings.Default.ShowFanart = false; Harness.Hover(game, 0)(); return game.FanartID == -1; },
				() => { Settings.Default.ShowFanart = true; Harness.Hover(game, 0)(); return game.FanartID == 0; },
				() => { Color fanart = Pixel(game, new Point(620, 60)); return fanart.B > 200 && fanart.R < 60; });
		}

		[Fact]
		public void WallOfFullRowsFewerThanViewRowsEndsAtItsLastRow()
		{
			Harness.NewMovies("Alien", "Brazil", "Casablanca", "Dune");
			// Four movies in rows of two fill two rows, fewer than the three view rows;
			// MaxMoviesPos must end at the last cover's bottom and not at a third row.
			Settings.Default.ViewRows = 3;
			Start game = Harness.NewGame();
			Harness.Play(game, () => Harness.Shown(game, 4));
			Assert.Equal(game.CollMovies[3].Position.Bottom, Harness.Get<Point>(game, "MaxMoviesPos").Y);
		}

		[Fact]
		public void DrawOutlivesAReloadThatEmptiesTheListUnderAHoveredCover()
		{
			Harness.NewMovies("Alien");
			Start game = Harness.NewGame();
			// Passes if Draw runs without throwing after the list has been emptied under the
			// hovered cover.
			Harness.Play(game,
				() => Harness.Shown(game, 1),
				Harness.Hover(game, 0),
				// As the scan's thread does, between the hover test and the draw of a tick.
				() => { game.CollMovies.Clear(); Harness.Call(game, "Draw", new Microsoft.Xna.Framework.GameTime(TimeSpan.Zero)); return true; });
		}

		[Fact]
		public void WallScrollsByWheelKeysDragScrollBarAndLetterBar()
		{
			// Twelve titles with ViewRows 1 make a row wide enough to scroll sideways, so
			// CoversPos.X is the scroll position.
			Harness.NewMovies("Alpha", "Bravo", "Charlie", "Delta", "Echo", "Foxtrot", "Golf", "Hotel", "India", "Juliet", "Kilo", "Lima");
			Settings.Default.ViewRows = 1;
			Start game = Harness.NewGame();
			Func<int> x = () => Harness.Get<Point>(game, "CoversPos").X;
			int start = 0, wheel = 0, key = 0, drag = 0, bar = 0;
			// Each scroll's result is read only once LastStepX is back to 0.
			Func<bool> still = () => Harness.Get<int>(game, "LastStepX") == 0;
			// Each way of scrolling is checked against the start: the wheel, the Right key, a
			// 10-pixel drag to the left and a 20-pixel drag of the scroll bar must all lower X. Up
			// after each one must bring X back to the start. Clicking the fourth letter must leave
			// X = -Delta.X + CoverSpace.Width / 2.
			Harness.Play(game,
				() => Harness.Shown(game, 12) && (start = x()) > 0,
				() => { Harness.Mouse(game, "OnMouseWheel", 300, 200, -120); return true; },
				() => still() && (wheel = x()) < start,
				() => { Harness.Key(game, "OnKeyDown", Keys.Up); return x() == start; },
				() => { Harness.Key(game, "OnKeyUp", Keys.Up); Harness.Key(game, "OnKeyDown", Keys.Right); return true; },
				() => { Harness.Key(game, "OnKeyUp", Keys.Right); return still() && (key = x()) < start; },
				() => { Harness.Key(game, "OnKeyDown", Keys.Up); return x() == start; },
				() => { Harness.Key(game, "OnKeyUp", Keys.Up); Harness.Mouse(game, "OnMouseMove", 300, 200); Harness.Mouse(game, "OnMouseDown", 300, 200); return true; },
				() => { Harness.Mouse(game, "OnMouseMove", 290, 200); return x() < start; },
				() => { Harness.Mouse(game, "OnMouseUp", 290, 200); return still() && (drag = x()) < start; },
				() => { Harness.Key(game, "OnKeyDown", Keys.Up); return x() == start; },
				() => { Harness.Key(game, "OnKeyUp", Keys.Up); Point p = Harness.Center(Harness.Get<Rectangle>(game, "RectBar")); Harness.Mouse(game, "OnMouseMove", p.X, p.Y); Harness.Mouse(game, "OnMouseDown", p.X, p.Y); return true; },
				() => { Point p = Harness.Center(Harness.Get<Rectangle>(game, "RectBar")); Harness.Mouse(game, "OnMouseMove", p.X + 20, p.Y); return Harness.Get<bool>(game, "MouseOnBar") && x() < start; },
				() => { Harness.Mouse(game, "OnMouseUp", 0, 0); bar = x(); return true; },
				Harness.Click(game, () => Harness.Center(Harness.Get<System.Collections.Generic.List<Rectangle>>(game, "BottomBarLettersRect")[3]), () => Harness.Get<int>(game, "BottomBarOp") > 0),
				() => x() == -game.CollMovies[3].Position.X + Harness.Get<Size>(game, "CoverSpace").Width / 2);
			Assert.True(wheel < start && key < start && drag < start && bar < start);
			// Alpha, Bravo, Charlie and Delta put D fourth in the letter bar.
			Assert.Equal("D", Harness.Get<System.Collections.Specialized.StringCollection>(game, "BottomBarLetters")[3]);
		}

		[Fact]
		public void TopBarFiltersNewWithoutCoversWithoutFanartsLastAndSearchAndShowAllClearsThem()
		{
			// Zorro alone has a cover and Alien alone has a fanart, and old Casablanca is the one
			// the test expects New to drop.
			Harness.NewMovies("Zorro", "Alien", "old Casablanca");
			Harness.Picture(Path.Combine(Settings.Default.CoversPath, "Zorro.png"), 10, 14, Color.Red);
			Harness.Picture(Path.Combine(Settings.Default.FanartsPath, "Alien.png"), 16, 9, Color.Blue);
			Start game = Harness.NewGame();
			// Builds a step that waits for the search InputBox, types the text and presses OK.
			Func<string, Func<bool>> search = text => () =>
			{
				InputBox box = Harness.Dialog<InputBox>();
				if (box == null) { return false; }
				box.txtInputBox.Text = text;
				box.btnOk.PerformClick();
				return true;
			};
			Func<int, string> title = i => game.CollMovies[i].Title;
			// New keeps Alien and Zorro, No Covers drops Zorro, No Fanarts drops Alien, and Last
			// 10 keeps all three. Where old Casablanca sits after each Show All is part of the
			// expected order. A search for ZOR finds Zorro regardless of case, and an empty search
			// shows all three again.
			Harness.Play(game,
				() => Harness.Shown(game, 3),
				Harness.ClickTopBar(game, "TopBarNew"),
				() => Harness.Shown(game, 2) && title(1) == "Zorro",
				Harness.ClickTopBar(game, "TopBarShowAll"),
				() => Harness.Shown(game, 3) && title(2) == "old Casablanca",
				Harness.ClickTopBar(game, "TopBarNoCovers"),
				() => Harness.Shown(game, 2) && title(1) == "old Casablanca",
				Harness.ClickTopBar(game, "TopBarShowAll"),
				() => Harness.Shown(game, 3) && title(1) == "old Casablanca",
				Harness.ClickTopBar(game, "TopBarNoFanarts"),
				() => Harness.Shown(game, 2) && title(0) == "old Casablanca",
				Harness.ClickTopBar(game, "TopBarShowAll"),
				() => Harness.Shown(game, 3) && title(2) == "old Casablanca",
				Harness.ClickTopBar(game, "TopBarShowAll"),
				() => Harness.Shown(game, 3) && title(1) == "old Casablanca",
				Harness.ClickTopBar(game, "TopBarLast10"),
				() => Harness.Shown(game, 3) && title(2) == "old Casablanca",
				Harness.ClickTopBar(game, "TopBarSearch"),
				search("ZOR"),
				() => Harness.Shown(game, 1) && title(0) == "Zorro",
				Harness.ClickTopBar(game, "TopBarSearch"),
				search(string.Empty),
				() => Harness.Shown(game, 3));
		}

		/// <summary>
		/// An executable script that writes its first argument into path.out, whole when it appears.
		/// </summary>
		private static void Script(string path)
		{
			// The script writes to a .tmp file and then renames it, so the .out file never appears
			// half written while a test polls for it.
			File.WriteAllText(path, "#!/bin/sh\necho \"$1\" > \"$0.tmp\" && mv \"$0.tmp\" \"$0.out\"\n");
			Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
		}

		[Fact]
		public void ClickOnCoverStartsThePlayerWithTheFile()
		{
			string movies = Harness.NewMovies("Alien");
			// The player is the script itself, so clicking a cover should run it with the movie's
			// full path as its first argument.
			Settings.Default.Player = Path.Combine(movies, "player");
			Script(Settings.Default.Player);
			Start game = Harness.NewGame();
			Harness.Play(game,
				() => Harness.Shown(game, 1),
				Harness.Click(game, () => Harness.Center(Harness.Box(game, 0)), Harness.Hover(game, 0)),
				() => File.Exists(Settings.Default.Player + ".out"));
			Assert.Equal(Path.Combine(movies, "Alien.avi"), File.ReadAllText(Settings.Default.Player + ".out").Trim());
		}

		[Fact]
		public void TrailerButtonOpensTheTrailerSearchForTheTitle()
		{
			// The default address goes through the shell: xdg-open, first on PATH, records it.
			string movies = Harness.NewMovies("Alien");
			// xdg-open is written into the movies folder, which goes first on PATH; PATH is
			// restored in finally.
			Script(Path.Combine(movies, "xdg-open"));
			string path = Environment.GetEnvironmentVariable("PATH");
			Environment.SetEnvironmentVariable("PATH", movies + ":" + path);
			Start game = Harness.NewGame();
			Func<Point> button = () =>
			{
				Rectangle box = Harness.Box(game, 0);
				// The trailer button lies near the bottom left of the box: 2% of the width in,
				// plus an eighth. For a 200x300 box that is 29 pixels from the left and 15 above
				// the bottom.
				return new Point(box.Left + box.Width * 2 / 100 + box.Width / 8, box.Bottom - box.Height / 20);
			};
			try
			{
				// The click waits until box 0 is zoomed, since the button position is taken from
				// the zoomed box.
				Harness.Play(game,
					() => Harness.Shown(game, 1),
					Harness.Hover(game, 0),
					Harness.Click(game, button, () => Harness.Zoomed(game, 0)),
					() => File.Exists(Path.Combine(movies, "xdg-open.out")));
			}
			finally { Environment.SetEnvironmentVariable("PATH", path); }
			// The address carries the title in single quotes after search_query.
			Assert.Equal("http://www.youtube.com/results?search_query='Alien'", File.ReadAllText(Path.Combine(movies, "xdg-open.out")).Trim());
		}

		[Fact]
		public void InfoButtonOpensInfoMovieForTheHoveredMovie()
		{
			Harness.NewMovies("Alien", "Brazil");
			Harness.Picture(Path.Combine(Settings.Default.CoversPath, "Brazil.png"), 10, 14, Color.Red);
			Start game = Harness.NewGame();
			Func<Point> button = () =>
			{
				Rectangle box = Harness.Box(game, 1);
				// The info button mirrors the trailer button at the bottom right.
				return new Point(box.Right - box.Width * 2 / 100 - box.Width / 8, box.Bottom - box.Height / 20);
			};
			string shown = null;
			bool cover = false, fanart = true;
			Harness.Play(game,
				() => Harness.Shown(game, 2),
				Harness.Hover(game, 1),
				Harness.Click(game, button, () => Harness.Zoomed(game, 1)),
				() =>
				{
					InfoMovie info = Harness.Dialog<InfoMovie>();
					if (info == null) { return false; }
					// Brazil has no subtitle file, so the label reads No; it has a cover but no
					// fanart.
					shown = info.lblTitle.Text + " " + info.lblSubtitles.Text;
					cover = info.pbCover.Image != null;
					fanart = info.pbFanart.Image != null;
					// A picture left from an earlier search: a cancelled search doesn't take it.
					File.WriteAllText(Path.Combine(Settings.Default.FanartsPath, "Brazil.jpg"), "earlier");
					// BeginInvoke queues the click on the dialog's thread and returns at once, so
					// this step can end and later steps can cancel the SearchImages dialog it
					// opens.
					info.btnSearchFanart.BeginInvoke(new MethodInvoker(info.btnSearchFanart.PerformClick));
					return true;
				},
				Harness.Press(() => Harness.Dialog<SearchImages>() == null ? null : Harness.Dialog<SearchImages>().btnCancel),
				() => Harness.Dialog<SearchImages>() == null,
				Harness.Press(() => Harness.Dialog<InfoMovie>().btnClose),
				() => Harness.Dialog<InfoMovie>() == null);
			Assert.Equal("Brazil No", shown);
			Assert.True(cover);
			Assert.False(fanart);
			// After the cancel, FanartFileName stays empty even though Brazil.jpg now sits in the
			// fanarts folder.
			Assert.Equal(string.Empty, game.CollAllMoviesFound.Rows.Find(Path.Combine(Settings.Default.MoviesPath, "Brazil.avi"))["FanartFileName"]);
		}
	}
}
