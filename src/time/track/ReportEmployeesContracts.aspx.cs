/*
 * Lists the contracts of one or more employees that end between now and a chosen end date, and
 * shows them in a DevExpress web report viewer. Page_Load checks access and sets localized texts,
 * and on the first request it also defaults the end date and adapts the selection controls to the
 * user's role. The button handler builds the shared result table, either for the signed-in
 * employee alone or for each employee picked in the selection tree. It then calls GenerateReport,
 * which reads that same table to either build the report or show a no-data alert.
 */
using DevExpress.Web;
using DevExpress.XtraReports.Web;
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls.WebParts;
using time.track.logic.Resources.Localization;
using time.track.logic;
using time.track.logic.Dtos;
using static time.track.utils.Shared;
using System.Diagnostics.Eventing.Reader;

namespace time.track
{
    public partial class ReportEmployeesContracts : BasePageExtended
    {
        /// <summary>
        /// Stops at once if the user lacks the reports function. Otherwise labels are localized on
        /// every request, postbacks included, so they keep their text after the button is clicked.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsMoviments))
                return;
            
            loadLanguageResources();
            // Defaults and the audit entry happen only on the first plain GET, so a postback keeps
            // the date the user picked and is not logged as another page view.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Contracts");
                ASPxDateEdit1.Date = DateTime.Now;
                InitData();
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Employees, Resx.Contracts);
            SetActiveMenuItems("ParentEmployees", "Contracts");
            PageHeaderLabel.Text = Resx.Contracts;
            ASPxLabel1.Text = Resx.Employees + ":";
            ASPxLabel3.Text = Resx.EndDate + ":";
            ASPxButtonReport.Text = Resx.GenerateReport;
        }

        private void InitData()
        {
            // Users limited to their own data get no department tree or node dropdown, and the
            // employees label is hidden with them. The button handler takes the same role branch.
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
            // A null or empty table hides any earlier report and shows an info alert, so the
            // viewer never opens an empty document.
            if (result == null || result.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
                return;
            }

            var report1 = new EmployeeContractsXtraReport(TimeTrackLogic.Logic);
            // Builds the period caption as the current date, the localized lower-cased "to", and
            // the chosen end date. For example, generating on 10 March with an end date of 30 June
            // gives "10 March to 30 June" in the user display format of Utils.
            string date = Utils.DateTimeToStringToShowToUser(DateTime.Now) + " "
                        + Resx.To.ToLower() + " " + Utils.DateTimeToStringToShowToUser(ASPxDateEdit1.Date);
            report1.addReportData(result, date, Resx.Contracts, TimeTrackLogic.BrandConfig);

            ASPxWebDocumentViewer1.Visible = true;
            // The viewer is given a cached report source that wraps the built report.
            var cachedReport = new CachedReportSourceWeb(report1);
            ASPxWebDocumentViewer1.OpenReport(cachedReport);
        }


        protected void ButtonGenerateReport_Click(object sender, EventArgs e)
        {
            // The end date is compared with DateTime.Now, so a chosen date earlier than the
            // current moment is rejected with a warning and no query runs.
            if (ASPxDateEdit1.Date < DateTime.Now)
            {
                ShowAlertBox(Resx.TheEndDateOfTheTimePeriodMustBeGreaterThanTheCurrentDate, "Warning");
                return;
            }

            DateTime dt_beginTime = DateTime.Now;
            DateTime dt_endTime = ASPxDateEdit1.Date;

            // A new table is made on each click, so rows from an earlier run never carry over. The
            // column order here must match the value order of both Rows.Add calls below. endDate
            // is stored as text, not as a date.
            result = new DataTable();
            result.Columns.Add("idEmployee", typeof(string));
            result.Columns.Add("number", typeof(int));
            result.Columns.Add("name", typeof(string));
            result.Columns.Add("department", typeof(string));

            result.Columns.Add("idContract", typeof(string));
            result.Columns.Add("contractName", typeof(string));
            result.Columns.Add("endDate", typeof(string));
            result.Columns.Add("rhEmployeeNumber", typeof(string));


            try
            {
                // A user limited to their own data gets contracts only for their own employee id,
                // whatever the tree holds.
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    DataTable dt_contracts = TimeTrackLogic.Logic.DbMethods.GetEmployeeExpiredContractsByDate(
                    TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString()
                    , dt_beginTime, dt_endTime);

                    if (dt_contracts != null && dt_contracts.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt_contracts.Rows.Count; i++)
                        {
                            // Adds one row per contract, with employee and department details
                            // taken from the signed-in user's session details and the end date
                            // formatted as yyyy-MM-dd.
                            result.Rows.Add(
                                        TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(),
                                        TimeTrackLogic.Logic.EmployeeDetails.Employee.Number,
                                        TimeTrackLogic.Logic.EmployeeDetails.Employee.Name,
                                        TimeTrackLogic.Logic.EmployeeDetails.Department.Name,
                                        dt_contracts.Rows[i]["idContract"].ToString(),
                                        dt_contracts.Rows[i]["name"].ToString(),
                                        Convert.ToDateTime(dt_contracts.Rows[i]["endDate"]).ToString("yyyy-MM-dd"),
                                        TimeTrackLogic.Logic.EmployeeDetails.Employee.RhEmployeeNumber
                                );
                        }
                    }
                }
                else
                {
                    // Queries contracts for each selected employee in turn. An employee with no
                    // contracts in the period adds no rows. If nothing is selected, the table
                    // stays empty and GenerateReport shows the no-data alert.
                    foreach (EmployeeReportDto employee in SelectionTree.GetSelectedNodesReport())
                    {
                        int enrroll = employee.Number;
                        string employeeName = employee.Name;
                        string department = employee.DepartmentName;

                        DataTable dt_contracts = TimeTrackLogic.Logic.DbMethods.GetEmployeeExpiredContractsByDate
                        (employee.IdEmployees.ToString(), dt_beginTime, dt_endTime);

                        if (dt_contracts != null && dt_contracts.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt_contracts.Rows.Count; i++)
                            {
                                result.Rows.Add(
                                        employee.IdEmployees.ToString(),
                                        enrroll,
                                        employeeName,
                                        department,
                                        dt_contracts.Rows[i]["idContract"].ToString(),
                                        dt_contracts.Rows[i]["name"].ToString(),
                                        Convert.ToDateTime(dt_contracts.Rows[i]["endDate"]).ToString("yyyy-MM-dd"),
                                        employee.RhEmployeeNumber
                                );
                            }
                        }
                    }
                }

                GenerateReport();
            }
            catch (Exception ex)
            {
                // Any failure while querying or building the report is only logged, with an empty
                // message. The user sees no alert, and the viewer keeps whatever it showed before.
                Log.Error("", ex);
            }
        }
    }
}
