/*
 * Runs one web API request at a time and reports its outcome through flags the caller polls. Start
 * resets every flag, builds the connection through UrlConnectionFactory.Create, appends optional
 * name/value fields, attaches the two callbacks and starts it. The callbacks set successed,
 * waitConnect and the response text. getResult then returns null while waiting, the text after
 * success or an empty string after failure, marking processed once it has returned text or the
 * empty string. getBool and getInt decode the text as a JSON object on first use and reuse it
 * until the next Start.
 */
using System.Net;

namespace Briletro
{
public class WebAPIWrapper
{
	public WebAPIWrapper(){}

	/// <summary>
	/// Decoded response, filled lazily by GetJsonDic and cleared by each Start so that a new
	/// response is decoded afresh.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, object> jsonDic;
	public bool processed;

	private System.Collections.Generic.Dictionary<string, object> GetJsonDic()
	{
		if( jsonDic == null )
		{
			// If the text does not decode to a dictionary, the as-cast leaves jsonDic null and the
			// decode is tried again on the next call.
			jsonDic = JsonDecoder.Decode(text) as System.Collections.Generic.Dictionary<string, object>;
		}
		return jsonDic;
	}

	/// <summary>
	/// レスポンスされた内容の指定key項目をbool値で取得する.
	/// </summary>
	/// <param name="key">The key.</param>
	/// <see cref="Briletro.JsonExtension.GetBool(System.Collections.Generic.IDictionary{System.String,System.Object},System.String,bool)">JsonExtension.GetBool</see>
	public bool getBool(string key)
	{
		if( GetJsonDic() == null )
		{
			// false also stands for "no decodable response", so callers cannot tell it apart from
			// a stored false.
			return false;
		}
		return Briletro.JsonExtension.GetBool(GetJsonDic(), key);
	}
	
	/// <summary>
	/// Gets the int.
	/// </summary>
	/// <param name="key">The key.</param>
	/// <see cref="Briletro.JsonExtension.GetInt(System.Collections.Generic.IDictionary{System.String,System.Object},System.String,int)">JsonExtension.GetInt</see>
	public int getInt(string key)
	{
		if( GetJsonDic() == null )
		{
			// -1 is returned when there is nothing to decode; results for a missing key come from
			// JsonExtension.GetInt.
			return -1;
		}
		return Briletro.JsonExtension.GetInt(GetJsonDic(), key);
	}
	
	/// <summary>
	/// レスポンスされた内容を文字列で取得する.
	/// </summary>
	public string getResult()
	{
		// waitConnect is checked first, so processed is set only after a callback has finished the
		// request.
		if( this.waitConnect )
		{
			return null;
		}
		if( this.successed )
		{
		    this.processed = true;
		    return this.text;
		}
        processed = true;		
		
	    // Failure gives an empty string, which is distinct from the null returned while waiting.
	    return string.Empty;
	}
	
	private Authenticate auth;
	
	private UrlConnection connection;
	private string text;
	public bool waitConnect;
	public bool successed;

    /// <summary>
    /// 指定のAPIで通信を開始する
    /// </summary>
    /// <param name="api">API名</param>
    /// <param name="auth">認証情報</param>
    /// <param name="gameConfigData">ゲームの設定情報</param>
    /// <see cref="WebAPIWrapper.Start(eWebAPIName, Authenticate, GameConfigData, string[], string[], string[], int[])">Start(eWebAPIName, Authenticate, GameConfigData, string[], string[], string[], int[])</see>
    public void Start(eWebAPIName api, Authenticate auth, GameConfigData gameConfigData)
	{
		jsonDic = null;
		// Delegates with no extra fields; the overload resets jsonDic and the flags again.
		Start( api, auth, gameConfigData, null, null );
	}

