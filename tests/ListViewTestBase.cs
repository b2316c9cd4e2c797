using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Polenter.ListViewControllers.Tests
{
    /// <summary>
    /// a shown Form holding one ListView in Details view, and three sample people
    /// </summary>
    public abstract class ListViewTestBase : IDisposable
    {
        protected readonly Form Form = new Form();
        protected readonly ListView ListView = new ListView();
        protected readonly Person Ann = new Person("Ann", 31);
        protected readonly Person Bob = new Person("Bob", 42);
        protected readonly Person Cid = new Person("Cid", 23);

        protected ListViewTestBase(bool virtualMode)
        {
            ListView.View = View.Details;
            ListView.VirtualMode = virtualMode;
            ListView.Dock = DockStyle.Fill;
            ListView.Columns.Add("Name");
            ListView.Columns.Add("Age");
            Form.Controls.Add(ListView);
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// the CreatingListViewItem handler a program would write
        /// </summary>
        protected static void FillRow(object sender, ListItemWrapperEventArgs<Person> e)
        {
            e.Item.SubItems.Clear();
            e.Item.Text = e.Data.Name;
            e.Item.SubItems.Add(e.Data.Age.ToString());
        }

        protected string[] RowTexts()
        {
            return Enumerable.Range(0, ListView.Items.Count).Select(i => ListView.Items[i].Text).ToArray();
        }

        /// <summary>
        /// raises an event of the ListView through its protected On... method, as a user would
        /// </summary>
        protected void Raise(string onMethod)
        {
            typeof(Control).GetMethod(onMethod, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(ListView, new object[] { EventArgs.Empty });
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }
}
