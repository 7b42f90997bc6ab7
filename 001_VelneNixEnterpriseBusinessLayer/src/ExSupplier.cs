/*
 * Extension methods on Supplier that run two stored procedures, each named from the supplier's
 * table name plus a fixed suffix and given the supplier id. Each public method uses the active
 * DatabaseAccessContext.CurrentContext when there is one, so the call shares its connection and
 * transaction. Otherwise it opens a context just for the call and disposes it afterwards.
 * CanBeArchived turns the scalar count the procedure returns into a bool, and ArchiveItems turns
 * the reported affected-row count into a bool.
 */
using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using System;
using System.Data.SqlClient;

public static class ExSupplier
{
    #region Public Methods

    public static bool CanBeArchived(this Supplier supplier)
    {
        // With no active context, a temporary one is created and disposed when the using block
        // ends; with one, the procedure runs inside that context's open connection and
        // transaction.
        if (VelneNix.Shared.BusinessLayer.DAL.DatabaseAccessContext.CurrentContext == null)
        {
            using (VelneNix.Shared.BusinessLayer.DAL.DatabaseAccessContext ndc = new VelneNix.Shared.BusinessLayer.DAL.DatabaseAccessContext())
            {
                return CanBeArchived(supplier, supplier.TableAttribute.Name, ndc);
            }
        }
        else
        {
            return CanBeArchived(supplier, supplier.TableAttribute.Name, VelneNix.Shared.BusinessLayer.DAL.DatabaseAccessContext.CurrentContext);
        }
    }

    public static bool ArchiveItems(this Supplier supplier)
    {
        int noOfArchivedItems = 0;

        if (VelneNix.Shared.BusinessLayer.DAL.DatabaseAccessContext.CurrentContext == null)
        {
            using (VelneNix.Shared.BusinessLayer.DAL.DatabaseAccessContext ndc = new VelneNix.Shared.BusinessLayer.DAL.DatabaseAccessContext())
            {
                noOfArchivedItems = ArchiveItems(supplier, supplier.TableAttribute.Name, ndc);
            }
        }
        else
        {
            noOfArchivedItems = ArchiveItems(supplier, supplier.TableAttribute.Name, VelneNix.Shared.BusinessLayer.DAL.DatabaseAccessContext.CurrentContext);
        }

        // True only when ExecuteNonQuery reported at least one affected row; a count of zero or a
        // negative count gives false.
        return noOfArchivedItems > 0;
    }

    #endregion Public Methods

    #region Private Methods

    private static bool CanBeArchived(Supplier supplier, string tableName, VelneNix.Shared.BusinessLayer.DAL.DatabaseAccessContext databaseContext)
    {
        int noOfObjectsThatFoundActiveItems;
        // The procedure name is the table name, an underscore, then the suffix; for example, a
        // table name of "Supplier" gives "Supplier_ExCanBeArchived".
        string commandText = String.Format("{0}_{1}", tableName, "ExCanBeArchived");
        using (SqlCommand loadCommand = new SqlCommand
        {
            Connection = databaseContext.Connection,
            CommandType = System.Data.CommandType.StoredProcedure,
            CommandText = commandText,
            Transaction = (databaseContext.Transaction != null) ? databaseContext.Transaction : null
        })
        {
            loadCommand.Parameters.Add(new SqlParameter("SupplierId", System.Data.SqlDbType.Int) { Value = supplier.Id });
            // For this cast to succeed, the first column of the first row must be a non-null int.
            noOfObjectsThatFoundActiveItems = (int)loadCommand.ExecuteScalar();
        }
        return noOfObjectsThatFoundActiveItems > 0;
    }

    private static int ArchiveItems(Supplier supplier, string tableName, VelneNix.Shared.BusinessLayer.DAL.DatabaseAccessContext databaseContext)
    {
        int noOfArchivedItems;
        string commandText = String.Format("{0}_{1}", tableName, "ExArchiveItems");
        using (SqlCommand loadCommand = new SqlCommand
        {
            Connection = databaseContext.Connection,
            CommandType = System.Data.CommandType.StoredProcedure,
            CommandText = commandText,
            Transaction = (databaseContext.Transaction != null) ? databaseContext.Transaction : null
        })
        {
            loadCommand.Parameters.Add(new SqlParameter("SupplierId", System.Data.SqlDbType.Int) { Value = supplier.Id });
            // The value is the affected-row count as reported by the server for the whole
            // procedure.
            noOfArchivedItems = loadCommand.ExecuteNonQuery();
        }
        return noOfArchivedItems;
    }

    #endregion Private Methods
}
