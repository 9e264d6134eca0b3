// What shows the server's and the client's notices: ServerMessenger hands each one here with its kind and end time.
namespace Briletro
{
	public interface IServerMessage
	{
		void AddServerMessage(string message, ServerMessageType type, long showEndTicks);
	}
}
