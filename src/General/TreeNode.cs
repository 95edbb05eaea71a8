using System.Collections;

namespace BradeBex.General
{
    /// <summary>
    /// A node of a tree: a parent, an ordered list of children and links to the siblings.
    /// </summary>
    public class TreeNode : IEnumerable
    {
        private TreeNode _parent;
        private TreeNode _firstNode;
        private TreeNode _nextNode;
        private TreeNode _previousNode;
        private int _childCount;

        public TreeNode Parent
        {
            get { return _parent; }
        }

        public TreeNode FirstNode
        {
            get { return _firstNode; }
        }

        public TreeNode NextNode
        {
            get { return _nextNode; }
        }

        public TreeNode PreviousNode
        {
            get { return _previousNode; }
        }

        public int ChildCount
        {
            get { return _childCount; }
        }

        public virtual string Label
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Appends the node as the last child.
        /// </summary>
        public void AddChild(TreeNode node)
        {
            node._parent = this;
            if (null == _firstNode)
                _firstNode = node;
            else
                _firstNode.LastSibling.Link(node);
            ++_childCount;
        }

        /// <summary>
        /// Appends the node after the last sibling of this one, under the same parent.
        /// </summary>
        public void AddSibling(TreeNode node)
        {
            if (null != _parent)
                _parent.AddChild(node);
            else
                LastSibling.Link(node);
        }

        private TreeNode LastSibling
        {
            get
            {
                TreeNode node = this;
                while (null != node._nextNode)
                    node = node._nextNode;
                return node;
            }
        }

        private void Link(TreeNode node)
        {
            _nextNode = node;
            node._previousNode = this;
        }

        /// <summary>
        /// This node, then its children and its following siblings, depth first.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            yield return this;
            if (null != _firstNode)
            {
                foreach (TreeNode node in _firstNode)
                    yield return node;
            }
            if (null != _nextNode)
            {
                foreach (TreeNode node in _nextNode)
                    yield return node;
            }
        }
    }
}
