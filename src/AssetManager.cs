/*
 * Keeps a local cache of assets fetched from a download server and hands them back as raw bytes or
 * Unity AssetBundles. Every operation is a request object queued in one shared list, and the
 * static Update must be called once per frame to drive them; only the first three queued requests
 * advance each frame. An asset is fetched again when its cached file is missing or its recorded
 * MD5 differs from the manifest hash. A successful download is written to a temp file, copied over
 * the cached file, and its hash recorded in a local manifest. That local manifest is written to
 * disk by Save, which runs every sixty seconds from Update and again on Terminate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
//-----------------------------------------------------------------
namespace Briletro
{
	//-----------------------------------------------------------------
	// アセット管理
	//-----------------------------------------------------------------
	public static class AssetManager
	{
		//-----------------------------------------------------------------
		// 公開デリゲート定義
		//-----------------------------------------------------------------
		public delegate void		CompleteAssetBundleCallback( UnityEngine.AssetBundle assetBundle , ResultCode resultCode );
		public delegate void		CompleteByteCallback( byte[] data );
		/// <summary>
		/// The bool result tells the caller whether the bundle was accepted: returning false makes
		/// CacheOrDownloadAssetBundle start that asset over instead of finishing.
		/// </summary>
		public delegate bool		CompleteCacheOrDownloadAssetBundleCallback( UnityEngine.AssetBundle assetBundle , ResultCode resultCode );
		public delegate void		CompleteDownloadAllCallback();
		public delegate void		CompleteManifestCallback();


		// マニフェストダウンロードパス
		public const string			ManifestPath			= "manifest/";

		// ルートマニフェストのパス
		public const string			RootManifestPath		= ManifestPath+"root.mfs"; 

		// ローカルに作成されるアセット管理ファイルのパス
		public const string			LocalManifestPath		= "local_manifest.bin"; 


		public static void			Initialize()
		{
		}
		public static void			Terminate()
		{
			// Flushes any unsaved hash changes so cached files and their recorded hashes stay in
			// step across runs.
			Save();
		}

		// 更新
		public static void			Update()
		{
			// Requests run in queue order. Requests added by other requests during this loop are
			// appended at the end and wait their turn.
			for( int i=0;i<_asyncList.Count;i++ )
			{
				// Only the first _parallelCount entries are updated, so with three slots a fourth
				// request stays idle until one of the first three finishes.
				if( i >= _parallelCount ) break;
				IAssetRequestAsync req = _asyncList[i];
				if( req.Update() )
				{
					// マルチのときも対応しておく
					_asyncList.RemoveAt( i );

					// Steps the index back after removal so the entry that moved into slot i is
					// updated this same frame.
					i -= 1;
				}
			}

			// Unscaled time is used so pausing or slowing the game through timeScale does not
			// delay the periodic save.
			_localAssetManifestSaveTime += Time.unscaledDeltaTime;
			// Save returns at once when nothing changed, so this costs little when the local
			// manifest is idle.
			if( _localAssetManifestSaveTime >= 60*1.0f )
			{
				_localAssetManifestSaveTime = 0;
				Save();
			}
		}

		public static void				SetSavePath( string path )
		{
			// The path is joined to file names by plain concatenation, so it must end with a
			// separator: "/data/" gives a cache of "/data/c/" and a local manifest of
			// "/data/local_manifest.bin".
			_savePath = path;

			_cachePath = _savePath + "c/";
		}
		public static string			GetSavePath()
		{
			return _savePath;
		}
		public static string			GetCachePath()
		{
			return _cachePath;
		}
		public static void				SetDownloadURL( string url )
		{
			// Asset names are appended directly to this prefix, so it needs a trailing slash as
			// well.
			_downloadURL = url;
		}
		public static string			GetDownloadURL()
		{
			return _downloadURL;
		}

		//-----------------------------------------------------------------
		/// マニフェストのダウンロードリクエスト

		public static IAssetRequestAsync DownloadManifest( CompleteManifestCallback callback )
		{
			// Cleared before the new request runs; DownloadManifestRequestAsync sets it again when
			// any manifest entry needs downloading.
			_manifestUpdate = false;
			DownloadManifestRequestAsync req = new DownloadManifestRequestAsync( callback );
			AddRequest( req );
			return req;
		}

		// マニフェストが更新されているかを返す
		public static bool IsManifestUpdate()
		{
			return _manifestUpdate;
		}

		//-----------------------------------------------------------------
		/// アセットのキャッシュがなければダウンロードしてロードするリクエスト

		public static IAssetRequestAsync CacheOrDownloadAssetBundle( string assetName, CompleteCacheOrDownloadAssetBundleCallback callback )
		{
			AssetInfo info;
			// Unlike DownloadBytes, an asset not yet listed by a manifest is not registered here;
			// the caller gets null and no request is queued.
			if( !_assetInfos.TryGetValue( assetName , out info ) ) return null;
			CacheOrDownloadAssetBundleRequestAsync req = new CacheOrDownloadAssetBundleRequestAsync( info , callback );
			AddRequest( req );
			return req;
		}

		//-----------------------------------------------------------------
		/// アセットのキャッシュがなければダウンロードしてBytes列に変換してロードするリクエスト

		public static IAssetRequestAsync			DownloadBytes( string assetName, CompleteByteCallback callback )
		{
			// An unknown name is registered with its download flag set, so the first request for
			// it always goes to the server.
			AssetInfo info = GetAssetInfoAndAdd( assetName );

			CheckAssetDownload( info );
			// The flag comes from CheckAssetDownload, or stays as it was when that check does not
			// apply to this asset.
			if( info.IsDownloadReq() )
			{
				DownloadRequestAsync req = new DownloadRequestAsync( info );
				req.completeByteCallback = callback;
				AddRequest( req );
				return req;
			}
			// The cached file is read by LoadBytesRequestAsync; if it cannot be opened, that
			// request finishes without calling the callback.
			LoadBytesRequestAsync loadReq = new LoadBytesRequestAsync( info );
			loadReq.completeByteCallback = callback;
			AddRequest( loadReq );

			return loadReq;
		}

		//-----------------------------------------------------------------
		/// 全アセットをダウンロードするリクエスト

		public static IAssetRequestAsync DownloadAll( CompleteDownloadAllCallback callback )
		{
			DownloadAllRequestAsync req = new DownloadAllRequestAsync( callback );
			AddRequest( req );
			return req;
		}

		//-----------------------------------------------------------------
		/// 進捗を0〜1で返す
		/// 複数リクエストがあると歪みが発生するが…

		public static float GetProgress()
		{
			float progress = 0.0f;
			// The loop overwrites progress on every pass, so the result is the progress of the
			// last active request, not an average.
			for( int i=0,max=_asyncList.Count;i<max;i++ )
			{
				if( i >= _parallelCount ) break;

				progress = _asyncList[i].GetProgress();
			}
			return progress;
		}


		//-----------------------------------------------------------------
		/// ロード

		public static void Load()
		{
			FileIO file = new FileIO();
			if( file.Open( GetLocalManifestPath() , FileOpen.Read ).GetCode() == ResultCode.Success )
			{
				// The whole file is read into one buffer; the cast to int assumes the local
				// manifest stays under 2 GB.
				long size = file.Size();
				byte[] buffer = new byte[(int)size];
				Result result = file.Read( buffer , buffer.Length );
				if( result.GetCode() != ResultCode.Success )
				{
					// A failed read hands LoadBinary null instead of partial data.
					buffer = null;
				}
				file.Close();
				try
				{
					_localSingleManifest.LoadBinary( buffer );
				}
				catch( Exception )
				{
					// 万が一エラーになったら壊れていたと見なして削除する
					_localSingleManifest.LoadBinary( null );
				}
			}
		}

		//-----------------------------------------------------------------
		/// セーブ

		public static void Save()
		{
			// Skipping an unchanged manifest avoids rewriting the file every sixty seconds.
			if( !_localSingleManifest.HasChanged() ) return;
			var assetLocalSingleManifestBuffer = new ByteBuffer();
			var assetLocalSingleManifestStream = new ByteArrayOutputStream( assetLocalSingleManifestBuffer );
			_localSingleManifest.Save( assetLocalSingleManifestStream );

			string path = GetLocalManifestPath();
			// Data goes to a temp file first and is copied over the real file only after a
			// complete write, so an interrupted save cannot leave a half-written manifest.
			string tmpPath = path + ".tmp";

			FileIO tempFile = new FileIO();
			// An open failure leaves the changed flag set, so the save is tried again on the next
			// timer tick or on Terminate.
			if( tempFile.Open( tmpPath , FileOpen.Write ).GetCode() != ResultCode.Success ) return;
			Result result = tempFile.Write( assetLocalSingleManifestBuffer.GetBuffer() , assetLocalSingleManifestBuffer.GetPosition() );
			if( tempFile.Close().GetCode() != ResultCode.Success ) return;

			bool commitResult;
			if( result.GetCode() == ResultCode.Success )
			{
				if( FileIO.Copy( tmpPath , path , true ).GetCode() == ResultCode.Success )
				{
					commitResult = true;
				}
				else
				{
					commitResult = false;
				}
			}
			else
			{
				commitResult = false;
			}
			// The temp file is deleted whether or not the copy succeeded.
			FileIO.Delete( tmpPath );

			if( commitResult )
			{
				// The flag is cleared only after the copy succeeded; on any failure it stays set
				// and a later Save retries.
				_localSingleManifest.ClearChanged();
			}
		}

		// 現在処理されているリクエスト数を調べる
		public static int				GetRequestCount()
		{
			return _asyncList.Count;
		}

		// キャッシュを削除する
		public static void				CleanCache()
		{
			string assetCachePath = GetCachePath();
			if( Directory.Exists( assetCachePath ) )
			{
				// Only files on disk are removed; _assetInfos and _localSingleManifest keep their
				// in-memory contents.
				FileIO.DeleteDirectoryRecursive( assetCachePath );
			}
			string localManifestFilePath = GetLocalManifestPath();
			if( File.Exists( localManifestFilePath ) )
			{
				FileIO.Delete( localManifestFilePath );
			}
		}


		public static bool				IsReady()
		{
			return true;
		}


		//-----------------------------------------------------------------
		// プライベートメソッド
		//-----------------------------------------------------------------
		private static void AddAssetInfo( string assetName , AssetInfo info )
		{
			_assetInfos[assetName] = info;
		}

		private static void CheckAssetDownload( AssetInfo info )
		{
			// When IsDownloadCheck is false the existing download flag is left untouched.
			if( info.IsDownloadCheck() )
			{
				if( !System.IO.File.Exists( GetAssetCachePath( info ) ) )
				{
					info.SetDownloadReq( true );
				}
				else if( GetAssetHash( info ) != info.manifestAssetHash )
				{
					info.SetDownloadReq( true );
				}
				else
				{
					info.SetDownloadReq( false );
				}
			}
		}

		private static MD5Hash GetAssetHash( AssetInfo info )
		{
			// The hash is looked up in the local manifest only once and then kept on the AssetInfo
			// for later checks.
			if( !info.assetHash.IsValid() )
			{
				info.assetHash = _localSingleManifest.GetHash( info.assetName );
			}
			return info.assetHash;
		}

		private static void SetAssetHash( AssetInfo info , MD5Hash assetHash )
		{
			info.assetHash = assetHash;
			// Setting both hashes to the same value makes the next CheckAssetDownload treat the
			// cache as current, unless the manifest later supplies a different hash.
			info.manifestAssetHash = assetHash;
			_localSingleManifest.SetHash( info.assetName , assetHash );
			info.SetDownloadReq( false );
		}

		private static void AddRequest( IAssetRequestAsync req )
		{
			_asyncList.Add( req );
		}
		private static Dictionary<string, AssetInfo> GetAssetList()
		{
			return _assetInfos;
		}

		//-----------------------------------------------------------------
		// 型付アセット情報をアセット名から取得、なければ新規登録する
		//-----------------------------------------------------------------
		private static AssetInfo GetAssetInfoAndAdd( string assetName )
		{
			AssetInfo info;
			if( !_assetInfos.TryGetValue( assetName , out info ) )
			{
				info = new AssetInfo( assetName );
				info.SetDownloadReq( true );
				AddAssetInfo( assetName , info );
			}
			return info;
		}

		private static string GetAssetCachePath( AssetInfo info )
		{
			// Asset names may contain subfolders, so the result can lie below the cache root;
			// DownloadRequestAsync creates any missing folders before writing.
			return GetCachePath() + info.assetName;
		}

		// パスがキャッシュフォルダ内に収まっているかを調べる
		private static bool IsInCachePath( string path )
		{
			try
			{
				string cachePath = GetCachePath();
				// An empty cache path falls back to the current working directory, so the check
				// still has a base to compare against.
				string baseFullPath = Path.GetFullPath( string.IsNullOrEmpty( cachePath ) ? "." : cachePath );
				// The trailing separator stops a sibling folder from matching by prefix: base
				// "/save/c/" is not a prefix of "/save/cx/a", though "/save/c" would be.
				baseFullPath = baseFullPath.TrimEnd( Path.DirectorySeparatorChar , Path.AltDirectorySeparatorChar ) + Path.DirectorySeparatorChar;
				string fullPath = Path.GetFullPath( path );
				// Ordinal comparison is case-sensitive, so paths that differ only in letter case
				// count as outside the cache.
				return fullPath.StartsWith( baseFullPath , StringComparison.Ordinal );
			}
			catch( Exception )
			{
				// Any exception from path resolution, such as invalid characters, counts as
				// outside the cache, so nothing is written for that name.
				return false;
			}
		}
		private static string GetLocalManifestPath()
		{
			return GetSavePath() + LocalManifestPath;
		}

		private static void SetManifestUpdate()
		{
			_manifestUpdate = true;
		}


		//-----------------------------------------------------------------
		// リクエスト計算場所
		//-----------------------------------------------------------------
		private class DownloadRequestAsync : IAssetRequestAsync
		{
			//-----------------------------------------------------------------
			// コンストラクタ
			//-----------------------------------------------------------------
			public DownloadRequestAsync( AssetInfo info )
			{
				// The same AssetInfo is shared with _assetInfos, so hash and flag updates made on
				// success are seen by every later request for that asset.
				_info = info;
			}

			//-----------------------------------------------------------------
			// 更新処理
			//-----------------------------------------------------------------
			public bool Update()
			{
				switch( _state )
				{
				case StateId.Start:
					// リトライ回数が多くなってきたら本命から取らない
					string basePath = _retryCount < 10 ? AssetManager.GetDownloadURL() : "http://assets.example/android/assets/5_3/";
					string url = basePath + _info.assetName;
					_www = new WWW( url );

					// The timeout measures time since the last progress gain, not since the start:
					// a download stuck at 0.4 for more than sixty seconds is abandoned.
					_timeoutInterval = 60.0f;
					_time = Time.realtimeSinceStartup;
					_prevProgress = 0.0f;

					_state = StateId.Downloading;
					break;

				case StateId.Downloading:
					if( _www.isDone )
					{
						// Finish decides between retrying and succeeding based on isDone and the
						// error string.
						Finish();
					}
					else
					{
						float progress = _www.progress;
						// No progress gain keeps the stall timer running; the timeout check is
						// based only on time without progress.
						if( progress <= _prevProgress )
						{
							_prevProgress = progress;
							if( Time.realtimeSinceStartup - _time > _timeoutInterval )
							{
								// ダウンロードキャンセル
								Finish();
							}
						}
						else
						{
							_prevProgress = progress;
							// Any progress gain restarts the stall timer.
							_time = Time.realtimeSinceStartup;
						}
					}
					break;

				case StateId.RetryWait:
					// There is no retry limit; each failure waits 0.1 seconds and then starts a
					// fresh download.
					_retryInterval -= Time.unscaledDeltaTime;
					if( _retryInterval <= 0.0f )
					{
						_state = StateId.Start;
					}
					break;
				}
				// Returning true tells the owner to drop this request, whether it finished by
				// success or by Cancel.
				return _state == StateId.Finish;
			}

			// 進捗を0〜1で返す
			public float GetProgress()
			{
				if( _www != null )
				{
					return _www.progress;
				}
				return 0.0f;
			}

			// キャンセル
			public void Cancel()
			{
				// Cancelling after Finish does nothing, so callbacks never fire twice.
				if( _state != StateId.Finish )
				{
					if( _www != null )
					{
						_www.Dispose();// キャンセル処理必要らしいのでDispose
						_www = null;
					}
					if( completeByteCallback != null )
					{
						// バイトロードも対応しておく
						completeByteCallback( null );
					}
					if( completeAssetBundleCallback != null )
					{
						// Callers receive a null bundle with ResultCode.Cancel and must handle
						// that pair.
						completeAssetBundleCallback( null , ResultCode.Cancel );
					}
					_state = StateId.Finish;
				}
			}


			private enum StateId
			{
				Start,			
				Downloading,	
				Finish,			
				RetryWait,		
			};

			// デリゲートたち
			public AssetManager.CompleteByteCallback		completeByteCallback;
			public AssetManager.CompleteAssetBundleCallback	completeAssetBundleCallback;

			// 状態を表す
			private StateId _state;

			private AssetInfo _info;

			private WWW _www;

			private float _timeoutInterval;
			private float _time;
			private float _prevProgress;
		
			private float _retryInterval = 0.0f;
			private int _retryCount = 0;

			// 終了を調べる
			private void Finish()
			{
				// Reached either on completion or on a stall timeout; an unfinished download is
				// treated as a failure.
				if( !_www.isDone )
				{
					RetryWait();
				}
				else if( !string.IsNullOrEmpty( _www.error ) )
				{
					RetryWait();
				}
				else
				{
					_retryCount = 0;
					// The bytes are read before the WWW is disposed at the end of this method.
					byte[] buffer = _www.bytes;

					// アセットを保存する
					string path = AssetManager.GetAssetCachePath( _info );
					string tmpPath = path + ".tmp";
					// When the path resolves outside the cache folder, nothing is written and no
					// hash is recorded, but the callbacks still receive the downloaded bytes.
					bool inCache = AssetManager.IsInCachePath( path );

					// ディレクトリの作成
					string dir = Path.GetDirectoryName( tmpPath );
					if( inCache && !System.IO.Directory.Exists( dir ) )
					{
						FileIO.CreateDirectory( dir );
					}
					FileIO tempFile = new FileIO();
					if( inCache && tempFile.Open( tmpPath , FileOpen.Write ).GetCode() == ResultCode.Success )
					{
						// Uses the same temp-file-then-copy pattern as Save, so a failed write
						// never replaces a good cached file.
						Result result = tempFile.Write( buffer , buffer.Length );
						if( tempFile.Close().GetCode() == ResultCode.Success )
						{
							bool commitResult;
							if( result.GetCode() == ResultCode.Success )
							{
								if( FileIO.Copy( tmpPath , path , true ).GetCode() == ResultCode.Success )
								{
									commitResult = true;
								}
								else
								{
									commitResult = false;
								}
							}
							else
							{
								commitResult = false;
							}
							FileIO.Delete( tmpPath );

							if( commitResult )
							{
								// The hash is taken from the bytes actually stored, so later
								// checks compare the manifest hash against what is really on disk.
								MD5Hash assetHash = MD5Hash.GetHexHash( buffer );
								AssetManager.SetAssetHash( _info , assetHash );
							}
						}
					}

					// コールバックが指定されているなら呼び出す
					if( this.completeByteCallback != null )
					{
						// The callbacks run even if writing the cache failed, so the caller still
						// gets the data for this session.
						this.completeByteCallback( buffer );
					}
					if( this.completeAssetBundleCallback != null )
					{
						// The bundle is taken from the WWW before it is disposed below.
						AssetBundle assetBundle = _www.assetBundle;
						this.completeAssetBundleCallback( assetBundle , ResultCode.Success );
					}
					_state = StateId.Finish;
				}
				// Runs on every path, success or retry, so each attempt releases its WWW before
				// the next one is created.
				_www.Dispose();// マニュアルが貧弱なので適当にDispose
				_www = null;
			}

			private void RetryWait()
			{
				// A fixed 0.1 second pause with no backoff; _retryCount decides when the alternate
				// base URL is used.
				_retryInterval = 0.1f;
				_retryCount++;
				_state = StateId.RetryWait;
			}
		};

		//-----------------------------------------------------------------
		// [ローカルファイル専用]
		// ロードリクエストクラス
		//-----------------------------------------------------------------
		private class LoadAssetBundleRequestAsync : IAssetRequestAsync
		{
			// 状態を表す
			private enum StateId
			{
				/// <summary>
				/// Start either launches an async load or defers to SyncLoad, so a synchronous load
				/// still happens one Update after construction.
				/// </summary>
				Start,		
				Loading,	
				SyncLoad,	
				Finish,		
			};
			private StateId _state;

			private AssetInfo _info;

			// コールバック
			private AssetManager.CompleteAssetBundleCallback _completeAssetBundleCallback;

			// リクエスト
			private AssetBundleCreateRequest _request;

			// 同期かどうか
			private bool _syncLoad;

			/// <summary>
			/// Set by Cancel once loading has begun; the load still runs to completion and the
			/// bundle is then reported with ResultCode.Cancel.
			/// </summary>
			private bool _cancel;

			//-----------------------------------------------------------------
			// コンストラクタ
			//-----------------------------------------------------------------
			public LoadAssetBundleRequestAsync( AssetInfo info , bool syncLoad , AssetManager.CompleteAssetBundleCallback completeAssetBundleCallback )
			{
				_info = info;
				_syncLoad = syncLoad;
				_completeAssetBundleCallback = completeAssetBundleCallback;
			}

			//-----------------------------------------------------------------
			// 更新処理
			//-----------------------------------------------------------------
			public bool Update()
			{
				switch( _state )
				{
				case StateId.Start:
					if( !_syncLoad )
					{
						// Loads straight from the cached file, so the file must already be present
						// and current.
						_request = AssetBundle.LoadFromFileAsync( AssetManager.GetAssetCachePath( _info ) );
						_state = StateId.Loading;
					}
					else
					{
						// 同期処理
						_state = StateId.SyncLoad;
					}
					break;

				case StateId.Loading:
					if( _request.isDone )
					{
						AssetBundle assetBundle = _request.assetBundle;
						Finish( assetBundle );
					}
					break;

				case StateId.SyncLoad:
					{
						// 同期処理
						AssetBundle assetBundle = AssetBundle.LoadFromFile( AssetManager.GetAssetCachePath( _info ) );
						Finish( assetBundle );
					}
					break;
				}
				return _state == StateId.Finish;
			}

			// 進捗を0〜1で返す
			public float GetProgress()
			{
				if( _request != null )
				{
					return _request.progress;
				}
				return 0.0f;
			}

			// キャンセル
			public void Cancel()
			{
				if( _state == StateId.Start )
				{
					if( _completeAssetBundleCallback != null )
					{
						// Only in Start can the load be dropped outright, since no Unity load has
						// been issued yet.
						_completeAssetBundleCallback( null , ResultCode.Cancel );
					}
					_state = StateId.Finish;
				}
				else
				{
					// とりあえずAssetBundleの場合は、aheadで進められない
					_cancel = true;
				}
			}

			// 終了処理
			private void Finish( AssetBundle assetBundle )
			{
				ResultCode resultCode;
				if( !_cancel )
				{
					resultCode = ResultCode.Success;
				}
				else
				{
					resultCode = ResultCode.Cancel;
				}
				// コールバックが指定されているなら呼び出す
				if( _completeAssetBundleCallback != null )
				{
					// The bundle is passed even on cancel, so the caller receives it and has to
					// deal with it.
					_completeAssetBundleCallback( assetBundle , resultCode );
				}

				_state = StateId.Finish;
			}
		};

		//-----------------------------------------------------------------
		// StreamingAssetsのZIPから取ってくる
		//-----------------------------------------------------------------
		private class LoadStreamingAssetBundleRequestAsync : IAssetRequestAsync
		{
			// 状態を表す
			private enum StateId
			{
				/// <summary>
				/// Fetches the bundle bytes by URL and builds the bundle from memory, without
				/// touching the cache folder.
				/// </summary>
				Start,		
				Downloading,	
				Loading,	
				Finish,		
			};
			private StateId _state;

			private AssetInfo _info;

			// コールバック
			private AssetManager.CompleteAssetBundleCallback _completeAssetBundleCallback;

			// リクエスト
			private WWW _www;

			private AssetBundleCreateRequest _request;

			// 同期かどうか
			private bool _syncLoad;

			private bool _cancel;

			//-----------------------------------------------------------------
			// コンストラクタ
			//-----------------------------------------------------------------
			public LoadStreamingAssetBundleRequestAsync( AssetInfo info , bool syncLoad , AssetManager.CompleteAssetBundleCallback completeAssetBundleCallback )
			{
				_info = info;
				_syncLoad = syncLoad;
				_completeAssetBundleCallback = completeAssetBundleCallback;
			}

			//-----------------------------------------------------------------
			// 更新処理
			//-----------------------------------------------------------------
			public bool Update()
			{
				switch( _state )
				{
				case StateId.Start:
					{
						// Uses the configured download URL directly, with no retries, timeout or
						// hash check.
						string url = AssetManager.GetDownloadURL() + _info.assetName;
						_www = new WWW( url );
						_state = StateId.Downloading;
					}
					break;

				case StateId.Downloading:
					if( _www.isDone )
					{
						byte[] bytes = _www.bytes;

						if( !_syncLoad )
						{
							// The WWW is disposed right after this call, once its bytes have been
							// handed to the load.
							_request = AssetBundle.LoadFromMemoryAsync( bytes );
							_state = StateId.Loading;
						}
						else
						{
							AssetBundle assetBundle = AssetBundle.LoadFromMemory( bytes );
							Finish( assetBundle );
						}
						_www.Dispose();
						_www = null;
					}
					break;

				case StateId.Loading:
					if( _request.isDone )
					{
						AssetBundle assetBundle = _request.assetBundle;
						Finish( assetBundle );
					}
					break;
				}
				return _state == StateId.Finish;
			}

			// 進捗を0〜1で返す
			public float GetProgress()
			{
				// While the WWW is still downloading, progress stays at 0 because only the load
				// request is reported.
				if( _request != null )
				{
					return _request.progress;
				}
				return 0.0f;
			}

			// キャンセル
			public void Cancel()
			{
				if( _state == StateId.Start )
				{
					// ここでdisposeもろもろするのもよろしくない

					if( _completeAssetBundleCallback != null )
					{
						_completeAssetBundleCallback( null , ResultCode.Cancel );
					}
					_state = StateId.Finish;
				}
				else if( _state == StateId.Downloading )
				{
					// During download the WWW can still be dropped, so the request ends at once
					// with ResultCode.Cancel.
					if( _www != null )
					{
						_www.Dispose();// キャンセル処理必要らしいのでDispose
						_www = null;
					}
					if( _completeAssetBundleCallback != null )
					{
						_completeAssetBundleCallback( null , ResultCode.Cancel );
					}
					_state = StateId.Finish;
				}
				else
				{
					// Once loading from memory has started it cannot be stopped; Finish reports
					// the result as cancelled.
					_cancel = true;
				}
			}

			// 終了処理
			private void Finish( AssetBundle assetBundle )
			{
				ResultCode resultCode;
				if( !_cancel )
				{
					resultCode = ResultCode.Success;
				}
				else
				{
					resultCode = ResultCode.Cancel;
				}
				// コールバックが指定されているなら呼び出す
				if( _completeAssetBundleCallback != null )
				{
					_completeAssetBundleCallback( assetBundle , resultCode );
				}

				_state = StateId.Finish;
			}
		};


		//-----------------------------------------------------------------
		// [ローカルファイル専用]
		// Bytesロードリクエストクラス
		//-----------------------------------------------------------------
		private class LoadBytesRequestAsync : IAssetRequestAsync
		{
			// 状態を表す
			private enum StateId
			{
				Start,		// 開始
				Loading,	// ロード中
				Finish,		// 終了
			}
			private StateId _state;

			private AssetInfo _info;

			public AssetManager.CompleteByteCallback completeByteCallback;

			public LoadBytesRequestAsync( AssetInfo info )
			{
				_info = info;
			}

			//-----------------------------------------------------------------
			// 更新処理
			//-----------------------------------------------------------------
			public bool Update()
			{
				switch( _state )
				{
				case StateId.Start:
					// The file read is deferred to the next Update, so the callback always runs at
					// least one frame after the request is queued.
					_state = StateId.Loading;
					break;

				case StateId.Loading:
					{
						FileIO file = new FileIO();
						// A failed open skips the callback entirely, so callers waiting for it are
						// never notified.
						Result result = file.Open( AssetManager.GetAssetCachePath( _info ) , FileOpen.Read );
						if( result.GetCode() == ResultCode.Success )
						{
							long size = file.Size();
							byte[] buffer = new byte[(int)size];
							// On a failed read the callback receives null in place of partial
							// bytes.
							result = file.Read( buffer , buffer.Length );
							if( result.GetCode() != ResultCode.Success )
							{
								buffer = null;
							}
							file.Close();
							if( this.completeByteCallback != null )
							{
								this.completeByteCallback( buffer );
							}
						}
						// ここはロードだし失敗してもそのまま終了
						_state = StateId.Finish;
					}
					break;
				}
				return _state == StateId.Finish;
			}

			// 進捗を0〜1で返す
			public float GetProgress()
			{
				// Progress jumps from 0 to 1 because the read is done in one synchronous step.
				if( _state == StateId.Finish ){
					return 1.0f;
				}
				return 0.0f;
			}

			// キャンセル
			public void Cancel()
			{
				// Ending early calls the callback with null, matching the failed-read result.
				if( _state != StateId.Finish )
				{
					if( this.completeByteCallback != null )
					{
						this.completeByteCallback( null );
					}
					_state = StateId.Finish;
				}
			}
		};

		//-----------------------------------------------------------------
		// ロードリクエストクラス(ASYNC/UNITY)
		//-----------------------------------------------------------------
		private class CacheOrDownloadAssetBundleRequestAsync : IAssetRequestAsync
		{
			// 状態を表す
			private enum StateId
			{
				Start,		
				Downloading,	
				Loading,	
				Finish,		
			};
			private StateId _state;

			private AssetInfo _info;

			// コールバック
			private AssetManager.CompleteCacheOrDownloadAssetBundleCallback _completeAssetBundleCallback;

			/// <summary>
			/// The child request is driven from this object's Update and is never placed in the
			/// shared queue, so it takes no parallel slot of its own.
			/// </summary>
			private IAssetRequestAsync _req;

			//-----------------------------------------------------------------
			// コンストラクタ
			//-----------------------------------------------------------------
			public CacheOrDownloadAssetBundleRequestAsync( AssetInfo info , AssetManager.CompleteCacheOrDownloadAssetBundleCallback completeAssetBundleCallback )
			{
				_info = info;
				_completeAssetBundleCallback = completeAssetBundleCallback;
			}
	
			//-----------------------------------------------------------------
			// 更新処理
			//-----------------------------------------------------------------
			public bool Update()
			{
				switch( _state )
				{
				case StateId.Start:
					StateStart();
					break;

				case StateId.Downloading:
					StateDownloading();
					break;

				case StateId.Loading:
					StateLoading();
					break;
				}
				return _state == StateId.Finish;
			}

			// 進捗を0〜1で返す
			public float GetProgress()
			{
				if( _req != null )
				{
					return _req.GetProgress();
				}
				return 0.0f;
			}

			// キャンセル
			public void Cancel()
			{
				if( _state == StateId.Start )
				{
					if( _completeAssetBundleCallback != null )
					{
						_completeAssetBundleCallback( null , ResultCode.Cancel );
					}
					_state = StateId.Finish;
				}
				else if( _state == StateId.Downloading || _state == StateId.Loading )
				{
					if( _req != null )
					{
						_req.Cancel();
					}
				}
			}

			//-----------------------------------------------------------------
			// ステートごとの処理
			//-----------------------------------------------------------------
			// 開始
			private void StateStart()
			{
				// The download decision is made again each time Start runs, including after a
				// rejected bundle sends the request back here.
				AssetManager.CheckAssetDownload( _info );
				if( _info.IsDownloadReq() )
				{
					DownloadRequestAsync req = new DownloadRequestAsync( _info );
					req.completeAssetBundleCallback = OnCompleteAssetBundleCallbackForDownloading;
					_req = req;
					_state = StateId.Downloading;
				}
				else
				{
					LoadAssetBundleRequestAsync req = new LoadAssetBundleRequestAsync( _info , false , OnCompleteAssetBundleCallbackForLoading );
					_req = req;
					_state = StateId.Loading;
				}
				// The child is updated once right away, so its first step happens in the same
				// frame the decision was made.
				_req.Update();
			}

			// ダウンロード中
			private void StateDownloading()
			{
				// The child's callback runs inside this Update call and may reset _state to Start
				// to ask for a retry.
				if( _req.Update() )
				{
					_req = null;

					// ここからCANCELれてる
					if( _state == StateId.Downloading )
					{
						_state = StateId.Finish;
					}
				}
			}

			// ロード中
			private void StateLoading()
			{
				if( _req.Update() )
				{
					_req = null;
					
					// ここからCANCELれてる
					if( _state == StateId.Loading )
					{
						_state = StateId.Finish;
					}
				}
			}

			// ダウンロード完了時コールバック
			private void OnCompleteAssetBundleCallbackForDownloading( UnityEngine.AssetBundle assetBundle , ResultCode resultCode )
			{
				// コールバックが指定されているなら呼び出す
				if( _completeAssetBundleCallback != null && !_completeAssetBundleCallback( assetBundle,resultCode ) )
				{
					_state = StateId.Start;
				}
			}
			// ロード完了時コールバック
			private void OnCompleteAssetBundleCallbackForLoading( UnityEngine.AssetBundle assetBundle , ResultCode resultCode )
			{
				// コールバックが指定されているなら呼び出す
				if( _completeAssetBundleCallback != null && !_completeAssetBundleCallback( assetBundle,resultCode ) )
				{
					// ここに来たということはassetbundle側が壊れているということになるので完全リトライ
					_info.SetDownloadReq( true );
					_state = StateId.Start;
				}
			}
		};

		//-----------------------------------------------------------------
		// ロードリクエストクラス(ASYNC/NATIVE)
		//-----------------------------------------------------------------
		private class CacheOrDownloadBytesRequestAsync : IAssetRequestAsync
		{
			// 状態を表す
			private enum StateId
			{
				Start,		
				Downloading,	
				Loading,	
				Finish,		
			};
			private StateId _state;

			private AssetInfo _info;

			// コールバック
			private AssetManager.CompleteByteCallback _completeByteCallback;

			private IAssetRequestAsync _req;

			//-----------------------------------------------------------------
			// コンストラクタ
			//-----------------------------------------------------------------
			public CacheOrDownloadBytesRequestAsync( AssetInfo info , AssetManager.CompleteByteCallback completeByteCallback )
			{
				_info = info;
				_completeByteCallback = completeByteCallback;
			}

			// アセット名を得る
			public string GetAssetName()
			{
				// The placeholder text lets callers print a name even when no AssetInfo was given.
				if( _info == null ){
					return "CacheOrDownloadBytesRequestAsync _info is null";
				}
				return _info.assetName;
			}
	
			//-----------------------------------------------------------------
			// 更新処理
			//-----------------------------------------------------------------
			public bool Update()
			{
				switch( _state )
				{
				case StateId.Start:
					StateStart();
					break;

				case StateId.Downloading:
					StateDownloading();
					break;

				case StateId.Loading:
					StateLoading();
					break;
				}
				return _state == StateId.Finish;
			}

			// キャンセル
			public void Cancel()
			{
				if( _state == StateId.Start )
				{
					if( _completeByteCallback != null )
					{
						_completeByteCallback( null );
					}
					_state = StateId.Finish;
				}
				else if( _state == StateId.Downloading || _state == StateId.Loading )
				{
					if( _req != null )
					{
						_req.Cancel();
					}
				}
			}

			//-----------------------------------------------------------------
			// ステートごとの処理
			//-----------------------------------------------------------------
			// 開始
			private void StateStart()
			{
				AssetManager.CheckAssetDownload( _info );
				if( _info.IsDownloadReq() )
				{
					// Chooses between the server and the cache in the same way as the AssetBundle
					// version, but the child is first updated on the next frame.
					DownloadRequestAsync req = new DownloadRequestAsync( _info );
					
					// このままだとレスポンスが変わっちゃうけど
					req.completeByteCallback = StubCompleteByteCallBack;

					_req = req;
					_state = StateId.Downloading;
				}
				else
				{
					LoadBytesRequestAsync req = new LoadBytesRequestAsync( _info );
					req.completeByteCallback = StubCompleteByteCallBack;
					_req = req;
					_state = StateId.Loading;
				}
			}
			public void StubCompleteByteCallBack( byte[] data )
			{
				if( _completeByteCallback != null )
				{
					_completeByteCallback( data );
				}
			}

			// ダウンロード中
			private void StateDownloading()
			{
				if( _req.Update() )
				{
					_req = null;

					// Finishes whenever the child finishes, whether it succeeded, failed or was
					// cancelled.
					_state = StateId.Finish;
				}
			}

			// ロード中
			private void StateLoading()
			{
				if( _req.Update() )
				{
					_req = null;
					
					_state = StateId.Finish;
				}
			}

			// 進捗を0〜1で返す
			public float GetProgress()
			{
				if( _req != null )
				{
					return _req.GetProgress();
				}
				return 0.0f;
			}
		};


		//-----------------------------------------------------------------
		// [マニフェストのダウンロード]
		//-----------------------------------------------------------------
		private class DownloadManifestRequestAsync : IAssetRequestAsync
		{
			// 状態を表す
			private enum StateId
			{
				Start,				// 開始
				ManifestRootDownloading,
				ManifestGroupLoading,
				Finish,				// 終了
			}
			private StateId _state;

			// コールバックたち
			private AssetManager.CompleteManifestCallback _completeManifestCallback;

			/// <summary>
			/// The root manifest is fetched with the same retrying download as assets, so it is
			/// also cached and its hash recorded under the root manifest path.
			/// </summary>
			private DownloadRequestAsync _manifestRootReq;

			private int _downloadReqCount;
			private int _downloadedCount;

			//-----------------------------------------------------------------
			// コンストラクタ
			//-----------------------------------------------------------------
			public DownloadManifestRequestAsync( AssetManager.CompleteManifestCallback completeManifestCallback )
			{
				_completeManifestCallback = completeManifestCallback;
			}

			//-----------------------------------------------------------------
			// 更新処理
			//-----------------------------------------------------------------
			public bool Update()
			{
				switch( _state )
				{
				case StateId.Start:
					// ManifestRootのダウンロード
					{
						// A fresh AssetInfo is used instead of the registry entry, so the root
						// manifest is always downloaded and never read from the cache.
						_manifestRootReq = new DownloadRequestAsync( new AssetInfo(RootManifestPath ) );
						_manifestRootReq.completeByteCallback = OnCompleteManifestRoot;
						_state = StateId.ManifestRootDownloading;
					}
					
					break;

				case StateId.ManifestRootDownloading:
					// ManifestRootのダウンロード待ち
					if( _manifestRootReq.Update() )
					{
						// ロードリクエストが終了した
						_manifestRootReq = null;
						
						// 次はマニフェストグループの待ち
						_state = StateId.ManifestGroupLoading;
					}
					break;

				case StateId.ManifestGroupLoading:
					// If no group needed downloading, both counts are zero and the request
					// completes on the next Update.
					if( _downloadedCount >= _downloadReqCount )
					{
						// コールバックが指定されているなら呼び出す
						if( _completeManifestCallback != null )
						{
							_completeManifestCallback();
						}
						// 終了ステートへ
						_state = StateId.Finish;
					}
					break;
				}
				return _state == StateId.Finish;
			}

			// 進捗を0〜1で返す
			public float GetProgress()
			{
				if( _manifestRootReq != null )
				{
					return _manifestRootReq.GetProgress();
				}
				else if( _downloadReqCount > 0 )
				{
					// For example, 2 of 4 group manifests done gives 0.5.
					return (float) _downloadedCount / _downloadReqCount;
				}
				return 0.0f;
			}

			// キャンセル
			public void Cancel()
			{
			}

			private void OnCompleteManifestRoot( byte[] data )
			{
				// Counts restart here because this callback sets how many group completions the
				// ManifestGroupLoading state waits for.
				_downloadReqCount = 0;
				_downloadedCount = 0;

				AssetSingleManifest manifest = new AssetSingleManifest();
				// Each root record names a group manifest that is itself parsed as an
				// AssetSingleManifest on arrival.
				manifest.LoadBinary( data );

				for( int i=0;i<manifest.records.Length;i++ )
				{
					AssetManifest assetManifest = manifest.records[i];

					// A new AssetInfo replaces any existing entry, so cached hashes and download
					// flags held on the old object are discarded.
					AssetInfo info = new AssetInfo( assetManifest.assetName , assetManifest.assetHash );
					// Checked before AddAssetInfo replaces the entry, so it reflects whether the
					// name was already known.
					bool isNew = !AssetManager.GetAssetList().ContainsKey( assetManifest.assetName );

					AssetManager.AddAssetInfo( assetManifest.assetName , info );

					bool isDownload;

					if( isNew )
					{
						// A name not seen before is always downloaded, with no check of the cache.
						isDownload = true;
					}
					else
					{
						AssetManager.CheckAssetDownload( info );
						isDownload = info.IsDownloadReq();
					}

					// ダウンロードがいる
					if( isDownload )
					{
						AssetManager.SetManifestUpdate();
						// Group requests go into the shared queue behind this request, which still
						// holds a slot, so at most two of them run at once.
						AssetManager.AddRequest( new CacheOrDownloadBytesRequestAsync( info , OnCompleteManifestGroup ) );
						_downloadReqCount += 1;
					}
				}
			}
			private void OnCompleteManifestGroup( byte[] data )
			{
				AssetSingleManifest manifest = new AssetSingleManifest();
				manifest.LoadBinary(data);

				for( int i=0;i<manifest.records.Length;i++ )
				{
					AssetManifest assetManifest = manifest.records[i];

					AssetInfo info = new AssetInfo( assetManifest.assetName , assetManifest.assetHash );

					// Each asset listed by a group is registered with the hash it should have;
					// nothing is downloaded until DownloadAll or a load request asks for it.
					AssetManager.AddAssetInfo( assetManifest.assetName , info );
				}
				// ManifestGroupをダウンロードした
				_downloadedCount += 1;
			}
		};

		//-----------------------------------------------------------------
		// DownloadAll
		//-----------------------------------------------------------------
		private class DownloadAllRequestAsync : IAssetRequestAsync
		{
			// 状態を表す
			private enum StateId
			{
				Start,			// 開始
				Downloading,
				Finish,			// 終了
			}
			private StateId _state;

			// コールバックたち
			private AssetManager.CompleteDownloadAllCallback _completeDownloadAllCallback;

			// リクエスト一覧
			private List<IAssetRequestAsync> _downloadList; 

			// ダウンロード発行数
			private int _downloadReqCount;

			// ダウンロード数
			private int _downloadedCount;

			// アセット総数
			private int _assetTotalCount;

			//-----------------------------------------------------------------
			// コンストラクタ
			//-----------------------------------------------------------------
			public DownloadAllRequestAsync( AssetManager.CompleteDownloadAllCallback completeDownloadAllCallback )
			{
				_completeDownloadAllCallback = completeDownloadAllCallback;
				_downloadReqCount = 0;
				_downloadedCount = 0;
				// Taken at construction for progress, while the download list is built from the
				// registry at the first Update.
				_assetTotalCount = AssetManager.GetAssetList().Count;
			}

			//-----------------------------------------------------------------
			// 更新処理
			//-----------------------------------------------------------------
			public bool Update()
			{
				switch( _state )
				{
				case StateId.Start:
					{
						_downloadList = new List<IAssetRequestAsync>();
						var assetList = AssetManager.GetAssetList();

						foreach( KeyValuePair<string,AssetInfo> asset in assetList )
						{
							AssetInfo info = asset.Value;

							// Names ending in ".mfs" are manifests and are skipped; only regular
							// assets are fetched.
							if( !info.assetName.EndsWith( ".mfs" ) )
							{
								AssetManager.CheckAssetDownload( info );

								if( info.IsDownloadReq() )
								{
									// Plain downloads are used, so files are cached and hashed but
									// no bundles are loaded.
									var req = new DownloadRequestAsync( info );
									req.completeByteCallback = OnCompleteDownload;
									_downloadList.Add( req );
									// Each download is queued separately in the shared list while
									// this request keeps a slot, leaving two slots for the
									// downloads.
									AssetManager.AddRequest( req );
									_downloadReqCount += 1;
								}
							}
						}
						_state = StateId.Downloading;
					}
					break;

				case StateId.Downloading:
					// Completion means only that every download reported back; a cancelled
					// download reports null and still counts.
					if( _downloadedCount >= _downloadReqCount )
					{
						// コールバックが指定されているなら呼び出す
						if( _completeDownloadAllCallback != null )
						{
							_completeDownloadAllCallback();
						}
						// 終了ステートへ
						_state = StateId.Finish;
					}
					break;
				}
				return _state == StateId.Finish;
			}

			// 進捗を0〜1で返す
			public float GetProgress()
			{
				if( _assetTotalCount > 0 )
				{
					// Assets that need no download count as done: with 100 assets, 40 queued and
					// 10 finished, progress is (100-40+10)/100 = 0.7.
					return (float) (_assetTotalCount - _downloadReqCount + _downloadedCount) / _assetTotalCount;
				}
				return 0.0f;
			}

			// キャンセル
			public void Cancel()
			{
				if( _state == StateId.Start )
				{
					if( _completeDownloadAllCallback != null )
					{
						_completeDownloadAllCallback();
					}
					_state = StateId.Finish;
				}
				else if( _state == StateId.Downloading )
				{
					for( int i=0,max=_downloadList.Count;i<max;i++ )
					{
						// Each cancelled download calls OnCompleteDownload with null, so the count
						// reaches the total and the completion callback still runs on the next
						// Update.
						_downloadList[i].Cancel();
					}
				}
			}

			private void OnCompleteDownload( byte[] data )
			{
				// The data is ignored; the downloads have already written themselves to the cache.
				_downloadedCount += 1;
			}
		};


		/// <summary>
		/// The number of entries at the head of _asyncList that Update and GetProgress process;
		/// later entries wait.
		/// </summary>
		private static int _parallelCount = 3;
		/// <summary>
		/// Shared queue of live requests, kept in the order they were added; finished ones are
		/// removed in Update.
		/// </summary>
		private static List<IAssetRequestAsync> _asyncList = new List<IAssetRequestAsync>();

		// マニフェストのアップデートがあったか
		private static bool _manifestUpdate;

		// アセット情報一覧
		private static Dictionary<string,AssetInfo> _assetInfos = new Dictionary<string,AssetInfo>();

		// ローカルアセットマニフェストに変更があった場合Saveする処理
		private static float _localAssetManifestSaveTime;

		/// <summary>
		/// Records the hash of each file written to the cache; changes are written to disk by Save
		/// through a temp file.
		/// </summary>
		private static AssetLocalSingleManifest _localSingleManifest = new AssetLocalSingleManifest();

		/// <summary>
		/// Empty until SetSavePath is called, so paths built before then are relative to the
		/// working directory.
		/// </summary>
		private static string _savePath = String.Empty;
		private static string _cachePath = String.Empty;
		private static string _downloadURL = String.Empty;
	};
};
