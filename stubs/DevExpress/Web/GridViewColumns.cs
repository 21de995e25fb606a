// Stand-in for DevExpress (DevExpress.Web): the grid's columns, command buttons and settings, as
// they are declared in markup (<Columns>, <CustomButtons>, <SettingsPager> …) or made in code.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Utils;

namespace DevExpress.Web
{
    /// <summary>
    /// Only five row types are declared in this stub; the DevExpress enum also has Group, Detail,
    /// Filter and other row kinds, so the members also have different numeric values.
    /// </summary>
    public enum GridViewRowType { Data, Header, InlineEdit, EmptyDataRow, Footer }
    public enum GridViewCustomButtonVisibility { AllDataRows, BrowsableRow, EditableRow, Invisible }
    public enum GridViewSelectAllCheckBoxMode { None, Page, AllPages }

    [ParseChildren(true)]
    public class GridViewColumn
    {
        internal ASPxGridView Grid;
        public string Name { get; set; } = "";
        public string Caption { get; set; } = "";
        public string ToolTip { get; set; } = "";
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; } = -1;
        public Unit Width { get; set; }
        public int Index => Grid?.Columns.IndexOf(this) ?? -1;

        internal virtual string HeaderText => Caption;
    }

    public class GridColumnEditFormSettings
    {
        public DefaultBoolean Visible { get; set; } = DefaultBoolean.Default;
        public string Caption { get; set; } = "";
    }

    public class GridViewDataColumn : GridViewColumn
    {
        public GridViewDataColumn() { }
        public GridViewDataColumn(string fieldName) { FieldName = fieldName; }
        public GridViewDataColumn(string fieldName, string caption) { FieldName = fieldName; Caption = caption; }

        public string FieldName { get; set; } = "";
        public bool ReadOnly { get; set; }
        public string UnboundType { get; set; } = "";

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridColumnEditFormSettings EditFormSettings { get; } = new GridColumnEditFormSettings();

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewDataItemTemplateContainer))]
        public ITemplate DataItemTemplate { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewEditItemTemplateContainer))]
        public ITemplate EditItemTemplate { get; set; }

        internal override string HeaderText => Caption != "" ? Caption : FieldName;
        internal virtual bool Editable => !ReadOnly && EditFormSettings.Visible != DefaultBoolean.False;
    }

    public class GridViewDataTextColumn : GridViewDataColumn
    {
        public GridViewDataTextColumn() { }
        public GridViewDataTextColumn(string fieldName) : base(fieldName) { }
        public GridViewDataTextColumn(string fieldName, string caption) : base(fieldName, caption) { }
    }

    public class GridViewDataDateColumn : GridViewDataColumn { }
    public class GridViewDataTimeEditColumn : GridViewDataColumn { }
    public class GridViewDataSpinEditColumn : GridViewDataColumn { }
    public class GridViewDataColorEditColumn : GridViewDataColumn { }
    public class GridViewDataCheckColumn : GridViewDataColumn { }

    public class GridViewDataImageColumn : GridViewDataColumn
    {
        internal override bool Editable => false;
    }

    // Combo box column: the cell shows the text of the item whose value is the field's value.
    public class GridViewDataComboBoxColumn : GridViewDataColumn
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ComboBoxProperties PropertiesComboBox { get; } = new ComboBoxProperties();
    }

    [ParseChildren(true)]
    public class ComboBoxProperties
    {
        public object DataSource { get; set; }
        public string TextField { get; set; } = "";
        public string ValueField { get; set; } = "";
        [TypeConverter(typeof(TypeNameConverter))]
        public Type ValueType { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditItemCollection Items { get; } = new ListEditItemCollection();

        // The items from DataSource, or the declared items when there is none.
        internal ListEditItemCollection GetItems()
        {
            if (DataSource == null) return Items;
            var items = new ListEditItemCollection();
            foreach (var row in ASPxListEdit.DataRows(DataSource))
            {
                var value = ASPxListEdit.Field(row, ValueField != "" ? ValueField : TextField);
                if (ValueType != null && value != null && !(value is DBNull) && !ValueType.IsInstanceOfType(value))
                    value = ValueType == typeof(Guid) ? Guid.Parse(value.ToString()) : Convert.ChangeType(value, ValueType);
                items.Add(Convert.ToString(ASPxListEdit.Field(row, TextField != "" ? TextField : ValueField)), value is DBNull ? null : value);
            }
            return items;
        }
    }

    [ParseChildren(true)]
    public class GridViewCommandColumnCustomButton
    {
        public string ID { get; set; } = "";
        public string Text { get; set; } = "";
        public GridViewCustomButtonVisibility Visibility { get; set; } = GridViewCustomButtonVisibility.BrowsableRow;
        public bool Visible { get; set; } = true;
    }

    public class GridViewCommandColumnCustomButtonCollection : Collection<GridViewCommandColumnCustomButton> { }

    public class GridViewCommandColumn : GridViewColumn
    {
        public bool ShowEditButton { get; set; }
        public bool ShowNewButton { get; set; }
        public bool ShowNewButtonInHeader { get; set; }
        public bool ShowDeleteButton { get; set; }
        public bool ShowSelectCheckbox { get; set; }
        public bool ShowClearFilterButton { get; set; }
        public GridViewSelectAllCheckBoxMode SelectAllCheckboxMode { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewCommandColumnCustomButtonCollection CustomButtons { get; } = new GridViewCommandColumnCustomButtonCollection();
    }

    public class GridViewColumnCollection : Collection<GridViewColumn>
    {
        internal ASPxGridView Grid;

        public GridViewColumn this[string name] =>
            this.FirstOrDefault(c => c.Name == name)
            ?? this.OfType<GridViewDataColumn>().FirstOrDefault(c => c.FieldName == name)
            ?? this.FirstOrDefault(c => c.Caption == name);

        protected override void InsertItem(int index, GridViewColumn item)
        {
            item.Grid = Grid;
            base.InsertItem(index, item);
        }
    }

    // Settings the pages set; the stand-in shows every row on one page, so the pager texts are kept only.
    public class GridViewPagerButtonSettings { public string Text { get; set; } = ""; }
    public class GridViewPagerSummarySettings
    {
        public string Text { get; set; } = "";
        public string AllPagesText { get; set; } = "";
        public string EmptyText { get; set; } = "";
    }

    [ParseChildren(true)]
    public class ASPxGridViewPagerSettings
    {
        public int PageSize { get; set; } = 10;
        [PersistenceMode(PersistenceMode.InnerProperty)] public GridViewPagerSummarySettings Summary { get; } = new GridViewPagerSummarySettings();
        [PersistenceMode(PersistenceMode.InnerProperty)] public GridViewPagerButtonSettings PrevPageButton { get; } = new GridViewPagerButtonSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)] public GridViewPagerButtonSettings NextPageButton { get; } = new GridViewPagerButtonSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)] public GridViewPagerButtonSettings AllButton { get; } = new GridViewPagerButtonSettings();
    }

    public class ASPxGridViewTextSettings
    {
        public string EmptyDataRow { get; set; } = "No data to display";
        public string GroupPanel { get; set; } = "";
        public string ConfirmDelete { get; set; } = "";
    }

    public class ASPxGridViewBehaviorSettings { public bool AllowFocusedRow { get; set; } }

    public class SettingsLoadingPanel { public string Text { get; set; } = ""; }

    [ParseChildren(true)]
    public class ASPxGridViewCommandButtonSettings
    {
        [PersistenceMode(PersistenceMode.InnerProperty)] public GridViewPagerButtonSettings NewButton { get; } = new GridViewPagerButtonSettings { Text = "New" };
        [PersistenceMode(PersistenceMode.InnerProperty)] public GridViewPagerButtonSettings EditButton { get; } = new GridViewPagerButtonSettings { Text = "Edit" };
        [PersistenceMode(PersistenceMode.InnerProperty)] public GridViewPagerButtonSettings DeleteButton { get; } = new GridViewPagerButtonSettings { Text = "Delete" };
        [PersistenceMode(PersistenceMode.InnerProperty)] public GridViewPagerButtonSettings UpdateButton { get; } = new GridViewPagerButtonSettings { Text = "Update" };
        [PersistenceMode(PersistenceMode.InnerProperty)] public GridViewPagerButtonSettings CancelButton { get; } = new GridViewPagerButtonSettings { Text = "Cancel" };
    }

    public class ImageProperties { public string AlternateText { get; set; } = ""; public string Url { get; set; } = ""; }

    [ParseChildren(true)]
    public class GridViewImages
    {
        [PersistenceMode(PersistenceMode.InnerProperty)] public ImageProperties DetailCollapsedButton { get; } = new ImageProperties();
    }

    // Detail rows are not shown by the stand-in, so there is never an expanded one to collapse.
    public class ASPxGridViewDetailRows
    {
        public void CollapseAllRows() { }
    }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}
