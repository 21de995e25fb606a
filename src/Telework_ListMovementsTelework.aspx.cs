/*
 * Lists telework movements for a chosen set of employees within a start and end date. Users whose
 * role only covers their own data see their own movements without the department tree. The first
 * load prepares the controls and refreshes at once when a department filter or own-data role is
 * already set. Later requests rebind the table from the last query. The query button records an
 * audit entry before refreshing, and the edit command opens the pictures page for one movement.
 */
using DevExpress.Web;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class Telework_ListMovementsTelework : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonConsult;
    protected ASPxLabel ASPxLabelDep;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabel3;
    protected ASPxDateEdit ASPxDateEdit1;
    protected ASPxLabel ASPxLabel2;
    protected ASPxDateEdit ASPxDateEdit2;
    protected ASPxGridView gridList;

    /// <summary>
    /// Caption for the movements column, read by the markup and replaced with the localized text on
    /// each request.
    /// </summary>
    protected string textMoviments = "Movimentos";

    protected void Page_Load(object sender, EventArgs e)
    {

        bool? teleworkValidation = TimeTrackLogic?.fLicence?.ModuleTelework;
        if (!ValidateUserAccess(null, teleworkValidation))
        {
            return;
        }

        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("Telework");
            LoadInitialData();
            // An own-data user needs no selection, and a saved department filter already gives
            // one, so only in these cases is the list loaded on the first visit.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool || idDepartmentFilterSelected != null)
            {
                RefreshData();
            }
        }
        else
        {
            // Postbacks and callbacks reuse the table from the last query instead of querying
            // again.
            gridList.DataSource = dtTeleworkMovements;
            gridList.DataBind();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Telework, Resx.Telework);
        SetActiveMenuItems("ParentTelework", "Telework");

        ConfigureGridResources(gridList, null, null, null, null);

        PageHeaderLabel.Text = Resx.Telework;
        ASPxButtonConsult.Text = Resx.Consult;
        ASPxLabel3.Text = Resx.StartDate + ":";
        ASPxLabelDep.Text = Resx.Department + ":";
        ASPxLabel2.Text = Resx.EndDate + ":";
        textMoviments = Resx.Movements;
    }

    private void LoadInitialData()
    {
        // Own-data users cannot pick departments, so the tree, its label and its drop-down are all
        // hidden.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;

            ASPxLabelDep.Visible = false;
            SelectionTree.DdNodes.Visible = false;
        }

        // The end of the range is the end date plus one day minus one second, so the whole last
        // day is included. For example, an end date at 00:00 becomes 23:59:59 of that same day.
        dtTeleworkMovements = TimeTrackLogic.Logic.DbMethods.GetTeleworkPictures(
            string.Format("'{0}'", "2f890c23-f934-4b95-ad6d-8a7cbda52b22"),
            ASPxDateEdit1.Date.Date,
            ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));

        gridList.DataSource = dtTeleworkMovements;
        gridList.DataBind();
        // The date pickers are set from the saved filters after the first bind; RefreshData saves
        // them back before each query.
        ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
        ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
    }

    /// <summary>
    /// Adds under pNode every department whose idFather matches dr's idDepartment, then recurses
    /// into each child, so the whole subtree below dr is built depth-first. When a node matches the
    /// saved department filter, its name becomes the drop-down text.
    /// </summary>
    public void PopulateTree(DataRow dr, TreeViewNode pNode, DataTable loggedEmployeeDepartments)
    {
        // Busca os departamentos que têem como father o departamento passado no parâmtro
        DataRow[] drItemList = loggedEmployeeDepartments.Select("idFather = '" + dr["idDepartment"].ToString() + "'");
        foreach (DataRow drItem in drItemList)
        {
            TreeViewNode newNode = new TreeViewNode(drItem["name"].ToString())
            {
                Name = drItem["idDepartment"].ToString()
            };

            if (idDepartmentFilterSelected != null)
            {
                if (newNode.Name == idDepartmentFilterSelected)
                {
                    SelectionTree.DdNodes.Text = drItem["name"].ToString();
                }
            }

            // Adiciona o nó à árvore de departamento
            pNode.Nodes.Add(newNode);
            // Chama recursivamente os departamentos filhos para povoar a arvore com os seus departamentos respectivos
            PopulateTree(drItem, newNode, loggedEmployeeDepartments);
        }
    }

    protected void ButtonRefreshData_Click(object sender, EventArgs e)
    {
        // Builds the audit text in Portuguese, English, French and Spanish from the same resource
        // format, filled with the telework label and the department shown in the drop-down.
        string sql0 = string.Format(Shared.Rm_GetString("ConsultContacts", "PT"), Shared.Rm_GetString("Telework", "PT"), SelectionTree.DdNodes.Text);
        string sql1 = string.Format(Shared.Rm_GetString("ConsultContacts", "EN"), Shared.Rm_GetString("Telework", "EN"), SelectionTree.DdNodes.Text);
        string sql2 = string.Format(Shared.Rm_GetString("ConsultContacts", "FR"), Shared.Rm_GetString("Telework", "FR"), SelectionTree.DdNodes.Text);
        string sql3 = string.Format(Shared.Rm_GetString("ConsultContacts", "ES"), Shared.Rm_GetString("Telework", "ES"), SelectionTree.DdNodes.Text);

        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", sql0, sql1, sql2, sql3, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
        RefreshData();
    }

    private void RefreshData()
    {
        try
        {
            // A start date later than the end date stops with an error before anything is saved or
            // queried.
            if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }

            string idEmployess = "";
            // Own-data users are limited to their own quoted employee id; everyone else uses the
            // ids chosen in the selection tree.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                idEmployess = string.Format("'{0}'", TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
            }
            else
            {
                idEmployess = SelectionTree.GetSelectedIdEmployeesList();
            }

            // An empty selection stops here, so the query never runs without employees.
            if (idEmployess == "")
            {
                ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error");
                return;
            }

            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
            // The range is saved to the employee details first, then the movements are queried up
            // to the last second of the end day.
            dtTeleworkMovements = TimeTrackLogic.Logic.DbMethods.GetMovimentsTeleworkIdEmployees(idEmployess, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));

            if (dtTeleworkMovements == null || dtTeleworkMovements.Rows.Count == 0)
            {
                ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info");
            }

            gridList.DataSource = dtTeleworkMovements;
            gridList.DataBind();
        }
        catch (Exception exc)
        {
            Log.Error("", exc);
        }
    }

    protected void ImageButtonEdit_Command(object sender, CommandEventArgs e)
    {
        // The redirect carries no query string, so the clicked movement's id is passed only
        // through idMovementTelework.
        idMovementTelework = e.CommandArgument.ToString();
        Response.Redirect("~/Telework/ListPicturesTelework.aspx");
    }
}
