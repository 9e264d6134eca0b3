/*
 * Builds blend trees over an AnimationSystem from playable records and drives their state weights
 * each frame from two shared blend parameters. Create makes the parameters first, then groups
 * consecutive records with the same id into one tree of the record's type, with one child per
 * record whose animation group is found. Callers set parameter values and switch trees on by id.
 * Update recomputes weights only in enabled trees and only for parameters that changed since the
 * last frame, then stores the current values. Destroy switches every enabled tree off, returning
 * its states to layer 0 with zero weight.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro {
public class AnimationPlaybleGraph
{
	/// <summary>
	/// Holds one blend value and the value seen at the end of the last graph Update, so trees can
	/// skip work when nothing moved.
	/// </summary>
	class BlendParameter
	{
		public float blendValue;
		private float prevBlendValue;
		
		public BlendParameter(AnimationBlendParameterType  inBlendParamType)
		{
			SetForceUpdate();
		}
		
		public void SetForceUpdate()
		{
			// Setting the previous value to float.MinValue makes the next IsChanged report a
			// change for any ordinary value, so trees reapply their weights.
			prevBlendValue = float.MinValue;
		}
		
		public void PostUpdate()
		{
			prevBlendValue = blendValue;
		}
		
		public bool IsChanged()
		{
			return (blendValue != prevBlendValue);
		}
		
	}

	struct BlendTreeChild
	{
		public int stateNameHash;
		public Vector2 position;
		
		public float threshold { get { return position.x; } }
	}

	abstract class BlendTreeBase
	{
		public int blendTreeId;
		
		protected List<BlendTreeChild> children;
		
		private bool isEnabled;
		
		public abstract void Init();
		public abstract void SetForceUpdate();
		public abstract void Update(AnimationSystem animation);

		/// <summary>
		/// Enabling moves every child state onto the blend-tree layer and forces an update, so the
		/// next Update writes weights even if the parameter is unchanged. Disabling zeroes each
		/// child's weight, disables it and returns it to layer 0. Repeating the current flag does
		/// nothing.
		/// </summary>
		public void SetEnabled(bool b, AnimationSystem animation)
		{
			if(isEnabled == b) return;
			isEnabled = b;
			
			if(b) {
				// ON.
				for(int i = 0, n = children.Count; i < n; ++i) {
					int id = children[i].stateNameHash;
					animation.SetLayer(id, BlendTreeMotionLayer);
				}
				SetForceUpdate();
			} else {
				// OFF.
				for(int i = 0, n = children.Count; i < n; ++i) {
					int id = children[i].stateNameHash;
					animation.SetWeight(id, 0f);
					animation.SetEnabled(id, false);
					animation.SetLayer(id, 0);
				}
			}
		}

		public bool IsEnabled()
		{
			return isEnabled;
		}

		/// <summary>
		/// A state is enabled only while its weight is above zero. A weight of zero or less
		/// disables a state that is enabled and leaves a disabled one alone.
		/// </summary>
		protected void SetWeight(int stateNameHash, float blendWeight, AnimationSystem animation)
		{
			if(blendWeight > 0) {
				if(!animation.IsEnabled(stateNameHash))
					animation.SetEnabled(stateNameHash, true);
				animation.SetWeight(stateNameHash, blendWeight);
			} else if(animation.IsEnabled(stateNameHash)) {
				animation.SetWeight(stateNameHash, 0f);
				animation.SetEnabled(stateNameHash, false);
			}
		}
	}
	
	/// <summary>
	/// Blends the two neighbouring children whose thresholds bracket the parameter. Children must
	/// be in ascending threshold order; Init needs at least one child and Update needs at least
	/// two.
	/// </summary>
	class BlendTreeSimple1D : BlendTreeBase
	{
		private BlendParameter blendParam;
		private float blendValueRangeMin;
		private float blendValueRangeMax;
		private int currentIndex;
		
		public BlendTreeSimple1D(List<BlendTreeChild> inChildren, BlendParameter inBlendParam)
		{
			this.children = inChildren;
			blendParam = inBlendParam;
		}
	
		public override void Init()
		{
			// The first and last thresholds become the clamp range for the parameter.
			blendValueRangeMin = children[0].threshold;
			blendValueRangeMax = children[children.Count-1].threshold;
			currentIndex = 0;
		}
		
		public override void SetForceUpdate()
		{
			blendParam.SetForceUpdate();
		}
	
		public override void Update(AnimationSystem animation)
		{
			if(!blendParam.IsChanged()) return;
			
			float blendValue = Mathf.Clamp(blendParam.blendValue, blendValueRangeMin, blendValueRangeMax);
			int nextIndex = currentIndex;
			float rate = 1f;
			
			// Takes the first segment that contains the value. With thresholds 0, 1, 2 and value
			// 1.5, segment 1..2 matches, so rate = 0.5 and nextIndex = 1, and children 1 and 2
			// each get weight 0.5. Equal thresholds keep rate 1, which gives the upper child full
			// weight; if no segment matches, the current pair is kept with rate 1.
			float prevValue = children[0].threshold;
			for(int i = 1, n = children.Count; i < n; ++i) {
				float value = children[i].threshold;
				if(prevValue <= blendValue && blendValue <= value) {
					if(value > prevValue) {
						rate = (blendValue-prevValue)/(value-prevValue);
					}
					nextIndex = i-1;
					break;
				}
				prevValue = value;
			}
			
			// If the pair is the same, only its two weights change. Otherwise the child that
			// leaves the pair is zeroed first: moving up one segment zeroes the old lower child,
			// moving down one zeroes the old upper child, and a longer jump zeroes both.
			if(nextIndex == currentIndex) {
				SetWeight(children[nextIndex  ].stateNameHash, 1f - rate, animation);
				SetWeight(children[nextIndex+1].stateNameHash,       rate, animation);
			} else {
				if(nextIndex == currentIndex-1) {
					SetWeight(children[currentIndex+1].stateNameHash, 0f, animation);
				} else if(nextIndex == currentIndex+1) {
					SetWeight(children[currentIndex  ].stateNameHash, 0f, animation);
				} else {
					// leap reset.
					SetWeight(children[currentIndex  ].stateNameHash, 0f, animation);
					SetWeight(children[currentIndex+1].stateNameHash, 0f, animation);
				}
				SetWeight(children[nextIndex  ].stateNameHash, 1f - rate, animation);
				SetWeight(children[nextIndex+1].stateNameHash,       rate, animation);
				currentIndex = nextIndex;
			}
		}
	}
	
	class BlendTreeSimpleDirectional2D : BlendTreeBase
	{
		public BlendTreeSimpleDirectional2D(List<BlendTreeChild> inChildren, BlendParameter inBlendParam1, BlendParameter inBlendParam2)
		{
			this.children = inChildren;
		}
	
		public override void Init()
		{
		}
		
		public override void SetForceUpdate()
		{
		}
	
		public override void Update(AnimationSystem animation)
		{
		}
	}

	class BlendTreeFreeformDirectional2D : BlendTreeBase
	{
		public BlendTreeFreeformDirectional2D(List<BlendTreeChild> inChildren, BlendParameter inBlendParam1, BlendParameter inBlendParam2)
		{
			this.children = inChildren;
		}
	
		public override void Init()
		{
		}
		
		public override void SetForceUpdate()
		{
		}
	
		public override void Update(AnimationSystem animation)
		{
		}
	}
	
	class BlendTreeFreeformCartesian2D : BlendTreeBase
	{
		public BlendTreeFreeformCartesian2D(List<BlendTreeChild> inChildren, BlendParameter inBlendParam1, BlendParameter inBlendParam2)
		{
			this.children = inChildren;
		}
	
		public override void Init()
		{
		}
		
		public override void SetForceUpdate()
		{
		}
	
		public override void Update(AnimationSystem animation)
		{
		}
	}

	/// <summary>
	/// Child i takes its weight from blendParams[i], clamped to 0..1. Only children whose parameter
	/// changed are rewritten, and states are not enabled or disabled here.
	/// </summary>
	class BlendTreeDirect : BlendTreeBase
	{
		private List<BlendParameter> blendParams;
		
		public BlendTreeDirect(List<BlendTreeChild> inChildren, List<BlendParameter> inBlendParams)
		{
			this.children    = inChildren;
			this.blendParams = inBlendParams;
		}
	
		public override void Init()
		{
		}
		
		public override void SetForceUpdate()
		{
			for(int i = 0, n = blendParams.Count; i < n; ++i) {
				blendParams[i].SetForceUpdate();
			}
		}
	
		public override void Update(AnimationSystem animation)
		{
			for(int i = 0, n = children.Count; i < n; ++i) {
				if(blendParams[i].IsChanged()) {
					float blendValue = Mathf.Clamp01(blendParams[i].blendValue);
					animation.SetWeight(children[i].stateNameHash, blendValue);
				}
			}
		}
	}


	// --------------
	private const int BlendTreeMotionLayer = 1;
	
	private AnimationSystem animation;
	private List<BlendTreeBase> blendTrees;
	private BlendParameter[] blendParams;

	public AnimationPlaybleGraph()
	{
	}
	
	public void Create(AnimationPlayableList animPlayableList, AnimationSystem inAnimation)
	{
		animation = inAnimation;
		CreateBlendParam(animPlayableList);
		CreateBlendTree(animPlayableList);
	}
		
	public void Destroy()
	{
		// animation is null before Create and after Destroy, so Destroy and Update do nothing then
		// and a second Destroy is harmless.
		if(animation != null) {
			// reset animation-layer and weight-value.
			for(int i = 0, n = blendTrees.Count; i < n; ++i) {
				BlendTreeBase blendTree = blendTrees[i];
				if(blendTree.IsEnabled()) {
					blendTree.SetEnabled(false, animation);
				}
			}
			blendTrees = null;
			animation = null;
		}
	}
	
	public void Update()
	{
		if(animation != null) {
			for(int i = 0, n = blendTrees.Count; i < n; ++i) {
				BlendTreeBase blendTree = blendTrees[i];
				if(blendTree.IsEnabled()) {
					blendTree.Update(animation);
				}
			}
			
			// PostUpdate must follow the tree updates: run first, it would make IsChanged see no
			// change and weights would never move.
			for(int i = 0; i < blendParams.Length; ++i) {
				blendParams[i].PostUpdate();
			}
		}
	}

	[System.Diagnostics.Conditional("_DEBUG")]
	public void Dump(string tag)
	{
	}


	private void CreateBlendParam(AnimationPlayableList animPlayableList)
	{
		// Two parameters, for enum values 0 and 1; GetBlendParam and SetBlendParam index this
		// array by the enum's integer value.
		blendParams = new BlendParameter[2];
		for(int i = 0; i < blendParams.Length; ++i) {
			AnimationBlendParameterType  blendParamType = (AnimationBlendParameterType)i;
			BlendParameter blendParam = new BlendParameter(blendParamType);
			blendParam.blendValue = 0f;
			blendParams[i] = blendParam;
		}
	}

	private void CreateBlendTree(AnimationPlayableList animPlayableList)
	{
		if(blendTrees == null) {
			blendTrees = new List<BlendTreeBase>();
		} else {
			blendTrees.Clear();
		}

		List<BlendTreeChild> currentChildren = null;
		List<BlendParameter> currentBlendParams = null;
		// A new tree starts whenever a record's id differs from the previous record's. Because the
		// tracked id starts at 0, records with id 0 at the start open no tree and are skipped.
		int blendTreeId = 0;
		for(int i = 0; i < animPlayableList.records.Length; ++i) {
			var anim = animPlayableList.records[i];
			if(anim.id != blendTreeId) {
				blendTreeId = anim.id;
				currentChildren = new List<BlendTreeChild>();
				currentBlendParams = null;
				BlendTreeBase blendTree;
				switch(anim.blendTreeType) {
				case AnimationBlendTreeType.Simple1D:
					blendTree = new BlendTreeSimple1D(currentChildren, GetBlendParam(anim.blendParamType1));
					break;
				case AnimationBlendTreeType.SimpleDirectional2D:
					blendTree = new BlendTreeSimpleDirectional2D(currentChildren, GetBlendParam(anim.blendParamType1), GetBlendParam(anim.blendParamType2));
					break;
				case AnimationBlendTreeType.FreeformDirectional2D:
					blendTree = new BlendTreeFreeformDirectional2D(currentChildren, GetBlendParam(anim.blendParamType1), GetBlendParam(anim.blendParamType2));
					break;
				case AnimationBlendTreeType.FreeformCartesian2D:
					blendTree = new BlendTreeFreeformCartesian2D(currentChildren, GetBlendParam(anim.blendParamType1), GetBlendParam(anim.blendParamType2));
					break;
				case AnimationBlendTreeType.Direct:
					currentBlendParams = new List<BlendParameter>();
					blendTree = new BlendTreeDirect(currentChildren, currentBlendParams);
					break;
				default: continue;
				}
				blendTree.blendTreeId = anim.id;
				blendTrees.Add(blendTree);
			}
			
			if(currentChildren == null) continue;
			
			var animGroup = animation.SearchAnimationGroup(anim.animGroupId);
			if(animGroup != null) {
				BlendTreeChild child;
				child = new BlendTreeChild();
				// Each child stands for the first animation name hash of its group; a record whose
				// group is not found adds no child.
				child.stateNameHash = animGroup.animNameHashes[0];
				child.position = anim.position;
				
				// keep.
				currentChildren.Add(child);
			}
			
			if(currentBlendParams != null) {
				// 1 param per child, only Direct simple-add to paramList.
				currentBlendParams.Add(GetBlendParam(anim.blendParamType1));
			}
		}
		
		// Init runs only after all children are gathered, because Simple1D reads its end
		// thresholds there.
		for(int i = 0, n = blendTrees.Count; i < n; ++i) {
			blendTrees[i].Init();
		}
	}

	public void SetEnabled(int blendTreeId, bool b)
	{
		// Only the first tree with a matching id is switched; an unknown id is ignored.
		if(blendTrees == null) return;
		
		for(int i = 0, n = blendTrees.Count; i < n; ++i) {
			BlendTreeBase blendTree = blendTrees[i];
			if(blendTree.blendTreeId == blendTreeId) {
				blendTree.SetEnabled(b, animation);
				break;
			}
		}
	}
	
	private BlendParameter GetBlendParam(AnimationBlendParameterType blendParamType)
	{
		return blendParams[(int)blendParamType];
	}
	
	public void SetBlendParam(AnimationBlendParameterType blendParamType, float blendValue)
	{
		// A value set before Create is dropped.
		if(blendParams == null) return;
		
		blendParams[(int)blendParamType].blendValue = blendValue;
	}

}


} // namespace Briletro
