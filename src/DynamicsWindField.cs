/*
 * Force field whose GetForce returns direction times strength, scaled by Perlin noise sampled
 * along Time.time so that gusts vary smoothly between about zero and full strength; the default is
 * (1, 0, 0) × 1.
 */
using UnityEngine;


namespace Briletro
{
public class DynamicsWindField : DynamicsField
{
    private float _strength = 1.0f;
    private Vector3 _direction = new Vector3( 1.0f, 0.0f, 0.0f );

    public void SetStrength( float strength )
    {
        _strength = strength;
    }

    public float GetStrength()
    {
        return _strength;
    }

    public void SetDirection( Vector3 direction )
    {
        _direction = direction;
    }

    public Vector3 GetDirection()
    {
        return _direction;
    }

    public override Vector3  GetForce()
    {
        return _direction * _strength * Mathf.PerlinNoise(Time.time, 0.0f);
    }
}
}
