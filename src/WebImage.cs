/*
 * Holds the URL, title and pixel size of one web image search result, along with its thumbnail's
 * identifier, URL and size.
 */
namespace MoviesCollection2
{
    public class WebImage
    {
        public string Title { get; set; }
        public string Url { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public string ThumbId { get; set; }
        public string ThumbUrl { get; set; }
        public int ThumbWidth { get; set; }
        public int ThumbHeight { get; set; }
    }
}
