/*
 * Lists audited actions. Members without an explicit value take the previous value plus one, so
 * Forward is 5, Archive is 8 and ChangePassword is 17.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Audit.Enumeration
{
    [Flags]
    [Serializable]
    public enum AuditableAction
    {
        None = 0,
        Create,
        Update,
        Delete = 4,
        Forward,
        Approve,
        Reject,
        Archive,
        EditApproved,
        Deactivate,
        Activate,
        UploadFile,
        DeleteFile,
        DownloadFile = 15,
        Login = 14,
        MoveFile = 16,
        ChangePassword,
        LogOut,
        Comment,
        User
    };
}
