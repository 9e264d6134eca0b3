/*
 * Materials grouped by element in triples of small, medium and large starting at 1, with Rainbow
 * at 16; for example FireSmall is 4.
 */
namespace Briletro
{
	public enum MaterialCategory
	{
		None = 0,
		WaterSmall,
		WaterMedium,
		WaterLarge,
		FireSmall,
		FireMedium,
		FireLarge,
		WindSmall,
		WindMedium,
		WindLarge,
		EarthSmall,
		EarthMedium,
		EarthLarge,
		UknownSmall,
		UknownMedium,
		UknownLarge,
		Rainbow,
	}
}
