// Stand-in for DevExpress (DevExpress.Web): ASPxGridView.
// DataSource + DataBind copy the rows (DataTable, DataView or objects) into the grid, which keeps
// their values in view state and renders them as a plain <table>: one row per data row, all on one
// page, columns from Columns (or from the data when none are declared). Command links (New, Edit,
// Update, Cancel, Delete, custom buttons) post back through __doPostBack and raise the grid's
// events with the row's keys and values; select check boxes are read back from the post.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Web.Data;

namespace DevExpress.Web
{
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class ASPxGridView : ASPxWebControl, INamingContainer, IPostBackEventHandler, IPostBackDataHandler
    {
        private readonly GridViewColumnCollection columns = new GridViewColumnCollection();
        private string[] fields = new string[0];
        private Type[] fieldTypes = new Type[0];
        private List<object[]> rows = new List<object[]>();
        private IList boundItems;          // the data items of this request's DataBind, for Eval in templates
        private DataTable boundTable;      // the bound table, when the data source was one
        private readonly Dictionary<string, GridViewDataItemTemplateContainer> cellContainers = new Dictionary<string, GridViewDataItemTemplateContainer>();
        private readonly Dictionary<int, GridViewEditItemTemplateContainer> editContainers = new Dictionary<int, GridViewEditItemTemplateContainer>();
        private readonly List<Tuple<TableRow, GridViewRowType, int>> builtRows = new List<Tuple<TableRow, GridViewRowType, int>>();
        private readonly List<Control> toBind = new List<Control>();
        private string rowError;
        private int? postedEditRow;        // the row in edit on the page that posted (-2: a new row)
        private Dictionary<GridViewColumn, string> cellErrors;
        private bool editEnded;            // an edit ended in this request: the rows are read again from the data source when the page renders, as DevExpress reads them

        public ASPxGridView() : base(HtmlTextWriterTag.Div) { columns.Grid = this; }

        public event ASPxDataDeletingEventHandler RowDeleting;
        public event ASPxDataUpdatingEventHandler RowUpdating;
        public event ASPxDataInsertingEventHandler RowInserting;
        public event ASPxDataValidationEventHandler RowValidating;
        public event ASPxDataInitNewRowEventHandler InitNewRow;
        public event ASPxStartRowEditingEventHandler StartRowEditing;
        public event ASPxGridViewTableRowEventHandler HtmlRowCreated;
        public event ASPxGridViewTableRowEventHandler HtmlRowPrepared;
        public event ASPxGridViewTableDataCellEventHandler HtmlDataCellPrepared;
        public event ASPxGridViewColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event ASPxGridViewCustomButtonEventHandler CustomButtonInitialize;
        public event ASPxGridViewCustomButtonCallbackEventHandler CustomButtonCallback;
        public event ASPxGridViewCustomCallbackEventHandler CustomCallback;
        public event ASPxClientLayoutHandler ClientLayout;
        public event EventHandler DataBound;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewColumnCollection Columns => columns;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewPagerSettings SettingsPager { get; } = new ASPxGridViewPagerSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewTextSettings SettingsText { get; } = new ASPxGridViewTextSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewBehaviorSettings SettingsBehavior { get; } = new ASPxGridViewBehaviorSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public SettingsLoadingPanel SettingsLoadingPanel { get; } = new SettingsLoadingPanel();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewCommandButtonSettings SettingsCommandButton { get; } = new ASPxGridViewCommandButtonSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewImages Images { get; } = new GridViewImages();
        public ASPxGridViewDetailRows DetailRows { get; } = new ASPxGridViewDetailRows();
        public Dictionary<string, object> JSProperties { get; } = new Dictionary<string, object>();
        /// <summary>
        /// This selection object offers only Count and IsRowSelected, both taken from the posted
        /// check boxes. The library's selection object can also select and unselect rows from code.
        /// </summary>
        public ASPxGridViewSelection Selection => new ASPxGridViewSelection(this);

        public object DataSource { get; set; }
        public string KeyFieldName { get => (string)ViewState["KeyFieldName"] ?? ""; set => ViewState["KeyFieldName"] = value; }
        public int FocusedRowIndex { get => (int?)ViewState["FocusedRowIndex"] ?? -1; set => ViewState["FocusedRowIndex"] = value; }
        public int VisibleRowCount => rows.Count;
        private bool IsEditing => EditingRowVisibleIndex >= 0 || IsNewRowEditing;
        private bool IsNewRowEditing { get => (bool?)ViewState["NewRow"] ?? false; set => ViewState["NewRow"] = value; }
        private int EditingRowVisibleIndex { get => (int?)ViewState["EditIndex"] ?? -1; set => ViewState["EditIndex"] = value; }
        private List<string> SelectedIds { get => (List<string>)(ViewState["Selected"] ?? (ViewState["Selected"] = new List<string>())); }
        private string SortField { get => (string)ViewState["SortField"]; set => ViewState["SortField"] = value; }
        private ColumnSortOrder SortOrder { get => (ColumnSortOrder?)ViewState["SortOrder"] ?? ColumnSortOrder.None; set => ViewState["SortOrder"] = value; }

        // ---- data ----

        private static bool Persistable(object v) =>
            v == null || v is DBNull || v is string || v.GetType().IsPrimitive || v is decimal || v is DateTime || v is Guid || v is TimeSpan || v is Enum || v is byte[];

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            boundTable = null;
            var items = new ArrayList();
            var source = DataSource;
            if (source is DataSet ds) source = ds.Tables.Count > 0 ? ds.Tables[0] : null;
            if (source is DataTable table) { boundTable = table; source = table.DefaultView; }
            if (source is IListSource ls) source = ls.GetList();
            if (source is DataView view)
            {
                fields = view.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
                fieldTypes = view.Table.Columns.Cast<DataColumn>().Select(c => c.DataType).ToArray();
                boundTable = view.Table;
            }
            if (source is IEnumerable e)
                foreach (var item in e) items.Add(item);
            if (!(source is DataView))
            {
                var props = items.Count > 0 ? TypeDescriptor.GetProperties(items[0]) : ListItemProperties(source);
                var list = props?.Cast<PropertyDescriptor>().ToList() ?? new List<PropertyDescriptor>();
                fields = list.Select(p => p.Name).ToArray();
                fieldTypes = list.Select(p => Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType).ToArray();
            }
            rows = new List<object[]>();
            foreach (var item in items)
                rows.Add(fields.Select(f => { var v = DataBinder.GetPropertyValue(item, f); return Persistable(v) ? v : v?.ToString(); }).ToArray());
            boundItems = items;
            if (SortOrder != ColumnSortOrder.None) ApplySort();
            EnsureAutoColumns();
            RebuildControls(true);
            DataBound?.Invoke(this, EventArgs.Empty);
        }

