/*
 * Finds the first tree node, in depth-first pre-order, whose Text exactly equals the given string.
 * The one-argument overload walks the root nodes and hands each subtree to the two-argument
 * overload, which recurses; both return null on no match.
 */
using System;
using System.Windows.Forms;

namespace Mailer
{
	public class AppTreeViewHelper
	{
		private System.Windows.Forms.TreeView MainTreeView;

		public AppTreeViewHelper(System.Windows.Forms.TreeView treeView)
		{
			MainTreeView = treeView;
		}

		public TreeNode NodeByName (string Name)
		{
			TreeNode RetNode = null;

			foreach(TreeNode Node in MainTreeView.Nodes)
			{
				if (Node.Text.Equals(Name))
				{
					RetNode = Node;
				}
				else
				{
					RetNode = this.NodeByName(Name, Node);
				}
				// The search stops at the first hit, so when several nodes share a text the
				// earliest one in pre-order wins.
				if (RetNode !=null)
					break;
			}
			return RetNode;
		}

		public TreeNode NodeByName(string Name, TreeNode Node)
		{
			TreeNode RetNode = null;

			foreach(TreeNode Node1 in Node.Nodes)
			{
				if (Node1.Text.Equals(Name))
				{
					RetNode = Node1;
				}
				else
				{
					RetNode = this.NodeByName(Name, Node1);
				}
				if (RetNode !=null)
					break;
			}
			return RetNode;
		}
	}
}
