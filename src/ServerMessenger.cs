/*
 * Forwards notice texts to an IServerMessage display. Each method tags the text with a fixed
 * ServerMessageType. Only the server-system and casino variants let the caller pass an end time in
 * ticks; every other path passes 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class ServerMessenger
    {
        /// <summary>
        /// Set once in the constructor and used by every method without a null check.
        /// </summary>
        private IServerMessage _uiInformationMessage;

        /// <summary>
        ///  初期化
        /// </summary>
        public ServerMessenger( IServerMessage uiInformationMessage )
        {
            _uiInformationMessage = uiInformationMessage;
        }

        /// <summary>
        /// サーバーからのお知らせメッセージを設定する
        /// </summary>
        public void setServerMessageForServerSystem( string message )
        {
            // Routes to the two-argument overload with 0 ticks, so both overloads share one code
            // path.
            setServerMessageForServerSystem( message, 0 );
        }

        public void setServerMessageForServerSystem(string message, long showEndTicks)
        {
            _uiInformationMessage.AddServerMessage(message, ServerMessageType.ServerSystem, showEndTicks);
        }

        /// <summary> チュートリアルIDで管理しているチュートリアル用インフォメーションを追加 </summary>
        public void setServerMessageForClientTutorial(string message)
        {
            // The tutorial, client-system and assistant variants differ only in the type tag they
            // pass.
            _uiInformationMessage.AddServerMessage(message, ServerMessageType.ClientTutorial, 0);
        }

        /// <summary> プログラム限定の通知（上書き可能） </summary>
        public void setServerMessageForClientSystem(string message)
        {
            _uiInformationMessage.AddServerMessage(message, ServerMessageType.ClientSystem, 0);
        }

        /// <summary> アシスタントシステムのメッセージ表示 </summary>
        public void setServerMessageForAssistantRequest(string message)
        {
            _uiInformationMessage.AddServerMessage(message, ServerMessageType.AssistantRequest, 0);
        }

        /// <summary>
        /// カジノの番号で管理しているお知らせを登録する
        /// </summary>
        public void setServerMessageForCasinoNumbersInformation(string message, long showEndTicks)
        {
            // The caller controls how long casino notices stay, in the same tick unit as the
            // server-system overload.
            _uiInformationMessage.AddServerMessage(message, ServerMessageType.CasinoNumbersInformation, showEndTicks);
        }
    }
}
