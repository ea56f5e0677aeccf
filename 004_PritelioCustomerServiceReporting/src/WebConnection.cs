using Pritelio.CustomerService.Reporting.Mojo;

namespace Pritelio.CustomerService.Reporting
{
	internal static class WebConnection
	{
		/// <summary>
		/// A proxy for the report service, sending through the system's proxy server with the
		/// user's credentials.
		/// </summary>
		public static Service EstablishService()
		{
			return new Service { UseDefaultCredentials = true };
		}
	}
}
