/*
 * SOAP client for the report web service. It has two document/literal operations: Ack, which
 * carries no data, and SubmitReport, which sends a report as bytes and returns bytes.
 */
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Pritelio.CustomerService.Reporting.Properties;

namespace Pritelio.CustomerService.Reporting.Mojo {
    /// <summary>
    /// SOAP proxy of the customer-report web service; its address is the ReportServiceUrl setting.
    /// </summary>
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "ServiceSoap", Namespace = Service.Namespace)]
    public class Service : SoapHttpClientProtocol {
        /// <summary>
        /// Used as the binding namespace, the request and response namespace, and the prefix of
        /// each SOAP action, as in Namespace + "/Ack".
        /// </summary>
        internal const string Namespace = "urn://crs.pritelio.com/codebase/customerreport/1.0";

        public Service() {
            // Read from the application-scoped setting each time a proxy is created.
            Url = Settings.Default.ReportServiceUrl;
        }

        [SoapDocumentMethod(Namespace + "/Ack", RequestNamespace = Namespace, ResponseNamespace = Namespace,
            Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void Ack() {
            // Sends an empty request and expects no return value.
            Invoke("Ack", new object[0]);
        }

        [SoapDocumentMethod(Namespace + "/SubmitReport", RequestNamespace = Namespace, ResponseNamespace = Namespace,
            Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement(DataType = "base64Binary")]
        public byte[] SubmitReport([XmlElement(DataType = "base64Binary")] byte[] report) {
            // Invoke returns the results as an array; element 0 holds the returned bytes, decoded
            // from base64.
            return (byte[])Invoke("SubmitReport", new object[] { report })[0];
        }
    }
}
