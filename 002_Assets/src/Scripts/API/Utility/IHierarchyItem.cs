/*
 * A contract for items with hierarchy text, path and tooltip that can move to a new path.
 */
namespace CytaZa
{
    public interface IHierarchyItem
    {
        string HierarchyText { get; }
        string HierarchyPath { get; }
        string HierarchyTooltip { get; }
        void MoveInHierarchy(string newPath);
    }
}
