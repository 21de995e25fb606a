/*
 * Lets a user pick a date range, a set of employees and a movement type, gathers late arrivals,
 * overtime and absences for each employee, and exports the result as a timestamped text file. The
 * consult button checks the range, saves it as the user's filter, rebuilds the session table by
 * merging each employee's rows, and binds the grid. Because the table lives in session, postbacks
 * and callbacks rebind it, and the create button writes that same table to a file without querying
 * again.
 */
using System;
using System.Data;
using System.IO;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track_portal.ImportExport
{
    public partial class PowerGest : BasePageExtended
    {
        /// <summary>
        /// Session-backed, so the merged rows outlive the request that built them and are available
        /// to later postbacks and to file creation.
        /// </summary>
        public DataTable DtIntegrationPowerGest { get { return (DataTable)Session["DtIntegrationPowerGest"]; } set { Session.Add("DtIntegrationPowerGest", value); } }
        /// <summary>
        /// Not kept between requests; each click handler creates it before use, and loadData relies
        /// on ButtonImport_Click having set it.
        /// </summary>
        private LogicImportExport logicImportExport;

        protected void Page_Load(object sender, EventArgs e)
        {
            // In cloud mode access is granted without a licence check; otherwise the export module
            // licence flag decides, with a missing licence counting as false.
            if (!ValidateUserAccess(null, !(TimeTrackLogic?.IsCloud() ?? false) ? (TimeTrackLogic?.fLicence?.ModuleExportation ?? false) : true)) { return; }

            // Load resources first
            loadLanguageResources();

            // On first load only, restore the saved date filters and audit the page view; later
            // requests rebind the stored table so the grid keeps its rows.
            if (!IsCallback && !IsPostBack)
            {
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                string pt = string.Format(Shared.Rm_GetString("ViewPage", "PT"), "PowerGest");
                string en = string.Format(Shared.Rm_GetString("ViewPage", "EN"), "PowerGest");
                string fr = string.Format(Shared.Rm_GetString("ViewPage", "FR"), "PowerGest");
                string es = string.Format(Shared.Rm_GetString("ViewPage", "ES"), "PowerGest");
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pt, en, fr, es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            }
            else
            {
                if (DtIntegrationPowerGest != null)
                {
                    ASPxGridView1.DataSource = DtIntegrationPowerGest;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.ImportExport, "PowerGest");

            SetActiveMenuItems("ParentImportExport", "PowerGest");

            ConfigureGridResources(ASPxGridView1);
            PageHeaderLabel.Text = "PowerGest";
            ASPxLabel1.Text = $"{Resx.EndDate}:";

            ASPxLabel5.Text = $"{Resx.StartDate}:";

            ASPxLabel2.Text = $"{Resx.Employees}:";

            ButtonImport.Text = Resx.Consult;
            ButtonCreate.Text = Resx.CreateFile;
        }
        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
                return;
            }
            // Saved back so the next first load of the page restores these dates.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
            // An empty table makes AddEmployeeLateOvertimeAndAbsences copy the first non-empty
            // result, which brings in its columns, and discards rows from an earlier consult.
            DtIntegrationPowerGest = new DataTable();
            logicImportExport = new LogicImportExport(TimeTrackLogic.Logic);
            loadData();
            string pt = string.Format(Shared.Rm_GetString("ConsultMoviments", "PT"), "PowerGest", SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string en = string.Format(Shared.Rm_GetString("ConsultMoviments", "EN"), "PowerGest", SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string fr = string.Format(Shared.Rm_GetString("ConsultMoviments", "FR"), "PowerGest", SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string es = string.Format(Shared.Rm_GetString("ConsultMoviments", "ES"), "PowerGest", SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pt, en, fr, es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            if (DtIntegrationPowerGest.Rows.Count == 0)
            {
                ShowAlertBox(Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info", "");
            }

            ASPxGridView1.DataSource = DtIntegrationPowerGest;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            foreach (var employee in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeLateOvertimeAndAbsences(employee.IdEmployees.ToString());
            }
        }
        private void AddEmployeeLateOvertimeAndAbsences(string idEmployee)
        {
            // Index 0 selects all three types, 1 absences only, 2 late only, 3 overtime only; any
            // other index selects none.
            bool late = ASPxRadioButtonList1.SelectedIndex == 0 || ASPxRadioButtonList1.SelectedIndex == 2;
            bool overtime = ASPxRadioButtonList1.SelectedIndex == 0 || ASPxRadioButtonList1.SelectedIndex == 3;
            bool absence = ASPxRadioButtonList1.SelectedIndex == 0 || ASPxRadioButtonList1.SelectedIndex == 1;

            // The end date is widened to the last second of its day, so an end day at midnight
            // becomes 23:59:59 of that same day.
            DataTable dt = logicImportExport.GetData(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), late, overtime, absence);

            if (dt != null && dt.Rows.Count > 0)
            {
                // The first non-empty result is copied whole so the session table gains its
                // schema; later results are appended by value, which relies on each result having
                // the same column order.
                if (DtIntegrationPowerGest == null || DtIntegrationPowerGest.Rows.Count == 0)
                {
                    DtIntegrationPowerGest = dt.Copy();
                    return;
                }
                else
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DtIntegrationPowerGest.Rows.Add(dt.Rows[i].ItemArray);
                    }
                }

            }
        }
        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            if (DtIntegrationPowerGest == null || DtIntegrationPowerGest.Rows.Count == 0)
            {
                ShowAlertBox(Resx.TheTableHasNoData, "Error", "");
                return;
            }
            BuildConfFile();
        }

        private void BuildConfFile()
        {
            // The name carries the current time to the second, so each export gets its own file
            // name in the downloads folder.
            string name = $"PowerGest_{DateTime.Now:yyyyMMdd_HHmmss}.txt";
            string filePath = Path.Combine(TimeTrackLogic.DownloadsPath, name);
            logicImportExport = new LogicImportExport(TimeTrackLogic.Logic);
            logicImportExport.GenerateFilePowerGest(filePath, DtIntegrationPowerGest);

            // The download window opens only if the generator actually wrote the file.
            if (File.Exists(filePath))
            {
                string url = TimeTrackLogic.DownloadsUrl + name;
                ScriptManager.RegisterStartupScript(this, GetType(), "OpenWindow", "window.open('" + url + "', '_blank');", true);
            }
        }
    }
}
