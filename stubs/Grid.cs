// Stand-in for DevExpress's WPF grid (DevExpress.Xpf.Grid): the grid shows its view, and each view
// is a plain WPF DataGrid, with only the members that src/ uses.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid.TreeList;

namespace DevExpress.Xpf.Grid
{
    public class GridControl : ContentControl
    {
        public DataGrid View { get { return Content as DataGrid; } set { Content = value; } }

        public ObservableCollection<DataGridColumn> Columns { get { return View.Columns; } }

        public IEnumerable ItemsSource { get { return View.ItemsSource; } set { View.ItemsSource = value; } }

        public object SelectedItem { get { return View.SelectedItem; } set { View.SelectedItem = value; } }

        /// <summary>
        /// DevExpress shows a loading indicator over the grid; this stub only disables the view
        /// while the flag is set.
        /// </summary>
        public bool ShowLoadingPanel { get { return !View.IsEnabled; } set { View.IsEnabled = !value; } }
    }

    /// <summary>Columns are made for every property but those that a GridColumn shows.</summary>
    public class TableView : DataGrid
    {
        public TableView()
        {
            CanUserAddRows = false;
            AutoGeneratingColumn += (s, e) => e.Cancel = Columns.OfType<GridColumn>().Any(c => c.FieldName == e.PropertyName);
        }
    }

    public class TreeListNode
    {
        public TreeListNode(object content) { Content = content; }

        public object Content { get; private set; }

        public bool IsChecked { get; set; }
    }

    public class TreeListView : TableView
    {
        public event EventHandler<TreeListCellValueChangedEventArgs> CellValueChanging;

        /// <summary>Shows only the rows where some property's text holds the search string.</summary>
        public string SearchString
        {
            set
            {
                Items.Filter = row => string.IsNullOrEmpty(value) ||
                    row.GetType().GetProperties().Any(p => (p.GetValue(row) ?? "").ToString().Contains(value));
            }
        }

        /// <summary>One node per row, shown or not; a node added here becomes a row of the items source.</summary>
        public NodeCollection Nodes { get { return new NodeCollection(this); } }

        public class NodeCollection : Collection<TreeListNode>
        {
            readonly TreeListView _view;

            /// <summary>
            /// Each read of Nodes builds a fresh collection from the items source, so nodes are not
            /// kept between reads as in DevExpress's own node list.
            /// </summary>
            public NodeCollection(TreeListView view)
            {
                _view = view;
                if (view.ItemsSource != null)
                    foreach (object row in view.ItemsSource) Items.Add(new TreeListNode(row));
            }

            protected override void InsertItem(int index, TreeListNode node)
            {
                base.InsertItem(index, node);
                if (!(_view.ItemsSource is IList rows)) _view.ItemsSource = rows = new ArrayList();
                rows.Add(node.Content);
                _view.Items.Refresh();
            }
        }

        public void MoveFirstRow() { CommitEdit(DataGridEditingUnit.Row, true); SelectedIndex = 0; }

        public void MoveLastRow() { CommitEdit(DataGridEditingUnit.Row, true); SelectedIndex = Items.Count - 1; }

        /// <summary>
        /// These only commit the current edit and leave focus where it is, while DevExpress moves
        /// focus to the neighbouring cell.
        /// </summary>
        public void MoveNextCell() { CommitEdit(); }

        public void MovePrevCell() { CommitEdit(); }

        protected override void OnCellEditEnding(DataGridCellEditEndingEventArgs e)
        {
            base.OnCellEditEnding(e);
            // Raised only when an edit commits; DevExpress raises CellValueChanging while the
            // value is still being edited.
            if (e.EditAction == DataGridEditAction.Commit)
                CellValueChanging?.Invoke(this, new TreeListCellValueChangedEventArgs(new TreeListNode(e.Row.Item)));
        }
    }

    /// <summary>Shows FieldName as text, and edits it with EditSettings' combo when it has one.</summary>
    public class GridColumn : DataGridBoundColumn
    {
        string _fieldName;

        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value; Header = value; Binding = new Binding(value); }
        }

        public ComboBoxEditSettings EditSettings { get; set; }

        protected override System.Windows.FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            var text = new TextBlock();
            text.SetBinding(TextBlock.TextProperty, Binding);
            return text;
        }

        protected override System.Windows.FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            if (EditSettings == null)
            {
                var box = new TextBox();
                box.SetBinding(TextBox.TextProperty, Binding);
                return box;
            }
            var combo = new ComboBox
            {
                ItemsSource = EditSettings.ItemsSource,
                DisplayMemberPath = EditSettings.DisplayMember,
                SelectedValuePath = EditSettings.ValueMember
            };
            combo.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, Binding);
            return combo;
        }
    }
}

namespace DevExpress.Xpf.Grid.TreeList
{
    public class TreeListCellValueChangedEventArgs : EventArgs
    {
        public TreeListCellValueChangedEventArgs(TreeListNode node) { Node = node; }

        public TreeListNode Node { get; private set; }
    }
}
