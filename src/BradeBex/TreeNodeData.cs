/*
 * One row of an analysis tree shown in a grid: the object it stands for, its depth in the tree
 * and its cell texts by column name.
 */
using System.Collections.Generic;

namespace BradeBex
{
    public class TreeNodeData
    {
        private object _dataObject = null;
        private int _indentLevel = 0;
        private Dictionary<string, string> _items = new Dictionary<string, string>();

        public TreeNodeData()
        {
        }

        public object DataObject
        {
            get { return _dataObject; }
            set { _dataObject = value; }
        }

        public int IndentLevel
        {
            get { return _indentLevel; }
            set { _indentLevel = value; }
        }

        /// <summary>
        /// Cell texts by column name.
        /// </summary>
        public IDictionary<string, string> Items
        {
            get { return _items; }
        }
    }
}
