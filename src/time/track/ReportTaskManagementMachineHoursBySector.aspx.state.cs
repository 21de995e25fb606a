/*
 * Keeps the machines-by-sector result in session across postbacks, while the machines table is a
 * plain field that lasts one request.
 */
using System.Data;

namespace time.track
{
    public partial class ReportTaskManagementMachineHoursBySector
    {
        protected DataTable resultMachinesBySectors
        {
            get { return (DataTable)Session["resultMachinesBySectors"]; }
            set { Session["resultMachinesBySectors"] = value; }
        }

        protected DataTable _dtMachines;
    }
}
