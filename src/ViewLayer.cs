// Stands in for the missing ViewLayer: engine layer numbers the views draw on (Default is the engine's layer 0; Hero is the characters' layer 14 that CharacterLoaderUtil puts models on).
namespace Briletro
{
	public static class ViewLayer
	{
		public const int Default = 0;
		public const int Hero = 14;
	}
}
