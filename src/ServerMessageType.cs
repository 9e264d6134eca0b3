/*
 * Numbers message sources from ServerSystem at 0 to CasinoNumbersInformation at 4, in declaration
 * order.
 */
namespace Briletro
{
	public enum ServerMessageType : int
	{
		ServerSystem = 0,           // サーバからのシステムメッセージ
		ClientTutorial,             // クライアントからのチュートリアルメッセージ
		ClientSystem,               // クライアントからのシステムメッセージ
		AssistantRequest,			// 助っ人からのリクエスト
		CasinoNumbersInformation	//Numbers(カジノ遊技結果の情報通知)
	}
}
