/*
 * Value type pairing a movie file name with its width and height.
 */
namespace Briletro
{
	public struct MovieAssetData
	{
		public MovieAssetData (string filename, int width, int height)
		{
			this.filename = filename;
			this.width = width;
			this.height = height;
		}

		public string filename;
		public int width;
		public int height;
	}
}
