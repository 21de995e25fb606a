/*
 * Shows the import/export dashboard: it checks access for the import/export function, sets the
 * breadcrumb, active menu and header text on every request, and records a page-view audit only on
 * the first request.
 */
using DevExpress.Web;
using System;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Resources.Localization;

public class DashboardImportExport : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;


    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalImportExport)) return;

        loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("DashboardImportExport");
        }
    }

    private void loadLanguageResources()
    {
        // texto acima do menu
        UpdateBreadcrumbText(Resx.ImportExport, "");
        SetActiveMenuItems("ParentImportExport", "ParentImportExport");

        PageHeaderLabel.Text = Resx.ImportExport;
    }
}
