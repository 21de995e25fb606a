/*
 * Builds a DevExpress annual-schedule report that shows an employee's year as one row per month,
 * with a legend of shifts and absence reasons. The constructor creates the designer controls and
 * sets the localized labels. After that, the caller must call addData, which loads the logo,
 * applies the configured holiday and vacation colours, fills the shift and reason legend cells,
 * and binds the employee columns to detail cells. addData then writes day numbers into each month
 * row of the result table, starting at the column for that month's first weekday. It finally
 * groups the report by the "name" field and makes the modified table the report's DataSource.
 */
using DevExpress.XtraReports.UI;
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using time.track.logic;
using time.track.utils;
using Shared = time.track.utils.Shared;
using Resources = time.track.logic.Resources;

namespace time.track
{
    public partial class EmployeesYearSchedulesXtraReport : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Supplies the parameters (logo file name, colours, header text), the database calls for
        /// pictures and the current user's name. It is assigned only after
        /// InitializeLanguageResource runs, so that method cannot use it.
        /// </summary>
        private readonly Logic _logic;
        /// <summary>
        /// Copy of the year passed to addData; the same value feeds DateTime.DaysInMonth when day
        /// numbers are written.
        /// </summary>
        private int year;
        /// <summary>
        /// Each table is set in addData. LegendReport holds shift rows (abbreviation, color,
        /// textColor, name, entry, exit). DataReport is the result table, which is edited in place
        /// and then bound. DtReasonsDetails holds the reason rows shown in the second legend.
        /// </summary>
        private DataTable LegendReport, DataReport, DtReasonsDetails;
        private string textCell;
        /// <summary>
        /// Localized month names, filled in addData in calendar order, so index 0 is January and
        /// index 11 is December.
        /// </summary>
        private ArrayList months;
        private XRTableCell[] dayNumberCells;
        private IContainer components;
        private XRTableCell xrTableCellDayValue24;
        private XRTableCell xrTableCellDay33;
        private XRTableCell xrTableCellDay29;
        private XRTableCell xrTableCellDayWeek19;
        private XRTableCell xrTableCellLegendHours6;
        private XRTableCell xrTableCellLegendText3;
        private XRLabel xrLabel5;
        private XRTableCell xrTableCell46;
        private XRTableCell xrTableCellDayValue31;
        private XRTableCell xrTableCellDayValue26;
        private XRTableCell xrTableCellDayWeek3;
        private XRTableCell xrTableCellDayValue9;
        private XRTableCell xrTableCell48;
        private XRTableCell xrTableCell42;
        private XRTableCell xrTableCellDayWeek13;
        private XRTableCell xrTableCellDay26;
        private XRTableCell xrTableCellDayWeek18;
        private XRLabel xrLabel_report;
        private XRTableCell xrTableCell52;
        private XRTableCell xrTableCellDay28;
        private XRTableCell xrTableCellDayWeek2;
        private XRTableCell xrTableCellDayValue37;
        private XRTableCell xrTableCellDayValue17;
        private XRTableCell xrTableCellDayWeek12;
        private XRTableCell xrTableCellDayValue1;
        private XRTableCell xrTableCell67;
        private XRTableCell xrTableCell58;
        private XRTableCell xrTableCellDayWeek16;
        private XRTableCell xrTableCellDayWeek6;
        private XRTableCell xrTableCell62;
        private XRTableCell xrTableCellDayValue18;
        private XRPictureBox xrPictureBox1;
        private XRTableCell xrTableCellDayWeek30;
        private XRTableCell xrTableCellDay5;
        private XRTableCell xrTableCellDayWeek36;
        private XRLabel xrLabelEmployee;
        private XRTableCell xrTableCell6;
        private XRTableCell xrTableCellDay31;
        private PageHeaderBand PageHeader;
        private XRPictureBox xrPictureBox3;
        private XRLabel xrLabelReportTitle;
        private XRTableCell xrTableCellDayValue33;
        private XRTableCell xrTableCellDayValue35;
        private XRTableCell xrTableCellLegendHours8;
        private XRTableCell xrTableCellDay34;
        private XRTableCell xrTableCell38;
        private XRTableCell xrTableCellDayWeek33;
        private XRTableCell xrTableCellLegendText8;
        private XRTableCell xrTableCell37;
        private XRTableCell xrTableCellDayValue21;
        private XRTable xrTable1;
        private XRTableRow xrTableRowValueMonth;
        private XRTableCell xrTableCell44;
        private XRTableCell xrTableCellDayWeek26;
        private XRTableCell xrTableCellDayValue13;
        private DetailBand Detail;
        private XRTable xrTable3;
        private XRTableRow xrTableRowValuesUp;
        private XRTableCell xrTableCellDayValue2;
        private XRTableCell xrTableCellDayValue3;
        private XRTableCell xrTableCellDayValue4;
        private XRTableCell xrTableCellDayValue5;
        private XRTableCell xrTableCellDayValue6;
        private XRTableCell xrTableCellDayValue7;
        private XRTableCell xrTableCellDayValue8;
        private XRTableCell xrTableCellDayValue10;
        private XRTableCell xrTableCellDayValue11;
        private XRTableCell xrTableCellDayValue12;
        private XRTableCell xrTableCellDayValue14;
        private XRTableCell xrTableCellDayValue15;
        private XRTableCell xrTableCellDayValue16;
        private XRTableCell xrTableCellDayValue19;
        private XRTableCell xrTableCellDayValue20;
        private XRTableCell xrTableCellDayValue22;
        private XRTableCell xrTableCellDayValue23;
        private XRTableCell xrTableCellDayValue25;
        private XRTableCell xrTableCellDayValue27;
        private XRTableCell xrTableCellDayValue28;
        private XRTableCell xrTableCellDayValue29;
        private XRTableCell xrTableCellDayValue30;
        private XRTableCell xrTableCellDayValue32;
        private XRTableCell xrTableCellDayValue34;
        private XRTableCell xrTableCellDayValue36;
        private XRTableRow xrTableRowValuesDown;
        private XRTableCell xrTableCellDay1;
        private XRTableCell xrTableCellDay2;
        private XRTableCell xrTableCellDay3;
        private XRTableCell xrTableCellDay4;
        private XRTableCell xrTableCellDay6;
        private XRTableCell xrTableCellDay7;
        private XRTableCell xrTableCellDay8;
        private XRTableCell xrTableCellDay9;
        private XRTableCell xrTableCellDay10;
        private XRTableCell xrTableCellDay11;
        private XRTableCell xrTableCellDay12;
        private XRTableCell xrTableCellDay13;
        private XRTableCell xrTableCellDay14;
        private XRTableCell xrTableCellDay15;
        private XRTableCell xrTableCellDay16;
        private XRTableCell xrTableCellDay17;
        private XRTableCell xrTableCellDay18;
        private XRTableCell xrTableCellDay19;
        private XRTableCell xrTableCellDay20;
        private XRTableCell xrTableCellDay21;
        private XRTableCell xrTableCellDay22;
        private XRTableCell xrTableCellDay23;
        private XRTableCell xrTableCellDay24;
        private XRTableCell xrTableCellDay25;
        private XRTableCell xrTableCellDay27;
        private XRTableCell xrTableCellDay30;
        private XRTableCell xrTableCellDay32;
        private XRTableCell xrTableCellDay35;
        private XRTableCell xrTableCellDay36;
        private XRTableCell xrTableCellDay37;
        private XRTableRow xrTableRowHeader;
        private XRTableCell xrTableCellHeaderMonth;
        private XRTableCell xrTableCellDayWeek1;
        private XRTableCell xrTableCellDayWeek4;
        private XRTableCell xrTableCellDayWeek5;
        private XRTableCell xrTableCellDayWeek7;
        private XRTableCell xrTableCellDayWeek8;
        private XRTableCell xrTableCellDayWeek9;
        private XRTableCell xrTableCellDayWeek10;
        private XRTableCell xrTableCellDayWeek11;
        private XRTableCell xrTableCellDayWeek14;
        private XRTableCell xrTableCellDayWeek15;
        private XRTableCell xrTableCellDayWeek17;
        private XRTableCell xrTableCellDayWeek20;
        private XRTableCell xrTableCellDayWeek21;
        private XRTableCell xrTableCellDayWeek22;
        private XRTableCell xrTableCellDayWeek23;
        private XRTableCell xrTableCellDayWeek24;
        private XRTableCell xrTableCellDayWeek25;
        private XRTableCell xrTableCellDayWeek27;
        private XRTableCell xrTableCellDayWeek28;
        private XRTableCell xrTableCellDayWeek29;
        private XRTableCell xrTableCellDayWeek31;
        private XRTableCell xrTableCellDayWeek32;
        private XRTableCell xrTableCellDayWeek34;
        private XRTableCell xrTableCellDayWeek35;
        private XRTableCell xrTableCellDayWeek37;
        private XRTableCell xrTableCellLegendText9;
        private XRPageInfo xrPageInfo;
        private XRTableRow xrTableRowHoursLegend;
        private XRTableCell xrTableCellLegendHours1;
        private XRTableCell xrTableCell50;
        private XRTableCell xrTableCellLegendHours2;
        private XRTableCell xrTableCellLegendHours3;
        private XRTableCell xrTableCell54;
        private XRTableCell xrTableCellLegendHours4;
        private XRTableCell xrTableCell56;
        private XRTableCell xrTableCellLegendHours5;
        private XRTableCell xrTableCell60;
        private XRTableCell xrTableCellLegendHours7;
        private XRTableCell xrTableCell64;
        private XRTableCell xrTableCellLegendHours9;
        private XRTableRow xrTableRowLegend;
        private XRTableCell xrTableCellLegendText1;
        private XRTableCell xrTableCellLegendText2;
        private XRTableCell xrTableCell41;
        private XRTableCell xrTableCellLegendText4;
        private XRTableCell xrTableCell43;
        private XRTableCell xrTableCellLegendText5;
        private XRTableCell xrTableCellLegendText6;
        private XRTableCell xrTableCell45;
        private XRTableCell xrTableCellLegendText7;
        private XRTableCell xrTableCell47;
        private XRTable xrTableLegendFHA;
        private XRTableRow xrTableRowHeaderLegend;
        private XRTableCell xrTableCell5;
        private XRTableCell xrTableCell66;
        private XRTableCell xrTableCell7;
        private XRTableCell xrTableCell8;
        private XRTableCell xrTableCell68;
        private XRLine xrLine3;
        private XRLine xrLine2;
        private XRTable xrTableLegend;
        private XRLabel xrLabelYear;
        private TopMarginBand TopMargin;
        private XRLabel xrLabel3;
        private BottomMarginBand BottomMargin;
        private GroupHeaderBand GroupHeader1;
        private XRLabel xrLabel6;
        private XRTable xrTable2;
        private XRPageInfo xrPageInfo1;
        private XRControlStyle xrControlStyle1;
        private XRLabel xrLabel_DateHour;
        private XRLabel xrLabelUsername;
        private GroupFooterBand GroupFooter1;
        private PageFooterBand PageFooter;
        private XRTableCell xrTableCellMonth;
        private XRRichText xrRichTextCustomText;
        private XRLabel xrLabel1;
        private XRLabel xrLabel2;
        private XRTableCell xrTableCell1;
        private XRTableCell xrTableCell2;
        private XRTableRow xrTableRowReasons1;
        private XRTableCell xrTableCell3;
        private XRTableCell xrTableCell4;
        private XRTableCell xrTableCell9;
        private XRTableCell xrTableCell10;
        private XRTableCell xrTableCell11;
        private XRTableCell xrTableCell12;
        private XRTableCell xrTableCell13;
        private XRTableCell xrTableCell14;
        private XRTableCell xrTableCell15;
        private XRTableCell xrTableCell16;
        private XRTableCell xrTableCell17;
        private XRTableCell xrTableCell18;
        private XRTableCell xrTableCell19;
        private XRTableCell xrTableCell20;
        private XRTableCell xrTableCell21;
        private XRTableCell xrTableCell22;
        private XRTableCell xrTableCell23;
        private XRTableCell xrTableCell24;
        private XRTableRow xrTableRowReasons2;
        private XRTableCell xrTableCell25;
        private XRTableCell xrTableCell26;
        private XRTableCell xrTableCell27;
        private XRTableCell xrTableCell28;
        private XRTableCell xrTableCell29;
        private XRTableCell xrTableCell30;
        private XRTableCell xrTableCell31;
        private XRTableCell xrTableCell32;
        private XRTableCell xrTableCell33;
        private XRTableCell xrTableCell34;
        private XRTableCell xrTableCell35;
        private XRTableCell xrTableCell36;
        private XRTableCell xrTableCell39;
        private XRTableCell xrTableCell40;
        private XRTableCell xrTableCell49;
        private XRTableCell xrTableCell51;
        private XRTableCell xrTableCell53;
        private XRTableCell xrTableCell55;

