/*
 * Talks to a printer's web services over plain HTTP. It opens and closes client sessions, reads
 * printer status and description, marker and media feeders, media sizes and installed media
 * categories and types, and creates or deletes custom media types. connect must run first, because
 * it builds every proxy and request object that the CWaveClass readers dereference; without it
 * they fall into their catch blocks. Most readers cache one reply in a field and fetch only while
 * that reply is empty, so a count call and its detail calls share one download. Errors are caught
 * and turned into a failure string, 0, or an unchanged or partly filled output object.
 */
using System;
using System.Collections.Generic;

namespace PritaNo
{
    /// <summary>
    /// Discrete settings
    /// </summary>
    public class CDiscreteSetting {
        /// <summary>
        /// Both key and value are plain strings with no validation, so any text, including null, is
        /// stored as given.
        /// </summary>
        protected string key;
        protected string value;

        /// <summary>
        /// Leaves key and value null; they only get content through setKey and setValue.
        /// </summary>
        public CDiscreteSetting() {
        }
        
        /// <remarks/>
        public string getKey() {
            return this.key;
        }

        /// <remarks/>
        public void setKey(string key) {
            this.key = key;
        }

        /// <remarks/>
        public string getValue() {
            return this.value;
        }

        /// <remarks/>
        public void setValue(string value) {
            this.value = value;
        }
    }

    /// <summary>
    /// Numeric setting.
    /// </summary>
    public class CNumericSetting  {
        protected string key;
        /// <summary>
        /// Defaults to 0 until setValue runs, so a zero value cannot be told apart from one never
        /// set.
        /// </summary>
        protected int value;

        public CNumericSetting() {
        }

        /// <remarks/>
        public string getKey() {
            return this.key;
        }

        /// <remarks/>
        public void setKey(string key) {
            this.key = key;
        }
    
        /// <remarks/>
        public int getValue() {
            return this.value;
        }
    
        /// <remarks/>
        public void setValue(int value) {
            this.value = value;
        }
    }


    /// <summary>
    /// Media handling specified.
    /// </summary>
    public class CMediaHandlingSpecified {
        /// <summary>
        /// Both lists are created in the constructor, and the getters hand out the live list, so
        /// callers add settings by changing the returned list rather than through a setter.
        /// </summary>
        protected System.Collections.Generic.List<CDiscreteSetting> discreteSetting;
        protected System.Collections.Generic.List<CNumericSetting> numericSetting;

        public CMediaHandlingSpecified() {
            discreteSetting = new System.Collections.Generic.List<CDiscreteSetting>();
            numericSetting = new System.Collections.Generic.List<CNumericSetting>();
        }
        
        /// <remarks/>
        public System.Collections.Generic.List<CDiscreteSetting> getDiscreteSetting() {
            // The field is protected, so a subclass could set it to null; recreating it here means
            // the getter never returns null.
            if (this.discreteSetting == null) {
                this.discreteSetting = new System.Collections.Generic.List<CDiscreteSetting>();
            }
            return this.discreteSetting;
        }

        /// <remarks/>
        public System.Collections.Generic.List<CNumericSetting> getNumericSetting() {
            if (this.numericSetting == null) {
                this.numericSetting = new System.Collections.Generic.List<CNumericSetting>();
            }
            return this.numericSetting;
        }
    }

    /// <summary>
    /// WaveClass.
    /// </summary>
    public class CWaveClass : IWaveClass
    {
        // DLL defines for media delivery types.
        const int TOP_DELIVERY_TRAY   = 1;
        const int COPY_DELIVERY_TRAY  = 2;

        // DLL defines for media finishing types.
        const int FOLD_MEDIA_HANDLING = 1;
        const int CUT_MEDIA_HANDLING  = 2;

        // DLL defines for vacuum and head height types.
        const int HEAD_HEIGHT_VALS    = 0;
        /// <summary>
        /// HEAD_HEIGHT_VALS and VACUUM_VALS are array positions, not setting values: they index
        /// discreteCapability in category replies and discreteSetting in type replies.
        /// </summary>
        const int VACUUM_VALS         = 1;

        // DLL defines for head height types.
        const int ENGINE_CONTROLLED_ELEVATION = 1;
        const int SAFE_MODE_ELEVATION         = 2;

        // DLL defines for vacuum fan types.
        const int DEFAULT_VACUUM      = 1;
        const int VERYLOW_VACUUM      = 2;
        const int LOW_VACUUM          = 3;
        const int MEDIUM_VACUUM       = 4;
        const int HIGH_VACUUM         = 5;

        ///////////////////////////////////////////////////////////
        // Status.
        ///////////////////////////////////////////////////////////

        private string _statusText;
        /// <summary>
        /// Holds the last reason read by getStatusReason; it is overwritten on every successful
        /// call and left as it was when a call throws before the assignment.
        /// </summary>
        private string _statusReasonText;

        ///////////////////////////////////////////////////////////
        // ClientSessionManagementService.
        ///////////////////////////////////////////////////////////

