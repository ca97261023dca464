// Stand-in for the devices this project talks to: the printer behind PritaNo's web services
// (/eip/wave/) and the print controller behind ColoradoManagedDLL's (/ColoradoAPI/). It is a plain
// SOAP server on 127.0.0.1 that answers from its own in-memory state; it is not their firmware.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace PrinterStandIn
{
    /// <summary>
    /// A SOAP fault sent back to the caller.
    /// </summary>
    public class SoapFault : Exception
    {
        public SoapFault(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Serves both devices on one loopback port, one request at a time.
    /// </summary>
    public class StandInServer
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly HttpListener _listener = new HttpListener();
        private readonly WavePrinter _printer = new WavePrinter();
        private readonly ColoradoController _controller;

        /// <summary>
        /// controllerRelease is 1.1, 1.1.1 or 1.2: the settings the controller's media carry.
        /// </summary>
        public StandInServer(int port, string controllerRelease)
        {
            _controller = new ColoradoController(controllerRelease);
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
            XElement body;
            try
            {
                XElement request = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                if (path.StartsWith("/eip/wave/"))
                    body = _printer.Answer(action, request);
                else if (path.StartsWith("/ColoradoAPI/"))
                    body = _controller.Answer(action, request);
                else
                    throw new SoapFault("No service at " + path);
            }
            catch (SoapFault fault)
            {
                context.Response.StatusCode = 500;
                body = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", fault.Message));
            }
            XElement envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body));
            byte[] bytes = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
