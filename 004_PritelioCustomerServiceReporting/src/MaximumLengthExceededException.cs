using System;

namespace Pritelio.CustomerService.Reporting
{
	/// <summary>
	/// The report service refused a request larger than its maximum request length.
	/// </summary>
	[Serializable]
	public class MaximumLengthExceededException : Exception
	{
		public MaximumLengthExceededException()
			: base("Maximum request length exceeded.")
		{
		}
	}
}
