/*
 * A stored file record with a name, a size, an Object number and an optional ObjectId, and
 * archived and attached flags.
 */
namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface IDocument
    {
        int Id { get; }
        string Name { get; set; }
        int Object { get; set; }
        int? ObjectId { get; set; }
        int Size { get; set; }
        bool IsArchived { get; set; }
        bool IsAttached { get; set; }
    }
}
