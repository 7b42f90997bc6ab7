/*
 * Adds an extension method that writes a user's password fields to the database through a stored
 * procedure. ExChangePassword picks the database context, joining the current one or creating and
 * disposing its own. ChangePassword then builds and runs the command on that context's connection
 * and transaction.
 */
#region Using Directives

using System.Data;
using System.Data.SqlClient;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Objects;

#endregion

namespace VelneNix.Shared.BusinessLayer.Extensions
{
  public static class ExShUser
  {
    #region Extension Methods

    /// <summary>
    /// Changes the user password for the specific user
    /// </summary>
    public static bool ExChangePassword(this ShUser user)
    {
      var rowsAffected = 0;

      // With no current context a new one exists for this call alone and is disposed afterwards;
      // otherwise the update joins the current context's transaction and commits or rolls back
      // with that work.
      if (DatabaseAccessContext.CurrentContext == null)
      {
        using (var databaseContext = new DatabaseAccessContext())
        {
          rowsAffected = ChangePassword(user, user.TableAttribute.Name, databaseContext);
        }
      }
      else
      {
        rowsAffected = ChangePassword(user, user.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
      }

      // True when at least one row changed; ExecuteNonQuery returns -1 when the procedure
      // suppresses row counts, which also gives false.
      return rowsAffected > 0;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Changes the user password by calling the "*_ExChangePassword" stored procedure
    /// </summary>
    /// <param name="tableName">The name of the user table</param>
    private static int ChangePassword(ShUser user, string tableName, DatabaseAccessContext databaseContext)
    {
      var rowsAffeted = 0;
      // The procedure name comes from the user table, so a table named Users gives
      // Users_ExChangePassword.
      var commandText = $"{tableName}_ExChangePassword";

      using (var command = new SqlCommand
      {
        Connection = databaseContext.Connection,
        CommandType = CommandType.StoredProcedure,
        CommandText = commandText,
        Transaction = databaseContext.Transaction
      })
      {
        // Six input parameters are sent by name and must match the procedure's parameter names;
        // their values are read from the user object as it stands, so the caller sets the new
        // password and related fields first.
        command.Parameters.Add(new SqlParameter
        {
          Value = user.Id,
          ParameterName = "UserId",
          DbType = DbType.Int32,
          Direction = ParameterDirection.Input
        });
        command.Parameters.Add(new SqlParameter
        {
          Value = user.Password,
          ParameterName = "Password",
          DbType = DbType.String,
          Direction = ParameterDirection.Input
        });

        command.Parameters.Add(new SqlParameter
        {
          Value = user.PasswordDate,
          ParameterName = "PasswordDate",
          DbType = DbType.DateTime,
          Direction = ParameterDirection.Input
        });

        command.Parameters.Add(new SqlParameter
        {
          Value = user.PasswordResetGuid,
          ParameterName = "PasswordResetGuid",
          DbType = DbType.String,
          Direction = ParameterDirection.Input
        });

        command.Parameters.Add(new SqlParameter
        {
          Value = user.ModifiedOn,
          ParameterName = "ModifiedOn",
          DbType = DbType.DateTime,
          Direction = ParameterDirection.Input
        });

        command.Parameters.Add(new SqlParameter
        {
          Value = user.ModifiedById,
          ParameterName = "ModifiedById",
          DbType = DbType.Int32,
          Direction = ParameterDirection.Input
        });

        rowsAffeted = command.ExecuteNonQuery();
      }

      return rowsAffeted;
    }

    #endregion
  }
}
