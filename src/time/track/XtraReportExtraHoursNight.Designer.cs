using DevExpress.XtraReports.UI;

namespace time.track
{
    public partial class XtraReportExtraHoursNight
    {
        /// <summary>
        /// The controls the report code uses, in their bands: report header (logo, title, period,
        /// user), the employee's number, name and department per employee, the employee's rows in
        /// the detail report and the page number.
        /// </summary>
        private void InitializeComponent()
        {
            TopMargin = new TopMarginBand();
            BottomMargin = new BottomMarginBand();
            ReportHeader = new ReportHeaderBand();
            Detail = new DetailBand();
            DetailReport = new DetailReportBand();
            Detail1 = new DetailBand();
            PageFooter = new PageFooterBand();
            xrPictureBox1 = new XRPictureBox();
            xrLabelReportTitle = new XRLabel();
            xrLabel_report = new XRLabel();
            xrLabel_DateHour = new XRLabel();
            xrLabel2 = new XRLabel();
            xrLabelUsername = new XRLabel();
            xrLabelStartDate = new XRLabel();
            xrLabel5 = new XRLabel();
            xrLabelStopDate = new XRLabel();
            xrLabel3 = new XRLabel();
            xrLabel8 = new XRLabel();
            xrLabel6 = new XRLabel();
            xrLabel7 = new XRLabel();
            xrPageInfo = new XRPageInfo();

            xrLabel8.Text = "[number]";

            ReportHeader.Controls.AddRange(new XRControl[] { xrPictureBox1, xrLabelReportTitle, xrLabel_report, xrLabel_DateHour, xrLabel2, xrLabelUsername, xrLabelStartDate, xrLabel5, xrLabelStopDate });
            Detail.Controls.AddRange(new XRControl[] { xrLabel3, xrLabel8, xrLabel6, xrLabel7 });
            DetailReport.Bands.Add(Detail1);
            PageFooter.Controls.Add(xrPageInfo);
            Bands.AddRange(new Band[] { TopMargin, ReportHeader, Detail, DetailReport, PageFooter, BottomMargin });
        }
    }
}
