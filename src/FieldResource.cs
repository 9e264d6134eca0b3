/*
 * Holds the handles for the field's shared effect and model resources and tracks whether they are
 * ready. `Load` requests a fixed set of 28 resources, and `IsReady` is polled until all of them
 * report ready. `Destroy` releases them in the reverse of `Load`'s order and nulls each field.
 * Stamp images are loaded on request and cached by file name. They can be released on their own
 * through `UnloadStamp` and have their own readiness check. A guide effect is loaded lazily and
 * released only by `Destroy`.
 */
using System.Collections.Generic;

namespace Briletro
{
	public class FieldResource
	{
		public IResource warpEffectResource;
		public IResource matchingEffectResource;
		public IResource warp2EffectResource;
		public IResource likeEffectResource;
		public IResource jobLevelUpEffectResource;
		public IResource combatEffectResource;
		public IResource questAnnounceEffectResource;
		public IResource healEffectResource;
		public IResource presentEffectResource;
		public IResource jobChangeEffectResource;
		public IResource actionEventResource;
		public IResource fishingResource;
		public IResource miningResource;
		public IResource naviGuideEffectResource;
		public IResource uiQuestClearEffectResource;
		public IResource uiQuestStartEffectResource;
		public IResource uiBuildSuccessEffectResource;
		public IResource uiBuildGreatSuccessEffectResource;
		public IResource housingWarpEffectResource;
		public IResource housingWarp2EffectResource;

		private IResource _guideResource;
		/// <summary>
		/// These array sizes must match the indexes `Load` fills. `IsReady` and `Destroy` loop over
		/// `Length`, so an extra unfilled slot would be null when `IsReady` calls into it.
		/// </summary>
		public IResource[] treasureResources = new IResource[3];
		public IResource[] harvestResources = new IResource[3];
		public IResource[] noticeEffectResource = new IResource[2];

		/// <summary>
		/// Keyed by the file name as passed to `LoadStamp`, without the "ui/" prefix.
		/// </summary>
		private Dictionary<string, IResource> _stampResources = new Dictionary<string, IResource>();

		public FieldResource()
		{
		}
		
		/// <summary>
		/// Only requests the loads and returns immediately. Callers poll `IsReady` to learn when
		/// every handle is usable. Calling `Load` again replaces the handles without unloading the
		/// earlier ones.
		/// </summary>
		public void Load()
		{
			warpEffectResource = ResourceManager.Load( "effects/field_symbol_1" );
			matchingEffectResource = ResourceManager.Load( "effects/field_symbol_2" );
			warp2EffectResource = ResourceManager.Load( "effects/field_symbol_6" );
			likeEffectResource = ResourceManager.Load( "effects/field_lvup_2" );
			jobLevelUpEffectResource = ResourceManager.Load( "effects/field_lvup_1" );
			combatEffectResource = ResourceManager.Load( "effects/field_symbol_3" );
			questAnnounceEffectResource = ResourceManager.Load( "effects/field_ui_cursor_1" );
			healEffectResource = ResourceManager.Load( "effects/btl_common_heal_3" );
			presentEffectResource = ResourceManager.Load( "effects/field_goodwill_1" );
			jobChangeEffectResource = ResourceManager.Load( "effects/field_job_1" );
			treasureResources[0] = ResourceManager.Load( "models/gimmick/treasure_1" );
			treasureResources[1] = ResourceManager.Load( "models/gimmick/treasure_2" );
			treasureResources[2] = ResourceManager.Load( "models/gimmick/treasure_3" );
			harvestResources[0] = ResourceManager.Load( "effects/field_item_1" );
			harvestResources[1] = ResourceManager.Load( "effects/field_item_2" );
			harvestResources[2] = ResourceManager.Load( "effects/field_item_3" );
			actionEventResource = ResourceManager.Load( "effects/field_symbol_5" );
			fishingResource = ResourceManager.Load( "effects/field_symbol_7" );
			miningResource = ResourceManager.Load( "effects/field_item_4" );
			naviGuideEffectResource = ResourceManager.Load( "effects/field_guide_1" );
			uiQuestClearEffectResource = ResourceManager.Load( "effects/system_quest_1" );
			uiQuestStartEffectResource = ResourceManager.Load( "effects/system_quest_2" );
			uiBuildSuccessEffectResource = ResourceManager.Load( "effects/system_custom_1" );
			uiBuildGreatSuccessEffectResource = ResourceManager.Load( "effects/system_custom_2" );
			noticeEffectResource[0] = ResourceManager.Load( "effects/field_ui_info_1" );
			noticeEffectResource[1] = ResourceManager.Load( "effects/field_ui_info_2" );
			housingWarpEffectResource = ResourceManager.Load( "effects/field_symbol_8" );
			housingWarp2EffectResource = ResourceManager.Load( "effects/field_symbol_9" );
		}

		/// <summary>
		/// A repeated file name returns the cached handle and starts no second load. For example,
		/// the first call with "x" loads "ui/x" and stores it under "x", and a later call with "x"
		/// returns that same handle.
		/// </summary>
		public IResource LoadStamp( string filename )
		{
			IResource res;
			if ( !_stampResources.TryGetValue( filename, out res) )
			{
				res = ResourceManager.Load( "ui/" + filename );
				_stampResources.Add( filename, res );
			}
			return res;
		}

		public void UnloadStamp()
		{
			// Stamps use `UnloadImmidiate`, whereas every other resource here uses `Unload`.
			foreach( var e in _stampResources )
				ResourceManager.UnloadImmidiate( e.Value );
			// The cache is cleared, so a later `LoadStamp` with the same name loads the file
			// afresh.
			_stampResources.Clear();
		}

