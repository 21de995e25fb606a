/*
 * Portal page that gathers regular hours, extra hours and/or absences for the selected employees
 * over a date range through LogicImportExport, shows them in a grid and exports them to an Excel
 * file. The access check, label setup, first-load defaults and audit follow the same pattern as
 * the CASO page. Results live in a session table that postbacks rebind to the grid. Consult
 * replaces that table and fills it one employee at a time, and Create File hands it to
 * GenerateFileCentralGest, then opens the file if it was written.
 */
using System;
using System.Data;
using time.track.logic;
using System.IO;
using System.Web.UI;
using time.track.logic.Dtos;

namespace time.track_portal.ImportExport
{
    public partial class CentralGest : BasePageExtended
    {
        /// <summary>
        /// Session-held results. Each consult resets this to a table with no columns, and the first
        /// employee with data supplies its schema.
        /// </summary>
        public DataTable DtIntegrationCentralGest { get { return (DataTable)Session["DtIntegrationCentralGest"]; } set { Session.Add("DtIntegrationCentralGest", value); } }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(ModuleExportation: TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModuleExportation == true))
                return;

            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                string auditPt = string.Format(Shared.Rm_GetString("ViewPage", "PT"), "CentralGest");
                string auditEn = string.Format(Shared.Rm_GetString("ViewPage", "EN"), "CentralGest");
                string auditFr = string.Format(Shared.Rm_GetString("ViewPage", "FR"), "CentralGest");
                string auditEs = string.Format(Shared.Rm_GetString("ViewPage", "ES"), "CentralGest");
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditPt, auditEn, auditFr, auditEs, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            }
            else
            {
                if (DtIntegrationCentralGest != null)
                {
                    ASPxGridView1.DataSource = DtIntegrationCentralGest;
                    ASPxGridView1.DataBind();
                }
            }
        }

        /// <summary>
        /// Not kept between requests because each request builds a new page instance, so Consult
        /// and BuildConfFile each create one before use.
        /// </summary>
        private LogicImportExport logicImportExport;

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.ImportExport, "CentralGest");
            SetActiveMenuItems("ParentImportExport", "CentralGest");

            ConfigureGridResources(ASPxGridView1);
            PageHeaderLabel.Text = "CentralGest";
            ASPxLabel1.Text = time.track.logic.Resources.Localization.Resx.EndDate + ":";
            ASPxLabel5.Text = time.track.logic.Resources.Localization.Resx.StartDate + ":";
            ASPxLabel2.Text = time.track.logic.Resources.Localization.Resx.Employees + ":";
            ButtonImport.Text = time.track.logic.Resources.Localization.Resx.Consult;
            ButtonCreate.Text = time.track.logic.Resources.Localization.Resx.CreateFile;
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, TypeMessage.Error);
                return;
            }
            
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Replaces earlier results with an empty, column-less table before the employees are
            // added.
            DtIntegrationCentralGest = new DataTable();

            logicImportExport = new LogicImportExport(TimeTrackLogic.Logic);

            loadData();

            //adicionar o audit trail
            string auditPt = string.Format(Shared.Rm_GetString("ConsultMoviments", "PT"), "CentralGest", SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string auditEn = string.Format(Shared.Rm_GetString("ConsultMoviments", "EN"), "CentralGest", SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string auditFr = string.Format(Shared.Rm_GetString("ConsultMoviments", "FR"), "CentralGest", SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string auditEs = string.Format(Shared.Rm_GetString("ConsultMoviments", "ES"), "CentralGest", SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditPt, auditEn, auditFr, auditEs, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            if (DtIntegrationCentralGest.Rows.Count == 0)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.NoDataToDisplayCheckIfHaveCodesParameterized, TypeMessage.Info);
            }
            ASPxGridView1.DataSource = DtIntegrationCentralGest;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            foreach (EmployeeReportDto data in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeHoursAndAbsences(data.IdEmployees.ToString());
            }
        }

        private void AddEmployeeHoursAndAbsences(string idEmployee)
        {
            // Radio index 0 selects all three kinds, 1 only absences, 2 only regular hours and 3
            // only extra hours. Any other index, such as -1 with nothing selected, leaves all
            // three false.
            bool IsRegularRadioButtonChecked = ASPxRadioButtonList1.SelectedIndex == 0 || ASPxRadioButtonList1.SelectedIndex == 2;
            bool IsExtraRadioButtonChecked = ASPxRadioButtonList1.SelectedIndex == 0 || ASPxRadioButtonList1.SelectedIndex == 3;
            bool IsAbsenceRadioButtonChecked = ASPxRadioButtonList1.SelectedIndex == 0 || ASPxRadioButtonList1.SelectedIndex == 1;

            // The range runs from midnight of the start date to the last second of the end day, so
            // end day D gives D 23:59:59.
            DataTable dataTable = logicImportExport.GetData(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), IsRegularRadioButtonChecked, IsExtraRadioButtonChecked, IsAbsenceRadioButtonChecked);

            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                // The first non-empty result is copied with its schema, because the reset table
                // has no columns. Later results are appended by ItemArray, which relies on GetData
                // returning the same column order for every employee.
                if(DtIntegrationCentralGest == null || DtIntegrationCentralGest.Rows.Count == 0)
                {
                    DtIntegrationCentralGest = dataTable.Copy();
                }
                else
                {
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        DtIntegrationCentralGest.Rows.Add(dataTable.Rows[i].ItemArray);
                    }
                }
            }
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // The null check also covers a session that expired or never ran a consult.
            if (DtIntegrationCentralGest == null || DtIntegrationCentralGest.Rows.Count == 0)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheTableHasNoData, TypeMessage.Error);
                return;
            }
            BuildConfFile();
        }

        private void BuildConfFile()
        {
            // The timestamp is precise to the second, so each export gets its own name unless two
            // exports happen within the same second.
            string fileName = string.Format("CentralGest_{0:yyyyMMdd_HHmmss}.xlsx", DateTime.Now);
            string filePath = Path.Combine(TimeTrackLogic.DownloadsPath, fileName);
            logicImportExport = new LogicImportExport(TimeTrackLogic.Logic);
            logicImportExport.GenerateFileCentralGest(filePath, DtIntegrationCentralGest);
            // Opens the download in a new tab only when the file exists; otherwise nothing is
            // shown to the user.
            if (File.Exists(filePath))
            {
                string urlFilePath = TimeTrackLogic.DownloadsUrl + fileName;
                ScriptManager.RegisterStartupScript(this, GetType(), "OpenWindow", "window.open('" + urlFilePath + "', '_blank');", true);
            }
        }
    }
}
