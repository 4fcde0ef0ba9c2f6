using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MoviesCollection2.Properties;
using Xunit;

namespace MoviesCollection2.Tests
{
	/// <summary>
	/// The wall, as Program.Main starts it.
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
			Assert.Equal(200, Harness.Get<byte>(game, "AlphaLogo"));
			Assert.Contains(" - Version ", title);
		}
	}
}
