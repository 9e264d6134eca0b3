/*
 * Builds and evaluates a bone hierarchy under a root Transform. Create or RegisterBones fills the
 * bone list in depth-first order, so every bone's index follows its parent's; leaf transforms
 * named with the locator suffix are kept as locators instead. Pose data enters through
 * TransformToBone or SetTPose, controllers edit bone values through the world-space getters and
 * setters, and CalcWorld then writes bone values back to the Transforms, root bone first.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Briletro
{
	public class Skeleton
	{
		public const string LocatorSuffixName = "Locator";

		/// <summary>
		/// Ordered by RegisterBone: a bone's index equals its position here, and parents come
		/// before their children.
		/// </summary>
		private List<Bone> _bones;
		/// <summary>
		/// One world matrix per bone, relative to the root Transform, resized whenever the bone
		/// list is rebuilt and filled by CalcWorld for flagged bones.
		/// </summary>
		private Matrix4x4[] _worldMatrixs;
		private Transform _rootTransform;
		private List<Locator> _locators;

		public Skeleton()
		{
			_bones = new List<Bone>();
			_worldMatrixs = new Matrix4x4[0];
			_rootTransform = null;
			_locators = new List<Locator>();
		}

		public void Create(Transform boneGroup, Bone.Flag flag)
		{
			_rootTransform = boneGroup;

			if(boneGroup.childCount > 0)
			{
				_bones.Clear();

				// The children are copied first because building a flagged bone reparents its
				// transform under the root, which is boneGroup itself, and that would grow the
				// child list during the loop.
				Transform[] children = new Transform[boneGroup.childCount];

				for(int i = 0; i < children.Length; i++)
				{
					children[i] = boneGroup.GetChild(i);
				}

				for(int i = 0; i < children.Length; i++)
				{
					Transform child = children[i];
					
					// AddBone returns null for a locator, which is not registered as a bone.
					Bone bone = AddBone(child, null, null, flag);
					
					if(bone != null)
					{
						RegisterBone(bone);
					}
				}

				// Sized after registration so that it matches the final bone count.
				_worldMatrixs = new Matrix4x4[_bones.Count];
			}
		}

		/// <summary>
		/// Writes each bone's pose scale, rotation and position straight onto its Transform,
		/// bypassing bone data.
		/// </summary>
		public void SetTransformTPose()
		{
			for(int i = 0, n = _bones.Count; i < n; i++)
			{
				Bone bone = _bones[i];
				Transform boneTransform = bone.GetTransform();

				boneTransform.localScale = bone.GetPoseScale();
				boneTransform.localRotation = bone.GetPoseRotation();
				boneTransform.localPosition = bone.GetPosePosition();
			}
		}

		public void TransformToBone()
		{
			for(int i = 0, n = _bones.Count; i < n; i++)
			{
				Bone bone = _bones[i];
				Transform boneTransform = bone.GetTransform();
				
				bone.CalcScale(boneTransform.localScale);
				bone.SetLocalRotation(boneTransform.localRotation);

				Vector3 position = boneTransform.localPosition;

				// Skeleton mode keeps the animation's offset from the source pose. With a source
				// pose y of 1.0, a target pose y of 1.2 and an animated y of 1.1, the result is
				// 1.2 + 0.1 = 1.3. A value equal to the target pose is kept as is.
				if(bone.GetTranslationRetargetMode() == Bone.Flag.TranslationRetargetSkeleton)
				{
					Vector3 sourceSkeletonPosition = bone.GetRetargetSourceBone().GetPosePosition();
					Vector3 destSkeletonPosition = bone.GetPosePosition();

					if(position != destSkeletonPosition)
					{
						position = destSkeletonPosition + (position - sourceSkeletonPosition);
					}
				}
				else if(bone.GetTranslationRetargetMode() == Bone.Flag.TranslationRetargetAnimationScale)
				{
					Vector3 sourceSkeletonPosition = bone.GetRetargetSourceBone().GetPosePosition();
					Vector3 destSkeletonPosition = bone.GetPosePosition();
					
					// Scale mode multiplies each axis by the target/source pose ratio, where the
					// two differ and the source is non-zero: source y 1.0, target 1.2 and animated
					// 1.1 give 1.32.
					if(destSkeletonPosition.x != sourceSkeletonPosition.x && sourceSkeletonPosition.x != 0f)
					{
						position.x *= destSkeletonPosition.x / sourceSkeletonPosition.x;
					}
					
					if(destSkeletonPosition.y != sourceSkeletonPosition.y && sourceSkeletonPosition.y != 0f)
					{
						position.y *= destSkeletonPosition.y / sourceSkeletonPosition.y;
					}
					
					if(destSkeletonPosition.z != sourceSkeletonPosition.z && sourceSkeletonPosition.z != 0f)
					{
						position.z *= destSkeletonPosition.z / sourceSkeletonPosition.z;
					}
				}

				bone.SetLocalPosition(position);
			}
		}

		/// <summary>
		/// Resets bone data, not Transforms, to the pose rotation and position with unit scale;
		/// CalcWorld then applies it.
		/// </summary>
		public void SetTPose()
		{
			Vector3 tscale = Vector3.one;

			for(int i = 0, n = _bones.Count; i < n; i++)
			{
				Bone bone = _bones[i];

				bone.SetFinalScale(tscale);
				bone.SetLocalRotation(bone.GetPoseRotation());
				bone.SetLocalPosition(bone.GetPosePosition());
			}
		}

		public void CalcScale()
		{
			for(int i = 0, n = _bones.Count; i < n; i++)
			{
				Bone bone = _bones[i];

				bone.CalcScale(bone.GetPoseScale());
			}
		}

		//--------------------------------------------------
		// Skeletonのワールド座標を再計算する
		//--------------------------------------------------
		public void CalcWorld()
		{
			// Order matters here: CalcBone reads parents' matrices from _worldMatrixs, and bone
			// 0's entry is written by CalcRootBone.
			CalcRootBone();
			CalcBone();
		}

		//--------------------------------------------------
		// ボーンのスケールを取得する
		//--------------------------------------------------
		public Vector3 GetLocalScale(int index)
		{
			return _bones[index].GetLocalScale();
		}

		//--------------------------------------------------
		// ボーンのスケールを設定する
		//--------------------------------------------------
		public void SetLocalScale(int index, Vector3 scale)
		{
			_bones[index].SetLocalScale(scale);
		}
		
		//--------------------------------------------------
		// ボーンの回転量を取得する
		//--------------------------------------------------
		public Quaternion GetLocalRotation(int index)
		{
			return _bones[index].GetLocalRotation();
		}
		
		//--------------------------------------------------
		// ボーンのワールド回転量を設定する
		// （ワールド回転量から親のワールド回転量を切り離して、ローカル回転量を割り出して設定します)
		//--------------------------------------------------
		public void SetWorldRotation(int index, Quaternion rot)
		{
			Bone bone = _bones[index];
			Bone parent = bone.GetParent();

			if(parent != null)
			{// 親がいる場合は親のワールド回転量を打ち消す
				// The conjugate acts as the inverse for unit rotations; it removes the parent's
				// world rotation, including the root Transform's, and leaves the local rotation.
				Quaternion parentRot = QuaternionExtension.Conjugate(GetWorldRotation(parent.GetIndex()));

				rot = parentRot * rot;
			}

			bone.SetLocalRotation(rot);
		}
		
		//--------------------------------------------------
		// ボーンのワールド回転量を求める
		//--------------------------------------------------
		public Quaternion GetWorldRotation(int index)
		{
			Quaternion worldRot = Quaternion.identity;

			// Rebuilt on every call by walking from the bone up through its parents, so the cost
			// grows with depth and changes made by SetWorldRotation show up at once.
			for(Bone bone = _bones[index]; bone != null; bone = bone.GetParent())
			{
				worldRot = bone.GetLocalRotation() * worldRot;
			}

			return _rootTransform.rotation * worldRot;
		}
		
		//--------------------------------------------------
		// ボーンのローカル座標を取得する
		//--------------------------------------------------
		public Vector3 GetLocalPosition(int index)
		{
			return _bones[index].GetLocalPosition();
		}
		
		//--------------------------------------------------
		// ボーンのワールド座標を設定する
		// （ワールド座標から親のワールド座標を切り離して、ローカル座標を割り出して設定します)
		//--------------------------------------------------
		public void SetWorldPosition(int index, Vector3 pos)
		{			
			Bone bone = _bones[index];
			Bone parent = bone.GetParent();

			if(parent != null)
			{// 親がいる場合はローカル座標変換する
				Quaternion parentRot = QuaternionExtension.Conjugate(GetWorldRotation(parent.GetIndex()));
				Vector3 parentPos = GetWorldPosition(parent.GetIndex());

				pos = parentRot * (pos - parentPos);
			}

			bone.SetLocalPosition(pos);
		}
		
		//--------------------------------------------------
		// ボーンのワールド座標を求める
		//--------------------------------------------------
		public Vector3 GetWorldPosition(int index)
		{
			Vector3 worldPos = Vector3.zero;

			// Applies each bone's local transform matrix to the origin, from this bone outward,
			// then applies the root Transform's local-to-world matrix.
			for(Bone bone = _bones[index]; bone != null; bone = bone.GetParent())
			{
				Matrix4x4 m;
				bone.GetTransformMatrix(out m);

				worldPos = m.MultiplyPoint3x4(worldPos);
			}

			return _rootTransform.localToWorldMatrix.MultiplyPoint3x4(worldPos);
		}
		
		//--------------------------------------------------
		// ボーンのワールド行列を求める
		//--------------------------------------------------
		public void GetWorldMatrix(int index, out Matrix4x4 worldMatrix)
		{
			worldMatrix = Matrix4x4.identity;

			// Uses the same upward walk as GetWorldPosition but keeps the full matrix, then
			// prefixes the root Transform's matrix.
			for (Bone bone = _bones[index]; bone != null; bone = bone.GetParent())
			{
				Matrix4x4 tempMatrix;
				Matrix4x4 outMatrix;

				bone.GetTransformMatrix(out tempMatrix);
				Matrix4x4Extension.Multiply(ref tempMatrix, ref worldMatrix, out outMatrix);

				worldMatrix = outMatrix;
			}

			worldMatrix = _rootTransform.localToWorldMatrix * worldMatrix;
		}
		
		//--------------------------------------------------
		// ボーン数を取得する
		//--------------------------------------------------
		public int GetBoneCount()
		{
			return _bones.Count;
		}
		
		//--------------------------------------------------
		// ボーンサーフェイスを取得する
		//--------------------------------------------------
		public Bone GetBone(int index)
		{
			return _bones[index];
		}
		
		//--------------------------------------------------
		// ボーンサーフェイスを取得する
		//--------------------------------------------------
		public Bone GetBone(string name)
		{
			int index = GetBoneIndex(name);
			
			return (index > -1 ? _bones[index] : null);
		}
		
		//--------------------------------------------------
		// ボーンの名前を取得する
		//--------------------------------------------------
		public string GetBoneName(int index)
		{
			return _bones[index].GetName();
		}
		
		//--------------------------------------------------
		// ボーンのインデックスを取得する
		//--------------------------------------------------
		public int GetBoneIndex(string name)
		{
			// A linear search that returns the first bone with that name, or -1; GetBone(string)
			// maps -1 to null.
			for(int i = 0, n = _bones.Count; i < n; i++)
			{
				Bone bone = _bones[i];
				
				if(bone.GetName() == name)
				{
					return i;
				}
			}
			
			return -1;
		}
		
		//--------------------------------------------------
		// ロケータの数を取得する
		//--------------------------------------------------
		public int GetLocatorCount()
		{
			return _locators.Count;
		}
		
		//--------------------------------------------------
		// ロケータ座標Transformを取得する
		//--------------------------------------------------
		public Transform GetLocator(string name)
		{
			int index = GetLocatorIndex(name);
			
			return (index > -1 ? _locators[index].transform : null);
		}
		
		//--------------------------------------------------
		// ロケータのインデックスを取得する
		//--------------------------------------------------
		public int GetLocatorIndex(string name)
		{
			// The same search over locators; GetLocator returns null when the name is absent.
			for(int i = 0, n = _locators.Count; i < n; i++)
			{
				Locator locator = _locators[i];
				
				if(locator.name == name)
				{
					return i;
				}
			}
			
			return -1;
		}
		
		/// <summary>
		/// Replaces the bone list with the given bone's subtree and reassigns indices in
		/// depth-first order.
		/// </summary>
		public void RegisterBones(Bone bone)
		{
			_bones.Clear();
			RegisterBone(bone);
			
			_worldMatrixs = new Matrix4x4[_bones.Count];
		}
		
		public Transform GetRootTransform()
		{
			return _rootTransform;
		}
		
		private void RegisterBone(Bone bone)
		{
			// The bone takes the next index before its children are visited, which gives the
			// parent-before-child order that CalcBone relies on.
			int index = _bones.Count;
			
			bone.SetIndex(index);
			_bones.Add(bone);
			
			for(int i = 0; i < bone.GetChildCount(); i++)
			{
				RegisterBone(bone.GetChild(i));
			}
		}
		
		private Bone AddBone(Transform boneTransform, string boneName, Bone parentBone, Bone.Flag flag)
		{
			// Only leaves can be locators; a leaf without the suffix still becomes a bone, named
			// after its transform.
			if(boneTransform.childCount == 0)
			{// 子供がいない（ロケーター）
				boneName = boneTransform.name;

				if(CharCode.EndsWith(boneName, LocatorSuffixName))
				{
					_locators.Add(new Locator(boneTransform, boneName));

					// Returning null tells callers not to register this transform, and it is never
					// attached to the parent bone.
					return null;
				}
			}
			
			Bone bone = new Bone(boneTransform, boneName);

			bone.SetEnableFlag(~Bone.Flag.BitNone, flag);
			
			if(parentBone != null)
			{
				parentBone.Attach(bone);
			}

			if(flag != Bone.Flag.BitNone)
			{
				// With a flag set, every bone transform is moved directly under the root while
				// keeping its local values.
				boneTransform.SetParent(_rootTransform, false);
			}
			
			for(int i = 0; i < boneTransform.childCount; i++)
			{
				Transform child = boneTransform.GetChild(i);
				
				if(AddBone(child, null, bone, flag) != null)
				{
					if(flag != Bone.Flag.BitNone)
					{
						// The reparented child has left this transform, which shifts later
						// children down one slot, so stepping back keeps the next one from being
						// skipped. With children A and B, moving A leaves B at index 0, which the
						// loop visits next.
						i--;
					}
				}
			}
			
			return bone;
		}

		private void CalcRootBone()
		{
			if(_bones.Count < 1)
			{
				return;
			}

			Bone rootBone = _bones[0];
			Transform rootTransform = rootBone.GetTransform();
			
			rootTransform.localScale = rootBone.GetFinalScale();

			// For a flagged root, its local matrix serves as its world matrix for children to
			// build on; both branches write the same Transform values.
			if(rootBone.GetFlag() != Bone.Flag.BitNone)
			{
				rootBone.GetTransformMatrix(out _worldMatrixs[0]);
				
				rootTransform.localRotation = rootBone.GetLocalRotation();
				rootTransform.localPosition = rootBone.GetLocalPosition();
			}
			else
			{
				rootTransform.localRotation = rootBone.GetLocalRotation();
				rootTransform.localPosition = rootBone.GetLocalPosition();
			}
		}
		
		private void CalcBone()
		{
			// Starts at 1 because bone 0 is handled by CalcRootBone.
			for(int i = 1; i < _bones.Count; i++)
			{
				Bone bone = _bones[i];
				Transform boneTransform = bone.GetTransform();
				
				boneTransform.localScale = bone.GetFinalScale();

				if(bone.GetFlag() != Bone.Flag.BitNone)
				{
					Bone parent = bone.GetParent();
					
					if(parent == null)
					{
						bone.GetTransformMatrix(out _worldMatrixs[i]);
						
						boneTransform.localRotation = bone.GetLocalRotation();
						boneTransform.localPosition = bone.GetLocalPosition();
					}
					else
					{
						Matrix4x4 m;
						
						bone.GetTransformMatrix(out m);
						// The world matrix is the parent's world matrix times this bone's local
						// matrix; its rotation and translation are then written as the Transform's
						// local values.
						Matrix4x4Extension.Multiply(ref _worldMatrixs[parent.GetIndex()], ref m, out _worldMatrixs[i]);

						Quaternion worldRotation;
						QuaternionExtension.CreateFromMatrix(ref _worldMatrixs[i], out worldRotation);
						
						boneTransform.localRotation = worldRotation;
						boneTransform.localPosition = new Vector3(_worldMatrixs[i].m03, 
						                                          _worldMatrixs[i].m13,
						                                          _worldMatrixs[i].m23);
					}
				}
				else
				{
					boneTransform.localRotation = bone.GetLocalRotation();
					boneTransform.localPosition = bone.GetLocalPosition();
				}
			}
		}
	}
}
