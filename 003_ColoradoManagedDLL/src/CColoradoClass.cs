/*
 * Wraps the Colorado controller's web services for client sessions, printer monitoring and the
 * media catalog behind IColoradoClass. connect opens a session, points each service proxy at the
 * target host, prepares reusable request and response objects and detects the controller version;
 * later calls borrow those objects, so connect must succeed first. Media categories and media
 * elements are fetched once and cached in response fields whose null arrays mean "not loaded", and
 * creating, updating or deleting an element resets the element cache. The version in
 * _controllerVersion rises as reads find newer setting keys, and it decides which keys and value
 * types the create and update calls send. Service calls sit inside catch-all handlers, so failures
 * come back as fallback values such as 0, "fail", "Fail" or unchanged outputs rather than as
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using ColoradoManagedDLL.ClientSessionManagementService;
using ColoradoManagedDLL.MediaManagementService;
using ColoradoManagedDLL.PrinterMonitoringService;

namespace ColoradoManagedDLL
{
    /// <summary>
    /// Keeps one controller connection's service proxies, cached catalog replies and detected
    /// version as instance state, so one instance serves one connected target. Calls on the same
    /// instance share and overwrite the same request objects, and each settings reader can raise
    /// the version that later create and update calls consult.
    /// </summary>
    public class CColoradoClass : IColoradoClass
    {
        //Delivery tray options
        private const int TOP_DELIVERY_TRAY = 1;
        private const int COPY_DELIVERY_TRAY = 2;//Used as safety, the Colorado also has other definitions

        //Media handling options
        private const int FOLD_MEDIA_HANDLING = 1;
        private const int CUT_MEDIA_HANDLING = 2;

        //Carriage (Deposit Media in Wand) options
        private const int HEAD_HEIGHT_VALS = 0;
        private const int VACUUM_VALS = 1;

        private const int ENGINE_CONTROLLED_ELEVATION = 1;
        private const int SAFE_MODE_ELEVATION = 2;

        private const int DEFAULT_VACUUM = 1;
        private const int VERYLOW_VACUUM = 2;
        private const int LOW_VACUUM = 3;
        private const int MEDIUM_VACUUM = 4;
        private const int HIGH_VACUUM = 5;

        /// <summary>
        /// Value handed back unchanged by GetDLLVersion.
        /// </summary>
        private const int SR_VERSION = 34;

        /// <summary>
        /// local copy of the controller version for faster decision making
        /// </summary>
        private ControllerVersion _controllerVersion;

        /// <summary>
        /// Holds the printer state text from the string-returning getStatus; it is overwritten on
        /// each successful call just before being returned.
        /// </summary>
        private string _statusText;
        /// <summary>
        /// Holds the joined error lines from getStatusReason; it is overwritten on each successful
        /// call just before being returned.
        /// </summary>
        private string _statusReasonText;

        //services used to talk to Colorado
        private OpenClientSessionRequest _openRequest;
        /// <summary>
        /// Reply from opening the session; connect reads ClientSessionHandle from it, and that
        /// handle is what connect returns to the caller.
        /// </summary>
        private OpenClientSessionResponse _openResponse;
        /// <summary>
        /// Session proxy built by connect for the open call; disconnect builds its own proxy
        /// instead of reusing this one.
        /// </summary>
        private ClientSessionManagementService.ClientSessionManagementService _clientSessionManager;

        /// <summary>
        /// Media catalog proxy shared by the category, element, create, update and delete calls;
        /// connect points its Url at the MediaManagementService path on the target.
        /// </summary>
        private MediaCatalogService _mediaCatalog;
        /// <summary>
        /// Request for the full element list; the count and info methods stamp it with the caller's
        /// handle before each fetch.
        /// </summary>
        private GetAllMediaElementsRequest _getMediaCatalogRequest;
        /// <summary>
        /// Doubles as the media element cache. A null MediaElements array is read as "not loaded",
        /// and create, update and delete assign a freshly constructed response here so the next
        /// reader fetches the list again.
        /// </summary>
        private GetAllMediaElementsResponse _getMediaCatalogResponse;
        /// <summary>
        /// Prepared by connect with the session handle; no method in this class sends it.
        /// </summary>
        private GetMediaElementsRequest _getMediaElementRequest;
        private GetMediaElementsResponse _getMediaElementResponse;
        /// <summary>
        /// Request for the full category list, shared by the category readers and
        /// SetControllerVersion.
        /// </summary>
        private GetAllMediaCategoriesRequest _getMediaCategoriesRequest;
        /// <summary>
        /// Doubles as the category cache; nothing in this class resets it except connect, so once a
        /// fetch returns an array the categories stay loaded until the next connect.
        /// </summary>
        private GetAllMediaCategoriesResponse _getMediaCategoriesResponse;
        /// <summary>
        /// connect gives this request an empty Media with MediaSettings so CreateMediaType can
        /// assign fields directly; the same objects are reused across calls, so values set by one
        /// call stay until a later call overwrites them.
        /// </summary>
        private CreateMediaElementRequest _newMediaElementRequest;
        /// <summary>
        /// Reply of the last create; CreateMediaType reads Succeed, GUID and MediaSettingErrors
        /// from it.
        /// </summary>
        private CreateMediaElementResponse _newMediaElementResponse;
        /// <summary>
        /// Reused like the create request; fields that UpdateMediaType does not write on a call
        /// keep the values of the previous update.
        /// </summary>
        private UpdateMediaElementRequest _updateMediaElementRequest;
        /// <summary>
        /// Reply of the last update; UpdateMediaType reads Succeed and MediaSettingErrors from it.
        /// </summary>
        private UpdateMediaElementResponse _updateMediaElementResponse;
        /// <summary>
        /// Reused for every delete; DeleteMediaType sets the handle and the element GUID before
        /// each send.
        /// </summary>
        private DeleteMediaElementRequest _deleteMediaElementRequest;
        /// <summary>
        /// Reply of the last delete; DeleteMediaType reads Succeed and MediaSettingErrors from it.
        /// </summary>
        private DeleteMediaElementResponse _deleteMediaElementResponse;

        /// <summary>
        /// Printer state request shared by the three status methods, each of which overwrites its
        /// handle before sending.
        /// </summary>
        private GetPrinterStateRequest _printerRequest;
        /// <summary>
        /// Reply of the last printer state request; connect fills it once and each status call
        /// replaces it.
        /// </summary>
        private GetPrinterStateResponse _printerResponse;
        /// <summary>
        /// Printer monitoring proxy created by connect; the status methods throw into their catch
        /// blocks if connect never reached this assignment.
        /// </summary>
        private PrinterMonitoringService.PrinterMonitoringService _printerMonitor;

        //functions used to talk to controller

        public string connect(string target)
        {
            // Any exception in the block below makes connect return "fail" instead of a handle, so
            // callers must compare the result with that string. Fields assigned before the failing
            // step keep their new values.
            try
            {
                // Fresh request and response objects on every connect, so a second connect on the
                // same instance does not reuse the earlier session's objects.
                _openRequest = new OpenClientSessionRequest();
                _openResponse = new OpenClientSessionResponse();
                _clientSessionManager = new ClientSessionManagementService.ClientSessionManagementService();
                _clientSessionManager.Url = "http://" + target + "/ColoradoAPI/ClientSessionManagementService";

                // Opening the session yields the handle that each later request in this class
                // carries.
                _openResponse = _clientSessionManager.OpenClientSession(_openRequest);

                string handle = _openResponse.ClientSessionHandle;

                // The printer state is read once here, before the media objects are prepared; if
                // the monitoring service fails to answer, the catch returns "fail" and the media
                // fields are left from any earlier connect.
                _printerRequest = new GetPrinterStateRequest();
                _printerResponse = new GetPrinterStateResponse();
                _printerMonitor = new PrinterMonitoringService.PrinterMonitoringService();
                _printerMonitor.Url = "http://" + target + "/ColoradoAPI/PrinterMonitoringService";

                _printerRequest.ClientSessionHandle = handle;
                // The reply is kept in _printerResponse until a status method replaces it.
                _printerResponse = _printerMonitor.GetPrinterState(_printerRequest);

                // The media catalog proxy is shared by the category, element, create, update and
                // delete calls.
                _mediaCatalog = new MediaCatalogService();
                _mediaCatalog.Url = "http://" + target + "/ColoradoAPI/MediaManagementService";
                // Each request is stamped with the new handle now; the count and info methods
                // overwrite it with the caller's handle before fetching anyway.
                _getMediaCatalogRequest = new GetAllMediaElementsRequest();
                _getMediaCatalogRequest.ClientSessionHandle = handle;
                // A new empty response leaves MediaElements null, which is how the element cache
                // starts out empty for this connection; the category response below does the same
                // for categories.
                _getMediaCatalogResponse = new GetAllMediaElementsResponse();

                _getMediaElementRequest = new GetMediaElementsRequest();
                _getMediaElementRequest.ClientSessionHandle = handle;
                _getMediaElementResponse = new GetMediaElementsResponse();

                _getMediaCategoriesRequest = new GetAllMediaCategoriesRequest();
                _getMediaCategoriesRequest.ClientSessionHandle = handle;
                _getMediaCategoriesResponse = new GetAllMediaCategoriesResponse();

                // Media and MediaSettings are created up front because CreateMediaType assigns
                // into Media and Media.MediaSettings without creating them.
                _newMediaElementRequest = new CreateMediaElementRequest();
                _newMediaElementRequest.Media = new MediaElement();
                _newMediaElementRequest.Media.MediaSettings = new MediaSettings();
                _newMediaElementResponse = new CreateMediaElementResponse();

                // Same preparation for updates; UpdateMediaType writes into these nested objects
                // directly.
                _updateMediaElementRequest = new UpdateMediaElementRequest();
                _updateMediaElementRequest.Media = new MediaElement();
                _updateMediaElementRequest.Media.MediaSettings = new MediaSettings();
                _updateMediaElementResponse = new UpdateMediaElementResponse();

                // The delete request needs no nested objects, only a handle and a GUID set per
                // call.
                _deleteMediaElementRequest = new DeleteMediaElementRequest();
                _deleteMediaElementResponse = new DeleteMediaElementResponse();

                // This must come after the media objects exist, because detection fetches
                // categories through _getMediaCategoriesRequest and _mediaCatalog. It only detects
                // while the version is NOT_DETECTED, so a second connect on the same instance
                // keeps the earlier version even though the caches above were reset. Its own
                // failures are swallowed inside, so they do not turn the result into "fail".
                SetControllerVersion(handle);
                return handle;
            }
            catch (Exception)
            {
                // Callers tell a failed connect from a handle by this exact lowercase text.
                return "fail";
            }
        }
        /// <summary>
        /// Fills both outputs from a single GetPrinterState call, so state and reason describe the
        /// same moment. On any failure the outputs keep what they held: if the state was read but
        /// MediaSettingErrors is null, printerStatus is updated while printerStatusReason stays as
        /// passed in.
        /// </summary>
        public void getStatus(string target, string sessionHandle, ref string printerStatus, ref string printerStatusReason)
        {
            try
            {
                // The caller's handle replaces whatever handle the shared request carried.
                _printerRequest.ClientSessionHandle = sessionHandle;
                _printerResponse = _printerMonitor.GetPrinterState(_printerRequest);

                // The state value is turned into text with its own ToString, so callers see that
                // text form rather than a number.
                printerStatus = _printerResponse.PrinterState.ToString();
                // The reason text is the MediaSettingErrors of the state response, one error a line.
                printerStatusReason = string.Join("\n", Array.ConvertAll(_printerResponse.Response.MediaSettingErrors, error => error.Error));
            }
            catch (Exception)
            { }
            // Reached on success and after a swallowed exception alike; the ref outputs are the
            // only result.
            return;
        }
        /// <summary>
        /// the first few columns of the report page
        /// </summary>
        /// <param name="target"></param>
        /// <param name="sessionHandle"></param>
        public string getStatus(string target, string sessionHandle)
        {
            // Returns the printer state text, or "Fail" (capital F, unlike connect's "fail") when
            // connect has not prepared the proxy or the call throws.
            try
            {
                _printerRequest.ClientSessionHandle = sessionHandle;
                _printerResponse = _printerMonitor.GetPrinterState(_printerRequest);

                // The text is also kept in _statusText before it is returned.
                _statusText = _printerResponse.PrinterState.ToString();

                return _statusText;
            }
            catch (Exception)
            { }
            return "Fail";
        }
        /// <summary>
        /// Makes its own GetPrinterState call rather than reusing getStatus's reply, so the state
        /// and reason strings can come from different moments. Error texts are joined with "\n" and
        /// no trailing newline: errors A and B give "A\nB", and an empty error array gives "". A
        /// null error array makes Array.ConvertAll throw, and the method returns "Fail".
        /// </summary>
        public string getStatusReason(string target, string sessionHandle)
        {
            try
            {
                // The caller's handle replaces the one stamped by connect or a previous status
                // call.
                _printerRequest.ClientSessionHandle = sessionHandle;
                _printerResponse = _printerMonitor.GetPrinterState(_printerRequest);

                _statusReasonText = string.Join("\n", Array.ConvertAll(_printerResponse.Response.MediaSettingErrors, error => error.Error));

                // Returned text matches what the ref version of getStatus writes into
                // printerStatusReason for the same reply.
                return _statusReasonText;
            }
            catch (Exception)
            { }

            // "Fail" is returned after any exception, including a null proxy when connect has not
            // run.
            return "Fail";
        }
        /// <summary>
        /// data from columns of the report page, doesn't work on pre v1.2 controllers
        /// </summary>
        public void getPrinterInfo(string target, string sessionHandle, CPrinterInfo printerInfo)
        {
            try
            { 
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// doesn't work on pre v1.2 controllers
        /// </summary>
        public int GetMarkerUnitCount(string target, string sessionHandle)
        {
            try
            { 
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// doesn't work on pre v1.2 controllers
        /// </summary>
        public void GetMUI(string target, string sessionHandle, CMarkerUnitInfo MUInfo, int MUINumber)
        {
        }
        /// <summary>
        /// doesn't work on pre v1.2 controllers
        /// </summary>
        public int GetMediaFeederCount(string target, string sessionHandle)
        {
            try
            { 
                return 0;
            }
            catch (Exception)
            {
               return 0;
            }
        }
        /// <summary>
        /// doesn't work on pre v1.2 controllers
        /// </summary>
        public void GetMediaFeederInfo(string target, string sessionHandle, CMediaInfo mediaInfo, int mediaInfoNumber)
        {
            try
            { 
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Returns how many categories the controller holds, fetching them on first use. It returns
        /// 0 when connect has not run, the fetch throws, or the service gives no array; in that
        /// last case the cache stays null and the next call fetches again. The same cache feeds
        /// GetMediaCategoryInfo and SetControllerVersion, so indexes 0 to count-1 line up across
        /// them.
        /// </summary>
        public int GetMediaCategoryCount(string target, string sessionHandle)
        {
            try
            {
                // A null array means not loaded; only a fetch that returns an array fills the
                // cache for later calls.
                if (_getMediaCategoriesResponse.MediaCategories == null)
                {
                    // The caller's handle replaces the one stamped by connect before the fetch.
                    _getMediaCategoriesRequest.ClientSessionHandle = sessionHandle;
                    _getMediaCategoriesResponse = _mediaCatalog.GetAllMediaCategories(_getMediaCategoriesRequest);
                }

                // Length of the cached array; an empty array gives 0 without an exception.
                return _getMediaCategoriesResponse.MediaCategories.Length;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// Copies one cached category's name, GUID and settings into mediaCategoryInfo, fetching
        /// the category list first if it is not loaded. Reading a category can also raise
        /// _controllerVersion, which changes the keys and types that CreateMediaType and
        /// UpdateMediaType send afterwards.
        /// </summary>
        public void GetMediaCategoryInfo(string target, string sessionHandle, CMediaCategoryInfo mediaCategoryInfo, int mediaCategoryNumber)
        {
            try
            {
                // Shares the category cache with GetMediaCategoryCount and SetControllerVersion,
                // so a list fetched by either is reused here.
                if (_getMediaCategoriesResponse.MediaCategories == null)
                {
                    _getMediaCategoriesRequest.ClientSessionHandle = sessionHandle;
                    _getMediaCategoriesResponse = _mediaCatalog.GetAllMediaCategories(_getMediaCategoriesRequest);
                }

                // mediaCategoryNumber indexes the cached array from 0; an index outside 0 to
                // count-1 throws, is caught, and leaves mediaCategoryInfo untouched.
                MediaCategory category = _getMediaCategoriesResponse.MediaCategories[mediaCategoryNumber];

                // Name and GUID are written before the settings loop, so a later failure still
                // leaves them filled.
                mediaCategoryInfo._mediaCategoryName = category.DisplayName;
                mediaCategoryInfo._mediaCategoryGUID = category.GUID;

                // Settings arrive as string key/value pairs; each known key is parsed into the
                // matching field, unknown keys are skipped, and a key absent from the list leaves
                // its field at whatever mediaCategoryInfo already held. A parse failure ends the
                // loop through the catch, keeping the fields written so far. A category with a
                // null KeyValues array throws at once and gets only its name and GUID.
                foreach (KeyValueType keyValue in category.MediaSettings.KeyValues)
                {
                    //there isn't a 1.1 version or 1.1.1 version in category results, check all the are 
                    if (_controllerVersion < ControllerVersion.R1_1)
                    {
                        // Any category with at least one setting lifts the version to at least
                        // R1_1; the check runs on every pass but changes the value at most once
                        // per call, and an empty settings list skips it.
                        _controllerVersion = ControllerVersion.R1_1;
                    }

                    // Key matching is exact and case-sensitive, as with any C# string switch, so
                    // "vacuumpower.1" would be skipped.
                    switch (keyValue.Key)
                    {
                        //platen temperature
                        case "PrinterPlatenTemperature.1_pass":
                            // Doubles parse with the invariant culture, so "45.5" reads as 45.5
                            // even where the process culture uses a comma as decimal separator;
                            // the int.Parse calls below use the current culture instead.
                            mediaCategoryInfo._mediaCategoryUse.PrinterPlatenTemperature_1_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "PrinterPlatenTemperature.1_pass_highDensity":
                            mediaCategoryInfo._mediaCategoryUse.PrinterPlatenTemperature_1_pass_highDensity = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "PrinterPlatenTemperature.2_pass":
                            mediaCategoryInfo._mediaCategoryUse.PrinterPlatenTemperature_2_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "PrinterPlatenTemperature.4_pass":
                            mediaCategoryInfo._mediaCategoryUse.PrinterPlatenTemperature_4_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "PrinterPlatenTemperature.8_pass":
                            mediaCategoryInfo._mediaCategoryUse.PrinterPlatenTemperature_8_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "PrinterPlatenTemperature.8_pass_highDensity":
                            mediaCategoryInfo._mediaCategoryUse.PrinterPlatenTemperature_8_pass_highDensity = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "PrinterPlatenTemperature.16_pass":
                            mediaCategoryInfo._mediaCategoryUse.PrinterPlatenTemperature_16_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        //precure power
                        case "PrecurePower.1_pass":
                            // Power values must be whole-number text: "80" parses to 80, while
                            // "80.0" throws FormatException and stops the loop with later keys
                            // unread.
                            mediaCategoryInfo._mediaCategoryUse.PrecurePower_1_pass = int.Parse(keyValue.Value);
                            break;
                        case "PrecurePower.1_pass_highDensity":
                            mediaCategoryInfo._mediaCategoryUse.PrecurePower_1_pass_highDensity = int.Parse(keyValue.Value);
                            break;
                        case "PrecurePower.2_pass":
                            mediaCategoryInfo._mediaCategoryUse.PrecurePower_2_pass = int.Parse(keyValue.Value);
                            break;
                        case "PrecurePower.4_pass":
                            mediaCategoryInfo._mediaCategoryUse.PrecurePower_4_pass = int.Parse(keyValue.Value);
                            break;
                        case "PrecurePower.8_pass":
                            mediaCategoryInfo._mediaCategoryUse.PrecurePower_8_pass = int.Parse(keyValue.Value);
                            break;
                        case "PrecurePower.8_pass_highDensity":
                            mediaCategoryInfo._mediaCategoryUse.PrecurePower_8_pass_highDensity = int.Parse(keyValue.Value);
                            break;
                        case "PrecurePower.16_pass":
                            mediaCategoryInfo._mediaCategoryUse.PrecurePower_16_pass = int.Parse(keyValue.Value);
                            break;
                        //through cure power
                        case "ThroughCurePower.1_pass":
                            // Same integer rule as the precure power keys; each pass count has its
                            // own field.
                            mediaCategoryInfo._mediaCategoryUse.ThroughCurePower_1_pass = int.Parse(keyValue.Value);
                            break;
                        case "ThroughCurePower.1_pass_highDensity":
                            mediaCategoryInfo._mediaCategoryUse.ThroughCurePower_1_pass_highDensity = int.Parse(keyValue.Value);
                            break;
                        case "ThroughCurePower.2_pass":
                            mediaCategoryInfo._mediaCategoryUse.ThroughCurePower_2_pass = int.Parse(keyValue.Value);
                            break;
                        case "ThroughCurePower.4_pass":
                            mediaCategoryInfo._mediaCategoryUse.ThroughCurePower_4_pass = int.Parse(keyValue.Value);
                            break;
                        case "ThroughCurePower.8_pass":
                            mediaCategoryInfo._mediaCategoryUse.ThroughCurePower_8_pass = int.Parse(keyValue.Value);
                            break;
                        case "ThroughCurePower.8_pass_highDensity":
                            mediaCategoryInfo._mediaCategoryUse.ThroughCurePower_8_pass_highDensity = int.Parse(keyValue.Value);
                            break;
                        case "ThroughCurePower.16_pass":
                            mediaCategoryInfo._mediaCategoryUse.ThroughCurePower_16_pass = int.Parse(keyValue.Value);
                            break;
                        //advance Correction
                        case "AdvanceCorrection.1_pass":
                            // Advance correction is read as a double whatever the detected
                            // version, so whole-number text such as "3" gives 3.0 and fractional
                            // text such as "1.5" gives 1.5.
                            mediaCategoryInfo._mediaCategoryUse.AdvanceCorrection_1_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "AdvanceCorrection.1_pass_highDensity":
                            mediaCategoryInfo._mediaCategoryUse.AdvanceCorrection_1_pass_highDensity = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "AdvanceCorrection.2_pass":
                            mediaCategoryInfo._mediaCategoryUse.AdvanceCorrection_2_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "AdvanceCorrection.4_pass":
                            mediaCategoryInfo._mediaCategoryUse.AdvanceCorrection_4_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "AdvanceCorrection.8_pass":
                            mediaCategoryInfo._mediaCategoryUse.AdvanceCorrection_8_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "AdvanceCorrection.8_pass_highDensity":
                            mediaCategoryInfo._mediaCategoryUse.AdvanceCorrection_8_pass_highDensity = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "AdvanceCorrection.16_pass":
                            mediaCategoryInfo._mediaCategoryUse.AdvanceCorrection_16_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        //printing strategy 1.2 controllers only
                        case "PrintStrategy.1_pass":
                            // Print strategy values are read whenever present; the version gate
                            // applies only when CreateMediaType or UpdateMediaType send them back.
                            mediaCategoryInfo._mediaCategoryUse.PrintStrategy_1_pass = int.Parse(keyValue.Value);
                            break;
                        case "PrintStrategy.1_pass_highDensity":
                            mediaCategoryInfo._mediaCategoryUse.PrintStrategy_1_pass_highDensity = int.Parse(keyValue.Value);
                            break;
                        case "PrintStrategy.2_pass":
                            mediaCategoryInfo._mediaCategoryUse.PrintStrategy_2_pass = int.Parse(keyValue.Value);
                            break;
                        case "PrintStrategy.4_pass":
                            mediaCategoryInfo._mediaCategoryUse.PrintStrategy_4_pass = int.Parse(keyValue.Value);
                            break;
                        case "PrintStrategy.8_pass":
                            mediaCategoryInfo._mediaCategoryUse.PrintStrategy_8_pass = int.Parse(keyValue.Value);
                            break;
                        case "PrintStrategy.8_pass_highDensity":
                            mediaCategoryInfo._mediaCategoryUse.PrintStrategy_8_pass_highDensity = int.Parse(keyValue.Value);
                            break;
                        case "PrintStrategy.16_pass":
                            mediaCategoryInfo._mediaCategoryUse.PrintStrategy_16_pass = int.Parse(keyValue.Value);
                            break;
                        //advance correction control
                        case "AutomaticAdvanceCorrection":
                            // Copied as text with no parsing, so any value is accepted.
                            mediaCategoryInfo._mediaCategoryUse.AutomaticAdvanceCorrection = keyValue.Value;
                            break;
                        //vacuum power
                        case "VacuumPower.1":
                            // Each numbered vacuum power key fills its own field; "VacuumPower.6"
                            // or any other number falls through the switch unread.
                            mediaCategoryInfo._mediaCategoryUse.VacuumPower_1 = int.Parse(keyValue.Value);
                            break;
                        case "VacuumPower.2":
                            mediaCategoryInfo._mediaCategoryUse.VacuumPower_2 = int.Parse(keyValue.Value);
                            break;
                        case "VacuumPower.3":
                            mediaCategoryInfo._mediaCategoryUse.VacuumPower_3 = int.Parse(keyValue.Value);
                            break;
                        case "VacuumPower.4":
                            mediaCategoryInfo._mediaCategoryUse.VacuumPower_4 = int.Parse(keyValue.Value);
                            break;
                        case "VacuumPower.5":
                            mediaCategoryInfo._mediaCategoryUse.VacuumPower_5 = int.Parse(keyValue.Value);
                            break;
                        //media winding tension
                        case "WindingTension":
                            // Copied as text, so no value can fail here.
                            mediaCategoryInfo._mediaCategoryUse.WindingTension = keyValue.Value;//string
                            break;
                        case "AutomaticMediaJogging":
                            // Convert.ToBoolean accepts "true" or "false" in any letter case; any
                            // other text throws FormatException and ends the loop.
                            mediaCategoryInfo._mediaCategoryUse.AutomaticMediaJogging = Convert.ToBoolean(keyValue.Value);
                            break;
                        //carriage height
                        case "CarriageElevation":
                            // Kept as text, which CreateMediaType and UpdateMediaType send back
                            // unchanged as a String entry.
                            mediaCategoryInfo._mediaCategoryUse.CarriageElevation = keyValue.Value;
                            break;
                        case "SuitableForPrinterCutter":
                            mediaCategoryInfo._mediaCategoryUse.SuitableForPrinterCutter = Convert.ToBoolean(keyValue.Value);
                            break;
                        case "ManualLoading":
                            mediaCategoryInfo._mediaCategoryUse.ManualLoading = Convert.ToBoolean(keyValue.Value);
                            break;
                        case "OuterCoreDiameter":
                            // The remaining roll and media sizes are integers parsed with the
                            // current culture; a decimal value throws and ends the loop.
                            mediaCategoryInfo._mediaCategoryUse.OuterCoreDiameter = int.Parse(keyValue.Value);
                            break;
                        case "MediaThickness":
                            mediaCategoryInfo._mediaCategoryUse.MediaThickness = int.Parse(keyValue.Value);
                            break;
                        case "MoistProtection":
                            mediaCategoryInfo._mediaCategoryUse.MoistProtection = int.Parse(keyValue.Value);
                            break;

                        //1.1.1 controllers only
                        case "FixationDuration":
                            // Parsing comes before the version raise here, so a FixationDuration
                            // value that fails to parse leaves the version unchanged.
                            mediaCategoryInfo._mediaCategoryUse.FixationDuration = int.Parse(keyValue.Value);
                            if (_controllerVersion < ControllerVersion.R1_1_1)
                            {//handle 1.1.1
                                _controllerVersion = ControllerVersion.R1_1_1;
                            }
                            
                            break;
                        //1.2 controllers only
                        case "RobustBacklit":
                            // The presence of this key marks an R1_2 controller; as with
                            // FixationDuration, a value that fails to parse stops the loop before
                            // the raise.
                            mediaCategoryInfo._mediaCategoryUse.RobustBacklit = Convert.ToBoolean(keyValue.Value);
                            if (_controllerVersion < ControllerVersion.R1_2)
                            {
                                _controllerVersion = ControllerVersion.R1_2;
                            }
                            break;
                        case "InputDancerReferenceForce":
                            // Parsed first, then raises the version to R1_2, so a bad value leaves
                            // the version where it was.
                            mediaCategoryInfo._mediaCategoryUse.InputDancerReferenceForce = int.Parse(keyValue.Value);
                            if (_controllerVersion < ControllerVersion.R1_2)
                            {
                                _controllerVersion = ControllerVersion.R1_2;
                            }
                            break;
                        case "LoadMediaSpoolDistance":
                            // Here the version is raised before parsing, so even a value that
                            // fails to parse still lifts it to R1_2.
                            if (_controllerVersion < ControllerVersion.R1_2)
                            {
                                _controllerVersion = ControllerVersion.R1_2;
                            }
                            mediaCategoryInfo._mediaCategoryUse.LoadMediaSpoolDistance = int.Parse(keyValue.Value);
                            break;
                        case "LeaveAtEndOfRoll":
                            // Same order as LoadMediaSpoolDistance: the raise happens even if the
                            // integer parse that follows throws.
                            if (_controllerVersion < ControllerVersion.R1_2)
                            {
                                _controllerVersion = ControllerVersion.R1_2;
                            }
                            mediaCategoryInfo._mediaCategoryUse.LeaveAtEndOfRoll = int.Parse(keyValue.Value);
                            break;
                    }
                }
            }
            catch (Exception)
            { }
            // Reached on success and after a swallowed exception alike; callers cannot tell a
            // partial fill from a full one.
            return;
        }
        /// <summary>
        /// Returns the number of media elements on the controller, or 0 when connect has not run,
        /// the fetch throws, or no array comes back.
        /// </summary>
        public int GetMediaTypeCount(string target, string sessionHandle)
        {
            try
            {
                // The element list is cached like the categories. Media created, updated or
                // deleted through this class clears it, so the next call fetches it again.
                if (_getMediaCatalogResponse.MediaElements == null)
                {
                    _getMediaCatalogRequest.ClientSessionHandle = sessionHandle;
                    _getMediaCatalogResponse = _mediaCatalog.GetAllMediaElements(_getMediaCatalogRequest);
                }

                // The count and GetMediaTypeInfo index the same cached array, so a caller looping
                // from 0 to count-1 sees one consistent list until a create, update or delete
                // resets it.
                return _getMediaCatalogResponse.MediaElements.Length;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// Copies one cached media element into mediaTypeInfo with the same key parsing as the
        /// category reader. Unlike that reader it does not lift the version to R1_1 for every
        /// element; only FixationDuration and the four R1_2 keys raise it.
        /// </summary>
        public void GetMediaTypeInfo(string target, string sessionHandle, CMediaTypeInfo mediaTypeInfo, int mediaTypeNumber)
        {
            try
            {
                // Refetches when the cache is unloaded, including right after a create, update or
                // delete reset it.
                if (_getMediaCatalogResponse.MediaElements == null)
                {
                    _getMediaCatalogRequest.ClientSessionHandle = sessionHandle;
                    _getMediaCatalogResponse = _mediaCatalog.GetAllMediaElements(_getMediaCatalogRequest);
                }

                // mediaTypeNumber indexes from 0; an out-of-range index throws into the catch and
                // leaves mediaTypeInfo untouched.
                MediaElement element = _getMediaCatalogResponse.MediaElements[mediaTypeNumber];

                // These identity fields are written before the settings loop, so they survive a
                // later parse failure; CategoryGUID is what UpdateMediaType sends back for
                // PrinterVersion 0.
                mediaTypeInfo._mediaCatalogName = element.DisplayName;
                mediaTypeInfo._mediaCatalogGUID = element.GUID;
                mediaTypeInfo._mediaCatalogCategoryGUID = element.CategoryGUID;
                // Every element read through here is reported as enabled (1); no setting key
                // changes that value.
                mediaTypeInfo._mediaCatalogEnabled = 1;

                // Settings are parsed key by key as in GetMediaCategoryInfo, with unknown keys
                // skipped and the loop ending at the first value that fails to parse.
                foreach (KeyValueType keyValue in element.MediaSettings.KeyValues)
                {
                    switch (keyValue.Key)
                    {
                        //platen temperature
                        case "PrinterPlatenTemperature.1_pass":
                            // Invariant-culture parsing here matches the invariant formatting
                            // CreateMediaType and UpdateMediaType use when sending these values
                            // back.
                            mediaTypeInfo._mediaCatalogUse.PrinterPlatenTemperature_1_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "PrinterPlatenTemperature.1_pass_highDensity":
                            mediaTypeInfo._mediaCatalogUse.PrinterPlatenTemperature_1_pass_highDensity = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "PrinterPlatenTemperature.2_pass":
                            mediaTypeInfo._mediaCatalogUse.PrinterPlatenTemperature_2_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "PrinterPlatenTemperature.4_pass":
                            mediaTypeInfo._mediaCatalogUse.PrinterPlatenTemperature_4_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "PrinterPlatenTemperature.8_pass":
                            mediaTypeInfo._mediaCatalogUse.PrinterPlatenTemperature_8_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "PrinterPlatenTemperature.8_pass_highDensity":
                            mediaTypeInfo._mediaCatalogUse.PrinterPlatenTemperature_8_pass_highDensity = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "PrinterPlatenTemperature.16_pass":
                            mediaTypeInfo._mediaCatalogUse.PrinterPlatenTemperature_16_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        //precure power
                        case "PrecurePower.1_pass":
                            mediaTypeInfo._mediaCatalogUse.PrecurePower_1_pass = int.Parse(keyValue.Value);
                            break;
                        case "PrecurePower.1_pass_highDensity":
                            mediaTypeInfo._mediaCatalogUse.PrecurePower_1_pass_highDensity = int.Parse(keyValue.Value);
                            break;
                        case "PrecurePower.2_pass":
                            mediaTypeInfo._mediaCatalogUse.PrecurePower_2_pass = int.Parse(keyValue.Value);
                            break;
                        case "PrecurePower.4_pass":
                            mediaTypeInfo._mediaCatalogUse.PrecurePower_4_pass = int.Parse(keyValue.Value);
                            break;
                        case "PrecurePower.8_pass":
                            mediaTypeInfo._mediaCatalogUse.PrecurePower_8_pass = int.Parse(keyValue.Value);
                            break;
                        case "PrecurePower.8_pass_highDensity":
                            mediaTypeInfo._mediaCatalogUse.PrecurePower_8_pass_highDensity = int.Parse(keyValue.Value);
                            break;
                        case "PrecurePower.16_pass":
                            mediaTypeInfo._mediaCatalogUse.PrecurePower_16_pass = int.Parse(keyValue.Value);
                            break;
                        //through cure power
                        case "ThroughCurePower.1_pass":
                            mediaTypeInfo._mediaCatalogUse.ThroughCurePower_1_pass = int.Parse(keyValue.Value);
                            break;
                        case "ThroughCurePower.1_pass_highDensity":
                            mediaTypeInfo._mediaCatalogUse.ThroughCurePower_1_pass_highDensity = int.Parse(keyValue.Value);
                            break;
                        case "ThroughCurePower.2_pass":
                            mediaTypeInfo._mediaCatalogUse.ThroughCurePower_2_pass = int.Parse(keyValue.Value);
                            break;
                        case "ThroughCurePower.4_pass":
                            mediaTypeInfo._mediaCatalogUse.ThroughCurePower_4_pass = int.Parse(keyValue.Value);
                            break;
                        case "ThroughCurePower.8_pass":
                            mediaTypeInfo._mediaCatalogUse.ThroughCurePower_8_pass = int.Parse(keyValue.Value);
                            break;
                        case "ThroughCurePower.8_pass_highDensity":
                            mediaTypeInfo._mediaCatalogUse.ThroughCurePower_8_pass_highDensity = int.Parse(keyValue.Value);
                            break;
                        case "ThroughCurePower.16_pass":
                            mediaTypeInfo._mediaCatalogUse.ThroughCurePower_16_pass = int.Parse(keyValue.Value);
                            break;
                        //advance Correction
                        case "AdvanceCorrection.1_pass":
                            // Read as a double on every controller version; on older controllers
                            // the send side still declares these values as Int32.
                            mediaTypeInfo._mediaCatalogUse.AdvanceCorrection_1_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "AdvanceCorrection.1_pass_highDensity":
                            mediaTypeInfo._mediaCatalogUse.AdvanceCorrection_1_pass_highDensity = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "AdvanceCorrection.2_pass":
                            mediaTypeInfo._mediaCatalogUse.AdvanceCorrection_2_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "AdvanceCorrection.4_pass":
                            mediaTypeInfo._mediaCatalogUse.AdvanceCorrection_4_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "AdvanceCorrection.8_pass":
                            mediaTypeInfo._mediaCatalogUse.AdvanceCorrection_8_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "AdvanceCorrection.8_pass_highDensity":
                            mediaTypeInfo._mediaCatalogUse.AdvanceCorrection_8_pass_highDensity = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        case "AdvanceCorrection.16_pass":
                            mediaTypeInfo._mediaCatalogUse.AdvanceCorrection_16_pass = double.Parse(keyValue.Value, CultureInfo.InvariantCulture);
                            break;
                        //printing strategy for 1.2 controllers only
                        case "PrintStrategy.1_pass":
                            mediaTypeInfo._mediaCatalogUse.PrintStrategy_1_pass = int.Parse(keyValue.Value);
                            break;
                        case "PrintStrategy.1_pass_highDensity":
                            mediaTypeInfo._mediaCatalogUse.PrintStrategy_1_pass_highDensity = int.Parse(keyValue.Value);
                            break;
                        case "PrintStrategy.2_pass":
                            mediaTypeInfo._mediaCatalogUse.PrintStrategy_2_pass = int.Parse(keyValue.Value);
                            break;
                        case "PrintStrategy.4_pass":
                            mediaTypeInfo._mediaCatalogUse.PrintStrategy_4_pass = int.Parse(keyValue.Value);
                            break;
                        case "PrintStrategy.8_pass":
                            mediaTypeInfo._mediaCatalogUse.PrintStrategy_8_pass = int.Parse(keyValue.Value);
                            break;
                        case "PrintStrategy.8_pass_highDensity":
                            mediaTypeInfo._mediaCatalogUse.PrintStrategy_8_pass_highDensity = int.Parse(keyValue.Value);
                            break;
                        case "PrintStrategy.16_pass":
                            mediaTypeInfo._mediaCatalogUse.PrintStrategy_16_pass = int.Parse(keyValue.Value);
                            break;
                        //advance Correction
                        case "AutomaticAdvanceCorrection":
                            // Copied as text and later sent back as a String entry.
                            mediaTypeInfo._mediaCatalogUse.AutomaticAdvanceCorrection = keyValue.Value;
                            break;
                        //vacuum power
                        case "VacuumPower.1":
                            mediaTypeInfo._mediaCatalogUse.VacuumPower_1 = int.Parse(keyValue.Value);
                            break;
                        case "VacuumPower.2":
                            mediaTypeInfo._mediaCatalogUse.VacuumPower_2 = int.Parse(keyValue.Value);
                            break;
                        case "VacuumPower.3":
                            mediaTypeInfo._mediaCatalogUse.VacuumPower_3 = int.Parse(keyValue.Value);
                            break;
                        case "VacuumPower.4":
                            mediaTypeInfo._mediaCatalogUse.VacuumPower_4 = int.Parse(keyValue.Value);
                            break;
                        case "VacuumPower.5":
                            mediaTypeInfo._mediaCatalogUse.VacuumPower_5 = int.Parse(keyValue.Value);
                            break;
                        //media winding tension
                        case "WindingTension":
                            mediaTypeInfo._mediaCatalogUse.WindingTension = keyValue.Value;//string
                            break;
                        case "AutomaticMediaJogging":
                            mediaTypeInfo._mediaCatalogUse.AutomaticMediaJogging = Convert.ToBoolean(keyValue.Value);
                            break;
                        //carriage height
                        case "CarriageElevation":
                            // Kept as text, so CreateMediaType and UpdateMediaType can pass it
                            // through unchanged.
                            mediaTypeInfo._mediaCatalogUse.CarriageElevation = ( keyValue.Value);//string
                            break;
                        case "SuitableForPrinterCutter":
                            mediaTypeInfo._mediaCatalogUse.SuitableForPrinterCutter = Convert.ToBoolean(keyValue.Value);
                            break;
                        case "ManualLoading":
                            mediaTypeInfo._mediaCatalogUse.ManualLoading = Convert.ToBoolean(keyValue.Value);
                            break;
                        case "OuterCoreDiameter":
                            mediaTypeInfo._mediaCatalogUse.OuterCoreDiameter = int.Parse(keyValue.Value);
                            break;
                        case "MediaThickness":
                            mediaTypeInfo._mediaCatalogUse.MediaThickness = int.Parse(keyValue.Value);
                            break;
                        case "MoistProtection":
                            mediaTypeInfo._mediaCatalogUse.MoistProtection = int.Parse(keyValue.Value);
                            break;
                        //version 1.1.1 controllers only
                        case "FixationDuration":
                            // Parsed before the version raise, so a value that fails to parse
                            // leaves the version unchanged.
                            mediaTypeInfo._mediaCatalogUse.FixationDuration = int.Parse(keyValue.Value);
                            if (_controllerVersion < ControllerVersion.R1_1_1)
                            {
                                _controllerVersion = ControllerVersion.R1_1_1;
                            }
                            break;
                        //1.2 controller fields only
                        case "RobustBacklit":
                            // Parsed before the raise; a successful read of this key lifts the
                            // version to R1_2, which unlocks the R1_2 keys on the next create or
                            // update.
                            mediaTypeInfo._mediaCatalogUse.RobustBacklit = Convert.ToBoolean(keyValue.Value);
                            if (_controllerVersion < ControllerVersion.R1_2)
                            {
                                _controllerVersion = ControllerVersion.R1_2;
                            }
                            break;
                        case "InputDancerReferenceForce":
                            mediaTypeInfo._mediaCatalogUse.InputDancerReferenceForce = int.Parse(keyValue.Value);
                            if (_controllerVersion < ControllerVersion.R1_2)
                            {
                                _controllerVersion = ControllerVersion.R1_2;
                            }
                            break;
                        case "LoadMediaSpoolDistance":
                            // The raise comes before parsing here, so even a bad value lifts the
                            // version to R1_2.
                            if (_controllerVersion < ControllerVersion.R1_2)
                            {
                                _controllerVersion = ControllerVersion.R1_2;
                            }
                            mediaTypeInfo._mediaCatalogUse.LoadMediaSpoolDistance = int.Parse(keyValue.Value);
                            break;
                        case "LeaveAtEndOfRoll":
                            if (_controllerVersion < ControllerVersion.R1_2)
                            {
                                _controllerVersion = ControllerVersion.R1_2;
                            }
                            mediaTypeInfo._mediaCatalogUse.LeaveAtEndOfRoll = int.Parse(keyValue.Value);
                            break;
                    }
                }
            }
            catch (Exception)
            { }
            return;
        }
        /// <summary>
        /// Builds a full settings list from newMediatype and asks the controller to create the
        /// element. The keys sent depend on newMediatype's PrinterVersion and on
        /// _controllerVersion, so a version raised by an earlier read changes what is sent. Returns
        /// the controller's GUID on success, otherwise "fail: " followed by the controller's error
        /// texts or the exception message.
        /// </summary>
        public string CreateMediaType(string target, string sessionHandle, CNewMediaType newMediatype)
        {
            string result;
            try
            {
                // The request object is shared across calls; only the fields written below are
                // refreshed each time.
                _newMediaElementRequest.ClientSessionHandle = sessionHandle;

                // GUIDs and display name come straight from the caller; the GUID returned on
                // success is the one in the controller's reply.
                _newMediaElementRequest.Media.CategoryGUID = newMediatype._mediaCatalogCategoryGUID;
                _newMediaElementRequest.Media.GUID = newMediatype._mediaCatalogGUID;
                _newMediaElementRequest.Media.DisplayName = newMediatype._mediaCatalogName;

                // Entries are sent in the order added; each carries Key, the value as text, and a
                // Type name that tells the controller how to read that text.
                List<KeyValueType> kva = new List<KeyValueType>();

                KeyValueType k;

                k = new KeyValueType();
                // CarriageElevation is passed through as is, so a null stays null.
                k.Key = "CarriageElevation";
                k.Value = newMediatype._mediaCatalogUse.CarriageElevation;
                k.Type = "String";
                kva.Add(k);


                k = new KeyValueType();
                k.Key = "PrinterPlatenTemperature.1_pass";
                // Doubles are formatted with the invariant culture to match the invariant parsing
                // in the readers: 45.5 is sent as "45.5", not "45,5".
                k.Value = newMediatype._mediaCatalogUse.PrinterPlatenTemperature_1_pass.ToString(CultureInfo.InvariantCulture);
                k.Type = "Double";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrinterPlatenTemperature.1_pass_highDensity";
                k.Value = newMediatype._mediaCatalogUse.PrinterPlatenTemperature_1_pass_highDensity.ToString(CultureInfo.InvariantCulture);
                k.Type = "Double";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrinterPlatenTemperature.2_pass";
                k.Value = newMediatype._mediaCatalogUse.PrinterPlatenTemperature_2_pass.ToString(CultureInfo.InvariantCulture);
                k.Type = "Double";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrinterPlatenTemperature.4_pass";
                k.Value = newMediatype._mediaCatalogUse.PrinterPlatenTemperature_4_pass.ToString(CultureInfo.InvariantCulture);
                k.Type = "Double";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrinterPlatenTemperature.8_pass";
                k.Value = newMediatype._mediaCatalogUse.PrinterPlatenTemperature_8_pass.ToString(CultureInfo.InvariantCulture);
                k.Type = "Double";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrinterPlatenTemperature.8_pass_highDensity";
                k.Value = newMediatype._mediaCatalogUse.PrinterPlatenTemperature_8_pass_highDensity.ToString(CultureInfo.InvariantCulture);
                k.Type = "Double";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrinterPlatenTemperature.16_pass";
                k.Value = newMediatype._mediaCatalogUse.PrinterPlatenTemperature_16_pass.ToString(CultureInfo.InvariantCulture);
                k.Type = "Double";
                kva.Add(k);


                k = new KeyValueType();
                k.Key = "PrecurePower.1_pass";
                // Integers use plain ToString, so 80 is sent as "80".
                k.Value = newMediatype._mediaCatalogUse.PrecurePower_1_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrecurePower.1_pass_highDensity";
                k.Value = newMediatype._mediaCatalogUse.PrecurePower_1_pass_highDensity.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrecurePower.2_pass";
                k.Value = newMediatype._mediaCatalogUse.PrecurePower_2_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrecurePower.4_pass";
                k.Value = newMediatype._mediaCatalogUse.PrecurePower_4_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrecurePower.8_pass";
                k.Value = newMediatype._mediaCatalogUse.PrecurePower_8_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrecurePower.8_pass_highDensity";
                k.Value = newMediatype._mediaCatalogUse.PrecurePower_8_pass_highDensity.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrecurePower.16_pass";
                k.Value = newMediatype._mediaCatalogUse.PrecurePower_16_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);


                k = new KeyValueType();
                k.Key = "ThroughCurePower.1_pass";
                k.Value = newMediatype._mediaCatalogUse.ThroughCurePower_1_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "ThroughCurePower.1_pass_highDensity";
                k.Value = newMediatype._mediaCatalogUse.ThroughCurePower_1_pass_highDensity.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "ThroughCurePower.2_pass";
                k.Value = newMediatype._mediaCatalogUse.ThroughCurePower_2_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "ThroughCurePower.4_pass";
                k.Value = newMediatype._mediaCatalogUse.ThroughCurePower_4_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "ThroughCurePower.8_pass";
                k.Value = newMediatype._mediaCatalogUse.ThroughCurePower_8_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "ThroughCurePower.8_pass_highDensity";
                k.Value = newMediatype._mediaCatalogUse.ThroughCurePower_8_pass_highDensity.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "ThroughCurePower.16_pass";
                k.Value = newMediatype._mediaCatalogUse.ThroughCurePower_16_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);


                k = new KeyValueType();
                k.Key = "AdvanceCorrection.1_pass";
                k.Value = newMediatype._mediaCatalogUse.AdvanceCorrection_1_pass.ToString(CultureInfo.InvariantCulture);
                // The value text is the same invariant double text in both branches; only the
                // declared Type changes with the detected version. For 1.5 the text is "1.5"
                // either way, and for 3.0 it is "3".
                if (_controllerVersion >= ControllerVersion.R1_2)
                {//version changed from integer to double in 1.2 controller
                    k.Type = "Double"; 
                }
                else
                {
                    k.Type = "Int32";
                }
                
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "AdvanceCorrection.1_pass_highDensity";
                k.Value = newMediatype._mediaCatalogUse.AdvanceCorrection_1_pass_highDensity.ToString(CultureInfo.InvariantCulture);
                if (_controllerVersion >= ControllerVersion.R1_2)
                {
                    k.Type = "Double";
                }
                else
                {
                    k.Type = "Int32";
                }                
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "AdvanceCorrection.2_pass";
                k.Value = newMediatype._mediaCatalogUse.AdvanceCorrection_2_pass.ToString(CultureInfo.InvariantCulture);
                if (_controllerVersion >= ControllerVersion.R1_2)
                {
                    k.Type = "Double";
                }
                else
                {
                    k.Type = "Int32";
                }
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "AdvanceCorrection.4_pass";
                k.Value = newMediatype._mediaCatalogUse.AdvanceCorrection_4_pass.ToString(CultureInfo.InvariantCulture);
                if (_controllerVersion >= ControllerVersion.R1_2)
                {
                    k.Type = "Double";
                }
                else
                {
                    k.Type = "Int32";
                }
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "AdvanceCorrection.8_pass";
                k.Value = newMediatype._mediaCatalogUse.AdvanceCorrection_8_pass.ToString(CultureInfo.InvariantCulture);
                if (_controllerVersion >= ControllerVersion.R1_2)
                {
                    k.Type = "Double";
                }
                else
                {
                    k.Type = "Int32";
                }
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "AdvanceCorrection.8_pass_highDensity";
                k.Value = newMediatype._mediaCatalogUse.AdvanceCorrection_8_pass_highDensity.ToString(CultureInfo.InvariantCulture);
                if (_controllerVersion >= ControllerVersion.R1_2)
                {
                    k.Type = "Double";
                }
                else
                {
                    k.Type = "Int32";
                }
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "AdvanceCorrection.16_pass";
                k.Value = newMediatype._mediaCatalogUse.AdvanceCorrection_16_pass.ToString(CultureInfo.InvariantCulture);
                if (_controllerVersion >= ControllerVersion.R1_2)
                {
                    k.Type = "Double";
                }
                else
                {
                    k.Type = "Int32";
                }
                kva.Add(k);


                k = new KeyValueType();
                k.Key = "AutomaticAdvanceCorrection";
                // ToString on this text value throws when it is null, which lands in the catch as
                // "fail: " plus the exception message.
                k.Value = newMediatype._mediaCatalogUse.AutomaticAdvanceCorrection.ToString();
                k.Type = "String";
                kva.Add(k);


                k = new KeyValueType();
                k.Key = "VacuumPower.1";
                // Vacuum powers are sent for all five numbered keys on every controller version.
                k.Value = newMediatype._mediaCatalogUse.VacuumPower_1.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "VacuumPower.2";
                k.Value = newMediatype._mediaCatalogUse.VacuumPower_2.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "VacuumPower.3";
                k.Value = newMediatype._mediaCatalogUse.VacuumPower_3.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "VacuumPower.4";
                k.Value = newMediatype._mediaCatalogUse.VacuumPower_4.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "VacuumPower.5";
                k.Value = newMediatype._mediaCatalogUse.VacuumPower_5.ToString();
                k.Type = "Int32";
                kva.Add(k);


                k = new KeyValueType();
                k.Key = "OuterCoreDiameter";
                // Roll and media size values are sent as Int32 on every controller version.
                k.Value = newMediatype._mediaCatalogUse.OuterCoreDiameter.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "MediaThickness";
                k.Value = newMediatype._mediaCatalogUse.MediaThickness.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "MoistProtection";
                k.Value = newMediatype._mediaCatalogUse.MoistProtection.ToString();
                k.Type = "Int32";
                kva.Add(k);

                // PrinterVersion belongs to the caller's settings and is separate from the
                // detected controller version. The value 0 selects the block below (the
                // conventional Colorado, as UpdateMediaType notes), 1 selects the block after it,
                // and any other value sends only the common keys above.
                if (newMediatype._mediaCatalogUse.PrinterVersion == 0)
                {
                    k = new KeyValueType();
                    k.Key = "AutomaticMediaJogging";
                    // bool.ToString gives "True" or "False", lowered here to "true" or "false".
                    k.Value = newMediatype._mediaCatalogUse.AutomaticMediaJogging.ToString().ToLower();
                    k.Type = "Boolean";
                    kva.Add(k);

                    k = new KeyValueType();
                    k.Key = "ManualLoading";
                    k.Value = newMediatype._mediaCatalogUse.ManualLoading.ToString().ToLower();
                    k.Type = "Boolean";
                    kva.Add(k);

                    k = new KeyValueType();
                    k.Key = "SuitableForPrinterCutter";
                    k.Value = newMediatype._mediaCatalogUse.SuitableForPrinterCutter.ToString().ToLower();
                    k.Type = "Boolean";
                    kva.Add(k);

                    k = new KeyValueType();
                    k.Key = "WindingTension";
                    // ToString on a null WindingTension throws, so the create is not sent and the
                    // result is "fail: " plus the exception message.
                    k.Value = newMediatype._mediaCatalogUse.WindingTension.ToString();
                    k.Type = "String";
                    kva.Add(k);

                    // FixationDuration is sent only once the detected version reaches R1_1_1,
                    // whether through connect's detection or a later read of that key.
                    if (_controllerVersion >= ControllerVersion.R1_1_1)
                    {
                        k = new KeyValueType();
                        k.Key = "FixationDuration";
                        k.Value = newMediatype._mediaCatalogUse.FixationDuration.ToString();
                        k.Type = "Int32";
                        kva.Add(k);
                    }

                    // RobustBacklit and the seven print strategy keys are sent only from R1_2;
                    // below that these fields are left out entirely.
                    if (_controllerVersion >= ControllerVersion.R1_2)
                    {
                        k = new KeyValueType();
                        k.Key = "RobustBacklit";
                        k.Value = newMediatype._mediaCatalogUse.RobustBacklit.ToString().ToLower();
                        k.Type = "Boolean";
                        kva.Add(k);

                        k = new KeyValueType();
                        k.Key = "PrintStrategy.1_pass";
                        k.Value = newMediatype._mediaCatalogUse.PrintStrategy_1_pass.ToString();
                        k.Type = "Int32";
                        kva.Add(k);

                        k = new KeyValueType();
                        k.Key = "PrintStrategy.1_pass_highDensity";
                        k.Value = newMediatype._mediaCatalogUse.PrintStrategy_1_pass_highDensity.ToString();
                        k.Type = "Int32";
                        kva.Add(k);

                        k = new KeyValueType();
                        k.Key = "PrintStrategy.2_pass";
                        k.Value = newMediatype._mediaCatalogUse.PrintStrategy_2_pass.ToString();
                        k.Type = "Int32";
                        kva.Add(k);

                        k = new KeyValueType();
                        k.Key = "PrintStrategy.4_pass";
                        k.Value = newMediatype._mediaCatalogUse.PrintStrategy_4_pass.ToString();
                        k.Type = "Int32";
                        kva.Add(k);

                        k = new KeyValueType();
                        k.Key = "PrintStrategy.8_pass";
                        k.Value = newMediatype._mediaCatalogUse.PrintStrategy_8_pass.ToString();
                        k.Type = "Int32";
                        kva.Add(k);

                        k = new KeyValueType();
                        k.Key = "PrintStrategy.8_pass_highDensity";
                        k.Value = newMediatype._mediaCatalogUse.PrintStrategy_8_pass_highDensity.ToString();
                        k.Type = "Int32";
                        kva.Add(k);

                        k = new KeyValueType();
                        k.Key = "PrintStrategy.16_pass";
                        k.Value = newMediatype._mediaCatalogUse.PrintStrategy_16_pass.ToString();
                        k.Type = "Int32";
                        kva.Add(k);
                    }
                }

                // These three keys are sent only for PrinterVersion 1 and ignore the detected
                // controller version.
                if (newMediatype._mediaCatalogUse.PrinterVersion == 1)
                {
                    k = new KeyValueType();
                    k.Key = "InputDancerReferenceForce";
                    k.Value = newMediatype._mediaCatalogUse.InputDancerReferenceForce.ToString();
                    k.Type = "Int32";
                    kva.Add(k);


                    k = new KeyValueType();
                    k.Key = "LoadMediaSpoolDistance";
                    k.Value = newMediatype._mediaCatalogUse.LoadMediaSpoolDistance.ToString();
                    k.Type = "Int32";
                    kva.Add(k);

                    k = new KeyValueType();
                    k.Key = "LeaveAtEndOfRoll";
                    k.Value = newMediatype._mediaCatalogUse.LeaveAtEndOfRoll.ToString();
                    k.Type = "Int32";
                    kva.Add(k);
                }

                // ToArray replaces any KeyValues left on the reused request by a previous create.
                _newMediaElementRequest.Media.MediaSettings.KeyValues = kva.ToArray();
                _newMediaElementResponse = _mediaCatalog.CreateMediaElement(_newMediaElementRequest);
                // Resetting the element cache right after the call makes the next
                // GetMediaTypeCount fetch again, whether or not the controller accepted the
                // element; if the call throws, this line is skipped and the cache is kept.
                _getMediaCatalogResponse = new GetAllMediaElementsResponse();

                // A successful reply returns the controller's GUID, which the caller can match
                // against the element list after the refetch.
                if (_newMediaElementResponse.Response.Succeed)
                {
                    result = _newMediaElementResponse.GUID;
                }
                else
                {
                    // Failure text is "fail: " then each error's Error text, separated by newlines
                    // with none after the last; errors "A" and "B" give "fail: A\nB", and an empty
                    // error list gives just "fail: ".
                    result = "fail: ";

                    for (int i = 0; i < _newMediaElementResponse.Response.MediaSettingErrors.Length; i++)
                    {
                        result = result + _newMediaElementResponse.Response.MediaSettingErrors[i].Error;
                        if (i < _newMediaElementResponse.Response.MediaSettingErrors.Length - 1)
                        {
                            result += "\n";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions share the "fail: " prefix, so callers tell success from failure by
                // that prefix rather than by parsing a GUID.
                result = "fail: " + e.Message;
            }

            return result;
        }
        /// <summary>
        /// Sends the same key set as CreateMediaType, chosen by PrinterVersion and the detected
        /// controller version, for the element named by _mediaCatalogGUID. Returns "True" on
        /// success, otherwise "fail: " with each error and its key, or the exception message.
        /// </summary>
        public string UpdateMediaType(string target, string sessionHandle, CMediaTypeInfo updatedMediatype)
        {
            string result;
            try
            {
                // The shared update request gets the caller's handle; its nested Media object
                // keeps fields from previous updates unless they are written below.
                _updateMediaElementRequest.ClientSessionHandle = sessionHandle;

                // CategoryGUID is written only for PrinterVersion 0; for other values the reused
                // request keeps whatever CategoryGUID an earlier update set, or its initial value
                // on the first update.
                if (updatedMediatype._mediaCatalogUse.PrinterVersion == 0)
                {//we can't change category on conventional colorado
                    _updateMediaElementRequest.Media.CategoryGUID = updatedMediatype._mediaCatalogCategoryGUID;
                }
                // The GUID picks which existing element the controller updates; the display name
                // is sent on every update.
                _updateMediaElementRequest.Media.GUID = updatedMediatype._mediaCatalogGUID;
                _updateMediaElementRequest.Media.DisplayName = updatedMediatype._mediaCatalogName;

                List<KeyValueType> kva = new List<KeyValueType>();

                KeyValueType k;

                // Passed through as is, like in CreateMediaType, so a null stays null.
                k = new KeyValueType();
                k.Key = "CarriageElevation";
                k.Value = updatedMediatype._mediaCatalogUse.CarriageElevation;
                k.Type = "String";
                kva.Add(k);


                k = new KeyValueType();
                k.Key = "PrinterPlatenTemperature.1_pass";
                // Invariant formatting keeps the decimal point as "." whatever the process
                // culture.
                k.Value = updatedMediatype._mediaCatalogUse.PrinterPlatenTemperature_1_pass.ToString(CultureInfo.InvariantCulture);
                k.Type = "Double";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrinterPlatenTemperature.1_pass_highDensity";
                k.Value = updatedMediatype._mediaCatalogUse.PrinterPlatenTemperature_1_pass_highDensity.ToString(CultureInfo.InvariantCulture);
                k.Type = "Double";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrinterPlatenTemperature.2_pass";
                k.Value = updatedMediatype._mediaCatalogUse.PrinterPlatenTemperature_2_pass.ToString(CultureInfo.InvariantCulture);
                k.Type = "Double";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrinterPlatenTemperature.4_pass";
                k.Value = updatedMediatype._mediaCatalogUse.PrinterPlatenTemperature_4_pass.ToString(CultureInfo.InvariantCulture);
                k.Type = "Double";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrinterPlatenTemperature.8_pass";
                k.Value = updatedMediatype._mediaCatalogUse.PrinterPlatenTemperature_8_pass.ToString(CultureInfo.InvariantCulture);
                k.Type = "Double";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrinterPlatenTemperature.8_pass_highDensity";
                k.Value = updatedMediatype._mediaCatalogUse.PrinterPlatenTemperature_8_pass_highDensity.ToString(CultureInfo.InvariantCulture);
                k.Type = "Double";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrinterPlatenTemperature.16_pass";
                k.Value = updatedMediatype._mediaCatalogUse.PrinterPlatenTemperature_16_pass.ToString(CultureInfo.InvariantCulture);
                k.Type = "Double";
                kva.Add(k);


                k = new KeyValueType();
                k.Key = "PrecurePower.1_pass";
                // Whole-number settings are sent with plain ToString as Int32 entries.
                k.Value = updatedMediatype._mediaCatalogUse.PrecurePower_1_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrecurePower.1_pass_highDensity";
                k.Value = updatedMediatype._mediaCatalogUse.PrecurePower_1_pass_highDensity.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrecurePower.2_pass";
                k.Value = updatedMediatype._mediaCatalogUse.PrecurePower_2_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrecurePower.4_pass";
                k.Value = updatedMediatype._mediaCatalogUse.PrecurePower_4_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrecurePower.8_pass";
                k.Value = updatedMediatype._mediaCatalogUse.PrecurePower_8_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrecurePower.8_pass_highDensity";
                k.Value = updatedMediatype._mediaCatalogUse.PrecurePower_8_pass_highDensity.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "PrecurePower.16_pass";
                k.Value = updatedMediatype._mediaCatalogUse.PrecurePower_16_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);


                k = new KeyValueType();
                k.Key = "ThroughCurePower.1_pass";
                k.Value = updatedMediatype._mediaCatalogUse.ThroughCurePower_1_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "ThroughCurePower.1_pass_highDensity";
                k.Value = updatedMediatype._mediaCatalogUse.ThroughCurePower_1_pass_highDensity.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "ThroughCurePower.2_pass";
                k.Value = updatedMediatype._mediaCatalogUse.ThroughCurePower_2_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "ThroughCurePower.4_pass";
                k.Value = updatedMediatype._mediaCatalogUse.ThroughCurePower_4_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "ThroughCurePower.8_pass";
                k.Value = updatedMediatype._mediaCatalogUse.ThroughCurePower_8_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "ThroughCurePower.8_pass_highDensity";
                k.Value = updatedMediatype._mediaCatalogUse.ThroughCurePower_8_pass_highDensity.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "ThroughCurePower.16_pass";
                k.Value = updatedMediatype._mediaCatalogUse.ThroughCurePower_16_pass.ToString();
                k.Type = "Int32";
                kva.Add(k);


                k = new KeyValueType();
                k.Key = "AdvanceCorrection.1_pass";
                k.Value = updatedMediatype._mediaCatalogUse.AdvanceCorrection_1_pass.ToString(CultureInfo.InvariantCulture);
                // Same rule as in CreateMediaType: only the declared Type follows the detected
                // version, and the value text is the invariant double form in both cases.
                if (_controllerVersion >= ControllerVersion.R1_2)
                {
                    k.Type = "Double";
                }
                else
                {
                    k.Type = "Int32";
                }
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "AdvanceCorrection.1_pass_highDensity";
                k.Value = updatedMediatype._mediaCatalogUse.AdvanceCorrection_1_pass_highDensity.ToString(CultureInfo.InvariantCulture);
                if (_controllerVersion >= ControllerVersion.R1_2)
                {
                    k.Type = "Double";
                }
                else
                {
                    k.Type = "Int32";
                }
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "AdvanceCorrection.2_pass";
                k.Value = updatedMediatype._mediaCatalogUse.AdvanceCorrection_2_pass.ToString(CultureInfo.InvariantCulture);
                if (_controllerVersion >= ControllerVersion.R1_2)
                {
                    k.Type = "Double";
                }
                else
                {
                    k.Type = "Int32";
                }
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "AdvanceCorrection.4_pass";
                k.Value = updatedMediatype._mediaCatalogUse.AdvanceCorrection_4_pass.ToString(CultureInfo.InvariantCulture);
                if (_controllerVersion >= ControllerVersion.R1_2)
                {
                    k.Type = "Double";
                }
                else
                {
                    k.Type = "Int32";
                }
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "AdvanceCorrection.8_pass";
                k.Value = updatedMediatype._mediaCatalogUse.AdvanceCorrection_8_pass.ToString(CultureInfo.InvariantCulture);
                if (_controllerVersion >= ControllerVersion.R1_2)
                {
                    k.Type = "Double";
                }
                else
                {
                    k.Type = "Int32";
                }
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "AdvanceCorrection.8_pass_highDensity";
                k.Value = updatedMediatype._mediaCatalogUse.AdvanceCorrection_8_pass_highDensity.ToString(CultureInfo.InvariantCulture);
                if (_controllerVersion >= ControllerVersion.R1_2)
                {
                    k.Type = "Double";
                }
                else
                {
                    k.Type = "Int32";
                }
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "AdvanceCorrection.16_pass";
                k.Value = updatedMediatype._mediaCatalogUse.AdvanceCorrection_16_pass.ToString(CultureInfo.InvariantCulture);
                if (_controllerVersion >= ControllerVersion.R1_2)
                {
                    k.Type = "Double";
                }
                else
                {
                    k.Type = "Int32";
                }
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "AutomaticAdvanceCorrection";
                // A null value here throws and the update is not sent.
                k.Value = updatedMediatype._mediaCatalogUse.AutomaticAdvanceCorrection.ToString();
                k.Type = "String";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "VacuumPower.1";
                // All five vacuum power keys are sent on every update.
                k.Value = updatedMediatype._mediaCatalogUse.VacuumPower_1.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "VacuumPower.2";
                k.Value = updatedMediatype._mediaCatalogUse.VacuumPower_2.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "VacuumPower.3";
                k.Value = updatedMediatype._mediaCatalogUse.VacuumPower_3.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "VacuumPower.4";
                k.Value = updatedMediatype._mediaCatalogUse.VacuumPower_4.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "VacuumPower.5";
                k.Value = updatedMediatype._mediaCatalogUse.VacuumPower_5.ToString();
                k.Type = "Int32";
                kva.Add(k);


                k = new KeyValueType();
                k.Key = "OuterCoreDiameter";
                // Roll and media size values are sent as Int32 on every update.
                k.Value = updatedMediatype._mediaCatalogUse.OuterCoreDiameter.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "MediaThickness";
                k.Value = updatedMediatype._mediaCatalogUse.MediaThickness.ToString();
                k.Type = "Int32";
                kva.Add(k);

                k = new KeyValueType();
                k.Key = "MoistProtection";
                k.Value = updatedMediatype._mediaCatalogUse.MoistProtection.ToString();
                k.Type = "Int32";
                kva.Add(k);

                // Same branch on the caller's PrinterVersion as in CreateMediaType; values other
                // than 0 and 1 send only the common keys.
                if (updatedMediatype._mediaCatalogUse.PrinterVersion == 0)
                {
                    k = new KeyValueType();
                    k.Key = "AutomaticMediaJogging";
                    // Lowered to "true" or "false" so the text matches the lowercase form the
                    // Boolean entries use in CreateMediaType.
                    k.Value = updatedMediatype._mediaCatalogUse.AutomaticMediaJogging.ToString().ToLower();
                    k.Type = "Boolean";
                    kva.Add(k);

                    k = new KeyValueType();
                    k.Key = "ManualLoading";
                    k.Value = updatedMediatype._mediaCatalogUse.ManualLoading.ToString().ToLower();
                    k.Type = "Boolean";
                    kva.Add(k);

                    k = new KeyValueType();
                    k.Key = "SuitableForPrinterCutter";
                    k.Value = updatedMediatype._mediaCatalogUse.SuitableForPrinterCutter.ToString().ToLower();
                    k.Type = "Boolean";
                    kva.Add(k);

                    k = new KeyValueType();
                    k.Key = "WindingTension";
                    // A null WindingTension throws here, so the update is not sent and the result
                    // is "fail: " plus the exception message.
                    k.Value = updatedMediatype._mediaCatalogUse.WindingTension.ToString();
                    k.Type = "String";
                    kva.Add(k);

                    // FixationDuration follows the detected version exactly as in CreateMediaType.
                    if (_controllerVersion >= ControllerVersion.R1_1_1)
                    {
                        k = new KeyValueType();
                        k.Key = "FixationDuration";
                        k.Value = updatedMediatype._mediaCatalogUse.FixationDuration.ToString();
                        k.Type = "Int32";
                        kva.Add(k);
                    }

                    // RobustBacklit and the print strategy keys are left out below R1_2.
                    if (_controllerVersion >= ControllerVersion.R1_2)
                    {
                        k = new KeyValueType();
                        k.Key = "RobustBacklit";
                        k.Value = updatedMediatype._mediaCatalogUse.RobustBacklit.ToString().ToLower();
                        k.Type = "Boolean";
                        kva.Add(k);

                        k = new KeyValueType();
                        k.Key = "PrintStrategy.1_pass";
                        k.Value = updatedMediatype._mediaCatalogUse.PrintStrategy_1_pass.ToString();
                        k.Type = "Int32";
                        kva.Add(k);

                        k = new KeyValueType();
                        k.Key = "PrintStrategy.1_pass_highDensity";
                        k.Value = updatedMediatype._mediaCatalogUse.PrintStrategy_1_pass_highDensity.ToString();
                        k.Type = "Int32";
                        kva.Add(k);

                        k = new KeyValueType();
                        k.Key = "PrintStrategy.2_pass";
                        k.Value = updatedMediatype._mediaCatalogUse.PrintStrategy_2_pass.ToString();
                        k.Type = "Int32";
                        kva.Add(k);

                        k = new KeyValueType();
                        k.Key = "PrintStrategy.4_pass";
                        k.Value = updatedMediatype._mediaCatalogUse.PrintStrategy_4_pass.ToString();
                        k.Type = "Int32";
                        kva.Add(k);

                        k = new KeyValueType();
                        k.Key = "PrintStrategy.8_pass";
                        k.Value = updatedMediatype._mediaCatalogUse.PrintStrategy_8_pass.ToString();
                        k.Type = "Int32";
                        kva.Add(k);

                        k = new KeyValueType();
                        k.Key = "PrintStrategy.8_pass_highDensity";
                        k.Value = updatedMediatype._mediaCatalogUse.PrintStrategy_8_pass_highDensity.ToString();
                        k.Type = "Int32";
                        kva.Add(k);

                        k = new KeyValueType();
                        k.Key = "PrintStrategy.16_pass";
                        k.Value = updatedMediatype._mediaCatalogUse.PrintStrategy_16_pass.ToString();
                        k.Type = "Int32";
                        kva.Add(k);
                    }
                }

                // Only PrinterVersion 1 sends these three keys, independent of the detected
                // version.
                if (updatedMediatype._mediaCatalogUse.PrinterVersion == 1)
                {
                    k = new KeyValueType();
                    k.Key = "InputDancerReferenceForce";
                    k.Value = updatedMediatype._mediaCatalogUse.InputDancerReferenceForce.ToString();
                    k.Type = "Int32";
                    kva.Add(k);

                    k = new KeyValueType();
                    k.Key = "LoadMediaSpoolDistance";
                    k.Value = updatedMediatype._mediaCatalogUse.LoadMediaSpoolDistance.ToString();
                    k.Type = "Int32";
                    kva.Add(k);

                    k = new KeyValueType();
                    k.Key = "LeaveAtEndOfRoll";
                    k.Value = updatedMediatype._mediaCatalogUse.LeaveAtEndOfRoll.ToString();
                    k.Type = "Int32";
                    kva.Add(k);
                }

                // ToArray replaces the KeyValues left from the previous update.
                _updateMediaElementRequest.Media.MediaSettings.KeyValues = kva.ToArray();
                _updateMediaElementResponse = _mediaCatalog.UpdateMediaElement(_updateMediaElementRequest);
                // The element cache is reset after the reply whatever its outcome, so the next
                // count or info call fetches the updated list; an exception from the call skips
                // this reset.
                _getMediaCatalogResponse = new GetAllMediaElementsResponse();

                if (_updateMediaElementResponse.Response.Succeed)
                {
                    // Succeed is true on this path, so the result is the text "True".
                    result = _updateMediaElementResponse.Response.Succeed.ToString();
                }
                else
                {
                    result = "fail: ";

                    for (int i = 0; i < _updateMediaElementResponse.Response.MediaSettingErrors.Length; i++)
                    {
                        // Each line reads Error, ": ", then Key; an error "out of range" on key
                        // "VacuumPower.3" gives "out of range: VacuumPower.3", unlike
                        // CreateMediaType, which sends only the error text.
                        result = result + _updateMediaElementResponse.Response.MediaSettingErrors[i].Error + ": " + _updateMediaElementResponse.Response.MediaSettingErrors[i].Key;
                        if (i < _updateMediaElementResponse.Response.MediaSettingErrors.Length - 1)
                        {
                            result += "\n";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported with the same "fail: " prefix as controller errors.
                result = "fail: " + e.Message;
            }

            return result;
        }
        public string SetTypeCategoryGUID()
        {
            return "success";
        }
        /// <summary>
        /// This returns "" when the controller deletes the element, otherwise "fail: " plus the
        /// message or the controller's errors.
        /// </summary>
        public string DeleteMediaType(string target, string sessionHandle, string mediaGUID)
        {
            try
            {
                // The shared delete request is filled afresh on every call, so no field carries
                // over between deletes.
                _deleteMediaElementRequest.ClientSessionHandle = sessionHandle;
                _deleteMediaElementRequest.MediaGUID = mediaGUID;
                _deleteMediaElementResponse = _mediaCatalog.DeleteMediaElement(_deleteMediaElementRequest);
                // Resets the element cache once the controller answers, even if the delete was
                // refused; an exception from the call skips the reset.
                _getMediaCatalogResponse = new GetAllMediaElementsResponse();
                if (!_deleteMediaElementResponse.Response.Succeed)
                {
                    // Errors are joined with "\n" after "fail: "; a null error list makes
                    // ConvertAll throw, and the catch returns "fail: " plus its message.
                    return "fail: " + string.Join("\n", Array.ConvertAll(_deleteMediaElementResponse.Response.MediaSettingErrors, error => error.Error));
                }
                // An empty string means success. Errors start with "fail: ".
                return "";
            }
            catch (Exception e)
            {
                return "fail: " + e.Message;
            }
        }
        /// <summary>
        /// Closes the session through a new proxy built from target, separate from the one connect
        /// made. A null handle skips the call, any error is swallowed, and no cached data or
        /// detected version on this instance is cleared.
        /// </summary>
        public void disconnect(string target, string sessionHandle)
        {
            if (sessionHandle != null)
            {
                try
                {
                    CloseClientSessionRequest closeClientSessionRequest = new CloseClientSessionRequest();
                    ClientSessionManagementService.ClientSessionManagementService clientSessionManagerDisconnect = new ClientSessionManagementService.ClientSessionManagementService();
                    // Same URL pattern as connect, so the same target text must be passed to reach
                    // the same controller.
                    clientSessionManagerDisconnect.Url = "http://" + target + "/ColoradoAPI/ClientSessionManagementService";
                    closeClientSessionRequest.ClientSessionHandle = sessionHandle;
                    clientSessionManagerDisconnect.CloseClientSession(closeClientSessionRequest);
                }
                catch (Exception)
                { }
            }
        }
        /// <summary>
        /// Returns the constant SR_VERSION with no service call, so it works before connect.
        /// </summary>
        public int GetDLLVersion()
        {
            return SR_VERSION;
        }

        /// <summary>
        /// detects the controller version from the settings of the first media category
        /// </summary>
        /// <param name="sessionHandle"></param>
        public void SetControllerVersion(string sessionHandle)
        {
            // Detection runs only while the version is NOT_DETECTED; once set, later calls return
            // at once and only the settings readers can raise it further.
            if (_controllerVersion == ControllerVersion.NOT_DETECTED)
            {
                // A failed fetch leaves the version NOT_DETECTED, so GetControllerVersion tries
                // again on its next call.
                try
                {
                    // Shares the category cache with GetMediaCategoryCount and
                    // GetMediaCategoryInfo, so a cached list is reused and a fresh fetch fills
                    // that cache for them.
                    if (_getMediaCategoriesResponse.MediaCategories == null)
                    {
                        _getMediaCategoriesRequest.ClientSessionHandle = sessionHandle;
                        _getMediaCategoriesResponse = _mediaCatalog.GetAllMediaCategories(_getMediaCategoriesRequest);
                    }

                    if (_getMediaCategoriesResponse.MediaCategories != null)
                    {//there isn't a 1.1 version OR a 1.1.1 version in category results, check all of them are 
                        // R1_1 is set before the scan, so once categories arrive the version is at
                        // least R1_1 even if reading the first category throws, for example on an
                        // empty category array.
                        _controllerVersion = ControllerVersion.R1_1;

                        // Only the first category is scanned, and only three keys are checked
                        // here, while the readers also raise on LoadMediaSpoolDistance and
                        // LeaveAtEndOfRoll. Keys may come in any order: with both FixationDuration
                        // and RobustBacklit present the result is R1_2, since each step only
                        // raises the value.
                        foreach (KeyValueType keyValue in _getMediaCategoriesResponse.MediaCategories[0].MediaSettings.KeyValues)
                        {
                            switch (keyValue.Key)
                            {
                                //version 1.1.1 controllers only
                                case "FixationDuration":
                                    // FixationDuration marks at least R1_1_1; the guard keeps an
                                    // R1_2 already found from being lowered.
                                    if (_controllerVersion < ControllerVersion.R1_1_1)
                                    {//handle 1.1.1
                                        _controllerVersion = ControllerVersion.R1_1_1;
                                    }
                                    break;
                                //1.2 controllers only
                                case "RobustBacklit":

                                    // RobustBacklit marks R1_2, the highest level this scan
                                    // assigns.
                                    if (_controllerVersion < ControllerVersion.R1_2)
                                    {
                                        _controllerVersion = ControllerVersion.R1_2;
                                    }

                                    break;
                                case "InputDancerReferenceForce":
                                    // InputDancerReferenceForce alone also marks R1_2, even
                                    // without RobustBacklit.
                                    if (_controllerVersion < ControllerVersion.R1_2)
                                    {
                                        _controllerVersion = ControllerVersion.R1_2;
                                    }
                                    break;
                            }
                        }
                    }
                }
                catch (Exception)
                { return; }
            }
            return;
        }
        /// <summary>
        /// Runs detection on first use, then returns the version's underlying integer value; if
        /// detection fails, the integer value of NOT_DETECTED is returned and the next call tries
        /// again.
        /// </summary>
        public int GetControllerVersion(string sessionHandle)
        {
            if (_controllerVersion == ControllerVersion.NOT_DETECTED)
            {
                SetControllerVersion(sessionHandle);
            }

            // The value can be higher than at connect time if settings readers have since found
            // newer keys.
            return (int)_controllerVersion;
        }
    }
}
