/*
 * Builds the birthdays report with the single date printed as dd-MM-yyyy, then the company name,
 * above the data; an empty title keeps the birthdays title.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class XtraReportBirthdays : TableXtraReport
    {
        public XtraReportBirthdays(Logic logic) : base(logic, Resx.Birthdays)
        {
        }

        public void addData(DataTable data, DateTime date, string companyName, string title, bool brandConfig)
        {
            Layout(title, data, date.ToString("dd-MM-yyyy"), companyName);
        }
    }
}
