/*
 * Caches loaded files in a fixed number of slots keyed by file name, evicting the least recently
 * used entry when all slots are full. startLoading returns the cached IResource for a known name
 * or loads it into a free or freed slot; each ManagedFile records its name, load-order id and the
 * unscaled time its resource was last handed out, which drives eviction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/**
 * ÉäÉ\Å[ÉXìYïtÇÃä«óù
 */
namespace Briletro {
	public class UIResourceManager {
		private ManagedFile[] managedFile;
		private string imagePath;
		/// <summary>
		/// Load-order stamp given to each new file; eviction uses it to break ties between files
		/// last used at the same time.
		/// </summary>
		private int resourceId=1;										// î‘çÜÇégÇ¢å¸ÇØÇ…ë´Ç∑ÇÊÇ§Ç…

		// Cache sizes of the screens that name theirs: the card information loads image, alpha and frame.
		public enum ID {
			AlstCardInfo = 3,
		}

		public UIResourceManager(int size, string imagePath){
			managedFile = new ManagedFile[size];
			this.imagePath = imagePath;
		}

		public UIResourceManager(int size) : this(size, "ui/")
		{
		}

		public void deleteAll(){
			for(int i=0;i<managedFile.Length;i++){
				delete(i);
			}
		}

		public IResource startLoading(string fileName){
			int index;

			index = searchIndexByFileName( fileName );

			// Not cached: the first pass takes a blank slot if there is one, otherwise evicts one,
			// and the second pass then finds the freed slot.
			if( index == -1 ){
				for(int i=0;i<2;i++){
					//ñ≥Ç¢èÍçáÇÕãÛÇ¢ÇƒÇ¢ÇÈèÍèäÇíTÇ∑
					index = searchBlankIndex();
					if(index != -1){
						managedFile[index] = new ManagedFile();
						managedFile[index].startLoading( fileName, imagePath, resourceId );

						//resourceIdÇåàÇﬂÇÈ
						resourceId++;
						// Wraps back to 1 before reaching Int32.MaxValue, so incrementing never
						// overflows.
						if(resourceId>=Int32.MaxValue-1)resourceId = 1;

						break;
					}
				
					//ãÛÇ¢ÇƒÇ¢ÇÈèÍèäìôÇÕñ≥Ç¢èÍçáÇÕç≈Ç‡égÇÌÇÍÇƒÇ»Ç¢ÇáÃÇíTÇ∑
					index = searchMostUnusefulIndex();
					//Ç∑Ç◊ÇƒégÇÌÇÍÇƒÇ¢ÇÈèÍçáÇÕè¡Ç∑
					if(index==-1){
						// Reached when no slot exists, as with size 0; a full array yields an
						// eviction candidate.
						return null;
					}
					delete(index);
				}
			}

			// getIResource also stamps the last-used time, so returning a cached file keeps it
			// from eviction longer.
			return managedFile[index].getIResource();
		}

		private void delete(int index){
			if(managedFile[index]!=null){
				managedFile[index].dispose();
				managedFile[index] = null;
			}
		}

		/**
		 * ãÛÇ¢ÇƒÇ¢ÇÈèÍèäÇíTÇµÇƒÇøÇÂÇ¡ÇÀÇÔÇ¶ÇÈ
		 */
		private int searchBlankIndex(){
			int fileIndex = -1;
			for(int i=0;i<managedFile.Length;i++){
				if(managedFile[i]==null){
					fileIndex = i;
					break;
				}
			}
			return fileIndex;
		}

		/**
		 * ÉtÉ@ÉCÉãñºÇ©ÇÁópà”Ç≥ÇÍÇƒÇ¢ÇÈèÍèäÇíTÇ∑
		 */
		private int searchIndexByFileName(string _fileName){
			int fileIndex = -1;
			if( _fileName != null ){
				for(int i=0;i<managedFile.Length;i++){
					if(managedFile[i]!=null){
						if(_fileName == managedFile[i].getFileName()){
							fileIndex = i;
							break;
						}
					}
				}
			}
			return fileIndex;
		}

		/**
		 * ç≈Ç‡égÇéÊÇ¡ÇƒÇ¢Ç»Ç¢èÍèäÇíTÇ∑
		 */
		private int searchMostUnusefulIndex(){
			// Picks the smallest last-used time; on a tie the smaller resourceId, the earlier
			// load, loses its slot. E.g. two files last used at 5.0 with ids 3 and 7: the slot
			// with id 3 is chosen.
			float mostUnusefullTime = float.MaxValue;
			int fileIndex = -1;
			int indexResourceId = int.MaxValue;
			ManagedFile managedFile;

			for(int i=0;i<this.managedFile.Length;i++){
				managedFile = this.managedFile[i];
				if(managedFile!=null){
					if(managedFile.getLastUsedTime() < mostUnusefullTime){
						mostUnusefullTime = managedFile.getLastUsedTime();
						fileIndex = i;
						indexResourceId = managedFile.getResourceId();
					}else if(managedFile.getLastUsedTime() == mostUnusefullTime){
						if(managedFile.getResourceId() < indexResourceId){
							mostUnusefullTime = managedFile.getLastUsedTime();
							fileIndex = i;
							indexResourceId = managedFile.getResourceId();
						}
					}
				}
			}
			return fileIndex;
		}

		private class ManagedFile{
			private string fileName;					// Ç±ÇÃmangedFileÇÃÉtÉ@ÉCÉãñº
			private IResource iResource;				// ñ{ëÃ
			private float lastUsedTime;					// ç≈å„égÇ¡ÇΩéûä‘
			private int resourceId;						// Ç±ÇÃãâäÇ…égÇÌÇÍÇΩâÒêîÅ@ÅiÇøÇ·ÇÒÇ∆ÇÆäÆë¢ÅAÇ±Ç±Ç≈Ç‡resourceIdÇégÇ§Ç±Ç∆Ç…ÇµÇΩÅj

			public ManagedFile(){
			}

			public void startLoading(string _fileName, string _imagePath, int _resourceId){
				fileName = _fileName;
				iResource = ResourceManager.Load(_imagePath+fileName);
				resourceId = _resourceId;
			}

			public void dispose(){
				ResourceManager.UnloadImmidiate(iResource);					// Ç±Ç±ÇÕîèÇ™éÊÇÍÇΩÇ∆Ç´Ç…ê˘å‰ÇµÇΩéûÇÕÇ∑Ç®Ç≥ÇÍÅAiResourceÅ¶Ç±ÇÍÇÕStaticÇ≥ÇÍÇƒÇ¢ÇÈÇÃÅB
				iResource = null;
			}

			public bool isLoadingFinished(){
				if(iResource == null){
					return false;
				}else{
					return iResource.IsReady();
				}
			}

			public string getFileName(){
				return fileName;
			}

			public IResource getIResource(){
				// Unscaled time keeps the eviction order right while the game's time scale is
				// paused or altered.
				lastUsedTime = Time.unscaledTime;
				return iResource;
			}

			public float getLastUsedTime(){
				return lastUsedTime;
			}

			public int getResourceId(){
				return resourceId;
			}
		}
	}

}
