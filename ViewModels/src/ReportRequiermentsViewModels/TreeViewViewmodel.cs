/*
 * Generic tree nodes. Each node holds its own id, an optional parent id, a title, a child list, a
 * branch flag and an id array. TreeviewWithIdsViewmodel pairs a list of int-keyed nodes with a
 * separate id array.
 */
using System.Collections.Generic;

namespace ViewModels.ReportRequiermentsViewModels
{
    public class TreeViewmodel<T>
    {
        /// <summary>
        /// The parameterless constructor starts with an empty child list. The other constructor
        /// stores the given list reference as is, so passing null leaves subs null.
        /// </summary>
        public TreeViewmodel()
        {
            subs = new List<TreeViewmodel<T>>();
        }
        public TreeViewmodel(List<TreeViewmodel<T>> Subs, T[] ids = null)
        {
            subs = Subs;
            Ids = ids;
        }
        public T id { get; set; }
        public int? ParentID { get; set; }
        public string title { get; set; }
        public List<TreeViewmodel<T>> subs { get; set; }
        public T[] Ids { get; set; }
        public bool IsBranch { get; set; }
    }

    public class TreeviewWithIdsViewmodel
    {
        public TreeviewWithIdsViewmodel() { }
        public TreeviewWithIdsViewmodel(List<TreeViewmodel<int>> tree, int[] ids = null)
        {
           Ids = ids;
            Tree = tree;
        }
        public List<TreeViewmodel<int>> Tree { get; set; }
        public int[] Ids { get; set; }
    }
}
