/*
 * Keeps the superiors table in session so it survives postbacks; it reads null until something
 * stores it.
 */
using System.Data;

namespace time.track
{
    public partial class ReportEmployeesSuperior
    {
        protected DataTable dtSuperior
        {
            get { return (DataTable)Session["dtSuperior"]; }
            set { Session["dtSuperior"] = value; }
        }
    }
}
