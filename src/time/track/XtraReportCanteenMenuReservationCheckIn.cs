/*
 * Builds the reservation confirmations report under a fixed literal title rather than a localized
 * resource, with no header lines above the data.
 */
using System;
using System.Data;
using time.track.logic;

namespace time.track
{
    public class XtraReportCanteenMenuReservationCheckIn : TableXtraReport
    {
        public XtraReportCanteenMenuReservationCheckIn(Logic logic) : base(logic, "Confirmações")
        {
        }

        public void addData(DataTable data, bool brandConfig)
        {
            Layout("", data);
        }
    }
}