        /// <summary>
        /// InitializeComponent must run first because InitializeLanguageResource writes to controls
        /// that it creates. The Logic instance is stored last, so nothing in that localization pass
        /// may touch _logic.
        /// </summary>
        public EmployeesYearSchedulesXtraReport(Logic logic)
        {
            InitializeComponent();
            InitializeLanguageResource();
            _logic = logic;
        }
        /// <summary>
        /// Overwrites designer texts with strings from the resource class. Note that the "Year:"
        /// caption goes into xrTableCellDay2 and the page counter format into xrPageInfo.Format.
        /// Month names for the rows are not set here; addData builds them separately.
        /// </summary>
        public void InitializeLanguageResource()
        {
            xrLabelReportTitle.Text = Resources.Localization.Resx.AnnualScale;
            xrTableCellDay2.Text = Resources.Localization.Resx.Year + ":";
            xrLabel6.Text = Resources.Localization.Resx.Employee + ":";
            xrTableCell5.Text = Resources.Localization.Resx.Subtitle + ":";
            xrTableCell66.Text = Resources.Localization.Resx.Holiday;
            xrTableCell67.Text = Resources.Localization.Resx.OnVacation;
            xrTableCell68.Text = Resources.Localization.Resx.InAbsence;
            xrLabel_report.Text = Resources.Localization.Resx.Report;
            xrLabel_DateHour.Text = Resources.Localization.Resx.DateHour;
            xrLabel5.Text = Resources.Localization.Resx.User + ":";
            xrTableCellHeaderMonth.Text = Resources.Localization.Resx.Month.ToUpper();
            xrPageInfo.Format = Resources.Localization.Resx.Page0Of1;
        }
        /// <summary>
        /// schedulesDetails feeds the shift legend, result is the per-month data that gets bound,
        /// and dtReasonsDetails feeds the reasons legend. _year is used for the year label and for
        /// month lengths, and brandConfig forces the logo load even when a default logo file name
        /// is configured.
        /// </summary>
        public void addData(DataTable schedulesDetails, DataTable result, DataTable dtReasonsDetails, int _year, Boolean brandConfig)
        {
            // Load the company logo: try profile picture first, fallback to employee picture
            try
            {
                // The logo is loaded when brandConfig is true, or when the configured file name
                // differs from both built-in default names. For example, with brandConfig false
                // and CompanyLogo "acme.png", the lookup runs; with "report_logo.jpg" it is
                // skipped and the designer image stays. Any failure here, including a null
                // CompanyLogo, is only logged.
                if (brandConfig || (!_logic.Parameters.ParametersDto.CompanyLogo.Equals("logologic.png") && !_logic.Parameters.ParametersDto.CompanyLogo.Equals("report_logo.jpg")))
                {
                    // The profile-picture lookup uses the fixed identifier shown. When
                    // SafeImageFromBytes yields null, the next line falls back to the plain
                    // picture lookup by the same file name.
                    var logoImage = Utils.SafeImageFromBytes(_logic.DbMethods.getEmployeeProfilePicture(_logic.Parameters.ParametersDto.CompanyLogo, "99999999-9999-9999-9999-999999999999", true));
                    xrPictureBox1.Image = logoImage ?? Utils.SafeImageFromBytes(_logic.DbMethods.getEmployeePicture(_logic.Parameters.ParametersDto.CompanyLogo));
                }
            }
            catch (Exception ex) { Shared.Log.Error("addData: " + ex.Message, ex); }

            // apply configured colors
            xrTableCell6.BackColor = System.Drawing.ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.HolidaysBackColor);
            // ColorTranslator.FromHtml accepts "#RRGGBB" or named colours. These colour lines sit
            // outside both try blocks, so an unparsable configured value throws out of addData to
            // the caller before any data is filled.
            xrTableCell6.ForeColor = System.Drawing.ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.HolidaysTextColor);

            xrTableCell7.BackColor = System.Drawing.ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.VacationsBackColor);
            xrTableCell7.ForeColor = System.Drawing.ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.VacationsTextColor);

            // xrTableCell1 gets the same vacation colours as xrTableCell7, so both cells show the
            // vacation look.
            xrTableCell1.BackColor = System.Drawing.ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.VacationsBackColor);
            xrTableCell1.ForeColor = System.Drawing.ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.VacationsTextColor);

            // load custom report header text
            xrRichTextCustomText.Html = _logic.Parameters.ParametersDto.CustomReportHeaderText
                .Replace("\n", "<br>")
                .Replace("%br%", "<br>")
                .Replace("%b%", "<b>").Replace("%b2%", "</b>")
                .Replace("%i%", "<i>").Replace("%i2%", "</i>")
                .Replace("%u%", "<u>").Replace("%u2%", "</u>");

            // The Html above turns newlines and %br% into <br>, and the %b%/%b2%, %i%/%i2% and
            // %u%/%u2% pairs into opening and closing tags, e.g. "Hi %b%team%b2%" becomes "Hi
            // <b>team</b>". The font is then rebuilt at size 10, keeping its name and style.
            xrRichTextCustomText.Font = new DevExpress.Drawing.DXFont(xrRichTextCustomText.Font.Name, 10, xrRichTextCustomText.Font.Style);

            // Everything after this point shares one catch. If any step throws, the rest is
            // skipped, including the DataSource assignment at the end, and the report renders
            // unbound.
            try
            {
                months = new ArrayList {
                    Resources.Localization.Resx.January,
                    Resources.Localization.Resx.February,
                    Resources.Localization.Resx.March,
                    Resources.Localization.Resx.April,
                    Resources.Localization.Resx.May,
                    Resources.Localization.Resx.June,
                    Resources.Localization.Resx.July,
                    Resources.Localization.Resx.August,
                    Resources.Localization.Resx.September,
                    Resources.Localization.Resx.October,
                    Resources.Localization.Resx.November,
                    Resources.Localization.Resx.December   };

                // Shows the logged-in user's name in the header; a missing EmployeeDetails or User
                // makes this throw into the shared catch.
                xrLabelUsername.Text = _logic.EmployeeDetails.User.Username;
                xrLabelYear.Text = _year.ToString();
                year = _year;
                LegendReport = schedulesDetails;
                DtReasonsDetails = dtReasonsDetails;

                //////////////////// FILL LEGEND
                int cellsToWrite2 = 0;
                // At most 9 shift rows are shown, each using two adjacent legend cells: a coloured
                // abbreviation cell at the even offset and the name at offset+1. The hours row
                // uses offset+1 too. Example: the third shift (row 2) writes cells 4 and 5 and
                // sets the hours in xrTableRowHoursLegend cell 5.
                for (int row = 0; row < LegendReport.Rows.Count && row < 9; row++)
                {
                    if (cellsToWrite2 <= xrTableRowLegend.Cells.Count)
                    {
                        xrTableRowLegend.Cells[cellsToWrite2].Text = LegendReport.Rows[row]["abbreviation"].ToString();
                        xrTableRowLegend.Cells[cellsToWrite2].BackColor = System.Drawing.ColorTranslator.FromHtml(LegendReport.Rows[row]["color"].ToString());
                        xrTableRowLegend.Cells[cellsToWrite2].ForeColor = System.Drawing.ColorTranslator.FromHtml(LegendReport.Rows[row]["textColor"].ToString());

                        xrTableRowLegend.Cells[cellsToWrite2 + 1].Text = LegendReport.Rows[row]["name"].ToString();
                        // Hours text is "entry - exit", for example "08:00 - 17:00" when those
                        // columns hold those strings.
                        xrTableRowHoursLegend.Cells[cellsToWrite2 + 1].Text = LegendReport.Rows[row]["entry"].ToString() + " - " + LegendReport.Rows[row]["exit"].ToString();

                        cellsToWrite2 += 2;
                    }
                }
                //////////////////// FILL LEGEND REASONS
                cellsToWrite2 = 0;
                // Up to 18 reasons are placed two cells each, first in xrTableRowReasons1 until
                // the offset reaches its cell count, then in xrTableRowReasons2 at offset minus
                // 18. With an 18-cell first row, reasons 0–8 fill cells 0–17 there, and reason 9
                // (offset 18) lands in cells 0 and 1 of the second row.
                for (int row = 0; row < DtReasonsDetails.Rows.Count && row < 18; row++)
                {
                    if (cellsToWrite2 < xrTableRowReasons1.Cells.Count)
                    {
                        xrTableRowReasons1.Cells[cellsToWrite2].Text = DtReasonsDetails.Rows[row]["abbreviation"].ToString();
                        xrTableRowReasons1.Cells[cellsToWrite2].BackColor = System.Drawing.ColorTranslator.FromHtml(DtReasonsDetails.Rows[row]["color"].ToString());
                        xrTableRowReasons1.Cells[cellsToWrite2].ForeColor = System.Drawing.ColorTranslator.FromHtml(DtReasonsDetails.Rows[row]["textColor"].ToString());

                        xrTableRowReasons1.Cells[cellsToWrite2 + 1].Text = DtReasonsDetails.Rows[row]["name"].ToString();
                        cellsToWrite2 += 2;
                    }
                    else if (cellsToWrite2 - 18 < xrTableRowReasons2.Cells.Count)
                    {
                        xrTableRowReasons2.Cells[cellsToWrite2 - 18].Text = DtReasonsDetails.Rows[row]["abbreviation"].ToString();
                        xrTableRowReasons2.Cells[cellsToWrite2 - 18].BackColor = System.Drawing.ColorTranslator.FromHtml(DtReasonsDetails.Rows[row]["color"].ToString());
                        xrTableRowReasons2.Cells[cellsToWrite2 - 18].ForeColor = System.Drawing.ColorTranslator.FromHtml(DtReasonsDetails.Rows[row]["textColor"].ToString());

                        xrTableRowReasons2.Cells[cellsToWrite2 + 1 - 18].Text = DtReasonsDetails.Rows[row]["name"].ToString();
                        cellsToWrite2 += 2;
                    }
                }

                //////////////////// FILL REPORT DATA
                DataReport = result;
                // cellsToWrite counts the columns whose name contains "gridColumnEmployee". The
                // k-th such column is bound as the expression "[column name]" into cell k-1 of
                // xrTableRowValuesDown, but only while k is below the header row's cell count.
                // Example: the 1st match goes to cell 0 and the 2nd to cell 1.
                int cellsToWrite = 0;
                //////////////////// ColumnEmployee must be the name since it was built with duplicate column names
                for (int col = 0; col < DataReport.Columns.Count; col++)
                {
                    if (DataReport.Columns[col].ColumnName.Contains("gridColumnEmployee"))
                    {
                        cellsToWrite++;
                        if (cellsToWrite < xrTableRowHeader.Cells.Count)
                        {
                            xrTableRowValuesDown.Cells[cellsToWrite - 1].Text = "[" + DataReport.Columns[col].ColumnName + "]";
                        }
                    }
                }

                //////////////////// FILL DATA
                for (int row = 0; row < DataReport.Rows.Count; row++)
                {
                    // Each data row is one month. day is the next number to write, and
                    // colDiceStart is the ordinal of the column that receives day 1.
                    int day = 1;
                    int colDiceStart = 0;

                    // The "month" column must hold 1–12. For example, month 2 with year 2024 gives
                    // 29 days. A value outside that range makes DaysInMonth throw into the shared
                    // catch.
                    int daysMonth = DateTime.DaysInMonth(_year, Convert.ToInt32(DataReport.Rows[row]["month"]));
                    // firstDayWeek is converted to Int16 and turned into the weekday text that is
                    // searched for in the column names below.
                    string textDay = getTextOfWeekDay(Convert.ToInt16(DataReport.Rows[row]["firstDayWeek"]));

                    bool foundColumnDay = true;

                    ////////////GET COLUMN WITH FIRST DAY ON COLUMN SHOW if have a duplicate column name both with day of week and day number
                    foreach (DataColumn column in DataReport.Columns)
                    {
                        // The start column is the first column, in ordinal order, whose name
                        // contains both the weekday text and "_Day". After the first match, the
                        // flag flips to false and the search stops.
                        if (column.ColumnName.Contains(textDay))
                        {
                            if (foundColumnDay && column.ColumnName.Contains("_Day"))
                            {
                                colDiceStart = column.Ordinal;
                                foundColumnDay = false;
                                break;
                            }
                        }
                    }

                    // When no column matches, the row is left exactly as received and no day
                    // numbers are written for that month.
                    if (!foundColumnDay)
                    {
                        // Day numbers go as strings into consecutive columns from the start
                        // column, stopping after the month's last day or at the row's last column.
                        // Example: a 30-day month whose start column is ordinal 12 gets "1"
                        // through "30" in columns 12–41. This overwrites values in the caller's
                        // result table.
                        for (int col = colDiceStart; col < DataReport.Rows[row].ItemArray.Length; col++)
                        {
                            DataReport.Rows[row][col] = day.ToString();
                            day++;

                            if (day > daysMonth)
                            {
                                break;
                            }
                        }
                    }
                }

                // Adds a group on the "name" field so GroupHeader1 repeats for each name value in
                // the bound table.
                GroupField GroupId = new DevExpress.XtraReports.UI.GroupField();
                GroupId.FieldName = "name";
                GroupHeader1.GroupFields.Add(GroupId);

                // Runs after the table has been rewritten and before binding, so it sees the final
                // column layout.
                EnsureDayNumbersRow();

                // The DataSource is set last, so bound cells show the day numbers written above
                // rather than the table's original values.
                this.DataSource = DataReport;
            }
            catch (Exception ex)
            {
                // Logged with an empty message; addData returns normally and the caller gets no
                // signal that filling failed.
                Shared.Log.Error("", ex);
            }
        }
    }
}