		/// <summary>
		/// Checks only cached stamps and returns true when none have been requested.
		/// </summary>
		public bool IsStampAllReady()
		{
			foreach( var e in _stampResources )
				if ( !e.Value.IsReady() )
					return false;
			return true;
		}

		/// <summary>
		/// Releases stamps first, then the guide effect, then the fixed resources, the exact
		/// reverse of `Load`. Each field is set to null after its unload, so a later `IsReady`
		/// without a new `Load` would hit a null handle.
		/// </summary>
		public void Destroy()
		{
			UnloadStamp();
			// `_guideResource` is null here if `LoadGuideEffect` was never called.
			ResourceManager.Unload( _guideResource );
			_guideResource = null;
			ResourceManager.Unload( housingWarp2EffectResource );
			housingWarp2EffectResource = null;
			ResourceManager.Unload( housingWarpEffectResource );
			housingWarpEffectResource = null;
			for ( int i = 0; i < noticeEffectResource.Length; i++ )
			{
				ResourceManager.Unload( noticeEffectResource[i] );
				noticeEffectResource[i] = null;
			}
			ResourceManager.Unload( uiBuildGreatSuccessEffectResource );
			uiBuildGreatSuccessEffectResource = null;
			ResourceManager.Unload( uiBuildSuccessEffectResource );
			uiBuildSuccessEffectResource = null;
			ResourceManager.Unload( uiQuestStartEffectResource );
			uiQuestStartEffectResource = null;
			ResourceManager.Unload( uiQuestClearEffectResource );
			uiQuestClearEffectResource = null;
			ResourceManager.Unload( naviGuideEffectResource );
			naviGuideEffectResource = null;
			ResourceManager.Unload( miningResource );
			miningResource = null;
			ResourceManager.Unload( fishingResource );
			fishingResource = null;
			ResourceManager.Unload( actionEventResource );
			actionEventResource = null;
			for ( int i = 0; i < harvestResources.Length; i++ )
			{
				ResourceManager.Unload( harvestResources[i] );
				harvestResources[i] = null;
			}
			for ( int i = 0; i < treasureResources.Length; i++ )
			{
				ResourceManager.Unload( treasureResources[i] );
				treasureResources[i] = null;
			}
			ResourceManager.Unload( jobChangeEffectResource );
			jobChangeEffectResource = null;
			ResourceManager.Unload( presentEffectResource );
			presentEffectResource = null;
			ResourceManager.Unload( healEffectResource );
			healEffectResource = null;
			ResourceManager.Unload( questAnnounceEffectResource );
			questAnnounceEffectResource = null;
			ResourceManager.Unload( combatEffectResource );
			combatEffectResource = null;
			ResourceManager.Unload( jobLevelUpEffectResource );
			jobLevelUpEffectResource = null;
			ResourceManager.Unload( likeEffectResource );
			likeEffectResource = null;
			ResourceManager.Unload( warp2EffectResource );
			warp2EffectResource = null;
			ResourceManager.Unload( matchingEffectResource );
			matchingEffectResource = null;
			ResourceManager.Unload( warpEffectResource );
			warpEffectResource = null;
		}
		
		/// <summary>
		/// Requires `Load` to have run, since every field is dereferenced without a null check.
		/// Checks the 28 resources from `Load` and returns false at the first one not ready.
		/// Neither the stamps nor the guide effect are included.
		/// </summary>
		public bool IsReady()
		{
			if ( !housingWarp2EffectResource.IsReady() )
				return false;
			if ( !housingWarpEffectResource.IsReady() )
				return false;
			for ( int i = 0; i < noticeEffectResource.Length; i++ )
			{
				if ( !noticeEffectResource[i].IsReady() )
					return false;
			}
			if ( !uiBuildGreatSuccessEffectResource.IsReady() )
				return false;
			if ( !uiBuildSuccessEffectResource.IsReady() )
				return false;
			if ( !uiQuestStartEffectResource.IsReady() )
				return false;
			if ( !uiQuestClearEffectResource.IsReady() )
				return false;
			if ( !naviGuideEffectResource.IsReady() )
				return false;
			if ( !miningResource.IsReady() )
				return false;
			if ( !fishingResource.IsReady() )
				return false;
			if ( !actionEventResource.IsReady() )
				return false;
			for ( int i = 0; i < harvestResources.Length; i++ )
			{
				if ( !harvestResources[i].IsReady() )
					return false;
			}
			for ( int i = 0; i < treasureResources.Length; i++ )
			{
				if ( !treasureResources[i].IsReady() )
					return false;
			}
			if ( !jobChangeEffectResource.IsReady() )
				return false;
			if ( !presentEffectResource.IsReady() )
				return false;
			if ( !healEffectResource.IsReady() )
				return false;
			if ( !questAnnounceEffectResource.IsReady() )
				return false;
			if ( !combatEffectResource.IsReady() )
				return false;
			if ( !jobLevelUpEffectResource.IsReady() )
				return false;
			if ( !likeEffectResource.IsReady() )
				return false;
			if ( !warp2EffectResource.IsReady() )
				return false;
			if ( !matchingEffectResource.IsReady() )
				return false;
			if ( !warpEffectResource.IsReady() )
				return false;
			return true;
		}
		
		/// <summary>
		/// Loads the guide effect on first call and returns the same handle after that, until
		/// `Destroy` clears it.
		/// </summary>
		public IResource LoadGuideEffect()
		{
			if ( _guideResource == null )
				_guideResource = ResourceManager.Load( "effects/system_guide_2" );
			return _guideResource;
		}
	}
}
