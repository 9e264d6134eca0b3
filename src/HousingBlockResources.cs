/*
 * Loads model and collider resources for housing objects listed in master data and creates
 * instances of them on request. Load starts every load and sets isLoading. Update clears that flag
 * in the first call where all resources report ready. InstanciateBlock and InstanciateCollider
 * look entries up by id and return null until that resource is ready. Destroy unloads everything.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	///  ブロックに関するリソース管理
	/// </summary>
	public class HousingBlockResources
	{
		/// <summary>
		/// Pairs an id with its resource so MasterHelper.BinarySearch can find it by object id or
		/// collider type.
		/// </summary>
		private class BlockLoader : IdData
		{
			public IResource resource;
			
			public BlockLoader(int inId, IResource inResource)
			{
				this.id = inId;
				this.resource = inResource;
			}
		}
		
		bool _isLoad;
		private BlockLoader[] _aResourceLoader;
		private BlockLoader[] _aColliderLoader;
		
		public bool isLoading { get { return _isLoad; } }
		
		
		public HousingBlockResources()
		{
		}

		public void Load(MasterDatas masterDatas)
		{
			_isLoad = true;
			
			HousingObjectData[] dataArray = masterDatas.masterHousingObjectData.records;
			
			_aColliderLoader = new BlockLoader[]
			{
				new BlockLoader((int)HousingBlockCollider.Block, ResourceManager.Load("models/housing/block_collider/bl_col_box")),
				new BlockLoader((int)HousingBlockCollider.Slope, ResourceManager.Load("models/housing/block_collider/bl_col_slope")),
				new BlockLoader((int)HousingBlockCollider.Ledge, ResourceManager.Load("models/housing/block_collider/bl_col_ledge")),
				new BlockLoader((int)HousingBlockCollider.Retreat, ResourceManager.Load("models/housing/block_collider/bl_col_retreat")),
			};
			
			// Only records with a model name and a Block or Furniture category get a loader; for
			// any other id InstanciateBlock returns null.
			List<BlockLoader> filterList = new List<BlockLoader>();
			for(int i = 0; i < dataArray.Length; i++)
			{
				HousingObjectData temp_data = dataArray[i];
				if(string.IsNullOrEmpty(temp_data.modelName)) continue;
				
				string path = GetFolderPath(temp_data.category);
				if(string.IsNullOrEmpty(path)) continue;
				
				IResource resource = ResourceManager.Load(path + temp_data.modelName);
				filterList.Add(new BlockLoader(temp_data.id, resource));
			}
			_aResourceLoader = filterList.ToArray();
		}
		
		private static string GetFolderPath(HousingObjectCategory category)
		{
			switch(category)
			{
			case HousingObjectCategory.Block:
				return  "models/housing/block/";
				
			case HousingObjectCategory.Furniture:
				return  "models/housing/furniture/";
				
			default: break;
			}
			return null;
		}
		
		/// <summary>
		/// Returns at the first resource that is not ready, so _isLoad is cleared only when every
		/// block and collider resource is ready in the same call.
		/// </summary>
		public void Update()
		{
			if(_isLoad == false) return;
			if(_aResourceLoader == null) return;
			if(_aColliderLoader == null) return;
			
			for(int i = 0; i < _aResourceLoader.Length; i++)
			{
				BlockLoader temp = _aResourceLoader[i];
				if(temp.resource.IsReady() == false) return;
			}
			
			for(int i = 0; i < _aColliderLoader.Length; i++)
			{
				BlockLoader temp = _aColliderLoader[i];
				if(temp.resource.IsReady() == false) return;
			}
			
			_isLoad = false;
		}

		public void Destroy()
		{
			if(_aResourceLoader != null)
			{
				for(int i = 0; i < _aResourceLoader.Length; i++)
				{
					IResource res = _aResourceLoader[i].resource;
					ResourceManager.UnloadImmidiate(res);
				}

				// With the arrays null, Update returns early and instancing no longer has entries
				// to find.
				_aResourceLoader = null;
			}
			
			if(_aColliderLoader != null)
			{
				for(int i = 0; i < _aColliderLoader.Length; i++)
				{
					IResource res = _aColliderLoader[i].resource;
					ResourceManager.UnloadImmidiate(res);
				}

				_aColliderLoader = null;
			}

		}
		
		/// <summary>
		/// A null result means an unknown id or a resource still loading; HousingBlock treats it as
		/// "try again in Update".
		/// </summary>
		public GameObject InstanciateBlock(int object_id)
		{
			BlockLoader find = MasterHelper.BinarySearch<BlockLoader>(object_id, _aResourceLoader);
			if (find == null || find.resource.IsReady() == false) return null;
			return Object.Instantiate(find.resource.GetResource() as GameObject);
		}

		public GameObject InstanciateCollider(HousingBlockCollider col_type)
		{
			BlockLoader find = MasterHelper.BinarySearch<BlockLoader>((int)col_type, _aColliderLoader);
			if (find == null || find.resource.IsReady() == false) return null;
			return Object.Instantiate(find.resource.GetResource() as GameObject);
		}
	}
}
