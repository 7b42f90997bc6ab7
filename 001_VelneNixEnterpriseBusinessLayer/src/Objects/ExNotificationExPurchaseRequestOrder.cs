/*
 * Archives or marks as read notifications for the signed-in user by running per-table stored
 * procedures. Each public extension reuses the ambient database context or opens one for the call,
 * then delegates to a private worker. Each worker always sends User.CurrentUser.Id and sends the
 * notification id, or NULL when the id is 0. Exceptions are not caught here, and each Boolean
 * result reports only whether any rows were affected.
 */
using System;
using VelneNix.Shared.BusinessLayer.DAL;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System.Data.SqlClient;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public static class ExNotificationExPurchaseRequestOrder
    {
        /// <summary>
        /// Returns true when the archive procedure reports at least one affected row.
        /// </summary>
        public static bool ArchiveNotifications(this Notification notification)
        {
            int totalAffected = 0;
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    totalAffected = ArchiveNotifications(notification, notification.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                totalAffected = ArchiveNotifications(notification, notification.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }
            return totalAffected > 0;
        }

        /// <summary>
        /// Returns true when the mark-as-read procedure reports at least one affected row.
        /// </summary>
        public static bool SetAsReadNotifications(this Notification notification)
        {
            int totalAffected = 0;
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext databaseContext = new DatabaseAccessContext())
                {
                    totalAffected = SetAsReadNotifications(notification, notification.TableAttribute.Name, databaseContext);
                }
            }
            else
            {
                totalAffected = SetAsReadNotifications(notification, notification.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }
            return totalAffected > 0;
        }

        #region Private methods

        private static int ArchiveNotifications(Notification notification, string tableName, DatabaseAccessContext databaseContext)
        {
            int totalAffected;
            // Resolves to the table name plus _ExSetAsArchived.
            string storedProcedureName = string.Format("{0}_ExSetAsArchived", tableName);
            using (SqlCommand command = new SqlCommand
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName
            })
            {
                command.Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null;
                SqlParameter userIdParameter = new SqlParameter("UserId", SqlDbType.Int);
                // The user id comes from the current user rather than from the notification, so
                // User.CurrentUser must be set before this runs.
                userIdParameter.Value = User.CurrentUser.Id;
                command.Parameters.Add(userIdParameter);
                SqlParameter notificationIdParameter = new SqlParameter("NotificationId", SqlDbType.Int);
                // An id of 0 is sent as SQL NULL instead of 0. Any other id, negative values
                // included, is passed as is.
                if (notification.Id != 0)
                {
                    notificationIdParameter.Value = notification.Id;
                }
                else
                {
                    notificationIdParameter.Value = DBNull.Value;
                }
                command.Parameters.Add(notificationIdParameter);
                totalAffected = command.ExecuteNonQuery();
            }
            return totalAffected;
        }

        private static int SetAsReadNotifications(Notification notification, string tableName, DatabaseAccessContext databaseContext)
        {
            int totalAffected;
            // Resolves to the table name plus _ExSetAsRead. Apart from the procedure name, this
            // worker binds the same parameters as the archive worker.
            string storedProcedureName = string.Format("{0}_ExSetAsRead", tableName);
            using (SqlCommand command = new SqlCommand
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedureName
            })
            {
                command.Transaction = databaseContext.Transaction != null ? databaseContext.Transaction : null;
                SqlParameter userIdParameter = new SqlParameter("UserId", SqlDbType.Int);
                userIdParameter.Value = User.CurrentUser.Id;
                command.Parameters.Add(userIdParameter);
                SqlParameter notificationIdParameter = new SqlParameter("NotificationId", SqlDbType.Int);
                // Same rule as for archiving: Id 0 becomes DBNull.Value, so the procedure gets
                // NULL for the notification.
                if (notification.Id != 0)
                {
                    notificationIdParameter.Value = notification.Id;
                }
                else
                {
                    notificationIdParameter.Value = DBNull.Value;
                }
                command.Parameters.Add(notificationIdParameter);
                // The row count is returned unchanged. Zero rows, or -1 when no count is reported,
                // makes the wrapper return false.
                totalAffected = command.ExecuteNonQuery();
            }
            return totalAffected;
        }

        #endregion
    }
}
