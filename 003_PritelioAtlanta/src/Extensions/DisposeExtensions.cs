using System;

namespace Pritelio.Atlanta.Extensions
{
	/// <summary>
	/// Extension that lets a possibly null disposable be disposed without a null check at each
	/// call.
	/// </summary>
	public static class DisposeExtensions
	{
		/// <summary>
		/// Disposes a given disposable object if the object exists.
		/// </summary>
		/// <param name="disposable">
		/// The disposable object to be disposed, if it exists.
		/// </param>
		public static void DisposeIfNotNull(this IDisposable disposable)
		{
			if(disposable != null)
			{
				disposable.Dispose();
			}
		}
	}
}
