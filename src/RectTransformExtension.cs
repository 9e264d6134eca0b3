/*
 * Unity UI helpers for anchors and for moving points between screen, canvas and world space. The
 * conversions branch on the canvas render mode: an overlay canvas is treated as lying in screen
 * pixels, a camera canvas goes through RectTransformUtility with the camera, and a world-space
 * canvas passes points through. The remaining methods forward to RectTransformUtility or size an
 * object against an orthographic camera.
 */
#define UNITY

namespace Briletro
{

    public static class RectTransformExtension
    {
        /// <summary>
        /// Each axis is picked on its own: stretch beats a single edge, Left beats Right, Top beats
        /// Bottom, and no edge flag means center (0.5). E.g. Left | Top gives anchorMin = anchorMax
        /// = (0, 1), the top-left corner; only the anchors are set.
        /// </summary>
        public static void SetAnchor(this UnityEngine.RectTransform transform, RectTransformAnchor anchor)
        {
            UnityEngine.Vector2 min, max;

            if ((anchor & RectTransformAnchor.StretchWidth) != 0)
            {
                min.x = 0.0f;
                max.x = 1.0f;
            }
            else if ((anchor & RectTransformAnchor.Left) != 0)
            {
                min.x = 0.0f;
                max.x = 0.0f;
            }
            else if ((anchor & RectTransformAnchor.Right) != 0)
            {
                min.x = 1.0f;
                max.x = 1.0f;
            }
            else
            {
                min.x = 0.5f;
                max.x = 0.5f;
            }

            if ((anchor & RectTransformAnchor.StretchHeight) != 0)
            {
                min.y = 0.0f;
                max.y = 1.0f;
            }
            else if ((anchor & RectTransformAnchor.Top) != 0)
            {
                min.y = 1.0f;
                max.y = 1.0f;
            }
            else if ((anchor & RectTransformAnchor.Bottom) != 0)
            {
                min.y = 0.0f;
                max.y = 0.0f;
            }
            else
            {
                min.y = 0.5f;
                max.y = 0.5f;
            }

            transform.anchorMin = min;
            transform.anchorMax = max;
        }

        /// <summary>
        /// Gives a point in rect's local space for the two screen-space modes. For WorldSpace it
        /// gives the x and y of the world point found on the rect's plane, and any other mode
        /// returns the screen point with false.
        /// </summary>
        public static bool ScreenPointToLocalPoint(UnityEngine.Canvas canvas, UnityEngine.RectTransform rect, UnityEngine.Vector2 screenPoint, UnityEngine.Camera camera, out UnityEngine.Vector2 result)
        {
            // An overlay canvas's world units are screen pixels, so inverse-transforming the
            // screen point gives the local point directly, with z dropped when narrowing to
            // Vector2; this branch always reports success.
            if (canvas.renderMode == UnityEngine.RenderMode.ScreenSpaceOverlay)
            {
                // camera is null
                result = rect.InverseTransformPoint(screenPoint);
                return true;
            }

            if (canvas.renderMode == UnityEngine.RenderMode.ScreenSpaceCamera)
            {
                UnityEngine.Vector2 localPoint;
                var success = UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screenPoint, camera, out localPoint);
                result = localPoint;
                return success;
            }
            if (canvas.renderMode == UnityEngine.RenderMode.WorldSpace)
            {
                UnityEngine.Vector3 worldPoint;
                var success = UnityEngine.RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, screenPoint, camera, out worldPoint);
                result = worldPoint;
                return success;
            }

