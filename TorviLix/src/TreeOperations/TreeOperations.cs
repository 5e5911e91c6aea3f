/*
 * Node operations for a tree-list NodesIterator: one marks each visited node selected, the other
 * appends each visited node to the list that AllNodes exposes.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Nodes;

namespace TorviLix.TreeOperations
{
    public class SelectNodeOperation : TreeListOperation
    {
        public override void Execute(TreeListNode node)
        {
            node.Selected = true;
        }
    }

    public class GetAllNodesOperation : TreeListOperation
    {
        List<TreeListNode> allNodes = new List<TreeListNode>();

        public List<TreeListNode> AllNodes
        {
            get { return allNodes; }
        }

        public override void Execute(TreeListNode node)
        {
            allNodes.Add(node);
        }
    }
}
