/*
 * Prepares a yearly per-employee schedule report while it prints, turning coded cell text into
 * labels and colours. Each data row raises DataSourceRowChanged, which writes weekday labels into
 * the header from the employee column names, paints weekend columns, and then lays out the day
 * numbers for that row's month. FillDayNumbersForMonth writes only into the dayNumberCells array,
 * so EnsureDayNumbersRow must first fill that array with 37 cells; until then the month layout is
 * skipped. Separately, each day cell's PrintOnPage handler passes the cell to ProccessDay, which
 * colours it from the legend table, the reasons table or prefix rules that use the colours in
 * _logic parameters.
 */
using System;
using System.Data;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

namespace time.track
{
    public partial class EmployeesYearSchedulesXtraReport : XtraReport
    {
        /// <summary>
        /// Runs for each data source row. It holds two independent try blocks, so a failure while
        /// labelling the header does not stop the day numbers for the month from being filled.
        /// </summary>
        private void EmployeesYearSchedulesXtraReport_DataSourceRowChanged(object sender, DataSourceRowEventArgs e)
        {
            try
            {
                var rowView = (DataRowView)GetCurrentRow();
                //  fill header report WEEK DAYS - EMPLOYEES NAMES
                var columnNumber = 0;
                for (var i = 0; i < DataReport.Columns.Count; i++)
                {
                    if (DataReport.Columns[i].ColumnName.Contains("gridColumnEmployee"))
                    {
                        columnNumber++;
                        // Stops writing once the count reaches the header's cell count. Any extra
                        // employee columns are then ignored.
                        if (columnNumber < xrTableRowHeader.Cells.Count)
                        {
                            // The checks are plain substring tests, and the first match wins. A
                            // column name that matches none of the tokens leaves its header cell
                            // text unchanged.
                            if (DataReport.Columns[i].ColumnName.Contains("Sex"))
                                xrTableRowHeader.Cells[columnNumber].Text = "Sex";
                            else if (DataReport.Columns[i].ColumnName.Contains("Sab"))
                            {
                                xrTableRowHeader.Cells[columnNumber].Text = "Sáb";
                                // Weekend columns are painted in the header and in both value
                                // rows, using the HTML colour strings from the parameters. Weekday
                                // columns only get a label and keep whatever colours the cells
                                // already have.
                                xrTableRowHeader.Cells[columnNumber].BackColor = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.WeekendsBackColor);
                                xrTableRowValuesDown.Cells[columnNumber - 1].BackColor = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.WeekendsBackColor);
                                xrTableRowValuesUp.Cells[columnNumber - 1].BackColor = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.WeekendsBackColor);
                                //settings font
                                xrTableRowHeader.Cells[columnNumber].ForeColor = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.WeekendsTextColor);
                                xrTableRowValuesDown.Cells[columnNumber - 1].ForeColor = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.WeekendsTextColor);
                                xrTableRowValuesUp.Cells[columnNumber - 1].ForeColor = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.WeekendsTextColor);
                            }
                            else if (DataReport.Columns[i].ColumnName.Contains("Dom"))
                            {
                                xrTableRowHeader.Cells[columnNumber].Text = "Dom";
                                xrTableRowHeader.Cells[columnNumber].BackColor = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.WeekendsBackColor);
                                xrTableRowValuesDown.Cells[columnNumber - 1].BackColor = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.WeekendsBackColor);
                                xrTableRowValuesUp.Cells[columnNumber - 1].BackColor = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.WeekendsBackColor);
                                //settings font
                                xrTableRowHeader.Cells[columnNumber].ForeColor = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.WeekendsTextColor);
                                xrTableRowValuesDown.Cells[columnNumber - 1].ForeColor = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.WeekendsTextColor);
                                xrTableRowValuesUp.Cells[columnNumber - 1].ForeColor = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.WeekendsTextColor);
                            }
                            else if (DataReport.Columns[i].ColumnName.Contains("Seg"))
                                xrTableRowHeader.Cells[columnNumber].Text = "Seg";
                            else if (DataReport.Columns[i].ColumnName.Contains("Ter"))
                                xrTableRowHeader.Cells[columnNumber].Text = "Ter";
                            else if (DataReport.Columns[i].ColumnName.Contains("Qua"))
                                xrTableRowHeader.Cells[columnNumber].Text = "Qua";
                            else if (DataReport.Columns[i].ColumnName.Contains("Qui"))
                                xrTableRowHeader.Cells[columnNumber].Text = "Qui";
                        }
                    }
                }
            }
            catch (Exception error)
            {
                // Logs the error and continues, so the month fill in the next block still runs.
                Log.Error("", error);
            }

            try
            {
                DataRowView currentRowView = (DataRowView)GetCurrentRow();
                // The row must carry a numeric "month" value from 1 to 12. A missing or
                // non-numeric value throws and is logged below, and the cells are left as they
                // were.
                int monthNumber = Convert.ToInt32(currentRowView["month"]);
                FillDayNumbersForMonth(monthNumber);
            }
            catch (Exception ex)
            {
                Log.Error("FillDayNumbersForMonth: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Garante que existam 37 células para os dias do mês (linha xrTableRowValuesUp).
        /// </summary>
        private void EnsureDayNumbersRow()
        {
            // Any exception is logged rather than thrown. In that case dayNumberCells may stay
            // unset and the month fill does nothing.
            try
            {
                //  já foi inicializado com a linha correta
                if (dayNumberCells != null && dayNumberCells.Length == 37)
                    return;

                //  usa a linha de valores de cima como linha de dias (modelo N+1)
                if (xrTableRowValuesUp != null && xrTableRowValuesUp.Cells != null && xrTableRowValuesUp.Cells.Count >= 37)
                {
                    dayNumberCells = new XRTableCell[37];
                    for (var i = 0; i < 37; i++)
                    {
                        // The array holds references to the report's own cell objects, so text and
                        // colours written through it appear in the printed row.
                        dayNumberCells[i] = xrTableRowValuesUp.Cells[i];
                        dayNumberCells[i].TextAlignment = TextAlignment.MiddleCenter;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("EnsureDayNumbersRow: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Preenche as 37 células com os números dos dias do mês e pinta fins de semana.
        /// </summary>
        private void FillDayNumbersForMonth(int monthNumber)
        {
            // Returns without doing anything until EnsureDayNumbersRow has set up all 37 cells.
            if (dayNumberCells == null || dayNumberCells.Length != 37) return;
            var startYear = new DateTime(year, 1, 1);
            var firstDayOfMonth = new DateTime(year, monthNumber, 1);
            var numberOfDaysInMonth = DateTime.DaysInMonth(year, monthNumber);
            // The offset is the number of days from 1 January to the first of the month, modulo 7,
            // so cell 0 always falls on the weekday of 1 January. For example, in a non-leap year
            // 1 March is 59 days in, and 59 % 7 = 3, so day 1 is written to cell 3.
            var offset = (int)(firstDayOfMonth - startYear).TotalDays % 7;
            if (offset < 0)
                offset += 7;

            var weekendBack = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.WeekendsBackColor);
            var weekendFore = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.WeekendsTextColor);
            // In-month days get the light grey unless they are weekends. Padding cells get the
            // darker grey, the same one ProccessDay uses for backslash cells.
            var defaultBack = Color.FromArgb(242, 242, 242);
            var emptyBack = Color.FromArgb(227, 227, 227);

            // The same cells are reused for every month row, so they are blanked first. Without
            // this, numbers and colours from the previous month would remain in cells this month
            // doesn't reach.
            for (var i = 0; i < 37; i++)
            {
                dayNumberCells[i].Text = "";
                dayNumberCells[i].BackColor = emptyBack;
                dayNumberCells[i].ForeColor = Color.Black;
            }

            var cellIndex = offset;
            // With an offset of at most 6 and at most 31 days, the highest index is 36. The
            // cellIndex < 37 check is what keeps writes inside the array.
            for (var day = 1; day <= numberOfDaysInMonth && cellIndex < 37; day++, cellIndex++)
            {
                var cell = dayNumberCells[cellIndex];
                cell.Text = day.ToString();
                var currentDate = new DateTime(year, monthNumber, day);
                // Weekends here come from the real calendar date, unlike the header, which finds
                // weekend columns by matching column names.
                var isWeekend = currentDate.DayOfWeek == DayOfWeek.Saturday || currentDate.DayOfWeek == DayOfWeek.Sunday;
                if (isWeekend)
                {
                    cell.BackColor = weekendBack;
                    cell.ForeColor = weekendFore;
                }
                else
                {
                    cell.BackColor = defaultBack;
                    cell.ForeColor = Color.Black;
                }
            }
        }

        /// <summary>
        /// Reads the cell text into the textCell field and chooses its colours by the first rule
        /// that applies. A match in the legend takes precedence; otherwise the text's prefix
        /// decides. Text that matches no rule keeps the colours it already has.
        /// </summary>
        private void ProccessDay(XRTableCell tableCell)
        {
            textCell = tableCell.Text;
            // Text still holding this column-name token is cleared so that nothing is printed for
            // that cell.
            if (textCell.Contains("gridColumnEmployeeDay"))
            {
                tableCell.Text = "";
                return;
            }

            if (textCell != "")
            {
                // Single quotes are doubled so the abbreviation stays a valid string literal in
                // the DataTable.Select filter. If several legend rows match, the colours of the
                // last one are the ones kept.
                var rows = LegendReport.Select("abbreviation = '" + textCell.Replace("'", "''") + "'");
                if (rows.Length != 0)
                {
                    for (var i = 0; i < rows.Length; i++)
                    {
                        tableCell.BackColor = ColorTranslator.FromHtml(rows[i]["color"].ToString());
                        tableCell.ForeColor = ColorTranslator.FromHtml(rows[i]["textColor"].ToString());
                    }
                }
                else
                {
                    // For "!" text, the mark is removed from the printed text, and the part before
                    // the first '-' is looked up in DtReasonsDetails. For example, "!AB-2" prints
                    // as "AB-2" and takes the colours of abbreviation "AB".
                    if (textCell.StartsWith("!"))
                    {
                        tableCell.Text = tableCell.Text.Substring(1);
                        try
                        {
                            //get involved reasons color
                            var reasonName = textCell.Substring(1); //reason name
                            var array = reasonName.Split('-');
                            reasonName = array[0];

                            var rowsFind = DtReasonsDetails.Select("abbreviation = '" + reasonName.Replace("'", "''") + "'");
                            if (rowsFind.Length != 0)
                            {
                                for (var i = 0; i < rowsFind.Length; i++)
                                {
                                    tableCell.BackColor = ColorTranslator.FromHtml(rowsFind[i]["color"].ToString());
                                    tableCell.ForeColor = ColorTranslator.FromHtml(rowsFind[i]["textColor"].ToString());
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if (textCell.StartsWith("H- "))
                    {
                        // Text starting with "H- " takes the holiday colours from the parameters.
                        tableCell.BackColor = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.HolidaysBackColor);
                        tableCell.ForeColor = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.HolidaysTextColor);
                    }
                    else if (textCell.StartsWith("F- ") || textCell.StartsWith("F1/2- "))
                    {
                        // Both the "F- " and "F1/2- " prefixes take the vacation colours.
                        tableCell.BackColor = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.VacationsBackColor);
                        tableCell.ForeColor = ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.VacationsTextColor);
                    }
                    else if (textCell.StartsWith("A- "))
                    {
                        // Only the text colour is set for "A- " cells; it comes from
                        // GetColorForCell with false, and the background stays unchanged.
                        tableCell.ForeColor = _logic.Core.GetColorForCell(textCell, false);
                    }
                    else if (textCell.StartsWith(@"\"))
                    {
                        // Backslash text is cleared and the cell gets the same darker grey as the
                        // padding cells outside the month.
                        tableCell.Text = "";
                        tableCell.BackColor = Color.FromArgb(227, 227, 227);
                    }
                }
            }
        }

        /// <summary>
        /// Each handler passes one fixed day cell to ProccessDay when it prints. The handler names
        /// do not follow the day order; for example, xrTableCell4 handles day 3 and xrTableCell21
        /// handles day 16. Editing the mapping therefore means checking each pair.
        /// </summary>
        private void xrTableCell1_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay1);
        }
        private void xrTableCell3_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay2);
        }
        private void xrTableCell9_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay4);

        }
        private void xrTableCell10_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay5);

        }
        private void xrTableCell11_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay6);

        }
        private void xrTableCell12_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay7);

        }
        private void xrTableCell13_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay8);

        }
        private void xrTableCell14_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay9);

        }
        private void xrTableCell15_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay10);

        }
        private void xrTableCell16_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay11);

        }
        private void xrTableCell17_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay12);

        }
        private void xrTableCell18_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay13);

        }
        private void xrTableCell19_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay14);

        }
        private void xrTableCell20_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay15);

        }
        private void xrTableCell22_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay17);

        }
        private void xrTableCell23_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay18);

        }
        private void xrTableCell24_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay19);

        }
        private void xrTableCell25_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay20);

        }
        private void xrTableCell26_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay21);

        }
        private void xrTableCell27_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay22);

        }
        private void xrTableCell28_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay23);

        }
        private void xrTableCell29_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay24);

        }
        private void xrTableCell30_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay25);

        }
        private void xrTableCell31_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay26);

        }
        private void xrTableCell32_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay27);

        }
        private void xrTableCell33_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay28);

        }
        private void xrTableCell34_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay29);

        }
        private void xrTableCell35_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay30);

        }
        private void xrTableCell36_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay31);

        }
        private void xrTableCell4_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay3);

        }
        private void xrTableCell21_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay16);

        }
        private void xrTableCell51_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay32);

        }
        private void xrTableCell55_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay33);

        }
        private void xrTableCell59_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay34);

        }
        private void xrTableCell70_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay35);

        }
        private void xrTableCell72_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay36);

        }
        private void xrTableCell74_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            ProccessDay(xrTableCellDay37);

        }

        /// <summary>
        /// Maps 1 to 7, starting at Sunday, to the localised three-letter weekday names. Any other
        /// value returns an empty string.
        /// </summary>
        private string getTextOfWeekDay(int dayWeek)
        {
            var weekDayText = "";
            switch (dayWeek)
            {
                case 1: weekDayText = Resx.Sunday3; break;
                case 2: weekDayText = Resx.Monday3; break;
                case 3: weekDayText = Resx.Tuesday3; break;
                case 4: weekDayText = Resx.Wednesday3; break;
                case 5: weekDayText = Resx.Thursday3; break;
                case 6: weekDayText = Resx.Friday3; break;
                case 7: weekDayText = Resx.Saturday3; break;
            }
            return weekDayText;
        }

        private void xrTableCell39_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            try
            {
                // The month cell is expected to hold a number from 1 to 12, which is replaced by
                // months[n - 1]. Text that is not such a number, including a name already written
                // there, throws and is ignored, so the text stays as it is.
                xrTableCellMonth.Text = months[Convert.ToInt16(xrTableCellMonth.Text) - 1].ToString();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's components container only when disposing is true, and then
            // lets the base report release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
