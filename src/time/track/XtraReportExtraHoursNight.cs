/*
 * Sets up a DevExpress report that lists employees and, in a nested band, their per-row time data
 * for a date range. The constructor builds the layout controls, fills their captions from the
 * localization resources and, when a parameter asks for it, binds the number label to another
 * field. Callers must then call addData, which loads the company logo, fills the title, user and
 * date labels, binds the employee table as the report's main data source and binds the nested band
 * to the rows of one employee. _logic supplies the parameters, database access and current user to
 * both steps.
 */
using System;
using System.Data;
using DevExpress.XtraPrinting;
using log4net;
using DevExpress.XtraReports.UI;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

namespace time.track
{
    public partial class XtraReportExtraHoursNight : XtraReport
    {
        /// <summary>
        /// Set once in the constructor and read by both the constructor and addData, so it must not
        /// be null when the report is built.
        /// </summary>
        private readonly Logic _logic;

        /// <summary>
        /// Starts as an empty table so the field is never null before addData, which replaces it
        /// with the caller's data table.
        /// </summary>
        private DataTable result;
        /// <summary>
        /// Replaced in addData and then used as the report's own DataSource, so the main bands
        /// repeat once per row of this table.
        /// </summary>
        private DataTable employeeDetails;

        /// <summary>
        /// Band and control fields are created, sized and placed by InitializeComponent; the code
        /// below only sets texts, images and data sources on the ones it needs.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        private DevExpress.XtraReports.UI.XRTable xrTable1;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell3;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell4;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell5;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell7;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraReports.UI.XRTable xrTable2;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellNumber;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell10;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell11;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell12;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell14;
        private DevExpress.XtraReports.UI.XRLabel xrLabel6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel3;
        private DevExpress.XtraReports.UI.XRLabel xrLabel10;
        private DevExpress.XtraReports.UI.XRLabel xrLabel8;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell6;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell16;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell13;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell15;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell18;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell17;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell21;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell22;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell28;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell26;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell32;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell27;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell31;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell23;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell30;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell25;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell29;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell24;
        private DevExpress.XtraReports.UI.XRLabel xrLabel7;
        private DevExpress.XtraReports.UI.XRLabel xrLabel9;
        /// <summary>
        /// Public so code outside the report can change this caption after construction.
        /// </summary>
        public DevExpress.XtraReports.UI.XRLabel xrLabel_report;
        /// <summary>
        /// Nested band whose DataSource is set separately in addData, so it repeats over the
        /// filtered data rows rather than over the employee rows.
        /// </summary>
        private DetailReportBand DetailReport;
        private DetailBand Detail1;
        private GroupHeaderBand GroupHeader1;
        private GroupFooterBand GroupFooter1;
        private XRControlStyle xrControlStyle1;
        private XRTable xrTable3;
        private XRTableRow xrTableRow3;
        private XRTableCell xrTableCell44;
        private XRTableCell xrTableCellTotalBreak;
        private XRTableCell xrTableCellTotalEffective;
        private XRTableCell xrTableCellTotalMeal;
        private XRTableCell xrTableCellTotalExtra;
        private PageFooterBand PageFooter;
        private XRLabel xrLabel5;
        private XRPictureBox xrPictureBox1;
        private XRPictureBox xrPictureBox3;
        private XRLabel xrLabel2;
        private XRLine xrLine2;
        private XRLine xrLine3;
        private XRLabel xrLabel_DateHour;
        private XRLabel xrLabelStopDate;
        private XRLabel xrLabelStartDate;
        private XRLabel xrLabel12;
        /// <summary>
        /// Public so callers can read or overwrite the title; addData also overwrites it when a
        /// non-empty title is passed.
        /// </summary>
        public XRLabel xrLabelReportTitle;
        /// <summary>
        /// Gets its Format string from the localization resources in InitializeLanguageResource.
        /// </summary>
        private XRPageInfo xrPageInfo;
        private XRLabel xrLabelUsername;
        private XRPageInfo xrPageInfo1;
        private XRTableCell xrTableCellTotalExtraStart;
        private XRTableCell xrTableCellTotalExtraEnd;
        private XRTableCell xrTableCell34;
        private XRTableCell xrTableCell33;
        private XRTableCell xrTableCellTotalExtraNight;
        private XRTableCell xrTableCellTotalExtraNightStart;
        private XRTableCell xrTableCell8;
        private XRTableRow xrTableRow4;
        private XRTableCell xrTableCell35;
        private XRTableCell xrTableCell41;
        private XRTableCell xrTableCell42;
        private XRTableCell xrTableCell43;
        private XRTableCell xrTableCell45;
        private XRTableCell xrTableCell48;
        private XRTableCell xrTableCell51;
        private XRTableCell xrTableCell53;
        private XRTableCell xrTableCell9;
        private XRTableCell xrTableCellTotalExtraNightEnd;
        private XRTableCell xrTableCellTotalWeeklyComplementaryBreakUntil8h;
        private XRTableCell xrTableCellTotalCompensatoryBreak;
        private XRTableCell xrTableCell37;
        private XRTableCell xrTableCell38;
        private XRTableCell xrTableCell40;
        private XRTableCell xrTableCell39;
        private XRTableCell xrTableCell46;
        private XRTableCell xrTableCell19;
        private XRTableCell xrTableCell20;
        private XRTableCell xrTableCell47;
        private XRTableCell xrTableCell36;
        private XRTableCell xrTableCell50;
        private XRTableCell xrTableCell49;
        private XRTableCell xrTableCell54;
        private XRTableCell xrTableCell56;
        private XRTableCell xrTableCellTotalWeeklyComplementaryBreakAfter8h;
        private XRTableCell xrTableCellTotalHolidayUntil8h;
        private XRTableCell xrTableCellTotalHolidayAfter8h;
        private XRTableCell xrTableCellTotalWeeklyRequiredBreakUntil8h;
        private XRTableCell xrTableCellTotalWeeklyRequiredBreakAfter8h;
        private XRLabel xrLabel28;
        private XRLabel xrLabel27;
        private XRLabel xrLabel26;
        private XRLabel xrLabel25;
        private XRLabel xrLabel24;
        private XRLabel xrLabelCompensatoryBreakFinal;
        private XRLabel xrLabel23;
        private XRLabel xrLabelTotalPackageHoursMonth;
        private XRLabel xrLabelTotalPackageHoursBefore;
        private XRLabel xrLabelTotalPackageHoursNegative;
        private XRLabel xrLabelTotalPackageHours;
        private XRLabel xrLabelCompensatoryBreakManual;
        private XRLabel xrLabelCompensatoryBreakAvailable;
        private XRLabel xrLabelCompensatoryBreakMonth;
        private XRLabel xrLabelCompensatoryBreakBefore;
        private XRLabel xrLabel13;
        private XRLabel xrLabel11;
        private XRLabel xrLabel4;
        private XRLabel xrLabel1;
        private XRTableCell xrTableCell52;
        private XRTableCell xrTableCell60;
        private XRTableCell xrTableCell59;
        private XRTableCell xrTableCell55;
        private XRTableCell xrTableCell57;
        private XRTableCell xrTableCell58;
        private XRTableCell xrTableCellTotalPackageHoursPositive;
        private XRTableCell xrTableCellTotalPackageHoursNegative;

