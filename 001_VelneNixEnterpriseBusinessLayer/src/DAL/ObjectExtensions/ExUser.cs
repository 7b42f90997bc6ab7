/*
 * Extension methods on User that each run one stored procedure, whose name is the user's table
 * attribute name followed by a fixed suffix. Each public method reuses
 * DatabaseAccessContext.CurrentContext when one exists, so the command shares its connection and
 * transaction. When there is none, it opens a new context for that call alone and disposes it
 * afterwards. The private overloads build the SqlCommand, add input or output parameters, and call
 * ExecuteNonQuery. Most of them return a fixed 1, so the public bool means only that no exception
 * was thrown. ArchiveUsersThatContainString, UpdateAdvancedSecuritySettings and GetUsersCount pass
 * a real row count back instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.DAL;

namespace VelneNix.Enterprise.BusinessLayer.DAL.ObjectExtensions
{
    public static class ExUser
    {
        /// <summary>
        /// Returns true whenever the procedure runs without throwing, because the helper always
        /// reports 1. Database errors reach the caller as exceptions, not as false.
        /// </summary>
        public static bool CopyPermissionsFromGroup(this User user, int groupId)
        {
            var responseCode = 0;

            // An ambient context is reused so this call joins any transaction the caller already
            // opened. Otherwise the using block gives the call its own context, which is disposed
            // when the call finishes.
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (var dc = new DatabaseAccessContext())
                {
                    responseCode = CopyPermissionsFromGroup(user, user.TableAttribute.Name, groupId, dc);
                }
            }
            else
            {
                responseCode = CopyPermissionsFromGroup(user, user.TableAttribute.Name, groupId, DatabaseAccessContext.CurrentContext);
            }

            return (responseCode > 0);
        }

        private static int CopyPermissionsFromGroup(User user, string tableName, int groupId, DatabaseAccessContext databaseContext)
        {
            int rowsAffected;

            // The procedure name follows the table name. For a table attribute named X this runs
            // X_ExCopyPermissionsFromGroup, so renaming the table means renaming every procedure
            // used in this class.
            var spName = string.Format("{0}_ExCopyPermissionsFromGroup", tableName);

            using (var cmd = new SqlCommand
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = spName,
                Transaction = databaseContext.Transaction
            })
            {
                cmd.Parameters.Add(
                    new SqlParameter
                    {
                        Value = user.Id,
                        ParameterName = "UserId",
                        DbType = DbType.Int32,
                        Direction = ParameterDirection.Input
                    });

                cmd.Parameters.Add(
                    new SqlParameter
                    {
                        Value = groupId,
                        ParameterName = "GroupId",
                        DbType = DbType.Int32,
                        Direction = ParameterDirection.Input
                    });

                // The acting user comes from the static User.CurrentUser rather than from the user
                // being changed. The procedure therefore receives two different ids, the target in
                // UserId and the actor in ActionUserId.
                cmd.Parameters.Add(
                    new SqlParameter
                    {
                        Value = User.CurrentUser.Id,
                        ParameterName = "ActionUserId",
                        DbType = DbType.Int32,
                        Direction = ParameterDirection.Input
                    });

                rowsAffected = cmd.ExecuteNonQuery();
            }

            // rowsAffected is kept but not used, so a procedure that changes zero rows still makes
            // the public method return true.
            return 1; // We dont need to check updated rows so the we return 1 as confirmation that the SP was executed
        }

        /// <summary>
        /// Sends only the user's Id. As in the other wrappers, true means the procedure ran without
        /// an exception.
        /// </summary>
        public static bool AddAccountOwnerMissingPermissions(this User user)
        {
            int responseCode = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext dc = new DatabaseAccessContext())
                {
                    responseCode = AddAccountOwnerMissingPermissions(user, user.TableAttribute.Name, dc);
                }
            }
            else
            {
                responseCode =
                    AddAccountOwnerMissingPermissions(user, user.TableAttribute.Name,
                                                      DatabaseAccessContext.CurrentContext);
            }

            return (responseCode > 0);
        }

        /// <summary>
        /// Always returns 1 once ExecuteNonQuery completes. An exception from the command is not
        /// caught here and propagates through the public method.
        /// </summary>
        private static int AddAccountOwnerMissingPermissions(User user, string tableName,
                                                             DatabaseAccessContext databaseContext)
        {
            int rowsAffected;

            string spName = String.Format("{0}_ExAddAccountOwnerMissingPermissions", tableName);

            using (SqlCommand cmd = new SqlCommand
                                        {
                                            Connection = databaseContext.Connection,
                                            CommandType = CommandType.StoredProcedure,
                                            CommandText = spName,
                                            Transaction = databaseContext.Transaction
                                        })
            {
                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            Value = user.Id,
                            ParameterName = "UserId",
                            DbType = DbType.Int32,
                            Direction = ParameterDirection.Input
                        });

                rowsAffected = cmd.ExecuteNonQuery();
            }

            return 1; // We dont need to check updated rows so the we return 1 as confirmation that the SP was executed
        }


        /// <summary>
        /// Writes the user's login-tracking fields (lock state, failed-login data, one-time token,
        /// proxy and login dates) through a dedicated procedure. isLogin is passed through
        /// unchanged for the procedure to act on.
        /// </summary>
        public static bool UpdateWithoutAuditTrail(this User user, bool isLogin)
        {

            int responseCode = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext dc = new DatabaseAccessContext())
                {
                    responseCode = UpdateWithoutAuditTrail(user, user.TableAttribute.Name, dc, isLogin);
                }
            }
            else
            {
                responseCode =
                    UpdateWithoutAuditTrail(user, user.TableAttribute.Name,
                                            DatabaseAccessContext.CurrentContext, isLogin);
            }

            return (responseCode > 0);
        }

        private static int UpdateWithoutAuditTrail(User user, string tableName, DatabaseAccessContext databaseContext, bool isLogin)
        {
            int rowsAffected;     
           
            var spName = $"{tableName}_ExUpdateWithoutAuditTrail";

            using (SqlCommand cmd = new SqlCommand
                                        {
                                            Connection = databaseContext.Connection,
                                            CommandType = CommandType.StoredProcedure,
                                            CommandText = spName,
                                            Transaction = databaseContext.Transaction
                                        })
            {
                // Reused below as a boxed holder for values that may be null. The ?? then swaps in
                // DBNull.Value, because ADO.NET does not send a parameter whose Value is null as
                // SQL NULL.
                object nullableValue = DBNull.Value;

              

                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            Value = isLogin,
                            ParameterName = "IsLogin",
                            DbType=DbType.Boolean,
                            Direction = ParameterDirection.Input
                        });

                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            Value = user.Id,
                            ParameterName = "UserId",
                            DbType=DbType.Int32,
                            Direction = ParameterDirection.Input
                        });

                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            Value = user.IsLocked,
                            ParameterName = "IsLocked",
                            DbType = DbType.Boolean,
                            Direction = ParameterDirection.Input
                        });

                

                  // If LastLoginFailed is null, the object assigned here is null, and the
                  // parameter below receives DBNull.Value instead.
                  nullableValue = user.LastLoginFailed;
                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            Value = nullableValue ?? DBNull.Value,
                            ParameterName = "LastLoginFailed",
                            DbType = DbType.DateTime,
                            Direction = ParameterDirection.Input
                        });

                cmd.Parameters.Add(
                    new SqlParameter
                    {
                        Value = user.CountLoginFailed,
                        ParameterName = "CountLoginFailed",
                        DbType = DbType.Int32,
                        Direction = ParameterDirection.Input
                    });

                // The same holder turns a null one-time token into SQL NULL, while an empty string
                // is sent as an empty string.
                nullableValue = user.OneTimeOnlyToken;
                cmd.Parameters.Add(
                    new SqlParameter
                    {
                        Value = nullableValue ?? DBNull.Value,
                        ParameterName = "OneTimeOnlyToken",
                        DbType = DbType.String,
                        Direction = ParameterDirection.Input
                    });

                cmd.Parameters.Add(
                    new SqlParameter
                    {
                        Value = user.LastLoginProxy,
                        ParameterName = "LastLoginProxy",
                        DbType = DbType.Int32,
                        Direction = ParameterDirection.Input
                    });

                // FirstLoginDate is sent as SQL NULL when it has no value, so the stored value can
                // be cleared as well as set.
                if (user.FirstLoginDate != null)
                {
                    cmd.Parameters.Add(
                    new SqlParameter
                    {
                        Value = user.FirstLoginDate.Value,
                        ParameterName = "FirstLoginDate",
                        DbType = DbType.DateTime,
                        Direction = ParameterDirection.Input
                    });
                }
                else
                {
                    cmd.Parameters.Add(
                  new SqlParameter
                  {
                      Value = DBNull.Value,
                      ParameterName = "FirstLoginDate",
                      DbType = DbType.DateTime,
                      Direction = ParameterDirection.Input
                  });
                }

                // A missing LastLoginDate is replaced by the local time at the moment of the call.
                // For example, a user whose LastLoginDate is null gets DateTime.Now written, so
                // this parameter is never SQL NULL.
                cmd.Parameters.Add(
                    new SqlParameter
                    {
                        Value = user.LastLoginDate.GetValueOrDefault(DateTime.Now),
                        ParameterName = "LastLoginDate",
                        DbType = DbType.DateTime,
                        Direction = ParameterDirection.Input
                    });

                rowsAffected = cmd.ExecuteNonQuery();
            }

            // A fixed 1 again: the public method reports true even if the procedure updated no row
            // for this UserId.
            return 1; // We dont need to check updated rows so the we return 1 as confirmation that the SP was executed
        }

        /// <summary>
        /// The user argument only supplies the table name. The result is the affected-row count, or
        /// 0 when the command failed; errorMessages is empty on success and holds the exception
        /// message on failure.
        /// </summary>
        public static int ArchiveUsersThatContainString(this User user, string searchString, out string errorMessages)
        {
            int rowsAffected = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext dc = new DatabaseAccessContext())
                {
                    // Only a failure of ExecuteNonQuery is caught inside the helper. An exception
                    // from creating the context here still reaches the caller, and errorMessages
                    // is then not assigned.
                    rowsAffected = ArchiveUsersThatContainString(user, dc, searchString, user.TableAttribute.Name, out errorMessages);
                }
            }
            else
            {
                rowsAffected = ArchiveUsersThatContainString(user, DatabaseAccessContext.CurrentContext, searchString,
                                                             user.TableAttribute.Name, out errorMessages);
            }

            return rowsAffected;
        }

        private static int ArchiveUsersThatContainString(User user, DatabaseAccessContext context,
            string searchString,
            string tableName, out string errorMessages)
        {
            var itemsAffected = 0;
            // Set before any work so the out parameter is always assigned, and so a successful run
            // leaves an empty string for callers to test.
            errorMessages = string.Empty;

            var spName = tableName + "_ExArchiveUsersThatContainString";
            using (var cmd = new SqlCommand
            {
                Connection = context.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = spName,
                Transaction = context.Transaction
            })
            {
                // A null search string becomes SQL NULL, while an empty string is sent as is. The
                // procedure is what gives the two cases any different meaning.
                cmd.Parameters.Add(new SqlParameter
                {
                    Value = (searchString == null) ? (object)DBNull.Value : searchString,
                    ParameterName = "SearchString",
                    DbType = DbType.String,
                    Direction = ParameterDirection.Input
                });

                // The exception is logged and swallowed, and itemsAffected stays 0. Inside a
                // shared context the caller's transaction carries on, so the caller must check
                // errorMessages to learn the archive failed.
                try
                {
                    itemsAffected = cmd.ExecuteNonQuery();
                }
                catch (Exception exception)
                {
                    errorMessages = exception.Message;

                    VelneNix.Shared.BusinessLayer.StaticProxy.Logger.Log(exception);
                }
            }

            return itemsAffected;
        }



        /// <summary>
        /// Profile fields come from two places. Names, phone, location, supervisor, time zone,
        /// language, channel URLs and ship-to come from the arguments. Out-of-office data, proxy
        /// and approve-permission inheritance are read from the user object, so those must be set
        /// on the user before the call.
        /// </summary>
        public static bool UpdateUserProfile(this User user, string firstName, string middleName, string lastName, string officePhone, string location, int? supervisorId, string timezoneId, int? language, string inMSTeamsUrl, string inSlackUrl, string shipTo)
        {

            int responseCode = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext dc = new DatabaseAccessContext())
                {
                    responseCode = UpdateUserProfile(user, user.TableAttribute.Name, firstName, middleName, lastName, officePhone, location, supervisorId, timezoneId, language, dc, inMSTeamsUrl, inSlackUrl, shipTo);
                }
            }
            else
            {
                responseCode =
                    UpdateUserProfile(user, user.TableAttribute.Name, firstName, middleName, lastName, officePhone, location, supervisorId, timezoneId, language, DatabaseAccessContext.CurrentContext, inMSTeamsUrl, inSlackUrl, shipTo);
            }

            return (responseCode > 0);
        }

        private static int UpdateUserProfile(User user, string tableName, string firstName, string middleName, string lastName, string officePhone, string location, int? supervisorId, string timezoneId, int? language, DatabaseAccessContext databaseContext, string inMSTeamsUrl, string inSlackUrl, string shipTo)
        {
            int rowsAffected;

            var spName = string.Format("{0}_ExUpdateProfile", tableName);

            using (var cmd = new SqlCommand
                                        {
                                            Connection = databaseContext.Connection,
                                            CommandType = CommandType.StoredProcedure,
                                            CommandText = spName,
                                            Transaction = databaseContext.Transaction
                                        })
            {
                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            Value = user.Id,
                            ParameterName = "UserId",
                            DbType = DbType.Int32,
                            Direction = ParameterDirection.Input
                        });

                // Plain string arguments are passed through without a DBNull conversion, unlike
                // the Teams and Slack URLs further down.
                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            Value = firstName,
                            ParameterName = "FirstName",
                            DbType = DbType.String,
                            Direction = ParameterDirection.Input
                        });

                cmd.Parameters.Add(
                    new SqlParameter
                    {
                        Value = middleName,
                        ParameterName = "MiddleName",
                        DbType = DbType.String,
                        Direction = ParameterDirection.Input
                    });

                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            Value = lastName,
                            ParameterName = "LastName",
                            DbType = DbType.String,
                            Direction = ParameterDirection.Input
                        });

                cmd.Parameters.Add(
                    new SqlParameter
                    {
                        Value = officePhone,
                        ParameterName = "OfficePhone",
                        DbType = DbType.String,
                        Direction = ParameterDirection.Input
                    });

                cmd.Parameters.Add(
                    new SqlParameter
                    {
                        Value = location,
                        ParameterName = "Location",
                        DbType = DbType.String,
                        Direction = ParameterDirection.Input
                    });

                cmd.Parameters.Add(
                    new SqlParameter
                    {
                        Value = shipTo,
                        ParameterName = "ShipTo",
                        DbType = DbType.String,
                        Direction = ParameterDirection.Input
                    });

                // A null supervisor id is sent as SQL NULL, so the supervisor link can be removed
                // as well as set. Language below follows the same rule.
                if (supervisorId != null)
                {
                    cmd.Parameters.Add(
                        new SqlParameter
                            {
                                Value = supervisorId.Value,
                                ParameterName = "SupervisorId",
                                DbType = DbType.Int32,
                                Direction = ParameterDirection.Input
                            });
                }
                else
                {
                    cmd.Parameters.Add(
                        new SqlParameter
                            {
                                Value = DBNull.Value,
                                ParameterName = "SupervisorId",
                                DbType = DbType.Int32,
                                Direction = ParameterDirection.Input
                            });
                }

                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            Value = timezoneId,
                            ParameterName = "TimeZoneId",
                            DbType = DbType.String,
                            Direction = ParameterDirection.Input
                        });

                if (language != null)
                {
                    cmd.Parameters.Add(
                        new SqlParameter
                            {
                                Value = language.Value,
                                ParameterName = "Language",
                                DbType = DbType.Int32,
                                Direction = ParameterDirection.Input
                            });
                }
                else
                {
                    cmd.Parameters.Add(
                        new SqlParameter
                            {
                                Value = DBNull.Value,
                                ParameterName = "Language",
                                DbType = DbType.Int32,
                                Direction = ParameterDirection.Input
                            });
                }

                // Local time is used here, while UpdateAdvancedSecuritySettings stamps modifiedOn
                // with UTC. The two procedures therefore store times on different clocks.
                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            Value = DateTime.Now,
                            ParameterName = "ModifiedOn",
                            DbType = DbType.DateTime,
                            Direction = ParameterDirection.Input
                        });

                // ModifiedBy is the profile owner's own Id, not User.CurrentUser as in
                // CopyPermissionsFromGroup, so the record shows the user as editing their own
                // profile.
                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            Value = user.Id,
                            ParameterName = "ModifiedBy",
                            DbType = DbType.Int32,
                            Direction = ParameterDirection.Input
                        });


                // OutOfTheOffice and InheritApprovePermissions are declared as DbType.Byte, so
                // whatever value the user holds is converted to a byte when the command runs.
                cmd.Parameters.Add(
                 new SqlParameter
                 {
                     Value = user.OutOfTheOffice,
                     ParameterName = "OutOfTheOffice",
                     DbType = DbType.Byte,
                     Direction = ParameterDirection.Input
                 });

                cmd.Parameters.Add(
                new SqlParameter
                {
                    Value = user.OutOfTheOfficeFrom,
                    ParameterName = "OutOfTheOfficeFrom",
                    DbType = DbType.DateTime,
                    Direction = ParameterDirection.Input
                });

                cmd.Parameters.Add(
               new SqlParameter
               {
                   Value = user.OutOfTheOfficeTo,
                   ParameterName = "OutOfTheOfficeTo",
                   DbType = DbType.DateTime,
                   Direction = ParameterDirection.Input
               });


                cmd.Parameters.Add(
              new SqlParameter
              {
                  Value = user.ProxyId,
                  ParameterName = "ProxyId",
                  DbType = DbType.Int32,
                  Direction = ParameterDirection.Input
              });

                cmd.Parameters.Add(
                new SqlParameter
                {
                    Value = user.InheritApprovePermissions,
                    ParameterName = "InheritApprovePermissions",
                    DbType = DbType.Byte,
                    Direction = ParameterDirection.Input
                });

                // A null Teams URL is sent as SQL NULL, while an empty string is stored as an
                // empty string. The Slack URL below is handled the same way.
                if (inMSTeamsUrl != null)
                {
                    cmd.Parameters.Add(
                    new SqlParameter
                    {
                        Value = inMSTeamsUrl,
                        ParameterName = "MSTeamsChannelUrl",
                        DbType = DbType.String,
                        Direction = ParameterDirection.Input
                    });
                }
                else
                {
                    cmd.Parameters.Add(
                        new SqlParameter
                        {
                            Value = DBNull.Value,
                            ParameterName = "MSTeamsChannelUrl",
                            DbType = DbType.String,
                            Direction = ParameterDirection.Input
                        });
                }

                if (inSlackUrl != null)
                {
                    cmd.Parameters.Add(
                    new SqlParameter
                    {
                        Value = inSlackUrl,
                        ParameterName = "SlackChannelUrl",
                        DbType = DbType.String,
                        Direction = ParameterDirection.Input
                    });
                }
                else
                {
                    cmd.Parameters.Add(
                        new SqlParameter
                        {
                            Value = DBNull.Value,
                            ParameterName = "SlackChannelUrl",
                            DbType = DbType.String,
                            Direction = ParameterDirection.Input
                        });
                }
                

                rowsAffected = cmd.ExecuteNonQuery();
            }

            return 1; // We dont need to check updated rows so the we return 1 as confirmation that the SP was executed
        }

        /// <summary>
        /// Unlike most wrappers here, the result depends on the real row count, so it is false
        /// whenever ExecuteNonQuery reports zero or a negative count, even if the procedure ran
        /// without error.
        /// </summary>
        public static bool UpdateAdvancedSecuritySettings(this User user)
        {
            int responseCode = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext dc = new DatabaseAccessContext())
                {
                    responseCode = UpdateAdvancedSecuritySettings(user, user.TableAttribute.Name, dc);
                }
            }
            else
            {
                responseCode =
                    UpdateAdvancedSecuritySettings(user, user.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            return (responseCode > 0);
        }

        private static int UpdateAdvancedSecuritySettings(User user, string tableName, DatabaseAccessContext databaseContext)
        {
            int rowsAffected;

            var spName = string.Format("{0}_ExUpdateAdvancedSecuritySettings", tableName);

            using (var cmd = new SqlCommand
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = spName,
                Transaction = databaseContext.Transaction
            })
            {
                // This procedure takes the user's key as Id, not UserId, and the audit parameters
                // as modifiedBy and modifiedOn. Each name must match the procedure's declaration.
                cmd.Parameters.Add(
                    new SqlParameter
                    {
                        Value = user.Id,
                        ParameterName = "Id",
                        DbType = DbType.Int32,
                        Direction = ParameterDirection.Input
                    });

                cmd.Parameters.Add(
                 new SqlParameter
                 {
                     Value = user.UseMFA,
                     ParameterName = "UseMFA",
                     DbType = DbType.Boolean,
                     Direction = ParameterDirection.Input
                 });

                // IsNullable is set on the MFA secret and the restore codes, but the values are
                // passed as read from the user without a DBNull conversion.
                cmd.Parameters.Add(
                 new SqlParameter
                 {
                     Value = user.MFASecret,
                     ParameterName = "MFASecret",
                     DbType = DbType.String,
                     Direction = ParameterDirection.Input,
                     IsNullable = true
                 });

                cmd.Parameters.Add(
                 new SqlParameter
                 {
                     Value = user.MFAChannel,
                     ParameterName = "MFAChannel",
                     DbType = DbType.Int32,
                     Direction = ParameterDirection.Input
                 });

                    cmd.Parameters.Add(
                 new SqlParameter
                 {
                     Value = user.MFARestoreCodes,
                     ParameterName = "MFARestoreCodes",
                     DbType = DbType.String,
                     Direction = ParameterDirection.Input,
                     IsNullable = true
                 });

                cmd.Parameters.Add(
                new SqlParameter
                {
                    Value = user.Id,
                    ParameterName = "modifiedBy",
                    DbType = DbType.Int32,
                    Direction = ParameterDirection.Input
                });

                // Stamped with UTC time, not the local time used by UpdateUserProfile.
                cmd.Parameters.Add(
               new SqlParameter
               {
                   Value = DateTime.UtcNow,
                   ParameterName = "modifiedOn",
                   DbType = DbType.DateTime,
                   Direction = ParameterDirection.Input
               });

                rowsAffected = cmd.ExecuteNonQuery();
            }
            // Returns the count from ExecuteNonQuery rather than a fixed 1, which is what makes
            // the public result depend on rows actually changed.
            return rowsAffected;
        }

        /// <summary>
        /// The user argument only supplies the table name. Both counts are returned through ref.
        /// maxUsersCount keeps its incoming value when the procedure returns NULL, so the caller's
        /// starting value acts as the default: pass 0 and get a NULL back, and it stays 0.
        /// </summary>
        public static bool GetUsersCount(this User user, ref int activeUsersCount, ref int maxUsersCount)
        {
            int responseCode = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext dc = new DatabaseAccessContext())
                {
                    responseCode = GetUsersCount(user, user.TableAttribute.Name, dc, ref activeUsersCount, ref maxUsersCount);
                }
            }
            else
            {
                responseCode =
                    GetUsersCount(user, user.TableAttribute.Name, DatabaseAccessContext.CurrentContext, ref activeUsersCount, ref maxUsersCount);
            }

            return (responseCode > 0);
        }

        private static int GetUsersCount(User user, string tableName, DatabaseAccessContext databaseContext, ref int activeUsersCount, ref int maxUsersCount)
        {
            int rowsAffected = 0;

            string spName = string.Format("{0}_GetUsersCount", tableName);

            using (SqlCommand cmd = new SqlCommand
                                             {
                                                 Connection = databaseContext.Connection,
                                                 CommandType = CommandType.StoredProcedure,
                                                 CommandText = spName,
                                                 Transaction = databaseContext.Transaction
                                             })
            {
                // Output parameters carry no Value. The procedure fills them in, and they are read
                // only after ExecuteNonQuery returns.
                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            ParameterName = "ActiveUsers",
                            DbType = DbType.Int32,
                            Direction = ParameterDirection.Output
                        });

                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            ParameterName = "MaxUsers",
                            DbType = DbType.Int32,
                            Direction = ParameterDirection.Output
                        });

                rowsAffected = cmd.ExecuteNonQuery();

                // ActiveUsers is converted without a DBNull check, while MaxUsers below is copied
                // only when the procedure returns a non-NULL value.
                activeUsersCount = Convert.ToInt32(cmd.Parameters["ActiveUsers"].Value);

                if (cmd.Parameters["MaxUsers"].Value != DBNull.Value)
                {
                    maxUsersCount = Convert.ToInt32(cmd.Parameters["MaxUsers"].Value);
                }
            }

            // The bool in the public method comes from this row count, not from the output values.
            // A procedure that only sets its outputs can therefore return false while the counts
            // are filled in.
            return rowsAffected;
        }

        /// <summary>
        /// Every value sent is read from the user object. The caller must set Password,
        /// PasswordDate, PasswordResetGuid, ModifiedOn and ModifiedById before calling, and true
        /// means only that the procedure ran without throwing.
        /// </summary>
        public static bool ExChangePassword(this User user)
        {
            int responseCode = 0;

            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext dc = new DatabaseAccessContext())
                {
                    responseCode = ChangePassword(user, user.TableAttribute.Name, dc);
                }
            }
            else
            {
                responseCode =
                    ChangePassword(user, user.TableAttribute.Name, DatabaseAccessContext.CurrentContext);
            }

            return (responseCode > 0);
        }

        private static int ChangePassword(User user, string tableName, DatabaseAccessContext databaseContext)
        {
            int rowsAffected;

            string spName = string.Format("{0}_ExChangePassword", tableName);

            using (SqlCommand cmd = new SqlCommand
            {
                Connection = databaseContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = spName,
                Transaction = databaseContext.Transaction
            })
            {
                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            Value = user.Id,
                            ParameterName = "UserId",
                            DbType = DbType.Int32,
                            Direction = ParameterDirection.Input
                        });

                // The password is sent exactly as held on the user object. Nothing here transforms
                // it.
                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            Value = user.Password,
                            ParameterName = "Password",
                            DbType = DbType.String,
                            Direction = ParameterDirection.Input
                        });

                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            Value = user.PasswordDate,
                            ParameterName = "PasswordDate",
                            DbType = DbType.DateTime,
                            Direction = ParameterDirection.Input
                        });               

                // No DbType is given, so SqlParameter infers the SQL type from the runtime type of
                // PasswordResetGuid.
                cmd.Parameters.Add(
                    new SqlParameter
                    {
                        Value = user.PasswordResetGuid,
                        ParameterName = "PasswordResetGuid",
                        Direction = ParameterDirection.Input
                    });

                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            Value = user.ModifiedOn,
                            ParameterName = "ModifiedOn",
                            DbType = DbType.DateTime,
                            Direction = ParameterDirection.Input
                        });

                cmd.Parameters.Add(
                    new SqlParameter
                        {
                            Value = user.ModifiedById,
                            ParameterName = "ModifiedById",
                            DbType = DbType.Int32,
                            Direction = ParameterDirection.Input
                        });

                rowsAffected = cmd.ExecuteNonQuery();
            }

            // As in the other fixed-1 helpers, rowsAffected is not checked, so a UserId that
            // matches no row still yields true.
            return 1; // We dont need to check updated rows so the we return 1 as confirmation that the SP was executed
        }

    }
}
