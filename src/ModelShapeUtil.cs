/*
 * Helpers that switch a shape's materials to shader variants and toggle light-probe lighting on a
 * material.
 */
using UnityEngine;

namespace Briletro
{
	public static class ModelShapeUtil
	{
		// Gachaシェーダに変更
		public static void ApplyGachaShader(Shape shape)
		{
			foreach (Material material in shape.GetMaterials())
			{
				var name = material.shader.name;
				// The Gacha-suffixed shader is tried first, then the Alpha-suffixed one. If
				// neither exists, the material keeps its shader.
				var shader = ShaderManager.Find(name + "Gacha");
				if (shader != null)
				{
					material.shader = shader;
				}
				else
				{
					shader = ShaderManager.Find(name + "Alpha");
					if (shader != null)
						material.shader = shader;
				}
			}
		}
		
		
		public static void SetLightProbeEnabled(Material material, bool b)
		{
			MaterialPropertyEditor.SetKeywordEnabled(material, "SH_LIGHTING_ENABLED", b);
		}
	}

}
