/*
 * Tree nodes of type T: a nullable parent id, the parent, its children, root and leaf tests,
 * adding children, and a path.
 */
using System.Collections.Generic;

namespace VelneNix.Shared.BusinessLayer.Entities.Interfaces
{
    public interface IHierarchical<T>
    {
        int? ParentId { get; set; }

        T Parent { get; }

        IEnumerable<T> Children { get; }
        bool IsLeaf { get; }
        bool IsRoot { get; }
        bool HasChildren { get; }

        void AddChild(T child);

        void AddChildren(IEnumerable<T> children);

        IEnumerable<T> Path { get; }
    }
}
