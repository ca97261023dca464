// Stand-in for the print controller's web services under /ColoradoAPI/: media categories and
// media elements live in memory, and create, update and delete check and change them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace PrinterStandIn
{
    /// <summary>
    /// Sessions, state and media catalog of one controller of release 1.1, 1.1.1 or 1.2.
    /// </summary>
    public class ColoradoController
    {
        private static readonly XNamespace Ns = "urn:ColoradoAPI";
        private static readonly string[] PassModes = { "1_pass", "1_pass_highDensity", "2_pass", "4_pass", "8_pass", "8_pass_highDensity", "16_pass" };

        private readonly string _release;
        private readonly HashSet<string> _sessions = new HashSet<string>();
        private readonly List<XElement> _categories = new List<XElement>();
        private readonly List<XElement> _elements = new List<XElement>();

        public ColoradoController(string release)
        {
            _release = release;
            string vinyl = NewGuid();
            string film = NewGuid();
            _categories.Add(E("MediaCategory", E("GUID", vinyl), E("DisplayName", "Self-adhesive vinyl"), Settings(45.5, 60, false)));
            _categories.Add(E("MediaCategory", E("GUID", film), E("DisplayName", "Backlit film"), Settings(50, 75, true)));
            _elements.Add(E("MediaElement", E("GUID", NewGuid()), E("CategoryGUID", vinyl), E("DisplayName", "Gloss vinyl 100 um"), Settings(46, 62, false)));
            _elements.Add(E("MediaElement", E("GUID", NewGuid()), E("CategoryGUID", film), E("DisplayName", "Day-night film"), Settings(52.5, 80, true)));
        }

        /// <summary>
        /// Answers one operation; a SoapFault is sent back for an unknown session, element or operation.
        /// </summary>
        public XElement Answer(string action, XElement request)
        {
            if (action == "OpenClientSession")
            {
                string handle = NewGuid();
                _sessions.Add(handle);
                return Result(action, E("ClientSessionHandle", handle));
            }
            string sessionHandle = (string)request.Element(Ns + "ClientSessionHandle");
            if (sessionHandle == null || !_sessions.Contains(sessionHandle))
                throw new SoapFault("Unknown client session handle");

            XElement media = request.Element(Ns + "Media");
            switch (action)
            {
                case "CloseClientSession":
                    _sessions.Remove(sessionHandle);
                    return Result(action);
                case "GetPrinterState":
                    return Result(action, E("PrinterState", "Idle"), OperationResult(new List<XElement>()));
                case "GetAllMediaCategories":
                    return Result(action, E("MediaCategories", _categories));
                case "GetAllMediaElements":
                    return Result(action, E("MediaElements", _elements));
                case "CreateMediaElement":
                    List<XElement> createErrors = Check(media, true);
                    if (createErrors.Count > 0)
                        return Result(action, OperationResult(createErrors));
                    string guid = NewGuid();
                    _elements.Add(E("MediaElement", E("GUID", guid), E("CategoryGUID", (string)media.Element(Ns + "CategoryGUID")),
                        E("DisplayName", (string)media.Element(Ns + "DisplayName")), media.Element(Ns + "MediaSettings")));
                    return Result(action, OperationResult(createErrors), E("GUID", guid));
                case "UpdateMediaElement":
                    XElement element = Find((string)media.Element(Ns + "GUID"));
                    List<XElement> updateErrors = Check(media, false);
                    if (element == null)
                        updateErrors.Add(Error("GUID", "Unknown media element"));
                    if (updateErrors.Count == 0)
                    {
                        foreach (XElement field in media.Elements().Where(f => f.Name.LocalName != "GUID"))
                            element.Element(field.Name).ReplaceWith(field);
                    }
                    return Result(action, OperationResult(updateErrors));
                case "DeleteMediaElement":
                    XElement deleted = Find((string)request.Element(Ns + "MediaGUID"));
                    if (deleted == null)
                        return Result(action, OperationResult(new List<XElement> { Error("MediaGUID", "Unknown media element") }));
                    _elements.Remove(deleted);
                    return Result(action, OperationResult(new List<XElement>()));
            }
            throw new SoapFault("Unknown operation " + action);
        }

        /// <summary>
        /// One error for an unknown category (required on create) and one for each value that
        /// does not read as its declared type.
        /// </summary>
        private List<XElement> Check(XElement media, bool categoryRequired)
        {
            List<XElement> errors = new List<XElement>();
            string category = (string)media.Element(Ns + "CategoryGUID");
            if ((category != null || categoryRequired) && !_categories.Any(c => (string)c.Element(Ns + "GUID") == category))
                errors.Add(Error("CategoryGUID", "Unknown media category"));
            foreach (XElement keyValue in media.Element(Ns + "MediaSettings").Element(Ns + "KeyValues").Elements())
            {
                string value = (string)keyValue.Element(Ns + "Value");
                string type = (string)keyValue.Element(Ns + "Type");
                if (!ReadsAs(value, type))
                    errors.Add(Error((string)keyValue.Element(Ns + "Key"), "Value '" + value + "' is not a valid " + type));
            }
            return errors;
        }

        private static bool ReadsAs(string value, string type)
        {
            int i;
            double d;
            bool b;
            switch (type)
            {
                case "Int32":
                    return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i);
                case "Double":
                    return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                case "Boolean":
                    return bool.TryParse(value, out b);
                case "String":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The settings a category or element carries on this controller's release.
        /// </summary>
        private XElement Settings(double temperature, int power, bool backlit)
        {
            List<XElement> keyValues = new List<XElement>();
            foreach (string mode in PassModes)
            {
                keyValues.Add(KeyValue("PrinterPlatenTemperature." + mode, temperature.ToString(CultureInfo.InvariantCulture), "Double"));
                keyValues.Add(KeyValue("PrecurePower." + mode, power.ToString(), "Int32"));
                keyValues.Add(KeyValue("ThroughCurePower." + mode, (power + 10).ToString(), "Int32"));
                keyValues.Add(_release == "1.2" ? KeyValue("AdvanceCorrection." + mode, "0.25", "Double") : KeyValue("AdvanceCorrection." + mode, "1", "Int32"));
                if (_release == "1.2")
                    keyValues.Add(KeyValue("PrintStrategy." + mode, "2", "Int32"));
            }
            keyValues.Add(KeyValue("AutomaticAdvanceCorrection", "Off", "String"));
            for (int fan = 1; fan <= 5; fan++)
                keyValues.Add(KeyValue("VacuumPower." + fan, (fan * 20).ToString(), "Int32"));
            keyValues.Add(KeyValue("WindingTension", "Medium", "String"));
            keyValues.Add(KeyValue("AutomaticMediaJogging", "true", "Boolean"));
            keyValues.Add(KeyValue("CarriageElevation", "Normal", "String"));
            keyValues.Add(KeyValue("SuitableForPrinterCutter", "false", "Boolean"));
            keyValues.Add(KeyValue("ManualLoading", "false", "Boolean"));
            keyValues.Add(KeyValue("OuterCoreDiameter", "76", "Int32"));
            keyValues.Add(KeyValue("MediaThickness", "100", "Int32"));
            keyValues.Add(KeyValue("MoistProtection", "1", "Int32"));
            if (_release != "1.1")
                keyValues.Add(KeyValue("FixationDuration", "30", "Int32"));
            if (_release == "1.2")
            {
                keyValues.Add(KeyValue("RobustBacklit", backlit.ToString().ToLower(), "Boolean"));
                keyValues.Add(KeyValue("InputDancerReferenceForce", "12", "Int32"));
                keyValues.Add(KeyValue("LoadMediaSpoolDistance", "300", "Int32"));
                keyValues.Add(KeyValue("LeaveAtEndOfRoll", "500", "Int32"));
            }
            return E("MediaSettings", E("KeyValues", keyValues));
        }

        private XElement Find(string guid)
        {
            return _elements.FirstOrDefault(e => (string)e.Element(Ns + "GUID") == guid);
        }

        private static string NewGuid()
        {
            return Guid.NewGuid().ToString();
        }

        private static XElement E(string name, params object[] content)
        {
            return new XElement(Ns + name, content);
        }

        private static XElement Result(string action, params object[] content)
        {
            return E(action + "Result", content);
        }

        private static XElement KeyValue(string key, string value, string type)
        {
            return E("KeyValueType", E("Key", key), E("Value", value), E("Type", type));
        }

        private static XElement Error(string key, string error)
        {
            return E("MediaSettingError", E("Key", key), E("Error", error));
        }

        private static XElement OperationResult(List<XElement> errors)
        {
            return E("Response", E("Succeed", errors.Count == 0), E("MediaSettingErrors", errors));
        }
    }
}
