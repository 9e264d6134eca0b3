/*
 * Hides each listed renderer once the main camera is far enough away, using a Unity CullingGroup
 * built in Start. Each renderer gets a bounding sphere at its bounds centre with its own radius,
 * and boundingDistances splits the camera distance into bands. When a sphere changes band, the
 * callback shows or hides that renderer by comparing the band's start with the renderer's distance
 * limit. SetCullingEnabled can switch the whole group off, and doing so shows every renderer.
 */
using UnityEngine;

namespace Briletro
{
    public class DistanceCulling : MonoBehaviour
    {
        // 距離情報
        public float[] boundingDistances = new float[] { 1f, 100f };
        
        // MOBの数分必要
        [System.Serializable]
        public class DistanceCullingParam
        {
            public Renderer renderer;
            public float radius = 4f;           // MOB前提なので適当な半径
            public float distance = 100f;       // 消えていい最遠ライン(AIキッド影が切れぬように)

            public Vector3 GetPosition()
            {
                return renderer.bounds.center;
            }

        }
        public DistanceCullingParam[] distancecullingParams;

        private CullingGroup _group;

        /// <summary>
        /// 死んだりしている時に表示するとか？
        /// </summary>
        public void SetCullingEnabled( bool b )
        {
            // _group is created in Start, so calling this earlier throws NullReferenceException.
            if( b != _group.enabled )
            {
                if( !b )
                {
				    for( int i = 0; i < distancecullingParams.Length; i++ )
                    {
                        // Renderers are forced visible when culling is switched off, because the
                        // disabled group sends no callbacks to change them.
                        distancecullingParams[i].renderer.enabled = true;
				    }
			    }
			    _group.enabled = b;
		    }
        }

		void Start () 
        {
            _group = new CullingGroup();
            Camera mainCamera = Camera.main;

            BoundingSphere[] boundingSphere = new BoundingSphere[distancecullingParams.Length];
            for(int i=0;i<boundingSphere.Length;++i)
            {
                BoundingSphere b = new BoundingSphere();
                // Sphere positions are taken once here from the renderer bounds, so a renderer
                // that moves later is still tested at its starting point.
                b.position = distancecullingParams[i].GetPosition();
                b.radius = distancecullingParams[i].radius;
                boundingSphere[i] = b;
            }
            _group.onStateChanged = OnStateChangedCullingGroup;
            _group.SetBoundingSpheres( boundingSphere );
            _group.SetBoundingSphereCount( boundingSphere.Length );
            _group.SetBoundingDistances( boundingDistances );
            _group.SetDistanceReferencePoint( mainCamera.transform );
            _group.targetCamera = mainCamera;
        }

        /*************************************************************
        * OnDestroy
        **************************************************************/
        void OnDestroy()
        {
            if( _group != null )
            {
                _group.onStateChanged = null;
                // The callback is cleared and the group disposed, and _group is set to null so
                // that a second call does nothing.
                _group.Dispose();
                _group = null;
            }
            
        }

        /*************************************************************
        * OnStateChangedCullingGroup
        **************************************************************/
        void OnStateChangedCullingGroup(CullingGroupEvent sphere)
        {
            // sphere.index is the position in the sphere array, which matches
            // distancecullingParams because both were built in the same order.
            DistanceCullingParam d = distancecullingParams[sphere.index];
            // Hidden by default; with the default distance of 100, band 0 counts as starting at 0
            // and shows.
            bool v = false;

            // The band past the last distance is out of range and always hides the renderer;
            // otherwise the band's start distance must be below the limit, for example band 1
            // starts at 1, which is below 100, so it shows.
            if (sphere.currentDistance < boundingDistances.Length &&
                (sphere.currentDistance == 0 ? 0f : boundingDistances[sphere.currentDistance - 1]) < d.distance )
            {
                v = true;
            }

            d.renderer.enabled = v;
        }
    }
}
