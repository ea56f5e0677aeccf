// Stand-in for the customer-report web service that Report talks SOAP to (the real server can't
// be had). It listens on 127.0.0.1 and answers the proxy's two calls: Ack, and SubmitReport, which
// decrypts the report with ReportEncryption, stores its text in a folder and answers an encrypted
// document whose res:popupMessage names the stored file. A request larger than the optional limit
// gets the SOAP fault "Maximum request length exceeded."
// Usage: ReportService.exe <port> <folder> [maximum request bytes]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Pritelio.CustomerService.Reporting;

namespace ReportService
{
    public static class Program
    {
        private static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace service = "urn://crs.pritelio.com/codebase/customerreport/1.0";

        public static void Main(string[] args)
        {
            var folder = Directory.CreateDirectory(args[1]);
            var maximumRequestBytes = args.Length > 2 ? long.Parse(args[2]) : long.MaxValue;
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", args[0]));
            listener.Start();
            Console.WriteLine("Report service stand-in listening on http://127.0.0.1:{0}/, storing reports in {1}", args[0], folder.FullName);
            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    Answer(context, folder, maximumRequestBytes);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    Reply(context, 500, new XElement(soap + "Fault",
                        new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message)));
                }
            }
        }

        private static void Answer(HttpListenerContext context, DirectoryInfo folder, long maximumRequestBytes)
        {
            if (context.Request.ContentLength64 > maximumRequestBytes)
            {
                Reply(context, 500, new XElement(soap + "Fault",
                    new XElement("faultcode", "soap:Server"),
                    new XElement("faultstring", "System.Web.HttpException: Maximum request length exceeded.")));
                return;
            }
            var call = XDocument.Load(context.Request.InputStream).Root.Element(soap + "Body").Elements().Single();
            if (call.Name == service + "Ack")
            {
                Console.WriteLine("Ack");
                Reply(context, 200, new XElement(service + "AckResponse"));
                return;
            }
            if (call.Name != service + "SubmitReport")
            {
                throw new InvalidOperationException("Unknown call " + call.Name);
            }
            var decrypted = new MemoryStream();
            ReportEncryption.DecryptToStream(Convert.FromBase64String(call.Element(service + "report").Value), decrypted);
            decrypted.Position = 0;
            var text = new StreamReader(decrypted, Encoding.Unicode).ReadToEnd();
            var file = Path.Combine(folder.FullName, string.Format("report-{0:yyyyMMdd-HHmmss-fff}.xml", DateTime.Now));
            File.WriteAllText(file, text);
            Console.WriteLine("Stored {0}", file);

            XNamespace res = XmlNamespaces.Manager.LookupNamespace("res");
            var answer = new XElement(res + "response", new XAttribute(XNamespace.Xmlns + "res", res),
                new XElement(res + "popupMessage", new XAttribute("icon", "Information"),
                    "Thank you. Your report was stored as " + Path.GetFileName(file) + "."));
            var plain = new MemoryStream();
            answer.Save(plain);
            var encrypted = new MemoryStream();
            ReportEncryption.EncryptToStream(plain, encrypted);
            Reply(context, 200, new XElement(service + "SubmitReportResponse",
                new XElement(service + "SubmitReportResult", Convert.ToBase64String(encrypted.ToArray()))));
        }

        private static void Reply(HttpListenerContext context, int status, XElement body)
        {
            var envelope = new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap),
                new XElement(soap + "Body", body));
            var bytes = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
