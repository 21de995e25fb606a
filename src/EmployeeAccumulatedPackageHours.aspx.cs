/*
 * Shows the accumulated hours-package report over whole calendar months. The click handler widens
 * the two chosen dates to the first day of the start month and the last second of the end month.
 * It builds a quoted list of employee ids, either from the tree selection or from the logged-in
 * employee alone, and stores the DbMethods result in the field result. GenerateReport then reads
 * that field and opens it in the document viewer, or hides the viewer when nothing came back.
 */
using DevExpress.Web.ASPxTreeList;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Web;
using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public class EmployeeAccumulatedPackageHours : BasePageExtended
{
    #region Controls

    protected UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxImage PageHeaderImage;
    protected DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected DevExpress.Web.ASPxButton ASPxButtonReport;
    protected DevExpress.Web.ASPxLabel ASPxLabel1;
    protected SelectionTree SelectionTree;
    protected DevExpress.Web.ASPxLabel ASPxLabelStartDate;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEditStartDate;
    protected DevExpress.Web.ASPxLabel ASPxLabelEndDate;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEditEndDate;
    protected DevExpress.XtraReports.Web.ASPxWebDocumentViewer ASPxWebDocumentViewer1;

    #endregion

    //***********************************************
    //***********************************************
    //***********************************************
    #region page general methods

    private void Page_Load(object sender, System.EventArgs e)
    {

        // When ValidateUserAccess rejects this page's function id, setup stops here before labels
        // or dates are set.
        if (!ValidateUserAccess(time.track.logic.Oids.idFunctionstimetrackPortalReportEmployeeAccumulatedPackageHours)) return;

        loadLanguageResources();

        if (!IsCallback && !IsPostBack) //if it is the first time the page loads, the data is initialized
        {
            AddViewPageAudit("AccumulatedPackageHours");
            // Both dates start on today; the click handler expands them to whole months, so the
            // default range is the current month.
            ASPxDateEditStartDate.Date = DateTime.Now;
            ASPxDateEditEndDate.Date = DateTime.Now;
            InitData();
        }
    }

    //***********************************************

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Time, Resx.AccumulatedPackageHours);
        SetActiveMenuItems("ParentTime", "AccumulatedPackageHours");

        //ID
        PageHeaderLabel.Text = Resx.AccumulatedPackageHours;
        ASPxLabel1.Text = Resx.Employees + ":";
        ASPxLabelStartDate.Text = Resx.StartDate + ":";
        ASPxLabelEndDate.Text = Resx.EndDate + ":";
        ASPxButtonReport.Text = Resx.GenerateReport;
    }

    //***********************************************

    private void InitData()
    {
        //if the configuration is org maintenance the employee field will not be displayed
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            // Only the controls are hidden; the click handler checks the same role flag again to
            // decide whose data is queried.
            SelectionTree.TreeDeps.Enabled = false;
            SelectionTree.TreeDeps.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            ASPxLabel1.Visible = false;
        }
    }

    //***********************************************

    private void GenerateReport()
    {
        //only runs the report if there is data to print on it
        if (result == null || result.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }

        //the report is opened
        XtraReportAccumulatedPackageHours subReport = new XtraReportAccumulatedPackageHours(TimeTrackLogic.Logic);
        // The period label shows month and year only, matching the whole-month range: a start in
        // month 3 and an end in month 5 of one year give "03-YYYY -> 05-YYYY" with the four-digit
        // year.
        subReport.addData(result, ASPxDateEditStartDate.Date.ToString("MM-yyyy") + " -> " + ASPxDateEditEndDate.Date.ToString("MM-yyyy"), TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, "", TimeTrackLogic.BrandConfig);

        ASPxWebDocumentViewer1.Visible = true;
        CachedReportSourceWeb source = new CachedReportSourceWeb(subReport);
        ASPxWebDocumentViewer1.OpenReport(source);
    }

    #endregion

    //***********************************************
    //***********************************************
    //***********************************************
    #region buttons methods

    protected void ButtonGenerateReport_Click(object sender, System.EventArgs e)
    {
        try
        {

            // The day is forced to 1 and the time of day is dropped, because this constructor
            // takes only year, month and day.
            DateTime DateTimeStart = new DateTime(ASPxDateEditStartDate.Date.Year, ASPxDateEditStartDate.Date.Month, 1);
            var endDate = new DateTime(ASPxDateEditEndDate.Date.Year, ASPxDateEditEndDate.Date.Month, 1);
            // Adding a month and taking away one second gives 23:59:59 on the last day of the end
            // month. For example, day 10 of month 5 becomes day 1 of month 6 minus one second. In
            // month 12, AddMonths rolls into January of the next year, so the same holds.
            DateTime DateTimeEnd = endDate.AddMonths(1).AddSeconds(-1);

            //if the configuration is org maintenance, the data queried will be that of the logged in employee
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                // The single id is wrapped in quotes so the argument has the same format as the
                // list built for several employees.
                result = TimeTrackLogic.Logic.DbMethods.GetAllHoursPackageFiltrerByAllEmployeesMonth(string.Format("'{0}'", TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString()), DateTimeStart, DateTimeEnd);
            }
            else
            {
                //create an auxiliary string with the employees selected in the treelist
                //list of employees id will be used as parameters to the stored procedure
                string vEmployees = "";
                foreach (TreeListNode n in SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    DataRow[] foundRows = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(String.Format("idEmployees = '{0}'", ((time.track.logic.Dtos.TreeDto)n.DataItem).Id.ToString()));
                    if (foundRows.Length > 0)
                    {
                        // Ids are joined as quoted values separated by commas, and only the first
                        // has no leading comma, so ids a and b give "'a', 'b'". Nodes with no
                        // matching employee row add nothing.
                        vEmployees += vEmployees == "" ? string.Format("'{0}'", ((time.track.logic.Dtos.TreeDto)n.DataItem).Id.ToString()) : string.Format(", '{0}'", ((time.track.logic.Dtos.TreeDto)n.DataItem).Id.ToString());
                    }
                }

                //it must be ensure that there is at least one employee selected
                if (vEmployees == "")
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                    return;
                }

                result = TimeTrackLogic.Logic.DbMethods.GetAllHoursPackageFiltrerByAllEmployeesMonth(vEmployees, DateTimeStart, DateTimeEnd);
            }

            //after having the data recovered, the report generation can be invoked
            GenerateReport();
        }
        catch (Exception ex)
        {
            // Errors are only logged here: no alert is shown, and the viewer keeps whatever it
            // showed before.
            Log.Error("", ex);
        }
    }

    #endregion
}
