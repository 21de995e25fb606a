using DevExpress.XtraReports.UI;

namespace time.track
{
    public partial class EmployeesYearSchedulesXtraReport
    {
        /// <summary>
        /// The controls the report code uses, in their bands: page header (logo, title, user, year,
        /// custom text, legends), a group per employee with the week-day header, one detail row
        /// per month (day numbers above, the day values below) and the page number.
        /// </summary>
        private void InitializeComponent()
        {
            TopMargin = new TopMarginBand();
            BottomMargin = new BottomMarginBand();
            PageHeader = new PageHeaderBand();
            GroupHeader1 = new GroupHeaderBand();
            Detail = new DetailBand();
            GroupFooter1 = new GroupFooterBand();
            PageFooter = new PageFooterBand();
            xrPictureBox1 = new XRPictureBox();
            xrLabelReportTitle = new XRLabel();
            xrLabel_report = new XRLabel();
            xrLabel_DateHour = new XRLabel();
            xrLabel5 = new XRLabel();
            xrLabelUsername = new XRLabel();
            xrLabelYear = new XRLabel();
            xrLabel6 = new XRLabel();
            xrLabelEmployee = new XRLabel();
            xrRichTextCustomText = new XRRichText();
            xrPageInfo = new XRPageInfo();
            xrTableLegendFHA = new XRTable();
            xrTableLegend = new XRTable();
            xrTable1 = new XRTable();
            xrTable2 = new XRTable();
            xrTable3 = new XRTable();
            xrTableRowHeaderLegend = new XRTableRow();
            xrTableRowLegend = new XRTableRow();
            xrTableRowHoursLegend = new XRTableRow();
            xrTableRowReasons1 = new XRTableRow();
            xrTableRowReasons2 = new XRTableRow();
            xrTableRowHeader = new XRTableRow();
            xrTableRowValuesUp = new XRTableRow();
            xrTableRowValuesDown = new XRTableRow();
            xrTableCell5 = new XRTableCell();
            xrTableCell6 = new XRTableCell();
            xrTableCell66 = new XRTableCell();
            xrTableCell7 = new XRTableCell();
            xrTableCell67 = new XRTableCell();
            xrTableCell1 = new XRTableCell();
            xrTableCell68 = new XRTableCell();
            xrTableCellHeaderMonth = new XRTableCell();
            xrTableCellMonth = new XRTableCell();
            xrTableCellMonth.Text = "[month]";
            xrLabelEmployee.Text = "[name]";

            xrTableRowHeaderLegend.Cells.AddRange(new XRTableCell[] { xrTableCell5, xrTableCell6, xrTableCell66, xrTableCell7, xrTableCell67, xrTableCell1, xrTableCell68 });
            xrTableLegendFHA.Rows.Add(xrTableRowHeaderLegend);
            // Schedules legend: abbreviation and name in pairs, the hours under the name; reasons
            // legend: two rows of abbreviation and name pairs.
            for (int i = 0; i < 18; i++)
            {
                xrTableRowLegend.Cells.Add(new XRTableCell());
                xrTableRowHoursLegend.Cells.Add(new XRTableCell());
                xrTableRowReasons1.Cells.Add(new XRTableCell());
                xrTableRowReasons2.Cells.Add(new XRTableCell());
            }
            xrTableLegend.Rows.AddRange(new XRTableRow[] { xrTableRowLegend, xrTableRowHoursLegend });
            xrTable2.Rows.AddRange(new XRTableRow[] { xrTableRowReasons1, xrTableRowReasons2 });

            xrTableRowHeader.Cells.Add(xrTableCellHeaderMonth);
            xrTableCellDayWeek1 = new XRTableCell();
            xrTableCellDayWeek2 = new XRTableCell();
            xrTableCellDayWeek3 = new XRTableCell();
            xrTableCellDayWeek4 = new XRTableCell();
            xrTableCellDayWeek5 = new XRTableCell();
            xrTableCellDayWeek6 = new XRTableCell();
            xrTableCellDayWeek7 = new XRTableCell();
            xrTableCellDayWeek8 = new XRTableCell();
            xrTableCellDayWeek9 = new XRTableCell();
            xrTableCellDayWeek10 = new XRTableCell();
            xrTableCellDayWeek11 = new XRTableCell();
            xrTableCellDayWeek12 = new XRTableCell();
            xrTableCellDayWeek13 = new XRTableCell();
            xrTableCellDayWeek14 = new XRTableCell();
            xrTableCellDayWeek15 = new XRTableCell();
            xrTableCellDayWeek16 = new XRTableCell();
            xrTableCellDayWeek17 = new XRTableCell();
            xrTableCellDayWeek18 = new XRTableCell();
            xrTableCellDayWeek19 = new XRTableCell();
            xrTableCellDayWeek20 = new XRTableCell();
            xrTableCellDayWeek21 = new XRTableCell();
            xrTableCellDayWeek22 = new XRTableCell();
            xrTableCellDayWeek23 = new XRTableCell();
            xrTableCellDayWeek24 = new XRTableCell();
            xrTableCellDayWeek25 = new XRTableCell();
            xrTableCellDayWeek26 = new XRTableCell();
            xrTableCellDayWeek27 = new XRTableCell();
            xrTableCellDayWeek28 = new XRTableCell();
            xrTableCellDayWeek29 = new XRTableCell();
            xrTableCellDayWeek30 = new XRTableCell();
            xrTableCellDayWeek31 = new XRTableCell();
            xrTableCellDayWeek32 = new XRTableCell();
            xrTableCellDayWeek33 = new XRTableCell();
            xrTableCellDayWeek34 = new XRTableCell();
            xrTableCellDayWeek35 = new XRTableCell();
            xrTableCellDayWeek36 = new XRTableCell();
            xrTableCellDayWeek37 = new XRTableCell();
            xrTableRowHeader.Cells.AddRange(new XRTableCell[] { xrTableCellDayWeek1, xrTableCellDayWeek2, xrTableCellDayWeek3, xrTableCellDayWeek4, xrTableCellDayWeek5, xrTableCellDayWeek6, xrTableCellDayWeek7, xrTableCellDayWeek8, xrTableCellDayWeek9, xrTableCellDayWeek10, xrTableCellDayWeek11, xrTableCellDayWeek12, xrTableCellDayWeek13, xrTableCellDayWeek14, xrTableCellDayWeek15, xrTableCellDayWeek16, xrTableCellDayWeek17, xrTableCellDayWeek18, xrTableCellDayWeek19, xrTableCellDayWeek20, xrTableCellDayWeek21, xrTableCellDayWeek22, xrTableCellDayWeek23, xrTableCellDayWeek24, xrTableCellDayWeek25, xrTableCellDayWeek26, xrTableCellDayWeek27, xrTableCellDayWeek28, xrTableCellDayWeek29, xrTableCellDayWeek30, xrTableCellDayWeek31, xrTableCellDayWeek32, xrTableCellDayWeek33, xrTableCellDayWeek34, xrTableCellDayWeek35, xrTableCellDayWeek36, xrTableCellDayWeek37 });
            xrTable1.Rows.Add(xrTableRowHeader);

            xrTableCellDayValue1 = new XRTableCell();
            xrTableCellDayValue2 = new XRTableCell();
            xrTableCellDayValue3 = new XRTableCell();
            xrTableCellDayValue4 = new XRTableCell();
            xrTableCellDayValue5 = new XRTableCell();
            xrTableCellDayValue6 = new XRTableCell();
            xrTableCellDayValue7 = new XRTableCell();
            xrTableCellDayValue8 = new XRTableCell();
            xrTableCellDayValue9 = new XRTableCell();
            xrTableCellDayValue10 = new XRTableCell();
            xrTableCellDayValue11 = new XRTableCell();
            xrTableCellDayValue12 = new XRTableCell();
            xrTableCellDayValue13 = new XRTableCell();
            xrTableCellDayValue14 = new XRTableCell();
            xrTableCellDayValue15 = new XRTableCell();
            xrTableCellDayValue16 = new XRTableCell();
            xrTableCellDayValue17 = new XRTableCell();
            xrTableCellDayValue18 = new XRTableCell();
            xrTableCellDayValue19 = new XRTableCell();
            xrTableCellDayValue20 = new XRTableCell();
            xrTableCellDayValue21 = new XRTableCell();
            xrTableCellDayValue22 = new XRTableCell();
            xrTableCellDayValue23 = new XRTableCell();
            xrTableCellDayValue24 = new XRTableCell();
            xrTableCellDayValue25 = new XRTableCell();
            xrTableCellDayValue26 = new XRTableCell();
            xrTableCellDayValue27 = new XRTableCell();
            xrTableCellDayValue28 = new XRTableCell();
            xrTableCellDayValue29 = new XRTableCell();
            xrTableCellDayValue30 = new XRTableCell();
            xrTableCellDayValue31 = new XRTableCell();
            xrTableCellDayValue32 = new XRTableCell();
            xrTableCellDayValue33 = new XRTableCell();
            xrTableCellDayValue34 = new XRTableCell();
            xrTableCellDayValue35 = new XRTableCell();
            xrTableCellDayValue36 = new XRTableCell();
            xrTableCellDayValue37 = new XRTableCell();
            xrTableCellDay1 = new XRTableCell();
            xrTableCellDay2 = new XRTableCell();
            xrTableCellDay3 = new XRTableCell();
            xrTableCellDay4 = new XRTableCell();
            xrTableCellDay5 = new XRTableCell();
            xrTableCellDay6 = new XRTableCell();
            xrTableCellDay7 = new XRTableCell();
            xrTableCellDay8 = new XRTableCell();
            xrTableCellDay9 = new XRTableCell();
            xrTableCellDay10 = new XRTableCell();
            xrTableCellDay11 = new XRTableCell();
            xrTableCellDay12 = new XRTableCell();
            xrTableCellDay13 = new XRTableCell();
            xrTableCellDay14 = new XRTableCell();
            xrTableCellDay15 = new XRTableCell();
            xrTableCellDay16 = new XRTableCell();
            xrTableCellDay17 = new XRTableCell();
            xrTableCellDay18 = new XRTableCell();
            xrTableCellDay19 = new XRTableCell();
            xrTableCellDay20 = new XRTableCell();
            xrTableCellDay21 = new XRTableCell();
            xrTableCellDay22 = new XRTableCell();
            xrTableCellDay23 = new XRTableCell();
            xrTableCellDay24 = new XRTableCell();
            xrTableCellDay25 = new XRTableCell();
            xrTableCellDay26 = new XRTableCell();
            xrTableCellDay27 = new XRTableCell();
            xrTableCellDay28 = new XRTableCell();
            xrTableCellDay29 = new XRTableCell();
            xrTableCellDay30 = new XRTableCell();
            xrTableCellDay31 = new XRTableCell();
            xrTableCellDay32 = new XRTableCell();
            xrTableCellDay33 = new XRTableCell();
            xrTableCellDay34 = new XRTableCell();
            xrTableCellDay35 = new XRTableCell();
            xrTableCellDay36 = new XRTableCell();
            xrTableCellDay37 = new XRTableCell();
            xrTableRowValuesUp.Cells.AddRange(new XRTableCell[] { xrTableCellDayValue1, xrTableCellDayValue2, xrTableCellDayValue3, xrTableCellDayValue4, xrTableCellDayValue5, xrTableCellDayValue6, xrTableCellDayValue7, xrTableCellDayValue8, xrTableCellDayValue9, xrTableCellDayValue10, xrTableCellDayValue11, xrTableCellDayValue12, xrTableCellDayValue13, xrTableCellDayValue14, xrTableCellDayValue15, xrTableCellDayValue16, xrTableCellDayValue17, xrTableCellDayValue18, xrTableCellDayValue19, xrTableCellDayValue20, xrTableCellDayValue21, xrTableCellDayValue22, xrTableCellDayValue23, xrTableCellDayValue24, xrTableCellDayValue25, xrTableCellDayValue26, xrTableCellDayValue27, xrTableCellDayValue28, xrTableCellDayValue29, xrTableCellDayValue30, xrTableCellDayValue31, xrTableCellDayValue32, xrTableCellDayValue33, xrTableCellDayValue34, xrTableCellDayValue35, xrTableCellDayValue36, xrTableCellDayValue37 });
            xrTableRowValuesDown.Cells.AddRange(new XRTableCell[] { xrTableCellDay1, xrTableCellDay2, xrTableCellDay3, xrTableCellDay4, xrTableCellDay5, xrTableCellDay6, xrTableCellDay7, xrTableCellDay8, xrTableCellDay9, xrTableCellDay10, xrTableCellDay11, xrTableCellDay12, xrTableCellDay13, xrTableCellDay14, xrTableCellDay15, xrTableCellDay16, xrTableCellDay17, xrTableCellDay18, xrTableCellDay19, xrTableCellDay20, xrTableCellDay21, xrTableCellDay22, xrTableCellDay23, xrTableCellDay24, xrTableCellDay25, xrTableCellDay26, xrTableCellDay27, xrTableCellDay28, xrTableCellDay29, xrTableCellDay30, xrTableCellDay31, xrTableCellDay32, xrTableCellDay33, xrTableCellDay34, xrTableCellDay35, xrTableCellDay36, xrTableCellDay37 });
            XRTableRow monthRow = new XRTableRow();
            monthRow.Cells.Add(xrTableCellMonth);
            xrTable3.Rows.AddRange(new XRTableRow[] { monthRow, xrTableRowValuesUp, xrTableRowValuesDown });

            xrTableCellDay1.PrintOnPage += xrTableCell1_PrintOnPage;
            xrTableCellDay2.PrintOnPage += xrTableCell3_PrintOnPage;
            xrTableCellDay4.PrintOnPage += xrTableCell9_PrintOnPage;
            xrTableCellDay5.PrintOnPage += xrTableCell10_PrintOnPage;
            xrTableCellDay6.PrintOnPage += xrTableCell11_PrintOnPage;
            xrTableCellDay7.PrintOnPage += xrTableCell12_PrintOnPage;
            xrTableCellDay8.PrintOnPage += xrTableCell13_PrintOnPage;
            xrTableCellDay9.PrintOnPage += xrTableCell14_PrintOnPage;
            xrTableCellDay10.PrintOnPage += xrTableCell15_PrintOnPage;
            xrTableCellDay11.PrintOnPage += xrTableCell16_PrintOnPage;
            xrTableCellDay12.PrintOnPage += xrTableCell17_PrintOnPage;
            xrTableCellDay13.PrintOnPage += xrTableCell18_PrintOnPage;
            xrTableCellDay14.PrintOnPage += xrTableCell19_PrintOnPage;
            xrTableCellDay15.PrintOnPage += xrTableCell20_PrintOnPage;
            xrTableCellDay17.PrintOnPage += xrTableCell22_PrintOnPage;
            xrTableCellDay18.PrintOnPage += xrTableCell23_PrintOnPage;
            xrTableCellDay19.PrintOnPage += xrTableCell24_PrintOnPage;
            xrTableCellDay20.PrintOnPage += xrTableCell25_PrintOnPage;
            xrTableCellDay21.PrintOnPage += xrTableCell26_PrintOnPage;
            xrTableCellDay22.PrintOnPage += xrTableCell27_PrintOnPage;
            xrTableCellDay23.PrintOnPage += xrTableCell28_PrintOnPage;
            xrTableCellDay24.PrintOnPage += xrTableCell29_PrintOnPage;
            xrTableCellDay25.PrintOnPage += xrTableCell30_PrintOnPage;
            xrTableCellDay26.PrintOnPage += xrTableCell31_PrintOnPage;
            xrTableCellDay27.PrintOnPage += xrTableCell32_PrintOnPage;
            xrTableCellDay28.PrintOnPage += xrTableCell33_PrintOnPage;
            xrTableCellDay29.PrintOnPage += xrTableCell34_PrintOnPage;
            xrTableCellDay30.PrintOnPage += xrTableCell35_PrintOnPage;
            xrTableCellDay31.PrintOnPage += xrTableCell36_PrintOnPage;
            xrTableCellDay3.PrintOnPage += xrTableCell4_PrintOnPage;
            xrTableCellDay16.PrintOnPage += xrTableCell21_PrintOnPage;
            xrTableCellDay32.PrintOnPage += xrTableCell51_PrintOnPage;
            xrTableCellDay33.PrintOnPage += xrTableCell55_PrintOnPage;
            xrTableCellDay34.PrintOnPage += xrTableCell59_PrintOnPage;
            xrTableCellDay35.PrintOnPage += xrTableCell70_PrintOnPage;
            xrTableCellDay36.PrintOnPage += xrTableCell72_PrintOnPage;
            xrTableCellDay37.PrintOnPage += xrTableCell74_PrintOnPage;
            xrTableCellMonth.PrintOnPage += xrTableCell39_PrintOnPage;

            PageHeader.Controls.AddRange(new XRControl[] { xrPictureBox1, xrLabelReportTitle, xrLabel_report, xrLabel_DateHour, xrLabel5, xrLabelUsername, xrLabelYear, xrRichTextCustomText, xrTableLegendFHA, xrTableLegend, xrTable2 });
            GroupHeader1.Controls.AddRange(new XRControl[] { xrLabel6, xrLabelEmployee, xrTable1 });
            Detail.Controls.Add(xrTable3);
            PageFooter.Controls.Add(xrPageInfo);
            Bands.AddRange(new Band[] { TopMargin, PageHeader, GroupHeader1, Detail, GroupFooter1, PageFooter, BottomMargin });
            DataSourceRowChanged += EmployeesYearSchedulesXtraReport_DataSourceRowChanged;
        }
    }
}
