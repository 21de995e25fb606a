// Stand-in for DevExpress XtraReports (DevExpress.XtraReports.Web, DevExpress.XtraPrinting,
// DevExpress.Drawing): the web document viewer, which shows the opened report as HTML in the page,
// and the small printing types the reports use.
using System;
using System.Web.UI;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.Web
{
    public class CachedReportSourceWeb
    {
        public CachedReportSourceWeb(XtraReport report) { Report = report; }
        public XtraReport Report { get; }
    }

    // Renders the report laid out by OpenReport in the current request (nothing before that).
    public class ASPxWebDocumentViewer : DevExpress.Web.ASPxWebControl
    {
        private string html;

        public ASPxWebDocumentViewer() : base(HtmlTextWriterTag.Div) { }

        public void OpenReport(CachedReportSourceWeb reportSource) => OpenReport(reportSource.Report);
        public void OpenReport(XtraReport report) => html = report.CreateHtml();

        protected override void RenderContents(HtmlTextWriter writer) => writer.Write(html ?? "");
    }
}

namespace DevExpress.XtraPrinting
{
    public enum TextAlignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }
}

namespace DevExpress.XtraPrinting.Localization
{
    public enum PreviewStringId { PageFooter_Center, PageFooter_RightWithPageCount }

    public static class PreviewLocalizer
    {
        // The page footer texts the grid exporter writes: the print date, and the page of the page count.
        public static string GetString(PreviewStringId id) => id == PreviewStringId.PageFooter_Center ? DateTime.Now.ToString("g") : "1 / 1";
    }
}

namespace DevExpress.Drawing
{
    [Flags]
    public enum DXFontStyle { Regular = 0, Bold = 1, Italic = 2, Underline = 4, Strikeout = 8 }

    public class DXFont
    {
        public DXFont(string name, float size) : this(name, size, DXFontStyle.Regular) { }
        public DXFont(string name, float size, DXFontStyle style) { Name = name; Size = size; Style = style; }

        public string Name { get; }
        public float Size { get; }
        public DXFontStyle Style { get; }
    }
}
