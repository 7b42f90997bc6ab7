using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Shared.BusinessLayer.Objects;

/// <summary>
/// Represents single record of data about actions, executed in database.
/// </summary>
[Table("shared.AuditTrail")]
public class ShAuditTrail : PersistentEntity, ISinglePrimaryKeyEntity
{
    /// <summary>
    /// ByUserAuthToken const.
    /// </summary>
    public const string BY_USER_AUTH_TOKEN = "ByUserAuthToken";
    /// <summary>
    /// UserId const.
    /// </summary>
    public const string USER_ID = "UserId";
    /// <summary>
    /// OldValue const.
    /// </summary>
    public const string OLD_VALUE = "OldValue";
    /// <summary>
    /// Audit trail identifier.
    /// </summary>
    [Key]
    [Column("Id")]
    protected int id;
    /// <summary>
    /// Identifer of entity, used by this audit trail instance.
    /// </summary>
    [Column("EntityId")]
    protected int entityId;
    /// <summary>
    /// Entity type.
    /// </summary>
    [Column("EntityType")]
    private int entityType;
    /// <summary>
    /// User identifier.
    /// </summary>
    [Column("UserId")]
    private int userId;
    /// <summary>
    /// Timestamp of the action.
    /// </summary>
    [Column("Timestamp")]
    private DateTime timestamp;
    /// <summary>
    /// New value.
    /// </summary>
    [Column("Value")]
    private string value;
    /// <summary>
    /// Old value.
    /// </summary>
    [Column("OldValue")]
    private string oldValue;
    /// <summary>
    /// Action type.
    /// </summary>
    [Column("Action")]
    private AuditableAction action;
    /// <summary>
    /// User full name.
    /// </summary>
    [VirtualColumn("userFullName")]
    private string userFullName;
    /// <summary>
    /// Persistent entity instance.
    /// </summary>
    private PersistentEntity persistentEntity;
    /// <summary>
    /// Settings instance.
    /// </summary>
    private ShSettingsBase settings;
    /// <summary>
    /// Array of arguments.
    /// </summary>
    private object[] args;
    /// <summary>
    /// Filter enumeration.
    /// Determines to audit trail query type.
    /// </summary>
    public enum Filter
    {
        /// <summary>
        /// Query will executed by user authenitcation token.
        /// </summary>
        ByUserAuthToken = 0
    }

    /// <summary>
    /// Filter instance.
    /// </summary>
    private Filter filter;

    /// <summary>
    /// Gets audit trail identifier.
    /// </summary>
    public int Id
    {
        get { return id; }
    }

    /// <summary>
    /// Gets audit trail entity Id.
    /// </summary>
    public int EntityId
    {
        get { return entityId; }
    }

    /// <summary>
    /// Gets audit trail entityType.
    /// </summary>
    public int EntityType
    {
        get { return entityType; }
    }

    /// <summary>
    ///  Gets audit trail userId.
    /// </summary>
    public int UserId
    {
        get { return userId; }
    }

    /// <summary>
    ///  Gets audit trail timestamp.
    /// </summary>
    public DateTime Timestamp
    {
        get { return timestamp; }
    }

    /// <summary>
    /// Gets audit trail action.
    /// </summary>
    public AuditableAction Action
    {
        get { return action; }
    }

    /// <summary>
    /// Gets audit trail value.
    /// </summary>
    public string Value
    {
        get { return value; }
    }

