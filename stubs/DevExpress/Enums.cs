// Stand-in for the DevExpress grid suite, which no registry here serves: the enums that
// SOLLATRA.Lib.Winforms uses, the no-setting value first.
namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }

    public enum FormatType { None, Numeric }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }

    public enum SummaryItemType { None, Sum }
}

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Value }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ScrollVisibility { Never, Always, Auto }
}
