/*
 * Bundles the resource handles that make up one model and unwraps them into Unity objects on
 * request. The shorter constructors chain to the five-argument one and pass null for the slots
 * they omit. The getters return null for an unset slot instead of calling it.
 */
using UnityEngine;

namespace Briletro
{
	public struct ModelResource
	{
		public IResource mesh;
		public IResource texture;
		public IResource utilityTexture;
		public IResource motion;
		public GameObject go;


		public ModelResource(IResource mesh,
							IResource texture,
							IResource utilityTexture,
							IResource physics,
							IResource motion)
		{
			this.mesh = mesh;
			this.texture = texture;
			this.utilityTexture = utilityTexture;
			this.motion = motion;
			// A struct constructor must assign every field, so the game object starts as null.
			go = null;
		}


		public ModelResource(IResource mesh,
							IResource texture,
							IResource utilityTexture)
			: this(mesh, texture, utilityTexture, null, null)
		{
		}


		public ModelResource(IResource mesh,
               				IResource texture)
			: this(mesh, texture, null, null, null)
		{
			
		}




		public Object GetMesh()
		{
			return mesh != null ? mesh.GetResource() : null;
		}


		public Object GetTexture()
		{
			return texture != null ? texture.GetResource() : null;
		}

		
		
		public Object GetUtilityTexture()
		{	
			return utilityTexture != null ? utilityTexture.GetResource() : null;
		}
	
	}
}
