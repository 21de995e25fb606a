// Stand-in for DevExpress (DevExpress.Web): the list editors (combo box, list box, radio button
// list, check box list) and their items. Items come from markup, code or DataSource + DataBind,
// are kept in view state, render as <select>/radio/check boxes, and the choice is read from the post.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;

namespace DevExpress.Web
{
    [ParseChildren(true)]
    public class ListEditItem
    {
        public ListEditItem() { }
        public ListEditItem(string text) : this(text, text) { }
        public ListEditItem(string text, object value) { Text = text; Value = value; }
        public ListEditItem(string text, object value, string imageUrl) : this(text, value) { ImageUrl = imageUrl; }

        public string Text { get; set; } = "";
        public object Value { get; set; }
        public string ImageUrl { get; set; } = "";
        public bool Selected { get; set; }
        internal ListEditItemCollection Owner;
        public int Index => Owner?.IndexOf(this) ?? -1;

        public override string ToString() => Text;
    }

    public class ListEditItemCollection : Collection<ListEditItem>
    {
        protected override void InsertItem(int index, ListEditItem item)
        {
            item.Owner = this;
            base.InsertItem(index, item);
        }

        public ListEditItem Add(string text, object value) { var item = new ListEditItem(text, value); Add(item); return item; }
        public ListEditItem Add(string text, object value, string imageUrl) { var item = new ListEditItem(text, value, imageUrl); Add(item); return item; }
        public ListEditItem Add(string text) { var item = new ListEditItem(text); Add(item); return item; }
        public void AddRange(IEnumerable items) { foreach (var o in items) Add(o as ListEditItem ?? new ListEditItem(o?.ToString(), o)); }

        internal static bool SameValue(object a, object b) => Equals(a, b) || (a != null && b != null && a.ToString() == b.ToString());

        public bool IsEmpty => Count == 0;

        public int IndexOfValue(object value) { for (var i = 0; i < Count; i++) if (SameValue(this[i].Value, value)) return i; return -1; }
        public int IndexOfText(string text) { for (var i = 0; i < Count; i++) if (this[i].Text == text) return i; return -1; }
        public ListEditItem FindByValue(object value) { var i = IndexOfValue(value); return i < 0 ? null : this[i]; }
    }

    public class ListBoxColumn
    {
        public ListBoxColumn() { }
        public ListBoxColumn(string fieldName) { FieldName = fieldName; }
        public ListBoxColumn(string fieldName, string caption) { FieldName = fieldName; Caption = caption; }

        public string FieldName { get; set; } = "";
        public string Caption { get; set; } = "";
    }

    public class ListBoxColumnCollection : Collection<ListBoxColumn>
    {
        public ListBoxColumn Add(string fieldName) { var c = new ListBoxColumn(fieldName); Add(c); return c; }
        public ListBoxColumn Add(string fieldName, string caption) { var c = new ListBoxColumn(fieldName, caption); Add(c); return c; }
    }

    // The shared part of the list editors: items, binding and their place in view state.
    [ParseChildren(true)]
    [PersistChildren(false)]
    public abstract class ASPxListEdit : ASPxEditBase
    {
        private readonly ListEditItemCollection items = new ListEditItemCollection();

        public event EventHandler SelectedIndexChanged;
        public event EventHandler DataBound;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditItemCollection Items => items;

        public object DataSource { get; set; }
        public string TextField { get => (string)ViewState["TextField"] ?? ""; set => ViewState["TextField"] = value; }
        public string ValueField { get => (string)ViewState["ValueField"] ?? ""; set => ViewState["ValueField"] = value; }
        public string ImageUrlField { get => (string)ViewState["ImageUrlField"] ?? ""; set => ViewState["ImageUrlField"] = value; }
        [TypeConverter(typeof(TypeNameConverter))]
        public Type ValueType { get => ViewState["ValueType"] is string t && t != "" ? Type.GetType(t) : typeof(string); set => ViewState["ValueType"] = value?.AssemblyQualifiedName; }

        internal static IEnumerable DataRows(object dataSource)
        {
            switch (dataSource)
            {
                case null: return new object[0];
                case System.Data.DataTable t: return t.DefaultView;
                case System.Data.DataSet s: return s.Tables.Count > 0 ? s.Tables[0].DefaultView : (IEnumerable)new object[0];
                case IListSource l: return l.GetList();
                default: return (IEnumerable)dataSource;
            }
        }

