// Stand-in for the outside library DevExpress.Xpf.Grid.
using System;
using System.Collections;
using System.Windows.Data;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Data grid. When <see cref="CustomColumnSort"/> has a handler, the rows are ordered by it.
    /// </summary>
    public class GridControl : DataControlBase
    {
        /// <summary>
        /// Compares two rows, given by their index in ItemsSource.
        /// </summary>
        public event EventHandler<CustomColumnSortEventArgs> CustomColumnSort;

        /// <summary>
        /// Orders the new rows with <see cref="CustomColumnSort"/>.
        /// </summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            var view = CollectionViewSource.GetDefaultView(newValue) as ListCollectionView;
            var rows = newValue as IList;
            if (view != null && rows != null && CustomColumnSort != null)
            {
                view.CustomSort = new RowComparer(this, rows);
            }
        }

        private class RowComparer : IComparer
        {
            private readonly GridControl grid;
            private readonly IList rows;

            public RowComparer(GridControl grid, IList rows)
            {
                this.grid = grid;
                this.rows = rows;
            }

            public int Compare(object x, object y)
            {
                var args = new CustomColumnSortEventArgs(rows.IndexOf(x), rows.IndexOf(y));
                grid.CustomColumnSort?.Invoke(grid, args);
                return args.Handled ? args.Result : 0;
            }
        }
    }
}
