<<<<<<< HEAD
namespace Briletro
{
	/// <summary>
	/// Takes the notices that ServerMessenger passes on for display.
	/// </summary>
=======
// What shows the server's and the client's notices: ServerMessenger hands each one here with its kind and end time.
namespace Briletro
{
>>>>>>> net
	public interface IServerMessage
	{
		void AddServerMessage(string message, ServerMessageType type, long showEndTicks);
	}
}
