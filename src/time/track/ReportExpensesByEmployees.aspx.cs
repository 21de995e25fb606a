/*
 * Generates an expenses-by-employee report for a date range. The first load sets labels, fills the
 * dates from the user's stored filters and hides the employee picker for users whose role has
 * OnlyIsDataBool. The report button validates the range, puts the expense list and selected
 * employees into session, and then builds the report from them. Clearing the list at the start of
 * each run means a failed query or empty selection ends in the no-data message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using time.track.logic;
using static time.track.utils.Shared;
using DevExpress.XtraReports.Web;
using System.Web;
using DevExpress.XtraReports.UI;

namespace time.track
{
    public partial class ReportExpensesByEmployees : BasePageExtended
    {
        /// <summary>
        /// Session-backed result of the last query. It is reset to null at the start of each
        /// generation.
        /// </summary>
        public List<logic.Dtos.ExpenseWithApprovalsDto> ReportExpensesByEmployeesList
        {
            get => (List<logic.Dtos.ExpenseWithApprovalsDto>)Session["ReportExpensesByEmployeesList"];
            set => Session.Add("ReportExpensesByEmployeesList", value);
        }

        public List<logic.Dtos.EmployeeReportDto> SelectedEmployeesExpensesByEmployees
        {
            get => (List<logic.Dtos.EmployeeReportDto>)Session["SelectedEmployeesExpensesByEmployees"];
            set => Session.Add("SelectedEmployeesExpensesByEmployees", value);
        }

        /// <summary>
        /// Access is checked against the report's own function id before anything else runs. Labels
        /// and default dates are set only on the first load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalExpensesReportEmployee))
                return;

            if (!IsCallback && !this.IsPostBack)
            {
                loadLanguageResources();
                ASPxDateEditStartDate.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEditEndDate.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
                InitData();
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(logic.Resources.Localization.Resx.Employees, "Despesas por funcionário");

            SetActiveMenuItems("ParentEmployees", "ReportExpenseEmployee");

            PageHeaderLabel.Text = "Despesas por funcionário";
            ASPxLabelEmployee.Text = logic.Resources.Localization.Resx.Employees + ":";
            ASPxLabelStartDate.Text = logic.Resources.Localization.Resx.StartDate + ":";
            ASPxLabelEndDate.Text = logic.Resources.Localization.Resx.EndDate + ":";
            ASPxButtonReport.Text = logic.Resources.Localization.Resx.GenerateReport;
        }

        private void InitData()
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                this.SelectionTree.TreeDeps.Enabled = false;
                this.SelectionTree.TreeDeps.Visible = false; 
                this.SelectionTree.DdNodes.Visible = false;
                ASPxLabelEmployee.Visible = false;
            }
        }


        protected void ButtonGenerateReport_Click(object sender, EventArgs e)
        {
            // An inverted range stops here before any query. Equal dates are allowed and cover
            // that single day.
            if (ASPxDateEditStartDate.Date > ASPxDateEditEndDate.Date)
            {
                ShowAlertBox(logic.Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
                return;
            }

            GenerateData();
            GenerateReport();
        }

        private void GenerateData()
        {
            ReportExpensesByEmployeesList = null;
            try
            {
                // Users with OnlyIsDataBool always report on their own employee list. Others use
                // the nodes selected in the tree.
                SelectedEmployeesExpensesByEmployees =
                    TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool
                        ? TimeTrackLogic.Logic.EmployeeDetails.EmployeeReportList
                        : SelectionTree.GetSelectedNodesReport();

                // On an empty selection the method returns with the list still null.
                // GenerateReport then also runs and shows its no-data message.
                if (SelectedEmployeesExpensesByEmployees.Count == 0)
                {
                    ShowAlertBox(logic.Resources.Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                    return;
                }

                // The query ends at SharedUtils.GetEndDay of the chosen end date. The radio list
                // value goes through Convert.ToInt32, which turns a null value into 0.
                ReportExpensesByEmployeesList = TimeTrackLogic.Logic.Database.GetExpenseListDto(
                    SelectedEmployeesExpensesByEmployees.Select(x => x.IdEmployees).ToList(),
                    ASPxDateEditStartDate.Date.Date, SharedUtils.GetEndDay(ASPxDateEditEndDate.Date),
                    Convert.ToInt32(ASPxRadioButtonList.Value));
            }
            catch (Exception exc)
            {
                Log.Error("", exc);
            }
        }

        private void GenerateReport()
        {
            // Covers a null list (failed query or no employees) and an empty one. In both cases
            // the viewer is hidden so no earlier report stays on screen.
            if (ReportExpensesByEmployeesList == null || !ReportExpensesByEmployeesList.Any())
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(logic.Resources.Localization.Resx.ThereArentDataToGenerateTheReport,"Info","");
                return;
            }

            var XtraReportExpensesByEmployees = new XtraReportExpensesByEmployees(TimeTrackLogic.Logic);

            // The report's end bound is the end date plus one day minus one second. An end day D
            // becomes D at 23:59:59, so the whole last day is included.
            XtraReportExpensesByEmployees.addData(ReportExpensesByEmployeesList,
                SelectedEmployeesExpensesByEmployees, ASPxDateEditStartDate.Date.Date,
                ASPxDateEditEndDate.Date.Date.AddDays(1).AddSeconds(-1), TimeTrackLogic.BrandConfig);

            ASPxWebDocumentViewer1.Visible = true;

            // The report is wrapped in a cached source before the web viewer opens it.
            CachedReportSourceWeb reportSourceCachedSource =
                new CachedReportSourceWeb(XtraReportExpensesByEmployees);

            ASPxWebDocumentViewer1.OpenReport(reportSourceCachedSource);
        }
    }
}
