/*
 * Builds the audit report on the shared table layout under its own title, with the caller's
 * already formatted period as the only header line.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class SystemAuditXtraReport : TableXtraReport
    {
        public SystemAuditXtraReport(Logic logic) : base(logic, Resx.Audit)
        {
        }

        public void addReportData(DataTable data, string period, bool brandConfig)
        {
            Layout("", data, period);
        }
    }
}
