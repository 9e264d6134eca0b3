/*
 * Pairs a transform with a name, both public and set by the constructor.
 */
using UnityEngine;

namespace Briletro
{
    public class Locator
    {
        public Transform transform;
        public string name;

        public Locator (Transform transform, string name)
        {
            this.transform = transform;
            this.name = name;
        }
    }
}
