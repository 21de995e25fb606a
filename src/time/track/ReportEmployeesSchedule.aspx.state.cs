/*
 * The weeks table lives in session across postbacks, while the other tables and the day
 * description map are plain fields that last one request.
 */
using System.Collections;
using System.Data;

namespace time.track
{
    public partial class ReportEmployeesSchedule
    {
        protected DataTable dtWeeks
        {
            get { return (DataTable)Session["dtWeeks"]; }
            set { Session["dtWeeks"] = value; }
        }

        protected DataTable dtMovsList;
        protected DataTable result2;
        protected DataTable dtResume2;
        protected Hashtable daysDescription;
    }
}