        internal static object Field(object row, string field) => string.IsNullOrEmpty(field) ? row : DataBinder.GetPropertyValue(row, field);

        protected virtual object ConvertValue(object value)
        {
            if (value == null || value is DBNull) return null;
            var type = ValueType;
            if (ViewState["ValueType"] == null || type.IsInstanceOfType(value)) return value;
            if (type == typeof(Guid)) return Guid.Parse(value.ToString());
            return Convert.ChangeType(value, type);
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            if (DataSource == null) return;
            var old = Value;
            items.Clear();
            foreach (var row in DataRows(DataSource))
            {
                var value = ConvertValue(Field(row, ValueField != "" ? ValueField : TextField));
                var text = Field(row, TextField != "" ? TextField : ValueField);
                var item = items.Add(text == null || text is DBNull ? "" : text.ToString(), value);
                if (ImageUrlField != "") item.ImageUrl = Field(row, ImageUrlField)?.ToString() ?? "";
            }
            AfterItemsBound(old);
            foreach (Control c in Controls) c.DataBind();
            DataBound?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void AfterItemsBound(object oldValue) { }

        // Single choice: the value of the chosen item (ViewState "Value").
        public virtual object Value
        {
            get => ViewState["Value"];
            set => ViewState["Value"] = value is DBNull ? null : value;
        }

        // A SelectedIndex set in the markup comes before the markup's Items: it is applied once they are there.
        private int markupIndex = -1;

        public virtual int SelectedIndex
        {
            get { var v = Value; return v == null ? -1 : items.IndexOfValue(v); }
            set { if (items.Count == 0 && value >= 0) markupIndex = value; Value = value >= 0 && value < items.Count ? items[value].Value : null; }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (markupIndex >= 0 && Value == null && markupIndex < items.Count) Value = items[markupIndex].Value;
        }

        public ListEditItem SelectedItem
        {
            get { var i = SelectedIndex; return i < 0 ? null : items[i]; }
            set => SelectedIndex = value == null ? -1 : items.IndexOf(value);
        }

        public virtual string Text
        {
            get => SelectedItem?.Text ?? "";
            set { var i = items.IndexOfText(value); SelectedIndex = i; }
        }

        protected override object SaveViewState()
        {
            ViewState["Items"] = items.Select(i => new object[] { i.Text, i.Value, i.ImageUrl, i.Selected }).ToArray();
            return base.SaveViewState();
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            if (ViewState["Items"] is object[][] saved)
            {
                items.Clear();
                foreach (var s in saved) items.Add(new ListEditItem((string)s[0], s[1], (string)s[2]) { Selected = (bool)s[3] });
            }
        }

        protected override bool LoadPostValue(string posted, NameValueCollection form)
        {
            if (posted == null) return false;
            var old = SelectedIndex;
            var i = items.ToList().FindIndex(item => Convert.ToString(item.Value) == posted);
            if (i == old) return false;
            SelectedIndex = i;
            return true;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            SelectedIndexChanged?.Invoke(this, e);
            base.OnValueChanged(e);
        }

        protected void RenderOption(HtmlTextWriter writer, ListEditItem item, bool selected)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Convert.ToString(item.Value));
            if (selected) writer.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
            writer.RenderBeginTag(HtmlTextWriterTag.Option);
            writer.Write(Encode(item.Text));
            writer.RenderEndTag();
        }

