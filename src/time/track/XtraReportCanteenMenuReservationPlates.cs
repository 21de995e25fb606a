/*
 * Builds the plate reservations report on the shared table layout: a fixed literal title and no
 * header lines, only the data's columns and rows.
 */
using System;
using System.Data;
using time.track.logic;

namespace time.track
{
    public class XtraReportCanteenMenuReservationPlates : TableXtraReport
    {
        public XtraReportCanteenMenuReservationPlates(Logic logic) : base(logic, "Reservas de pratos")
        {
        }

        public void addData(DataTable data, bool brandConfig)
        {
            Layout("", data);
        }
    }
}
