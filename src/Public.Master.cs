/*
 * Master page that shows or hides brand literals according to the TimeTrack object stored in
 * session. It follows the popups master but has no dialog literals, so its first-load
 * initialization does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public class Public : System.Web.UI.MasterPage
{
    protected SeoMeta SeoMeta;
    protected Literal LiteralBrandAccess;
    protected Literal LiteralBrandNexus;
    protected ContentPlaceHolder HeadContent;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected ScriptManager ScriptManager1;
    protected ContentPlaceHolder MainContent;

    /// <summary>
    /// Localized texts read from Resx on each access; this class assigns them to no control.
    /// </summary>
    public string ApproveQuestion => Resx.WantApproveSelectedRecords;
    public string DeleteQuestion => Resx.WantDeleteSelectedRecords;
    public string RefuseQuestion => Resx.YouWillFailTheRequestForMissingIntendsToContinue;
    public string Yes => Resx.Yes;
    public string No => Resx.No;
    public string Confirm => Resx.Confirm;
    public string Cancel => Resx.Cancel;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["timeTrackLogic"] == null) return;

        try
        {
            var logic = (TimeLogic.TimeTrack)Session["timeTrackLogic"];
            LiteralBrandAccess.Visible = logic.AccessBrand;
            LiteralBrandNexus.Visible = logic.NexusBrand;
            // Brand flags are applied before these checks, so they take effect even when employee
            // details or footer are missing.
            if (logic?.Logic?.EmployeeDetails == null ||
                logic.Logic.EmployeeDetails.HeaderName == null ||
                logic.FooterApplication == null) return;

            if (!IsPostBack)
            {
                InitializePage();
            }
        }
        catch (Exception ex)
        {
            // Errors, including a session value of another type, are logged and rendering
            // continues.
            Log.Error("Erro ao carregar a MasterPage", ex);
        }
    }

    private void InitializePage()
    {
    }
}
