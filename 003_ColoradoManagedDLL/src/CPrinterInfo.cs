/*
 * Six string fields identifying one printer: model, name, version, info, location, and make and
 * model.
 */
using System;

namespace ColoradoManagedDLL
{
    public class CPrinterInfo
    {
        public String _printerModel;
        public String _printerName;
        public String _printerVersion;
        public String _printerInfo;
        public String _printerLocation;
        public String _printerMakeAndModel;
    }
}
