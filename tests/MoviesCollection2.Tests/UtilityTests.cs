/*
 * Checks Utility's static helpers directly, without a game: file listing and lookup by name, byte
 * formatting, image fitting, proxy lookup from http_proxy, and the modal input box. Tests that
 * change the thread culture or the environment restore them in finally, so later tests start from
 * the values they had.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace MoviesCollection2.Tests
{
	/// <summary>
	/// Utility's calls that the jobs rest on.
	/// </summary>
	public class UtilityTests
	{
		[Fact]
		public void LoadCollFilesListsMatchingFilesAndGetPathFileFindsThemByName()
		{
			string movies = Harness.NewMovies("Alien", "Brazil");
			File.WriteAllText(Path.Combine(movies, "Notes.txt"), "x");
			File.WriteAllText(Path.Combine(movies, "Dune.AVI.MKV"), "x");
			File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(movies, "Sub")).FullName, "Heat.mkv"), "x");
			StringCollection files = new StringCollection();
			files.Add("stale");
			// With the fourth argument true the stale entry is dropped. The top folder yields
			// Alien.avi, Brazil.avi and Dune.AVI.MKV, which matches on its last extension, with
			// the list's case and space ignored. Notes.txt and Sub/Heat.mkv stay out, giving 3.
			Utility.LoadCollFiles(movies, ref files, "AVI, mkv", true, false);
			Assert.Equal(3, files.Count);
			// The last argument true adds Sub/Heat.mkv, making 4, and the list is rebuilt rather
			// than appended to.
			Utility.LoadCollFiles(movies, ref files, "avi,mkv", true, true);
			Assert.Equal(4, files.Count);
			// A missing folder adds nothing and raises nothing; with the fourth argument false the
			// earlier 4 entries stay.
			Utility.LoadCollFiles(Path.Combine(movies, "missing"), ref files, "avi", false, true);
			Assert.Equal(4, files.Count);

			// The name is matched against the file name without its extension, ignoring case:
			// ALIEN equals Alien, and Ali matches only with StartsWith. The mode string itself is
			// case-sensitive, so 'equal' finds nothing.
			Assert.Equal(Path.Combine(movies, "Alien.avi"), Utility.GetPathFile(files, movies, "ALIEN", "Equal"));
			Assert.Equal(string.Empty, Utility.GetPathFile(files, movies, "Ali", "Equal"));
			Assert.Equal(Path.Combine(movies, "Alien.avi"), Utility.GetPathFile(files, movies, "Ali", "StartsWith"));
			Assert.Equal(string.Empty, Utility.GetPathFile(files, movies, "Alien", "equal"));
		}

		[Fact]
		public void ConvertBytesUsesTheLargestUnit()
		{
			// ConvertBytes formats with the current culture, so the invariant culture fixes the
			// decimal point the expected strings use.
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			try
			{
				// Below 1024 the value stays in bytes; 1536 / 1024 = 1.5 Kb; 2097152 / 1024² = 2
				// Mb with no decimals; 1342177280 / 1024³ = 1.25 Gb.
				Assert.Equal("1023 bytes", Utility.ConvertBytes(1023));
				Assert.Equal("1.5 Kb", Utility.ConvertBytes(1536));
				Assert.Equal("2 Mb", Utility.ConvertBytes(2 * 1024 * 1024));
				Assert.Equal("1.25 Gb", Utility.ConvertBytes(1342177280L));
			}
			finally { Thread.CurrentThread.CurrentCulture = culture; }
		}

		[Fact]
		public void ZoomImageFitsInsideAndFitImageCoversTheSpace()
		{
			// ZoomImage scales by the smaller ratio and centres: 400x300 into 200x100 takes
			// min(0.5, 0.333), giving 133x100 at x = (200 - 133) / 2 = 33. FitImage takes the
			// larger ratio, 0.5, giving 200x150 at y = (100 - 150) / 2 = -25.
			Assert.Equal(new Rectangle(33, 0, 133, 100), Utility.ZoomImage(new Size(400, 300), new Size(200, 100)));
			Assert.Equal(new Rectangle(0, -25, 200, 150), Utility.FitImage(new Size(400, 300), new Size(200, 100)));
			// For 200x300 into 100x200 the ratios are 0.5 and 0.667. Zoom gives 100x150 at y = 25,
			// and fit gives 133x200 at x = (100 - 133) / 2, truncated to -16.
			Assert.Equal(new Rectangle(0, 25, 100, 150), Utility.ZoomImage(new Size(200, 300), new Size(100, 200)));
			Assert.Equal(new Rectangle(-16, 0, 133, 200), Utility.FitImage(new Size(200, 300), new Size(100, 200)));
		}

		[Fact]
		public void SystemProxyIsReadOrNotSpecified()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			try
			{
				// Host and port are read from http_proxy; when it is unset, the name is 'Not
				// Specified' and the port 0.
				Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:3128");
				Assert.Equal("127.0.0.1", Utility.GetProxyServerName());
				Assert.Equal(3128, Utility.GetProxyServerPort());
				Environment.SetEnvironmentVariable("http_proxy", null);
				Assert.Equal("Not Specified", Utility.GetProxyServerName());
				Assert.Equal(0, Utility.GetProxyServerPort());
			}
			finally { Environment.SetEnvironmentVariable("http_proxy", proxy); }
		}

		[Fact]
		public void InputBoxReturnsTheTextOnOkAndTheDefaultOnCancel()
		{
			string ok = null, cancel = null;
			// The dialog step waits for a box with the right title and label, types into it, and
			// then Ok is pressed; the result is whatever InputBox returned.
			Harness.WhileShown(() => ok = Utility.InputBox("Label", "Title", "default"), () => { },
				() =>
				{
					InputBox box = Harness.Dialog<InputBox>();
					if (box == null || box.Text != "Title" || box.lblLabelText.Text != "Label") { return false; }
					box.txtInputBox.Text = "typed";
					return true;
				},
				Harness.Press(() => Harness.Button("Title", "Ok")));
			// Cancel must return the default even though text was typed.
			Harness.WhileShown(() => cancel = Utility.InputBox("Label", "Title", "default"), () => { },
				() => { InputBox box = Harness.Dialog<InputBox>(); if (box != null) { box.txtInputBox.Text = "typed"; } return box != null; },
				Harness.Press(() => Harness.Button("Title", "Cancel")));
			Assert.Equal("typed", ok);
			Assert.Equal("default", cancel);
		}
	}
}
