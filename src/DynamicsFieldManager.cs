/*
 * Keeps a static list of force fields and sums their forces at a point. Initialize must run before
 * AddField, RemoveField or GetForce, because it creates the list and always adds a global wind
 * field. Terminate drops the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;


namespace Briletro
{
public static class DynamicsFieldManager
{
    private static List<DynamicsField> _fields;
    private static DynamicsWindField _globalWind;

    public static void Initialize()
    {
        _fields = new List<DynamicsField>();
        // 常にグローバル風を追加する
        _globalWind = new DynamicsWindField();
        AddField( _globalWind );
    }

    public static void Terminate()
    {
        // The global wind reference survives Terminate, but GetForce, AddField and RemoveField
        // throw until Initialize runs again.
        _fields = null;
    }

    /// <summary>
    /// The Conditional("_DEBUG") attribute removes every call to Update from builds where that
    /// symbol is not defined.
    /// </summary>
    [Conditional( "_DEBUG" )]
    public static void Update()
    {
    }

    public static void AddField( DynamicsField field )
    {
        _fields.Add( field );
    }

    public static void RemoveField( DynamicsField field )
    {
        _fields.Remove( field );
    }

    public static DynamicsWindField GetGlobalWind()
    {
        return _globalWind;
    }

    public static Vector3 GetForce( ref Vector3 pos )
    {
        Vector3 force = Vector3.zero;

        for( int i = 0, n = _fields.Count; i < n; ++i )
        {
            DynamicsField field = _fields[i];

            // A field without a max distance applies its full force everywhere.
            if( field.IsMaxDistanceEnabled() )
            {
                Vector3 position = field.GetPosition();
                Vector3 d = pos - position;
                float sqrRadius = d.sqrMagnitude;
                float radius = field.GetMaxDistance();
                float sqrMaxRadius = radius * radius;

                // A point on or beyond the radius gets nothing from this field.
                if( sqrRadius >= sqrMaxRadius )
                {
                    continue;
                }

                if( field.IsAttenuationEnabled() )
                {
                    Vector3 currentForce = field.GetForce();
                    // The falloff is 1 − (d²/r²)²: radius 2 at distance 1 gives 1 − 0.25² =
                    // 0.9375, and the factor reaches 0 at the edge.
                    float s = sqrRadius / sqrMaxRadius;
                    s *= s;

                    s = 1.0f - s;

                    force += currentForce * s;
                }
                else
                {
                    force += field.GetForce();
                }
            }
            else
            {
                force += field.GetForce();
            }
        }

        return force;
    }
}
}
