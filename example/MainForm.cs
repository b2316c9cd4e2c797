/*
 * Builds a window that shows the same four cities twice: once in a normal ListView driven by a
 * StaticListController, and once in a virtual-mode ListView driven by a VirtualListController.
 * Both controllers share one CreatingListViewItem handler that writes a City into a row. Each
 * controller's SelectionChanged puts the selected city into the window title. Both handlers are
 * attached before Fill is called.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Polenter.ListViewControllers.Example
{
    /// <summary>
    /// one window with a static and a virtual list of the same cities
    /// </summary>
    public class MainForm : Form
    {
        #region fields
        private readonly StaticListController<City> _staticController;
        private readonly VirtualListController<City> _virtualController;
        #endregion

        #region ctor
        public MainForm()
        {
            Text = "ListView controllers";
            Width = 640;
            Height = 320;
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            // The two 50 percent columns split the width evenly. The first list added lands in the
            // left cell and the second in the right, in the order AddListView is called.
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            Controls.Add(layout);

            var cities = new List<City>
            {
                new City("Lisbon", "Portugal", 545000),
                new City("Oslo", "Norway", 709000),
                new City("Quito", "Ecuador", 2800000),
                new City("Perth", "Australia", 2100000),
            };

            _staticController = new StaticListController<City>(AddListView(layout, false));
            _staticController.CreatingListViewItem += Controller_CreatingListViewItem;
            // GetSelectedItem is read inside the handler, and ShowSelected turns a null result
            // back into the plain title.
            _staticController.SelectionChanged += (sender, e) => ShowSelected(_staticController.GetSelectedItem());
            _staticController.Fill(cities);

            _virtualController = new VirtualListController<City>(AddListView(layout, true));
            _virtualController.CreatingListViewItem += Controller_CreatingListViewItem;
            _virtualController.SelectionChanged += (sender, e) => ShowSelected(_virtualController.GetSelectedItem());
            _virtualController.Fill(cities);
        }
        #endregion

        #region helper methods
        /// <summary>
        /// virtualMode decides whether the ListView holds its own items or asks for them on demand.
        /// Either way it gets the three columns that Controller_CreatingListViewItem fills, in the
        /// same order.
        /// </summary>
        private static ListView AddListView(TableLayoutPanel layout, bool virtualMode)
        {
            var listView = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true,
                VirtualMode = virtualMode,
            };
            listView.Columns.Add("City", 100);
            listView.Columns.Add("Country", 90);
            listView.Columns.Add("Population", 90);
            layout.Controls.Add(listView);
            return listView;
        }

        private void ShowSelected(City city)
        {
            Text = city == null ? "ListView controllers" : "Selected: " + city;
        }
        #endregion

        #region event handling
        /// <summary>
        /// Shared by both controllers. It clears the row's sub-items before writing, so running it
        /// again on the same item does not append extra columns. It then sets the first column
        /// through Text and appends country and population in column order.
        /// </summary>
        private static void Controller_CreatingListViewItem(object sender, ListItemWrapperEventArgs<City> e)
        {
            e.Item.SubItems.Clear();
            e.Item.Text = e.Data.Name;
            e.Item.SubItems.Add(e.Data.Country);
            e.Item.SubItems.Add(e.Data.Population.ToString());
        }
        #endregion
    }
}
