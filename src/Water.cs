/*
 * Each frame drives a water material from elapsed time: the main texture offset scrolls at
 * per-axis speeds, and a four-component wave offset is set to time times _waveSpeed.
 */
using UnityEngine;


namespace Briletro
{
	public class Water : MonoBehaviour
	{
		[SerializeField] private Material _material = null;

		private int _waveOffsetId = 0;

		[SerializeField] private float _speedX = 1.0f;
		[SerializeField] private float _speedY = 1.0f;
		[SerializeField] private Vector4 _waveSpeed = new Vector4(1.0f, 1.0f, -1.0f, -1.0f);

		private void Awake()
		{
			// The property ID is looked up once in Awake, and Update depends on it having been set
			// first.
			_waveOffsetId = Shader.PropertyToID("_WaveOffset");
		}

		private void Update()
		{
			float time = Time.time;
			
			Vector2 offset;
			offset.x = time * _speedX;
			offset.y = time * _speedY;

			Vector4 waveOffset;
			waveOffset.x = time * _waveSpeed.x;
			waveOffset.y = time * _waveSpeed.y;
			waveOffset.z = time * _waveSpeed.z;
			waveOffset.w = time * _waveSpeed.w;

			_material.mainTextureOffset = offset;
			_material.SetVector(_waveOffsetId, waveOffset);
		}
	}
}
