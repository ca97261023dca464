/*
 * Groups a marker feeder's state, supply name and supply level, with the supply colour split into
 * separate R, G and B ints.
 */
using System;

namespace ColoradoManagedDLL
{
    public class CMarkerUnitInfo
    {
        public String _markerFeederState;
        public String _markerFeederSupplyName;
        public int _markerSupplyLevel;
        public int _markerFeederSupplyColorR;
        public int _markerFeederSupplyColorG;
        public int _markerFeederSupplyColorB;
    }
}
