/*
 * Runs callbacks on a fixed set of worker threads. AddJob adds a ParallelJob to a locked list and
 * releases the semaphore once. Each worker waits on the semaphore, takes the oldest job under the
 * lock, runs it outside the lock, and the job then marks itself done. Initialize must run before
 * AddJob; Terminate drops queued jobs, wakes every worker and waits for running jobs to finish.
 */
using UnityEngine;
using System.Threading;
using System.Collections.Generic;

namespace Briletro
{
	// マルチスレッドプログラミングをしやすいように処理を切りだしたクラス
	public class ParallelJob
	{
		public delegate void ParallelJobCallback();

		private ParallelJobCallback _func;
		private bool _done = false;

		public ParallelJob(ParallelJobCallback func)
		{
			_func = func;
		}

		public void Run()
		{
			_func();
			// Set only after the callback returns, so if the callback throws, IsDone stays false.
			_done = true;
		}

		public bool IsDone()
		{
			return _done;
		}
	}

	// マルチスレッドのプールを管理するクラス
	public class ParallelJobThreadPool
	{
		private Thread[] _threads;
		private Semaphore _semaphore;
		private bool _exit;
		private List<ParallelJob> _jobList;
		private object _jobListLockObject;
		
		public ParallelJobThreadPool()
		{
		}

		// 初期化
		//- コンストラクタの呼び出しスレッドで呼んでください。
		//- 論理プロセッサの数だけスレッド立てます
		public void Initialize()
		{
			_exit = false;
			_jobList = new List<ParallelJob>();
			_jobListLockObject = new object();
			_semaphore = new Semaphore(0, int.MaxValue);

			// Starts one thread per logical processor that Unity reports.
			_threads = new Thread[SystemInfo.processorCount];
			for (int i = 0; i < _threads.Length; ++i) {
				_threads[i] = new Thread(Run);
				_threads[i].Start();
			}
		}

		// 終了処理
		//- この関数はコンストラクタで初期化したスレッドが呼んでください
		public void Terminate()
		{
			_exit = true;

			lock (_jobListLockObject)
			{
				_jobList.Clear();
			}

			// スレッドのブロック解除
			// これしないとWaitOne()から抜けられない
			_semaphore.Release(_threads.Length);

			for (int i = 0; i < _threads.Length; ++i) {
				// Join returns once the worker has finished any job in progress and seen _exit.
				_threads[i].Join();
			}
			_semaphore.Close();
		}

		// ジョブを追加
		public void AddJob(ParallelJob job)
		{
			lock (_jobListLockObject)
			{
				_jobList.Add(job);
			}
			_semaphore.Release();
		}
		
		// スレッドで実行されるループ関数
		private void Run()
		{
			while (_exit == false)
			{
				_semaphore.WaitOne();
				
				ParallelJob job = null;
				// ブロック解除後に複数スレッドが来るので取得前に再チェック
				lock(_jobListLockObject) {
					// A worker can wake to an empty list, as after Terminate's release, and then
					// loops back to check _exit.
					if (_jobList.Count > 0)
					{
						job = _jobList[0];
						_jobList.RemoveAt(0);
					}
				}

				// 別スレッドに処理させるためloopな処理中はこの中に入ってはいけない
				if (job != null)
				{
					job.Run();
					job = null;
				}
			}
		}
	}
}
