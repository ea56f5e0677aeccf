namespace Pritelio.CustomerService.Reporting
{
	public static class OemSettings
	{
		/// <summary>
		/// Off unless a program shipping under another brand sets it; SubmitForm then offers no
		/// e-mail route and no support address.
		/// </summary>
		public static bool IsOemVersion { get; set; }
	}
}
