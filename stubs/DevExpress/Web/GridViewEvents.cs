// Stand-in for DevExpress (DevExpress.Web, DevExpress.Web.Data): the event arguments the grid and
// tree list raise, carrying the row's keys and values as the pages read them.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web.UI.WebControls;
using DevExpress.Utils;

namespace DevExpress.Web.Data
{
    public class ASPxDataDeletingEventArgs : CancelEventArgs
    {
        public OrderedDictionary Keys { get; } = new OrderedDictionary();
        public OrderedDictionary Values { get; } = new OrderedDictionary();
    }

    public class ASPxDataUpdatingEventArgs : CancelEventArgs
    {
        public ASPxDataUpdatingEventArgs(OrderedDictionary keys, OrderedDictionary oldValues, OrderedDictionary newValues)
        {
            Keys = keys;
            OldValues = oldValues;
            NewValues = newValues;
        }

        public OrderedDictionary Keys { get; }
        public OrderedDictionary OldValues { get; }
        public OrderedDictionary NewValues { get; }
    }

    public class ASPxDataInsertingEventArgs : CancelEventArgs
    {
        public ASPxDataInsertingEventArgs(OrderedDictionary newValues) { NewValues = newValues; }
        public OrderedDictionary NewValues { get; }
    }

    public class ASPxDataValidationEventArgs : EventArgs
    {
        public ASPxDataValidationEventArgs(bool isNewRow, OrderedDictionary keys, OrderedDictionary oldValues, OrderedDictionary newValues)
        {
            IsNewRow = isNewRow;
            Keys = keys;
            OldValues = oldValues;
            NewValues = newValues;
        }

        public bool IsNewRow { get; }
        public OrderedDictionary Keys { get; }
        public OrderedDictionary OldValues { get; }
        public OrderedDictionary NewValues { get; }
        public Dictionary<GridViewColumn, string> Errors { get; } = new Dictionary<GridViewColumn, string>();
        public string RowError { get; set; } = "";
        public bool HasErrors => Errors.Count > 0 || !string.IsNullOrEmpty(RowError);
    }

    public class ASPxDataInitNewRowEventArgs : EventArgs
    {
        public OrderedDictionary NewValues { get; } = new OrderedDictionary();
    }

    public class ASPxStartRowEditingEventArgs : CancelEventArgs
    {
        public ASPxStartRowEditingEventArgs(object editingKeyValue) { EditingKeyValue = editingKeyValue; }
        public object EditingKeyValue { get; }
    }

    public delegate void ASPxDataDeletingEventHandler(object sender, ASPxDataDeletingEventArgs e);
    public delegate void ASPxDataUpdatingEventHandler(object sender, ASPxDataUpdatingEventArgs e);
    public delegate void ASPxDataInsertingEventHandler(object sender, ASPxDataInsertingEventArgs e);
    public delegate void ASPxDataValidationEventHandler(object sender, ASPxDataValidationEventArgs e);
    public delegate void ASPxDataInitNewRowEventHandler(object sender, ASPxDataInitNewRowEventArgs e);
    public delegate void ASPxStartRowEditingEventHandler(object sender, ASPxStartRowEditingEventArgs e);
}

namespace DevExpress.Web
{
    public class ASPxGridViewTableRowEventArgs : EventArgs
    {
        private readonly ASPxGridView grid;

        internal ASPxGridViewTableRowEventArgs(ASPxGridView grid, TableRow row, GridViewRowType rowType, int visibleIndex)
        {
            this.grid = grid;
            Row = row;
            RowType = rowType;
            VisibleIndex = visibleIndex;
        }

        public TableRow Row { get; }
        public GridViewRowType RowType { get; }
        public int VisibleIndex { get; }
        public object KeyValue => grid.KeyFieldName == "" ? null : grid.GetRowValues(VisibleIndex, grid.KeyFieldName);
        public object GetValue(string fieldName) => grid.GetRowValues(VisibleIndex, fieldName);
    }

