// Stand-in for the DevExpress grid suite, which no registry here serves: a grid view that holds
// its columns and their settings, with only the members SOLLATRA.Lib.Winforms calls. It draws
// nothing.
using System.Collections.ObjectModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView
    {
        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public ScrollVisibility VertScrollVisibility { get; set; }

        public ViewOptions OptionsView { get; } = new ViewOptions();

        /// <summary>
        /// RefreshData and RefreshEditor do nothing in this stub, whereas in DevExpress they reload
        /// the view's rows from its data source and refresh the active editor.
        /// </summary>
        public void RefreshData() { }

        public void RefreshEditor(bool updateEditorValue) { }
    }

    public class ViewOptions
    {
        public bool ColumnAutoWidth { get; set; } = true;

        public bool ShowFooter { get; set; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>The columns in the order they were added.</summary>
    public class GridColumnCollection : Collection<GridColumn> { }

    public class GridColumn
    {
        public string Caption { get; set; }

        public string FieldName { get; set; }

        public bool Visible { get; set; }

        public int VisibleIndex { get; set; }

        public int Width { get; set; }

        public string Name { get; set; }

        public ColumnSortMode SortMode { get; set; }

        public ColumnSortOrder SortOrder { get; set; }

        public ColumnOptions OptionsColumn { get; } = new ColumnOptions();

        public Appearance AppearanceHeader { get; } = new Appearance();

        public Appearance AppearanceCell { get; } = new Appearance();

        public DisplayFormat DisplayFormat { get; } = new DisplayFormat();

        public SummaryItem SummaryItem { get; } = new SummaryItem();

        public void Resize(int width) => Width = width;
    }

    public class ColumnOptions
    {
        public bool AllowEdit { get; set; } = true;
    }

    public class Appearance
    {
        public TextOptions TextOptions { get; } = new TextOptions();

        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseTextOptions { get; set; }
    }

    public class DisplayFormat
    {
        public FormatType FormatType { get; set; }

        public string FormatString { get; set; }
    }

    public class SummaryItem
    {
        public SummaryItemType SummaryType { get; set; }

        public string DisplayFormat { get; set; }
    }
}
