using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace Polenter.ListViewControllers
{
    /// <summary>
    /// base class for controllers filling a <see cref="ListView"/>
    /// </summary>
    /// <typeparam name="T">type of objects stored in the list</typeparam>
    public abstract class ListControllerBase<T> where T : class
    {
        #region fields
        /// <summary>
        /// Every member dereferences this field, so a null ListView passed to the constructor
        /// throws at the first subscription below.
        /// </summary>
        private readonly ListView _listView;
        private T _selectedItem;
        private T _focusedItem;
        /// <summary>
        /// Cached list of selected objects. It stays null until the first SelectedIndexChanged and
        /// again after ClearList, and is replaced whenever the selection changes.
        /// </summary>
        private IList<T> _selectedItems;
        private EventHandler _selectionChangedCore;
        private EventHandler _clickCore;
        private EventHandler _doubleClickCore;
        private ListItemWrapperEventHandler<T> _creatingListViewItem;
        #endregion
        #region ctor
        /// <summary>
        /// These handlers are attached here and never detached by this class, so the ListView keeps
        /// the controller reachable for as long as the ListView lives.
        /// </summary>
        protected ListControllerBase(ListView listView)
        {
            _listView = listView;
            _listView.Click += Listview_Click;
            _listView.DoubleClick += Listview_DoubleClick;
            _listView.SelectedIndexChanged += ListView_SelectedIndexChanged;
            // Focus is recorded when the list is left, so FocusedItem still holds the object after
            // another control takes focus.
            _listView.Leave += delegate { OnLeave(); };
        }

        /// <summary>
        /// Implemented in derrived classes. 
        /// Must return collection of all stored objects
        /// </summary>
        protected abstract IList<T> GetItemsCore();

        /// <summary>
        /// Implemented in derrived classes. 
        /// Must return object for given <paramref name="index"/>
        /// </summary>
        protected abstract T GetItemCore(int index);

        /// <summary>
        /// Implemented in derrived classes. 
        /// Must return collection of selected objects. 
        /// </summary>
        protected abstract IList<T> GetSelectedItemsCore();
        #endregion
        #region helper methods & properties
        /// <summary>
        /// corresponding <see cref="ListView"/>
        /// </summary>
        protected ListView ListView
        {
            get
            {
                return _listView;
            }
        }

        #endregion
        #region event DoubleClick

        /// <summary>
        /// occurs when item is double clicked with the mouse
        /// </summary>
        public event EventHandler DoubleClick
        {
            add
            {
                // Adding to a null field yields the new handler alone. Removing the last
                // handler sets the field back to null, which OnDoubleClick checks.
                _doubleClickCore += value;
            }
            remove
            {
                _doubleClickCore -= value;
            }
        }
        #endregion
        #region event Click

        /// <summary>
        /// occurs when item is clicked with the mouse
        /// </summary>
        public event EventHandler Click
        {
            add
            {
                _clickCore += value;
            }
            remove
            {
                _clickCore -= value;
            }
        }
        #endregion

        #region methods for querying the ListView
        /// <summary>
        /// gets the number of items displayed in list
        /// </summary>
        public int GetItemsCount()
        {
            return _listView.Items.Count;
        }

        /// <summary>
        /// gets the number of selected items
        /// </summary>
        public int GetSelectedItemsCount()
        {
            return _listView.SelectedIndices.Count;
        }

        /// <summary>
        /// gets the indexes of all selected items
        /// </summary>
        public ListView.SelectedIndexCollection GetSelectedIndexes()
        {
            return _listView.SelectedIndices;
        }

        /// <summary>
        /// gets the the index of selected items 
        /// </summary>
        public int GetSelectedIndex()
        {
            // Returns the first entry of SelectedIndices, or -1 when nothing is selected.
            if (_listView.SelectedIndices.Count > 0)
                return _listView.SelectedIndices[0];
            return -1;
        }

        /// <summary>
        /// gets the focused item or null if there is no focused item
        /// </summary>
        public T GetFocusedItem()
        {
            ListViewItem item = _listView.FocusedItem;
            if (item != null)
            {
                // The row index is mapped through GetItem, so an index outside the stored list
                // gives null in the virtual controller.
                return GetItem(item.Index);
            }
            return null;
        }

        /// <summary>
        /// Gets or sets a value that controls whether multiple Objects can be selected. 
        /// </summary>
        public bool MultiSelect
        {
            get
            {
                return _listView.MultiSelect;
            }
            set
            {
                _listView.MultiSelect = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the selected item in the 
        /// ListView control remains highlighted when the ListView control loses
        /// focus.
        /// </summary>
        public bool HideSelection
        {
            get
            {
                return _listView.HideSelection;
            }
            set
            {
                _listView.HideSelection = value;
            }
        }


        /// <summary>
        /// clear the selection of this ListView
        /// </summary>
        public void ClearSelection()
        {
            // Cleared by index, as a virtual ListView offers no SelectedItems.
            _listView.SelectedIndices.Clear();
        }

        /// <summary>
        /// gets the index of the given item or -1 if item 
        /// is not in the ListView
        /// </summary>
        public int GetIndexOfItem(T item)
        {
            if (item != null)
            {
                // This is a linear scan that matches by reference, so an equal but distinct object
                // gives -1. In virtual mode, reading Items[i] raises RetrieveVirtualItem, and with
                // it CreatingListViewItem, for every row visited.
                for (int i = 0; i < _listView.Items.Count; i++)
                {
                    ListViewItem lvi = _listView.Items[i];
                    if (object.ReferenceEquals(GetItem(lvi.Index), item))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        #region focus items
        /// <summary>
        /// focus the item with the specified index
        /// </summary>
        public void FocusItem(int index)
        {
            // Negative indexes are ignored, so the -1 returned by GetIndexOfItem or
            // GetSelectedIndex is harmless. An index at or past the row count throws from the
            // Items indexer.
            if (index >= 0)
            {
                _listView.Items[index].Focused = true;
            }
        }

        /// <summary>
        /// focus the specified item, if it's in the ListView
        /// </summary>
        public void FocusItem(T item)
        {
            int i = GetIndexOfItem(item);
            if (i >= 0) FocusItem(i);
        }
        #endregion

        #region select items
        /// <summary>
        /// select the specified items by checking
        /// whether the item in the ListView contain 
        /// the given item
        /// </summary>
        public void SelectItems(IEnumerable<T> items)
        {
            // A null argument selects nothing. Unlike GetIndexOfItem, Contains compares with
            // Equals rather than by reference.
            List<T> store = items == null ? new List<T>() : new List<T>(items);
            _listView.BeginUpdate();
            ClearSelection();
            for (int i = 0; i < _listView.Items.Count; i++)
            {
                ListViewItem lvi = _listView.Items[i];
                // Every row's Tag must be a ListItemWrapper<T>. A row added without one makes this
                // cast throw.
                T item = ((ListItemWrapper<T>)lvi.Tag).Data;
                if (store.Contains(item))
                {
                    lvi.Selected = true;
                }
            }
            _listView.EndUpdate();
        }
        /// <summary>
        /// Select the selected items 
        /// </summary>
        public void SelectItems()
        {
            // Reapplies the cached selection. After ClearList (for example from Clear or Fill)
            // SelectedItems is null, so this call only clears the selection.
            SelectItems(SelectedItems);
        }

        /// <summary>
        /// selects items at specified indexes
        /// </summary>
        public void SelectItems(IEnumerable<int> indexes)
        {
            _listView.BeginUpdate();
            ClearSelection();
            // Each index rescans all rows, so the cost is indexes times rows. Negative indexes are
            // skipped and indexes past the end select nothing. A null sequence throws here, after
            // the selection has already been cleared.
            foreach (int index in indexes)
            {
                if (index >= 0)
                {
                    for (int i = 0; i < _listView.Items.Count; i++)
                    {
                        ListViewItem lvi = _listView.Items[i];
                        if (lvi.Index == index)
                        {
                            lvi.Selected = true;
                            break;
                        }
                    }
                }
            }
            _listView.EndUpdate();
        }

        /// <summary>
        /// occurs when the collection of selected items is changed
        /// </summary>
        public event EventHandler SelectionChanged
        {
            add
            {
                _selectionChangedCore += value;
            }
            remove
            {
                _selectionChangedCore -= value;
            }
        }
        #endregion
        #endregion
        #region methods for modyfing the ListView
        /// <summary>
        /// clears the items of the ListView and removes the items
        /// from the internal inventory
        /// </summary>
        public void Clear()
        {
            // Only the cached selection is reset. The focused object is kept.
            ClearList();
            _listView.Items.Clear();
        }

        /// <summary>
        /// prepare the ListView for adding new items.
        /// </summary>
        public void BeginUpdate()
        {
            _listView.BeginUpdate();
        }

        /// <summary>
        /// finish the adding of new items
        /// </summary>
        public void EndUpdate()
        {
            _listView.EndUpdate();
        }
        #endregion
        #region event handling

        #region event Click
        private void Listview_Click(object sender, System.EventArgs e)
        {
            OnClick();
        }
        /// <summary>
        /// called when the item is clicked with the mouse
        /// </summary>
        protected virtual void OnClick()
        {
            if (_clickCore != null)
            {
                _clickCore(this, System.EventArgs.Empty);
            }
        }
        #endregion

        #region event DoubleClick
        private void Listview_DoubleClick(object sender, System.EventArgs e)
        {
            OnDoubleClick();
        }
        /// <summary>
        /// called when the item is double clicked with the mouse
        /// </summary>
        protected virtual void OnDoubleClick()
        {
            if (_doubleClickCore != null)
            {
                _doubleClickCore(this, System.EventArgs.Empty);
            }
        }
        #endregion
        #endregion
        #region propeties & methods to use in derived classes
        /// <summary>
        /// The complete list of items
        /// (references to the list that is returned are copied to 
        /// avoid errors by modifing).
        /// </summary>
        public IList<T> GetItems()
        {
            IList<T> list = GetItemsCore();
            // A null list passes through, as in the virtual controller before Fill. Otherwise the
            // caller gets a copy, so changing it leaves the stored list untouched.
            if (list == null) return null;
            return new List<T>(list);
        }

        /// <summary>
        /// returns the item of the given index
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// thrown when the index doesn't exists
        /// </exception>
        /// 
        public T GetItem(int index)
        {
            // Out-of-range behaviour depends on the override: the virtual controller returns null,
            // while the static one lets the Items indexer throw.
            return GetItemCore(index);
        }

        #region event CreatingListViewItem
        /// <summary>
        /// occurs when a item is displayed in ListView
        /// </summary>
        public event ListItemWrapperEventHandler<T> CreatingListViewItem
        {
            add
            {
                _creatingListViewItem += value;
            }
            remove
            {
                _creatingListViewItem -= value;
            }
        }

        #endregion

        #region property SelectedItem

        /// <summary>
        /// returns the selected item or null if there is no item selected
        /// </summary>
        public T GetSelectedItem()
        {
            // This returns the value cached at the last SelectedIndexChanged; it is not a fresh
            // read of the ListView.
            return SelectedItem;
        }

        /// <summary>
        /// used to manually set the selected item 
        /// </summary>
        protected T SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
            }
        }
        /// <summary>
        /// used to manually set the focused item
        /// </summary>
        protected T FocusedItem
        {
            get
            {
                return _focusedItem;
            }
            set
            {
                _focusedItem = value;
            }
        }
        #endregion
        #region property SelectedItems
        /// <summary>
        /// returns a list of selected items
        /// </summary>
        public IList<T> GetSelectedItems()
        {
            // Returns null before the first selection change; otherwise a copy the caller may
            // modify freely.
            if (_selectedItems == null) return null;
            return new List<T>(_selectedItems);
        }

        /// <summary>
        /// if the property <see cref="ListView.SelectedItems"/>
        /// is not null, this value is returned, else collection
        /// is gotten from GetSelectedItemsCore()
        /// </summary>
        protected System.Collections.Generic.IList<T> SelectedItems
        {
            get
            {
                return _selectedItems;
            }
        }
        #endregion
        #region method ClearList
        /// <summary>
        /// clears the inventory of items
        /// </summary>
        protected void ClearList()
        {
            // The focused object and the rows themselves are not touched.
            _selectedItem = null;
            _selectedItems = null;
        }
        #endregion
        #region method OnCreatingListViewItem
        /// <summary>
        /// called internally when a new item is displayed 
        /// </summary>
        protected void OnCreatingListViewItem(ListItemWrapper<T> wrapper)
        {
            if (_creatingListViewItem != null)
            {
                // The args carry the same ListViewItem as the row, so handlers fill the columns by
                // changing args.Item. Assigning a different Item or Data to the args does not
                // change the row.
                ListItemWrapperEventArgs<T> args = new ListItemWrapperEventArgs<T>(wrapper.Data);
                args.Item = wrapper.Item;
                _creatingListViewItem(this, args);
            }
        }
        #endregion
        #region listview event handling

        private void ListView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The cache is refreshed before SelectionChanged subscribers run, so GetSelectedItem
            // and GetSelectedItems already give the new selection inside their handlers.
            OnSelectedIndexChanged();
            if (_selectionChangedCore != null)
            {
                _selectionChangedCore(this, System.EventArgs.Empty);
            }
        }
        private void OnSelectedIndexChanged()
        {
            T newSelectedItem = null;
            if (_listView.SelectedIndices.Count > 0)
            {
                // The first selected row determines SelectedItem when several rows are selected.
                int i = _listView.SelectedIndices[0];
                newSelectedItem = GetItem(i);
            }

            if (!object.ReferenceEquals(newSelectedItem, _selectedItem))
            {
                _selectedItem = newSelectedItem;
            }
            //retrieve all selected items from Listview
            _selectedItems = null;
            // The reset to null just above is needed, because both overrides of
            // GetSelectedItemsCore return SelectedItems unchanged while it is non-null; without
            // the reset the old selection would be kept forever.
            _selectedItems = GetSelectedItemsCore();
        }
        private void OnLeave()
        {
            // Stores null when no row has focus.
            _focusedItem = GetFocusedItem();
        }
        #endregion
        #endregion
    }
}
