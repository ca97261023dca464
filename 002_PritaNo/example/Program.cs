// Example of a program calling PritaNo: PritaNoExample.exe <target host:port>.
using System;
using PritaNo;

namespace PritaNoExample
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The host:port from the command line is passed unchanged as target to every call
            // below, alongside the session handle once one exists.
            string target = args[0];
            IWaveClass wave = new CWaveClass();
            // connect returns the handle that every later call takes. The example treats the
            // literal string "fail" as a failed connection and exits before making any other call.
            string session = wave.connect(target);
            Console.WriteLine("session: {0}", session);
            if (session == "fail")
                return;

            // The ref overload writes state and reason into these locals. They start as null and
            // stay null if the call leaves them unset.
            string state = null, reason = null;
            wave.getStatus(target, session, ref state, ref reason);
            Console.WriteLine("state: {0}, reason: {1}", state, reason);

            CPrinterInfo printer = new CPrinterInfo();
            // getPrinterInfo fills the fields of a CPrinterInfo the caller created rather than
            // returning a new one. The indexed getters below follow the same pattern.
            wave.getPrinterInfo(target, session, printer);
            Console.WriteLine("printer: {0} '{1}' version {2} at {3}", printer._printerMakeAndModel, printer._printerName, printer._printerVersion, printer._printerLocation);

            // Each loop asks for a count, then fetches items 0 to count-1 into a fresh info
            // object. The count call sits in the loop condition, so it runs again before every
            // pass: a count of 3 means four count calls for three items.
            for (int i = 0; i < wave.GetMarkerUnitCount(target, session); i++)
            {
                CMarkerUnitInfo ink = new CMarkerUnitInfo();
                wave.GetMUI(target, session, ink, i);
                Console.WriteLine("ink {0}: {1}% {2} rgb({3},{4},{5})", ink._markerFeederSupplyName, ink._markerSupplyLevel, ink._markerFeederState, ink._markerFeederSupplyColorR, ink._markerFeederSupplyColorG, ink._markerFeederSupplyColorB);
            }
            for (int i = 0; i < wave.GetMediaFeederCount(target, session); i++)
            {
                CMediaInfo feeder = new CMediaInfo();
                wave.GetMediaFeederInfo(target, session, feeder, i);
                Console.WriteLine("feeder {0}: {1}, supply '{2}' ({3})", feeder._mediaFeederType, feeder._mediaFeederState, feeder._mediaSupplyName, feeder._mediaSupplyKey);
            }
            for (int i = 0; i < wave.GetMediaCategoryCount(target, session); i++)
            {
                CMediaCategoryInfo category = new CMediaCategoryInfo();
                wave.GetMediaCategoryInfo(target, session, category, i);
                Console.WriteLine("category {0} '{1}': delivery {2}; finishing {3}; elevation {4} ({5}); vacuum {6} ({7})", category._mediaCategoryKey, category._mediaCategoryName,
                    category._mediaCategoryUse._mediaDeliverySupported, category._mediaCategoryUse._mediaFinishingSupported, category._mediaCategoryUse._markerUnitElevationAllowed,
                    category._mediaCategoryUse._markerUnitElevationPreferred, category._mediaCategoryUse._vacuumIntensityAllowed, category._mediaCategoryUse._vacuumIntensityPreferred);
            }
            for (int i = 0; i < wave.GetMediaTypeCount(target, session); i++)
            {
                CMediaTypeInfo type = new CMediaTypeInfo();
                wave.GetMediaTypeInfo(target, session, type, i);
                Console.WriteLine("type {0} '{1}' in {2}, enabled {3}: delivery {4}; finishing {5}; elevation {6}; vacuum {7}", type._mediaTypeId, type._mediaTypeName, type._mediaTypeCategoryKey,
                    type._mediaTypeEnabled, type._mediaTypeUse._mediaDeliverySupported, type._mediaTypeUse._mediaFinishingSupported, type._mediaTypeUse._markerUnitElevationPreferred, type._mediaTypeUse._vacuumIntensityPreferred);
            }
            for (int i = 0; i < wave.GetMediaSizeCount(target, session); i++)
            {
                CMediaSizeInfo size = new CMediaSizeInfo();
                wave.GetMediaSizeInfo(target, session, size, i);
                Console.WriteLine("size {0} '{1}': {2} x {3}", size._mediaSizeKey, size._mediaSizeName, size._mediaSizeWidth, size._mediaSizeHeight);
            }

            // The new type's settings are all plain strings, and its category is given by key.
            CNewMediaType newType = new CNewMediaType();
            newType._mediaTypeName = "Example paper";
            newType._mediaTypeCategoryKey = "cat-paper";
            newType._mediaDeliveryAllowed = "TopDeliveryTray";
            newType._mediaFinishingAllowed = "Cut Fold";
            newType._markerUnitElevationPreferred = "SafeMode";
            newType._vacuumIntensityPreferred = "Medium";
            // The returned key is printed and then passed straight to DeleteMediaType, so the type
            // created here is the one removed on the next line.
            string key = wave.CreateMediaType(target, session, newType);
            Console.WriteLine("created: {0}", key);
            Console.WriteLine("deleted: '{0}'", wave.DeleteMediaType(target, session, key));

            // disconnect ends the session. The status query after it reuses the old handle to show
            // what is reported for a closed session.
            wave.disconnect(target, session);
            Console.WriteLine("state after disconnect: {0}", wave.getStatus(target, session));
        }
    }
}
