using System;

using Microsoft.Xna.Framework.Graphics;

namespace MoviesCollection2
{
	/// <summary>
	/// One movie of the wall: a row of the movie table, with its layout slot, zoom and loaded
	/// pictures. A class, so that the wall changes the movies in place.
	/// </summary>
	public class Movie
	{
		public String FileName;
		public String Title;
		public DateTime DateAdded;
		public bool NewMovie;
		public bool Subtitles;
		public String CoverFileName;
		public String FanartFileName;
		public Int64 FileSize;
		public String Duration;
		public String VideoCodec;
		public String AudioCodec;
		public int Zoom;
		public System.Drawing.Rectangle Position;
		public Texture2D Cover;
		public Texture2D Fanart;
	}
}