        public XtraReportExtraHoursNight(Logic logic)
        {
            // Must run first: it creates the controls that the next call and the xrLabel8
            // assignment write to, which would otherwise still be null.
            InitializeComponent();
            InitializeLanguageResource();
            result = new DataTable();
            employeeDetails = new DataTable();
            _logic = logic;

            // Runs after InitializeComponent, so this binding replaces whatever text the layout
            // gave xrLabel8 instead of being overwritten by it.
            if (_logic.Parameters.ParametersDto.ShowRhNumberInsteadNumberOnReports) {
                // The bracketed name is DevExpress embedded-field syntax, so at print time the
                // label shows the rhEmployeeNumber column of the current row rather than literal
                // text.
                xrLabel8.Text = "[rhEmployeeNumber]";
            }//if
        }//XtraReportExtraHoursNight

        /// <summary>
        /// Public, so it can be called again to reapply captions; doing so after addData resets
        /// xrLabelReportTitle to the resource default and drops any custom title.
        /// </summary>
        public void InitializeLanguageResource()
        {
            xrLabel_report.Text = Resx.Report;
            xrLabel_DateHour.Text = Resx.DateHour;
            xrLabel2.Text = Resx.User + ":";
            xrLabelReportTitle.Text = Resx.OvertimeDaytimeNight;
            xrLabel3.Text = Resx.Number + ":";
            xrLabel6.Text = Resx.Name + ":";
            xrLabel7.Text = Resx.Department + ":";
            // ToLower uses the current culture, matching the culture the resource string was
            // chosen for.
            xrLabel5.Text = Resx.Of.ToLower();
            // A format string applied by the page-info control to the page number and page count.
            xrPageInfo.Format = Resx.Page0Of1;
        }//InitializeLanguageResource

