/*
 * Calls the controller's GetPrinterState SOAP operation: the request object, carrying a client
 * session handle, is sent as the bare literal body, and the reply is read back as a state string
 * plus an operation result.
 */
using System.Web.Services;
using System.Web.Services.Protocols;

namespace ColoradoManagedDLL.PrinterMonitoringService
{
    /// <summary>
    /// Client of the controller's monitoring web service, under /ColoradoAPI/PrinterMonitoringService.
    /// </summary>
    [WebServiceBinding(Name = "PrinterMonitoringServiceBinding", Namespace = "urn:ColoradoAPI")]
    public class PrinterMonitoringService : SoapHttpClientProtocol
    {
        /// <remarks/>
        [SoapDocumentMethod("GetPrinterState", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public GetPrinterStateResponse GetPrinterState(GetPrinterStateRequest GetPrinterStateRequest)
        {
            // Invoke returns the reply's values in an array whose index 0 is the return value.
            return (GetPrinterStateResponse)this.Invoke("GetPrinterState", new object[] { GetPrinterStateRequest })[0];
        }
    }

    /// <remarks/>
    public class GetPrinterStateRequest
    {
        public string ClientSessionHandle;
    }

    /// <remarks/>
    public class GetPrinterStateResponse
    {
        public string PrinterState;
        public MediaManagementService.OperationResult Response;
    }
}
