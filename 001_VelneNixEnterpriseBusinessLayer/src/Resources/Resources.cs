/*
 * Gives typed access to localized strings grouped by area. Each static class creates one
 * LocalResourceManager whose group is the class's own name, taken through nameof. Each string
 * property passes its own name, again through nameof, as the key to that manager, which hands
 * group and key to StaticProxy.Local.GetString. For example, StockRequisition.Save_Error_Message
 * looks up key Save_Error_Message in group StockRequisition, while Invoice.Save_Error_Message
 * looks up the same key in group Invoice. Renaming a class or a property therefore changes the
 * group or key that is looked up.
 */
using VelneNix.Shared.BusinessLayer;

namespace VelneNix.Enterprise.BusinessLayer.Resources
{
    /// <summary>
    /// Reads the strings of one resource group through StaticProxy.Local, so they come from the
    /// group's resource file like every other localized text.
    /// </summary>
    public class LocalResourceManager
    {
        /// <summary>
        /// Set once in the constructor and never changed, so one manager always reads from a single
        /// group.
        /// </summary>
        private readonly string group;

        /// <summary>
        /// Stores the group as given without checking it, so a null or unknown group is passed on
        /// to StaticProxy.Local unchanged.
        /// </summary>
        public LocalResourceManager(string group)
        {
            this.group = group;
        }

        /// <summary>
        /// Does no caching: each call, and so each read of a string property below, goes to
        /// StaticProxy.Local again.
        /// </summary>
        public string GetString(string key)
        {
            return StaticProxy.Local.GetString(group, key);
        }
    }

    /// <summary>
    /// Admin only exposes its manager, so callers look up Admin strings by passing keys to
    /// ResourceManager.GetString themselves.
    /// </summary>
    public static class Admin
    {
        /// <summary>
        /// The static auto-property initializer builds the manager once for the class, and every
        /// later read returns that same instance.
        /// </summary>
        public static LocalResourceManager ResourceManager { get; } = new LocalResourceManager(nameof(Admin));
    }

    public static class Shared
    {
        public static LocalResourceManager ResourceManager { get; } = new LocalResourceManager(nameof(Shared));

        /// <summary>
        /// Get keeps each property to one line and routes every lookup through this class's
        /// manager, so all Shared strings come from group Shared.
        /// </summary>
        private static string Get(string key) => ResourceManager.GetString(key);

        public static string AuditTrail_FinalApprove_Display => Get(nameof(AuditTrail_FinalApprove_Display));
        public static string AuditTrail_PendingChanges_Display => Get(nameof(AuditTrail_PendingChanges_Display));
        public static string AuditTrail_Requisition_Display => Get(nameof(AuditTrail_Requisition_Display));
        public static string StockAuditTrail_MessageHeader_AdvancedApproval => Get(nameof(StockAuditTrail_MessageHeader_AdvancedApproval));
        public static string StockAuditTrail_MessageHeader_StandardApproval => Get(nameof(StockAuditTrail_MessageHeader_StandardApproval));
        public static string StockAuditTrail_MessageSubBody1_AdvancedApproval => Get(nameof(StockAuditTrail_MessageSubBody1_AdvancedApproval));
        public static string StockAuditTrail_MessageSubBody1_StandardApproval => Get(nameof(StockAuditTrail_MessageSubBody1_StandardApproval));
        public static string StockAuditTrail_MessageSubBody2ApprovedProxy_DisplayText => Get(nameof(StockAuditTrail_MessageSubBody2ApprovedProxy_DisplayText));
        public static string StockAuditTrail_MessageSubBody2Approved_DisplayText => Get(nameof(StockAuditTrail_MessageSubBody2Approved_DisplayText));
        public static string StockAuditTrail_MessageSubBody2ForwardedProxy_DisplayText => Get(nameof(StockAuditTrail_MessageSubBody2ForwardedProxy_DisplayText));
        public static string StockAuditTrail_MessageSubBody2Forwarded_AdvancedApproval => Get(nameof(StockAuditTrail_MessageSubBody2Forwarded_AdvancedApproval));
        public static string StockAuditTrail_MessageSubBody2Forwarded_StandardApproval => Get(nameof(StockAuditTrail_MessageSubBody2Forwarded_StandardApproval));
        public static string StockAuditTrail_MessageSubBody2QuickApproveProxy_DisplayText => Get(nameof(StockAuditTrail_MessageSubBody2QuickApproveProxy_DisplayText));
        public static string StockAuditTrail_MessageSubBody2QuickApprove_DisplayText => Get(nameof(StockAuditTrail_MessageSubBody2QuickApprove_DisplayText));
    }

    public static class StockRequisition
    {
        public static LocalResourceManager ResourceManager { get; } = new LocalResourceManager(nameof(StockRequisition));

        private static string Get(string key) => ResourceManager.GetString(key);

        public static string AuditTrail_StockRequisitionCreated_Message => Get(nameof(AuditTrail_StockRequisitionCreated_Message));
        public static string EditStockRequisition_RemoveSentItems_Error_Message => Get(nameof(EditStockRequisition_RemoveSentItems_Error_Message));
        public static string Save_Error_Message => Get(nameof(Save_Error_Message));
        public static string StockRequisition_StockQueueUpdateAdd_Message => Get(nameof(StockRequisition_StockQueueUpdateAdd_Message));
        public static string StockRequisition_StockQueueUpdateRemove_Message => Get(nameof(StockRequisition_StockQueueUpdateRemove_Message));
    }

    public static class Invoice
    {
        public static LocalResourceManager ResourceManager { get; } = new LocalResourceManager(nameof(Invoice));

        private static string Get(string key) => ResourceManager.GetString(key);

        public static string Save_Error_Message => Get(nameof(Save_Error_Message));
    }
}
