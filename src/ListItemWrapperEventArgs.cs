/*
 * Carries one data object and the ListViewItem that shows it to handlers of CreatingListViewItem.
 * The constructor sets only the data, so OnCreatingListViewItem copies the wrapper's Item in
 * afterwards, and handlers fill that same item's text.
 */
using System.Windows.Forms;
namespace Polenter.ListViewControllers
{
    [System.SerializableAttribute()]
    public class ListItemWrapperEventArgs<T> : System.EventArgs
    {
        #region fields
        /// <summary>
        /// Null until assigned through Item, as the constructor leaves it unset.
        /// </summary>
        private ListViewItem _item;
        private T _data;
        #endregion
        /// <summary>
        /// creates a new instance of this object
        /// </summary>
        public ListItemWrapperEventArgs(T data)
        {
            _data = data;
        }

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
