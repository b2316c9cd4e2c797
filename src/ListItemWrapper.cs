using System.Windows.Forms;
namespace Polenter.ListViewControllers
{
    /// <summary>
    /// this class stores additional data in the Tag of ListViewItems
    /// </summary>
    public class ListItemWrapper<T>
    {
        #region fields
        /// <summary>
        /// Instances are stored in ListViewItem.Tag. Both controllers cast every row's Tag to this
        /// type, so any row added to the ListView without a wrapper breaks those casts.
        /// </summary>
        private T _data;
        private ListViewItem _item;
        #endregion
        #region ctor
        /// <summary>
        /// create a new wrapper
        /// </summary>
        public ListItemWrapper()
        {
        }
        #endregion
        #region properties

        /// <summary>
        /// user data
        /// </summary>
        public T Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        /// <summary>
        /// corresponding item of ListView
        /// </summary>
        public ListViewItem Item
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
            }
        }

        #endregion
    }
}
