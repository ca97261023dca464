/*
 * Typed SOAP proxy and message classes for the controller's media catalog: listing all categories
 * and all elements, and creating, updating or deleting one element. Categories and elements share
 * one settings shape, a flat list of key, value and type strings, so a setting added by the
 * controller needs no new field here. Each element points at its category through CategoryGUID.
 * Write operations return an OperationResult whose Succeed flag comes with per-key errors for
 * settings the controller rejected.
 */
using System.Web.Services;
using System.Web.Services.Protocols;

namespace ColoradoManagedDLL.MediaManagementService
{
    /// <summary>
    /// Client of the controller's media catalog web service, under /ColoradoAPI/MediaManagementService.
    /// </summary>
    [WebServiceBinding(Name = "MediaCatalogServiceBinding", Namespace = "urn:ColoradoAPI")]
    public class MediaCatalogService : SoapHttpClientProtocol
    {
        /// <remarks/>
        [SoapDocumentMethod("GetAllMediaCategories", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public GetAllMediaCategoriesResponse GetAllMediaCategories(GetAllMediaCategoriesRequest GetAllMediaCategoriesRequest)
        {
            // Element 0 of Invoke's result is the response. SOAP faults surface as exceptions
            // thrown by Invoke.
            return (GetAllMediaCategoriesResponse)this.Invoke("GetAllMediaCategories", new object[] { GetAllMediaCategoriesRequest })[0];
        }

        /// <remarks/>
        [SoapDocumentMethod("GetAllMediaElements", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public GetAllMediaElementsResponse GetAllMediaElements(GetAllMediaElementsRequest GetAllMediaElementsRequest)
        {
            return (GetAllMediaElementsResponse)this.Invoke("GetAllMediaElements", new object[] { GetAllMediaElementsRequest })[0];
        }

        /// <remarks/>
        [SoapDocumentMethod("CreateMediaElement", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public CreateMediaElementResponse CreateMediaElement(CreateMediaElementRequest CreateMediaElementRequest)
        {
            return (CreateMediaElementResponse)this.Invoke("CreateMediaElement", new object[] { CreateMediaElementRequest })[0];
        }

        /// <remarks/>
        [SoapDocumentMethod("UpdateMediaElement", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public UpdateMediaElementResponse UpdateMediaElement(UpdateMediaElementRequest UpdateMediaElementRequest)
        {
            return (UpdateMediaElementResponse)this.Invoke("UpdateMediaElement", new object[] { UpdateMediaElementRequest })[0];
        }

        /// <remarks/>
        [SoapDocumentMethod("DeleteMediaElement", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public DeleteMediaElementResponse DeleteMediaElement(DeleteMediaElementRequest DeleteMediaElementRequest)
        {
            return (DeleteMediaElementResponse)this.Invoke("DeleteMediaElement", new object[] { DeleteMediaElementRequest })[0];
        }
    }

    /// <remarks/>
    public class KeyValueType
    {
        public string Key;
        public string Value;
        /// <summary>
        /// Value is always a string, and Type is sent beside it as another string.
        /// </summary>
        public string Type;
    }

    /// <remarks/>
    public class MediaSettings
    {
        /// <summary>
        /// There is no XmlElement attribute, so this serializes as a KeyValues wrapper element
        /// holding one child per entry. If the wrapper is absent, the array stays null.
        /// </summary>
        public KeyValueType[] KeyValues;
    }

    /// <remarks/>
    public class MediaCategory
    {
        public string GUID;
        public string DisplayName;
        public MediaSettings MediaSettings;
    }

    /// <remarks/>
    public class MediaElement
    {
        public string GUID;
        /// <summary>
        /// Links the element to the GUID of one of the MediaCategory entries returned by
        /// GetAllMediaCategories.
        /// </summary>
        public string CategoryGUID;
        public string DisplayName;
        public MediaSettings MediaSettings;
    }

    /// <remarks/>
    public class MediaSettingError
    {
        public string Key;
        public string Error;
    }

    /// <remarks/>
    public class OperationResult
    {
        /// <summary>
        /// Because this is a bool, a response without the element reads as false.
        /// </summary>
        public bool Succeed;
        /// <summary>
        /// Each entry pairs a setting key with the error reported for it, so a failed write can be
        /// traced to specific settings.
        /// </summary>
        public MediaSettingError[] MediaSettingErrors;
    }

    /// <remarks/>
    public class GetAllMediaCategoriesRequest
    {
        public string ClientSessionHandle;
    }

    /// <remarks/>
    public class GetAllMediaCategoriesResponse
    {
        public MediaCategory[] MediaCategories;
    }

    /// <remarks/>
    public class GetAllMediaElementsRequest
    {
        public string ClientSessionHandle;
    }

    /// <remarks/>
    public class GetAllMediaElementsResponse
    {
        public MediaElement[] MediaElements;
    }

    /// <remarks/>
    public class GetMediaElementsRequest
    {
        public string ClientSessionHandle;
    }

    /// <remarks/>
    public class GetMediaElementsResponse
    {
    }

    /// <remarks/>
    public class CreateMediaElementRequest
    {
        public string ClientSessionHandle;
        /// <summary>
        /// The whole element, including its MediaSettings list, is sent inside a single Media
        /// element.
        /// </summary>
        public MediaElement Media;
    }

    /// <remarks/>
    public class CreateMediaElementResponse
    {
        public OperationResult Response;
        /// <summary>
        /// GUID sits beside Response, so a caller reads Succeed for the outcome and GUID for the
        /// element that was created.
        /// </summary>
        public string GUID;
    }

    /// <remarks/>
    public class UpdateMediaElementRequest
    {
        public string ClientSessionHandle;
        /// <summary>
        /// Update reuses the MediaElement shape used by create, GUID field included.
        /// </summary>
        public MediaElement Media;
    }

    /// <remarks/>
    public class UpdateMediaElementResponse
    {
        public OperationResult Response;
    }

    /// <remarks/>
    public class DeleteMediaElementRequest
    {
        public string ClientSessionHandle;
        /// <summary>
        /// Delete names the element only by its GUID.
        /// </summary>
        public string MediaGUID;
    }

    /// <remarks/>
    public class DeleteMediaElementResponse
    {
        public OperationResult Response;
    }
}
