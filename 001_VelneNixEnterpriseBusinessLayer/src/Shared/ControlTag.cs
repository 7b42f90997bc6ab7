/*
 * Holds the TagType enumeration, with Material as 1 and Capital as 2, taken by IApprovable's item
 * check.
 */
namespace VelneNix.Enterprise.BusinessLayer.Shared
{
    public static class ControlTag
    {
        public enum TagType
        {
            Material = 1,
            Capital = 2
        }

    }
}
