/*
 * Lets a user pick employees in a selection tree and a year, lists their older vacation records
 * awaiting approval in a grid, and approves them one row at a time or in bulk. The merged result
 * lives in session state. Page_Load rebinds the grid from it on every request, and the approve
 * handlers look rows up in it before writing. GetTable rebuilds that table by querying each
 * selected employee and merging the rows, and consults and approvals call it afterwards to refresh
 * the grid. The same role rule is applied when each row's button is rendered and again on the
 * server before an approval is written.
 */
using DevExpress.Web;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;

public partial class ApproveOlderVacations : BasePageExtended
{
    /// <summary>
    /// Kept in Session so the merged rows survive postbacks and callbacks; it stays null until a
    /// consult first returns rows for some employee.
    /// </summary>
    public DataTable dtOlderVacations { get { return (DataTable)Session["dtOlderVacations"]; } set { Session.Add("dtOlderVacations", value); } }

    public string delete;
    public string yes;
    public string no;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Returns before any setup or binding when access is not granted.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalApproveOlderVacations))
            return;

        // Load the resources
        loadLanguageResources();

        // The audit entry and year list are only set up on the first plain request, so callbacks
        // and postbacks keep the user's chosen year.
        if (!IsCallback && !IsPostBack)
        {
            //auditoria
            string resPT = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), time.track.logic.Shared.Rm_GetString("ApproveVacation", "PT"));
            string resEN = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), time.track.logic.Shared.Rm_GetString("ApproveVacation", "EN"));
            string resFR = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), time.track.logic.Shared.Rm_GetString("ApproveVacation", "FR"));
            string resES = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), time.track.logic.Shared.Rm_GetString("ApproveVacation", "ES"));

            Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", resPT, resEN, resFR, resES, EmployeeDetails.User.IdUsers.ToString(), "Portal");

            ASPxComboBoxYear.Items.Clear();

            ASPxComboBoxYear.Items.AddRange(Parameters.Years);

            // Selects by position, so the default year is whatever sits eleventh in
            // Parameters.Years.
            ASPxComboBoxYear.SelectedIndex = 10;
        }

        // Rebinding from the session table on every request keeps the grid populated for its own
        // callbacks without querying the database again.
        ASPxGridView1.KeyFieldName = "idVacationsResume";

        ASPxGridView1.DataSource = dtOlderVacations;
        ASPxGridView1.DataBind();
    }
    
    private void loadLanguageResources()
    {
        // Update Bread Crumb text

        UpdateBreadcrumbText(Resx.AbsencesVacations, Resx.ApproveOlderVacations);

        // Set the Active MenuItems
        SetActiveMenuItems("ParentAbsencesVacations", "ApproveOlderVacations");

        // Configure the Grid Resources
        ConfigureGridResources(ASPxGridView1);

        // Update Labels
        PageHeaderLabel.Text = Resx.ApproveOlderVacations;
        ASPxLabelDepartamento.Text = Resx.Employees+':';
        ASPxButton2.Text = Resx.Consult;
        ASPxButtonApproveSelected.Text = Resx.ApproveSelected;
        // These texts are refilled on each load because the fields are not persisted between
        // requests.
        questionApprove = Resx.WantApproveSelectedRecords;
        questionDelete = Resx.WantDeleteSelectedRecords;
        delete = Resx.DeleteQuestion;
        yes = Resx.Confirm;
        no = Resx.Cancel;
        ASPxLabelYear.Text = Resx.Year+':';

    }

    #region Metodos Aprovar

    private DataTable GetTable()
    {
        // Clears the rows but keeps the same table instance, so its columns remain for ImportRow
        // below and the session still holds that object.
        dtOlderVacations?.Rows.Clear();        

        try
        {
            if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                return dtOlderVacations;
            }

            // Rows accumulate across employees: if three are selected and return 2, 0 and 3 rows,
            // the session table ends with 5 rows, and the empty result adds nothing.
            foreach (EmployeeReportDto emp in SelectionTree.GetSelectedNodesReport())
            {
                var table = GetEmployeeOlderVacationsToApprove(emp.IdEmployees.ToString());

                if (table != null && table.Rows.Count > 0)
                {
                    if (dtOlderVacations == null)
                    {
                        // When no table exists yet, the first non-empty employee result becomes
                        // the session table itself; later results are copied in row by row, which
                        // relies on them sharing its columns.
                        dtOlderVacations = table;
                    }
                    else
                    {
                        foreach (DataRow row in table.Rows)
                            dtOlderVacations.ImportRow(row);
                    }
                }
            }

            ASPxGridView1.DataSource = dtOlderVacations;
            ASPxGridView1.KeyFieldName = "idVacationsResume";
            ASPxGridView1.DataBind();

            if (dtOlderVacations == null || dtOlderVacations.Rows.Count == 0)
                ShowAlertBox(Resx.NoDataForEmployeesSelected, "Info");

        }
        catch (Exception ex)
        {
            // On failure the error is only logged, and the partly filled table is still returned.
            time.track.utils.Shared.Log.Error("GetTable erro:" + ex);
        }

        return dtOlderVacations;
    }

    private DataTable GetEmployeeOlderVacationsToApprove(string idEmployee)
    {
        // The year comes from the combo item's value converted to int; with no item selected this
        // throws, and GetTable's catch logs it.
        return DbMethods.GetOlderVacationsToApprove(idEmployee, Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Value));
    }

    #endregion Metodos Aprovar

    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {
        // The button is looked up before the row-type check, and for non-data rows the result is
        // not used.
        var but = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, (GridViewDataColumn)ASPxGridView1.Columns["alterarEstado"], "ButtonAprovar");

        if (e.RowType != GridViewRowType.Data
            || TimeTrackLogic == null
            || TimeTrackLogic.Logic == null
            || TimeTrackLogic.Logic.EmployeeDetails == null)
            return;

        if (but == null) 
            return;

        // A false return from confirm cancels the click, so the postback only happens after the
        // user accepts.
        but.Attributes.Add("onclick", "return confirm('" + Resx.YouWillApproveTheRequestForVacationIntendsToContinue + "');");

        var id_Employee = e.GetValue("idEmployee").ToString();

        // Data-only roles never see the button; other users without automatic approval lose it
        // only on rows for their own employee id.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            but.Visible = false;
            return;
        }
        
        if (!TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval)
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() == id_Employee)
                but.Visible = false;
        }
    }

    protected void ASPxComboBox1_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    protected void ASPxComboBoxYear_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    protected void ASPxComboBoxMonth_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    protected void ASPxComboBoxEmployee_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    protected void ImageButtonDelete_Click(object sender, ImageClickEventArgs e)
    {
    }

    protected void ImageButtonEdit_Click(object sender, ImageClickEventArgs e)
    {
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
    }

    protected void ButtonAprovar_Command(object sender, CommandEventArgs e)
    {
        try
        {
            try
            {
                // CommandArgument carries four semicolon-separated values: the vacation-resume id,
                // a name, the employee text used in the audit, and the year, which must parse as
                // an int. Fewer parts or a non-numeric year throw here and are logged below.
                string[] par = e.CommandArgument.ToString().Split(';');

                var idVacationsResume = par[0];
                var name_Employee = par[1];
                var emp = par[2];
                var year_old = Convert.ToInt32(par[3]);

                var details = TimeTrackLogic.Logic.EmployeeDetails;
                // Single quotes are doubled so the id is a valid literal in the DataTable.Select
                // filter. The row must exist in the session table, which ties approval to what the
                // last consult listed.
                var getRow = dtOlderVacations?.Select("idVacationsResume = '" + idVacationsResume.Replace("'", "''") + "'");

                // Repeats the rendering rule on the server. For example, a user without
                // AutomaticApproval whose employee id equals the row's idEmployee gets false, and
                // nothing is audited or written.
                bool canApprove = getRow != null
                    && getRow.Length > 0
                    && !details.Role.OnlyIsDataBool
                    && (details.User.AutomaticApproval
                        || details.Employee.IdEmployees.ToString() != getRow[0]["idEmployee"].ToString());

                if (canApprove)
                {
                    string resPT = String.Format("Aprovadas férias anteriores para o funcionário {0}, ano {1}", emp, year_old);
                    string resEN = String.Format("Aprovadas férias anteriores para o funcionário {0}, ano {1}", emp, year_old);
                    string resFR = String.Format("Aprovadas férias anteriores para o funcionário {0}, ano {1}", emp, year_old);
                    string resES = String.Format("Aprovadas férias anteriores para o funcionário {0}, ano {1}", emp, year_old);

                    Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", resPT, resEN, resFR, resES, EmployeeDetails.User.IdUsers.ToString(), "Portal");

                    DbMethods.UpdateVacationsResumeOlderApproved(idVacationsResume, true);
                }

            }
            catch (Exception ex)
            {
                // Caught here so the grid is still reloaded below even if parsing or the update
                // fails.
                time.track.utils.Shared.Log.Error("", ex);
            }

            // Requeries the selected employees so the grid reflects the update.
            GetTable();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error aprove absence", ex);
        }
    }

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        // Records the consult in the audit with the tree's displayed text and the chosen year, in
        // each of the four languages, before loading.
        string resPT = String.Format(time.track.logic.Shared.Rm_GetString("ConsultVacationsApprove", "PT"), time.track.logic.Shared.Rm_GetString("ApproveVacation", "PT"),
this.SelectionTree.DdNodes.Text, ASPxComboBoxYear.SelectedItem.Text);
        string resEN = String.Format(time.track.logic.Shared.Rm_GetString("ConsultVacationsApprove", "EN"), time.track.logic.Shared.Rm_GetString("ApproveVacation", "EN"),
this.SelectionTree.DdNodes.Text, ASPxComboBoxYear.SelectedItem.Text);
        string resFR = String.Format(time.track.logic.Shared.Rm_GetString("ConsultVacationsApprove", "FR"), time.track.logic.Shared.Rm_GetString("ApproveVacation", "FR"),
this.SelectionTree.DdNodes.Text, ASPxComboBoxYear.SelectedItem.Text);
        string resES = String.Format(time.track.logic.Shared.Rm_GetString("ConsultVacationsApprove", "ES"), time.track.logic.Shared.Rm_GetString("ApproveVacation", "ES"),
this.SelectionTree.DdNodes.Text, ASPxComboBoxYear.SelectedItem.Text);

        Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", resPT, resEN, resFR, resES, EmployeeDetails.User.IdUsers.ToString(), "Portal");

        GetTable();
    }

    protected void ASPxButtonApproveSelected_Click(object sender, EventArgs e)
    {
        try
        {
            // Returns the key values of the rows selected in the grid, one per selected row.
            var getIds = ASPxGridView1.GetSelectedFieldValues("idVacationsResume");

            if (getIds.Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                return;
            }

            foreach (var item in getIds)
            {
                // Selected ids with no matching row in the session table are skipped.
                var getRow = dtOlderVacations.Select("idVacationsResume = '" + item.ToString() + "'");
                if (getRow.Length > 0)
                {
                    var idVacResume = item.ToString();
                    var id_Employee = getRow[0]["idEmployee"].ToString();

                    // Data-only roles never approve, matching the single-row path.
                    if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                        continue;

                    // Same own-row rule as rendering: without automatic approval, the user's own
                    // records are skipped without notice.
                    if (!TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval)
                    {
                        if (TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() == id_Employee)
                            continue;
                    }

                    TimeTrackLogic.Logic.DbMethods.UpdateVacationsResumeOlderApproved(idVacResume, true);
                }
            }

            ShowAlertBox(Resx.SuccessfullyApproved, "Success");
            GetTable();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("", ex);
        }
    }
    /// <summary>
    /// Confirmation texts, filled by loadLanguageResources on each load.
    /// </summary>
    protected string questionApprove = "";
    protected string questionDelete = "";
}