        private PritaNo.ClientSessionManagementService.OpenClientSessionRequest _openRequest = null;
        /// <summary>
        /// Kept only as the last session reply; the handle itself goes back to the caller, and
        /// every later call takes it as a parameter rather than reading it from here.
        /// </summary>
        private PritaNo.ClientSessionManagementService.OpenClientSessionResponse _openResponse = null;
        private PritaNo.ClientSessionManagementService.ClientSessionManagementService _clientSessionManager = null;

        ///////////////////////////////////////////////////////////
        // PrinterMonitoringService.
        ///////////////////////////////////////////////////////////

        private PritaNo.PrinterMonitoringService.GetPrinterElementsRequest _printerRequest = null;
        /// <summary>
        /// One shared reply from getPrinterElements. Both getStatus overloads and getStatusReason
        /// overwrite it on each call, and getPrinterInfo reads from it, so the printer description
        /// reflects the most recent status fetch.
        /// </summary>
        private PritaNo.PrinterMonitoringService.GetPrinterElementsResponse _printerResponse = null;
        /// <summary>
        /// A single proxy serves every printer-monitoring call; each method reassigns its Url
        /// before use, so calls with different targets on one instance still reach the host they
        /// name.
        /// </summary>
        private PritaNo.PrinterMonitoringService.PrinterMonitoringService _printerMonitor = null;

        private PritaNo.PrinterMonitoringService.GetMarkerFeederUpdatesRequest _markerRequest = null;
        /// <summary>
        /// Cache of marker feeder data shared by GetMarkerUnitCount and GetMUI; connect replaces it
        /// with a new, empty response, which makes the next read fetch again.
        /// </summary>
        private PritaNo.PrinterMonitoringService.GetMarkerFeederUpdatesResponse _markerResponse = null;

        private PritaNo.PrinterMonitoringService.GetMediaFeederUpdatesRequest _mediaRequest = null;
        /// <summary>
        /// Cache of media feeder data shared by GetMediaFeederCount and GetMediaFeederInfo, emptied
        /// only by connect.
        /// </summary>
        private PritaNo.PrinterMonitoringService.GetMediaFeederUpdatesResponse _mediaResponse = null;

        private PritaNo.PrinterMonitoringService.GetMediaCatalogElementsRequest _mediaCatalogElementsRequest = null;
        /// <summary>
        /// Catalog of roll and sheet sizes shared by GetMediaSizeCount and GetMediaSizeInfo; only
        /// connect replaces it.
        /// </summary>
        private PritaNo.PrinterMonitoringService.GetMediaCatalogElementsResponse _mediaCatalogElementsResponse = null;

        ///////////////////////////////////////////////////////////
        // MediaManagementService.
        ///////////////////////////////////////////////////////////

        private PritaNo.MediaManagementService.MediaManagementService _mediaManager = null;

        private PritaNo.MediaManagementService.GetInstalledMediaTypeElementsRequest _mediaTypeRequest = null;
        private PritaNo.MediaManagementService.GetInstalledMediaTypeElementsResponse _mediaTypeResponse = null;

        private PritaNo.MediaManagementService.CreateCustomMediaTypeRequest _newMediaTypeRequest = null;
        /// <summary>
        /// Built in connect together with its nested usage objects and reused by each
        /// CreateMediaType call, which overwrites every field it sends.
        /// </summary>
        private PritaNo.MediaManagementService.CreateCustomMediaTypeResponse _newMediaTypeResponse = null;

        private PritaNo.MediaManagementService.DeleteCustomMediaTypeRequest _deleteMediaTypeRequest = null;
        /// <summary>
        /// Reused by each DeleteMediaType call; the reply is stored, but its contents are not read.
        /// </summary>
        private PritaNo.MediaManagementService.DeleteCustomMediaTypeResponse _deleteMediaTypeResponse = null;

