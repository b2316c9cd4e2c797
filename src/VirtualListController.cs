using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace Polenter.ListViewControllers
{
    /// <summary>
    /// controller for a virtual <see cref="ListView"/>
    /// </summary>
    /// <typeparam name="T">type of the stored object</typeparam>
    public class VirtualListController<T> : ListControllerBase<T> where T : class
    {
        #region fields
        private IList<T> _items;
        #endregion

        #region ctor
        public VirtualListController(ListView listView)
            : base(listView)
        {
            // RetrieveVirtualItem is raised whenever the ListView needs a row, so
            // CreatingListViewItem runs each time a row is requested, not once per object.
            ListView.RetrieveVirtualItem += ListView_RetrieveVirtualItem;
        }
        #endregion

        #region methods of this class
        /// <summary>
        /// stores the <paramref name="items"/> in this 
        /// controller (make a copy of the references 
        /// to the list)
        /// </summary>
        public void Fill(IList<T> items)
        {
            ClearList();
            // A null list throws from the List<T> constructor after the selection cache is already
            // cleared. The size is set after the copy so that rows requested from now on read the
            // new list.
            _items = new List<T>(items);
            ListView.VirtualListSize = _items.Count;
        }
        #endregion
        #region event handling
        private void ListView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            ListViewItem item = new ListViewItem();
            // An index outside the stored list gives null data, and the row is still built around
            // it.
            T data = GetItem(e.ItemIndex);
            //wrapp up the user data and the corresponding ListViewItem
            var wrapper = new ListItemWrapper<T>();
            wrapper.Data = data;
            wrapper.Item = item;
            //set the ListViewItem.Tag property to wrapper
            item.Tag = wrapper;
            //raise the event CreatingListViewItem to fill out the item by setting
            //the Text for each column etc.
            OnCreatingListViewItem(wrapper);
            //set the ListViewItem
            e.Item = item;
        }
        #endregion
        #region overrided methods of base class

        /// <summary>
        /// returns the items
        /// </summary>
        protected override IList<T> GetItemsCore()
        {
            return _items;
        }

        /// <summary>
        /// returns the item at the given <paramref name="index"/>
        /// </summary>
        protected override T GetItemCore(int index)
        {
            // _items stays null until Fill is called, so every index gives null until then.
            if ((_items == null) || (index >= _items.Count) || (index < 0))
            {
                return null;
            }
            return _items[index];
        }

        /// <summary>
        /// gets the selected items
        /// </summary>
        protected override IList<T> GetSelectedItemsCore()
        {
            if (SelectedItems != null)
            {
                return SelectedItems;
            }
            IList<T> returnValue = new List<T>(GetSelectedItemsCount());

            foreach (int index in ListView.SelectedIndices)
            {
                ListViewItem listItem = ListView.Items[index];
                // Each selected row comes through RetrieveVirtualItem, so its Tag is the wrapper
                // built in the handler above.
                returnValue.Add(((ListItemWrapper<T>)listItem.Tag).Data);
            }
            return returnValue;
        }
        #endregion


    }
}
