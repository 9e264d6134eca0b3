/*
 * Holds one login bonus card's image file name, image rectangle, screen offsets and card settings,
 * as filled by MasterLoginBonusCardData.
 */
namespace Briletro
{
	public class LoginBonusCardData : IdData
	{
		public string FileName;
		/// <summary>
		/// These five initial values remain after a version 1 load, which never reads them; a
		/// version 2 load overwrites all five.
		/// </summary>
		public int columns = 5;
		public int max = 10;
		public int nextCard = 1;
		public int prevCard = 1;
		public int yobi = 1;
		public int image_baseX;
		public int image_baseY;
		public int iamge_Width;
		public int image_Height;
		public int screen_baseX;
		public int screen_baseY;
		public int screen_moveX;
		public int screen_moveY;

		public LoginBonusCardData()
		{
		}

		/// <summary>
		/// Sets only the id, file name and image rectangle; the screen fields stay 0 and the card
		/// settings keep their initial values.
		/// </summary>
		public LoginBonusCardData(int _id, string _res, int _x, int _y, int _width, int _height)
		{
			this.id = _id;
			this.FileName = _res;
			this.image_baseX = _x;
			this.image_baseY = _y;
			this.iamge_Width = _width;
			this.image_Height = _height;
		}
	}
}
