/*
 * Turns this object toward the main camera in every LateUpdate, which runs after the frame's
 * Update calls. In AxisXYZ mode it copies the camera's orientation so that its forward points
 * against the camera's forward. The other modes aim at the camera's position with some direction
 * components zeroed, which limits the ways it can turn. When _offset is non-zero, the object is
 * also placed _offset units from its Start position along the direction toward the camera.
 */
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// カメラと方向合わせをする禁断のスクリプト，Image Effectなど使うのでオプションのスクリプトへ
    /// </summary>
    public class CameraFacing : MonoBehaviour
    {
        public enum Mode
        {
            AxisXYZ = 0,
            AxisY = 1,
            AxisXY = 2,
            AxisX = 3,
            AxisZ = 4,
            AxisXZ = 5,
            AxisYZ = 6
        }
        [SerializeField]
        private float _offset;
        [SerializeField]
        private Mode _mode;

        Transform _target;
        Transform _selfTransform;

        Vector3 _initPosition;


        // Use this for initialization
        void Start()
        {
            // Camera.main must exist when Start runs; the camera's localRotation and localPosition
            // are used below, and these equal world values only when the camera has no parent.
            _target = Camera.main.transform;
            _selfTransform = transform;
            // Captured once, so with a non-zero offset the object is placed relative to where it
            // began, not where it is now.
            _initPosition = _selfTransform.position;
        }

        // Update is called once per frame
        void LateUpdate()
        {
            if (_mode == Mode.AxisXYZ)
            {
                Quaternion q = _target.localRotation;
                // Forward is the camera's backward direction, so the object faces the camera plane
                // wherever the object sits.
                Vector3 forward = q * Vector3.back;
                _selfTransform.rotation = Quaternion.LookRotation(forward, q*Vector3.up);

                // ターゲットの距離にあわせる
                if (_offset != 0.0f)
                {
                    Vector3 startPos = (_offset != 0.0f) ? _initPosition : _selfTransform.position;
                    Vector3 targetPos = _target.localPosition - startPos;
                    targetPos.Normalize();
                    // For example, start (0,0,0), camera (0,0,10) and offset 2 place the object at
                    // (0,0,2).
                    _selfTransform.position = startPos + targetPos * _offset;
                }
            }
            else
            {                
                // With zero offset the current position is used, so the aim follows the object as
                // it moves.
                Vector3 startPos = (_offset != 0.0f) ? _initPosition : _selfTransform.position;
                Vector3 direction = _target.localPosition - startPos;

                bool flip;
                switch (_mode)
                {
                    case Mode.AxisX:
                        direction.x = 0.0f;
                        flip = false;
                        break;
                    case Mode.AxisY:
                        // Zeroing y keeps the direction level, so the object turns only about the
                        // vertical axis.
                        direction.y = 0.0f;
                        flip = false;
                        break;
                    case Mode.AxisZ:
                        direction.x = 0.0f;
                        direction.y = 0.0f;
                        flip = true;
                        break;

                    case Mode.AxisXY:
                        flip = false;
                        break;
                    case Mode.AxisXZ:
                        direction.x = 0.0f;
                        flip = true;
                        break;
                    case Mode.AxisYZ:
                        direction.y = 0.0f;
                        flip = true;
                        break;

                    case Mode.AxisXYZ:
                    default:
                         flip = true;
                        break;
                }

                if(flip)
                {
                    // The flipped modes pass the camera's up vector, so roll follows the camera;
                    // the other modes use world up.
                    _selfTransform.rotation = Quaternion.LookRotation(direction, _target.localRotation * Vector3.up);
                }
                else
                {
                    _selfTransform.rotation = Quaternion.LookRotation(direction);
                }

                // ターゲットの距離にあわせる
                if (_offset != 0.0f)
                {
                    Vector3 forward = direction.normalized;
                    _selfTransform.position = startPos + forward * _offset;
                }
            }
        }
    }
}
