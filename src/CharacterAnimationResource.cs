/*
 * Loads animation resources through ResourceManager in separate groups, hands them to an
 * AnimationSystem, and later takes them back out and unloads them. The groups are the group, event
 * and blend data files, the common clips, and the battle, one-shot-kill, map-action and pet common
 * clips. Each group goes through Load, then a readiness check (IsReady, IsBattleReady,
 * IsOneShotKillReady or IsPetCommonMotionReady), then Apply, and finally Destroy or the overall
 * Destroy. The battle, one-shot-kill and pet common groups keep init flags so that a repeat Load
 * or Apply does nothing until their Destroy clears the flag. As a struct, each method changes only
 * the instance it is called on, and a copy keeps its own handles and flags.
 */
using System;
using UnityEngine;
namespace Briletro
{
	public struct CharacterAnimationResource
	{
		public const string CommonResName = "common";
		public const string AnimGroupResName = "anim_group.bin";
		public const string AnimEventResName = "anim_event.bin";
		public const string AnimBlendResName = "anim_blend.bin";
		public const string AnimPlayableGraphResName = "anim_playablegraph.bin";
		/// <summary>
		/// These are handles for each group. Each one stays null until its Load call sets it, and
		/// the matching Unload helper sets it back to null.
		/// </summary>
		private IResource _animCommonResource;
		private IResource _animBattleResource;
		private IResource _animOneShotKillResource;
		private IResource _animMapActionResource;
		private IResource _animPetCommonResource;
		private IResource _animGroupResource;
		private IResource _animEventResource;
		private IResource _animBlendResource;
		public AnimationEventList animEventList;
		public AnimationBlendList animBlendList;
		/// <summary>
		/// Apply sets these flags and Destroy clears them, for the battle, one-shot-kill and pet
		/// common groups. While a flag is set, that group's Load and Apply return at once, so
		/// repeated calls neither reload the resource nor pass its clips again.
		/// </summary>
		private bool _initBattleMotion;
		private bool _initOneShotKillMotion;
		private bool _initPetCommonMotion;
		/// <summary>
		/// These full paths are kept so that Cache can register each resource under the key it was
		/// loaded from.
		/// </summary>
		private string _commonResPath;
		private string _animGroupResPath;
		private string _animEventResPath;
		private string _animBlendResPath;
		/// <summary>
		/// Releases every group and drops the paths and the built event and blend lists. The clip
		/// groups go through Unload, and the group, event and blend data go through
		/// UnloadImmidiate. It removes no clips from an AnimationSystem, so the Destroy*Motion
		/// methods must run first for any clips that were applied.
		/// </summary>
		public void Destroy()
		{
			this.UnloadPetCommonMotion();
			this._initPetCommonMotion = false;
			this.UnloadOneShotKillMotion();
			this._initOneShotKillMotion = false;
			this.UnloadBattleMotion();
			this._initBattleMotion = false;
			this.UnloadMapActionMotion();
			this.UnloadCommonMotion();
			ResourceManager.UnloadImmidiate(this._animBlendResource);
			this._animBlendResource = null;
			ResourceManager.UnloadImmidiate(this._animEventResource);
			this._animEventResource = null;
			ResourceManager.UnloadImmidiate(this._animGroupResource);
			this._animGroupResource = null;
			this._commonResPath = null;
			this._animGroupResPath = null;
			this._animEventResPath = null;
			this._animBlendResPath = null;
			this.animEventList = null;
			this.animBlendList = null;
		}
		/// <summary>
		/// Starts loading three files from one folder. The file name is appended straight to
		/// motionPath, so the path needs its trailing separator: "m/" gives "m/anim_group.bin",
		/// "m/anim_event.bin" and "m/anim_blend.bin".
		/// </summary>
		public void LoadAnimGroup(string motionPath)
		{
			this._animGroupResPath = motionPath + "anim_group.bin";
			this._animGroupResource = ResourceManager.Load(this._animGroupResPath);
			this._animEventResPath = motionPath + "anim_event.bin";
			this._animEventResource = ResourceManager.Load(this._animEventResPath);
			this._animBlendResPath = motionPath + "anim_blend.bin";
			this._animBlendResource = ResourceManager.Load(this._animBlendResPath);
		}
		/// <summary>
		/// Call this once IsReady is true. The group asset goes to the AnimationSystem, and the
		/// event and blend assets are parsed into new lists that replace the earlier ones. A handle
		/// that is null, or whose asset is not yet available, is skipped and leaves its list as it
		/// was.
		/// </summary>
		public void ApplyAnimGroup(AnimationSystem animation)
		{
			if (this._animGroupResource != null)
			{
				UnityEngine.Object resource = this._animGroupResource.GetResource();
				if (resource != null)
				{
					animation.ApplyAnimGroup(resource);
				}
			}
			if (this._animEventResource != null)
			{
				UnityEngine.Object resource2 = this._animEventResource.GetResource();
				if (resource2 != null)
				{
					this.animEventList = new AnimationEventList();
					this.animEventList.Load(resource2);
				}
			}
			if (this._animBlendResource != null)
			{
				UnityEngine.Object resource3 = this._animBlendResource.GetResource();
				if (resource3 != null)
				{
					this.animBlendList = new AnimationBlendList();
					this.animBlendList.Load(resource3);
				}
			}
		}
		/// <summary>
		/// The common clips come from the "common" entry under motionPath, built with the same
		/// plain concatenation as LoadAnimGroup.
		/// </summary>
		public void LoadCommonMotion(string motionPath)
		{
			this._commonResPath = motionPath + "common";
			this._animCommonResource = ResourceManager.Load(this._commonResPath);
		}
		/// <summary>
		/// Passes every asset of the common resource to AddClip. It has no init flag, so each call
		/// passes all the assets again.
		/// </summary>
		public void ApplyCommonMotion(AnimationSystem animation)
		{
			if (this._animCommonResource != null && this._animCommonResource.GetResource() != null)
			{
				UnityEngine.Object[] allAsset = this._animCommonResource.GetAllAsset();
				for (int i = 0; i < allAsset.Length; i++)
				{
					UnityEngine.Object clip = allAsset[i];
					animation.AddClip(clip);
				}
			}
		}
		/// <summary>
		/// Removes each clip by the name of the asset cast to AnimationClip, then unloads the
		/// resource. With a null animation it still unloads but removes no clips. It does nothing
		/// at all if the resource was never loaded.
		/// </summary>
		public void DestroyCommonMotion(AnimationSystem animation)
		{
			if (this._animCommonResource != null)
			{
				if (animation != null && this._animCommonResource.GetResource() != null)
				{
					UnityEngine.Object[] allAsset = this._animCommonResource.GetAllAsset();
					for (int i = 0; i < allAsset.Length; i++)
					{
						UnityEngine.Object a = allAsset[i];
						UnityEngine.AnimationClip animationClip = a as UnityEngine.AnimationClip;
						animation.RemoveClip(animationClip.name);
					}
				}
				this.UnloadCommonMotion();
			}
		}
		/// <summary>
		/// Here motionPath is the full resource path, unlike the common group. An empty path, or a
		/// group that is already applied, leaves the handle as it is.
		/// </summary>
		public void LoadBattleMotion(string motionPath)
		{
			if (this._initBattleMotion)
			{
				return;
			}
			if (motionPath.Length > 0)
			{
				this._animBattleResource = ResourceManager.Load(motionPath);
			}
		}
		/// <summary>
		/// Sets the flag even when the resource was missing or its asset was not ready. A later
		/// call will then not retry until DestroyBattleMotion clears the flag, so check
		/// IsBattleReady first.
		/// </summary>
		public void ApplyBattleMotion(AnimationSystem animation)
		{
			if (this._initBattleMotion)
			{
				return;
			}
			if (this._animBattleResource != null && this._animBattleResource.GetResource() != null)
			{
				UnityEngine.Object[] allAsset = this._animBattleResource.GetAllAsset();
				for (int i = 0; i < allAsset.Length; i++)
				{
					UnityEngine.Object clip = allAsset[i];
					animation.AddClip(clip);
				}
			}
			this._initBattleMotion = true;
		}
		/// <summary>
		/// Unlike DestroyCommonMotion, this needs a non-null animation whenever the asset is
		/// present. It clears the flag in every case, so Load and Apply work again afterwards.
		/// </summary>
		public void DestroyBattleMotion(AnimationSystem animation)
		{
			if (this._animBattleResource != null)
			{
				if (this._animBattleResource.GetResource() != null)
				{
					UnityEngine.Object[] allAsset = this._animBattleResource.GetAllAsset();
					for (int i = 0; i < allAsset.Length; i++)
					{
						UnityEngine.Object a = allAsset[i];
						UnityEngine.AnimationClip animationClip = a as UnityEngine.AnimationClip;
						animation.RemoveClip(animationClip.name);
					}
				}
				this.UnloadBattleMotion();
			}
			this._initBattleMotion = false;
		}
		/// <summary>
		/// Follows the same load rules as LoadBattleMotion, guarded by the one-shot-kill flag.
		/// </summary>
		public void LoadOneShotKillMotion(string motionPath)
		{
			if (this._initOneShotKillMotion)
			{
				return;
			}
			if (motionPath.Length > 0)
			{
				this._animOneShotKillResource = ResourceManager.Load(motionPath);
			}
		}
		/// <summary>
		/// Behaves like ApplyBattleMotion: the flag is set even when the resource is missing.
		/// </summary>
		public void ApplyOneShotKillMotion(AnimationSystem animation)
		{
			if (this._initOneShotKillMotion)
			{
				return;
			}
			if (this._animOneShotKillResource != null && this._animOneShotKillResource.GetResource() != null)
			{
				UnityEngine.Object[] allAsset = this._animOneShotKillResource.GetAllAsset();
				for (int i = 0; i < allAsset.Length; i++)
				{
					UnityEngine.Object clip = allAsset[i];
					animation.AddClip(clip);
				}
			}
			this._initOneShotKillMotion = true;
		}
		public void DestroyOneShotKillMotion(AnimationSystem animation)
		{
			if (this._animOneShotKillResource != null)
			{
				if (this._animOneShotKillResource.GetResource() != null)
				{
					UnityEngine.Object[] allAsset = this._animOneShotKillResource.GetAllAsset();
					for (int i = 0; i < allAsset.Length; i++)
					{
						UnityEngine.Object a = allAsset[i];
						UnityEngine.AnimationClip animationClip = a as UnityEngine.AnimationClip;
						animation.RemoveClip(animationClip.name);
					}
				}
				this.UnloadOneShotKillMotion();
			}
			this._initOneShotKillMotion = false;
		}
		/// <summary>
		/// Has no init flag, so each non-empty path starts a new load and overwrites the stored
		/// handle.
		/// </summary>
		public void LoadMapActionMotion(string motionPath)
		{
			if (motionPath.Length > 0)
			{
				this._animMapActionResource = ResourceManager.Load(motionPath);
			}
		}
		/// <summary>
		/// Passes the clips on every call, because no flag records that they were already applied.
		/// </summary>
		public void ApplyMapActionMotion(AnimationSystem animation)
		{
			if (this._animMapActionResource != null && this._animMapActionResource.GetResource() != null)
			{
				UnityEngine.Object[] allAsset = this._animMapActionResource.GetAllAsset();
				for (int i = 0; i < allAsset.Length; i++)
				{
					UnityEngine.Object clip = allAsset[i];
					animation.AddClip(clip);
				}
			}
		}
		public void DestroyMapActionMotion(AnimationSystem animation)
		{
			if (this._animMapActionResource != null)
			{
				if (this._animMapActionResource.GetResource() != null)
				{
					UnityEngine.Object[] allAsset = this._animMapActionResource.GetAllAsset();
					for (int i = 0; i < allAsset.Length; i++)
					{
						UnityEngine.Object a = allAsset[i];
						UnityEngine.AnimationClip animationClip = a as UnityEngine.AnimationClip;
						animation.RemoveClip(animationClip.name);
					}
				}
				this.UnloadMapActionMotion();
			}
		}
		/// <summary>
		/// Appends "common" to motionPath, unlike the battle and one-shot-kill loaders, which take
		/// the path as given.
		/// </summary>
		public void LoadPetCommonMotion(string motionPath)
		{
			if (this._initPetCommonMotion)
			{
				return;
			}
			if (motionPath.Length > 0)
			{
				this._animPetCommonResource = ResourceManager.Load(motionPath + "common");
			}
		}
		/// <summary>
		/// Returns true when nothing was requested (a null handle) as well as when the load has
		/// finished.
		/// </summary>
		public bool IsPetCommonMotionReady()
		{
			return this._animPetCommonResource == null || this._animPetCommonResource.IsReady();
		}
		public void ApplyPetCommonMotion(AnimationSystem animation)
		{
			if (this._initPetCommonMotion)
			{
				return;
			}
			if (this._animPetCommonResource != null && this._animPetCommonResource.GetResource() != null)
			{
				UnityEngine.Object[] allAsset = this._animPetCommonResource.GetAllAsset();
				for (int i = 0; i < allAsset.Length; i++)
				{
					UnityEngine.Object clip = allAsset[i];
					animation.AddClip(clip);
				}
			}
			this._initPetCommonMotion = true;
		}
		public void DestroyPetCommonMotion(AnimationSystem animation)
		{
			if (this._animPetCommonResource != null)
			{
				if (this._animPetCommonResource.GetResource() != null)
				{
					UnityEngine.Object[] allAsset = this._animPetCommonResource.GetAllAsset();
					for (int i = 0; i < allAsset.Length; i++)
					{
						UnityEngine.Object a = allAsset[i];
						UnityEngine.AnimationClip animationClip = a as UnityEngine.AnimationClip;
						animation.RemoveClip(animationClip.name);
					}
				}
				this.UnloadPetCommonMotion();
			}
			this._initPetCommonMotion = false;
		}
		/// <summary>
		/// Covers the common, map-action, group, event and blend resources. A null handle counts as
		/// ready, so a group that was never requested does not block. The battle, one-shot-kill and
		/// pet common groups have their own checks.
		/// </summary>
		public bool IsReady()
		{
			return (this._animCommonResource == null || this._animCommonResource.IsReady()) && (this._animMapActionResource == null || this._animMapActionResource.IsReady()) && (this._animGroupResource == null || this._animGroupResource.IsReady()) && (this._animEventResource == null || this._animEventResource.IsReady()) && (this._animBlendResource == null || this._animBlendResource.IsReady());
		}
		/// <summary>
		/// Unlike IsReady, this treats a null handle as not ready. It stays false until
		/// LoadBattleMotion has been given a non-empty path.
		/// </summary>
		public bool IsBattleReady()
		{
			return this._animBattleResource != null && this._animBattleResource.IsReady();
		}
		public bool IsOneShotKillReady()
		{
			return this._animOneShotKillResource != null && this._animOneShotKillResource.IsReady();
		}
		/// <summary>
		/// Adds only the common, group, event and blend resources to the cache, each keyed by its
		/// load path. The battle, one-shot-kill, map-action and pet common handles are not added.
		/// </summary>
		public void Cache(ResourceCache cache)
		{
			if (this._animCommonResource != null)
			{
				cache.Add(this._commonResPath, this._animCommonResource);
			}
			if (this._animGroupResource != null)
			{
				cache.Add(this._animGroupResPath, this._animGroupResource);
			}
			if (this._animEventResource != null)
			{
				cache.Add(this._animEventResPath, this._animEventResource);
			}
			if (this._animBlendResource != null)
			{
				cache.Add(this._animBlendResPath, this._animBlendResource);
			}
		}
		/// <summary>
		/// Each Unload helper passes the handle, which may be null, to ResourceManager.Unload and
		/// then clears the field, so later checks treat the group as not loaded.
		/// </summary>
		private void UnloadCommonMotion()
		{
			ResourceManager.Unload(this._animCommonResource);
			this._animCommonResource = null;
		}
		private void UnloadBattleMotion()
		{
			ResourceManager.Unload(this._animBattleResource);
			this._animBattleResource = null;
		}
		private void UnloadOneShotKillMotion()
		{
			ResourceManager.Unload(this._animOneShotKillResource);
			this._animOneShotKillResource = null;
		}
		private void UnloadMapActionMotion()
		{
			ResourceManager.Unload(this._animMapActionResource);
			this._animMapActionResource = null;
		}
		private void UnloadPetCommonMotion()
		{
			ResourceManager.Unload(this._animPetCommonResource);
			this._animPetCommonResource = null;
		}
	}
}
