/*
 * Reports whether employees downloaded and read chosen warnings within a date range. On first load
 * InitData restores the saved date filters, binds an empty grid and fills the warnings list inside
 * the dropdown; later postbacks and callbacks rebind the grid from dtWarningsDocumentsEmployees.
 * ButtonGenerateReport_Click builds a query from the selected warnings, the employee tree
 * selection and the dates. It saves the dates back to the employee's filters and stores the result
 * in that same table. HtmlRowPrepared then shows one icon from each pair per row, based on the
 * download and readed columns.
 */
using DevExpress.Data;
using DevExpress.Web;
using System;
using System.Data;
using System.Diagnostics;
using System.Web.UI.WebControls;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class ReportWarningsDocumentsEmployees : BasePageExtended
{
    #region Events
    private void Page_Load(object sender, EventArgs e)
    {
        // Stops all setup when access is denied.
        if (!ValidateUserAccess()) { return; }
        loadLanguageResources();

        if (!(IsCallback || IsPostBack))
        {
            AddViewPageAudit("HoursOfEmployeesBySectors");
            InitData();
        }

        // Every postback or callback rebinds from the stored table, so the last generated report
        // survives round trips.
        if (IsCallback || IsPostBack)
        {
            ASPxGridView1.DataSource = dtWarningsDocumentsEmployees;
            ASPxGridView1.DataBind();
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Carrega Resources consoante a linguagem selecionada pelo utilizador
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Messages, "Confirmação de leitura de avisos");
        SetActiveMenuItems("ParentMessages", "ReportWarningsDocumentsEmployees");

        PageHeaderLabel.Text = "Confirmação de leitura de avisos";
        ASPxLabelDep.Text = Resx.Warning + ":";
        ASPxButtonReport.Text = Resx.Consult;
    }
    /// <summary>
    /// Preenche as datas dos filtros e a lista de avisos
    /// </summary>
    private void InitData()
    {
        // Users with OnlyIsDataBool get the department tree, its node dropdown and its label
        // hidden, and the tree disabled.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }

        // Restaurar datas filtros
        ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
        ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

        // An empty table is bound first, so the grid shows no rows until a report is requested.
        dtWarningsDocumentsEmployees = new DataTable();

        ASPxGridView1.DataSource = dtWarningsDocumentsEmployees;
        ASPxGridView1.DataBind();

        //Dropdown avisos
        ASPxListBox listWarnings = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        // The list box lives inside the dropdown and is found by the ID "listBox"; the same
        // warning visibility rule as the edit list applies.
        if (TimeTrackLogic.Logic.Parameters.ParametersDto.OnlyAppearWarningsCreatedAndSentToEmployee && !TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin)
        {
            dtWarnings = TimeTrackLogic.Logic.DbMethods.GetWarningsByEmployee(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
        }
        else
        {
            dtWarnings = TimeTrackLogic.Logic.DbMethods.GetAllWarnings(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
        }
        // Cleared before binding, with the warning id as each item's value and the title as its
        // text.
        listWarnings.Items.Clear();
        listWarnings.DataSource = dtWarnings;
        listWarnings.ValueField = "idWarnings";
        listWarnings.TextField = "title";
        listWarnings.DataBind();
    }
    #endregion

    #region Callbacks

    protected void ButtonGenerateReport_Click(object sender, EventArgs e)
    {
        try
        {
            string idWarnings = "";

            ASPxListBox listBoxWarnings = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
            // At least one warning must be chosen; the dates are not saved if none is.
            if (listBoxWarnings.SelectedItems.Count == 0)
            {
                ShowAlertBox("Escolha um aviso!", "Warning");
                return;
            }

            // Guardar datas filtros
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            foreach (DevExpress.Web.ListEditItem item in listBoxWarnings.SelectedItems)
            {
                // Each id has its single quotes doubled, is wrapped in quotes and joined by a
                // comma and a space; ids 5 and 7 give '5', '7'.
                string value = item.Value.ToString().Replace("'", "''");
                idWarnings += (idWarnings == "") ? String.Format("'{0}'", value) : String.Format(", '{0}'", value);
            }

            string employeeList = SelectionTree.GetSelectedIdEmployeesList();

            // Filtrar pelas datas escolhidas nos Dropdown Calendars
            dtWarningsDocumentsEmployees = TimeTrackLogic.Logic.DbMethods.GetWarningsDocumentsEmployeesByWarnings(idWarnings, employeeList, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));

            // The query above spans from midnight of the start day to the last second of the end
            // day (next midnight minus one second), so both chosen days are included.
            ASPxGridView1.DataSource = dtWarningsDocumentsEmployees;
            ASPxGridView1.DataBind();
        }
        catch (Exception ee)
        {
            // Any failure is logged and the grid keeps its previous data.
            Log.Error("", ee);
        }
    }

    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {
        try
        {
            // Header, footer and other non-data rows are left untouched.
            if (e.RowType != GridViewRowType.Data) return;
            if (TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null) return;

            ASPxGridView grid = sender as ASPxGridView;
            // Template images are looked up by ID in the row's cells; a null column searches the
            // whole row.
            Image ImageHasDownload = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageHasDownload");
            Image ImageNotHasDownload = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotHasDownload");
            Image ImageHasReaded = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageHasReaded");
            Image ImageNotHasReaded = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotHasReaded");

            // All four images are hidden first, so exactly one of each pair ends up visible.
            ImageHasDownload.Visible = false;
            ImageNotHasDownload.Visible = false;
            ImageHasReaded.Visible = false;
            ImageNotHasReaded.Visible = false;


            // The download value picks which of the two download icons is shown.
            if (SharedUtils.GetBool(grid.GetRowValues(e.VisibleIndex, "download")))
            {
                ImageHasDownload.Visible = true;                
            }
            else
            {
                ImageNotHasDownload.Visible = true;
            }


            // The readed value picks the read icon the same way.
            if (SharedUtils.GetBool(grid.GetRowValues(e.VisibleIndex, "readed")))
            {
                ImageHasReaded.Visible = true;
            }
            else
            {
                ImageNotHasReaded.Visible = true;
            }

        }
        catch (Exception Ex)
        {
            // Errors, such as a template image that is not found, are logged at debug level and
            // the row renders without the remaining changes.
            Log.Debug("error in ASPxGridView1_HtmlRowCreated:  " + Ex.Message, Ex);
        }
    }
    #endregion





}
