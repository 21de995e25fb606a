/*
 * Builds the reservations report on the shared table layout: a fixed literal title, no header
 * lines, then the data's columns and rows.
 */
using System;
using System.Data;
using time.track.logic;

namespace time.track
{
    public class XtraReportCanteenMenuReservation : TableXtraReport
    {
        public XtraReportCanteenMenuReservation(Logic logic) : base(logic, "Reservas")
        {
        }

        public void addData(DataTable data, bool brandConfig)
        {
            Layout("", data);
        }
    }
}
