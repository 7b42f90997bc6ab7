using VelneNix.Shared.BusinessLayer.DAL.Base;

namespace VelneNix.Shared.ServiceLayer.Descriptors
{
    /// <summary>
    /// Carries ordering and paging into a collection load (SetLoadParameters) and the row count and
    /// reached page back out. The defaults are the collections' own: page 1, no paging (-1),
    /// ascending.
    /// </summary>
    public class SlObjectCollectionDescriptor
    {
        public int RowCount { get; set; }

        public int PageNumber { get; set; } = 1;

        public int RowsPerPage { get; set; } = -1;

        public string OrderBy { get; set; }

        public DbObject.OrderByDirection OrderDirection { get; set; } = DbObject.OrderByDirection.Ascending;
    }
}
