/*
 * Accumulated-training report built on TableXtraReport. addData gives Layout one date formatted
 * dd-MM-yyyy, for example 07-03- followed by the year, along with the title, data and company.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class XtraReportTraining : TableXtraReport
    {
        public XtraReportTraining(Logic logic) : base(logic, Resx.AccumulatedTraining)
        {
        }

        public void addData(DataTable data, DateTime date, string companyName, string title, bool brandConfig)
        {
            Layout(title, data, date.ToString("dd-MM-yyyy"), companyName);
        }
    }
}