    /// <summary>
    /// 指定のAPIで通信を開始する
    /// </summary>
    /// <param name="api">API名</param>
    /// <param name="auth">認証情報</param>
    /// <param name="gameConfigData">ゲームの設定情報</param>
    /// <param name="paramStringName">POSTで通信をするときの文字列名</param>
    /// <param name="paramStringValue">POSTで通信をするときの値</param>
    /// <param name="paramIntName">POSTで通信をするときの文字列名</param>
    /// <param name="paramIntValue">POSTで通信をするときの値</param>
    public void Start(eWebAPIName api, Authenticate auth, GameConfigData gameConfigData
            , string[] paramStringName, string[] paramStringValue
            , string[] paramIntName, int[] paramIntValue)
	{
		this.jsonDic = null;
		this.processed = false;
		this.successed = false;
		this.waitConnect = true;
		this.text = string.Empty;
		this.auth = auth;
		this.connection = Briletro.UrlConnectionFactory.Create(api, auth, gameConfigData);

		// Name and value arrays are paired by index, so each value array must be at least as long
		// as its names array.
		if( paramStringName != null )
		{
			for( int i = 0 ; i < paramStringName.Length ; i++ )
			{
				this.connection.GetHttpBody().AddField(paramStringName[i], paramStringValue[i]);
			}
		}
		if( paramIntName != null )
		{
			for( int i = 0 ; i < paramIntName.Length ; i++ )
			{
				this.connection.GetHttpBody().AddField(paramIntName[i], paramIntValue[i]);
			}
		}
		
		// The callbacks are attached before Start so that the outcome of this connection reaches
		// this wrapper.
		this.connection.didFailWithError = OnDidFailWithError;
		this.connection.connectionDidFinishLoading = OnConnectionDidFinishLoading;
		this.connection.Start();
	}

    /// <summary>
    /// 指定のAPIで通信を開始する
    /// </summary>
    /// <param name="api">API名</param>
    /// <param name="auth">認証情報</param>
    /// <param name="gameConfigData">ゲームの設定情報</param>
    /// <param name="paramStringName">POSTで通信をするときの文字列名</param>
    /// <param name="paramStringValue">POSTで通信をするときの値</param>
    /// <see cref="WebAPIWrapper.Start(eWebAPIName, Authenticate, GameConfigData, string[], string[], string[], int[])">Start(eWebAPIName, Authenticate, GameConfigData, string[], string[], string[], int[])</see>
    public void Start(eWebAPIName api, Authenticate auth, GameConfigData gameConfigData
            , string[] paramStringName, string[] paramStringValue)
	{
		// Same sequence as the four-array overload, without the integer fields.
		this.jsonDic = null;
		this.processed = false;
		this.successed = false;
		this.waitConnect = true;
		this.text = string.Empty;
		this.auth = auth;
		this.connection = Briletro.UrlConnectionFactory.Create(api, auth, gameConfigData);
		
		if( paramStringName != null )
		{
			for( int i = 0 ; i < paramStringName.Length ; i++ )
			{
				this.connection.GetHttpBody().AddField(paramStringName[i], paramStringValue[i]);
			}
		}
		
		this.connection.didFailWithError = OnDidFailWithError;
		this.connection.connectionDidFinishLoading = OnConnectionDidFinishLoading;
		this.connection.Start();
	}
	
	private void OnDidFailWithError(Briletro.UrlConnection connection)
	{
		// Only 401 Unauthorized triggers auth.RefreshToken, on the Authenticate from the latest
		// Start. The request is still reported as failed and is not resent here.
		switch ((HttpStatusCode)connection.GetStatusCode())
		{
			case HttpStatusCode.Unauthorized:
				auth.RefreshToken();	
			    break;
		}
		this.successed = false;
		// Clearing waitConnect lets getResult return the empty failure result on the next poll.
		this.waitConnect = false;
	}
	
	private void OnConnectionDidFinishLoading(Briletro.UrlConnection connection)
	{
		this.successed = true;
		this.waitConnect = false;
		// The body text becomes the source both for getResult and for the JSON getters.
		this.text = connection.GetText();
	}
}
}
