// Stand-in for the printer's web services under /eip/wave/: its state lives in memory as the XML
// that the services answer with, and media types created or deleted change it.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PrinterStandIn
{
    /// <summary>
    /// Sessions, state, ink units, feeders, media catalog and installed media of one printer.
    /// </summary>
    public class WavePrinter
    {
        private static readonly XNamespace Ns = "urn:eip:wave";

        private readonly HashSet<string> _sessions = new HashSet<string>();
        private int _nextNumber = 1;

        private readonly XElement _printer = E("printer",
            E("printerStatus", E("printerState", "idle"), Strings("printerStateReasons", "media-low-warning", "cover-open-report")),
            E("printerDescription", E("printerModel", "Stand-in wide format"), E("printerName", "standin-1"), E("printerVersion", "1.0"),
                E("printerInfo", "In-memory printer stand-in"), E("printerLocation", "127.0.0.1"), E("printerMakeAndModel", "Stand-in wide format printer")));

        private readonly List<XElement> _markerFeeders = new List<XElement>
        {
            MarkerFeeder("Cyan", 80, "ready", 0, 255, 255),
            MarkerFeeder("Magenta", 65, "ready", 255, 0, 255),
            MarkerFeeder("Yellow", 40, "ready", 255, 255, 0),
            MarkerFeeder("Black", 5, "low", 0, 0, 0)
        };

        private readonly List<XElement> _mediaFeeders = new List<XElement>
        {
            E("MediaFeeder", E("mediaFeederDescription", E("mediaFeederType", "Roll")),
                E("mediaFeederStatus", E("mediaFeederState", "Loaded"), E("mediaSupplyDescription", E("mediaSupplyName", "Glossy photo paper"), E("mediaSupplyKey", "supply-1")))),
            E("MediaFeeder", E("mediaFeederDescription", E("mediaFeederType", "Sheet")), E("mediaFeederStatus", E("mediaFeederState", "Empty")))
        };

        private readonly XElement _mediaCatalog = E("mediaCatalog",
            E("rollSizes", RollSize("Roll 610 mm", "roll-610", 610), RollSize("Roll 914 mm", "roll-914", 914)),
            E("sheetSizes", SheetSize("A4", "sheet-a4", 210, 297), SheetSize("A3", "sheet-a3", 297, 420)));

        private readonly List<XElement> _mediaCategories = new List<XElement>
        {
            MediaCategory("cat-paper", "1", "Paper ≤ 200 g/m²", new[] { "TopDeliveryTray", "CopyDeliveryTray" }, new[] { "Cut", "Fold" }, "SafeMode", "Low"),
            MediaCategory("cat-banner", "2", "Banner ≥ 400 g/m²", new[] { "TopDeliveryTray" }, new[] { "Cut" }, "EngineControlled", "High")
        };

        private readonly List<XElement> _mediaTypes = new List<XElement>
        {
            MediaType("type-plain", "Plain paper", "cat-paper", true, MediaUsage(new[] { "TopDeliveryTray" }, new[] { "Cut", "Fold" }, "EngineControlled", "Low")),
            MediaType("type-vinyl", "Vinyl banner", "cat-banner", false, MediaUsage(new[] { "TopDeliveryTray" }, new[] { "Cut" }, "SafeMode", "High"))
        };

        /// <summary>
        /// Answers one operation; a SoapFault is sent back for an unknown session, key or operation.
        /// </summary>
        public XElement Answer(string action, XElement request)
        {
            if (action == "openClientSession")
            {
                string handle = "wave-session-" + _nextNumber++;
                _sessions.Add(handle);
                return Result(action, E("clientSession", E("clientSessionHandle", handle)));
            }
            string sessionHandle = (string)request.Element(Ns + "clientSessionHandle");
            if (sessionHandle == null || !_sessions.Contains(sessionHandle))
                throw new SoapFault("Unknown client session handle");

            switch (action)
            {
                case "closeClientSession":
                    _sessions.Remove(sessionHandle);
                    return Result(action);
                case "getPrinterElements":
                    return Result(action, _printer);
                case "getMarkerFeederUpdates":
                    return Result(action, E("markerFeederUnits", E("unitCount", _markerFeeders.Count), E("markerFeeder", _markerFeeders)));
                case "getMediaFeederUpdates":
                    return Result(action, E("mediaFeederUnits", E("unitCount", _mediaFeeders.Count), E("mediaFeeder", _mediaFeeders)));
                case "getMediaCatalogElements":
                    return Result(action, _mediaCatalog);
                case "getInstalledMediaTypeElements":
                    return Result(action, E("installedMediaTypeCatalog", E("installedMediaCategories", _mediaCategories), E("installedMediaTypes", _mediaTypes)));
                case "createCustomMediaType":
                    string categoryKey = (string)request.Element(Ns + "mediaCategoryKey");
                    if (!_mediaCategories.Any(c => (string)c.Element(Ns + "mediaCategoryDescription").Element(Ns + "mediaCategoryKey") == categoryKey))
                        throw new SoapFault("Unknown media category key " + categoryKey);
                    string key = "type-custom-" + _nextNumber++;
                    _mediaTypes.Add(MediaType(key, (string)request.Element(Ns + "mediaTypeName"), categoryKey, true, request.Element(Ns + "mediaUsage")));
                    return Result(action, E("createdMediaTypeKey", key));
                case "deleteCustomMediaType":
                    string mediaTypeKey = (string)request.Element(Ns + "mediaTypeKey");
                    XElement mediaType = _mediaTypes.FirstOrDefault(t => (string)t.Element(Ns + "mediaTypeId") == mediaTypeKey);
                    if (mediaType == null)
                        throw new SoapFault("Unknown media type key " + mediaTypeKey);
                    _mediaTypes.Remove(mediaType);
                    return Result(action);
            }
            throw new SoapFault("Unknown operation " + action);
        }

        private static XElement E(string name, params object[] content)
        {
            return new XElement(Ns + name, content);
        }

        private static XElement Strings(string name, params string[] values)
        {
            return E(name, values.Select(v => E("string", v)));
        }

        private static XElement Result(string action, params object[] content)
        {
            return E(action + "Result", content);
        }

        private static XElement MarkerFeeder(string supplyName, int level, string state, int red, int green, int blue)
        {
            return E("MarkerFeeder", E("markerFeederStatus", E("markerFeederState", state), E("markerSupplyLevel", level),
                E("markerSupplyDescription", E("markerSupplyName", supplyName), E("markerSupplyColor", E("red", red), E("green", green), E("blue", blue)))));
        }

        private static XElement RollSize(string name, string key, int width)
        {
            return E("RollSize", E("rollSizeDescription", E("mediaSizeName", name), E("mediaSizeKey", key), E("mediaWidth", width)));
        }

        private static XElement SheetSize(string name, string key, int width, int height)
        {
            return E("SheetSize", E("sheetSizeDescription", E("mediaSizeName", name), E("mediaSizeKey", key), E("mediaWidth", width), E("mediaHeight", height)));
        }

        private static XElement MediaCategory(string key, string id, string name, string[] delivery, string[] finishing, string elevation, string vacuum)
        {
            return E("MediaCategory", E("mediaCategoryDescription", E("mediaCategoryName", name), E("mediaCategoryKey", key)), E("mediaCategoryId", id),
                E("mediaUsageSupported", E("mediaDeliverySupported", Strings("allowedValues", delivery)), E("mediaFinishingSupported", Strings("allowedValues", finishing)),
                    E("mediaHandlingSupported", E("discreteCapability",
                        E("DiscreteCapability", Strings("allowedValues", "EngineControlled", "SafeMode"), E("preferredValue", elevation)),
                        E("DiscreteCapability", Strings("allowedValues", "Default", "VeryLow", "Low", "Medium", "High"), E("preferredValue", vacuum))))));
        }

        private static XElement MediaUsage(string[] delivery, string[] finishing, string elevation, string vacuum)
        {
            return E("mediaUsage", E("mediaDeliveryAllowed", Strings("values", delivery)), E("mediaFinishingAllowed", Strings("values", finishing)),
                E("mediaHandlingSpecified", E("discreteSetting",
                    E("discreteSetting", E("key", "MarkerUnitElevation"), E("value", elevation)),
                    E("discreteSetting", E("key", "VacuumIntensity"), E("value", vacuum)))));
        }

        private static XElement MediaType(string key, string name, string categoryKey, bool enabled, XElement mediaUsage)
        {
            return E("installedMediaType", E("mediaTypeDescription", E("mediaTypeName", name)), E("mediaTypeId", key), E("mediaCategoryRef", categoryKey),
                E("mediaTypeStatus", E("enabledForPrintJobs", enabled)), mediaUsage);
        }
    }
}
