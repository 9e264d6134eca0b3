/*
 * Constant force field whose GetForce returns direction times strength, by default (0, -1, 0) ×
 * 9.8 = (0, -9.8, 0); the direction is not normalized, so its length also scales the force.
 */
using UnityEngine;


namespace Briletro
{
public class DynamicsGravityField : DynamicsField
{
    private float _strength = 9.8f;
    private Vector3 _direction = new Vector3( 0.0f, -1.0f, 0.0f );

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

    public override Vector3 GetForce()
    {
        return _direction * _strength;
    }
}
}
