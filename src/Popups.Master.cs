/*
 * Master page for popups that shows or hides the brand literals according to the TimeTrack object
 * stored in session. On the first load, it also fills the confirmation-dialog literals with
 * localized texts.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public class Popups : System.Web.UI.MasterPage
{
    protected SeoMeta SeoMeta;
    protected Literal LiteralBrandAccess;
    protected Literal LiteralBrandNexus;
    protected Literal litApproveQuestion;
    protected Literal litDeleteQuestion;
    protected Literal litRefuseQuestion;
    protected Literal litYes;
    protected Literal litNo;
    protected Literal litConfirm;
    protected Literal litCancel;
    protected ContentPlaceHolder HeadContent;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected ScriptManager ScriptManager1;
    protected ContentPlaceHolder MainContent;

    /// <summary>
    /// Each access reads Resx again, so the texts follow the current request's culture.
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
        // Without the session object, the brand literals keep their markup visibility and no texts
        // are set.
        if (Session["timeTrackLogic"] == null) return;

        try
        {
            var logic = (TimeLogic.TimeTrack)Session["timeTrackLogic"];
            LiteralBrandAccess.Visible = logic.AccessBrand;
            LiteralBrandNexus.Visible = logic.NexusBrand;
            // Brand visibility is applied on every request, before these checks. The texts are set
            // only when employee details, header name and footer are all present.
            if (logic?.Logic?.EmployeeDetails == null ||
                logic.Logic.EmployeeDetails.HeaderName == null ||
                logic.FooterApplication == null) return;

            // Texts are set on the first request only; on postbacks the literals keep them through
            // view state.
            if (!IsPostBack)
            {
                InitializePage();
            }
        }
        catch (Exception ex)
        {
            // A session value of another type throws on the cast, is logged here, and the page
            // still renders.
            Log.Error("Erro ao carregar a MasterPage", ex);
        }
    }

    private void InitializePage()
    {
        litApproveQuestion.Text = ApproveQuestion;
        litDeleteQuestion.Text = DeleteQuestion;
        litRefuseQuestion.Text = RefuseQuestion;
        litYes.Text = Yes;
        litNo.Text = No;
        litConfirm.Text = Confirm;
        litCancel.Text = Cancel;
    }
}
