/*
 * Like CMediaTypeInfo with an added result string, but _mediaCatalogUse stays null until assigned.
 */
namespace ColoradoManagedDLL
{
    public class CNewMediaType
    {
        public string _mediaCatalogName;
        public string _mediaCatalogCategoryGUID;
        public CMediaUse _mediaCatalogUse;
        public string _mediaCatalogGUID;
        public string _operationResults;
    }
}
