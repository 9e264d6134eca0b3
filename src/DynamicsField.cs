/*
 * Base class for a force source: it stores a position, rotation, volume type and an optional
 * maximum radius with falloff, and its GetForce returns zero until a subclass overrides it.
 * DynamicsFieldManager reads the position, radius and flags to decide how much of GetForce reaches
 * a point.
 */
namespace Briletro
{
public class DynamicsField
{
    private bool _maxDistanceEnabled;
    private bool _attenuation;
    private DynamicsVolumeType _volumeType;
    private UnityEngine.Vector3 _position;
    private UnityEngine.Quaternion _rotation;
    /// <summary>
    /// The radius is used by DynamicsFieldManager only while the max distance flag is on; it starts
    /// at 1.
    /// </summary>
    private float _maxDistance = 1.0f;

    public void SetMaxDistance( float distance )
    {
        _maxDistance = distance;
    }

    public float GetMaxDistance()
    {
        return _maxDistance;
    }

    public void SetMaxDistanceEnabled( bool b )
    {
        _maxDistanceEnabled = b;
    }

    public bool IsMaxDistanceEnabled()
    {
        return _maxDistanceEnabled;
    }

    public void SetAttenuationEnabled( bool b )
    {
        _attenuation = b;
    }

    public bool IsAttenuationEnabled()
    {
        return _attenuation;
    }

    public void SetVolumeType( DynamicsVolumeType volume )
    {
        _volumeType = volume;
    }

    public DynamicsVolumeType GetVolumeType()
    {
        return _volumeType;
    }

    public virtual UnityEngine.Vector3 GetForce()
    {
        return UnityEngine.Vector3.zero;
    }

    public void SetPosition( UnityEngine.Vector3 position )
    {
        _position = position;
    }

    public UnityEngine.Vector3 GetPosition()
    {
        return _position;
    }

    public void SetRotation( UnityEngine.Quaternion rotation )
    {
        _rotation = rotation;
    }

    public UnityEngine.Quaternion GetRotation()
    {
        return _rotation;
    }
}
}
