/*
 * Lists work summaries over a chosen day range for the selected employees, optionally limited to
 * closed days, and marks each grid row with one of two images based on its closed value. Page_Load
 * checks access and sets localized texts. On the first request it audits the view, clears
 * dtSuperior and sets both date pickers to today; on every request it rebinds the grid to
 * dtSuperior. The Consult click audits and calls GetTable, which loads rows through
 * DbMethods.GetWorkResume. ASPxGridView1_HtmlRowCreated then runs for each rendered row.
 */
using System;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Resources.Localization;
using System.Web.UI.WebControls;

public partial class ReportEmployeesDaysClosed : BasePageExtended
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButton2;
    protected ASPxLabel ASPxLabelDepartamento;
    protected SelectionTree SelectionTree;
    protected ASPxLabel ASPxLabelStartDate;
    protected ASPxDateEdit ASPxDateEditStartDate;
    protected ASPxLabel ASPxLabelEndDate;
    protected ASPxDateEdit ASPxDateEditEndDate;
    protected ASPxCheckBox ASPxCheckBoxOnlyDaysClosed;
    protected ASPxGridView ASPxGridView1;
    protected GenericExport btnExport;

    private void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess())
        {
            return;
        }

        //Page Resources
        loadLanguageResources();

        //Page Init
        if (!IsCallback && !IsPostBack)
        {
            string messagePT = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("Subordinate", "PT"));
            string messageEN = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("Subordinate", "EN"));
            string messageFR = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("Subordinate", "FR"));
            string messageES = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("Subordinate", "ES"));
            Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", messagePT, messageEN, messageFR, messageES, EmployeeDetails.User.IdUsers.ToString(), "Portal");

            dtSuperior = null;

            if (EmployeeDetails.Role.OnlyIsDataBool)
            {
                SelectionTree.DdNodes.Visible = false;
                ASPxLabelDepartamento.Visible = false;
            }

            // Both dates default to today, so a first consult covers the current day only.
            ASPxDateEditStartDate.Date = DateTime.Now;
            ASPxDateEditEndDate.Date = DateTime.Now;
        }

        // Rebinds on every request, callbacks included, so the grid always reflects the current
        // dtSuperior.
        ASPxGridView1.KeyFieldName = "number";
        ASPxGridView1.DataSource = dtSuperior;
        ASPxGridView1.DataBind();
    }

    private void loadLanguageResources()
    {
        // The breadcrumb and header join the Days and Validated texts with a space, with the
        // second one lowercased.
        UpdateBreadcrumbText(Resx.Employees, Resx.Days + " " + Resx.Validated.ToLower());
        SetActiveMenuItems("ParentEmployees", "DaysClosed");
        ConfigureGridResources(ASPxGridView1);
        PageHeaderLabel.Text = Resx.Days + " " + Resx.Validated.ToLower();
        ASPxLabelDepartamento.Text = Resx.Employees + ":";
        ASPxButton2.Text = Resx.Consult;
    }

    protected void ASPxCheckBoxFilter_CheckedChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Own-data users query their own quoted id. Otherwise an empty tree selection shows a warning
    /// and returns. An exception is only logged, and dtSuperior keeps whatever it was assigned
    /// before the throw.
    /// </summary>
    public void GetTable()
    {
        dtSuperior = null;
        string ids = "";
        if (EmployeeDetails.Role.OnlyIsDataBool)
        {
            ids = string.Format("'{0}'", EmployeeDetails.Employee.IdEmployees.ToString());
        }
        else
        {
            ids = SelectionTree.GetSelectedIdEmployeesList();
            if (ids == "")
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }
        }


        try
        {
            if (ids != "")
            {
                // The range runs from midnight of the start day to one second before the day after
                // the end day. An end day D therefore becomes D 23:59:59, so the whole day is
                // included. The last argument is the only-closed checkbox; the five false flags
                // are fixed.
                dtSuperior = DbMethods.GetWorkResume(ASPxDateEditStartDate.Date.Date, ASPxDateEditEndDate.Date.Date.AddDays(1).AddSeconds(-1), "", ids, false, false, false, false, false, ASPxCheckBoxOnlyDaysClosed.Checked);
            }

            ASPxGridView1.DataSource = dtSuperior;
            ASPxGridView1.KeyFieldName = "number";
            ASPxGridView1.DataBind();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("", ex);
        }
        // Shows the info alert when nothing was loaded or the query returned no rows.
        if (dtSuperior == null || dtSuperior.Rows.Count == 0)
        {
            ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info", "");
        }
    }

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        string messagePT = string.Format(Shared.Rm_GetString("ConsultaContacts", "PT"), Shared.Rm_GetString("Subordinate", "PT"), SelectionTree.DdNodes.Text);
        string messageEN = string.Format(Shared.Rm_GetString("ConsultaContacts", "EN"), Shared.Rm_GetString("Subordinate", "EN"), SelectionTree.DdNodes.Text);
        string messageFR = string.Format(Shared.Rm_GetString("ConsultaContacts", "FR"), Shared.Rm_GetString("Subordinate", "FR"), SelectionTree.DdNodes.Text);
        string messageES = string.Format(Shared.Rm_GetString("ConsultaContacts", "ES"), Shared.Rm_GetString("Subordinate", "ES"), SelectionTree.DdNodes.Text);
        Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", messagePT, messageEN, messageFR, messageES, EmployeeDetails.User.IdUsers.ToString(), "Portal");

        GetTable();
    }

    /// <summary>
    /// Runs for each rendered row. Non-data rows, and a missing logic or employee context, are
    /// skipped.
    /// </summary>
    protected void ASPxGridView1_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
        try
        {
            if (e.RowType != GridViewRowType.Data || TimeTrackLogic == null ||
            TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null)
            {
                return;
            }

            ASPxGridView grid = sender as ASPxGridView;
            Image imgNotApp = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotApp");
            Image imgApp = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageApp");
            // Both template images start hidden and exactly one is shown: ImageApp when the closed
            // value reads as true, and ImageNotApp otherwise. The value is read through
            // SharedUtils.GetBool with false as its second argument. Any exception is logged and
            // leaves the row as rendered.
            imgNotApp.Visible = false;
            imgApp.Visible = false;
            bool isClosed = SharedUtils.GetBool(grid.GetRowValues(e.VisibleIndex, new string[] { "closed" }), false);
            if (isClosed)
            {
                imgApp.Visible = true;
            }
            else
            {
                imgNotApp.Visible = true;
            }
            
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("", ex);
        }
    }

}