        /// <summary>
        /// Opens a session on the host named by target and prepares all request and proxy objects
        /// for later calls. Returns the session handle that every other method needs, or "fail"
        /// when the session call or reading its handle throws. Calling it again discards every
        /// cached response, so later reads fetch fresh data from the printer.
        /// </summary>
        public string connect(string target)
        {
            try
            {
                ///////////////////////////////////////////////////////////
                // OpenClientSession as first request of a new client Session Id
                ///////////////////////////////////////////////////////////

                _openRequest = new PritaNo.ClientSessionManagementService.OpenClientSessionRequest();
                _openResponse = new PritaNo.ClientSessionManagementService.OpenClientSessionResponse();
                _clientSessionManager = new PritaNo.ClientSessionManagementService.ClientSessionManagementService();

                _clientSessionManager.Url = "http://" + target + "/eip/wave/ClientSessionManagementService";
                // This is the only network call in connect. If it throws, the objects below are
                // not rebuilt, so the fields from any earlier connect stay in place.
                _openResponse = _clientSessionManager.openClientSession(_openRequest);

                // A reply without a clientSession element throws here and ends in the "fail"
                // return.
                string sessionHandle = _openResponse.clientSession.clientSessionHandle;

                ///////////////////////////////////////////////////////////
                //Printer Monitoring
                ///////////////////////////////////////////////////////////

                _printerRequest = new PritaNo.PrinterMonitoringService.GetPrinterElementsRequest();
                _printerResponse = new PritaNo.PrinterMonitoringService.GetPrinterElementsResponse();
                _printerMonitor = new PritaNo.PrinterMonitoringService.PrinterMonitoringService();

                _markerRequest = new PritaNo.PrinterMonitoringService.GetMarkerFeederUpdatesRequest();
                _markerResponse = new PritaNo.PrinterMonitoringService.GetMarkerFeederUpdatesResponse();

                _mediaRequest = new PritaNo.PrinterMonitoringService.GetMediaFeederUpdatesRequest();
                _mediaResponse = new PritaNo.PrinterMonitoringService.GetMediaFeederUpdatesResponse();

                _mediaCatalogElementsRequest = new PritaNo.PrinterMonitoringService.GetMediaCatalogElementsRequest();
                _mediaCatalogElementsResponse = new PritaNo.PrinterMonitoringService.GetMediaCatalogElementsResponse();

                ///////////////////////////////////////////////////////////
                // Media Management
                ///////////////////////////////////////////////////////////

                _mediaManager = new PritaNo.MediaManagementService.MediaManagementService();

                _mediaTypeRequest = new PritaNo.MediaManagementService.GetInstalledMediaTypeElementsRequest();
                _mediaTypeResponse = new PritaNo.MediaManagementService.GetInstalledMediaTypeElementsResponse();

                _newMediaTypeRequest = new PritaNo.MediaManagementService.CreateCustomMediaTypeRequest();
                // The nested usage objects are created up front because CreateMediaType assigns
                // into them directly, without null checks.
                _newMediaTypeRequest.mediaUsage = new PritaNo.MediaManagementService.MediaUsage();
                _newMediaTypeRequest.mediaUsage.mediaDeliveryAllowed = new PritaNo.MediaManagementService.mediaDeliveryAllowed();
                _newMediaTypeRequest.mediaUsage.mediaFinishingAllowed = new PritaNo.MediaManagementService.mediaFinishingAllowed();
                _newMediaTypeRequest.mediaUsage.mediaHandlingSpecified1 = new PritaNo.MediaManagementService.mediaHandlingSpecified();
                _newMediaTypeResponse = new PritaNo.MediaManagementService.CreateCustomMediaTypeResponse();

                _deleteMediaTypeRequest = new PritaNo.MediaManagementService.DeleteCustomMediaTypeRequest();
                _deleteMediaTypeResponse = new PritaNo.MediaManagementService.DeleteCustomMediaTypeResponse();

                return sessionHandle;
            }
            catch (Exception)
            {
                // Lower-case "fail", while the status getters return "Fail"; a caller comparing
                // results must match the case each method uses.
                return "fail";
            }
        }

