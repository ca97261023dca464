// Example of a program calling ColoradoManagedDLL: ColoradoExample.exe <target host:port>.
using System;
using ColoradoManagedDLL;

namespace ColoradoExample
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The host:port from the command line is passed as target to every call below.
            string target = args[0];
            IColoradoClass colorado = new CColoradoClass();
            string session = colorado.connect(target);
            Console.WriteLine("session: {0}", session);
            // As in the printer example, the string "fail" from connect means no session, and the
            // program exits.
            if (session == "fail")
                return;

            string state = null, reason = null;
            colorado.getStatus(target, session, ref state, ref reason);
            Console.WriteLine("state: {0}, reason: {1}", state, reason);
            // The int from GetControllerVersion is cast to ControllerVersion for printing. A value
            // of 3 prints R1_2, 0 prints NOT_DETECTED, and a number with no enum member, such as
            // 7, prints as 7.
            Console.WriteLine("DLL version: {0}, controller version: {1}", colorado.GetDLLVersion(), (ControllerVersion)colorado.GetControllerVersion(session));

            string categoryGUID = null;
            for (int i = 0; i < colorado.GetMediaCategoryCount(target, session); i++)
            {
                CMediaCategoryInfo category = new CMediaCategoryInfo();
                colorado.GetMediaCategoryInfo(target, session, category, i);
                // ?? keeps the first category's GUID and ignores later ones. With no categories it
                // stays null, and the element created below then carries a null category GUID.
                categoryGUID = categoryGUID ?? category._mediaCategoryGUID;
                Console.WriteLine("category {0} '{1}': platen {2}, precure {3}, advance correction {4}, winding {5}, backlit {6}", category._mediaCategoryGUID, category._mediaCategoryName,
                    category._mediaCategoryUse.PrinterPlatenTemperature_1_pass, category._mediaCategoryUse.PrecurePower_1_pass, category._mediaCategoryUse.AdvanceCorrection_1_pass,
                    category._mediaCategoryUse.WindingTension, category._mediaCategoryUse.RobustBacklit);
            }
            for (int i = 0; i < colorado.GetMediaTypeCount(target, session); i++)
            {
                CMediaTypeInfo element = new CMediaTypeInfo();
                colorado.GetMediaTypeInfo(target, session, element, i);
                Console.WriteLine("element {0} '{1}' in {2}: platen {3}, precure {4}, vacuum {5}, fixation {6}", element._mediaCatalogGUID, element._mediaCatalogName, element._mediaCatalogCategoryGUID,
                    element._mediaCatalogUse.PrinterPlatenTemperature_1_pass, element._mediaCatalogUse.PrecurePower_1_pass, element._mediaCatalogUse.VacuumPower_1, element._mediaCatalogUse.FixationDuration);
            }

            CNewMediaType newElement = new CNewMediaType();
            newElement._mediaCatalogName = "Example vinyl";
            newElement._mediaCatalogCategoryGUID = categoryGUID;
            // Settings here are typed members of CMediaUse, such as a double temperature and an
            // int advance correction, not strings only.
            newElement._mediaCatalogUse = new CMediaUse();
            newElement._mediaCatalogUse.PrinterPlatenTemperature_1_pass = 44.5;
            newElement._mediaCatalogUse.AdvanceCorrection_1_pass = 1;
            newElement._mediaCatalogUse.AutomaticAdvanceCorrection = "Off";
            newElement._mediaCatalogUse.WindingTension = "Low";
            newElement._mediaCatalogUse.CarriageElevation = "Normal";
            // CreateMediaType returns the new element's GUID, which the update and delete below
            // use to name the same element.
            string guid = colorado.CreateMediaType(target, session, newElement);
            Console.WriteLine("created: {0}", guid);

            CMediaTypeInfo updated = new CMediaTypeInfo();
            // The update names its target by the GUID just returned, and the name and settings on
            // this object are the new values to send.
            updated._mediaCatalogGUID = guid;
            updated._mediaCatalogName = "Example vinyl, hotter";
            updated._mediaCatalogCategoryGUID = categoryGUID;
            updated._mediaCatalogUse = newElement._mediaCatalogUse;
            updated._mediaCatalogUse.PrinterPlatenTemperature_1_pass = 48;
            Console.WriteLine("updated: {0}", colorado.UpdateMediaType(target, session, updated));
            // Deleting by the same GUID removes the element created above.
            Console.WriteLine("deleted: '{0}'", colorado.DeleteMediaType(target, session, guid));

            // disconnect ends the session. The status call after it reuses the closed handle.
            colorado.disconnect(target, session);
            Console.WriteLine("state after disconnect: {0}", colorado.getStatus(target, session));
        }
    }
}
