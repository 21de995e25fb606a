/*
 * Builds a monthly accumulated-salary report for employees and shows it in the web document
 * viewer. Page_Load checks access and localises the labels on every request. On the first load
 * only, it also records an audit entry, sets the month picker to today and hides the employee
 * selector for OnlyIsDataBool roles. The button handler fills the shared result table for the
 * chosen month and year. GenerateReport then either warns that there is no data or binds result to
 * an XtraReportSalary.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Web;
using System;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

namespace time.track
{
    public partial class ReportEmployeeSalary : BasePageExtended
    {
        private void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsMoviments))
            {
                return;
            }

            loadLanguageResources();

            // The defaults run only on the first non-callback request, so on postbacks the date
            // the user picked is kept.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("AccumulatedSalaryPerMonth");
                ASPxDateEdit1.Date = DateTime.Now;
                InitData();
            }
        }

        #region Private Methods
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Employees, Resx.AccumulatedSalaryPerMonth);
            SetActiveMenuItems("ParentEmployees", "AccumulatedSalaryPerMonth");

            PageHeaderLabel.Text = Resx.AccumulatedSalaryPerMonth;
            ASPxLabel1.Text = Resx.Employees + ":";
            ASPxLabel3.Text = Resx.Month + ":";
            ASPxButtonReport.Text = Resx.GenerateReport;
        }

        private void InitData()
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                SelectionTree.TreeDeps.Enabled = false;
                SelectionTree.TreeDeps.Visible = false;
                SelectionTree.DdNodes.Visible = false;
                ASPxLabel1.Visible = false;
            }
        }

        private void GenerateReport()
        {
            if (result == null || result.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
                return;
            }

            XtraReportSalary xtraReport = new XtraReportSalary(TimeTrackLogic.Logic);
            // Only the date part of the picked date is passed, along with the company name, an
            // empty string argument and the brand configuration.
            xtraReport.addData(result, ASPxDateEdit1.Date.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, "", TimeTrackLogic.BrandConfig);
            ASPxWebDocumentViewer1.Visible = true;
            CachedReportSourceWeb cachedReportSourceWeb = new CachedReportSourceWeb(xtraReport);
            ASPxWebDocumentViewer1.OpenReport(cachedReportSourceWeb);
        }

        #endregion

        #region Events
        protected void ButtonGenerateReport_Click(object sender, EventArgs e)
        {
            // Any exception from the query or the report build is logged with an empty message,
            // and no alert is shown to the user.
            try
            {
                // Users with this role report only on themselves: their own id is wrapped in
                // single quotes and passed as the id list.
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    result = TimeTrackLogic.Logic.DbMethods.GetSalaryAccumulatedByMonth("'" + TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() + "'", ASPxDateEdit1.Date.Date.Month, ASPxDateEdit1.Date.Date.Year);
                }
                else
                {
                    string idEmployeesList = SelectionTree.GetSelectedIdEmployeesList();
                    // An empty selection stops here with a warning, so result keeps whatever it
                    // held before and the viewer is not touched.
                    if (idEmployeesList == "")
                    {
                        ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                        return;
                    }
                    result = TimeTrackLogic.Logic.DbMethods.GetSalaryAccumulatedByMonth(idEmployeesList, ASPxDateEdit1.Date.Date.Month, ASPxDateEdit1.Date.Date.Year);
                }
                GenerateReport();
            }
            catch (Exception ex) { Log.Error("", ex); }
        }
        #endregion
    }
}
