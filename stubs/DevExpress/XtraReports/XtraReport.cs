// Stand-in for DevExpress XtraReports (DevExpress.XtraReports.UI): reports, bands and report controls.
// A report lays out its bands over its data source as one HTML page: report header and page
// header once, then per data row the group header (when the GroupFields change), the detail band
// and the group footer, then the report and page footers. "[Field]" in a control's text and the
// controls' DataBindings ("Text" bound to a column) take the values of the current row (the first
// row in the header bands). PrintOnPage is raised for every control as it is laid out, with the
// evaluated text, and what the handler changes shows in that row only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using DevExpress.Drawing;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    /// <summary>
    /// Lays a report out as one HTML page, so every control's PrintOnPage gets PageIndex 0 and
    /// PageCount 1, and the page header and footer print once. XtraReports paginates and passes
    /// each page's own index and count.
    /// </summary>
    public class PrintOnPageEventArgs : EventArgs
    {
        public PrintOnPageEventArgs(int pageIndex, int pageCount) { PageIndex = pageIndex; PageCount = pageCount; }
        public int PageIndex { get; }
        public int PageCount { get; }
    }

    public class DataSourceRowEventArgs : EventArgs
    {
        public DataSourceRowEventArgs(int currentRow, int rowCount) { CurrentRow = currentRow; RowCount = rowCount; }
        public int CurrentRow { get; }
        public int RowCount { get; }
    }

    public delegate void PrintOnPageEventHandler(object sender, PrintOnPageEventArgs e);
    public delegate void DataSourceRowEventHandler(object sender, DataSourceRowEventArgs e);
    public delegate void BeforePrintEventHandler(object sender, CancelEventArgs e);

    public class XRBinding
    {
        public XRBinding(string propertyName, object dataSource, string dataMember, string formatString = "")
        {
            PropertyName = propertyName;
            DataSource = dataSource;
            DataMember = dataMember;
            FormatString = formatString;
        }

        public string PropertyName { get; }
        public object DataSource { get; }
        public string DataMember { get; }
        public string FormatString { get; set; }
    }

    public class XRBindingCollection : Collection<XRBinding>
    {
        public XRBinding Add(string propertyName, object dataSource, string dataMember) { var b = new XRBinding(propertyName, dataSource, dataMember); Add(b); return b; }
        public XRBinding Add(string propertyName, object dataSource, string dataMember, string formatString) { var b = new XRBinding(propertyName, dataSource, dataMember, formatString); Add(b); return b; }
    }

    public class XRControlCollection : Collection<XRControl>
    {
        public void AddRange(XRControl[] controls) { foreach (var c in controls) Add(c); }
    }

    public class XRControlStyle
    {
        public string Name { get; set; } = "";
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Empty;
        public DXFont Font { get; set; }
    }

    public class XRControl : Component
    {
        public string Name { get; set; } = "";
        public virtual string Text { get; set; } = "";
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Empty;
        public DXFont Font { get; set; } = new DXFont("Arial", 9.75f);
        public TextAlignment TextAlignment { get; set; } = TextAlignment.TopLeft;
        public bool Visible { get; set; } = true;
        public XRControlCollection Controls { get; } = new XRControlCollection();
        public XRBindingCollection DataBindings { get; } = new XRBindingCollection();

        public event PrintOnPageEventHandler PrintOnPage;
        public event BeforePrintEventHandler BeforePrint;

        internal virtual IEnumerable<XRControl> Children => Controls;

        // Lays the control out for the row: evaluates its text, raises BeforePrint and PrintOnPage,
        // writes its HTML, and puts its own properties back as they were.
        internal void Print(ReportContext context, StringBuilder html)
        {
            // This stub puts Text, BackColor, ForeColor and Visible back after every control it
            // prints. In XtraReports, a property set in BeforePrint keeps its value for the rows
            // that follow until it is set again.
            var saved = new object[] { Text, BackColor, ForeColor, Visible };
            Text = context.Evaluate(this);
            var cancel = new CancelEventArgs();
            BeforePrint?.Invoke(this, cancel);
            PrintOnPage?.Invoke(this, new PrintOnPageEventArgs(0, 1));
            if (Visible && !cancel.Cancel) WriteHtml(context, html);
            Text = (string)saved[0];
            BackColor = (Color)saved[1];
            ForeColor = (Color)saved[2];
            Visible = (bool)saved[3];
        }

        /// <summary>
        /// The control's Font is never written into this CSS. XtraReports output uses the font.
        /// </summary>
        internal string Style()
        {
            var css = "";
            if (!BackColor.IsEmpty) css += "background-color:" + ColorTranslator.ToHtml(BackColor) + ";";
            if (!ForeColor.IsEmpty) css += "color:" + ColorTranslator.ToHtml(ForeColor) + ";";
            if (TextAlignment.ToString().EndsWith("Center")) css += "text-align:center;";
            else if (TextAlignment.ToString().EndsWith("Right")) css += "text-align:right;";
            return css == "" ? "" : " style=\"" + css + "\"";
        }

        internal virtual void WriteHtml(ReportContext context, StringBuilder html)
        {
            html.Append("<div").Append(Style()).Append('>').Append(HttpUtility.HtmlEncode(Text));
            foreach (var c in Children) c.Print(context, html);
            html.Append("</div>");
        }
    }

    public class XRLabel : XRControl { }

    public class XRTableCell : XRControl
    {
        internal override void WriteHtml(ReportContext context, StringBuilder html)
        {
            html.Append("<td").Append(Style()).Append('>').Append(HttpUtility.HtmlEncode(Text));
            foreach (var c in Children) c.Print(context, html);
            html.Append("</td>");
        }
    }

    public class XRTableCellCollection : Collection<XRTableCell>
    {
        public void AddRange(XRTableCell[] cells) { foreach (var c in cells) Add(c); }
    }

    public class XRTableRow : XRControl
    {
        public XRTableCellCollection Cells { get; } = new XRTableCellCollection();
        internal override IEnumerable<XRControl> Children => Cells;

        internal override void WriteHtml(ReportContext context, StringBuilder html)
        {
            html.Append("<tr").Append(Style()).Append('>');
            foreach (var c in Cells) c.Print(context, html);
            html.Append("</tr>");
        }
    }

    public class XRTableRowCollection : Collection<XRTableRow>
    {
        public void AddRange(XRTableRow[] rows) { foreach (var r in rows) Add(r); }
    }

    public class XRTable : XRControl
    {
        public XRTableRowCollection Rows { get; } = new XRTableRowCollection();
        internal override IEnumerable<XRControl> Children => Rows;

        internal override void WriteHtml(ReportContext context, StringBuilder html)
        {
            // Every table is drawn with border="1" here, whereas XtraReports draws table borders
            // from the control's border settings.
            html.Append("<table border=\"1\"").Append(Style()).Append('>');
            foreach (var r in Rows) r.Print(context, html);
            html.Append("</table>");
        }
    }

    public class XRPictureBox : XRControl
    {
        public Image Image { get; set; }

        internal override void WriteHtml(ReportContext context, StringBuilder html)
        {
            if (Image == null) return;
            using (var stream = new MemoryStream())
            {
                Image.Save(stream, ImageFormat.Png);
                html.Append("<img src=\"data:image/png;base64,").Append(Convert.ToBase64String(stream.ToArray())).Append("\" />");
            }
        }
    }

    public class XRLine : XRControl
    {
        internal override void WriteHtml(ReportContext context, StringBuilder html) => html.Append("<hr />");
    }

    public enum PageInfo { None, Number, NumberOfTotal, DateTime, UserName }

    // Page number / date: the report is one HTML page, so it is page 1 of 1.
    public class XRPageInfo : XRControl
    {
        public string Format { get; set; } = "";
        public PageInfo PageInfo { get; set; } = PageInfo.NumberOfTotal;

        internal override void WriteHtml(ReportContext context, StringBuilder html)
        {
            // This stub gives "1 / 1" for UserName and fixes page numbers at 1 of 1. XtraReports
            // prints the user name and the real page numbers.
            var text = PageInfo == PageInfo.DateTime
                ? (Format != "" ? string.Format(Format, DateTime.Now) : DateTime.Now.ToString())
                : (Format != "" ? string.Format(Format, 1, 1) : PageInfo == PageInfo.Number ? "1" : "1 / 1");
            html.Append("<div").Append(Style()).Append('>').Append(HttpUtility.HtmlEncode(text)).Append("</div>");
        }
    }

    public class XRRichText : XRControl
    {
        public string Html { get; set; } = "";

        internal override void WriteHtml(ReportContext context, StringBuilder html) => html.Append("<div").Append(Style()).Append('>').Append(Html).Append("</div>");
    }

    public class Band : XRControl
    {
        internal override void WriteHtml(ReportContext context, StringBuilder html)
        {
            html.Append("<div class=\"").Append(GetType().Name).Append("\">");
            foreach (var c in Controls) c.Print(context, html);
            html.Append("</div>");
        }
    }

    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }
    public class ReportHeaderBand : Band { }
    public class ReportFooterBand : Band { }
    public class PageHeaderBand : Band { }
    public class PageFooterBand : Band { }
    public class DetailBand : Band { }
    public class GroupFooterBand : Band { }

    public class GroupField
    {
        public GroupField() { }
        public GroupField(string fieldName) { FieldName = fieldName; }
        public string FieldName { get; set; } = "";
    }

    public class GroupFieldCollection : Collection<GroupField>
    {
        public void AddRange(GroupField[] fields) { foreach (var f in fields) Add(f); }
    }

    public class GroupHeaderBand : Band
    {
        public GroupFieldCollection GroupFields { get; } = new GroupFieldCollection();
    }

    public class BandCollection : Collection<Band>
    {
        public void AddRange(Band[] bands) { foreach (var b in bands) Add(b); }
    }

    // A band holding bands of its own, laid out over its own data source.
    public class DetailReportBand : Band
    {
        public BandCollection Bands { get; } = new BandCollection();
        public object DataSource { get; set; }
        public string DataMember { get; set; } = "";

        /// <summary>
        /// For each master row, this lays out every row of the data member and passes no report, so
        /// DataSourceRowChanged is not raised for these rows. XtraReports shows only the detail
        /// rows related to the current master row.
        /// </summary>
        internal override void WriteHtml(ReportContext context, StringBuilder html) =>
            ReportContext.Lay(Bands, DataSource ?? context.DataSource, DataMember, null, html);
    }

    // The data rows and the current row while a report is laid out.
    internal class ReportContext
    {
        private static readonly Regex FieldExpression = new Regex(@"\[([^\[\]]+)\]");

        public object DataSource;
        public IList Rows;
        public int Current;

        public object CurrentRow => Current >= 0 && Current < Rows.Count ? Rows[Current] : null;

        public static IList RowsOf(object dataSource, string dataMember)
        {
            if (dataSource is DataSet set) dataSource = set.Tables.Contains(dataMember ?? "") ? set.Tables[dataMember] : set.Tables.Count > 0 ? set.Tables[0] : null;
            if (dataSource is DataTable table) return table.DefaultView.Cast<object>().ToList();
            if (dataSource is IListSource source) return source.GetList();
            if (dataSource is IEnumerable items && !(dataSource is string)) return items.Cast<object>().ToList();
            // A null data source gives no rows, so the detail band never prints. XtraReports
            // prints the detail band once for a report without a data source.
            return dataSource == null ? new ArrayList() : new ArrayList { dataSource };
        }

        // The row's value of the field, or false when the row has no such field.
        public bool TryGetValue(string field, out object value)
        {
            value = null;
            var row = CurrentRow;
            if (row == null) return false;
            if (field.Contains('.') && !HasField(row, field)) field = field.Substring(field.LastIndexOf('.') + 1);
            if (!HasField(row, field)) return false;
            value = row is DataRowView view ? view[field] : TypeDescriptor.GetProperties(row)[field].GetValue(row);
            return true;
        }

        private static bool HasField(object row, string field) =>
            row is DataRowView view ? view.Row.Table.Columns.Contains(field) : TypeDescriptor.GetProperties(row)[field] != null;

        public string Evaluate(XRControl control)
        {
            var binding = control.DataBindings.FirstOrDefault(b => b.PropertyName == "Text");
            if (binding != null && TryGetValue(binding.DataMember, out var bound))
                return Format(bound, binding.FormatString);
            return FieldExpression.Replace(control.Text ?? "", m => TryGetValue(m.Groups[1].Value, out var v) ? Format(v, "") : m.Value);
        }

        private static string Format(object value, string format) =>
            value == null || value is DBNull ? "" : string.IsNullOrEmpty(format) ? Convert.ToString(value) : string.Format(format, value);

        // Header bands once (over the first row), then groups and detail per row, then footers.
        public static void Lay(IEnumerable<Band> bands, object dataSource, string dataMember, XtraReport report, StringBuilder html)
        {
            var list = bands.ToList();
            var context = new ReportContext { DataSource = dataSource, Rows = RowsOf(dataSource, dataMember), Current = 0 };
            void Print<T>() where T : Band { foreach (var b in list.OfType<T>()) b.Print(context, html); }

            Print<TopMarginBand>();
            Print<ReportHeaderBand>();
            Print<PageHeaderBand>();
            var groups = list.OfType<GroupHeaderBand>().ToList();
            // Joins the fields of all group headers into one key, so every group header prints
            // together when any of those fields changes. XtraReports nests group bands by level
            // and prints each header when its own fields change.
            string GroupKey() => string.Join("\u0001", groups.SelectMany(g => g.GroupFields).Select(f => context.TryGetValue(f.FieldName, out var v) ? Convert.ToString(v) : ""));
            string lastKey = null;
            for (var i = 0; i < context.Rows.Count; i++)
            {
                context.Current = i;
                var key = GroupKey();
                if (i > 0 && groups.Count > 0 && key != lastKey)
                {
                    context.Current = i - 1;
                    Print<GroupFooterBand>();
                    context.Current = i;
                }
                report?.OnDataSourceRowChanged(new DataSourceRowEventArgs(i, context.Rows.Count));
                if (i == 0 || key != lastKey) Print<GroupHeaderBand>();
                lastKey = key;
                Print<DetailBand>();
                foreach (var sub in list.OfType<DetailReportBand>()) sub.Print(context, html);
            }
            context.Current = Math.Max(0, context.Rows.Count - 1);
            if (context.Rows.Count > 0 && (groups.Count > 0 || list.OfType<GroupFooterBand>().Any())) Print<GroupFooterBand>();
            Print<ReportFooterBand>();
            Print<PageFooterBand>();
            Print<BottomMarginBand>();
        }
    }

    public class XtraReport : Band
    {
        private ReportContext current;

        public BandCollection Bands { get; } = new BandCollection();
        public object DataSource { get; set; }
        public string DataMember { get; set; } = "";

        public event DataSourceRowEventHandler DataSourceRowChanged;

        internal void OnDataSourceRowChanged(DataSourceRowEventArgs e)
        {
            if (current != null) current.Current = e.CurrentRow;
            DataSourceRowChanged?.Invoke(this, e);
        }

        // The row being laid out (a DataRowView for a table), or null outside the layout.
        public object GetCurrentRow() => current?.CurrentRow;

        // The report as one HTML document.
        public string CreateHtml()
        {
            var html = new StringBuilder("<div class=\"report\">");
            var rows = ReportContext.RowsOf(DataSource, DataMember);
            current = new ReportContext { DataSource = DataSource, Rows = rows };
            try { ReportContext.Lay(Bands, DataSource, DataMember, this, html); }
            finally { current = null; }
            return html.Append("</div>").ToString();
        }
    }
}
