/*
 * Typed SOAP proxy and message classes for reading printer state: general status and description,
 * marker feeders, media feeders and the media size catalog. Each of the four operations takes only
 * a clientSessionHandle and returns one nested tree that callers walk down to reach the values
 * they need. Feeder lists carry a unitCount beside the array. Sizes come as two separate lists,
 * rolls with a width only and sheets with both width and height.
 */
using System.Web.Services;
using System.Web.Services.Protocols;

namespace PritaNo.PrinterMonitoringService
{
    /// <summary>
    /// Client of the printer's monitoring web service, under /eip/wave/PrinterMonitoringService.
    /// </summary>
    [WebServiceBinding(Name = "PrinterMonitoringServiceBinding", Namespace = "urn:eip:wave")]
    public class PrinterMonitoringService : SoapHttpClientProtocol
    {
        /// <remarks/>
        [SoapDocumentMethod("getPrinterElements", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public GetPrinterElementsResponse getPrinterElements(GetPrinterElementsRequest GetPrinterElementsRequest)
        {
            // Status and description arrive together in one Printer object, so a single call
            // returns both.
            return (GetPrinterElementsResponse)this.Invoke("getPrinterElements", new object[] { GetPrinterElementsRequest })[0];
        }

        /// <remarks/>
        [SoapDocumentMethod("getMarkerFeederUpdates", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public GetMarkerFeederUpdatesResponse getMarkerFeederUpdates(GetMarkerFeederUpdatesRequest GetMarkerFeederUpdatesRequest)
        {
            return (GetMarkerFeederUpdatesResponse)this.Invoke("getMarkerFeederUpdates", new object[] { GetMarkerFeederUpdatesRequest })[0];
        }

        /// <remarks/>
        [SoapDocumentMethod("getMediaFeederUpdates", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public GetMediaFeederUpdatesResponse getMediaFeederUpdates(GetMediaFeederUpdatesRequest GetMediaFeederUpdatesRequest)
        {
            return (GetMediaFeederUpdatesResponse)this.Invoke("getMediaFeederUpdates", new object[] { GetMediaFeederUpdatesRequest })[0];
        }

        /// <remarks/>
        [SoapDocumentMethod("getMediaCatalogElements", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        public GetMediaCatalogElementsResponse getMediaCatalogElements(GetMediaCatalogElementsRequest GetMediaCatalogElementsRequest)
        {
            return (GetMediaCatalogElementsResponse)this.Invoke("getMediaCatalogElements", new object[] { GetMediaCatalogElementsRequest })[0];
        }
    }

    /// <remarks/>
    public class GetPrinterElementsRequest
    {
        public string clientSessionHandle;
    }

    /// <remarks/>
    public class GetPrinterElementsResponse
    {
        public Printer printer;
    }

    /// <remarks/>
    public class Printer
    {
        public PrinterStatus printerStatus;
        public PrinterDescription printerDescription;
    }

    /// <remarks/>
    public class PrinterStatus
    {
        public string printerState;
        /// <summary>
        /// A printer can report several reasons at once, so anything that needs one string must
        /// pick entries or join them. If the element is absent, this array stays null.
        /// </summary>
        public string[] printerStateReasons;
    }

    /// <remarks/>
    public class PrinterDescription
    {
        public string printerModel;
        public string printerName;
        public string printerVersion;
        public string printerInfo;
        public string printerLocation;
        public string printerMakeAndModel;
    }

    /// <remarks/>
    public class GetMarkerFeederUpdatesRequest
    {
        public string clientSessionHandle;
    }

    /// <remarks/>
    public class GetMarkerFeederUpdatesResponse
    {
        public MarkerFeederUnits markerFeederUnits;
    }

    /// <remarks/>
    public class MarkerFeederUnits
    {
        /// <summary>
        /// unitCount arrives as its own element beside the array. Being an int, it reads as 0 when
        /// the element is absent.
        /// </summary>
        public int unitCount;
        public MarkerFeeder[] markerFeeder;
    }

    /// <remarks/>
    public class MarkerFeeder
    {
        public MarkerFeederStatus markerFeederStatus;
    }

    /// <remarks/>
    public class MarkerFeederStatus
    {
        public string markerFeederState;
        /// <summary>
        /// An int level, which the example prints followed by a percent sign.
        /// </summary>
        public int markerSupplyLevel;
        public MarkerSupplyDescription markerSupplyDescription;
    }

    /// <remarks/>
    public class MarkerSupplyDescription
    {
        public string markerSupplyName;
        public MarkerSupplyColor markerSupplyColor;
    }

    /// <remarks/>
    public class MarkerSupplyColor
    {
        /// <summary>
        /// Each colour component is a separate int. The example prints them as rgb(r,g,b), so 255,
        /// 0 and 0 appear as rgb(255,0,0).
        /// </summary>
        public int red;
        public int green;
        public int blue;
    }

    /// <remarks/>
    public class GetMediaFeederUpdatesRequest
    {
        public string clientSessionHandle;
    }

    /// <remarks/>
    public class GetMediaFeederUpdatesResponse
    {
        public MediaFeederUnits mediaFeederUnits;
    }

    /// <remarks/>
    public class MediaFeederUnits
    {
        /// <summary>
        /// As with marker feeders, the count is a separate int element and reads as 0 when absent.
        /// </summary>
        public int unitCount;
        public MediaFeeder[] mediaFeeder;
    }

    /// <remarks/>
    public class MediaFeeder
    {
        public MediaFeederDescription mediaFeederDescription;
        /// <summary>
        /// The feeder type is in the description part, while the state and the loaded supply are in
        /// the status part.
        /// </summary>
        public MediaFeederStatus mediaFeederStatus;
    }

    /// <remarks/>
    public class MediaFeederDescription
    {
        public string mediaFeederType;
    }

    /// <remarks/>
    public class MediaFeederStatus
    {
        public string mediaFeederState;
        public MediaSupplyDescription mediaSupplyDescription;
    }

    /// <remarks/>
    public class MediaSupplyDescription
    {
        public string mediaSupplyName;
        /// <summary>
        /// mediaSupplyKey identifies the loaded supply, and it is stored next to the supply's
        /// display name.
        /// </summary>
        public string mediaSupplyKey;
    }

    /// <remarks/>
    public class GetMediaCatalogElementsRequest
    {
        public string clientSessionHandle;
    }

    /// <remarks/>
    public class GetMediaCatalogElementsResponse
    {
        public MediaCatalog mediaCatalog;
    }

    /// <remarks/>
    public class MediaCatalog
    {
        /// <summary>
        /// Rolls and sheets are separate arrays. A caller that numbers all sizes together has to
        /// count both, so 2 rolls and 3 sheets make 5 sizes.
        /// </summary>
        public RollSize[] rollSizes;
        public SheetSize[] sheetSizes;
    }

    /// <remarks/>
    public class RollSize
    {
        public RollSizeDescription rollSizeDescription;
    }

    /// <remarks/>
    public class RollSizeDescription
    {
        public string mediaSizeName;
        public string mediaSizeKey;
        /// <summary>
        /// A roll size has only a width. The sheet description below adds mediaHeight.
        /// </summary>
        public int mediaWidth;
    }

    /// <remarks/>
    public class SheetSize
    {
        public SheetSizeDescription sheetSizeDescription;
    }

    /// <remarks/>
    public class SheetSizeDescription
    {
        public string mediaSizeName;
        public string mediaSizeKey;
        public int mediaWidth;
        public int mediaHeight;
    }
}
