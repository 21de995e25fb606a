/*
 * Keeps the employee data-change table in session so it survives postbacks; the getter returns
 * null until something stores it.
 */
using System.Data;

namespace time.track
{
    public partial class ReportEmployeesDataChangedHistoric
    {
        protected DataTable dtEmployeesDataChanged
        {
            get { return (DataTable)Session["dtEmployeesDataChanged"]; }
            set { Session["dtEmployeesDataChanged"] = value; }
        }
    }
}
