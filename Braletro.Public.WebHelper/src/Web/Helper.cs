/*
 * Turns a tree of checkbox nodes into a string of '1' and '0' characters, where position N stands
 * for the node whose Value is N. GetPowerList passes one shared list of flags through each root,
 * and GetCheckedNode recurses depth-first through the children, growing that list as higher IDs
 * appear. The flags are then joined in index order. Every node Value must parse as an integer.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace Braletro.Public.Web
{
    /// <summary>
    /// 帮助类
    /// </summary>
    public class Helper
    {
        #region 得到权限列表

        /// <summary>
        /// 得到权限列表
        /// </summary>
        /// <param name="tnc">权限列表</param>
        /// <returns>权限列表</returns>
        public static string GetPowerList(TreeNodeCollection tnc)
        {
            // Holds one flag per ID: index ID-1 is true when that node is checked, and it grows
            // only as larger IDs are met.
            List<bool> PowerCollections = new List<bool>();

            foreach (TreeNode node in tnc)
            {
                PowerCollections = GetCheckedNode(node, PowerCollections);
            }

            // Example: checked nodes 1 and 3 with unchecked node 2 give [true, false, true], so
            // the result is "101"; an empty tree gives an empty string.
            string PowerList = string.Empty;
            for (int i = 0; i < PowerCollections.Count; i++)
            {
                if (PowerCollections[i] == true)
                {
                    PowerList += "1";
                }
                else
                {
                    PowerList += "0";
                }

            }

            return PowerList;
        }

        /// <summary>
        /// 得到被选种的权限项
        /// </summary>
        /// <param name="node">节点</param>
        /// <param name="PowerCollections">权限集合</param>
        /// <returns>权限列表</returns>
        private static List<bool> GetCheckedNode(TreeNode node, List<bool> PowerCollections)
        {

            int ID = Convert.ToInt32(node.Value);

            //这里处理节点ID可能存在缺口问题，因此设定此处理方案
            int PowerCount = PowerCollections.Count;
            // Pads with false up to ID entries so index ID-1 exists. IDs that are skipped, or that
            // no node uses, read as "0". A smaller ID adds nothing.
            for (int i = PowerCount; i < ID; i++)
            {
                PowerCollections.Add(false);
                PowerCount++;
            }

            if (node.Checked)
            {
                // Only checked nodes set their flag. Unchecked nodes keep the false they were
                // padded with.
                PowerCollections[ID - 1] = true;
            }

            foreach (TreeNode n in node.ChildNodes)
            {
                PowerCollections = GetCheckedNode(n, PowerCollections);
            }

            return PowerCollections;
        }

        #endregion
    }
}
