/*
 * Names a media category by name and GUID; the constructor creates its CMediaUse so callers can
 * set those fields without allocating one first.
 */
using System;

namespace ColoradoManagedDLL
{
    public class CMediaCategoryInfo
    {
        public String _mediaCategoryName;
        public String _mediaCategoryGUID;
        public CMediaUse _mediaCategoryUse;

        public CMediaCategoryInfo()
        {
            _mediaCategoryUse = new CMediaUse();
        }
    }

}
