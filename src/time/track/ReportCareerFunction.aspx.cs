/*
 * Builds a professional-category report for a set of employees on a chosen date and shows it in
 * the web document viewer. On the first request Page_Load records a page-view audit, sets the date
 * to today and calls InitData. InitData hides the employee selector for users whose role limits
 * them to their own data. The generate button then picks the employee list according to that role,
 * fills the shared result table and calls GenerateReport.
 */
using System;
using log4net;
using time.track.logic.Resources.Localization;
using time.track.utils;

namespace time.track
{
    public partial class ReportCareerFunction : BasePageExtended
    {
        /// <summary>
        /// Access is checked first, and an early return leaves the page with no texts or defaults.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(time.track.logic.Oids.idFunctionstimetrackPortalReportsMoviments))
            {
                return;
            }
            //Load language resources into variables
            loadLanguageResources();
            /* Caso seja primeira vez que esta página carrega */
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ProfessionalCategory");
                ASPxDateEdit1.Date = DateTime.Now;
                // InitData runs only on the first load. The selector stays hidden on later
                // postbacks because that state is kept on the controls.
                InitData();
            }
        }
        
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Employees, Resx.ProfessionalCategory);

            // Setar a página atual com o item de menu ativo :
            SetActiveMenuItems("ParentEmployees", "ProfessionalCategory");

            //Atualizar página conforme linguagem:
            PageHeaderLabel.Text = Resx.ProfessionalCategory;
            ASPxLabel1.Text = Resx.Employees + ":";
            ASPxLabel3.Text = Resx.Date + ":";
            ASPxButtonReport.Text = Resx.GenerateReport;
        }
        
        private void InitData()
        {
            // When OnlyIsDataBool is set, the tree, its dropdown and its label are hidden, so the
            // click handler queries only the user's own employee.
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                SelectionTree.TreeDeps.Enabled = false;
                SelectionTree.TreeDeps.Visible = false;
                SelectionTree.DdNodes.Visible = false;
                ASPxLabel1.Visible = false;
            }
        }

        /// <summary>
        /// A null or empty result hides the viewer and shows an info alert. Otherwise the report
        /// gets the data, the chosen date, the company name and the brand config before it is
        /// opened.
        /// </summary>
        private void GenerateReport()
        {

            if (result == null || result.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
                return;
            }

            XtraReportCareerFunction report = new XtraReportCareerFunction(TimeTrackLogic.Logic);
            report.addData(result, ASPxDateEdit1.Date.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, "", TimeTrackLogic.BrandConfig);
            ASPxWebDocumentViewer1.Visible = true;
            DevExpress.XtraReports.Web.CachedReportSourceWeb WebSourceAlerts = new DevExpress.XtraReports.Web.CachedReportSourceWeb(report);
            ASPxWebDocumentViewer1.OpenReport(WebSourceAlerts);
        }

        protected void ButtonGenerateReport_Click(object sender, EventArgs e)
        {
            try
            {
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    // The user's own employee id, wrapped in single quotes, is passed as a
                    // one-item list to the same query that otherwise gets the tree selection.
                    result = TimeTrackLogic.Logic.DbMethods.GetCareerFunctionByListOfEmployeesAndDate("'" + TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() + "'",
                                                                                             ASPxDateEdit1.Date);
                }
                else
                {
                    // An empty string means nothing is selected in the tree.
                    string listEmployeesSelected = SelectionTree.GetSelectedIdEmployeesList();
                    //Procura se existe algum colaborador selecionado
                    if (listEmployeesSelected == "")
                    {
                        ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                        // Returns before the query, so result is left as it was and no report is
                        // generated.
                        return;
                    }
                    result = TimeTrackLogic.Logic.DbMethods.GetCareerFunctionByListOfEmployeesAndDate(listEmployeesSelected, ASPxDateEdit1.Date);
                }

                GenerateReport();
            }
            catch (Exception ex)
            {
                // Any error from the query or the report is logged and swallowed, with no alert
                // shown to the user.
                time.track.utils.Shared.Log.Error("", ex);
            }
        }
    }
}
