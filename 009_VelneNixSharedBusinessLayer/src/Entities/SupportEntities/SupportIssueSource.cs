/*
 * Lists where a support item came from; Application is zero.
 */
namespace VelneNix.Shared.BusinessLayer.Entities.SupportEntities
{
    public enum SupportIssueSource
    {
        Application,
        Mail,
        Manual
    }
}
