/*
 * Holds one node of a skeleton: the rest pose copied from a Transform at construction, the local
 * scale, rotation and position set later, a bit-packed flag word, and links to its parent and
 * children. A caller runs CalcScale on parents before their children, because hierarchical scaling
 * reads the parent's final scale. It then builds each bone's local matrix with GetTransformMatrix,
 * which divides out the parent's final scale unless the scale mode is StdScale. Attach and Detach
 * keep the parent pointer and the parent's child list in step.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Briletro
{
    public class Bone
    {
        // 無効インデックス
        public const int InvalidIndex = -1;   

        /// <summary>
        /// Bit 0 marks visibility, bits 27–28 hold the translation retarget mode and bits 29–30
        /// hold the scale mode; each mode is a two-bit value read through its mask, so a mode
        /// should be written with SetEnableFlag and the matching mask.
        /// </summary>
        public enum Flag
        {
            BitNone = 0,                                                            ///< フラグなし（ボーンは Transform 階層のまま）
            VisibleMask = 1 << 0,                                                   ///< スケルトンが計算するボーン
            All = ~BitNone,                                                         ///< 全ビット

            TranslationRetargetShift = 27,                                          ///< 移動リターゲットシフト量（内部使用専用のため触っちゃイケナイ）
            TranslationRetargetAnimation = 0 << TranslationRetargetShift,           ///< アニメーションの移動値をそのまま使用する
            TranslationRetargetSkeleton = 1 << TranslationRetargetShift,            ///< スケルトンの移動値をソースとする
            TranslationRetargetAnimationScale = 2 << TranslationRetargetShift,      ///< アニメーションの移動値を遺産用システム

            TranslationRetargetMask = 3 << TranslationRetargetShift,

            ScaleShift = 29,
            StdScale = 0 << ScaleShift,                                             ///< 標準的なスケール計算を行う
            SegmentScaleCompensate = 1 << ScaleShift,                               ///< ボーン移動量に対するスケール補償（遺産システム）
            HierarchicalScaling = 2 << ScaleShift,                                  ///< 階層スケール

            ScaleMask = 3 << ScaleShift,
        }

        int _index;
        Vector3 _poseScale;
        Quaternion _poseRotation;
        Vector3 _posePosition;
        Flag _flag;
        Bone _parent;
        Vector3 _localScale;
        Vector3 _finalScale;
        Quaternion _localRotation;
        Vector3 _localPosition;
        Transform _transform;
        List<Bone> _children;
        Bone _retargetSourceBone;
        string _name;

        /// <summary>
        /// The pose fields copy the transform's local values, and local rotation and position start
        /// at that pose, but local and final scale start at one rather than at the transform's
        /// scale. The flag starts at 0, so both modes are 0 (TranslationRetargetAnimation and
        /// StdScale) and VisibleMask is clear.
        /// </summary>
        public Bone(Transform transform, string boneName)
        {
            _index = InvalidIndex;
            _poseScale = transform.localScale;
            _poseRotation = transform.localRotation;
            _posePosition = transform.localPosition;
            _flag = Flag.TranslationRetargetAnimation;
            _parent = null;
            _localScale = Vector3.one;
            _finalScale = _localScale;
            _localRotation = _poseRotation;
            _localPosition = _posePosition;
            _transform = transform;
            _children = new List<Bone>();
            _retargetSourceBone = null;
            _name = boneName;
        }

        // インデックスの設定
        public void SetIndex( int index )
        {
            _index = index;
        }

        // インデックスの取得
        public int GetIndex()
        {
            return _index;
        }

        // スケールの初期状態を取得
        public Vector3 GetPoseScale()
        {
            return _poseScale;
        }

        // 回転の初期状態を取得
        public Quaternion GetPoseRotation()
        {
            return _poseRotation;
        }

        // 移動の初期状態を取得
        public Vector3 GetPosePosition()
        {
            return _posePosition;
        }

        // フラグの設定
        public void SetEnableFlag( Flag mask, Flag value )
        {
            // 既存の値で mask と言う領域をクリア
            _flag &= ~mask;

            // 指定した領域のフラグを設定
            _flag |= mask & value;
        }

        // フラグの取得
        public Flag GetFlag()
        {
            return _flag;
        }

        // 移動リターゲットモードの取得
        public Flag GetTranslationRetargetMode()
        {
            // Masking leaves the mode at its shifted position, so the result compares directly
            // with the TranslationRetarget constants.
            return _flag & Flag.TranslationRetargetMask;
        }

        // スケールモードの取得
        public Flag GetScaleMode()
        {
            return _flag & Flag.ScaleMask;
        }

        // 親の取得
        public Bone GetParent()
        {
            return _parent;
        }

        // ローカルスケールの設定
        public void SetLocalScale( Vector3 scale )
        {
            _localScale = scale;
        }

        // ローカルスケールの取得
        public Vector3 GetLocalScale()
        {
            return _localScale;
        }

        // 最終スケールの設定
        public void SetFinalScale( Vector3 scale )
        {
            _finalScale = scale;
        }

        // 最終スケールの取得
        public Vector3 GetFinalScale()
        {
            return _finalScale;
        }

        // ローカルスケールから最終スケールの計算をする bef GetFinalScale
		public void CalcScale( Vector3 scale )
		{
			// The argument is multiplied componentwise by the local scale and, in
			// HierarchicalScaling mode with a parent, by the parent's final scale: input (1,1,1),
			// local (2,2,2) and parent final (3,1,1) give (6,2,2).
			Vector3 localScale = GetLocalScale();
			scale.x *= localScale.x;
			scale.y *= localScale.y;
			scale.z *= localScale.z;

			// In every other scale mode the parent is ignored here.
			if( GetScaleMode() == Flag.HierarchicalScaling )
			{
				Bone parent = GetParent();
				if( parent != null )
				{
					Vector3 parentFinalScale = parent.GetFinalScale();
					scale.x *= parentFinalScale.x;
					scale.y *= parentFinalScale.y;
					scale.z *= parentFinalScale.z;
				}
			}
			SetFinalScale( scale );
		}

        // ローカル回転の設定
        public void SetLocalRotation( Quaternion rotation )
        {
            _localRotation = rotation;
        }

        // ローカル回転の取得
        public Quaternion GetLocalRotation()
        {
            return _localRotation;
        }

        // ローカル移動量の設定
        public void SetLocalPosition( Vector3 position )
        {
            _localPosition = position;
        }

        // ローカル移動量の取得
        public Vector3 GetLocalPosition()
        {
            return _localPosition;
        }

        // 对应するトランスフォームの取得
        public Transform GetTransform()
        {
            return _transform;
        }

        // ボーン名の取得
        public string GetName()
        {
            if (_name == null)
            {
                // A null name falls back to the transform's name, which is cached on the first
                // call.
                _name = _transform.name;
            }

            return _name;
        }

        // 自らのボーンにボーンを追従させる
        public void Attach( Bone bone )
        {
            // 親子関係を解除
            bone.Detach();

            // 親子関係を構築
            bone._parent = this;
            // The earlier Detach removes the bone from any previous parent's list, so it is never
            // listed under two parents.
            _children.Add( bone );
        }

        // 親子関係の解除
        public void Detach()
        {
            if( _parent != null )
            {
                _parent._children.Remove( this );
                _parent = null;
            }
        }

        // 子ボーンの取得
        public Bone GetChild( int index )
        {
            return _children[index];
        }

        // 子ボーン数の取得
        public int GetChildCount()
        {
            return _children.Count;
        }
        
        // リターゲットソースボーンの設定
        public void SetRetargetSourceBone( Bone bone )
        {
            _retargetSourceBone = bone;
        }

        // リターゲットソースボーンの取得
        public Bone GetRetargetSourceBone()
        {
            return _retargetSourceBone;
        }

        /// <summary>
        /// 変換行列を作成
        /// </summary>
        public void GetTransformMatrix(out Matrix4x4 result)
        {
            // Scaling columns 0–2 by the final scale gives rotation times scale; with a final
            // scale of (2,1,1) the rotation's first column doubles.
            Vector3 scaleIn = _finalScale;
            Vector3 translateIn = _localPosition;

            Matrix4x4Extension.CreateFromQuaternion( ref _localRotation, out result );
            result.m00 *= scaleIn.x;
            result.m10 *= scaleIn.x;
            result.m20 *= scaleIn.x;

            result.m01 *= scaleIn.y;
            result.m11 *= scaleIn.y;
            result.m21 *= scaleIn.y;

            result.m02 *= scaleIn.z;
            result.m12 *= scaleIn.z;
            result.m22 *= scaleIn.z;


            // スケール遺産補正を行う場合はスケールの割り算をする
            if( _parent != null && GetScaleMode() != Flag.StdScale )
            {
                // For any scale mode other than StdScale, rows 0–2 are divided by the parent's
                // final scale, which applies the inverse parent scale on the left: a parent scale
                // of (2,1,1) halves row 0, and a parent component of 0 gives an infinite factor.
                Vector3 scale = _parent._finalScale;
				scale.x = 1.0f / scale.x;
				scale.y = 1.0f / scale.y;
				scale.z = 1.0f / scale.z;

                result.m00 *= scale.x;
                result.m10 *= scale.y;
                result.m20 *= scale.z;

                result.m01 *= scale.x;
                result.m11 *= scale.y;
                result.m21 *= scale.z;

                result.m02 *= scale.x;
                result.m12 *= scale.y;
                result.m22 *= scale.z;
            }

            // The translation goes into column 3 unscaled, and row 3 is left as
            // CreateFromQuaternion wrote it.
            result.m03 = translateIn.x;
            result.m13 = translateIn.y;
            result.m23 = translateIn.z;
        }
    }
}
