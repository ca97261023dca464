/*
 * Four string fields describing one media feeder: its state, type, supply name and supply key.
 */
using System;

namespace ColoradoManagedDLL
{
    public class CMediaInfo
    {
        public String _mediaFeederState;
        public String _mediaFeederType;
        public String _mediaSupplyName;
        public String _mediaSupplyKey;
    }
}
