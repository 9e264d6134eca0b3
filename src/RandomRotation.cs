/*
 * Once, in Awake, picks random Euler angles in degrees between the min and max for each axis. It
 * applies them after the current local rotation, so they turn the object about its own axes.
 */
using UnityEngine;

namespace Briletro
{
    public class RandomRotation : MonoBehaviour
    {
        [SerializeField]
        private Vector3 _rotationMin = Vector3.zero;

        [SerializeField]
        private Vector3 _rotationMax = Vector3.zero;

        private void Awake ()
        {
            float x = Random.Range(_rotationMin.x, _rotationMax.x);
            float y = Random.Range(_rotationMin.y, _rotationMax.y);
            float z = Random.Range(_rotationMin.z, _rotationMax.z);
            Quaternion rot = this.transform.localRotation;
            this.transform.localRotation = rot * Quaternion.Euler(x, y, z);
        }
    }
}
