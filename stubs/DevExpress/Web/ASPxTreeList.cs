// Stand-in for DevExpress (DevExpress.Web.ASPxTreeList): ASPxTreeList.
// DataSource + DataBind build the nodes from the rows (KeyFieldName / ParentFieldName); the nodes'
// values are kept in view state. It renders a plain <table>, one row per node indented by its
// level, with a select check box (SettingsSelection.Enabled) or a focus radio button
// (SettingsBehavior.AllowFocusedNode) read back from the post, and Edit / Delete links (command
// column) that raise NodeUpdating / NodeDeleting with the node's key and values; custom buttons are
// links carrying data-button-id and the node's key (data-key) for the page's script.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.Data;

namespace DevExpress.Web.ASPxTreeList
{
    /// <summary>
    /// DataBind copies each row's property values into plain arrays that view state keeps across
    /// posts, storing any non-simple value as its text. EnsureNodes rebuilds the node tree from
    /// those arrays on first use after a bind or a view-state load. Rendering lists every node in
    /// tree order, indented four non-breaking spaces per level. DevExpress instead shows a node's
    /// children only while that node is expanded.
    /// </summary>
    public enum TreeListRowKind { Data, Header, InlineEdit }

    [ParseChildren(true)]
    public class TreeListColumn
    {
        public string Name { get; set; } = "";
        public string Caption { get; set; } = "";
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; } = -1;
        /// <summary>
        /// Width is kept but never applied to the rendered cells, unlike DevExpress, which sizes
        /// the column from it.
        /// </summary>
        public Unit Width { get; set; }
    }

    public class TreeListDataColumn : TreeListColumn
    {
        public string FieldName { get; set; } = "";
        public bool ReadOnly { get; set; }
    }

    public class TreeListTextColumn : TreeListDataColumn { }

    [ParseChildren(true)]
    public class TreeListCommandColumnCustomButton
    {
        public string ID { get; set; } = "";
        public string Text { get; set; } = "";
    }

    public class TreeListCommandColumnButton
    {
        public bool Visible { get; set; }
        public string Text { get; set; } = "";
    }

    public class TreeListCommandColumn : TreeListColumn
    {
        [PersistenceMode(PersistenceMode.InnerProperty)] public TreeListCommandColumnButton EditButton { get; } = new TreeListCommandColumnButton { Text = "Edit" };
        [PersistenceMode(PersistenceMode.InnerProperty)] public TreeListCommandColumnButton DeleteButton { get; } = new TreeListCommandColumnButton { Text = "Delete" };
        [PersistenceMode(PersistenceMode.InnerProperty)] public Collection<TreeListCommandColumnCustomButton> CustomButtons { get; } = new Collection<TreeListCommandColumnCustomButton>();
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        public TreeListColumn this[string name] => this.FirstOrDefault(c => c.Name == name) ?? this.OfType<TreeListDataColumn>().FirstOrDefault(c => c.FieldName == name);
    }

    public class TreeListSettingsSelection
    {
        public bool Enabled { get; set; }
        public bool Recursive { get; set; }
        public bool AllowSelectAll { get; set; }
    }

    public class TreeListSettingsBehavior
    {
        public bool AllowFocusedNode { get; set; }
        public bool AutoExpandAllNodes { get; set; }
    }

    public class TreeListNodeCollection : List<TreeListNode> { }

    public class TreeListNode
    {
        private readonly ASPxTreeList owner;
        internal readonly Dictionary<string, object> Values;

        internal TreeListNode(ASPxTreeList owner, string key, Dictionary<string, object> values, object dataItem)
        {
            this.owner = owner;
            Key = key;
            Values = values;
            DataItem = dataItem;
        }

        public string Key { get; }
        public object DataItem { get; }
        public TreeListNode ParentNode { get; internal set; }
        public TreeListNodeCollection ChildNodes { get; } = new TreeListNodeCollection();
        public bool HasChildren => ChildNodes.Count > 0;
        internal int Level => ParentNode == null ? 1 : ParentNode.Level + 1;
        public bool Selected { get => owner.IsSelected(this); set => owner.SetSelected(this, value); }
        internal bool Focused => owner.FocusedNode == this;

        public void Focus() => owner.FocusedNodeKey = Key;

        public object GetValue(string fieldName) => this[fieldName];

        // The node's value of the field; setting it writes to the bound row or object too.
        public object this[string fieldName]
        {
            get => Values.TryGetValue(fieldName, out var v) ? v : Values.FirstOrDefault(p => string.Equals(p.Key, fieldName, StringComparison.OrdinalIgnoreCase)).Value;
            set
            {
                Values[fieldName] = value;
                if (DataItem is DataRowView view) view.Row[fieldName] = value ?? DBNull.Value;
                else if (DataItem != null) TypeDescriptor.GetProperties(DataItem)[fieldName]?.SetValue(DataItem, value);
            }
        }
    }

    public class TreeListHtmlRowEventArgs : EventArgs
    {
        internal TreeListHtmlRowEventArgs(TableRow row, TreeListRowKind rowKind, string nodeKey) { Row = row; RowKind = rowKind; NodeKey = nodeKey; }
        public TableRow Row { get; }
        public TreeListRowKind RowKind { get; }
        public string NodeKey { get; }
    }

    public class TreeListNodeDragEventArgs : CancelEventArgs
    {
        internal TreeListNodeDragEventArgs(TreeListNode node, TreeListNode newParentNode) { Node = node; NewParentNode = newParentNode; }
        public TreeListNode Node { get; }
        public TreeListNode NewParentNode { get; }
        public bool Handled { get; set; }
    }

    public delegate void TreeListHtmlRowEventHandler(object sender, TreeListHtmlRowEventArgs e);
    public delegate void TreeListNodeDragEventHandler(object sender, TreeListNodeDragEventArgs e);

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class ASPxTreeList : ASPxWebControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler
    {
        private string[] fields = new string[0];
        private List<object[]> rows = new List<object[]>();
        private IList boundItems;
        private readonly TreeListNodeCollection allNodes = new TreeListNodeCollection();
        // the root for the nodes at the top, so that NewParentNode["field"] of the root gives null
        private TreeListNode root;

        public ASPxTreeList() : base(HtmlTextWriterTag.Div) { }

        public event ASPxDataUpdatingEventHandler NodeUpdating;
        public event ASPxDataDeletingEventHandler NodeDeleting;
        public event TreeListHtmlRowEventHandler HtmlRowPrepared;
        public event TreeListNodeDragEventHandler ProcessDragNode;
        public event EventHandler DataBound;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TreeListSettingsSelection SettingsSelection { get; } = new TreeListSettingsSelection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TreeListSettingsBehavior SettingsBehavior { get; } = new TreeListSettingsBehavior();

        public object DataSource { get; set; }
        public string KeyFieldName { get => (string)ViewState["KeyFieldName"] ?? ""; set => ViewState["KeyFieldName"] = value; }
        public string ParentFieldName { get => (string)ViewState["ParentFieldName"] ?? ""; set => ViewState["ParentFieldName"] = value; }
        internal string FocusedNodeKey { get => (string)ViewState["Focused"]; set => ViewState["Focused"] = value; }
        private List<string> SelectedKeys => (List<string>)(ViewState["Selected"] ?? (ViewState["Selected"] = new List<string>()));
        private string EditingKey { get => (string)ViewState["Editing"]; set => ViewState["Editing"] = value; }

        public TreeListNodeCollection Nodes => EnsureNodes().ChildNodes;
        public TreeListNode FocusedNode => FocusedNodeKey == null ? null : FindNodeByKeyValue(FocusedNodeKey);

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            var items = new ArrayList();
            foreach (var item in ASPxListEdit.DataRows(DataSource)) items.Add(item);
            var props = items.Count > 0 ? TypeDescriptor.GetProperties(items[0]).Cast<PropertyDescriptor>().ToList() : new List<PropertyDescriptor>();
            fields = props.Select(p => p.Name).ToArray();
            rows = items.Cast<object>().Select(item => props.Select(p => { var v = p.GetValue(item); return v == null || v is DBNull || v is string || v.GetType().IsPrimitive || v is Guid || v is DateTime || v is decimal || v is Enum ? v : v.ToString(); }).ToArray()).ToList();
            boundItems = items;
            root = null;
            DataBound?.Invoke(this, EventArgs.Empty);
        }

        // Nodes from the kept rows: a row whose parent key is not a node's key is at the top.
        private TreeListNode EnsureNodes()
        {
            if (root != null) return root;
            root = new TreeListNode(this, null, fields.ToDictionary(f => f, f => (object)null), null);
            allNodes.Clear();
            for (var i = 0; i < rows.Count; i++)
            {
                var values = new Dictionary<string, object>();
                for (var f = 0; f < fields.Length; f++) values[fields[f]] = rows[i][f];
                var key = Convert.ToString(Field(values, KeyFieldName));
                allNodes.Add(new TreeListNode(this, key, values, boundItems != null && i < boundItems.Count ? boundItems[i] : null));
            }
            var byKey = new Dictionary<string, TreeListNode>();
            foreach (var n in allNodes) byKey[n.Key] = n;
            foreach (var n in allNodes)
            {
                var parentKey = Convert.ToString(Field(n.Values, ParentFieldName));
                var parent = parentKey != "" && parentKey != n.Key && byKey.TryGetValue(parentKey, out var p) ? p : root;
                if (parent != root) n.ParentNode = parent;
                parent.ChildNodes.Add(n);
            }
            return root;
        }

        private static object Field(Dictionary<string, object> values, string field) =>
            values.FirstOrDefault(p => string.Equals(p.Key, field, StringComparison.OrdinalIgnoreCase)).Value;

        public TreeListNode FindNodeByKeyValue(string keyValue) { EnsureNodes(); return allNodes.FirstOrDefault(n => n.Key == keyValue); }

        public TreeListNode FindNodeByFieldValue(string fieldName, object value)
        {
            EnsureNodes();
            return allNodes.FirstOrDefault(n => ListEditItemCollection.SameValue(n[fieldName], value));
        }

        public List<TreeListNode> GetSelectedNodes() { EnsureNodes(); return allNodes.Where(IsSelected).ToList(); }

        internal bool IsSelected(TreeListNode node) => SelectedKeys.Contains(node.Key);

        internal void SetSelected(TreeListNode node, bool selected)
        {
            SelectedKeys.Remove(node.Key);
            if (selected) SelectedKeys.Add(node.Key);
            ViewState.SetItemDirty("Selected", true);
            // Recursive only carries the change down to the child nodes here. In DevExpress, a
            // parent's selection also follows the state of its children.
            if (SettingsSelection.Recursive) foreach (var child in node.ChildNodes) SetSelected(child, selected);
        }

        public void UnselectAll() { SelectedKeys.Clear(); ViewState.SetItemDirty("Selected", true); }
        public void UnselectAll(bool visibleOnly) => UnselectAll();
        // every node is always shown, so there is nothing to expand
        public void ExpandAll() { }
        public void CancelEdit() => EditingKey = null;

        protected override object SaveViewState()
        {
            ViewState["Fields"] = fields;
            ViewState["Rows"] = rows.ToArray();
            ViewState["Settings"] = new[] { SettingsSelection.Enabled, SettingsSelection.Recursive, SettingsSelection.AllowSelectAll, SettingsBehavior.AllowFocusedNode };
            return base.SaveViewState();
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            fields = (string[])ViewState["Fields"] ?? new string[0];
            rows = ((object[][])ViewState["Rows"] ?? new object[0][]).ToList();
            if (ViewState["Settings"] is bool[] settings)
            {
                SettingsSelection.Enabled = settings[0];
                SettingsSelection.Recursive = settings[1];
                SettingsSelection.AllowSelectAll = settings[2];
                SettingsBehavior.AllowFocusedNode = settings[3];
            }
            root = null;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null && IsEnabled) Page.RegisterRequiresPostBack(this);
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (!IsEnabled) return false;
            if (SettingsSelection.Enabled)
            {
                UnselectAll();
                EnsureNodes();
                foreach (var key in postCollection.GetValues(UniqueID + "$S") ?? new string[0])
                {
                    var node = allNodes.FirstOrDefault(n => n.Key == key);
                    if (node != null) SetSelected(node, true);
                }
            }
            if (SettingsBehavior.AllowFocusedNode && postCollection[UniqueID + "$F"] != null) FocusedNodeKey = postCollection[UniqueID + "$F"];
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }

        public void RaisePostBackEvent(string eventArgument)
        {
            var parts = eventArgument.Split(new[] { ':' }, 3);
            var node = parts.Length > 1 ? FindNodeByKeyValue(parts[1]) : null;
            switch (parts[0])
            {
                case "Edit":
                    EditingKey = parts[1];
                    break;
                case "Cancel":
                    CancelEdit();
                    break;
                case "Delete":
                    var d = new ASPxDataDeletingEventArgs();
                    d.Keys[KeyFieldName] = node?[KeyFieldName];
                    foreach (var p in node?.Values ?? new Dictionary<string, object>()) d.Values[p.Key] = p.Value;
                    NodeDeleting?.Invoke(this, d);
                    break;
                case "Update":
                    node = FindNodeByKeyValue(EditingKey);
                    if (node == null) return;
                    var keys = new OrderedDictionary { [KeyFieldName] = node[KeyFieldName] };
                    var oldValues = new OrderedDictionary();
                    var newValues = new OrderedDictionary();
                    foreach (var c in EditableColumns)
                    {
                        oldValues[c.FieldName] = node[c.FieldName];
                        var posted = Page.Request.Form[UniqueID + "$E" + Columns.IndexOf(c)];
                        newValues[c.FieldName] = string.IsNullOrEmpty(posted) ? null : posted;
                    }
                    var u = new ASPxDataUpdatingEventArgs(keys, oldValues, newValues);
                    NodeUpdating?.Invoke(this, u);
                    if (!u.Cancel) CancelEdit();
                    break;
                case "Drag":
                    var parent = parts.Length > 2 && parts[2] != "" ? FindNodeByKeyValue(parts[2]) : EnsureNodes();
                    if (node != null && parent != null) ProcessDragNode?.Invoke(this, new TreeListNodeDragEventArgs(node, parent));
                    break;
            }
        }

        private IEnumerable<TreeListDataColumn> EditableColumns => Columns.OfType<TreeListDataColumn>().Where(c => c.Visible && !c.ReadOnly && c.FieldName != "");

        private List<TreeListColumn> VisibleColumns()
        {
            if (Columns.Count > 0) return Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex).ToList();
            return fields.Where(f => f != KeyFieldName && f != ParentFieldName).Select(f => (TreeListColumn)new TreeListDataColumn { FieldName = f }).ToList();
        }

        private string Link(string text, string argument) =>
            "<a href=\"" + AttrEncode(Page.ClientScript.GetPostBackClientHyperlink(this, argument)) + "\">" + Encode(text) + "</a> ";

        protected override void RenderContents(HtmlTextWriter writer)
        {
            var visible = VisibleColumns();
            var table = new Table();
            var header = new TableRow();
            // This first header cell stays empty even when SettingsSelection.AllowSelectAll is
            // set. In DevExpress, that setting puts a select-all check box in the header.
            header.Cells.Add(new TableHeaderCell());
            foreach (var c in visible) header.Cells.Add(new TableHeaderCell { Text = Encode(c.Caption != "" ? c.Caption : (c as TreeListDataColumn)?.FieldName) });
            table.Rows.Add(header);
            HtmlRowPrepared?.Invoke(this, new TreeListHtmlRowEventArgs(header, TreeListRowKind.Header, null));
            foreach (var node in Flatten(EnsureNodes().ChildNodes))
            {
                var editing = node.Key == EditingKey;
                var row = new TableRow();
                var select = new string('\u00a0', (node.Level - 1) * 4);
                if (SettingsSelection.Enabled)
                    select += string.Format("<input type=\"checkbox\" name=\"{0}$S\" value=\"{1}\"{2} />", UniqueID, AttrEncode(node.Key), node.Selected ? " checked=\"checked\"" : "");
                if (SettingsBehavior.AllowFocusedNode)
                    select += string.Format("<input type=\"radio\" name=\"{0}$F\" value=\"{1}\"{2} />", UniqueID, AttrEncode(node.Key), node.Focused ? " checked=\"checked\"" : "");
                row.Cells.Add(new TableCell { Text = select });
                foreach (var c in visible)
                {
                    var cell = new TableCell();
                    if (c is TreeListCommandColumn cc)
                        cell.Text = editing ? Link("Update", "Update") + Link("Cancel", "Cancel")
                            : (cc.EditButton.Visible ? Link(cc.EditButton.Text, "Edit:" + node.Key) : "") + (cc.DeleteButton.Visible ? Link(cc.DeleteButton.Text, "Delete:" + node.Key) : "")
                                + string.Concat(cc.CustomButtons.Select(b => "<a href=\"#\" data-button-id=\"" + AttrEncode(b.ID) + "\" data-key=\"" + AttrEncode(node.Key) + "\">" + Encode(b.Text) + "</a> "));
                    else if (c is TreeListDataColumn dc)
                        cell.Text = editing && EditableColumns.Contains(dc)
                            ? "<input type=\"text\" name=\"" + AttrEncode(UniqueID + "$E" + Columns.IndexOf(dc)) + "\" value=\"" + AttrEncode(Convert.ToString(node[dc.FieldName])) + "\" />"
                            : Encode(Convert.ToString(node[dc.FieldName]));
                    row.Cells.Add(cell);
                }
                table.Rows.Add(row);
                HtmlRowPrepared?.Invoke(this, new TreeListHtmlRowEventArgs(row, editing ? TreeListRowKind.InlineEdit : TreeListRowKind.Data, node.Key));
            }
            table.RenderControl(writer);
        }

        private static IEnumerable<TreeListNode> Flatten(IEnumerable<TreeListNode> nodes) => nodes.SelectMany(n => new[] { n }.Concat(Flatten(n.ChildNodes)));
    }
}