        // One check box or radio button per item, named by the control, valued by the item's value.
        protected void RenderChoices(HtmlTextWriter writer, string type, Func<ListEditItem, bool> isChecked)
        {
            for (var i = 0; i < items.Count; i++)
            {
                var id = ClientID + "_RB" + i;
                writer.AddAttribute(HtmlTextWriterAttribute.Type, type);
                writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
                writer.AddAttribute(HtmlTextWriterAttribute.Id, id);
                writer.AddAttribute(HtmlTextWriterAttribute.Value, Convert.ToString(items[i].Value));
                if (isChecked(items[i])) writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
                RenderDisabled(writer);
                RenderAutoPostBack(writer, "onclick");
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
                writer.AddAttribute(HtmlTextWriterAttribute.For, id);
                writer.RenderBeginTag(HtmlTextWriterTag.Label);
                writer.Write(Encode(items[i].Text));
                writer.RenderEndTag();
                writer.WriteBreak();
            }
        }
    }

    public class TypeNameConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) => Type.GetType("System." + value) ?? Type.GetType((string)value);
    }

    public class ASPxComboBox : ASPxListEdit
    {
        private readonly ListBoxColumnCollection columns = new ListBoxColumnCollection();

        /// <summary>
        /// Columns are only stored by this stub; they play no part in RenderContents, so the list
        /// shows one column of item texts, whereas DevExpress shows these columns in the drop-down
        /// list.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListBoxColumnCollection Columns => columns;

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_I");
            RenderDisabled(writer);
            RenderAutoPostBack(writer, "onchange");
            writer.RenderBeginTag(HtmlTextWriterTag.Select);
            var selected = SelectedIndex;
            if (selected < 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Value, "");
                writer.RenderBeginTag(HtmlTextWriterTag.Option);
                writer.Write(Encode(NullText));
                writer.RenderEndTag();
            }
            for (var i = 0; i < Items.Count; i++) RenderOption(writer, Items[i], i == selected);
            writer.RenderEndTag();
        }
    }

    public class ASPxRadioButtonList : ASPxListEdit
    {
        protected override void RenderContents(HtmlTextWriter writer)
        {
            var selected = SelectedItem;
            RenderChoices(writer, "radio", item => item == selected);
        }
    }

    // List box and check box list: several items can be chosen; each item's Selected is the truth,
    // Value/SelectedIndex give the first chosen one.
    public abstract class ASPxMultiSelectListEdit : ASPxListEdit
    {
        /// <summary>
        /// In this stub the mode defaults to Multiple, while DevExpress's list box defaults to
        /// Single.
        /// </summary>
        public ListEditSelectionMode SelectionMode { get => (ListEditSelectionMode?)ViewState["SelectionMode"] ?? ListEditSelectionMode.Multiple; set => ViewState["SelectionMode"] = value; }

        public override object Value
        {
            get => SelectedItem?.Value;
            set => SelectedIndex = Items.IndexOfValue(value);
        }

        public override int SelectedIndex
        {
            get => Items.ToList().FindIndex(i => i.Selected);
            set { for (var i = 0; i < Items.Count; i++) Items[i].Selected = i == value; }
        }

        public List<ListEditItem> SelectedItems => Items.Where(i => i.Selected).ToList();
        public object[] SelectedValues => Items.Where(i => i.Selected).Select(i => i.Value).ToArray();

        public void SelectAll() { foreach (var i in Items) i.Selected = true; }
        public void UnselectAll() { foreach (var i in Items) i.Selected = false; }

        protected override bool LoadPostValue(string posted, NameValueCollection form)
        {
            var values = new HashSet<string>(form.GetValues(UniqueID) ?? new string[0]);
            var changed = false;
            foreach (var item in Items)
            {
                var selected = values.Contains(Convert.ToString(item.Value));
                changed |= selected != item.Selected;
                item.Selected = selected;
            }
            return changed;
        }
    }

    public enum ListEditSelectionMode { Single, Multiple, CheckColumn }

    public class ASPxListBox : ASPxMultiSelectListEdit
    {
        public int Rows { get => (int?)ViewState["Rows"] ?? 8; set => ViewState["Rows"] = value; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (SelectionMode == ListEditSelectionMode.CheckColumn) { RenderChoices(writer, "checkbox", i => i.Selected); return; }
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_I");
            writer.AddAttribute(HtmlTextWriterAttribute.Size, Rows.ToString());
            if (SelectionMode == ListEditSelectionMode.Multiple) writer.AddAttribute(HtmlTextWriterAttribute.Multiple, "multiple");
            RenderDisabled(writer);
            RenderAutoPostBack(writer, "onchange");
            writer.RenderBeginTag(HtmlTextWriterTag.Select);
            foreach (var item in Items) RenderOption(writer, item, item.Selected);
            writer.RenderEndTag();
        }
    }

    public class ASPxCheckBoxList : ASPxMultiSelectListEdit
    {
        protected override void RenderContents(HtmlTextWriter writer) => RenderChoices(writer, "checkbox", i => i.Selected);
    }
}
