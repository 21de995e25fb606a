/*
 * Shows a read-only grid of access schedule rows for one of three areas chosen by the option query
 * value: "1" visitors, "2" sport, and anything else, including a missing value, access control.
 * Page_Load checks function access and licence, sets the header, breadcrumb and menu, and on the
 * first request fills the filter radio list and loads the grid. The loaded rows are kept in
 * Session, so postbacks and callbacks rebind from them, and only a filter change reads the
 * database again.
 */
using DevExpress.Data;
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;

public partial class AccessScheduleConsult : BasePageExtended
{
    #region Variables
    private string option;
    #endregion

    #region Properties
    /// <summary>
    /// The cast yields null until the first load stores a list under this key.
    /// </summary>
    public List<AccessScheduleConsultDto> AccessScheduleConsultList
    {
        get { return (List<AccessScheduleConsultDto>)Session["AccessScheduleConsultList"]; }
        set { Session.Add("AccessScheduleConsultList", value); }
    }
    #endregion

    #region Events
    private void Page_Load(object sender, EventArgs e)
    {
        option = Request.QueryString["option"] != null ? Request.QueryString["option"] : "0";
        Guid idFunctionPortal = option == "1" ? Oids.idFunctionsPortalAccessVisitorsSchedules : option == "2" ? Oids.idFunctionsPortalAccessSportShowSchedules : Oids.idFunctionsPortalAccessAccessControlSchedules;
        // Option "1" requires the visitors licence module and "2" the sport module, and a null
        // licence counts as unlicensed. When access is refused, the method returns before anything
        // is bound.
        if (!ValidateUserAccess(idFunctionPortal, option == "1" ? TimeTrackLogic?.fLicence?.ModuleVisitors ?? false : option == "2" ? TimeTrackLogic?.fLicence?.ModuleSport ?? false : true)) return;
        loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("Schedules");
            LoadInitialData();
            RefreshGridView();
        }
        else
        {
            BindGridView();
        }
    }
    /// <summary>
    /// Carrega os recursos de idioma para a página.
    /// </summary>
    private void loadLanguageResources()
    {
        PageHeaderLabel.Text = Resx.Schedules;

        if (option == "1")
        {
            UpdateBreadcrumbText(Resx.Visitors, PageHeaderLabel.Text);
            SetActiveMenuItems(parentMenu: "ParentVisitors", childMenu: "VisitorsAccessScheduleConsult");
        }
        else if (option == "2")
        {
            UpdateBreadcrumbText(Resx.Sport, PageHeaderLabel.Text);
            SetActiveMenuItems(parentMenu: "ParentSport", childMenu: "SportAccessScheduleConsult");
        }
        else
        {
            UpdateBreadcrumbText(Resx.AccessManagement, PageHeaderLabel.Text);
            SetActiveMenuItems(parentMenu: "ParentAccessControl", childMenu: "AccessScheduleConsult");
        }

        ConfigureGridResources(ASPxGridView1);
    }
    #endregion

    #region Methods
    /// <summary>
    /// Load initial data based on the option (visitors or sport)
    /// </summary>
    private void LoadInitialData()
    {
        // For visitors and sport, the radio items carry values 2 and 3 and the first is selected,
        // so RefreshGridView finds a selection on first load.
        if (option == "1" || option == "2")
        {
            ASPxRadioButtonList.Items.Clear();
            ASPxRadioButtonList.Items.Add(option == "1" ? "Horários dos visitantes" : "Horários dos clientes", 2);
            ASPxRadioButtonList.Items.Add(option == "1" ? "Visitantes sem horário" : "Clientes sem horário", 3);
            ASPxRadioButtonList.SelectedIndex = 0;
        }
    }
    /// <summary>
    /// Bind the grid view
    /// </summary>
    private void BindGridView()
    {
        ASPxGridView1.DataSource = AccessScheduleConsultList;
        ASPxGridView1.DataBind();
    }
    /// <summary>
    /// Refresh the grid view
    /// </summary>
    private void RefreshGridView()
    {
        // Example: option "1" with the first item selected passes 2, and the second item passes 3.
        // The result replaces the Session list before binding.
        AccessScheduleConsultList = TimeTrackLogic.Logic.Database.GetAccessScheduleConsultListDto(SharedUtils.GetInt(ASPxRadioButtonList.SelectedItem.Value, default));
        BindGridView();
    }
    #endregion

    #region Eventos



    /// <summary>
    /// Page_Load has already rebound the old list by the time this runs, so the grid is reloaded
    /// here.
    /// </summary>
    protected void ASPxRadioButtonList_SelectedIndexChanged(object sender, EventArgs e)
    {
        RefreshGridView();
    }
    #endregion
}
