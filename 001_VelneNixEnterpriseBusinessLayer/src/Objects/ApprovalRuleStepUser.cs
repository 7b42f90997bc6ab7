/*
 * Maps one row of the ApprovalRuleStepUser table, which ties a user to an approval rule step, and
 * wraps the base persistence calls with permission checks. Create, Update and Delete each start a
 * new message list. They check the current user's company permission, then call the inherited
 * parameterless Save, Update or Delete. They map the outcome to a ValidationResult and add a
 * localized message for the caller to show. Exceptions inside the try block are logged and
 * reported as Error. The CanInsert, CanUpdate and CanDelete overrides express the same permission
 * rules, and a system user also passes them.
 */
namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Text;
    using VelneNix.Shared.BusinessLayer;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Shared.BusinessLayer.Entities.Metadata;
    using VelneNix.Shared.BusinessLayer.Interfaces;

    /// <summary>
    ///     Representa a entidade que contém definição de qual etapa o Setor (ou Grupo de Usuários) deverá desempenhar a função de efetuar a aprovação/reprovação da requisição.
    /// </summary>
    [Table("ApprovalRuleStepUser")]
    public class ApprovalRuleStepUser : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Private Fields

        /// <summary>
        /// Primary key; the int constructor sets it, and so does the public Id setter.
        /// </summary>
        [Key]
        [Column("Id")]
        private int id;

        [Column("ApprovalRuleStepId")]
        private int approvalRuleStepId;

        /// <summary>
        /// Nullable, so a row can exist without a user assigned to the step.
        /// </summary>
        [Column("UserId")]
        private int? userId;

        /// <summary>
        /// Marked VirtualColumn rather than Column, and exposed only through the read-only
        /// UserEmail property, which has no setter in this class.
        /// </summary>
        [VirtualColumn("User_EmailId")]
        private string userEmail;

        [VirtualColumn("FullName")]
        private string fullName;

        /// <summary>
        /// No column attribute, so this flag lives only in memory. It defaults to false, so Create
        /// and CanInsert require the add permission unless a caller sets the flag first.
        /// </summary>
        private bool ignoreAddPermissionForCompany = false;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ApprovalRuleStepUser"/> class.
        /// </summary>
        public ApprovalRuleStepUser()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ApprovalRuleStepUser"/> class.
        /// </summary>
        /// <param name="id">ID da etapa.</param>
        public ApprovalRuleStepUser(int id)
        {
            // Sets only the key, which suits a later Update or Delete on an existing row; all
            // other fields keep their defaults.
            this.id = id;
        }

        #endregion

        #region Public Properties

        public int Id
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
            }
        }

        public int ApprovalRuleStepId
        {
            get
            {
                return this.approvalRuleStepId;
            }

            set
            {
                this.approvalRuleStepId = value;
            }
        }

        public int? UserId
        {
            get
            {
                return this.userId;
            }

            set
            {
                this.userId = value;
            }
        }

        public string UserEmail
        {
            get
            {
                return this.userEmail;
            }
        }

        public string FullName
        {
            get
            {
                return this.fullName;
            }
        }

        public bool IgnoreAddPermissionForCompany
        {
            get => this.ignoreAddPermissionForCompany;
            set => this.ignoreAddPermissionForCompany = value;
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Cria o grupo de aprovadores da requisição.
        /// </summary>
        /// <param name="validationMessages">Lista de retornos de validação.</param>
        /// <returns>Resultado da inclusão.</returns>
        public ValidationResult Create(out List<string> validationMessages)
        {
            var currentUser = (User)User.CurrentUser;
            validationMessages = new List<string>();

            try
            {
                // When the flag is true, the add-permission check is skipped entirely, so even a
                // user without add rights reaches Save.
                if (this.IgnoreAddPermissionForCompany == false)
                {
                    if (currentUser.HasAddPermissionForCompany == false)
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStepUser_NoPermissions_Message"));
                        return ValidationResult.NoPermissions;
                    }
                }

                // Save is inherited, and its boolean alone decides between Success and Error. A
                // false result gets the same AddError message that the catch block uses.
                if (this.Save())
                    return ValidationResult.Success;
                else
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStepUser_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
            catch (Exception e)
            {
                // Any exception from the permission check, the localization call or Save is logged
                // here. The caller sees it only as Error plus the generic add-error message.
                StaticProxy.Logger.Log(e);
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStepUser_AddError_Message"));
                return ValidationResult.Error;
            }
        }

        /// <summary>
        ///     Atualizar o grupo de aprovadores da requisição.
        /// </summary>
        /// <param name="validationMessages">Lista de retornos de validação.</param>
        /// <returns>Resultado da atualização.</returns>
        public ValidationResult Update(out List<string> validationMessages)
        {
            var currentUser = (User)User.CurrentUser;
            validationMessages = new List<string>();

            try
            {
                // Exists is inherited. A missing record only adds a message here; execution still
                // goes on to the permission check and the update call.
                if (!Exists)
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStepUser_NoExists_Message"));

                // Unlike Create, there is no bypass flag for editing, and a system user without
                // edit permission is rejected here even though CanUpdate would accept it.
                if (currentUser.HasEditPermissionForCompany == false)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStepUser_NoPermissions_Message"));

                    return ValidationResult.NoPermissions;
                }

                // Calls the inherited parameterless Update, not this method, because this overload
                // takes an out parameter.
                if (Update())
                    return ValidationResult.Success;
                else
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStepUser_EditError_Message"));

                    return ValidationResult.Error;
                }
            }
            catch (Exception e)
            {
                StaticProxy.Logger.Log(e);
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStepUser_EditError_Message"));

                return ValidationResult.Error;
            }
        }

        /// <summary>
        ///     Exclui o grupo de aprovadores da requisição.
        /// </summary>
        /// <param name="validationMessages">Lista de retornos de validação.</param>
        /// <returns>Resultado da exclusão.</returns>
        public ValidationResult Delete(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            var currentUser = (User)User.CurrentUser;

            try
            {
                // As in Update, a missing record adds a message but does not stop the permission
                // check or the delete call.
                if (!Exists)
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStepUser_NoExists_Message"));

                if (currentUser.HasDeletePermissionForCompany == false)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStepUser_NoPermissions_Message"));

                    return ValidationResult.NoPermissions;
                }

                // Calls the inherited parameterless Delete, not this method, because this overload
                // takes an out parameter.
                if (Delete())
                    return ValidationResult.Success;
                else
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStepUser_EditError_Message"));

                    return ValidationResult.Error;
                }
            }
            catch (Exception e)
            {
                StaticProxy.Logger.Log(e);
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStepUser_EditError_Message"));

                return ValidationResult.Error;
            }
        }

        /// <inheritdoc />
        public override bool CanUpdate()
        {
            var currentUser = User.CurrentUser as User;
            // A system user passes even without the company edit permission. For example, IsSystem
            // true and HasEditPermissionForCompany false gives true.
            return currentUser.IsSystem || currentUser.HasEditPermissionForCompany;
        }

        /// <inheritdoc />
        public override bool CanDelete()
        {
            var currentUser = User.CurrentUser as User;
            // Same rule as CanUpdate, but checked against the delete permission.
            return currentUser.IsSystem || currentUser.HasDeletePermissionForCompany;
        }

        /// <inheritdoc />
        public override bool CanInsert()
        {
            var currentUser = User.CurrentUser as User;
            // Mirrors Create: the in-memory flag alone is enough to allow an insert, whatever the
            // user's permissions.
            return currentUser.IsSystem || currentUser.HasAddPermissionForCompany || IgnoreAddPermissionForCompany;
        }

        #endregion

        /// <summary>
        /// Outcome codes for the three methods above. AlreadyExist is never returned by any method
        /// in this class.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            AlreadyExist,
            Error,
            Success
        }
    }
}
