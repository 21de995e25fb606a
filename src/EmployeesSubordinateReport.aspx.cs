/*
 * Shows the subordinates of the chosen employees in a grid. Page_Load checks access and, on the
 * first request, writes a view audit and resets dtSuperior. It also hides the employee selector
 * when the role is limited to the user's own data. On every request it binds the grid to
 * dtSuperior. The consult button writes an audit entry and calls GetTable, which limits the query
 * either to the current employee or to the tree selection, then binds the result. An info box
 * appears when no rows come back.
 */
using System;
using DevExpress.Web;
using time.track.logic;
using time.track.utils;
using time.track.logic.Resources.Localization;

public partial class ReportEmployeesSubordinate : BasePageExtended
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButton2;
    protected ASPxLabel ASPxLabelDepartamento;
    protected SelectionTree SelectionTree;
    protected ASPxGridView ASPxGridView1;
    protected GenericExport btnExport;

    private void Page_Load(object sender, EventArgs e)
    {
        //page load
        if (!ValidateUserAccess())
            return;
        loadLanguageResources();

        //on first load
        if (!IsCallback && !IsPostBack)
        {
            //add vieww audit
            var portugues = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), time.track.logic.Shared.Rm_GetString("Subordinate", "PT"));
            var english = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), time.track.logic.Shared.Rm_GetString("Subordinate", "EN"));
            var french = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), time.track.logic.Shared.Rm_GetString("Subordinate", "FR"));
            var spanish = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), time.track.logic.Shared.Rm_GetString("Subordinate", "ES"));
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", portugues, english, french, spanish, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            // Starting from null makes the first render show an empty grid until a consult runs.
            dtSuperior = null;

            //check if only report for owner
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                //department list filter
                SelectionTree.DdNodes.Visible = false;
                ASPxLabelDepartamento.Visible = false;
            }
        }

        //Grid Config
        ASPxGridView1.KeyFieldName = "number";
        ASPxGridView1.DataSource = dtSuperior;
        ASPxGridView1.DataBind();
    }

    private void loadLanguageResources()
    {
        //menu label
        UpdateBreadcrumbText(Resx.Employees, Resx.Subordinate);

        //sidebar menus
        SetActiveMenuItems("ParentEmployees", "Subordinate"); //['Parent_Menu','Child_Menu']

        //Translate Grid columns
        ConfigureGridResources(ASPxGridView1);

        //Page Header
        PageHeaderLabel.Text = Resx.Subordinate;

        ASPxLabelDepartamento.Text = Resx.Employees + ":";
        ASPxButton2.Text = Resx.Consult;
    }

    protected void ASPxCheckBoxFilter_CheckedChanged(object sender, EventArgs e)
    {
    }

    public void GetTable()
    {
        // Resetting first means that a failed query leaves dtSuperior null, which triggers the
        // info alert further down.
        dtSuperior = null;

        string filtro = "";
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            //add curret user
            filtro = string.Format("'{0}'", TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
        }
        else
        {
            // An empty string means no employee is selected in the tree.
            filtro = SelectionTree.GetSelectedIdEmployeesList();
            if (filtro == "")
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }
        }

        try
        {
            if (filtro != "")
            {
                dtSuperior = TimeTrackLogic.Logic.DbMethods.GetAllEmployeeSubordinate(filtro);
            }

            ASPxGridView1.DataSource = dtSuperior;
            ASPxGridView1.KeyFieldName = "number";
            ASPxGridView1.DataBind();
        }
        catch (Exception ex)
        {
            // After an exception is logged, dtSuperior is still null, so the user sees the no-data
            // alert below instead of an error.
            time.track.utils.Shared.Log.Error("", ex);
        }

        // The alert covers both a null result and an empty table.
        if (dtSuperior == null || dtSuperior.Rows.Count == 0)
        {
            ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info", "");
        }
    }

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        // The audit text records the tree's current text in each of the four languages before the
        // query runs.
        var portugues = string.Format(time.track.logic.Shared.Rm_GetString("ConsultaContacts", "PT"), time.track.logic.Shared.Rm_GetString("Subordinate", "PT"), SelectionTree.DdNodes.Text);
        var english = string.Format(time.track.logic.Shared.Rm_GetString("ConsultaContacts", "EN"), time.track.logic.Shared.Rm_GetString("Subordinate", "EN"), SelectionTree.DdNodes.Text);
        var french = string.Format(time.track.logic.Shared.Rm_GetString("ConsultaContacts", "FR"), time.track.logic.Shared.Rm_GetString("Subordinate", "FR"), SelectionTree.DdNodes.Text);
        var spanish = string.Format(time.track.logic.Shared.Rm_GetString("ConsultaContacts", "ES"), time.track.logic.Shared.Rm_GetString("Subordinate", "ES"), SelectionTree.DdNodes.Text);
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", portugues, english, french, spanish, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

        GetTable();
    }
}
