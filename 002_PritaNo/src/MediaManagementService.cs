/*
 * Typed SOAP proxy and XML message classes for the printer's media catalog, covering reading the
 * installed categories and types and creating or deleting a custom media type. Every request
 * carries the clientSessionHandle from the session service. A read returns one nested catalog: its
 * categories list which delivery, finishing and handling values are allowed, and each installed
 * type refers to its category by mediaCategoryRef and states the values it uses. Create sends a
 * category key, a name and a MediaUsage and gets back the new type's key.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PritaNo.MediaManagementService
{
    /// <summary>
    /// Client of the printer's media web service, under /eip/wave/MediaManagementService.
    /// </summary>
    [WebServiceBinding(Name = "MediaManagementServiceBinding", Namespace = "urn:eip:wave")]
    public class MediaManagementService : SoapHttpClientProtocol
    {
        /// <remarks/>
        [SoapDocumentMethod("getInstalledMediaTypeElements", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public GetInstalledMediaTypeElementsResponse getInstalledMediaTypeElements(GetInstalledMediaTypeElementsRequest GetInstalledMediaTypeElementsRequest)
        {
            // Element 0 of Invoke's result is the deserialized response. A SOAP fault comes back
            // as an exception thrown by Invoke instead.
            return (GetInstalledMediaTypeElementsResponse)this.Invoke("getInstalledMediaTypeElements", new object[] { GetInstalledMediaTypeElementsRequest })[0];
        }

        /// <remarks/>
        [SoapDocumentMethod("createCustomMediaType", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public CreateCustomMediaTypeResponse createCustomMediaType(CreateCustomMediaTypeRequest CreateCustomMediaTypeRequest)
        {
            return (CreateCustomMediaTypeResponse)this.Invoke("createCustomMediaType", new object[] { CreateCustomMediaTypeRequest })[0];
        }

        /// <remarks/>
        [SoapDocumentMethod("deleteCustomMediaType", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public DeleteCustomMediaTypeResponse deleteCustomMediaType(DeleteCustomMediaTypeRequest DeleteCustomMediaTypeRequest)
        {
            return (DeleteCustomMediaTypeResponse)this.Invoke("deleteCustomMediaType", new object[] { DeleteCustomMediaTypeRequest })[0];
        }
    }

    /// <remarks/>
    public class GetInstalledMediaTypeElementsRequest
    {
        public string clientSessionHandle;
    }

    /// <remarks/>
    public class GetInstalledMediaTypeElementsResponse
    {
        public InstalledMediaTypeCatalog installedMediaTypeCatalog;
    }

    /// <remarks/>
    public class InstalledMediaTypeCatalog
    {
        /// <summary>
        /// This array has no XmlElement attribute, so XmlSerializer expects a wrapper element named
        /// installedMediaCategories that holds one child per category.
        /// </summary>
        public MediaCategory[] installedMediaCategories;
        public InstalledMediaTypes installedMediaTypes;
    }

    /// <remarks/>
    public class InstalledMediaTypes
    {
        /// <summary>
        /// XmlElement makes each installedMediaType a direct, repeated child with no extra wrapper.
        /// A catalog with two types therefore reads as two sibling installedMediaType elements.
        /// </summary>
        [XmlElement("installedMediaType")]
        public InstalledMediaType[] installedMediaType;
    }

    /// <remarks/>
    public class MediaCategory
    {
        public MediaCategoryDescription mediaCategoryDescription;
        public string mediaCategoryId;
        /// <summary>
        /// Holds the allowed values for each setting, whereas an installed type's MediaUsage holds
        /// the values that type has chosen.
        /// </summary>
        public MediaUsageSupported mediaUsageSupported;
    }

    /// <remarks/>
    public class MediaCategoryDescription
    {
        public string mediaCategoryName;
        public string mediaCategoryKey;
    }

    /// <remarks/>
    public class MediaUsageSupported
    {
        public SupportedValues mediaDeliverySupported;
        public SupportedValues mediaFinishingSupported;
        public MediaHandlingSupported mediaHandlingSupported;
    }

    /// <remarks/>
    public class SupportedValues
    {
        public string[] allowedValues;
    }

    /// <remarks/>
    public class MediaHandlingSupported
    {
        /// <summary>
        /// Each entry lists the allowed values of one handling setting together with the single
        /// preferred value.
        /// </summary>
        public DiscreteCapability[] discreteCapability;
    }

    /// <remarks/>
    public class DiscreteCapability
    {
        public string[] allowedValues;
        public string preferredValue;
    }

    /// <remarks/>
    public class InstalledMediaType
    {
        public MediaTypeDescription mediaTypeDescription;
        public string mediaTypeId;
        public string mediaCategoryRef;
        public MediaTypeStatus mediaTypeStatus;
        public MediaUsage mediaUsage;
    }

    /// <remarks/>
    public class MediaTypeDescription
    {
        public string mediaTypeName;
    }

    /// <remarks/>
    public class MediaTypeStatus
    {
        /// <summary>
        /// Because this is a bool, an absent element reads as false rather than null.
        /// </summary>
        public bool enabledForPrintJobs;
    }

    /// <remarks/>
    public class MediaUsage
    {
        /// <summary>
        /// MediaUsage is used both when reading types and in CreateCustomMediaTypeRequest, so any
        /// change to its shape affects both messages.
        /// </summary>
        public mediaDeliveryAllowed mediaDeliveryAllowed;
        public mediaFinishingAllowed mediaFinishingAllowed;
        /// <summary>
        /// The field name carries a suffix, but this attribute keeps the XML element named
        /// mediaHandlingSpecified.
        /// </summary>
        [XmlElement("mediaHandlingSpecified")]
        public mediaHandlingSpecified mediaHandlingSpecified1;
    }

    /// <remarks/>
    public class mediaDeliveryAllowed
    {
        public string[] values;
    }

    /// <remarks/>
    public class mediaFinishingAllowed
    {
        public string[] values;
    }

    /// <remarks/>
    public class mediaHandlingSpecified
    {
        /// <summary>
        /// Handling settings are open key and value strings rather than typed fields, so a new key
        /// needs no new member here.
        /// </summary>
        public discreteSetting[] discreteSetting;
    }

    /// <remarks/>
    public class discreteSetting
    {
        public string key;
        public string value;
    }

    /// <remarks/>
    public class CreateCustomMediaTypeRequest
    {
        /// <summary>
        /// Field names become element names in the request, so their spelling and case must match
        /// the service's schema.
        /// </summary>
        public string clientSessionHandle;
        public string mediaCategoryKey;
        public string mediaTypeName;
        public MediaUsage mediaUsage;
    }

    /// <remarks/>
    public class CreateCustomMediaTypeResponse
    {
        /// <summary>
        /// The example passes this key back when it deletes the type it just created.
        /// </summary>
        public string createdMediaTypeKey;
    }

    /// <remarks/>
    public class DeleteCustomMediaTypeRequest
    {
        public string clientSessionHandle;
        public string mediaTypeKey;
    }

    /// <remarks/>
    public class DeleteCustomMediaTypeResponse
    {
    }
}