    /// <summary>
    /// Gets audit trail old value.
    /// </summary>
    public string OldValue
    {
        get { return oldValue; }
    }
    /// <summary>
    /// Gets audit trail full user name.
    /// </summary>
    public string UserFullName
    {
        get { return userFullName; }
    }
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="ShAuditTrail"/> class.
    /// </summary>
    public ShAuditTrail()
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ShAuditTrail"/> class.
    /// </summary>
    /// <param name="id">The identifier.</param>
    public ShAuditTrail(int id)
    {
        this.id = id;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ShAuditTrail"/> class with specified filter and arguments.
    /// </summary>
    /// <param name="filter">Filter enumeration value.</param>
    /// <param name="args">Array of arguments.</param>
    public ShAuditTrail(Filter filter, params object[] args)
    {
        // Filter defaults to ByUserAuthToken (0), so the parameterless constructor also selects
        // that query in Load.
        this.filter = filter;
        // For ByUserAuthToken, Load expects the user id first and the value matched against
        // OldValue second.
        this.args = args;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ShAuditTrail"/> class with specified persistentEntity, value, action.
    /// </summary>
    /// <param name="persistentEntity">PersistentEntity instance.</param>
    /// <param name="value">String value.</param>
    /// <param name="action">AuditableAction enumeration value.</param>
    public ShAuditTrail(PersistentEntity persistentEntity, string value, AuditableAction action)
    {
        // Assigned through the property so the audit-enabled check applies; a rejected entity
        // leaves the record with nothing to insert.
        PersistentEntity = persistentEntity;
        this.value = value;
        this.action = action;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ShAuditTrail"/> class with specified persistentEntity, value, oldValue, action.
    /// </summary>
    /// <param name="persistentEntity">PersistentEntity instance.</param>
    /// <param name="value">String value.</param>
    /// <param name="oldValue">String oldValue.</param>
    /// <param name="action">AuditableAction enumeration value.</param>
    public ShAuditTrail(PersistentEntity persistentEntity, string value, string oldValue, AuditableAction action)
        : this(persistentEntity, value, action)
    {
        this.oldValue = oldValue;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ShAuditTrail"/> class with specified settings, value, oldValue, action.
    /// </summary>
    /// <param name="settings">Settings instance.</param>
    /// <param name="value">String value.</param>
    /// <param name="oldValue">String oldValue.</param>
    /// <param name="action">AuditableAction enumeration value.</param>
    public ShAuditTrail(ShSettingsBase settings, string value, string oldValue, AuditableAction action)
    {
        // Goes through the property for the same enabled check; entityId becomes 0 on create
        // because settings have no row key.
        Settings = settings;
        this.oldValue = oldValue;
        this.value = value;
        this.action = action;
    }
    #endregion
    /// <summary>
    /// Gets or sets persistent entity instance.
    /// </summary>
    public PersistentEntity PersistentEntity
    {
        get
        {
            return persistentEntity;
        }

        set
        {
            // A null or non-audited entity is silently ignored and the previous value kept, so
            // CanInsert then reports false for it.
            if (value != null && value.IsAuditTrailEnabled)
            {
                persistentEntity = value;
            }
        }
    }

    /// <summary>
    /// Gets or sets settings instance.
    /// </summary>
    public ShSettingsBase Settings
    {
        get
        {
            return settings;
        }

        set
        {
            // As with PersistentEntity, a null or non-audited settings object is dropped without
            // error.
            if (value != null && value.IsAuditTrailEnabled)
            {
                settings = value;
            }
        }
    }

    #region Overriden members
    /// <summary>
    /// Apply new values for AuditTrail.
    /// </summary>
    protected override void ApplyCreateChanges()
    {
        base.ApplyCreateChanges();

        // Entity and settings blocks run in order, so if both are set the settings block wins and
        // overwrites all four fields with entityId 0.
        if (persistentEntity != null && persistentEntity.IsAuditTrailEnabled)
        {
            // The cast succeeds only when CanInsert has already checked ISinglePrimaryKeyEntity;
            // otherwise it throws here.
            entityId = ((ISinglePrimaryKeyEntity)persistentEntity).Id;
            entityType = persistentEntity.AuditableEntityAttribute.EntityType;
            // Falls back to user id 1 when there is no current user or its id is zero or negative,
            // so every row still has a user.
            userId = StaticProxy.UserManager.CurrentUser != null && StaticProxy.UserManager.CurrentUser.Id > 0 ? StaticProxy.UserManager.CurrentUser.Id : 1;
            // Stored in UTC so records from machines in different time zones compare directly.
            timestamp = DateTime.Now.ToUniversalTime();
        }

        if (settings != null && settings.IsAuditTrailEnabled)
        {
            // Zero marks a settings change rather than a specific entity row.
            entityId = 0;
            entityType = settings.AuditableEntityAttribute.EntityType;
            userId = StaticProxy.UserManager.CurrentUser != null && StaticProxy.UserManager.CurrentUser.Id > 0 ? StaticProxy.UserManager.CurrentUser.Id : 1;
            timestamp = DateTime.Now.ToUniversalTime();
        }
    }


    /// <summary>
    /// Determines whether or not entity can be inserted in database.
    /// </summary>
    /// <returns>true if insert is possible, false otherwise.</returns>
    public override bool CanInsert()
    {
        // A record is insertable only when its source passed the audit-enabled check; a
        // non-single-key entity is refused here.
        return (persistentEntity != null && persistentEntity is ISinglePrimaryKeyEntity && persistentEntity.IsAuditTrailEnabled) || (settings != null && settings.IsAuditTrailEnabled);
    }

    /// <summary>
    /// Gets a value indicating whether or not entity can be deleted from database.
    /// </summary>
    /// <returns>true if delete is possible, false otherwise.</returns>
    public override bool CanDelete()
    {
        // Audit records are write-once: neither delete nor update is allowed, so history cannot be
        // altered.
        return false;
    }

    /// <summary>
    /// Gets a value indicating whether or not entity can be updated in database.
    /// </summary>
    /// <returns>true if update is possible, false otherwise.</returns>
    public override bool CanUpdate()
    {
        return false;
    }

    /// <summary>
    /// Determines whether or not specified entity is loaded.
    /// </summary>
    /// <returns>true if entity is loaded, false otherwise.</returns>
    public override bool Load()
    {
        // A loaded or assigned id takes precedence over any filter and loads by primary key.
        if (Id != 0)
        {
            return base.Load();
        }

        switch (filter)
        {
            case Filter.ByUserAuthToken:
                // Fewer than two arguments cannot fill both query parameters, so the load fails
                // loudly instead of querying with missing values.
                if (args == null || args.Length < 2)
                {
                    throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                }

                // The named query receives UserId from args[0] and OldValue from args[1]; extra
                // arguments are ignored.
                return base.Load(BY_USER_AUTH_TOKEN,
                    new KeyValuePair<string, object>(USER_ID, args[0]),
                    new KeyValuePair<string, object>(OLD_VALUE, args[1]));
        }

        // Reached only for a filter value without a case, reporting that nothing was loaded.
        return false;
    }
    #endregion
}
