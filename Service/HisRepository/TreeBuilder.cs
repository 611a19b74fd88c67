using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository
{
    internal static class TreeBuilder
    {
        /// <summary>
        /// The nodes with no parent, each with its children (by ParentID) in subs, to any depth.
        /// </summary>
        public static List<TreeViewmodel<int>> ToTree(this List<TreeViewmodel<int>> nodes)
        {
            foreach (var node in nodes)
            {
                node.subs = nodes.Where(w => w.ParentID == node.id).ToList();
                node.IsBranch = node.subs.Count > 0;
            }
            return nodes.Where(w => w.ParentID == null).ToList();
        }
    }
}
