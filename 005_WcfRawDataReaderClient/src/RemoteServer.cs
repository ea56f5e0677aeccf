/*
 * Launches a separate service process and connects to it over a named pipe, returning a client
 * whose Open call has succeeded. Start generates a GUID and passes it as the first command-line
 * argument. It builds the net.pipe address from the same GUID, so the client aims at the endpoint
 * for this launch. The new process needs time before it listens, so the connection is retried once
 * per second until the endpoint is found. The file also declares the wizard branding contract and
 * an exception type for start failures.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Text;
using System.Threading;
using Pritelio.RawDataReader.Interfaces;
using Process=System.Diagnostics.Process;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// Exception for a remote server that fails to start; its four constructors follow the standard
    /// exception pattern, including the serialization constructor.
    /// </summary>
    public class RemoteServerFaileToStartException : InvalidOperationException
    {
        public RemoteServerFaileToStartException()
        {
        }

        public RemoteServerFaileToStartException(string message)
            : base(message)
        {
        }

        public RemoteServerFaileToStartException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected RemoteServerFaileToStartException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Header logo, tile and color used to brand a wizard; implementations may return null for a
    /// bitmap, as the branding class does for the tile.
    /// </summary>
    public interface IProvideWizardBranding
    {
        Bitmap HeaderLogo { get; }
        Bitmap HeaderTile { get; }
        Color HeaderColor { get; }
    }


    public static class RemoteServer
    {
        /// <summary>
        /// Returns null when the executable cannot be started, or after 200 attempts that never
        /// reach the endpoint. A fault from the service is rethrown as InvalidOperationException.
        /// additionalCommandLineArguments must be non-null, because its Length is read.
        /// </summary>
        public static RemoteSideReaderClient Start(string fileName, byte[] parameters, string servicePath,
                                                   string additionalCommandLineArguments)
        {
            var commandLineArgumentsToPass = new StringBuilder();

            var serviceId = Guid.NewGuid().ToString();

            commandLineArgumentsToPass.Append(serviceId);

            // Extra arguments are appended only when non-empty, separated by a space, giving for
            // example "<guid> -x".
            if (additionalCommandLineArguments.Length > 0)
            {
                commandLineArgumentsToPass.Append(@" ");
                commandLineArgumentsToPass.Append(additionalCommandLineArguments);
            }

            try
            {
                Process.Start(servicePath, commandLineArgumentsToPass.ToString());
            }
            catch (Win32Exception)
            {
                return null;
            }

            RemoteSideReaderClient client = null;

            // Security is off, timeouts are unlimited, and the size and reader quotas are at their
            // maximum, so large messages are not rejected by the default WCF limits.
            var composedBinding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None)
                                      {
                                          SendTimeout = TimeSpan.MaxValue,
                                          ReceiveTimeout = TimeSpan.MaxValue,
                                          MaxReceivedMessageSize = Int32.MaxValue,
                                          MaxBufferSize = Int32.MaxValue,
                                          MaxBufferPoolSize = Int32.MaxValue,
                                          ReaderQuotas =
                                              {
                                                  MaxArrayLength = Int32.MaxValue,
                                                  MaxBytesPerRead = Int32.MaxValue,
                                                  MaxStringContentLength = Int32.MaxValue
                                              }
                                      };

            var serviceEndpointAddress =
                new EndpointAddress(
                    new Uri(string.Format("net.pipe://localhost/wcfRawDataReaderService/{0}", serviceId)));

            int retryCount = 0;
            // The post-increment lets the loop run 200 times: retryCount values 0 to 199 pass and
            // 200 fails, which gives up to about 200 seconds of waiting.
            while (client == null && retryCount++ < 200)
            {
                try
                {
                    // Sleeping before each attempt gives the new process time to open its pipe.
                    Thread.Sleep(TimeSpan.FromSeconds(1));
                    client = new RemoteSideReaderClient(composedBinding, serviceEndpointAddress);

                    // The object graph limit is a serializer behavior set per operation, so it is
                    // raised on every operation before the channel is used.
                    foreach (OperationDescription operation in client.ChannelFactory.Endpoint.Contract.Operations)
                    {
                        var dataContractBehavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                        if (dataContractBehavior != null)
                        {
                            dataContractBehavior.MaxItemsInObjectGraph = Int32.MaxValue;
                        }
                    }

                    client.Open(fileName, parameters);
                }

                catch (EndpointNotFoundException)
                {
                    // The endpoint is not listening yet, so the client is aborted and discarded
                    // and the loop tries again.
                    client.Abort();
                    client = null;
                }
                catch (FaultException exception)
                {
                    throw new InvalidOperationException(exception.Message, exception);
                }
            }
            return client;
        }
    }
}
