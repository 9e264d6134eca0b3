// One web request of the game (HTTP over System.Net.Http): started by Start, its outcome handed to connectionDidFinishLoading
// or didFailWithError on the game's thread from UrlConnectionManager.Update.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Briletro
{
	public class UrlConnection
	{
		public delegate void ConnectionCallback(UrlConnection connection);

		public ConnectionCallback connectionDidFinishLoading;
		public ConnectionCallback didFailWithError;

		/// <summary>
		/// One client is shared by every connection. Its 30-second timeout applies to each attempt
		/// and surfaces as a TaskCanceledException, which Run catches.
		/// </summary>
		private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		/// <summary>
		/// Locked because Start adds to it from the caller's thread while UpdateConnections reads
		/// and removes from it; Run never touches it.
		/// </summary>
		private static readonly List<UrlConnection> _running = new List<UrlConnection>();

		private UrlConnectionType _type;
		private string _url;
		private HttpBody _body = new HttpBody();
		/// <summary>
		/// 0 gives one attempt and n gives n + 1, while a negative count keeps retrying until a
		/// success.
		/// </summary>
		private int _retryCount;
		private Task _task;
		private byte[] _data;
		private int _statusCode;
		private DateTimeOffset? _responseDate;
		private bool _succeeded;

		public UrlConnection(UrlConnectionType type, string url)
		{
			_type = type;
			_url = url;
		}

		public HttpBody GetHttpBody()
		{
			return _body;
		}

		public void SetRetryCount(int count)
		{
			_retryCount = count;
		}

		public void Start()
		{
			// The task may finish before it is added, but its outcome is handed out only by
			// UpdateConnections, and only after it is in the list.
			_task = Task.Run(Run);
			lock (_running)
			{
				_running.Add(this);
			}
		}

		public string GetText()
		{
			// Empty when no response body was read, for example when every attempt threw.
			return _data == null ? string.Empty : System.Text.Encoding.UTF8.GetString(_data);
		}

		public byte[] GetData()
		{
			return _data;
		}

		public int GetStatusCode()
		{
			return _statusCode;
		}

		public bool TryGetResponseDate(out DateTime date)
		{
			// The response's Date header converted to UTC; returns false when the header was
			// absent or no response arrived.
			date = _responseDate.HasValue ? _responseDate.Value.UtcDateTime : default(DateTime);
			return _responseDate.HasValue;
		}

		/// <summary>
		/// Hands each finished connection's outcome to its callbacks, in the order they were started.
		/// </summary>
		public static void UpdateConnections()
		{
			// Callbacks run after the lock is released and from a separate list, so a callback may
			// Start another connection, which is handed out on a later call.
			List<UrlConnection> finished = new List<UrlConnection>();
			lock (_running)
			{
				finished.AddRange(_running.FindAll(c => c._task.IsCompleted));
				_running.RemoveAll(c => c._task.IsCompleted);
			}
			foreach (UrlConnection c in finished)
			{
				// The outcome is that of the last attempt. A non-success HTTP status counts as a
				// failure, but its status code and body are still readable.
				ConnectionCallback callback = c._succeeded ? c.connectionDidFinishLoading : c.didFailWithError;
				if (callback != null)
				{
					callback(c);
				}
			}
		}

		private async Task Run()
		{
			// With _retryCount 2 the loop makes attempts 0, 1 and 2, which is three tries; with -1
			// it loops until a success.
			for (int attempt = 0; _retryCount < 0 || attempt <= _retryCount; ++attempt)
			{
				try
				{
					HttpRequestMessage request;
					byte[] body = _body.data;
					// The request is a POST when the type is PostAndHeader or the form has data,
					// with the body sent url-encoded; otherwise it is a GET with no body.
					if (_type == UrlConnectionType.PostAndHeader || body.Length > 0)
					{
						request = new HttpRequestMessage(HttpMethod.Post, _url) { Content = new ByteArrayContent(body) };
						request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
					}
					else
					{
						request = new HttpRequestMessage(HttpMethod.Get, _url);
					}
					// The continuation runs on a pool thread; its fields are read only after the
					// task has completed, through UpdateConnections.
					using (HttpResponseMessage response = await _client.SendAsync(request).ConfigureAwait(false))
					{
						_statusCode = (int)response.StatusCode;
						_responseDate = response.Headers.Date;
						_data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						_succeeded = response.IsSuccessStatusCode;
					}
					// A non-success status falls through to the next attempt at once, with no
					// delay.
					if (_succeeded)
					{
						return;
					}
				}
				catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException || e is UriFormatException)
				{
					// Exceptions of other types are not caught here and end the task as faulted.
					// It still counts as completed, and since _succeeded is false,
					// didFailWithError is called.
					_succeeded = false;
				}
			}
		}

		public static string EscapeURL(string s)
		{
			// WebUtility.UrlEncode writes spaces as '+'.
			return System.Net.WebUtility.UrlEncode(s);
		}

		// The form a request sends: fields in the order added, sent as its url-encoded data.
		public class HttpBody : UnityEngine.WWWForm
		{
		}
	}
}
