/*
 * xUnit tests for StaticListController<Person> over a normal ListView; each test starts from a
 * controller holding Ann and Bob with FillRow attached. They check that removal and index lookup
 * match objects by reference rather than Person.Equals, and that read-back lists are separate from
 * the controller's own. They also check that selection and focus can be set by object or index,
 * and that ListView events come back with the controller as sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Polenter.ListViewControllers.Tests
{
    public class StaticListControllerTests : ListViewTestBase
    {
        private readonly StaticListController<Person> _controller;

        public StaticListControllerTests()
            : base(false)
        {
            _controller = new StaticListController<Person>(ListView);
            _controller.CreatingListViewItem += FillRow;
            _controller.Fill(new List<Person> { Ann, Bob });
        }

        [Fact]
        public void FillAndAddItem_AddOneFilledRowPerObjectInOrder()
        {
            _controller.AddItem(Cid);

            Assert.Equal(new[] { "Ann", "Bob", "Cid" }, RowTexts());
            Assert.Equal("42", ListView.Items[1].SubItems[1].Text);
            // Each row's Tag holds a ListItemWrapper that links the object and its ListViewItem
            // both ways.
            var wrapper = Assert.IsType<ListItemWrapper<Person>>(ListView.Items[2].Tag);
            Assert.Same(Cid, wrapper.Data);
            Assert.Same(ListView.Items[2], wrapper.Item);
        }

        [Fact]
        public void UpdateItemMovesRowToEnd_UpdateItemAtKeepsPlace_BadIndexThrowsFirst()
        {
            // AddItem(Ann) gives Ann a second row, so the rows are Ann, Bob, Cid, Ann before the
            // update.
            _controller.AddItem(Cid);
            _controller.AddItem(Ann);
            Ann.Age = 32;
            _controller.UpdateItem(Ann);
            // The asserted order Bob, Cid, Ann, Ann shows the updated row leaving its place for
            // the end, and both Ann rows show age 32 because they share the same object.
            Assert.Equal(new[] { "Bob", "Cid", "Ann", "Ann" }, RowTexts());
            Assert.Equal("32", ListView.Items[2].SubItems[1].Text);
            Assert.Equal("32", ListView.Items[3].SubItems[1].Text);

            var bob2 = new Person("Bob", 50);
            // UpdateItemAt keeps the row at index 0 but swaps in bob2, a different object, which
            // GetItem then returns.
            _controller.UpdateItemAt(0, bob2);
            Assert.Equal("50", ListView.Items[0].SubItems[1].Text);
            Assert.Same(bob2, _controller.GetItem(0));

            // Index 4 equals the row count of four, so it is out of range, and the unchanged row
            // texts show nothing was touched before the exception.
            Assert.Throws<ArgumentOutOfRangeException>(() => _controller.UpdateItemAt(4, Ann));
            Assert.Equal(new[] { "Bob", "Cid", "Ann", "Ann" }, RowTexts());
        }

        [Fact]
        public void RemoveItemByReference_RemoveItemAt_ClearDropsRowsAndSelection()
        {
            _controller.AddItem(Cid);
            _controller.AddItem(Ann);
            // A new Person equal to Ann by name is not removed, because removal matches by
            // reference, so the count stays 4.
            _controller.RemoveItem(new Person("Ann", 31));
            Assert.Equal(4, _controller.GetItemsCount());
            // Only one of the two Ann rows goes, the first at index 0.
            _controller.RemoveItem(Ann);
            Assert.Equal(new[] { "Bob", "Cid", "Ann" }, RowTexts());
            _controller.RemoveItemAt(1);
            Assert.Equal(new[] { "Bob", "Ann" }, RowTexts());

            ListView.Items[0].Selected = true;
            Assert.NotNull(_controller.GetSelectedItems());
            // After Clear the selection read-back is null, not an empty list.
            _controller.Clear();
            Assert.Empty(ListView.Items);
            Assert.Null(_controller.GetSelectedItems());
            Assert.Null(_controller.GetSelectedItem());
        }

        [Fact]
        public void ReadBack_CopiesByReferenceAndThrowsOutsideList()
        {
            IList<Person> items = _controller.GetItems();
            Assert.Equal(new[] { Ann, Bob }, items);
            // GetItems hands back a separate list: clearing it leaves the controller's count at 2.
            items.Clear();
            Assert.Equal(2, _controller.GetItemsCount());
            Assert.Same(Bob, _controller.GetItem(1));
            Assert.Throws<ArgumentOutOfRangeException>(() => _controller.GetItem(2));
            Assert.Equal(1, _controller.GetIndexOfItem(Bob));
            // -1 for an equal but distinct Person again shows lookup by reference.
            Assert.Equal(-1, _controller.GetIndexOfItem(new Person("Bob", 42)));
        }

        [Fact]
        public void SelectionChanged_SeesRefreshedCache()
        {
            // Before any selection GetSelectedItems is null and GetSelectedIndex is -1.
            Assert.Null(_controller.GetSelectedItems());
            Assert.Equal(-1, _controller.GetSelectedIndex());
            var seen = new List<Person>();
            object sender = null;
            _controller.SelectionChanged += (s, e) =>
            {
                sender = s;
                seen.Add(_controller.GetSelectedItem());
            };

            // Setting Selected on a row raises SelectionChanged at once, and the handler already
            // sees Bob, so the selection cache is refreshed before the event is raised.
            ListView.Items[1].Selected = true;

            Assert.Same(_controller, sender);
            Assert.Equal(new[] { Bob }, seen);
            Assert.Equal(1, _controller.GetSelectedIndex());
            Assert.Equal(new[] { 1 }, _controller.GetSelectedIndexes().Cast<int>());
            Assert.Equal(1, _controller.GetSelectedItemsCount());
            IList<Person> selected = _controller.GetSelectedItems();
            Assert.Equal(new[] { Bob }, selected);
            // Clearing the returned list leaves the controller's selection intact.
            selected.Clear();
            Assert.Single(_controller.GetSelectedItems());
        }

        [Fact]
        public void SelectFromCode()
        {
            _controller.AddItem(Cid);
            // Selecting by objects picks Cid's row for an equal but distinct Person, unlike
            // RemoveItem. The result comes back in row order, not argument order.
            _controller.SelectItems(new[] { new Person("Cid", 0), Ann });
            Assert.Equal(new[] { Ann, Cid }, _controller.GetSelectedItems());
            _controller.ClearSelection();
            Assert.Equal(0, _controller.GetSelectedItemsCount());

            // -1 is skipped and index 1 is selected. The call with no arguments that follows
            // leaves Bob selected rather than clearing.
            _controller.SelectItems(new[] { -1, 1 });
            _controller.SelectItems();
            Assert.Equal(new[] { Bob }, _controller.GetSelectedItems());

            // InvertSelection flips every row: Bob off, Ann and Cid on.
            _controller.InvertSelection();
            Assert.Equal(new[] { Ann, Cid }, _controller.GetSelectedItems());
            // A null sequence clears the selection.
            _controller.SelectItems((IEnumerable<Person>)null);
            Assert.Equal(0, _controller.GetSelectedItemsCount());
        }

        [Fact]
        public void FocusItem_AndFocusIsRecordedOnLeave()
        {
            _controller.AddItem(Cid);
            _controller.FocusItem(Bob);
            Assert.Same(Bob, _controller.GetFocusedItem());
            // FocusItem(-1) leaves the focus on Bob, and index 2 is Cid after AddItem.
            _controller.FocusItem(-1);
            Assert.Same(Bob, _controller.GetFocusedItem());
            _controller.FocusItem(2);
            Assert.Same(Cid, _controller.GetFocusedItem());

            // Raising Leave makes the controller store the focused object in its non-public
            // FocusedItem property, which is read here by reflection.
            Raise("OnLeave");
            object recorded = typeof(ListControllerBase<Person>)
                .GetProperty("FocusedItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_controller);
            Assert.Same(Cid, recorded);
        }

        [Fact]
        public void ClickAndDoubleClick_AreRaisedWithControllerAsSender()
        {
            var senders = new List<string>();
            _controller.Click += (s, e) => senders.Add(s == _controller ? "click" : "?");
            _controller.DoubleClick += (s, e) => senders.Add(s == _controller ? "double" : "?");

            // The ListView's Click and DoubleClick come back from the controller with the
            // controller as sender, in the order raised.
            Raise("OnClick");
            Raise("OnDoubleClick");

            Assert.Equal(new[] { "click", "double" }, senders);
        }
    }
}
