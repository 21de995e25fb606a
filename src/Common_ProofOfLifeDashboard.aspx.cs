/*
 * Serves a proof-of-life dashboard page and two page methods that mark an employee warning
 * document as downloaded or read. On each load past the access check, the page replaces its
 * default caption strings with localized text. On the first request it also sets a date range
 * centred on today. The static page methods first check that the row belongs to the signed-in
 * employee, and only then pass the id to UpdateDocumentoRead, which picks the database update by a
 * numeric type.
 */
using System;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public class Common_ProofOfLifeDashboard : BasePageExtended
{
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected DevExpress.Web.ASPxButton ASPxButtonConsult;
    protected DevExpress.Web.ASPxLabel ASPxLabelStartDate;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEditStartDate;
    protected DevExpress.Web.ASPxLabel ASPxLabelEndDate;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEditEndDate;
    protected DevExpress.Web.ASPxLabel ASPxLabelFilter;
    protected DevExpress.Web.ASPxRadioButtonList ASPxRadioButtonList;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divSideBar;

    /// <summary>
    /// Protected so the page markup can read these captions; the literals here are only defaults
    /// until loadLanguageResources replaces them.
    /// </summary>
    protected string titleProofOfLifeList = "NOTÍCIAS";
    protected string titleProofOfLifePie = "NOTÍCIAS";
    protected string titleProofOfLifeLine = "NOTÍCIAS";
    protected string titleProofOfLifeBar = "NOTÍCIAS";
    protected string textMore = "Mais";
    protected string textNoData = "Sem dados";
    protected string textLoading = "A carregar";
    protected string textRelease = "Solte para atualizar";
    protected string textPull = "Puxe para atualizar";
    protected string textRefresh = "A atualizar";
    protected string textNumber = "A atualizar";
    protected string textName = "A atualizar";
    protected string textDepartment = "A atualizar";
    protected string textDateProofOfLife = "A atualizar";
    protected string textDateNextProofOfLife = "A atualizar";
    protected string textNotes = "A atualizar";
    protected string textStatus = "A atualizar";
    protected string textPendent = "A atualizar";
    protected string textSuspended = "A atualizar";
    protected string textSuccess = "A atualizar";

    protected void Page_Load(object sender, EventArgs e)
    {
        // If access is denied the method returns here, so no captions are localized and the
        // default dates are not set.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalEmployeesProofOfLifeDashboard,
                TimeTrackLogic.fLicence.ModuleProofOfLife)) return;
        loadLanguageResources();

        // Runs only on the first request, not on callbacks or postbacks, so dates the user picked
        // are not overwritten. Since DateTime.Now is used, a load on the 20th at 09:00 gives the
        // 5th at 09:00 to the 5th of the next month at 09:00, a 30-day window.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("DashboardPreferences");
            ASPxDateEditStartDate.Date = DateTime.Now.AddDays(-15);
            ASPxDateEditEndDate.Date = DateTime.Now.AddDays(15);
        }
    }



    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Employees, Resx.Dashboard);
        SetActiveMenuItems("ParentEmployees", "ProofOfLifeDashboard");

        PageHeaderLabel.Text = Resx.Dashboard;
  
        // ToUpper uses the current culture, so the titles are upper-cased by the active language's
        // rules.
        titleProofOfLifeList = Resx.ProofOfLife.ToUpper();
        titleProofOfLifePie = Resx.Suspended_RegularPerPeriod.ToUpper();
        titleProofOfLifeLine = Resx.TotalLifeTestsPerformed.ToUpper();
        titleProofOfLifeBar = Resx.TotalsPerYear.ToUpper();
        textMore = Resx.More;
        textNoData = Resx.NoData;
        textLoading = Resx.Loading;
        textRelease = Resx.ReleaseToRefresh;
        textPull = Resx.PullToRefresh;
        textRefresh = Resx.Updating;
        textNumber = Resx.Number + ": ";
        textName = Resx.Name + ": ";
        textDepartment = Resx.Department + ": ";
        textDateProofOfLife = Resx.DateOfProofOfLife + ": ";
        textDateNextProofOfLife = Resx.DateOfNextLifeTest + ": ";
        textNotes = Resx.Notes + ": ";
        textStatus = Resx.Status + ": ";
        textPendent = Resx.Pending + ": ";
        textSuspended = Resx.Suspended + ": ";
        textSuccess = Resx.Regular + ": ";

        ASPxLabelStartDate.Text = Resx.StartDate + ":";
        ASPxLabelEndDate.Text = Resx.EndDate + ":";
        ASPxLabelFilter.Text = Resx.Filter + ":";
        // Assumes the radio list has at least three items in the order all, suspended, regular;
        // with fewer items this indexing throws.
        ASPxRadioButtonList.Items[0].Text = Resx.All;
        ASPxRadioButtonList.Items[1].Text = Resx.Suspended;
        ASPxRadioButtonList.Items[2].Text = Resx.Regular;
        ASPxButtonConsult.Text = Resx.Consult;
    }

    protected void ASPxDateEditDatedashboard_DateChanged(object sender, EventArgs e)
    {

    }



    protected void ImageButton1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {

    }

    [System.Web.Services.WebMethod]
    public static string DocDownloadClicked(string id)
    {
        // A static page method has no current page, so a new instance is created only to reach the
        // instance method UpdateDocumentoRead.
        var page = new Common_ProofOfLifeDashboard();
        // The update runs only if the row check passes; the id is returned either way, so the
        // caller cannot tell whether anything changed.
        if (Common_DashboardAccess.IsSignedInEmployeesRow("WarningsDocumentsEmployees", "idWarningsDocumentsEmployees", id))
            page.UpdateDocumentoRead(id, 0);
        return id;
    }

    [System.Web.Services.WebMethod]
    public static string DocReadedClicked(string id)
    {
        var page = new Common_ProofOfLifeDashboard();
        if (Common_DashboardAccess.IsSignedInEmployeesRow("WarningsDocumentsEmployees", "idWarningsDocumentsEmployees", id))
            page.UpdateDocumentoRead(id, 1);
        return id;
    }

    public void UpdateDocumentoRead(string id, int type)
    {
        // A null or empty id does nothing, and so does any type other than 0 or 1.
        if (!string.IsNullOrEmpty(id))
        {
            // 0 - é download
            if (type == 0)
            {
                TimeTrackLogic.Logic.DbMethods.UpdateWarningsDocumentsEmployeesDownload(id);
            }
            // 1 - é readed/Apagar
            else
            if (type == 1)
            {
                TimeTrackLogic.Logic.DbMethods.UpdateWarningsDocumentsEmployeesReaded(id);
            }
        }
    }



}
