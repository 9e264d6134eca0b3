// Materials of images whose alpha comes from a second texture: a copy of the image's (or clip-rect image's) material
// with the alpha texture set; removed with the screen's resources.
using UnityEngine;

namespace Briletro
{
	public static class AlphaSplitMaterial
	{
		public static Material Add(Material baseMaterial, Texture alphaTexture, bool isClipRect)
		{
			var material = new Material(baseMaterial);
			material.name = baseMaterial.name + (isClipRect ? " (clip rect, alpha split)" : " (alpha split)");
			material.SetTexture("_AlphaTex", alphaTexture);
			return material;
		}

		public static void Remove(Material material)
		{
			Object.Destroy(material);
		}
	}
}
