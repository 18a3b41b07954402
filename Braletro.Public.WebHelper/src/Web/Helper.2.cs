/*
 * Builds a string of '1' and '0' from a tree of checkable nodes. Each node's Value is read as a
 * 1-based position, and a checked node marks that position '1'. GetPowerList hands one shared list
 * to GetCheckedNode for each top-level node, which recurses through all descendants.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace Braletro.Public.Web
{
    public class Helper
    {
        /// <summary>
        /// 取得栏目的权限列表
        /// </summary>
        /// <param name="tnc"></param>
        /// <returns></returns>
        public static string GetPowerList(TreeNodeCollection tnc)
        {
            List<Boolean> PowerCollections = new List<bool>();
            foreach (TreeNode node in tnc)
            {
                PowerCollections = GetCheckedNode(node, PowerCollections);
            }

            string cc = string.Empty;

            // Example: nodes with Values 1 (checked) and 3 (unchecked) give three entries and
            // "100".
            for (int i = 0; i < PowerCollections.Count; i++)
            {
                if (PowerCollections[i])
                {
                    cc += "1";
                }
                else
                {
                    cc += "0";
                }
            }
            return cc;
        }

        /// <summary>
        /// 取得权限列表
        /// </summary>
        /// <param name="PowerCollections"></param>
        /// <returns></returns>
        private static List<Boolean> GetCheckedNode(TreeNode node, List<Boolean> PowerCollections)
        {
            int NodeValue = Convert.ToInt32(node.Value);
            //判断是否超出数组位置

            if (PowerCollections.Count < NodeValue)
            {
                //扩充到当前节点
                for (int i = PowerCollections.Count; i < NodeValue; i++)
                {
                    // Padding with false makes positions that no node reaches read '0'.
                    PowerCollections.Add(false);
                }
            }

            // This only ever sets true, so if several nodes share a Value, any one being checked
            // gives '1'.
            if (node.Checked) PowerCollections[NodeValue - 1] = true;

            foreach (TreeNode node_1 in node.ChildNodes)
            {
                PowerCollections = GetCheckedNode(node_1, PowerCollections);
            }
            return PowerCollections;
        }
    }
}