        private static PropertyDescriptorCollection ListItemProperties(object source)
        {
            if (source is ITypedList typed) return typed.GetItemProperties(null);
            var itemType = source?.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0];
            return itemType == null ? null : TypeDescriptor.GetProperties(itemType);
        }

        // Columns come from the data when none are declared.
        private void EnsureAutoColumns()
        {
            if (columns.Count > 0 && !columns.All(c => c is AutoColumn)) return;
            columns.Clear();
            foreach (var f in fields) columns.Add(new AutoColumn { FieldName = f });
        }

        private class AutoColumn : GridViewDataTextColumn { }

        private int FieldIndex(string field)
        {
            var i = Array.IndexOf(fields, field);
            return i >= 0 ? i : Array.FindIndex(fields, f => string.Equals(f, field, StringComparison.OrdinalIgnoreCase));
        }

        private object Value(int visibleIndex, string field)
        {
            if (visibleIndex < 0 || visibleIndex >= rows.Count) return null;
            var i = FieldIndex(field);
            return i < 0 ? null : rows[visibleIndex][i];
        }

        private object KeyOf(int visibleIndex) => KeyFieldName == "" ? null : Value(visibleIndex, KeyFieldName);
        private string RowId(int visibleIndex) => KeyFieldName == "" ? visibleIndex.ToString() : Convert.ToString(KeyOf(visibleIndex));

        public object GetRowValues(int visibleIndex, params string[] fieldNames) =>
            fieldNames.Length == 1 ? Value(visibleIndex, fieldNames[0]) : fieldNames.Select(f => Value(visibleIndex, f)).ToArray();

        public object GetRowValuesByKeyValue(object keyValue, params string[] fieldNames) =>
            GetRowValues(FindVisibleIndexByKeyValue(keyValue), fieldNames);

        private int FindVisibleIndexByKeyValue(object keyValue)
        {
            for (var i = 0; i < rows.Count; i++) if (ListEditItemCollection.SameValue(KeyOf(i), keyValue)) return i;
            return -1;
        }

        public List<object> GetSelectedFieldValues(params string[] fieldNames) =>
            Enumerable.Range(0, rows.Count).Where(i => SelectedIds.Contains(RowId(i))).Select(i => GetRowValues(i, fieldNames)).ToList();

        // The bound DataRow of the row; after a postback without DataBind, a row rebuilt from the kept values.
        public DataRow GetDataRow(int visibleIndex)
        {
            if (visibleIndex < 0 || visibleIndex >= rows.Count) return null;
            // When no table was bound, as with a list of objects, this stub builds a DataTable
            // from the kept values and returns its row. The library returns null unless the grid's
            // data holds DataRow objects, that is, a DataTable or DataView.
            if (boundTable == null)
            {
                boundTable = new DataTable();
                for (var i = 0; i < fields.Length; i++) boundTable.Columns.Add(fields[i], fieldTypes[i]);
                foreach (var r in rows) boundTable.Rows.Add(r.Select(v => v ?? DBNull.Value).ToArray());
            }
            return boundTable.DefaultView.Count == rows.Count ? boundTable.DefaultView[visibleIndex].Row : boundTable.Rows[visibleIndex];
        }

        public void SortBy(GridViewColumn column, ColumnSortOrder order)
        {
            SortField = (column as GridViewDataColumn)?.FieldName;
            SortOrder = order;
            if (rows.Count > 0) { ApplySort(); RebuildControls(boundItems != null); }
        }

        private void ApplySort()
        {
            var i = FieldIndex(SortField ?? "");
            if (i < 0 || SortOrder == ColumnSortOrder.None) return;
            var order = Enumerable.Range(0, rows.Count).OrderBy(r => rows[r][i] is DBNull ? null : rows[r][i], Comparer<object>.Default).ToList();
            if (SortOrder == ColumnSortOrder.Descending) order.Reverse();
            rows = order.Select(r => rows[r]).ToList();
            if (boundItems != null) boundItems = order.Select(r => boundItems[r]).ToList();
            boundTable = null;
        }

        public void CancelEdit()
        {
            if (!IsEditing) return;
            EditingRowVisibleIndex = -1;
            IsNewRowEditing = false;
            editEnded = true;
            RebuildControls(false);
        }

        private void StartEdit(int visibleIndex)
        {
            EditingRowVisibleIndex = visibleIndex;
            IsNewRowEditing = false;
            RebuildControls(false);
        }

        private void AddNewRow()
        {
            EditingRowVisibleIndex = -1;
            IsNewRowEditing = true;
            RebuildControls(false);
        }

        public void DeleteRow(int visibleIndex)
        {
            var e = new ASPxDataDeletingEventArgs();
            if (KeyFieldName != "") e.Keys[KeyFieldName] = KeyOf(visibleIndex);
            for (var i = 0; i < fields.Length; i++) e.Values[fields[i]] = rows[visibleIndex][i];
            RowDeleting?.Invoke(this, e);
        }

        public string SaveClientLayout() =>
            string.Join("|", columns.Select(c => (c as GridViewDataColumn)?.FieldName ?? c.Name).Where((c, i) => columns[i].Visible)) + (SortField != null ? "|sort:" + SortField + ":" + SortOrder : "");

        public Control FindRowCellTemplateControl(int visibleIndex, GridViewColumn column, string id)
        {
            EnsureChildControls();
            foreach (var c in cellContainers.Values)
                if (c.VisibleIndex == visibleIndex && (column == null || c.Column == column))
                {
                    var found = c.FindControl(id);
                    if (found != null) return found;
                }
            return null;
        }

        public Control FindEditRowCellTemplateControl(GridViewDataColumn column, string id)
        {
            EnsureChildControls();
            return editContainers.Values.Where(c => column == null || c.Column == column).Select(c => c.FindControl(id)).FirstOrDefault(c => c != null);
        }

        internal bool IsRowSelected(int visibleIndex) => SelectedIds.Contains(RowId(visibleIndex));
        internal int SelectedCount => Enumerable.Range(0, rows.Count).Count(IsRowSelected);
        internal void ClearSelection() { SelectedIds.Clear(); ViewState.SetItemDirty("Selected", true); }

        // ---- view state ----

        protected override object SaveViewState()
        {
            ViewState["Fields"] = fields;
            ViewState["FieldTypes"] = fieldTypes;
            ViewState["Rows"] = rows.ToArray();
            // command columns keep the buttons a page showed or hid once (e.g. by the user's rights)
            ViewState["ColumnState"] = columns.Select(c => c is GridViewCommandColumn cc
                ? new object[] { c.Caption, c.Visible, cc.ShowEditButton, cc.ShowNewButton, cc.ShowNewButtonInHeader, cc.ShowDeleteButton, cc.CustomButtons.Select(b => new object[] { b.Visibility, b.Visible }).ToArray() }
                : new object[] { c.Caption, c.Visible }).ToArray();
            return base.SaveViewState();
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            fields = (string[])ViewState["Fields"] ?? new string[0];
            fieldTypes = (Type[])ViewState["FieldTypes"] ?? new Type[0];
            rows = ((object[][])ViewState["Rows"] ?? new object[0][]).ToList();
            postedEditRow = !IsEditing ? (int?)null : IsNewRowEditing ? -2 : EditingRowVisibleIndex;
            if (columns.Count == 0) EnsureAutoColumns();
            if (ViewState["ColumnState"] is object[][] state && state.Length == columns.Count)
                for (var i = 0; i < state.Length; i++)
                {
                    columns[i].Caption = (string)state[i][0];
                    columns[i].Visible = (bool)state[i][1];
                    if (!(columns[i] is GridViewCommandColumn cc) || state[i].Length < 7) continue;
                    cc.ShowEditButton = (bool)state[i][2];
                    cc.ShowNewButton = (bool)state[i][3];
                    cc.ShowNewButtonInHeader = (bool)state[i][4];
                    cc.ShowDeleteButton = (bool)state[i][5];
                    var buttons = (object[][])state[i][6];
                    for (var j = 0; j < Math.Min(buttons.Length, cc.CustomButtons.Count); j++)
                    {
                        cc.CustomButtons[j].Visibility = (GridViewCustomButtonVisibility)buttons[j][0];
                        cc.CustomButtons[j].Visible = (bool)buttons[j][1];
                    }
                }
            ChildControlsCreated = false;
        }

        // ---- control tree ----

        private IEnumerable<GridViewColumn> VisibleColumns => columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex).ThenBy(c => columns.IndexOf(c));

        protected override void CreateChildControls()
        {
            Controls.Clear();
            BuildTable(false);
        }

        private void RebuildControls(bool dataBinding)
        {
            Controls.Clear();
            ClearChildViewState();
            // set first: HtmlRowCreated handlers look up template controls (EnsureChildControls) while the rows are built
            ChildControlsCreated = true;
            BuildTable(dataBinding);
            // a page that binds on every postback rebuilds the row in edit: its template editors take what was posted again
            if (dataBinding && Page != null && Page.IsPostBack && IsEditing && postedEditRow == (IsNewRowEditing ? -2 : EditingRowVisibleIndex))
                foreach (var container in editContainers.Values) LoadPosted(container, Page.Request.Form);
        }

        private static void LoadPosted(Control control, NameValueCollection form)
        {
            foreach (Control child in control.Controls)
            {
                if (child is IPostBackDataHandler editor) editor.LoadPostData(child.UniqueID, form);
                LoadPosted(child, form);
            }
        }

        private void BuildTable(bool dataBinding)
        {
            cellContainers.Clear();
            editContainers.Clear();
            builtRows.Clear();
            var table = new Table();
            Controls.Add(table);
            var visible = VisibleColumns.ToList();

            var header = new TableRow { TableSection = TableRowSection.TableHeader };
            foreach (var column in visible)
            {
                var cell = new TableHeaderCell();
                if (column is GridViewCommandColumn cc && (cc.ShowNewButtonInHeader || cc.ShowNewButton))
                    cell.Controls.Add(CommandLink(SettingsCommandButton.NewButton.Text, "New"));
                else
                    cell.Text = Encode(column.HeaderText);
                cell.ToolTip = column.ToolTip;
                header.Cells.Add(cell);
            }
            AddRow(table, header, GridViewRowType.Header, -1);

            if (IsNewRowEditing) AddRow(table, EditRow(visible, -1, dataBinding), GridViewRowType.InlineEdit, -1);
            for (var i = 0; i < rows.Count; i++)
            {
                if (i == EditingRowVisibleIndex) { AddRow(table, EditRow(visible, i, dataBinding), GridViewRowType.InlineEdit, i); continue; }
                var row = new TableRow();
                row.Attributes["data-key"] = RowId(i);
                foreach (var column in visible) row.Cells.Add(DataCell(column, i, dataBinding));
                if (SettingsBehavior.AllowFocusedRow && row.Cells.Count > 0)
                {
                    var first = row.Cells[0];
                    if (!first.HasControls()) { first.Controls.Add(new LiteralControl(first.Text)); first.Text = ""; }
                    first.Controls.AddAt(0, new FocusRadio(this, i));
                }
                AddRow(table, row, GridViewRowType.Data, i);
            }
            if (rows.Count == 0 && !IsNewRowEditing)
            {
                var empty = new TableRow();
                empty.Cells.Add(new TableCell { ColumnSpan = Math.Max(1, visible.Count), Text = Encode(SettingsText.EmptyDataRow) });
                AddRow(table, empty, GridViewRowType.EmptyDataRow, -1);
            }
            // template containers are bound once they are in the page, so that Eval finds their row
            foreach (var container in toBind) container.DataBind();
            toBind.Clear();
        }

        private void AddRow(Table table, TableRow row, GridViewRowType type, int visibleIndex)
        {
            table.Rows.Add(row);
            builtRows.Add(Tuple.Create(row, type, visibleIndex));
            HtmlRowCreated?.Invoke(this, new ASPxGridViewTableRowEventArgs(this, row, type, visibleIndex));
        }

        private TableCell DataCell(GridViewColumn column, int visibleIndex, bool dataBinding)
        {
            var cell = new TableCell();
            if (column is GridViewCommandColumn cc)
            {
                if (cc.ShowSelectCheckbox) cell.Controls.Add(new SelectCheckBox(this, visibleIndex));
                if (cc.ShowEditButton) cell.Controls.Add(CommandLink(SettingsCommandButton.EditButton.Text, "Edit:" + visibleIndex));
                if (cc.ShowDeleteButton) cell.Controls.Add(CommandLink(SettingsCommandButton.DeleteButton.Text, "Delete:" + visibleIndex));
                foreach (var b in cc.CustomButtons)
                    if (b.Visible && b.Visibility != GridViewCustomButtonVisibility.Invisible && b.Visibility != GridViewCustomButtonVisibility.EditableRow)
                        cell.Controls.Add(CommandLink(b.Text, "Custom:" + visibleIndex + ":" + b.ID, b.ID));
                return cell;
            }
            var dc = column as GridViewDataColumn;
            if (dc?.DataItemTemplate != null)
            {
                var container = new GridViewDataItemTemplateContainer(this, visibleIndex, dc) { ID = "r" + visibleIndex + "c" + columns.IndexOf(column) };
                dc.DataItemTemplate.InstantiateIn(container);
                cellContainers[container.ID] = container;
                cell.Controls.Add(container);
                if (dataBinding) toBind.Add(container);
                return cell;
            }
            cell.Text = Encode(DisplayText(dc, visibleIndex));
            return cell;
        }

        internal object DataItem(int visibleIndex) => boundItems != null && visibleIndex >= 0 && visibleIndex < boundItems.Count ? boundItems[visibleIndex] : null;

        private string DisplayText(GridViewDataColumn column, int visibleIndex)
        {
            if (column == null) return "";
            var value = Value(visibleIndex, column.FieldName);
            string text;
            if (column is GridViewDataComboBoxColumn combo)
                text = combo.PropertiesComboBox.GetItems().FindByValue(value)?.Text ?? Convert.ToString(value);
            else if (value is DateTime d)
                text = column is GridViewDataTimeEditColumn ? d.ToString("t") : d.TimeOfDay == TimeSpan.Zero ? d.ToString("d") : d.ToString("g");
            else if (value is bool b && column is GridViewDataCheckColumn)
                text = b ? "\u2611" : "\u2610";
            else
                text = Convert.ToString(value, CultureInfo.CurrentCulture);
            if (CustomColumnDisplayText != null)
            {
                var e = new ASPxGridViewColumnDisplayTextEventArgs(column, visibleIndex, value) { DisplayText = text };
                CustomColumnDisplayText(this, e);
                text = e.DisplayText;
            }
            return text;
        }

        private Control CommandLink(string text, string argument, string id = null)
        {
            var link = new HyperLink { Text = text };
            link.NavigateUrl = Page != null ? Page.ClientScript.GetPostBackClientHyperlink(this, argument) : "#";
            link.Attributes["data-command"] = argument;
            if (id != null) link.Attributes["data-button-id"] = id;
            var span = new PlaceHolder();
            span.Controls.Add(link);
            span.Controls.Add(new LiteralControl(" "));
            return span;
        }

        private string EditorName(GridViewColumn column) => UniqueID + "$E" + columns.IndexOf(column);

        // The inline edit row: one editor per editable data column (or the column's EditItemTemplate),
        // holding the row's values (or the InitNewRow values for a new row), and Update / Cancel links.
        private TableRow EditRow(List<GridViewColumn> visible, int visibleIndex, bool dataBinding)
        {
            var row = new TableRow();
            var values = new OrderedDictionary();
            if (visibleIndex >= 0)
                for (var i = 0; i < fields.Length; i++) values[fields[i]] = rows[visibleIndex][i];
            else
            {
                var init = new ASPxDataInitNewRowEventArgs();
                InitNewRow?.Invoke(this, init);
                values = init.NewValues;
            }
            foreach (var column in visible)
            {
                var cell = new TableCell();
                row.Cells.Add(cell);
                if (column is GridViewCommandColumn)
                {
                    cell.Controls.Add(CommandLink(SettingsCommandButton.UpdateButton.Text, "Update"));
                    cell.Controls.Add(CommandLink(SettingsCommandButton.CancelButton.Text, "Cancel"));
                    foreach (var b in ((GridViewCommandColumn)column).CustomButtons)
                        if (b.Visible && (b.Visibility == GridViewCustomButtonVisibility.AllDataRows || b.Visibility == GridViewCustomButtonVisibility.EditableRow) && visibleIndex >= 0)
                            cell.Controls.Add(CommandLink(b.Text, "Custom:" + visibleIndex + ":" + b.ID, b.ID));
                    continue;
                }
                var dc = column as GridViewDataColumn;
                if (dc == null) continue;
                if (dc.EditItemTemplate != null)
                {
                    var container = new GridViewEditItemTemplateContainer(this, visibleIndex, dc) { ID = "e" + columns.IndexOf(column) };
                    dc.EditItemTemplate.InstantiateIn(container);
                    editContainers[columns.IndexOf(column)] = container;
                    cell.Controls.Add(container);
                    if (dataBinding) toBind.Add(container);
                    continue;
                }
                var value = values[dc.FieldName];
                if (!dc.Editable) { cell.Text = Encode(Convert.ToString(value)); continue; }
                cell.Controls.Add(new LiteralControl(EditorHtml(dc, value)));
                if (cellErrors != null && cellErrors.TryGetValue(dc, out var error))
                    cell.Controls.Add(new LiteralControl(" <span class=\"error\">" + Encode(error) + "</span>"));
            }
            if (!string.IsNullOrEmpty(rowError))
                row.Cells.Add(new TableCell { Text = Encode(rowError) });
            return row;
        }

        private string EditorHtml(GridViewDataColumn column, object value)
        {
            var name = AttrEncode(EditorName(column));
            if (column is GridViewDataCheckColumn || (FieldType(column.FieldName) == typeof(bool) && !(column is GridViewDataComboBoxColumn)))
                return "<input type=\"checkbox\" name=\"" + name + "\" value=\"true\"" + (value is bool b && b ? " checked=\"checked\"" : "") + " />";
            if (column is GridViewDataComboBoxColumn combo)
            {
                var html = "<select name=\"" + name + "\"><option value=\"\"></option>";
                foreach (var item in combo.PropertiesComboBox.GetItems())
                    html += "<option value=\"" + AttrEncode(Convert.ToString(item.Value)) + "\"" + (ListEditItemCollection.SameValue(item.Value, value) ? " selected=\"selected\"" : "") + ">" + Encode(item.Text) + "</option>";
                return html + "</select>";
            }
            string text;
            if (value is DateTime d)
                text = column is GridViewDataTimeEditColumn ? d.ToString("HH:mm") : d.TimeOfDay == TimeSpan.Zero ? d.ToString("d") : d.ToString("g");
            else
                text = Convert.ToString(value, CultureInfo.CurrentCulture);
            return "<input type=\"text\" name=\"" + name + "\" value=\"" + AttrEncode(text) + "\" />";
        }

        private Type FieldType(string field) { var i = FieldIndex(field); return i < 0 ? null : fieldTypes[i]; }

        // The editors' posted values, typed as the bound field (or the combo box item's value).
        private OrderedDictionary PostedValues()
        {
            var form = Page.Request.Form;
            var result = new OrderedDictionary();
            foreach (var column in columns.OfType<GridViewDataColumn>())
            {
                if (column.FieldName == "" || column.EditItemTemplate != null || !column.Visible || !column.Editable) continue;
                var posted = form[EditorName(column)];
                var type = FieldType(column.FieldName);
                object value;
                if (column is GridViewDataCheckColumn || (type == typeof(bool) && !(column is GridViewDataComboBoxColumn)))
                    value = posted != null;
                else if (column is GridViewDataComboBoxColumn combo)
                    value = combo.PropertiesComboBox.GetItems().FirstOrDefault(i => Convert.ToString(i.Value) == posted)?.Value;
                else if (string.IsNullOrEmpty(posted))
                    value = null;
                else if (column is GridViewDataDateColumn || column is GridViewDataTimeEditColumn || type == typeof(DateTime))
                    value = column is GridViewDataTimeEditColumn && TimeSpan.TryParse(posted, out var t) ? DateTime.Today + t : ASPxDateEdit.ParseDate(posted, DateTime.MinValue);
                else if (type == typeof(Guid))
                    value = Guid.TryParse(posted, out var g) ? (object)g : posted;
                else if (type != null && type != typeof(string) && type != typeof(object) && (type.IsPrimitive || type == typeof(decimal)))
                {
                    try { value = Convert.ChangeType(posted, type, CultureInfo.CurrentCulture); }
                    catch (FormatException) { value = posted; }
                }
                else if (column is GridViewDataSpinEditColumn && decimal.TryParse(posted, NumberStyles.Number, CultureInfo.CurrentCulture, out var n))
                    value = n;
                else
                    value = posted;
                result[column.FieldName] = value;
            }
            return result;
        }

        // ---- post back ----

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (SettingsBehavior.AllowFocusedRow && int.TryParse(postCollection[UniqueID + "$F"], out var focused)) FocusedRowIndex = focused;
            if (!columns.OfType<GridViewCommandColumn>().Any(c => c.ShowSelectCheckbox && c.Visible)) return false;
            var posted = new HashSet<string>(postCollection.GetValues(UniqueID + "$S") ?? new string[0]);
            ClearSelection();
            for (var i = 0; i < rows.Count; i++)
                if (posted.Contains(i.ToString())) SelectedIds.Add(RowId(i));
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }

        public void RaisePostBackEvent(string eventArgument)
        {
            var parts = eventArgument.Split(new[] { ':' }, 3);
            var index = parts.Length > 1 && int.TryParse(parts[1], out var n) ? n : -1;
            switch (parts[0])
            {
                case "New":
                    AddNewRow();
                    break;
                case "Edit":
                    var start = new ASPxStartRowEditingEventArgs(KeyOf(index));
                    StartRowEditing?.Invoke(this, start);
                    if (!start.Cancel) StartEdit(index);
                    break;
                case "Cancel":
                    CancelEdit();
                    break;
                case "Delete":
                    DeleteRow(index);
                    break;
                case "Update":
                    UpdateEdit();
                    break;
                case "Custom":
                    CustomButtonCallback?.Invoke(this, new ASPxGridViewCustomButtonCallbackEventArgs(parts[2], index));
                    break;
                case "CB":
                    CustomCallback?.Invoke(this, new ASPxGridViewCustomCallbackEventArgs(eventArgument.Substring(3)));
                    break;
            }
        }

        private void UpdateEdit()
        {
            if (!IsEditing) return;
            var isNew = IsNewRowEditing;
            var index = EditingRowVisibleIndex;
            var newValues = PostedValues();
            var keys = new OrderedDictionary();
            var oldValues = new OrderedDictionary();
            if (!isNew)
            {
                if (KeyFieldName != "") keys[KeyFieldName] = KeyOf(index);
                foreach (DictionaryEntry entry in newValues) oldValues[entry.Key] = Value(index, (string)entry.Key);
            }
            var validation = new ASPxDataValidationEventArgs(isNew, keys, oldValues, newValues);
            RowValidating?.Invoke(this, validation);
            if (validation.HasErrors)
            {
                rowError = validation.RowError;
                cellErrors = validation.Errors;
                RebuildControls(false);
                return;
            }
            if (isNew)
            {
                var e = new ASPxDataInsertingEventArgs(newValues);
                RowInserting?.Invoke(this, e);
                if (e.Cancel) return;
            }
            else
            {
                var e = new ASPxDataUpdatingEventArgs(keys, oldValues, newValues);
                RowUpdating?.Invoke(this, e);
                if (e.Cancel) return;
            }
            CancelEdit();
        }

        // ---- rendering ----

        // JSProperties go to the page as data- attributes of the grid (cpEditRedirectUrl -> data-cp-edit-redirect-url).
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            foreach (var p in JSProperties)
                writer.AddAttribute("data-" + System.Text.RegularExpressions.Regex.Replace(p.Key, "([a-z])([A-Z])", "$1-$2").ToLowerInvariant(), Convert.ToString(p.Value));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (editEnded && DataSource != null) DataBind();
            if (Page != null) Page.RegisterRequiresPostBack(this);
            EnsureChildControls();
            ClientLayout?.Invoke(this, new ASPxClientLayoutArgs(ClientLayoutMode.Saving));
            var visible = VisibleColumns.ToList();
            foreach (var built in builtRows)
            {
                var row = built.Item1;
                if (built.Item2 == GridViewRowType.Data)
                {
                    for (var c = 0; c < visible.Count && c < row.Cells.Count; c++)
                    {
                        if (visible[c] is GridViewCommandColumn cc) PrepareCustomButtons(cc, row.Cells[c], built.Item3);
                        else if (visible[c] is GridViewDataColumn dc && HtmlDataCellPrepared != null)
                            HtmlDataCellPrepared(this, new ASPxGridViewTableDataCellEventArgs(this, row.Cells[c], dc, built.Item3));
                    }
                }
                HtmlRowPrepared?.Invoke(this, new ASPxGridViewTableRowEventArgs(this, row, built.Item2, built.Item3));
            }
        }

        private void PrepareCustomButtons(GridViewCommandColumn column, TableCell cell, int visibleIndex)
        {
            if (CustomButtonInitialize == null) return;
            foreach (Control c in cell.Controls)
            {
                var link = c.Controls.Count > 0 ? c.Controls[0] as HyperLink : null;
                var id = link?.Attributes["data-button-id"];
                if (id == null) continue;
                var e = new ASPxGridViewCustomButtonEventArgs(id, visibleIndex, true);
                CustomButtonInitialize(this, e);
                if (e.Visible == DefaultBoolean.False) c.Visible = false;
            }
        }
    }

    // The row's focus radio button (SettingsBehavior.AllowFocusedRow), checked on the focused row.
    internal class FocusRadio : Control
    {
        private readonly ASPxGridView grid;
        private readonly int visibleIndex;
        public FocusRadio(ASPxGridView grid, int visibleIndex) { this.grid = grid; this.visibleIndex = visibleIndex; }

        protected override void Render(HtmlTextWriter writer) =>
            writer.Write("<input type=\"radio\" name=\"{0}$F\" value=\"{1}\"{2} />", grid.UniqueID, visibleIndex, grid.FocusedRowIndex == visibleIndex ? " checked=\"checked\"" : "");
    }

    // The row's select check box, checked as the selection stands when the page renders.
    internal class SelectCheckBox : Control
    {
        private readonly ASPxGridView grid;
        private readonly int visibleIndex;
        public SelectCheckBox(ASPxGridView grid, int visibleIndex) { this.grid = grid; this.visibleIndex = visibleIndex; }

        protected override void Render(HtmlTextWriter writer) =>
            writer.Write("<input type=\"checkbox\" name=\"{0}$S\" value=\"{1}\"{2} />", grid.UniqueID, visibleIndex, grid.IsRowSelected(visibleIndex) ? " checked=\"checked\"" : "");
    }

    public class ASPxGridViewSelection
    {
        private readonly ASPxGridView grid;
        internal ASPxGridViewSelection(ASPxGridView grid) { this.grid = grid; }

        public int Count => grid.SelectedCount;
        public bool IsRowSelected(int visibleIndex) => grid.IsRowSelected(visibleIndex);
    }

    public class GridViewDataItemTemplateContainer : Control, INamingContainer, IDataItemContainer
    {
        internal GridViewDataItemTemplateContainer(ASPxGridView grid, int visibleIndex, GridViewDataColumn column)
        {
            Grid = grid;
            VisibleIndex = visibleIndex;
            Column = column;
        }

        public ASPxGridView Grid { get; }
        public int VisibleIndex { get; }
        public GridViewDataColumn Column { get; }
        public object DataItem => Grid.DataItem(VisibleIndex);
        public object KeyValue => Grid.KeyFieldName == "" ? null : Grid.GetRowValues(VisibleIndex, Grid.KeyFieldName);
        public string Text => Convert.ToString(Grid.GetRowValues(VisibleIndex, Column.FieldName));
        public int ItemIndex => VisibleIndex;
        int IDataItemContainer.DataItemIndex => VisibleIndex;
        int IDataItemContainer.DisplayIndex => VisibleIndex;
    }

    public class GridViewEditItemTemplateContainer : GridViewDataItemTemplateContainer
    {
        internal GridViewEditItemTemplateContainer(ASPxGridView grid, int visibleIndex, GridViewDataColumn column) : base(grid, visibleIndex, column) { }
    }
}
