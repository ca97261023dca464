using System.Xml.Serialization;

namespace PritaNo
{
    /// <summary>
    /// Printer Info.
    /// </summary>
    public class CPrinterInfo
    {
        public string _printerModel;
        public string _printerName;
        public string _printerVersion;
        public string _printerInfo;
        public string _printerLocation;
        public string _printerMakeAndModel;
    }

    /// <summary>
    /// MarkerUnit Info.
    /// </summary>
    public class CMarkerUnitInfo
    {
        public string _markerFeederState;
        public string _markerFeederSupplyName;
        public int _markerSupplyLevel;
        public int _markerFeederSupplyColorR;
        public int _markerFeederSupplyColorG;
        public int _markerFeederSupplyColorB;
    }

    /// <summary>
    /// MediaFeeder Info.
    /// </summary>
    public class CMediaInfo
    {
        public string _mediaFeederState;
        public string _mediaFeederType;
        public string _mediaSupplyName;
        public string _mediaSupplyKey;
    }

    /// <summary>
    /// Media use in MediaCategory and MediaType
    /// </summary>
    public class CMediaUse
    {
        public string _mediaDeliverySupported;
        public string _mediaFinishingSupported;
        public string _markerUnitElevationAllowed;
        public string _markerUnitElevationPreferred;
        public string _vacuumIntensityAllowed;
        public string _vacuumIntensityPreferred;
    }

    /// <summary>
    /// MediaCategory Info.
    /// </summary>
    public class CMediaCategoryInfo
    {
        public CMediaCategoryInfo()
        {
            _mediaCategoryUse = new CMediaUse();
        }

        public string _mediaCategoryName;
        public string _mediaCategoryKey;
        public CMediaUse _mediaCategoryUse;
        public string _mediaCategoryId;
    }

    /// <summary>
    /// MediaType Info.
    /// </summary>
    public class CMediaTypeInfo
    {
        public CMediaTypeInfo()
        {
            _mediaTypeUse = new CMediaUse();
        }

        public string _mediaTypeName;
        public string _mediaTypeCategoryKey;
        public CMediaUse _mediaTypeUse;
        public string _mediaTypeId;
        public int _mediaTypeEnabled;
    }

    /// <summary>
    /// MediaType Info.
    /// </summary>
    public class CNewMediaType
    {
        public string _mediaTypeName;
        public string _mediaTypeCategoryKey;
        public string _mediaDeliveryAllowed;
        public string _mediaFinishingAllowed;
        public string _markerUnitElevationPreferred;
        public string _vacuumIntensityPreferred;
    }

    /// <summary>
    /// MediaSize Info.
    /// </summary>
    public class CMediaSizeInfo
    {
        public string _mediaSizeName;
        public string _mediaSizeKey;
        public int _mediaSizeHeight;
        public int _mediaSizeWidth;
    }
}
