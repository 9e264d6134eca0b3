/*
 * Each frame sets the material's main texture offset to elapsed time times a per-axis speed, so
 * the value keeps growing without wrapping.
 */
using UnityEngine;


namespace Briletro
{
	public class UVScroll : MonoBehaviour
	{
		[SerializeField] private Material _material = null;
		[SerializeField] private float _speedX = 1.0f;
		[SerializeField] private float _speedY = 1.0f;

		private void Update()
		{
			float time = Time.time;

			Vector2 offset;
			offset.x = time * _speedX;
			offset.y = time * _speedY;

			_material.mainTextureOffset = offset;
		}
	}
}