        /// <summary>
        /// Fills both output strings from one getPrinterElements call. Only the first state reason
        /// is taken, and an empty reason list gives "". On any exception, such as connect not
        /// having run, both ref arguments keep the values the caller passed in.
        /// </summary>
        public void getStatus(string target, string sessionHandle, ref string printerStatus, ref string printerStatusReason)
        {
            try
            {
                _printerMonitor.Url = "http://" + target + "/eip/wave/PrinterMonitoringService";
                _printerRequest.clientSessionHandle = sessionHandle;

                // Each call makes a fresh request; unlike the info getters, this method never
                // reuses a cached reply.
                _printerResponse = _printerMonitor.getPrinterElements(_printerRequest);

                // A reply whose reason list is null throws here, before either output is written.
                if (_printerResponse.printer.printerStatus.printerStateReasons.Length != 0)
                {
                    printerStatus = _printerResponse.printer.printerStatus.printerState;
                    printerStatusReason = _printerResponse.printer.printerStatus.printerStateReasons[0];
                }
                else
                {
                    printerStatus = _printerResponse.printer.printerStatus.printerState;
                    printerStatusReason = "";
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the printer state text, or "Fail" on any exception; the reply also replaces the
        /// shared _printerResponse that getPrinterInfo reads.
        /// </summary>
        public string getStatus(string target, string sessionHandle)
        {
            try
            {
                _printerMonitor.Url = "http://" + target + "/eip/wave/PrinterMonitoringService";
                _printerRequest.clientSessionHandle = sessionHandle;

                _printerResponse = _printerMonitor.getPrinterElements(_printerRequest);
                _statusText = _printerResponse.printer.printerStatus.printerState;
                return _statusText;
            }
            catch (Exception)
            {
                return "Fail";
            }
        }

        /// <summary>
        /// Makes its own getPrinterElements call, so pairing it with the string getStatus costs two
        /// requests; the ref overload of getStatus gets both values from one request.
        /// </summary>
        public string getStatusReason(string target, string sessionHandle)
        {
            try
            {
                _printerMonitor.Url = "http://" + target + "/eip/wave/PrinterMonitoringService";
                _printerRequest.clientSessionHandle = sessionHandle;

                _printerResponse = _printerMonitor.getPrinterElements(_printerRequest);

                if (_printerResponse.printer.printerStatus.printerStateReasons.Length != 0)
                {
                    // Only the first reason is kept; a reply listing two reasons returns just the
                    // first.
                    _statusReasonText = _printerResponse.printer.printerStatus.printerStateReasons[0];     
                }
                else
                {
                    _statusReasonText = "";
                }
                return _statusReasonText;
            }
            catch (Exception)
            {
                return "Fail";
            }
        }

        /// <summary>
        /// Copies six description fields into the caller's printerInfo. It fetches only when the
        /// shared reply has no printer element, and otherwise reuses whatever the last status call
        /// stored. An exception partway leaves the earlier fields copied and the rest as they were.
        /// </summary>
        public void getPrinterInfo(string target, string sessionHandle, CPrinterInfo printerInfo)
        {
            try
            {
                // If connect has not run, _printerResponse is null, so this line throws into the
                // catch and printerInfo stays unchanged.
                if (_printerResponse.printer == null)
                {
                    _printerMonitor.Url = "http://" + target + "/eip/wave/PrinterMonitoringService";
                    _printerRequest.clientSessionHandle = sessionHandle;
                    _printerResponse = _printerMonitor.getPrinterElements(_printerRequest);
                }

                printerInfo._printerModel = _printerResponse.printer.printerDescription.printerModel;
                printerInfo._printerName = _printerResponse.printer.printerDescription.printerName;
                printerInfo._printerVersion = _printerResponse.printer.printerDescription.printerVersion;
                printerInfo._printerInfo = _printerResponse.printer.printerDescription.printerInfo;
                printerInfo._printerLocation = _printerResponse.printer.printerDescription.printerLocation;
                printerInfo._printerMakeAndModel = _printerResponse.printer.printerDescription.printerMakeAndModel;

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the number of marker units the printer reports, the bound for the MUINumber
        /// passed to GetMUI; it returns 0 on any failure, so 0 can also mean the call failed.
        /// </summary>
        public int GetMarkerUnitCount(string target, string sessionHandle)
        {
            try
            {
                // Marker feeder data is fetched only when nothing is cached yet, so ink levels
                // stay as first read until connect runs again.
                if (_markerResponse.markerFeederUnits == null)
                {
                    _printerMonitor.Url = "http://" + target + "/eip/wave/PrinterMonitoringService";
                    _markerRequest.clientSessionHandle = sessionHandle;
                    _markerResponse = _printerMonitor.getMarkerFeederUpdates(_markerRequest);
                }
                return _markerResponse.markerFeederUnits.unitCount;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Copies supply level, RGB colour, feeder state and supply name of the marker unit at
        /// zero-based index MUINumber into MUInfo. An index outside the reply's array throws and is
        /// caught, leaving MUInfo unchanged.
        /// </summary>
        public void GetMUI(string target, string sessionHandle, CMarkerUnitInfo MUInfo, int MUINumber)
        {
            try
            {
                if (_markerResponse.markerFeederUnits == null)
                {
                    _printerMonitor.Url = "http://" + target + "/eip/wave/PrinterMonitoringService";
                    _markerRequest.clientSessionHandle = sessionHandle;
                    _markerResponse = _printerMonitor.getMarkerFeederUpdates(_markerRequest);
                }

                PritaNo.PrinterMonitoringService.MarkerFeeder markerUnitInfo = _markerResponse.markerFeederUnits.markerFeeder[MUINumber];
                MUInfo._markerSupplyLevel = markerUnitInfo.markerFeederStatus.markerSupplyLevel;
                // A missing supply description throws here, after the level is already copied,
                // which leaves MUInfo partly filled.
                MUInfo._markerFeederSupplyColorR = markerUnitInfo.markerFeederStatus.markerSupplyDescription.markerSupplyColor.red;
                MUInfo._markerFeederSupplyColorG = markerUnitInfo.markerFeederStatus.markerSupplyDescription.markerSupplyColor.green;
                MUInfo._markerFeederSupplyColorB = markerUnitInfo.markerFeederStatus.markerSupplyDescription.markerSupplyColor.blue;
                MUInfo._markerFeederState = markerUnitInfo.markerFeederStatus.markerFeederState;
                MUInfo._markerFeederSupplyName = markerUnitInfo.markerFeederStatus.markerSupplyDescription.markerSupplyName;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the media feeder count, or 0 on any failure. Like the marker data, this reply is
        /// fetched once and kept until connect runs again.
        /// </summary>
        public int GetMediaFeederCount(string target, string sessionHandle)
        {
            try
            {
                if (_mediaResponse.mediaFeederUnits == null)
                {
                    _printerMonitor.Url = "http://" + target + "/eip/wave/PrinterMonitoringService";
                    _mediaRequest.clientSessionHandle = sessionHandle;
                    _mediaResponse = _printerMonitor.getMediaFeederUpdates(_mediaRequest);
                }
                return _mediaResponse.mediaFeederUnits.unitCount;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Fills mediaInfo from the feeder at zero-based index mediaInfoNumber. Type and state are
        /// always copied; supply name and key are copied only for a loaded feeder.
        /// </summary>
        public void GetMediaFeederInfo(string target, string sessionHandle, CMediaInfo mediaInfo, int mediaInfoNumber)
        {
            try
            {
                if (_mediaResponse.mediaFeederUnits == null)
                {
                    _printerMonitor.Url = "http://" + target + "/eip/wave/PrinterMonitoringService";
                    _mediaRequest.clientSessionHandle = sessionHandle;
                    _mediaResponse = _printerMonitor.getMediaFeederUpdates(_mediaRequest);
                }
                PritaNo.PrinterMonitoringService.MediaFeeder mediaUnitInfo = _mediaResponse.mediaFeederUnits.mediaFeeder[mediaInfoNumber];
                mediaInfo._mediaFeederType = mediaUnitInfo.mediaFeederDescription.mediaFeederType;
                mediaInfo._mediaFeederState = mediaUnitInfo.mediaFeederStatus.mediaFeederState;
                // This is an exact, case-sensitive match, so any other state string, including
                // "loaded", takes the placeholder branch.
                if ( mediaUnitInfo.mediaFeederStatus.mediaFeederState == "Loaded" )
                {
                    mediaInfo._mediaSupplyName = mediaUnitInfo.mediaFeederStatus.mediaSupplyDescription.mediaSupplyName;
                    mediaInfo._mediaSupplyKey = mediaUnitInfo.mediaFeederStatus.mediaSupplyDescription.mediaSupplyKey;
                }
                else
                {
                    // A single space, not an empty string, marks an unloaded feeder, so callers
                    // that test for empty text will not see it as blank.
                    mediaInfo._mediaSupplyName = " ";
                    mediaInfo._mediaSupplyKey = " ";
                }
            }
            catch (Exception)
            {
            }
        }

        public int GetMediaCategoryCount(string target, string sessionHandle)
        {
            try
            {
                // The installed media type catalog is fetched once and shared by the category and
                // type getters. CreateMediaType and DeleteMediaType reset it, so their change shows
                // at the next fetch.
                if (_mediaTypeResponse.installedMediaTypeCatalog == null)
                {
                    _mediaManager.Url = "http://" + target + "/eip/wave/MediaManagementService";
                    _mediaTypeRequest.clientSessionHandle = sessionHandle;
                    _mediaTypeResponse = _mediaManager.getInstalledMediaTypeElements(_mediaTypeRequest);
                }
                // A reply without a category array throws here, and the count is reported as 0.
                return _mediaTypeResponse.installedMediaTypeCatalog.installedMediaCategories.Length;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Fills mediaCategoryInfo for the category at zero-based index mediaCategoryNumber. It
        /// copies a display name, key and id, builds space-separated lists of allowed delivery,
        /// finishing, head height and vacuum values, and stores the preferred head height and
        /// vacuum values.
        /// </summary>
        public void GetMediaCategoryInfo(string target, string sessionHandle, CMediaCategoryInfo mediaCategoryInfo, int mediaCategoryNumber)
        {
            try
            {
                if (_mediaTypeResponse.installedMediaTypeCatalog == null)
                {
                    _mediaManager.Url = "http://" + target + "/eip/wave/MediaManagementService";
                    _mediaTypeRequest.clientSessionHandle = sessionHandle;
                    _mediaTypeResponse = _mediaManager.getInstalledMediaTypeElements(_mediaTypeRequest);
                }
                PritaNo.MediaManagementService.MediaCategory mediaCategory = _mediaTypeResponse.installedMediaTypeCatalog.installedMediaCategories[mediaCategoryNumber];
                // This reads the same element as mediaCategory a second time; its
                // mediaUsageSupported part drives the loops below.
                PritaNo.MediaManagementService.MediaUsageSupported mediaUsage = _mediaTypeResponse.installedMediaTypeCatalog.installedMediaCategories[mediaCategoryNumber].mediaUsageSupported;
                // Both symbols are spelled out, also in a name containing both "≤" and "≥".
                if (mediaCategory.mediaCategoryDescription.mediaCategoryName.IndexOf("≤") >= 0)
                {
                    // Example: "≤ 80 and ≥ 60" becomes "<= 80 and >= 60".
                    mediaCategoryInfo._mediaCategoryName = mediaCategory.mediaCategoryDescription.mediaCategoryName.Replace("≤", "<=").Replace("≥", ">=");
                }
                else if (mediaCategory.mediaCategoryDescription.mediaCategoryName.IndexOf("≥") >= 0)
                {
                    // This branch is reached only when the name has no "≤", so a single replace is
                    // enough.
                    mediaCategoryInfo._mediaCategoryName = mediaCategory.mediaCategoryDescription.mediaCategoryName.Replace("≥", ">=");
                }
                else
                {
                    mediaCategoryInfo._mediaCategoryName = mediaCategory.mediaCategoryDescription.mediaCategoryName;      
                }
                mediaCategoryInfo._mediaCategoryKey = mediaCategory.mediaCategoryDescription.mediaCategoryKey;
                mediaCategoryInfo._mediaCategoryId= mediaCategory.mediaCategoryId;

                // Values are appended to whatever the field already holds. With a null field and
                // values A and B the result is "A B"; if the caller reuses a filled info object,
                // the new values follow the old ones after a space.
                for (int i = 0; i < mediaUsage.mediaDeliverySupported.allowedValues.Length; i++)
                {
                    if (mediaCategoryInfo._mediaCategoryUse._mediaDeliverySupported != null)
                        mediaCategoryInfo._mediaCategoryUse._mediaDeliverySupported += " ";
                    mediaCategoryInfo._mediaCategoryUse._mediaDeliverySupported += mediaUsage.mediaDeliverySupported.allowedValues[i];
                }
                for (int i = 0; i < mediaUsage.mediaFinishingSupported.allowedValues.Length; i++)
                {
                    if (mediaCategoryInfo._mediaCategoryUse._mediaFinishingSupported != null)
                        mediaCategoryInfo._mediaCategoryUse._mediaFinishingSupported += " ";
                    mediaCategoryInfo._mediaCategoryUse._mediaFinishingSupported += mediaUsage.mediaFinishingSupported.allowedValues[i];
                }
                // Media handling elevation.
                for (int i = 0; i < mediaUsage.mediaHandlingSupported.discreteCapability[HEAD_HEIGHT_VALS].allowedValues.Length; i++)
                {
                    if (mediaCategoryInfo._mediaCategoryUse._markerUnitElevationAllowed != null)
                        mediaCategoryInfo._mediaCategoryUse._markerUnitElevationAllowed += " ";
                    mediaCategoryInfo._mediaCategoryUse._markerUnitElevationAllowed += mediaUsage.mediaHandlingSupported.discreteCapability[HEAD_HEIGHT_VALS].allowedValues[i];
                }
                // The preferred value is overwritten, not appended, unlike the allowed lists
                // above.
                mediaCategoryInfo._mediaCategoryUse._markerUnitElevationPreferred = mediaUsage.mediaHandlingSupported.discreteCapability[HEAD_HEIGHT_VALS].preferredValue;

                // Media handling vacuum.
                for (int i = 0; i < mediaUsage.mediaHandlingSupported.discreteCapability[VACUUM_VALS].allowedValues.Length; i++)
                {
                    if (mediaCategoryInfo._mediaCategoryUse._vacuumIntensityAllowed != null)
                        mediaCategoryInfo._mediaCategoryUse._vacuumIntensityAllowed += " ";
                    mediaCategoryInfo._mediaCategoryUse._vacuumIntensityAllowed += mediaUsage.mediaHandlingSupported.discreteCapability[VACUUM_VALS].allowedValues[i];
                }
                mediaCategoryInfo._mediaCategoryUse._vacuumIntensityPreferred = mediaUsage.mediaHandlingSupported.discreteCapability[VACUUM_VALS].preferredValue;

            } catch (Exception)
            {
            }
        }

        /// <summary>
        /// Counts installed media types; valid indexes for GetMediaTypeInfo run from 0 to this
        /// count minus one.
        /// </summary>
        public int GetMediaTypeCount(string target, string sessionHandle)
        {
            try
            {
                if (_mediaTypeResponse.installedMediaTypeCatalog == null)
                {
                    _mediaManager.Url = "http://" + target + "/eip/wave/MediaManagementService";
                    _mediaTypeRequest.clientSessionHandle = sessionHandle;
                    _mediaTypeResponse = _mediaManager.getInstalledMediaTypeElements(_mediaTypeRequest);
                }
                return _mediaTypeResponse.installedMediaTypeCatalog.installedMediaTypes.installedMediaType.Length;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Fills mediaTypeInfo from the installed type at zero-based index mediaTypeNumber: name,
        /// id, category reference, enabled flag, delivery and finishing lists, and the elevation
        /// and vacuum settings.
        /// </summary>
        public void GetMediaTypeInfo(string target, string sessionHandle, CMediaTypeInfo mediaTypeInfo, int mediaTypeNumber)
        {
            try
            {
                if (_mediaTypeResponse.installedMediaTypeCatalog == null)
                {
                    _mediaManager.Url = "http://" + target + "/eip/wave/MediaManagementService";
                    _mediaTypeRequest.clientSessionHandle = sessionHandle;
                    _mediaTypeResponse = _mediaManager.getInstalledMediaTypeElements(_mediaTypeRequest);
                }
                PritaNo.MediaManagementService.InstalledMediaType mediaType = _mediaTypeResponse.installedMediaTypeCatalog.installedMediaTypes.installedMediaType[mediaTypeNumber];
                
                mediaTypeInfo._mediaTypeName = mediaType.mediaTypeDescription.mediaTypeName;
                mediaTypeInfo._mediaTypeId = mediaType.mediaTypeId;
                mediaTypeInfo._mediaTypeCategoryKey = mediaType.mediaCategoryRef;
                // The enabled flag is passed on as an integer: 1 for true, 0 for false.
                mediaTypeInfo._mediaTypeEnabled = (mediaType.mediaTypeStatus.enabledForPrintJobs) ? 1 : 0;

                PritaNo.MediaManagementService.MediaUsage mediaUsage = _mediaTypeResponse.installedMediaTypeCatalog.installedMediaTypes.installedMediaType[mediaTypeNumber].mediaUsage;
                // Delivery.
                for (int i = 0; i < mediaUsage.mediaDeliveryAllowed.values.Length; i++)
                {
                    // This follows the same appending rule as for categories: values join with
                    // single spaces after any text already in the field.
                    if (mediaTypeInfo._mediaTypeUse._mediaDeliverySupported != null)
                        mediaTypeInfo._mediaTypeUse._mediaDeliverySupported += " ";
                    mediaTypeInfo._mediaTypeUse._mediaDeliverySupported += mediaUsage.mediaDeliveryAllowed.values[i];
                }
                // Finishing.
                for (int i = 0; i < mediaUsage.mediaFinishingAllowed.values.Length; i++)
                {
                    if (mediaTypeInfo._mediaTypeUse._mediaFinishingSupported != null)
                        mediaTypeInfo._mediaTypeUse._mediaFinishingSupported += " ";
                    mediaTypeInfo._mediaTypeUse._mediaFinishingSupported += mediaUsage.mediaFinishingAllowed.values[i];
                }

                // Media handling elevation.
                mediaTypeInfo._mediaTypeUse._markerUnitElevationPreferred = mediaUsage.mediaHandlingSpecified1.discreteSetting[HEAD_HEIGHT_VALS].value;

                // Media handling vacuum.
                mediaTypeInfo._mediaTypeUse._vacuumIntensityPreferred = mediaUsage.mediaHandlingSpecified1.discreteSetting[VACUUM_VALS].value;

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends a custom media type built from newMediatype. It passes the category key and name,
        /// splits the space-separated delivery and finishing strings into arrays, and adds two
        /// discrete settings. Returns the key of the new type, or "fail: " followed by the
        /// exception message.
        /// </summary>
        public string CreateMediaType(string target, string sessionHandle, CNewMediaType newMediatype)
        {
            try
            {
                _mediaManager.Url = "http://" + target + "/eip/wave/MediaManagementService";
                _newMediaTypeRequest.clientSessionHandle = sessionHandle;
                _newMediaTypeRequest.mediaCategoryKey = newMediatype._mediaTypeCategoryKey;
                _newMediaTypeRequest.mediaTypeName = newMediatype._mediaTypeName;
                List<PritaNo.MediaManagementService.discreteSetting> discreteSettings = new List<PritaNo.MediaManagementService.discreteSetting>();
                List<string> valueList = new List<string>();

                string values = newMediatype._mediaDeliveryAllowed;
                // Splits the string on spaces by removing one token or one space per pass. A null
                // string throws here and ends in the failure return; an empty string gives an
                // empty array.
                while (values.Length > 0)
                {
                    int i = values.IndexOf(" ");
                    // A leading or doubled space gives i == 0, and that space is skipped. For
                    // example, " A  B" yields the values A and B.
                    if (i > 0)
                    {
                        valueList.Add(values.Substring(0, i));
                        values = values.Substring(i + 1);
                    }
                    else if (i == 0)
                    {
                        values = values.Substring(1);
                    }
                    else
                    {
                        // No space is left, so the rest is the last token. For example, "A B"
                        // yields "A" in the first pass and "B" here.
                        valueList.Add(values);
                        values = "";
                    }
                }

                // The request object is reused across calls, so this replaces the previous call's
                // delivery list.
                _newMediaTypeRequest.mediaUsage.mediaDeliveryAllowed.values = valueList.ToArray();

                // valueList is cleared so the finishing values do not include the delivery
                // values. The array already taken by ToArray stays intact.
                valueList.Clear();
                values = newMediatype._mediaFinishingAllowed;
                // This uses the same splitting as the delivery values above; " X Y" gives X and Y.
                while (values.Length > 0)
                {
                    int i = values.IndexOf(" ");
                    if (i > 0)
                    {
                        valueList.Add(values.Substring(0, i));
                        values = values.Substring(i + 1);
                    }
                    else if (i == 0)
                    {
                        values = values.Substring(1);
                    }
                    else
                    {
                        valueList.Add(values);
                        values = "";
                    }
                }

                _newMediaTypeRequest.mediaUsage.mediaFinishingAllowed.values = valueList.ToArray();

                // Elevation must be added before vacuum, because readers of discreteSetting take
                // index 0 as elevation and index 1 as vacuum.
                PritaNo.MediaManagementService.discreteSetting elevation = new PritaNo.MediaManagementService.discreteSetting();
                elevation.key = "MarkerUnitElevation";
                // Both preferred values are passed through as given, with no check against the
                // allowed values of the category.
                elevation.value = newMediatype._markerUnitElevationPreferred;
                discreteSettings.Add(elevation);
                PritaNo.MediaManagementService.discreteSetting vacuum = new PritaNo.MediaManagementService.discreteSetting();
                vacuum.key = "VacuumIntensity";
                vacuum.value = newMediatype._vacuumIntensityPreferred;
                discreteSettings.Add(vacuum);

                _newMediaTypeRequest.mediaUsage.mediaHandlingSpecified1.discreteSetting = discreteSettings.ToArray();

                _newMediaTypeResponse = _mediaManager.createCustomMediaType(_newMediaTypeRequest);
                // This line is reached only after a successful create; a failing call leaves the
                // cached catalog as it was.
                _mediaTypeResponse = new PritaNo.MediaManagementService.GetInstalledMediaTypeElementsResponse();
                return _newMediaTypeResponse.createdMediaTypeKey;
            }
            catch (Exception e)
            {
                // The message goes back to the caller, so the "fail: " prefix is what tells a
                // failure apart from a returned key.
                return "fail: " + e.Message;
            }
        }

        /// <summary>
        /// Deletes the custom media type whose key is mediaID. Returns "" on success or "fail: "
        /// plus the exception message; the installed catalog cache is reset only on success.
        /// </summary>
        public string DeleteMediaType(string target, string sessionHandle, string mediaID)
        {
            try
            {
                _mediaManager.Url = "http://" + target + "/eip/wave/MediaManagementService";
                _deleteMediaTypeRequest.clientSessionHandle = sessionHandle;
                _deleteMediaTypeRequest.mediaTypeKey = mediaID;
                _deleteMediaTypeResponse = _mediaManager.deleteCustomMediaType(_deleteMediaTypeRequest);
                _mediaTypeResponse = new PritaNo.MediaManagementService.GetInstalledMediaTypeElementsResponse();
                return "";
            }
            catch (Exception e)
            {
                return "fail: " + e.Message;
            }
        }

        /// <summary>
        /// Counts roll sizes and sheet sizes together; a reply missing either array throws, and the
        /// count is 0.
        /// </summary>
        public int GetMediaSizeCount(string target, string sessionHandle)
        {
            try
            {
                if (_mediaCatalogElementsResponse.mediaCatalog == null)
                {
                    _printerMonitor.Url = "http://" + target + "/eip/wave/PrinterMonitoringService";
                    _mediaCatalogElementsRequest.clientSessionHandle = sessionHandle;
                    _mediaCatalogElementsResponse = _printerMonitor.getMediaCatalogElements(_mediaCatalogElementsRequest);
                }
                return _mediaCatalogElementsResponse.mediaCatalog.rollSizes.Length + _mediaCatalogElementsResponse.mediaCatalog.sheetSizes.Length;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Maps one combined zero-based index onto the two arrays: roll sizes come first, then
        /// sheet sizes.
        /// </summary>
        public void GetMediaSizeInfo(string target, string sessionHandle, CMediaSizeInfo mediaSizeInfo, int mediaSizeNumber)
        {
            try
            {
                if (_mediaCatalogElementsResponse.mediaCatalog == null)
                {
                    _printerMonitor.Url = "http://" + target + "/eip/wave/PrinterMonitoringService";
                    _mediaCatalogElementsRequest.clientSessionHandle = sessionHandle;
                    _mediaCatalogElementsResponse = _printerMonitor.getMediaCatalogElements(_mediaCatalogElementsRequest);
                }
                // A negative index takes this roll branch and throws on the array access, leaving
                // mediaSizeInfo unchanged.
                if (mediaSizeNumber < _mediaCatalogElementsResponse.mediaCatalog.rollSizes.Length)
                {
                    PritaNo.PrinterMonitoringService.RollSize rollSizeInfo = _mediaCatalogElementsResponse.mediaCatalog.rollSizes[mediaSizeNumber];
                    mediaSizeInfo._mediaSizeName = rollSizeInfo.rollSizeDescription.mediaSizeName;
                    mediaSizeInfo._mediaSizeKey = rollSizeInfo.rollSizeDescription.mediaSizeKey;
                    mediaSizeInfo._mediaSizeWidth = rollSizeInfo.rollSizeDescription.mediaWidth;
                    // Roll sizes carry only a width, so height is reported as 0.
                    mediaSizeInfo._mediaSizeHeight = 0;
                } else
                {
                    // Example: with 3 roll sizes and 5 sheet sizes, the count is 8, and index 4
                    // becomes 1 here, selecting the second sheet size.
                    mediaSizeNumber -= _mediaCatalogElementsResponse.mediaCatalog.rollSizes.Length;
                    PritaNo.PrinterMonitoringService.SheetSize sheetSizeInfo = _mediaCatalogElementsResponse.mediaCatalog.sheetSizes[mediaSizeNumber];
                    mediaSizeInfo._mediaSizeName = sheetSizeInfo.sheetSizeDescription.mediaSizeName;
                    mediaSizeInfo._mediaSizeKey = sheetSizeInfo.sheetSizeDescription.mediaSizeKey;
                    mediaSizeInfo._mediaSizeWidth = sheetSizeInfo.sheetSizeDescription.mediaWidth;
                    mediaSizeInfo._mediaSizeHeight = sheetSizeInfo.sheetSizeDescription.mediaHeight;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Closes the session named by sessionHandle on target. It builds its own proxy instead of
        /// using the field set by connect, so it works on an instance where connect never ran. It
        /// clears none of the cached replies, and every error is ignored.
        /// </summary>
        public void disconnect(string target, string sessionHandle)
        {
            // A null handle skips the call; any non-null string is sent as given.
            if (sessionHandle != null)
            {
                try
                {
                    ///////////////////////////////////////////////////////////
                    // CloseClientSession as last Command of a ClientSessionHandle
                    ///////////////////////////////////////////////////////////

                    PritaNo.ClientSessionManagementService.CloseClientSessionRequest closeRequest = new PritaNo.ClientSessionManagementService.CloseClientSessionRequest();
                    PritaNo.ClientSessionManagementService.ClientSessionManagementService clientSessionManager = new PritaNo.ClientSessionManagementService.ClientSessionManagementService();

                    clientSessionManager.Url = "http://" + target + "/eip/wave/ClientSessionManagementService";
                    closeRequest.clientSessionHandle = sessionHandle;
                    // The reply is discarded, so a failure to close is never reported to the
                    // caller.
                    clientSessionManager.closeClientSession(closeRequest);
                }
                catch (Exception)
                {
                }
            }
        }

    }
}
