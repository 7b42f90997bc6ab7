/*
 * Records an audit entry for a persistent entity by building a ShAuditTrail and saving it. The
 * entry text comes either from ValueManager or from a message the caller supplies. Save failures
 * are logged through StaticProxy.Logger and reported as false rather than thrown, so callers must
 * check the returned flag.
 */
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Interfaces;
using VelneNix.Shared.BusinessLayer.Audit.Managers.Values;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Principals;
using System;

namespace VelneNix.Shared.BusinessLayer.Audit.Managers
{
    public class AuditTrailManager : IAuditTrailManager
    {
        #region Properties

        public IAuditTrailValueManager ValueManager { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The parameterless form uses AuditTrailDefaultValueManager as the source of entity text.
        /// </summary>
        public AuditTrailManager() : this(new AuditTrailDefaultValueManager())
        {
        }

        public AuditTrailManager(IAuditTrailValueManager valueManager)
        {
            this.ValueManager = valueManager;
        }

        #endregion

        #region Mandatory Executions

        public bool Audit(PersistentEntity persistentEntity, AuditableAction action)
        {
            // Delete entries carry a null value, so ValueManager is not asked to describe an
            // entity that is being removed.
            ShAuditTrail auditTrail = new ShAuditTrail(persistentEntity, action == AuditableAction.Delete ? null : this.ValueManager.ToString(persistentEntity), action);

            try
            {
                // An Update whose text is empty or whitespace saves nothing and still returns
                // true, leaving LastAuditTrailMessage unchanged.
                if (auditTrail.Action == AuditableAction.Update && string.IsNullOrWhiteSpace(auditTrail.Value))
                {
                    return (true);
                }

                // Assigned before Save, so the entity keeps this text even when saving returns
                // false or throws.
                persistentEntity.LastAuditTrailMessage = auditTrail.Value;

                bool result = auditTrail.Save();

                return (result);
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);

                return (false);
            }
        }

        /// <summary>
        /// Uses auditMessage as given, has no shortcut for empty Updates and never touches
        /// LastAuditTrailMessage.
        /// </summary>
        public bool Audit(PersistentEntity persistentEntity, string auditMessage, AuditableAction action)
        {
            ShAuditTrail auditTrail = new ShAuditTrail(persistentEntity, action == AuditableAction.Delete ? null : auditMessage, action);

            try
            {
                return (auditTrail.Save());
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);

                return (false);
            }
        }

        #endregion
    }
}