        /// <summary>
        /// Needs data to have at least one row and an idEmployee column; an empty table makes
        /// Rows[0] throw IndexOutOfRangeException once the logo and labels are already set.
        /// </summary>
        public void addData(DataTable employees, DataTable data, DateTime start, DateTime stop,string companyName, string title, bool brandConfig)
        {
            // The try covers only logo loading, so a failure there is logged and the report is
            // still built without a logo.
            try {
                if (brandConfig || !_logic.Parameters.ParametersDto.CompanyLogo.Equals("logologic.png") || !_logic.Parameters.ParametersDto.CompanyLogo.Equals("report_logo.jpg"))
                {
                    // Looks the logo up by the configured CompanyLogo name, passing the fixed
                    // identifier and true.
                    byte[] bytes = _logic.DbMethods.getEmployeeProfilePicture(_logic.Parameters.ParametersDto.CompanyLogo, "99999999-9999-9999-9999-999999999999", true);
                    var img = Utils.SafeImageFromBytes(bytes);
                    if (img != null)
                    {
                        this.xrPictureBox1.Image = img;
                    }
                    else
                    {
                        // Second lookup by logo name alone, used when the first bytes gave no
                        // image; its result is assigned as is, even if it is null.
                        this.xrPictureBox1.Image = Utils.SafeImageFromBytes(_logic.DbMethods.getEmployeePicture(_logic.Parameters.ParametersDto.CompanyLogo));
                    }
                }//if
            } catch (Exception ex) {
                time.track.utils.Shared.Log.Error("addData: "+ex.Message,ex);
            }//catch

            // An empty title keeps the localized default set by InitializeLanguageResource.
            if (title != "")
            {
                xrLabelReportTitle.Text = title;
            }//if

            xrLabelUsername.Text = _logic.EmployeeDetails.User.Username;
            // Day and month are zero-padded and the year has four digits, so the ninth day of the
            // third month shows as 09-03 plus the year.
            xrLabelStartDate.Text = start.ToString("dd-MM-yyyy");
            xrLabelStopDate.Text = stop.ToString("dd-MM-yyyy");
            result = data;
            employeeDetails = employees;
            // Setting DataSource here, after both fields are replaced, makes the main bands
            // iterate the caller's employee table.
            DataSource = employeeDetails;

            // Only the first data row's employee id is used, so the nested band shows one
            // employee's rows. For example, if row 0 has idEmployee 42, the filter text is
            // idEmployee = '42' and rows of other employees are left out.
            var filter = $"idEmployee = '{result.Rows[0]["idEmployee"]}'";
            var dataFiltered = Utils.FilterTable(result, filter);
            // Binding the nested band to the filtered copy keeps result itself unchanged and
            // holding every employee's rows.
            this.DetailReport.DataSource = dataFiltered;
        }//addData
    }
}
