/*
 * Typed SOAP proxy for opening and closing a client session with the printer. openClientSession
 * takes an empty request and returns a handle nested inside clientSession, and closeClientSession
 * sends that handle back. The same handle string is what the other printer service requests carry
 * in their clientSessionHandle field, so a session is opened before those calls and closed after
 * them.
 */
using System.Web.Services;
using System.Web.Services.Protocols;

namespace PritaNo.ClientSessionManagementService
{
    /// <summary>
    /// Client of the printer's session web service, under /eip/wave/ClientSessionManagementService.
    /// </summary>
    [WebServiceBinding(Name = "ClientSessionManagementServiceBinding", Namespace = "urn:eip:wave")]
    public class ClientSessionManagementService : SoapHttpClientProtocol
    {
        /// <remarks/>
        [SoapDocumentMethod("openClientSession", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public OpenClientSessionResponse openClientSession(OpenClientSessionRequest OpenClientSessionRequest)
        {
            // Because the parameter style is Bare, the request object is the whole SOAP body.
            // Invoke returns the response parts as an object array, and element 0 is the return
            // value.
            return (OpenClientSessionResponse)this.Invoke("openClientSession", new object[] { OpenClientSessionRequest })[0];
        }

        /// <remarks/>
        [SoapDocumentMethod("closeClientSession", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public CloseClientSessionResponse closeClientSession(CloseClientSessionRequest CloseClientSessionRequest)
        {
            return (CloseClientSessionResponse)this.Invoke("closeClientSession", new object[] { CloseClientSessionRequest })[0];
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
        /// The handle sits one level down, so callers read clientSession.clientSessionHandle. If
        /// the clientSession element is absent, this field stays null.
        /// </summary>
        public ClientSession clientSession;
    }

    /// <remarks/>
    public class ClientSession
    {
        /// <summary>
        /// This is the value every later request passes back as clientSessionHandle.
        /// </summary>
        public string clientSessionHandle;
    }

    /// <remarks/>
    public class CloseClientSessionRequest
    {
        public string clientSessionHandle;
    }

    /// <remarks/>
    public class CloseClientSessionResponse
    {
    }
}
