namespace Briletro
{
	/// <summary>
	/// Takes the notices that ServerMessenger passes on for display.
	/// </summary>
	public interface IServerMessage
	{
		void AddServerMessage(string message, ServerMessageType type, long showEndTicks);
	}
}
