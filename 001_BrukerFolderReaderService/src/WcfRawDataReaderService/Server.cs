using System;
using System.ServiceModel;

namespace WcfRawDataReaderService {
	public static class Server {
		/// <summary>
		/// Hosts the service at net.pipe://localhost/wcfRawDataReaderService/{serviceId}, with the
		/// binding settings the client uses, and returns once the client has closed its session.
		/// </summary>
		public static void Start(string serviceId, RemoteSideReaderService service) {
			var binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None) {
				SendTimeout = TimeSpan.MaxValue,
				ReceiveTimeout = TimeSpan.MaxValue,
				MaxReceivedMessageSize = Int32.MaxValue,
				MaxBufferSize = Int32.MaxValue,
				MaxBufferPoolSize = Int32.MaxValue,
				ReaderQuotas = {
					MaxArrayLength = Int32.MaxValue,
					MaxBytesPerRead = Int32.MaxValue,
					MaxStringContentLength = Int32.MaxValue
				}
			};
			var host = new ServiceHost(service);
			host.AddServiceEndpoint(typeof(IRemoteSideReader), binding,
				new Uri(string.Format("net.pipe://localhost/wcfRawDataReaderService/{0}", serviceId)));
			host.Open();
			service.SessionEnded.WaitOne();
			host.Close();
		}
	}
}
