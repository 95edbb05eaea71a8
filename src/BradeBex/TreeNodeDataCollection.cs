/*
 * Gives bound controls a minimal IBindingList of TreeNodeData items stored in an untyped
 * ArrayList. It reports no sorting, searching or change notification, and its sort and index
 * members do nothing, so controls see changes only when they read the list again. A bound grid
 * adds rows through AddNew, which creates and appends a default item.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace BradeBex
{
    public class TreeNodeDataCollection : IBindingList
    {
        private ArrayList _items;

        public event ListChangedEventHandler ListChanged = null;

        public TreeNodeDataCollection()
        {
            _items = new ArrayList();
        }

        /// <summary>
        /// The typed indexer casts on read, so an item of another type added through Add, Insert or
        /// the IList indexer throws InvalidCastException here.
        /// </summary>
        public TreeNodeData this[int index]
        {
            get { return (TreeNodeData)_items[index]; }
            set { _items[index] = value; }
        }
        #region IBindingList Members

        public void AddIndex(PropertyDescriptor property)
        {
        }

        public bool AllowNew
        {
            get { return true; }
        }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
        }

        public PropertyDescriptor SortProperty
        {
            get { return null; }
        }

        public int Find(PropertyDescriptor property, object key)
        {
            return 0;
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

        public bool IsSorted
        {
            get { return false; }
        }

        /// <summary>
        /// Because AllowRemove is false, bound grids do not offer row deletion; code can still
        /// remove items through Remove, Clear or the IList RemoveAt.
        /// </summary>
        public bool AllowRemove
        {
            get { return false; }
        }

        public bool SupportsSearching
        {
            get { return false; }
        }

        public ListSortDirection SortDirection
        {
            get { return ListSortDirection.Ascending; }
        }

        public bool SupportsChangeNotification
        {
            get { return false; }
        }

        public void RemoveSort()
        {
        }


        /// <summary>
        /// The item joins the list at once and is returned for the caller to fill in; nothing here
        /// removes it if the new row is abandoned.
        /// </summary>
        public object AddNew()
        {
            TreeNodeData newData = new TreeNodeData();
            _items.Add(newData);
            return newData;
        }

        public bool AllowEdit
        {
            get { return true; }
        }

        public void RemoveIndex(PropertyDescriptor property)
        {
        }

        #endregion

        #region IList Members

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// This untyped indexer, used by binders, accepts and returns any object, unlike the typed
        /// one.
        /// </summary>
        object IList.this[int index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }

        public void RemoveAt(int index)
        {
        }

        public void Insert(int index, object value)
        {
            _items.Insert(index, value);
        }

        void IList.RemoveAt(int index)
        {
            _items.RemoveAt(index);
        }

        void IList.Insert(int index, object value)
        {
            _items.Insert(index, value);
        }

        public void Remove(object value)
        {
            _items.Remove(value);
        }

        public bool Contains(object value)
        {
            return _items.Contains(value);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public int IndexOf(object value)
        {
            return _items.IndexOf(value);
        }

        /// <summary>
        /// Returns the new item's index, as IList requires.
        /// </summary>
        public int Add(object value)
        {
            return _items.Add(value);
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        #endregion

        #region ICollection Members

        public bool IsSynchronized
        {
            get { return false; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public void CopyTo(Array array, int index)
        {
            _items.CopyTo(array, index);
        }

        /// <summary>
        /// Shares the inner list's lock object, so locking on either one takes the same lock.
        /// </summary>
        public object SyncRoot
        {
            get { return _items.SyncRoot; }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Enumerates the inner list directly, so changing the collection during a foreach makes
        /// the next MoveNext throw InvalidOperationException.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion
    }
}
