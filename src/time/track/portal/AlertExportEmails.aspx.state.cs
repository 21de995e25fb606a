/*
 * Keeps a DataTable in session state under one fixed key, so it persists across postbacks.
 */
using System.Data;

namespace time.track.portal
{
    public partial class AlertExportEmails
    {
        protected DataTable dtExportAlertsEmails
        {
            get { return (DataTable)Session["dtExportAlertsEmails"]; }
            set { Session["dtExportAlertsEmails"] = value; }
        }
    }
}
