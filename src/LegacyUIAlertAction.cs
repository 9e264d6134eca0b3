/*
 * Pairs a button title with an optional callback, which is passed this same action when invoked.
 */
namespace Briletro
{
	public class LegacyUIAlertAction
	{
		public string title;
		public Callback callback;

		public LegacyUIAlertAction(string title, Callback callback)
		{
			this.callback = callback;
			this.title = title;
		}

		public delegate void Callback(LegacyUIAlertAction sender);
	}
}
