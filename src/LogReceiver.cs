/*
 * Hooks Unity's log callback and the app domain's unhandled-exception event, drops two known noisy
 * messages, and posts client diagnostics to a log server. Initialize adds the handlers and
 * Terminate removes them, so the two should be called as a pair. The public methods carry
 * Conditional attributes, so calls to them are compiled out unless ENABLE_LOG_RECEIVER is defined.
 * The static fields keep the last distinct assert or exception message and its trace.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

namespace Briletro {
	public static class LogReceiver {
		private static string prevCondition = string.Empty;
		private static string prevStackTrace = string.Empty;

		[Conditional("ENABLE_LOG_RECEIVER")]
		public static void Initialize() {
			System.AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
			Application.logMessageReceived += OnLogMessageReceived;
		}

		[Conditional("ENABLE_LOG_RECEIVER")]
		public static void Terminate() {
			Application.logMessageReceived -= OnLogMessageReceived;
			System.AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
		}

		private static void OnUnhandledException(object sender, System.UnhandledExceptionEventArgs args) {
			System.Exception e = args.ExceptionObject as System.Exception;
		}

		/// <summary>
		/// Builds one text block from an exception and its inner-exception chain.
		/// </summary>
		private static string StackTrace(System.Exception e) {
			string stackTrace = e.StackTrace;
			List<System.Exception> eList = new List<System.Exception>();
			eList.Add(e);

			stackTrace = e.GetType().FullName + ": " + e.Message + "\n" + stackTrace;
			// eList stops the walk if an exception already seen reappears in the chain.
			for(System.Exception inner = e.InnerException; inner != null && eList.IndexOf(inner)<0; inner = inner.InnerException) {
				eList.Add(inner);
				// Each inner exception is placed in front, so for e with inner i the text reads
				// i's type, message and trace, then e's.
				stackTrace = inner.GetType().FullName + ": " + inner.Message + "\n" + inner.StackTrace + "\n" + stackTrace;
			}
			return stackTrace;
		}

		private static void OnLogMessageReceived(string condition, string stackTrace, LogType type) {
			// These two exact messages are ignored before any state changes.
			if (type == LogType.Error) {
				if (condition == "Stale touch detected!") {
					return;
				}
			} else if (type == LogType.Assert) {
				if (condition.Contains("Failed loading probe set data for hash")) {
					return;
				}
			}
			if (type == LogType.Assert || type == LogType.Exception) {
				// Repeats of the same condition and trace leave the stored pair unchanged.
				if (prevCondition != condition || prevStackTrace != stackTrace) {
					prevCondition = condition;
					prevStackTrace = stackTrace;
				}
			}
		}

		[Conditional("ENABLE_LOG_RECEIVER")]
		public static void SendLog(string msg) {
			UrlConnection conn = new UrlConnection(UrlConnectionType.PostAndHeader, GlobalData.gameConfigData.GetClientLogServerUrl() + "/client_log/client_log.php");
			WWWForm form = conn.GetHttpBody();
			// Player id, app version, OS, device model and graphics API go out with the message.
			form.AddField("pl", GlobalData.saveData.GetPlayer().id);
			form.AddField("ver", Application.version);
			form.AddField("ua", SystemInfo.operatingSystem);
			form.AddField("dev", SystemInfo.deviceModel);
			form.AddField("gra", SystemInfo.graphicsDeviceVersion);
			string info = GlobalData.saveData.fieldData.mapId + ":" + GlobalData.saveData.GetPlayer().name;
			form.AddField("info", info);
			form.AddField("msg", msg);
			// The request is retried up to three times.
			conn.SetRetryCount(3);
			conn.Start();
		}

		[Conditional("ENABLE_LOG_RECEIVER")]
		public static void SendExceptionLog(System.Exception e) {
		}

		[Conditional("ENABLE_LOG_RECEIVER")]
		public static void SendTranceLog(string msg) {
		}
	}
}
