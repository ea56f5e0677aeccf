using System.Xml;

namespace Pritelio.CustomerService.Reporting
{
	/// <summary>
	/// Prefixes for reading the report service's answers: res is the response document.
	/// </summary>
	public static class XmlNamespaces
	{
		private static readonly XmlNamespaceManager manager = CreateManager();

		private static XmlNamespaceManager CreateManager()
		{
			var manager = new XmlNamespaceManager(new NameTable());
			manager.AddNamespace("res", "urn://crs.pritelio.com/codebase/response/1.0");
			return manager;
		}

		public static XmlNamespaceManager Manager
		{
			get { return manager; }
		}
	}
}
