/*
 * Paged, ordered queries: the ordering column and direction, page number, rows per page and a
 * read-only row count.
 */
using VelneNix.Shared.BusinessLayer.DAL.Base;

namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface IDbCount
    {
        string OrderBy { get; set; }
        DbObject.OrderByDirection OrderDirection { get; set; }
        int PageNumber { get; set; }
        int RowsPerPage { get; set; }
        int RowCount { get; }
    }
}
