/*
 * Builds a TreeView from flat rows that name their parent by value.
 */
using System.Web.UI.WebControls;

namespace Caltenix.Web.ControlHelper
{
    public class TreeView
    {
        /// <summary>
        /// Adds Node as the last child of the first node, Root or below it (depth first), whose
        /// Value is ParentValue. Returns false when no such node is found.
        /// </summary>
        public static bool IncreaseNode(TreeNode Root, TreeNode Node, string ParentValue)
        {
            if (Root.Value == ParentValue)
            {
                Root.ChildNodes.Add(Node);
                return true;
            }
            foreach (TreeNode Child in Root.ChildNodes)
            {
                if (IncreaseNode(Child, Node, ParentValue))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
