/*
 * Employee registration report on TableXtraReport. It sends Layout only an empty title and the
 * rows, with no period.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class EmplRegisterXtraReport : TableXtraReport
    {
        public EmplRegisterXtraReport(Logic logic) : base(logic, Resx.EmployeeRegistration)
        {
        }

        public void addData(DataTable data, bool brandConfig)
        {
            Layout("", data);
        }
    }
}
