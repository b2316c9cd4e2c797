using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace Polenter.ListViewControllers
{
    /// <summary>
    /// controller for a static <see cref="ListView"/>
    /// </summary>
    /// <typeparam name="T">type of the stored object</typeparam>
    public class StaticListController<T> : ListControllerBase<T> where T : class
    {
        public StaticListController(ListView listView)
            : base(listView)
        {
        }

        /// <summary>
        /// implementation of the base class method
        /// </summary>
        protected override IList<T> GetItemsCore()
        {
            // Builds a new list in row order on every call.
            IList<T> returnValue = new List<T>();
            foreach (ListViewItem item in ListView.Items)
            {
                returnValue.Add(((ListItemWrapper<T>)item.Tag).Data);
            }

            return returnValue;
        }

        /// <summary>
        /// implementation of the base class method
        /// </summary>
        protected override T GetItemCore(int index)
        {
            // A bad index throws ArgumentOutOfRangeException here; unlike the virtual controller,
            // no null is returned.
            ListViewItem item = ListView.Items[index];
            return ((ListItemWrapper<T>)item.Tag).Data;
        }

        /// <summary>
        /// add the new item to the <see cref="ListView"/>
        /// </summary>
        public void AddItem(T item)
        {
            var wrapper = new ListItemWrapper<T>();
            wrapper.Data = item;
            var lvi = new ListViewItem();
            wrapper.Item = lvi;
            lvi.Tag = wrapper;
            // The row is added before the event is raised, so handlers see an item that already
            // belongs to the ListView and has a valid Index.
            ListView.Items.Add(lvi);
            OnCreatingListViewItem(wrapper);
        }

        /// <summary>
        /// display the data because some properties of the 
        /// object are modified
        /// </summary>
        public void UpdateItem(T item)
        {
            // Matching is by reference, and every matching row is rebuilt. Each rebuilt row is
            // appended at the end of the list, unlike UpdateItemAt, which keeps the position.
            foreach (ListViewItem lvi in ListView.Items)
            {
                var wrapper = (ListItemWrapper<T>)lvi.Tag;
                if (object.ReferenceEquals(wrapper.Data, item))
                {
                    //remove the ListViewItem
                    ListView.Items.Remove(lvi);
                    //delete the Tag, because we assume that the
                    //user has created it.
                    lvi.Tag = null;
                    //create a new wrapper around the user-item
                    wrapper = new ListItemWrapper<T>();
                    wrapper.Data = item;
                    wrapper.Item = lvi;
                    lvi.Tag = wrapper;
                    //add the LVI to the ListView
                    ListView.Items.Add(lvi);
                    //redisplay the item
                    OnCreatingListViewItem(wrapper);
                }
            }
        }

        /// <summary>
        /// display the data because some properties of the 
        /// item at given <paramref name="index"/> 
        /// are modified
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// thrown when item with given index doesn't exists
        /// </exception>
        public void UpdateItemAt(int index, T item)
        {
            // An out-of-range index throws here, before the list is changed.
            ListViewItem lvi = ListView.Items[index];
            //remove the ListViewItem
            ListView.Items.RemoveAt(index);

            //delete the Tag, because we assume that the
            //user has created it.
            lvi.Tag = null;

            //create a new wrapper around the user-item
            var wrapper = new ListItemWrapper<T>();
            wrapper.Data = item;
            wrapper.Item = lvi;
            lvi.Tag = wrapper;
            //insert the LVI to the ListView at the same position
            ListView.Items.Insert(index, lvi);
            //redisplay the item
            OnCreatingListViewItem(wrapper);
        }

        /// <summary>
        /// removes the specified data item from the ListView
        /// </summary>
        public void RemoveItem(T item)
        {
            foreach (ListViewItem lvi in ListView.Items)
            {
                // Only the first row holding this exact reference is removed. If no row matches,
                // nothing happens.
                if (object.ReferenceEquals(((ListItemWrapper<T>)lvi.Tag).Data, item))
                {
                    ListView.Items.Remove(lvi);
                    break;
                }
            }
        }

        /// <summary>
        /// removes item at specified index from the ListView
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// thrown when item with given index doesn't exists
        /// </exception>
        public void RemoveItemAt(int index)
        {
            ListView.Items.RemoveAt(index);
        }

        /// <summary>
        /// fill the ListView with the given items. The method makes a copy
        /// only of the references.
        /// </summary>
        public void Fill(IList<T> items)
        {
            // A null list throws at the foreach, after the rows and the selection cache have
            // already been cleared.
            ListView.BeginUpdate();
            Clear();
            foreach (T item in items)
            {
                AddItem(item);
            }
            ListView.EndUpdate();
        }

        /// <summary>
        /// invert the selection
        /// </summary>
        public void InvertSelection()
        {
            ListView.BeginUpdate();
            foreach (ListViewItem listItem in ListView.Items)
            {
                // Each toggle changes one row's selection and so raises SelectedIndexChanged,
                // which rebuilds the selection cache and raises SelectionChanged once per row.
                listItem.Selected = !listItem.Selected;
            }
            ListView.EndUpdate();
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
            // The capacity is preset to the number of selected rows, which is also the final
            // count.
            IList<T> returnValue = new List<T>(GetSelectedItemsCount());

            foreach (ListViewItem item in ListView.SelectedItems)
            {
                returnValue.Add(((ListItemWrapper<T>)item.Tag).Data);
            }
            return returnValue;
        }
    }
}
