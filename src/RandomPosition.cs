/*
 * Once, in Awake, adds a random offset to the local position, drawn independently per axis between
 * that axis's min and max. With the zero defaults the position is unchanged.
 */
using UnityEngine;

namespace Briletro
{
    public class RandomPosition : MonoBehaviour
    {
        [SerializeField]
        private Vector3 _positionMin = Vector3.zero;

        [SerializeField]
        private Vector3 _positionMax = Vector3.zero;

        private void Awake ()
        {
            Vector3 position = this.transform.localPosition;
            position.x += Random.Range(_positionMin.x, _positionMax.x);
            position.y += Random.Range(_positionMin.y, _positionMax.y);
            position.z += Random.Range(_positionMin.z, _positionMax.z);
            this.transform.localPosition = position;
        }
    }
}
