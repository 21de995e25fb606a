/*
 * Shows the training accumulated by employees over one calendar year. Page_Load checks access and
 * sets texts on every request. On the first GET only, it writes the audit entry, defaults the date
 * to now and hides the selection tree for roles limited to their own data. The click handler
 * stores whatever GetTrainingAccumulatedByYear returns in the result field, for the logged-in
 * employee or for the tree selection. GenerateReport then either opens that table in the viewer or
 * shows a no-data alert.
 */
using DevExpress.XtraReports.Web;
using System;
using System.Web;
using System.Web.UI.WebControls.WebParts;
using time.track.logic.Resources.Localization;
using time.track.logic;
using static time.track.utils.Shared;

namespace time.track
{
    public partial class ReportTraining : BasePageExtended
    {
        /// <summary>
        /// Access is checked first; on failure no texts are set and no audit entry is written.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsMoviments))
                return;

            loadLanguageResources();
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("AccumulatedTraining");
                // Only the year of this date is used by the query; the full date goes to the
                // report.
                ASPxDateEdit1.Date = DateTime.Now;
                InitData();
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Employees, Resx.AccumulatedTraining);
            SetActiveMenuItems("ParentEmployees", "AccumulatedTraining");
            PageHeaderLabel.Text = Resx.AccumulatedTraining;
            ASPxLabel1.Text = Resx.Employees + ":";
            ASPxLabel3.Text = Resx.Year + ":";
            ASPxButtonReport.Text = Resx.GenerateReport;
        }

        /// <summary>
        /// Own-data roles lose the tree here, and the click handler then queries only their own id.
        /// </summary>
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

        /// <summary>
        /// A null or zero-row result hides the viewer and shows an info alert; otherwise the table,
        /// the chosen date, the company name from the parameters and the brand config go to
        /// XtraReportTraining.
        /// </summary>
        private void GenerateReport()
        {
            //validate the result table
            if (result == null || result.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
                return;
            }

            XtraReportTraining report = new XtraReportTraining(TimeTrackLogic.Logic);
            // .Date drops the time part before the date reaches the report.
            report.addData(result, ASPxDateEdit1.Date.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, "", TimeTrackLogic.BrandConfig);

            ASPxWebDocumentViewer1.Visible = true;
            var cachedReport = new CachedReportSourceWeb(report);
            ASPxWebDocumentViewer1.OpenReport(cachedReport);
        }

        /// <summary>
        /// result is replaced by the query's return value as is, so a null return takes
        /// GenerateReport's no-data path. Both branches pass only the year, so a date picked on any
        /// day of year N runs the same query for year N.
        /// </summary>
        protected void ButtonGenerateReport_Click(object sender, EventArgs e)
        {
            try
            {
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    // The single id is quoted to match the quoted id list that
                    // GetSelectedIdEmployeesList returns.
                    this.result = TimeTrackLogic.Logic.DbMethods.GetTrainingAccumulatedByYear(
                                        "'" + TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() + "'"
                                        ,ASPxDateEdit1.Date.Year);
                }
                else
                {
                    string idEmployees = SelectionTree.GetSelectedIdEmployeesList();
                    // With no employees selected the report is not rebuilt and the last result
                    // remains in the field.
                    if (idEmployees == "")
                    {
                        ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                        return;
                    }

                    this.result = TimeTrackLogic.Logic.DbMethods.GetTrainingAccumulatedByYear(
                                    idEmployees, ASPxDateEdit1.Date.Year);
                }

                GenerateReport();
            }
            catch (Exception ex)
            {
                // Exceptions are logged only; the user sees nothing.
                Log.Error("", ex);
            }
        }

    }
}
