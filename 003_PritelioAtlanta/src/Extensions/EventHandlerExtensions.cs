using System.ComponentModel;

namespace Pritelio.Atlanta.Extensions
{
	public static class EventHandlerExtensions
	{
		/// <summary>
		/// Raises the event; a null handler, with nobody subscribed, raises nothing.
		/// </summary>
		public static void Raise(this PropertyChangedEventHandler handler, object sender, PropertyChangedEventArgs e)
		{
			if (handler != null)
			{
				handler(sender, e);
			}
		}
	}
}
