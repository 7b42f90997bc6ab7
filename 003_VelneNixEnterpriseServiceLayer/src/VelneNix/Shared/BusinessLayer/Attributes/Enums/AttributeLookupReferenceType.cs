namespace VelneNix.Shared.BusinessLayer.Attributes.Enums
{
    /// <summary>
    /// What a drop-down attribute's list refers to, stored as its definition's ReferenceType.
    /// 0 (no member) is a list of its own values.
    /// </summary>
    public enum AttributeLookupReferenceType
    {
        GLCodeDepartment = 1
    }
}
