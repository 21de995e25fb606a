/*
 * Builds the plate confirmations report under a fixed literal title rather than a localized
 * resource; only the data's column names and rows follow it.
 */
using System;
using System.Data;
using time.track.logic;

namespace time.track
{
    public class XtraReportCanteenMenuReservationPlatesCheckIn : TableXtraReport
    {
        public XtraReportCanteenMenuReservationPlatesCheckIn(Logic logic) : base(logic, "Confirmações de pratos")
        {
        }

        public void addData(DataTable data, bool brandConfig)
        {
            Layout("", data);
        }
    }
}
