/*
 * Shows system audit entries for a chosen date range in a DevExpress document viewer. dtResult9
 * holds the rows the report reads, and Page_Load creates it empty. ButtonGenerateReport_Click
 * records the request itself as an audit entry, clears or recreates the table, queries the audit
 * log within limits set by the user's role, and fills it with date, localized description, name
 * and app. GenerateReport then turns the table into a SystemAuditXtraReport, or shows an alert
 * when it is empty.
 */
using System;
using System.Data;
using System.Linq;
using time.track.logic;
using static time.track.utils.Shared;
using Resources = time.track.logic.Resources;

public partial class ReportSystemAudit : BasePageExtended
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected DevExpress.Web.ASPxButton ASPxButtonReport;
    protected DevExpress.Web.ASPxLabel ASPxLabel3;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
    protected DevExpress.Web.ASPxLabel ASPxLabel2;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEdit2;
    protected DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    #region Events
    /// <summary>
    /// Requires the audit reports function. On the first GET both dates default to today, and the
    /// four-column string table that GenerateReport reads is prepared.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsAudit)) return;

        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ReportSystemAudit");

            ASPxDateEdit1.Date = DateTime.Now;
            ASPxDateEdit2.Date = DateTime.Now;
        

            dtResult9 = new DataTable();
            dtResult9.Columns.Add("date", typeof(string));
            dtResult9.Columns.Add("description", typeof(string));
            dtResult9.Columns.Add("name", typeof(string));
            dtResult9.Columns.Add("app", typeof(string));

        }
    }
    #endregion

    #region Load Data
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resources.Localization.Resx.Reports, Resources.Localization.Resx.Audit);
        SetActiveMenuItems("ParentReports", "ReportSystemAudit");

        PageHeaderLabel.Text = Resources.Localization.Resx.Audit;

        ASPxLabel3.Text = Resources.Localization.Resx.StartDate + ":";
        ASPxLabel2.Text = Resources.Localization.Resx.EndDate + ":";
        ASPxButtonReport.Text = Resources.Localization.Resx.GenerateReport;
    }
    #endregion

    #region Events
    /// <summary>
    /// With no rows the viewer is hidden and an info alert is shown. Otherwise the report gets the
    /// rows, the brand configuration and a period caption of the form "start To end", built from
    /// the short date strings and the localized To word.
    /// </summary>
    private void GenerateReport()
    {
        if (dtResult9 == null || dtResult9.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resources.Localization.Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }

        time.track.SystemAuditXtraReport report = new time.track.SystemAuditXtraReport(TimeTrackLogic.Logic);
        report.addReportData(dtResult9, ASPxDateEdit1.Date.Date.ToShortDateString() + " " + Resources.Localization.Resx.To + " " + ASPxDateEdit2.Date.Date.ToShortDateString(), TimeTrackLogic.BrandConfig);
        ASPxWebDocumentViewer1.Visible = true;

        var ReportSourceWeb = new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);
        ASPxWebDocumentViewer1.OpenReport(ReportSourceWeb);
    }
    #endregion

    #region Actions
    /// <summary>
    /// The request is written to the system audit in four languages before the dates are checked,
    /// so rejected ranges are audited too.
    /// </summary>
    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        string pt = string.Format(Shared.Rm_GetString("ConsultReport6", "PT"), Shared.Rm_GetString("ReportSystemAudit", "PT"), ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        string en = string.Format(Shared.Rm_GetString("ConsultReport6", "EN"), Shared.Rm_GetString("ReportSystemAudit", "EN"), ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        string fr = string.Format(Shared.Rm_GetString("ConsultReport6", "FR"), Shared.Rm_GetString("ReportSystemAudit", "FR"), ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        string es = string.Format(Shared.Rm_GetString("ConsultReport6", "ES"), Shared.Rm_GetString("ReportSystemAudit", "ES"), ASPxDateEdit1.Text, ASPxDateEdit2.Text);
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pt, en, fr, es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

        if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
        {
            ShowAlertBox(Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error");
            return;
        }

        // Old results are cleared so repeated clicks don't pile up rows; the table is recreated
        // with the same schema if it is missing.
        if (dtResult9 != null) dtResult9.Rows.Clear(); else {
            dtResult9 = new DataTable();
            dtResult9.Columns.Add("date", typeof(string));
            dtResult9.Columns.Add("description", typeof(string));
            dtResult9.Columns.Add("name", typeof(string));
            dtResult9.Columns.Add("app", typeof(string));
        }

        string idEmployees = "";

        // Sets the employee filter: a single quoted id for data-only roles, and for other
        // non-admins a comma-separated quoted list such as 'a', 'b' of every employee in the
        // auxiliary table. Admins keep the empty string.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            idEmployees = string.Format("'{0}'", TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
        else if (!TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin)
        {
            for (int i = 0; i < TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Rows.Count; i++)
                idEmployees += (idEmployees == "") ? string.Format("'{0}'", TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Rows[i]["idEmployees"].ToString()) : string.Format(", '{0}'", TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Rows[i]["idEmployees"].ToString());

            // No employees in the auxiliary list means no entries are visible.
            if (idEmployees == "")
            {
                GenerateReport();
                return;
            }
        }

        // The end bound is the last second of the end day: its date plus one day minus one second
        // gives 23:59:59.
        DataTable dtResult = TimeTrackLogic.Logic.DbMethods.GetSystemAuditByDate(ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), idEmployees, -1);

        if (dtResult != null && dtResult.Rows.Count > 0)
        {
           
            foreach (DataRow row in dtResult.Rows)
            {
                DateTime date = Convert.ToDateTime(row["date"]);
                string dateString = date.ToString("yyyy-MM-dd HH:mm:ss");
                string name = row["name"].ToString();
                string app = row["app"].ToString();

                // The display name falls back from name to nameUser to username, moving on
                // whenever the earlier one is empty.
                if (name == "")
                {
                    name = row["nameUser"].ToString();
                }
                if (name == "")
                {
                    name = row["username"].ToString();
                }

                string description;
                // The description column follows the session language, matched by suffix or
                // culture text; for example es-ES picks the Spanish column. Any language not
                // matched falls back to Portuguese.
                if (languageSession.EndsWith("ES") || languageSession.ToLower().Contains("es-es"))
                {
                    description = row["descriptionES"].ToString();
                }
                else if (languageSession.EndsWith("FR") || languageSession.ToLower().Contains("fr-fr"))
                {
                    description = row["descriptionFR"].ToString();
                }
                else if (languageSession.EndsWith("EN") || languageSession.ToLower().Contains("en-en") || languageSession.ToLower().Contains("en-gb"))
                {
                    description = row["descriptionEN"].ToString();
                }
                else
                {
                    description = row["descriptionPT"].ToString();
                }

                dtResult9.Rows.Add(dateString, description, name, app);
            }
        }
        
        // Runs even when the query returned nothing, so the no-data alert is shown.
        GenerateReport();
    }
    #endregion
}
