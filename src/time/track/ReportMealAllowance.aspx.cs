/*
 * Produces a meal allowance report for a date range and shows it in a DevExpress web report
 * viewer. On the first request, both dates default to today and the employee selector is hidden
 * for users limited to their own data. The button handler calls
 * logicReportMealAllowance.ConsultData to fill two tables, a result table and an employee table,
 * and stores them in page fields. GenerateReport then reads those fields to build the report.
 */
using DevExpress.XtraReports.Web;
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls.WebParts;
using time.track.logic.Resources.Localization;
using time.track.logic;
using static time.track.utils.Shared;
using DevExpress.Web.ASPxTreeList;
using Reporting;
using time.track.logic.Dtos;

namespace time.track
{
    public partial class ReportMealAllowance : BasePageExtended
    {
        private void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsMoviments))
                return;

            loadLanguageResources();
            // Only the first plain GET sets the default dates and writes the audit entry, so
            // postbacks keep the range the user picked.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("MealAllowance");

                ASPxDateEditStartDate.Date = DateTime.Now;
                ASPxDateEditEndDate.Date = DateTime.Now;

                InitData();
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Employees, Resx.MealAllowance);
            SetActiveMenuItems("ParentEmployees", "MealAllowance");
            PageHeaderLabel.Text = Resx.MealAllowance;
            ASPxLabel1.Text = Resx.Employees + ":";
            ASPxLabelStartDate.Text = Resx.StartDate + ":";
            ASPxLabelEndDate.Text = Resx.EndDate + ":";
            ASPxButtonReport.Text = Resx.GenerateReport;
        }

        private void InitData()
        {
            // Mirrors the role branch in the button handler, which then ignores the tree.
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
            //validate the result table
            if (result == null || result.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
                return;
            }

            XtraReportMealAllowance report = new XtraReportMealAllowance(TimeTrackLogic.Logic);
            // The report receives the employee table as well as the result rows, the raw start and
            // end dates, the company name from parameters, and an empty string for the next
            // argument.
            report.addData(this.selectedEmployees, result, this.ASPxDateEditStartDate.Date,
               this.ASPxDateEditEndDate.Date,
               TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, "", 
               TimeTrackLogic.BrandConfig);

            ASPxWebDocumentViewer1.Visible = true;
            
            var cachedReport = new CachedReportSourceWeb(report);
            ASPxWebDocumentViewer1.OpenReport(cachedReport);
        }

        protected void ButtonGenerateReport_Click(object sender, EventArgs e)
        {
            try
            {
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    DataTable result = new DataTable();
                    DataTable employees = new DataTable();

                    // ConsultData fills both tables through ref. The user's own id is wrapped in
                    // single quotes before it is passed as the employee list.
                    Reporting.logicReportMealAllowance.ConsultData(TimeTrackLogic.Logic, "'" + TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() + "'",
                        ASPxDateEditStartDate.Date, ASPxDateEditEndDate.Date, ref result, ref employees);

                    // The locals shadow the page fields, so they must be copied to them here.
                    // GenerateReport reads only the fields.
                    this.result = result;
                    this.selectedEmployees = employees;
                }
                else
                {
                    string idEmployees = SelectionTree.GetSelectedIdEmployeesList();
                    // An empty id list means nothing was selected, so the handler warns and
                    // returns before querying.
                    if (idEmployees == "")
                    {
                        ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                        return;
                    }

                    DataTable result = new DataTable();
                    DataTable employees = new DataTable();

                    Reporting.logicReportMealAllowance.ConsultData(TimeTrackLogic.Logic, idEmployees,
                        ASPxDateEditStartDate.Date, ASPxDateEditEndDate.Date, ref result, ref employees);

                    this.result = result;
                    this.selectedEmployees = employees;
                }

                GenerateReport();
            }
            catch (Exception ex)
            {
                // Errors from querying or building the report are only logged with an empty
                // message, and no alert is shown.
                Log.Error("", ex);
            }
        }
        
    }
}
