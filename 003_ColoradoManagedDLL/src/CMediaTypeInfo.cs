/*
 * Describes a media catalog entry by name, GUID, category GUID and an int enabled value; the
 * constructor pre-creates its CMediaUse.
 */
using System;

namespace ColoradoManagedDLL
{
    public class CMediaTypeInfo
    {
        public String _mediaCatalogName;
        public String _mediaCatalogCategoryGUID;
        public CMediaUse _mediaCatalogUse;
        public String _mediaCatalogGUID;
        public int _mediaCatalogEnabled;

        public CMediaTypeInfo()
        {
            _mediaCatalogUse = new CMediaUse();
        }
    }
}
