/*
 * xUnit tests for VirtualListController<Person> over a virtual-mode ListView. Besides FillRow, a
 * second handler logs each object a row is built for. They check that Fill sets VirtualListSize
 * and keeps its own copy of the list, and that rows are built only when the ListView asks for
 * them. They also check that read-back returns null instead of throwing, and that selection works
 * by index or by equal object and is reset by a new Fill.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Polenter.ListViewControllers.Tests
{
    public class VirtualListControllerTests : ListViewTestBase
    {
        private readonly VirtualListController<Person> _controller;
        /// <summary>
        /// Records, in order, the Data of every CreatingListViewItem call, so a test can see which
        /// rows were built and when.
        /// </summary>
        private readonly List<Person> _built = new List<Person>();

        public VirtualListControllerTests()
            : base(true)
        {
            _controller = new VirtualListController<Person>(ListView);
            _controller.CreatingListViewItem += FillRow;
            _controller.CreatingListViewItem += (s, e) => _built.Add(e.Data);
        }

        [Fact]
        public void Fill_SetsSizeKeepsCopyAndBuildsRowsOnRequest()
        {
            var people = new List<Person> { Ann, Bob, Cid };
            _controller.Fill(people);
            // Clearing the caller's list after Fill leaves the size at 3, so the controller keeps
            // its own copy.
            people.Clear();

            Assert.Equal(3, ListView.VirtualListSize);
            // _built is emptied right before Items[1] is read, so the single entry Bob shows that
            // indexing builds just that row on demand.
            _built.Clear();
            var row = ListView.Items[1];
            Assert.Equal(new[] { Bob }, _built);
            Assert.Equal("Bob", row.Text);
            Assert.Equal("42", row.SubItems[1].Text);
            var wrapper = Assert.IsType<ListItemWrapper<Person>>(ListView.Items[2].Tag);
            Assert.Same(Cid, wrapper.Data);
        }

        [Fact]
        public void ReadBack_NullBeforeFillAndOutsideList()
        {
            // Before Fill there is no list, so GetItems and GetItem return null rather than
            // throwing.
            Assert.Null(_controller.GetItems());
            Assert.Null(_controller.GetItem(0));
            _controller.Fill(new List<Person> { Ann, Bob });

            IList<Person> items = _controller.GetItems();
            Assert.Equal(new[] { Ann, Bob }, items);
            items.Clear();
            Assert.Equal(2, _controller.GetItems().Count);
            Assert.Equal(2, _controller.GetItemsCount());
            Assert.Same(Bob, _controller.GetItem(1));
            // Out-of-range indexes on either side return null here, where the static controller
            // throws ArgumentOutOfRangeException.
            Assert.Null(_controller.GetItem(2));
            Assert.Null(_controller.GetItem(-1));
            Assert.Equal(1, _controller.GetIndexOfItem(Bob));
            Assert.Equal(-1, _controller.GetIndexOfItem(new Person("Bob", 42)));
        }

        [Fact]
        public void SelectionChanged_SeesRefreshedCache()
        {
            _controller.Fill(new List<Person> { Ann, Bob, Cid });
            Person seen = null;
            _controller.SelectionChanged += (s, e) => seen = _controller.GetSelectedItem();

            // Selecting row 2 raises SelectionChanged, and the handler already sees Cid.
            ListView.Items[2].Selected = true;

            Assert.Same(Cid, seen);
            Assert.Equal(2, _controller.GetSelectedIndex());
            Assert.Equal(1, _controller.GetSelectedItemsCount());
            Assert.Equal(new[] { Cid }, _controller.GetSelectedItems());

            // A new Fill drops the old selection, so GetSelectedItems is null.
            _controller.Fill(new List<Person> { Bob });
            Assert.Null(_controller.GetSelectedItems());
        }

        [Fact]
        public void SelectItems_ByObjectsAndIndexes()
        {
            _controller.Fill(new List<Person> { Ann, Bob, Cid });

            // -1 is ignored, and rows 0 and 2 end up selected.
            _controller.SelectItems(new[] { -1, 0, 2 });
            Assert.Equal(new[] { Ann, Cid }, _controller.GetSelectedItems());

            // Selecting by objects replaces the earlier selection and matches the distinct Bob
            // copy, which is equal by name.
            _controller.SelectItems(new[] { new Person("Bob", 0) });
            Assert.Equal(new[] { Bob }, _controller.GetSelectedItems());

            // No arguments leaves Bob at index 1 selected.
            _controller.SelectItems();
            Assert.Equal(new[] { 1 }, _controller.GetSelectedIndexes().Cast<int>());
            _controller.ClearSelection();
            Assert.Equal(-1, _controller.GetSelectedIndex());
        }

        [Fact]
        public void FocusItem_FindsTheObjectsRow()
        {
            _controller.Fill(new List<Person> { Ann, Bob, Cid });

            // Focusing by object finds Bob's row in the virtual list.
            _controller.FocusItem(Bob);

            Assert.Same(Bob, _controller.GetFocusedItem());
        }
    }
}