    public class ASPxGridViewTableDataCellEventArgs : EventArgs
    {
        private readonly ASPxGridView grid;

        internal ASPxGridViewTableDataCellEventArgs(ASPxGridView grid, TableCell cell, GridViewDataColumn column, int visibleIndex)
        {
            this.grid = grid;
            Cell = cell;
            DataColumn = column;
            VisibleIndex = visibleIndex;
        }

        public TableCell Cell { get; }
        public GridViewDataColumn DataColumn { get; }
        public int VisibleIndex { get; }
        public object CellValue => grid.GetRowValues(VisibleIndex, DataColumn.FieldName);
        public object KeyValue => grid.KeyFieldName == "" ? null : grid.GetRowValues(VisibleIndex, grid.KeyFieldName);
        public object GetValue(string fieldName) => grid.GetRowValues(VisibleIndex, fieldName);
    }

    public class ASPxGridViewColumnDisplayTextEventArgs : EventArgs
    {
        internal ASPxGridViewColumnDisplayTextEventArgs(GridViewDataColumn column, int visibleIndex, object value)
        {
            Column = column;
            VisibleIndex = visibleIndex;
            Value = value;
        }

        public GridViewDataColumn Column { get; }
        public int VisibleIndex { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }

    public class ASPxGridViewCustomButtonEventArgs : EventArgs
    {
        /// <summary>
        /// The isEditingRow argument is dropped in this stub, unlike DevExpress, which exposes it
        /// to the handler as IsEditingRow.
        /// </summary>
        internal ASPxGridViewCustomButtonEventArgs(string buttonID, int visibleIndex, bool isEditingRow)
        {
            ButtonID = buttonID;
            VisibleIndex = visibleIndex;
        }

        public string ButtonID { get; }
        public int VisibleIndex { get; }
        public DefaultBoolean Visible { get; set; } = DefaultBoolean.Default;
    }

    public class ASPxGridViewCustomButtonCallbackEventArgs : EventArgs
    {
        internal ASPxGridViewCustomButtonCallbackEventArgs(string buttonID, int visibleIndex)
        {
            ButtonID = buttonID;
            VisibleIndex = visibleIndex;
        }

        public string ButtonID { get; }
        public int VisibleIndex { get; }
    }

    public class CallbackEventArgsBase : EventArgs
    {
        public CallbackEventArgsBase(string parameter) { Parameter = parameter; }
        public string Parameter { get; }
    }

    public class ASPxGridViewCustomCallbackEventArgs : CallbackEventArgsBase
    {
        public ASPxGridViewCustomCallbackEventArgs(string parameters) : base(parameters) { }
        public string Parameters => Parameter;
    }

    public enum ClientLayoutMode { Loading, Saving }

    public class ASPxClientLayoutArgs : EventArgs
    {
        public ASPxClientLayoutArgs(ClientLayoutMode layoutMode) { LayoutMode = layoutMode; }
        public ClientLayoutMode LayoutMode { get; }
        public string LayoutData { get; set; }
    }

    public delegate void ASPxGridViewTableRowEventHandler(object sender, ASPxGridViewTableRowEventArgs e);
    public delegate void ASPxGridViewTableDataCellEventHandler(object sender, ASPxGridViewTableDataCellEventArgs e);
    public delegate void ASPxGridViewColumnDisplayTextEventHandler(object sender, ASPxGridViewColumnDisplayTextEventArgs e);
    public delegate void ASPxGridViewCustomButtonEventHandler(object sender, ASPxGridViewCustomButtonEventArgs e);
    public delegate void ASPxGridViewCustomButtonCallbackEventHandler(object sender, ASPxGridViewCustomButtonCallbackEventArgs e);
    public delegate void ASPxGridViewCustomCallbackEventHandler(object sender, ASPxGridViewCustomCallbackEventArgs e);
    public delegate void ASPxClientLayoutHandler(object sender, ASPxClientLayoutArgs e);
    public delegate void CallbackEventHandlerBase(object sender, CallbackEventArgsBase e);
}

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
}
