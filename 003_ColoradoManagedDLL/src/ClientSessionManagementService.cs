/*
 * Typed SOAP proxy for opening and closing a controller session. OpenClientSession takes an empty
 * request and returns the handle directly as ClientSessionHandle, and CloseClientSession sends
 * that handle back. The same handle is the ClientSessionHandle of every media catalog request.
 * Element names here are PascalCase, so these classes cannot stand in for the printer's lowercase
 * session classes.
 */
using System.Web.Services;
using System.Web.Services.Protocols;

namespace ColoradoManagedDLL.ClientSessionManagementService
{
    /// <summary>
    /// Client of the controller's session web service, under /ColoradoAPI/ClientSessionManagementService.
    /// </summary>
    [WebServiceBinding(Name = "ClientSessionManagementServiceBinding", Namespace = "urn:ColoradoAPI")]
    public class ClientSessionManagementService : SoapHttpClientProtocol
    {
        /// <remarks/>
        [SoapDocumentMethod("OpenClientSession", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public OpenClientSessionResponse OpenClientSession(OpenClientSessionRequest OpenClientSessionRequest)
        {
            // With the Bare parameter style the request object is the whole SOAP body. Element 0
            // of Invoke's result is the response.
            return (OpenClientSessionResponse)this.Invoke("OpenClientSession", new object[] { OpenClientSessionRequest })[0];
        }

        /// <remarks/>
        [SoapDocumentMethod("CloseClientSession", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public CloseClientSessionResponse CloseClientSession(CloseClientSessionRequest CloseClientSessionRequest)
        {
            return (CloseClientSessionResponse)this.Invoke("CloseClientSession", new object[] { CloseClientSessionRequest })[0];
        }
    }

    /// <remarks/>
    public class OpenClientSessionRequest
    {
    }

    /// <remarks/>
    public class OpenClientSessionResponse
    {
        /// <summary>
        /// The handle is a direct field with no wrapping object. It stays null if the element is
        /// absent.
        /// </summary>
        public string ClientSessionHandle;
    }

    /// <remarks/>
    public class CloseClientSessionRequest
    {
        public string ClientSessionHandle;
    }

    /// <remarks/>
    public class CloseClientSessionResponse
    {
    }
}
