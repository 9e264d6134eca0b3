/*
 * A reference-counted loader for assets and scenes, served from cached or downloaded AssetBundles
 * or from Resources. Each Load call finds or creates a Resource keyed by filename, adding a
 * reference if one exists, and queues a request object that starts its bundle fetch as soon as it
 * is built. Update must run every frame: it first releases resources waiting for unload, then
 * steps the queued requests in order, and each request runs its completion callback when done.
 * Loaded bundles are shared through _assetBundles with their own reference count, so one bundle
 * can back several resources.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine.SceneManagement;

namespace Briletro
{
    public static class ResourceManager
    {

        /// <summary>
        /// ロード中のリソースリスト.
        /// </summary>
        private static Dictionary<string, Resource> _loadedList = new Dictionary<string, Resource>();

        /// <summary>
        /// アンロード予定リスト.
        /// </summary>
        private static List<Resource> _unloadList = new List<Resource>();
        
        /// <summary>
        /// ロード待ちリソース.
        /// </summary>
        private static List<ResourceRequestAsync> _loadingResource = new List<ResourceRequestAsync>();

        /// <summary>
        /// AssetBundleのキャッシュ.
        /// </summary>
        private static Dictionary<string, AssetBundleResource> _assetBundles = new Dictionary<string, AssetBundleResource>();

        /// <summary>
        /// リクエスト総数.
        /// </summary>
        private static int _requestCount = 0;

        /// <summary>
        /// リクエスト完了リクエスト数.
        /// </summary>
        private static int _progressCount = 0;

        /// <summary>
        /// StartProgress sets this when the queue is non-empty, and Update clears it once the queue
        /// empties. While it is set, each finished request counts toward GetProgress.
        /// </summary>
        public static bool IsDownloading;

        public static void Initialize()
        {
        }

        /// <summary>
        /// Only flushes the deferred unload list. Resources that are still referenced and queued
        /// requests are left as they are.
        /// </summary>
        public static void Terminate()
        {
            Unload();
        }

        public static void Update()
        {
            // アンロードが依頼されているリソースリストを解放.
            Unload();

            float startTime = Time.realtimeSinceStartup;

            for (int i = 0; i < _loadingResource.Count; ++i)
            {
                ResourceRequestAsync array = _loadingResource[i];

                // A request that is still waiting stops the whole pass. Requests therefore finish
                // strictly in queue order, and a slow download holds back everything behind it.
                if (!array.Update())
                {
                    break;
                }

                if (IsDownloading) _progressCount++;

                // 処理の終わったリクエストは破棄
                _loadingResource.RemoveAt(i);
                // Step back so the element that slid into this index is not skipped.
                --i;

                // 60fps程度で停止.
                if (Time.realtimeSinceStartup - startTime >=  (1.0f / 60))
                {
                    // The time budget is checked only after a request completes, so at least one
                    // ready request finishes per call even if it overruns.
                    break;
                }
            }
            if (IsDownloading && _loadingResource.Count == 0)
            {
                IsDownloading = false;
            }
        }

        /// <summary>
        /// Call this after queuing a batch. It records the queue length as the total and restarts
        /// the finished count.
        /// </summary>
        public static void StartProgress()
        {
            _requestCount = _loadingResource.Count;
            if (_requestCount > 0) { IsDownloading = true; }else{ IsDownloading = false; }
            _progressCount = 0;
        }

        /// <summary>
        /// Returns the finished fraction of the recorded total, so 3 of 4 gives 0.75. Requests
        /// queued after StartProgress also count, so the count can pass the total; the clamp keeps
        /// the result at 1. Returns 0 when nothing was queued.
        /// </summary>
        public static float GetProgress()
        {
            float progress = 0.0f;

            if (_requestCount > 0)
            {
                progress = (float)Mathf.Min(_progressCount, _requestCount) / _requestCount;
            }

            return progress;
        }

        /// <summary>
        /// リソースのロード
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <param name="dependency">依存関係を持つかどうか</param>
        /// <param name="complete">ロード完了時のコールバック</param>
        /// <returns></returns>
        public static IResource Load(string filename, bool dependency, ResourceCompleteCallback complete)
        {
            // Plain loads pass assetBundleUnload true, so a non-dependency asset gives up its
            // bundle reference as soon as its assets are loaded.
            IResource resource = LoadAssetInternal(filename, dependency, true, complete);
            return resource;
        }

        public static IResource Load(string filename, bool dependency)
        {
            IResource resource = LoadAssetInternal(filename, dependency, true, null);
            return resource;
        }

        public static IResource Load(string filename, ResourceCompleteCallback complete)
        {
            IResource resource = LoadAssetInternal(filename, false, true, complete);
            return resource;
        }

        public static IResource Load(string filename)
        {
            IResource resource = LoadAssetInternal(filename, false, true, null);
            return resource;
        }

        public static IResource LoadSound(string filename, ResourceCompleteCallback complete)
        {
            // Sounds pass assetBundleUnload false, so they keep their bundle reference until the
            // sound itself is unloaded.
            IResource resource = LoadAssetInternal(filename, false, false, complete);
            return resource;
        }

        public static IResource LoadSound(string filename)
        {
            IResource resource = LoadAssetInternal(filename, false, false, null);
            return resource;
        }

        public static IResource LoadLevel(string filename, string levelName, bool additive, ResourceCompleteCallback complete)
        {
            IResource resource = LoadLevelInternal(filename, levelName, additive, complete);
            return resource;
        }

        public static IResource LoadLevel(string filename, string levelName, bool additive)
        {
            IResource resource = LoadLevelInternal(filename, levelName, additive, null);
            return resource;
        }

        public static int GetDownloadingResourceCount()
        {
            return _loadingResource.Count;
        }

        /// <summary>
        /// 指定のリソースのアンロード
        /// </summary>
        /// <remarks>
        /// Updateで処理されます。
        /// もし即時でアンロードしたい場合は、UnloadImmidiateを使用してください。
        /// </remarks>
        /// <param name="resource">アンロードしたいリソース</param>
        public static void Unload(IResource resource)
        {
            // The argument must come from this manager; any other IResource type yields null from
            // the cast and then throws. Being listed only makes it a candidate: the deferred pass
            // re-checks the count, so a Load of the same file before the next Update keeps it
            // alive.
            if (resource != null)
            {
                Resource rsrc = resource as Resource;
                if (--rsrc.refCount == 0)
                {
                    _unloadList.Add(rsrc);
                }
            }
        }

        /// <summary>
        /// 指定のリソースの即時アンロード
        /// </summary>
        /// <param name="resource">アンロードしたいリソース</param>
        public static void UnloadImmidiate(IResource resource)
        {
            if (resource != null)
            {
                Resource rsrc = resource as Resource;
                if (--rsrc.refCount == 0)
                {
                    // rsrc is typed Resource, so this call binds to the private Unload(Resource)
                    // overload and releases at once instead of queueing.
                    Unload(rsrc);
                    _loadedList.Remove(rsrc.filename);
                }
            }
        }

        public static void UnloadUnusedAssets()
        {
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// キャッシュダンプ
        /// </summary>
        [Conditional("_DEBUG")]
        public static void Dump()
        {
        }

        /// <summary>
        /// リソースのロード.
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <param name="dependency">依存関係を持つか</param>
        /// <param name="assetBundleUnload">AssetBundleの場合Unloadと一緒にAssetBundleも破棄するかどうか</param>
        /// <returns>ロードした結果を格納したクラス</returns>
        private static Resource LoadInternal(string filename, bool dependency, bool assetBundleUnload)
        {
            // ロード済み.
            Resource resource = null;
            // A repeat load of a name already in the table shares the same Resource and adds one
            // reference. The dependency and assetBundleUnload flags from the first load are kept.
            if (_loadedList.TryGetValue(filename, out resource))
            {
                ++resource.refCount;
                return resource;
            }

            // 未ロード.
            resource = new Resource();
            // A new entry holds the creating caller's single reference through refCount's initial
            // value of 1.
            resource.filename = filename;
            resource.dependency = dependency;
            resource.assetBundleUnload = assetBundleUnload;
            _loadedList.Add(filename, resource);

            return resource;
        }

        private static IResource LoadAssetInternal(string filename, bool dependency, bool assetBundleUnload, ResourceCompleteCallback complete)
        {
            Resource resource = LoadInternal(filename, dependency, assetBundleUnload);
            // A request is queued even when the Resource is shared. Its constructor starts no
            // second fetch while the Resource is Loading or Ready, and its Update then reports the
            // existing object.
            _loadingResource.Add(new ResourceRequestAsync(resource, complete));
            return resource;
        }

        private static IResource LoadLevelInternal(string filename, string levelName, bool additive, ResourceCompleteCallback complete)
        {
            // Scenes never take the dependency path and keep their bundle reference, so the bundle
            // is released only when the level resource is unloaded.
            Resource resource = LoadInternal(filename, false, false);
            _loadingResource.Add(new LevelResourceRequestAsync(resource, levelName, additive, complete));
            return resource;
        }
        
        private static void Unload()
        {
            if (_unloadList.Count < 1) { return; }

            for (int i = 0; i < _unloadList.Count; ++i)
            {
                // Only entries whose count is still 0 or less are released. One that was loaded
                // again after being queued is skipped and stays in the table.
                Resource resource = _unloadList[i];

                // アンロード判定.
                if (resource.refCount <= 0)
                {
                    Unload(resource);
                    _loadedList.Remove(resource.filename);
                }
            }

            _unloadList.Clear();
        }

        // 引数のResourceを削除.
        private static void Unload(Resource resource)
        {
            // A resource that is not yet Ready has its pending request cancelled instead; the
            // caller still removes its table entry.
            if (!resource.IsReady())
            {
                resource.CancelRequest();
                return;
            }

            UnityEngine.Object[] allAsset = resource.GetAllAsset();
            // The bundle route covers two cases. One is dependency loads, whose object is the
            // AssetBundle itself; Unity's Object-to-bool conversion makes this test true for a
            // live bundle. The other is downloaded resources that kept their bundle reference,
            // such as sounds and downloaded scenes. The route releases one bundle reference and
            // destroys the assets only when that reference was the last.
            if (resource.resource as AssetBundle || ((resource.downloadResource == true) && (resource.assetBundleUnload == false)))
            {
                UnloadAssetBundle(resource.filename, false, allAsset);
            }
            else if (allAsset != null)
            {
                // Assets are left alone while a bundle with this name is still cached. Otherwise
                // every loaded object, including one from Resources.Load, is destroyed with
                // allowDestroyingAssets set to true.
                if (!HasAssetBundle(resource.filename))
                {
                    foreach (UnityEngine.Object asset in allAsset)
                    {
                        if (asset != null)
                        {
                            UnityEngine.Object.DestroyImmediate(asset, true);
                        }
                    }
                }
            }
            else if (resource.resource as GameObject)
            {
                // GameObjectはアンロードしない.
            }
            else if (resource.resource != null)
            {
                // The last two branches run only when allAsset is null. A GameObject stays loaded;
                // any other object goes back through Resources.UnloadAsset.
                Resources.UnloadAsset(resource.resource);
            }
            resource.resource = null;
        }

        // AssetBundleのUnload
        private static void UnloadAssetBundle(string filename, bool unloadAllLoadedObjects, UnityEngine.Object[] assets)
        {
            // A name with no cached bundle makes this method do nothing.
            AssetBundleResource bundleResource = null;
            if (!_assetBundles.TryGetValue(filename, out bundleResource))
            {
                return;
            }

            // A shared bundle is unloaded only when its last reference goes. In Unity,
            // Unload(false) frees the bundle data but leaves objects already loaded from it, so
            // the passed assets are destroyed first.
            if (--bundleResource.refCount == 0)
            {
                if (assets != null)
                {
                    foreach (UnityEngine.Object asset in assets)
                    {
                        if (asset != null)
                        {
                            UnityEngine.Object.DestroyImmediate(asset, true);
                        }
                    }
                }

                bundleResource.assetBundle.Unload(unloadAllLoadedObjects);
                bundleResource.assetBundle = null;
                _assetBundles.Remove(filename);

            }
        }

        // 引数のAssetBundleがあるかチェック
        private static bool HasAssetBundle(string filename)
        {
            AssetBundleResource bundleResource = null;
            if (!_assetBundles.TryGetValue(filename, out bundleResource))
            {
                return false;
            }
            return true;
        }

        // リソース(内部で使用)
        private class Resource : IResource
        {
            /// <summary>
            /// Goes from None to Loading when a request starts fetching, then to Ready or Cancel in
            /// Finish. Cancel lets a later request start again.
            /// </summary>
            public enum StateId
            {
                None,
                Loading,
                Ready,
                Cancel
            }

            public string filename = null;
            public UnityEngine.Object resource = null;
            public UnityEngine.Object[] allAsset = null;
            public StateId state = StateId.None;
            public bool dependency = false;
            public bool assetBundleUnload = false;
            /// <summary>
            /// True when the bundle path was chosen, whether the bundle was already cached or a
            /// download was started. False means the load uses Resources.Load.
            /// </summary>
            public bool downloadResource = false;
            public IAssetRequestAsync requestContext = null;
            /// <summary>
            /// Load and Unload change this field directly rather than through AddRef or DecRef.
            /// </summary>
            public int refCount = 1;

            public bool IsReady()
            {
                return (state == StateId.Ready);
            }

            public UnityEngine.Object GetResource()
            {
                return resource;
            }

            public UnityEngine.Object[] GetAllAsset()
            {
                return allAsset;
            }

            public int GetRefCount()
            {
                return refCount;
            }

            public int AddRef()
            {
                return ++refCount;
            }

            public int DecRef()
            {
                return --refCount;
            }

            /// <summary>
            /// Acts only while a fetch is pending. For a bundle-backed resource it also gives back
            /// the bundle reference taken for this load.
            /// </summary>
            public void CancelRequest()
            {
                if (requestContext != null)
                {
                    requestContext.Cancel();
                    requestContext = null;

                    if (downloadResource)
                    {
                        ResourceManager.UnloadAssetBundle(filename, false, null);
                    }
                }
            }
        }

        // リソースの非同期ロード.
        private class ResourceRequestAsync
        {
            protected enum StateId
            {
                Start,
                External = 1,
                Internal = 10
            }

            protected Resource resource;
            protected AssetBundle assetBundle;
            /// <summary>
            /// Set by OnCompleteAssetBundle, possibly during construction when the bundle is
            /// already cached. LoadExternalResource polls it.
            /// </summary>
            protected bool downloadDone;
            protected Result downloadResult;
            protected StateId state;
            protected ResourceCompleteCallback complete;

            /// <summary>
            /// The fetch starts here, when Load queues the request, not when Update first reaches
            /// it.
            /// </summary>
            public ResourceRequestAsync(Resource resource, ResourceCompleteCallback complete)
            {
                this.resource = resource;
                this.complete = complete;

                // キャッシュ取得またはダウンロード
                CacheOrDownload();
            }

            public bool Update()
            {
                // A Resource already made Ready by an earlier request is reported at once, so
                // duplicate loads share one object.
                if(resource.refCount > 0 && resource.resource != null && resource.state == Resource.StateId.Ready)
                {
                    if (complete != null)
                    {
                        complete(null, resource.resource, new Result(ResultCode.Success));
                    }

                    resource.requestContext = null;
                    return true;
                }

                bool result = false;

                // ロード開始
                switch (state)
                {
                    case StateId.Start:
                        {
                            // If every reference was dropped before the first step, the request
                            // cancels instead of loading, and the Cancel state lets a later Load
                            // try again.
                            if (resource.refCount < 1)
                            {
                                resource.CancelRequest();
                                Finish(null, new Result(ResultCode.Cancel));
                                result = true;
                            }
                            else
                            {
                                // The path is fixed on the first step by where CacheOrDownload
                                // sent the Resource, and later Updates stay on it.
                                if (resource.downloadResource)
                                {
                                    result = LoadExternalResource();
                                    state = StateId.External;
                                }
                                else
                                {
                                    result = LoadInternalResource();
                                    state = StateId.Internal;
                                }
                            }
                            break;
                        }
                    case StateId.External:
                        {
                            result = LoadExternalResource();
                            break;
                        }
                    case StateId.Internal:
                        {
                            result = LoadInternalResource();
                            break;
                        }
                }
                
                return result;
            }

            protected virtual bool LoadInternalResource()
            {
                // Resources.Load is synchronous, so this path always ends in one step and returns
                // true. A miss reports Failed, yet Finish still marks the Resource Ready.
                UnityEngine.Object result = Resources.Load(resource.filename);
                Result resultCode;
                if (result != null)
                {
                    resource.resource = result;
                    resource.allAsset = new UnityEngine.Object[] { result };
                    resultCode = new Result(ResultCode.Success);
                }
                else
                {
                    resultCode = new Result(ResultCode.Failed);
                }

                Finish(result, resultCode);

                return true;
            }

            protected virtual bool LoadExternalResource()
            {
                // Returning false keeps this request at the head of the queue until the bundle
                // callback sets downloadDone.
                if (!downloadDone)
                {
                    return false;
                }

                // A failed or cancelled fetch leaves assetBundle null and ends as Cancel.
                if (assetBundle == null)
                {
                    Finish(null, new Result(ResultCode.Cancel));
                    return true;
                }

                UnityEngine.Object result = null;
                // Every asset in the bundle is loaded synchronously, and the first one becomes the
                // main object.
                String[] assetNames = assetBundle.GetAllAssetNames();
                UnityEngine.Object[] assets = new UnityEngine.Object[assetNames.Length];

                for (int i = 0; i < assetNames.Length; i++)
                {
                    assets[i] = assetBundle.LoadAsset(assetNames[i]);
                }

                resource.allAsset = assets;
                result = assets[0];

                // 依存ファイルの場合
                if (resource.dependency)
                {
                    // A dependency keeps the bundle itself as its object, so unloading it goes
                    // through UnloadAssetBundle.
                    resource.resource = assetBundle;
                }
                else
                {
                    resource.resource = result;

                    // Giving up the bundle reference here leaves the loaded assets in place. If no
                    // other resource holds the bundle, it is freed right after loading.
                    if (resource.assetBundleUnload)
                    {
                        ResourceManager.UnloadAssetBundle(resource.filename, false, null);
                    }
                }

                Finish(result, downloadResult);

                return true;
            }

            protected void Finish(UnityEngine.Object res, Result result)
            {
                // Only Cancel leaves the Resource open to a retry; Success and Failed both mark it
                // Ready. The callback's first argument is always null.
                if (result.GetCode() == ResultCode.Cancel)
                {
                    resource.state = Resource.StateId.Cancel;
                }
                else
                {
                    resource.state = Resource.StateId.Ready;
                }

                if (complete != null)
                {
                    complete(null, res, result);
                }

                resource.requestContext = null;
            }

            private void CacheOrDownload()
            {
                downloadDone = false;
                // A fetch starts only from None or Cancel. While another request has the Resource
                // Loading or Ready, this one starts nothing and relies on the early Ready check in
                // Update.
                if ((resource.state == Resource.StateId.None) ||
                    (resource.state == Resource.StateId.Cancel))
                {
                    resource.requestContext = LoadAssetBundle(out resource.downloadResource);
                    resource.state = Resource.StateId.Loading;
                }
            }

            private IAssetRequestAsync LoadAssetBundle(out bool downloadResource)
            {
                AssetBundleResource bundleResource = null;
                // A bundle already cached under this filename is reused. Its count goes up and
                // completion is recorded at once, with no AssetManager callback, and the flag is
                // still set true so the External path is taken.
                if (ResourceManager._assetBundles.TryGetValue(resource.filename, out bundleResource))
                {
                    ++bundleResource.refCount;
                    OnCompleteAssetBundle(bundleResource.assetBundle, new Result(ResultCode.Success));

                    // ダウンロードは行われなかった
                    downloadResource = true;

                    return null;
                }

                // AssetManager gets the filename with ".unity3d" appended. A null request sets
                // downloadResource false, so the load falls back to Resources.Load.
                IAssetRequestAsync requestContext =
                AssetManager.CacheOrDownloadAssetBundle(resource.filename + ".unity3d",
                    new AssetManager.CompleteCacheOrDownloadAssetBundleCallback(OnCompleteCacheOrDownloadAssetBundle));

                downloadResource = requestContext != null;

                return requestContext;
            }

            private bool OnCompleteCacheOrDownloadAssetBundle(UnityEngine.AssetBundle assetBundle, ResultCode resultCode)
            {
                // A failed fetch unloads any bundle it produced and ends as Cancel below.
                if (resultCode != ResultCode.Success)
                {
                    if (assetBundle != null)
                    {
                        assetBundle.Unload(false);
                        assetBundle = null;
                    }
                }
                else if (assetBundle == null)
                {
                    // Success with no bundle means reusing one that another request has cached in
                    // the meantime. If there is none, this returns false without recording
                    // completion.
                    AssetBundleResource bundleResource = null;
                    if (ResourceManager._assetBundles.TryGetValue(resource.filename, out bundleResource))
                    {
                        ++bundleResource.refCount;
                        OnCompleteAssetBundle(bundleResource.assetBundle, new Result(ResultCode.Success));
                        return true;
                    }
                    return false;
                }

                Result result;
                if (assetBundle != null)
                {
                    // The indexer replaces any existing entry for this name.
                    ResourceManager._assetBundles[resource.filename] = new AssetBundleResource(assetBundle);
                    result = new Result(ResultCode.Success);
                }
                else
                {
                    result = new Result(ResultCode.Cancel);
                }

                OnCompleteAssetBundle(assetBundle, result);

                return true;
            }

            /// <summary>
            /// Called either synchronously from LoadAssetBundle or from the AssetManager callback.
            /// It only records the outcome, which the next Update reads.
            /// </summary>
            private void OnCompleteAssetBundle(UnityEngine.AssetBundle assetBundle, Result result)
            {
                this.assetBundle = assetBundle;
                this.downloadResult = result;
                this.downloadDone = true;
            }
        }

        // レベルリソースの非同期ロード.
        private class LevelResourceRequestAsync : ResourceRequestAsync
        {
            /// <summary>
            /// These are assigned after the base constructor has already started the bundle fetch;
            /// they are read only later, in LoadScene.
            /// </summary>
            private string _levelName;
            private bool _additive;
            private AsyncOperation _asyncOperation;

            public LevelResourceRequestAsync(Resource resource, string levelName, bool additive, ResourceCompleteCallback complete)
                : base(resource, complete)
            {
                _levelName = levelName;
                _additive = additive;
            }

            protected override bool LoadInternalResource()
            {
                // Without a bundle, the scene is loaded by name. The request stays queued,
                // blocking those behind it, until the operation is done.
                if (_asyncOperation == null)
                {
                    LoadScene();
                }

                if (!_asyncOperation.isDone)
                {
                    return false;
                }

                Finish(null, new Result(ResultCode.Success));
                return true;
            }

            protected override bool LoadExternalResource()
            {
                if (!downloadDone)
                {
                    return false;
                }

                if (_asyncOperation == null)
                {
                    if (assetBundle == null)
                    {
                        Finish(null, new Result(ResultCode.Cancel));
                        return true;
                    }

                    // The bundle is kept as the resource object so that unloading the level gives
                    // back the bundle reference through UnloadAssetBundle.
                    resource.resource = assetBundle;

                    LoadScene();
                }

                if (!_asyncOperation.isDone)
                {
                    return false;
                }

                // Ends with the bundle fetch's result once the scene operation is done.
                Finish(null, downloadResult);
                return true;
            }

            private void LoadScene()
            {
                // Single mode, the default, replaces loaded scenes; Additive adds to them.
                if (_additive)
                {
                    _asyncOperation = SceneManager.LoadSceneAsync(_levelName, LoadSceneMode.Additive);
                }
                else
                {
                    _asyncOperation = SceneManager.LoadSceneAsync(_levelName);
                }
            }
        }
    }
}
