using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;

/// <summary>
/// The absences of an employee (or of the employees chosen in the tree) from a date, each opening
/// FormNewAbsences: the start page of the absences-read function, the absence e-mails' link
/// (?idEmployee=&amp;date=) and where FormNewAbsences returns after a save or Cancel.
/// </summary>
public partial class WorkFlow_FormConsultAbsences : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalAbsencesRead)) return;
        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("Absences");
            ASPxDateEdit1.Date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                ASPxLabelDep.Visible = false;
                SelectionTree.DdNodes.Visible = false;
                SelectionTree.TreeDeps.Visible = false;
            }

            // Self-service users are kept on their own record; the e-mail's date still applies.
            if (Request.QueryString["idEmployee"] != null && Request.QueryString["date"] != null)
            {
                ASPxDateEdit1.Date = Convert.ToDateTime(Request.QueryString["date"]);
                var employ = TimeTrackLogic.Logic.EmployeeDetails.EmployeeList.FirstOrDefault(x => x.IdEmployees.ToString() == Request.QueryString["idEmployee"]);
                if (!TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool && employ != null)
                    SelectionTree.SetCustomSelection(new List<TreeDto> { new TreeDto { Id = employ.IdEmployees, Name = employ.Name } });
            }

            LoadData();
        }
        else if (dtConsultAbsences != null)
        {
            ASPxGridView1.DataSource = dtConsultAbsences;
            ASPxGridView1.DataBind();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.AbsencesVacations, Resx.Absences);
        SetActiveMenuItems("ParentAbsencesVacations", "Absences");

        ConfigureGridResources(ASPxGridView1);

        PageHeaderLabel.Text = Resx.Absences;
        ASPxLabelDep.Text = Resx.Department + "/" + Resx.Employee + ":";
        ASPxLabel5.Text = Resx.StartDate + ":";
        ASPxButtonConsult.Text = Resx.Consult;
        ASPxButtonNew.Text = Resx.New;
    }

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        if (!TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool && SelectionTree.GetSelectedNodesReport().Count == 0)
        {
            ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
            return;
        }
        LoadData();
    }

    /// <summary>The absences of the chosen employees (the user's own for self-service) that end on or after the date.</summary>
    private void LoadData()
    {
        string idsEmployees = TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool
            ? TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString()
            : string.Join(",", SelectionTree.GetSelectedNodesReport().Select(x => x.IdEmployees));

        dtConsultAbsences = TimeTrackLogic.Logic.DbMethods.GetAllEmployeesAbsences(idsEmployees, ASPxDateEdit1.Date.Date, DateTime.MaxValue.Date, false);
        ASPxGridView1.DataSource = dtConsultAbsences;
        ASPxGridView1.DataBind();
    }

    protected void ASPxButtonNew_Click(object sender, EventArgs e)
    {
        Response.Redirect("FormNewAbsences.aspx");
    }

    protected void ImageButtonEdit_Command(object sender, CommandEventArgs e)
    {
        Response.Redirect("FormNewAbsences.aspx?idAbsence=" + e.CommandArgument);
    }
}
