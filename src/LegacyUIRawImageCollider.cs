using UnityEngine;

namespace Briletro
{
/// <summary>
/// image with the collider
/// </summary>
public class LegacyUIRawImageCollider {
	
	BoxCollider2D _collider;
	
	/// <summary>
	/// SetCollider must be called before any other member, or they fail on a null collider.
	/// </summary>
	public LegacyUIRawImageCollider(){

	}
	
	public void SetCollider(BoxCollider2D collider) {
		_collider = collider;
	}

	/// <summary>
	/// set the size of the collider 
	/// </summary>
	public void SetColliderSize(float width, float height) {
		_collider.size = new Vector2(width, height);
	}

	/// <summary>
	/// position of the collider to determine whether the hit and fan on the screen
	/// </summary>
	public bool OverlapPoint(Vector2 position, Camera camera) {
		// Turns a screen point into world space with the given camera before testing it.
		return _collider.OverlapPoint(camera.ScreenToWorldPoint(position));
	}

	/// <summary>
	/// set whether the collider is valid
	/// </summary>
	public void SetColliderEnable(bool b) {
		_collider.enabled = b;
	}


}
}