            result = screenPoint;
            return false;
        }

        /// <summary>
        /// Forwards to RectTransformUtility; its Vector2 result widens to Vector3 with z = 0.
        /// </summary>
        public static void WorldToScreenPoint(UnityEngine.Camera camera, UnityEngine.Vector3 worldPoint, out UnityEngine.Vector3 result)
        {
            // camera is allow null
            result = UnityEngine.RectTransformUtility.WorldToScreenPoint(camera, worldPoint);
        }

        /// <summary>
        /// Gives a canvas position for a world point: overlay uses the camera's screen pixels as
        /// is, camera mode projects to the screen and back onto the canvas plane, and WorldSpace
        /// returns the point unchanged. Both screen-space branches dereference camera.
        /// </summary>
        public static void TransformToRectTransform(UnityEngine.Canvas canvas, UnityEngine.Camera camera, UnityEngine.Vector3 worldPoint, out UnityEngine.Vector3 screenPoint)
        {
            if (canvas.renderMode == UnityEngine.RenderMode.ScreenSpaceOverlay)
            {
                screenPoint = camera.WorldToScreenPoint(worldPoint);
            }
            else if (canvas.renderMode == UnityEngine.RenderMode.ScreenSpaceCamera)
            {
                // ScreenSpaceCamera => localPoint
                UnityEngine.Vector2 localPoint;
                // World to screen via the camera, then onto the canvas rectangle as a local point;
                // TransformPoint turns that into a world position on the canvas plane.
                UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as UnityEngine.RectTransform, camera.WorldToScreenPoint(worldPoint), camera, out localPoint);
                screenPoint = canvas.transform.TransformPoint(localPoint);
            }
            else
            {
                // WorldSpace => worldPoint
                screenPoint = worldPoint;
            }
        }

        /// <summary>
        /// Maps the other way per render mode: overlay's ScreenToWorldPoint reads screenPoint.z as
        /// the distance in front of the camera, camera mode finds the world point on the canvas
        /// plane under the screen point with z ignored, and WorldSpace passes the point through.
        /// </summary>
        public static void RectTransformToTransform(UnityEngine.Canvas canvas, UnityEngine.Camera camera, UnityEngine.Vector3 screenPoint, out UnityEngine.Vector3 worldPoint)
        {
            if (canvas.renderMode == UnityEngine.RenderMode.ScreenSpaceOverlay)
            {
                worldPoint = camera.ScreenToWorldPoint(screenPoint);
            }
            else if (canvas.renderMode == UnityEngine.RenderMode.ScreenSpaceCamera)
            {
                // The screen point is passed directly to the conversion.
                UnityEngine.RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.transform as UnityEngine.RectTransform, screenPoint, camera, out worldPoint);
            }
            else
            {
                // WorldSpace => worldPoint
                worldPoint = screenPoint;
            }
        }

        public static bool RectangleContainsScreenPoint(UnityEngine.RectTransform rectTransform, UnityEngine.Vector2 screenPoint)
        {
            return UnityEngine.RectTransformUtility.RectangleContainsScreenPoint(rectTransform, screenPoint);
        }

        public static bool RectangleContainsScreenPoint(this UnityEngine.RectTransform rect, UnityEngine.Vector2 screenPoint, UnityEngine.Camera cam)
        {
            return UnityEngine.RectTransformUtility.RectangleContainsScreenPoint(rect, screenPoint, cam);
        }

        public static bool ScreenPointToLocalPointInRectangle(this UnityEngine.RectTransform rect, UnityEngine.Vector2 screenPoint, UnityEngine.Camera cam, out UnityEngine.Vector2 localPoint)
        {
            return UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out localPoint);
        }

        /// <summary>
        /// Computes a scale factor per axis and keeps the smaller. orthographicSize sets the height
        /// and the rect's aspect sets the width, and the larger of bounds.x and bounds.z is the
        /// horizontal extent. E.g. rect 200×100, size 5 (width 10), bounds (4, 6, 2), viewSize
        /// (100, 100): scaleMin 0.4, scaleMax 1.2, scaleRectX 0.5, scaleRectY 1.0, so scaleX 1.25,
        /// scaleY ≈ 0.833, scale 0.833.
        /// </summary>
        public static void ScreenToWorldScale(this UnityEngine.RectTransform rectTransform, UnityEngine.Camera camera, UnityEngine.Vector3 bounds, UnityEngine.Vector2 viewSize, out float scale)
        {
            var rectSize = rectTransform.rect.size;
            var height = camera.orthographicSize;
            var width = height * rectSize.x / rectSize.y;

            var scaleMin = UnityEngine.Mathf.Max(bounds.x, bounds.z) / width;
            var scaleMax = bounds.y / height;

            var scaleRectX = viewSize.x / rectSize.x;
            var scaleRectY = viewSize.y / rectSize.y;

            var scaleX = scaleRectX / scaleMin;
            var scaleY = scaleRectY / scaleMax;

            // If bounds.y is 0, scaleY is positive infinity through float division, so scaleX is
            // chosen.
            if (scaleX < scaleY) {
                scale = scaleX;
            } else {
                scale = scaleY;
            }
        }
    }

}
