/*
 * Indexes an accessory's resources; Max (5) counts the kinds before it.
 */
using Briletro;

namespace Briletro
{
	public enum AccessoryResIndex
	{
		Mesh,
		Tex,
		UtilTex,
		PhysicsBone,
		Motion,
		Max
	}
}
