/*
 * A cacheable, table-mapped entity collection that loads, pages forward or back with an optional
 * clear, and exports to a DataTable.
 */
using VelneNix.Shared.BusinessLayer.Cache.Interfaces;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;

namespace VelneNix.Shared.BusinessLayer.Entities.Interfaces
{
    public interface IPersistentEntityCollection : ICacheable
    {
        TableAttribute TableAttribute { get; set; }
        bool Load();
        bool NextPage(bool clear);
        bool PreviousPage(bool clear);
        DataTable ConvertToDataTable();
        bool LoadLinkedData();
    }
}
