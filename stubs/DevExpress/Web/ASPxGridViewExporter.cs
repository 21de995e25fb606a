// Stand-in for DevExpress (DevExpress.Web): ASPxGridViewExporter and ASPxHtmlEditor.
// The exporter writes the grid's rows (GridViewID) as an HTML document – page header, a table
// styled cell by cell through RenderBrick, page footer – to the response. The stand-in writes HTML
// where the real exporter writes PDF, so the file is sent as <fileName>.html.
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    /// <summary>
    /// Renders the grid's visible data columns and rows into one HTML page, raising RenderBrick for
    /// each header and data cell so handlers can change its text and colours. The page header and
    /// footer each appear only once, with their non-empty Left, Center and Right texts joined by
    /// spaces into one line. In a DevExpress PDF export, those three parts are placed apart on
    /// every page.
    /// </summary>
    public class BrickStyle
    {
        public Color BackColor { get; set; } = Color.White;
        public Color ForeColor { get; set; } = Color.Black;
        public System.Drawing.Font Font { get; set; }
    }

    public class ASPxGridViewExportRenderingEventArgs : EventArgs
    {
        internal ASPxGridViewExportRenderingEventArgs(GridViewRowType rowType, GridViewColumn column, int visibleIndex, object value, string text)
        {
            RowType = rowType;
            Column = column;
            VisibleIndex = visibleIndex;
            Value = value;
            Text = text;
        }

        public GridViewRowType RowType { get; }
        public GridViewColumn Column { get; }
        public int VisibleIndex { get; }
        public object Value { get; }
        public string Text { get; set; }
        public BrickStyle BrickStyle { get; } = new BrickStyle();
    }

    public delegate void ASPxGridViewExportRenderingEventHandler(object sender, ASPxGridViewExportRenderingEventArgs e);

    [ParseChildren(true)]
    public class ExportPageHeaderFooter
    {
        public string Left { get; set; } = "";
        public string Center { get; set; } = "";
        public string Right { get; set; } = "";
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public FontInfo Font { get; } = new Style().Font;
    }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class ASPxGridViewExporter : Control
    {
        public event ASPxGridViewExportRenderingEventHandler RenderBrick;

        public string GridViewID { get; set; } = "";
        public string FileName { get; set; } = "";
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ExportPageHeaderFooter PageHeader { get; } = new ExportPageHeaderFooter();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ExportPageHeaderFooter PageFooter { get; } = new ExportPageHeaderFooter();

        private ASPxGridView Grid => (ASPxGridView)(NamingContainer.FindControl(GridViewID) ?? Page.FindControl(GridViewID));

        private static string Css(BrickStyle s) =>
            "background-color:" + ColorTranslator.ToHtml(s.BackColor) + ";color:" + ColorTranslator.ToHtml(s.ForeColor) +
            (s.Font != null ? ";font-family:" + s.Font.Name + ";font-size:" + s.Font.SizeInPoints + "pt" + (s.Font.Bold ? ";font-weight:bold" : "") : "");

        private static string Part(ExportPageHeaderFooter part) =>
            "<div style=\"font-family:" + HttpUtility.HtmlAttributeEncode(part.Font.Name) + (part.Font.Bold ? ";font-weight:bold" : "") + (part.Font.Size.IsEmpty ? "" : ";font-size:" + part.Font.Size) + "\">" +
            HttpUtility.HtmlEncode(string.Join(" ", new[] { part.Left, part.Center, part.Right }.Where(s => !string.IsNullOrEmpty(s)))) + "</div>";

        private string Cell(string tag, GridViewRowType type, GridViewColumn column, int visibleIndex, object value, string text)
        {
            var e = new ASPxGridViewExportRenderingEventArgs(type, column, visibleIndex, value, text);
            RenderBrick?.Invoke(this, e);
            return "<" + tag + " style=\"" + Css(e.BrickStyle) + "\">" + HttpUtility.HtmlEncode(e.Text) + "</" + tag + ">";
        }

        public void WritePdfToResponse(string fileName)
        {
            var grid = Grid;
            var columns = grid.Columns.OfType<GridViewDataColumn>().Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex).ToList();
            var html = new StringBuilder("<!DOCTYPE html><html><head><meta charset=\"utf-8\" /><title>" + HttpUtility.HtmlEncode(fileName) + "</title></head><body>");
            html.Append(Part(PageHeader)).Append("<table border=\"1\"><tr>");
            foreach (var c in columns) html.Append(Cell("th", GridViewRowType.Header, c, -1, null, c.Caption != "" ? c.Caption : c.FieldName));
            html.Append("</tr>");
            for (var i = 0; i < grid.VisibleRowCount; i++)
            {
                html.Append("<tr>");
                foreach (var c in columns)
                {
                    var value = grid.GetRowValues(i, c.FieldName);
                    html.Append(Cell("td", GridViewRowType.Data, c, i, value, Convert.ToString(value)));
                }
                html.Append("</tr>");
            }
            html.Append("</table>").Append(Part(PageFooter)).Append("</body></html>");

            var response = Page.Response;
            response.Clear();
            response.ContentType = "text/html";
            response.ContentEncoding = Encoding.UTF8;
            response.AddHeader("Content-Disposition", "attachment; filename=\"" + fileName + ".html\"");
            response.Write(html.ToString());
            response.End();
        }
    }
}

namespace DevExpress.Web.ASPxHtmlEditor
{
    // HTML editor: a text area holding the HTML, read back from the post.
    public class ASPxHtmlEditor : ASPxEditBase
    {
        public string Html { get => (string)ViewState["Html"] ?? ""; set => ViewState["Html"] = value; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            RenderDisabled(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Textarea);
            writer.Write(Encode(Html));
            writer.RenderEndTag();
        }

        protected override bool LoadPostValue(string posted, System.Collections.Specialized.NameValueCollection form)
        {
            if (posted == null || posted == Html) return false;
            Html = posted;
            return true;
        }
    }
}
