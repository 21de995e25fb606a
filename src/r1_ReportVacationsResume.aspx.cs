/*
 * Builds a yearly vacation summary for each employee and shows it in a DevExpress web document
 * viewer. The report button calls LoadReport, which fills the shared resultResume table either
 * with fixed demo rows or through GenerateData, then calls GenerateReport to render it.
 * GenerateData picks the employees (all of them for the OnlyIsDataBool role, otherwise the tree
 * selection) and walks the twelve months of the chosen year. For each month it calls four
 * DbMethods queries (approved and pending vacations, absences that count against vacation,
 * absences shown as vacation, and absences counted against next year) and adds up day counts. It
 * writes a day-list string for each month into result and one summary row for each employee into
 * resultResume.
 */
using DevExpress.Web;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Web;
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Utils;

using time.track.utils;

using time.track;
using time.track.logic;
using System.Web;
using time.track.logic.Dtos;
using Resources = time.track.logic.Resources;
using Shared = time.track.logic.Shared;


public partial class ReportVacationsResume : BasePageExtended
{
    /// <summary>
    /// Rebuilt on every GenerateData call from the auxiliary employees table.
    /// </summary>
    DataTable employees;
    /// <summary>
    /// Filled by GenerateData or by the demo branch of LoadReport and read by GenerateReport; if it
    /// is null or has no rows, the report shows a no-data alert instead.
    /// </summary>
    DataTable resultResume;

    protected void Page_Load(object sender, EventArgs e)
    {
        // loadLanguageResources runs on every request that passes the access check, postbacks
        // included; the audit entry and InitData run only on the first load.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsVacations)) return;	loadLanguageResources();
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("ReportVacation");
            InitData();
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resources.Localization.Resx.AbsencesVacations, Resources.Localization.Resx.ReportVacationsResume);
        SetActiveMenuItems("ParentAbsencesVacations", "ReportVacationsResume");

        PageHeaderLabel.Text = Resources.Localization.Resx.ReportVacationsResume;
        ASPxLabel1.Text = Resources.Localization.Resx.Employees + ":";
        ASPxLabel6.Text = Resources.Localization.Resx.Year + ":";
        ASPxButtonReport.Text = Resources.Localization.Resx.SeeReport;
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
        
        ASPxComboBoxYear.Items.Clear();
        ASPxComboBoxYear.Items.AddRange(TimeTrackLogic.Logic.Parameters.Years);
        // The year is later derived from this index rather than from the item text, as index +
        // (current year − 10), so index 10 means the current year and index 0 means ten years
        // earlier.
        ASPxComboBoxYear.SelectedIndex = 10;
    }
    /// <summary>
    /// Always returns 1. Any exception is logged and swallowed, so resultResume may be left partly
    /// filled or empty, and GenerateReport then decides what to show.
    /// </summary>
    private int GenerateData()
    {
        try
        {
            double vacanciesGlobal = 0;
            string idEmployee;
            int iYear;

            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                // Copy takes the structure and every row; Clone below takes only the structure,
                // and rows are then added one per selected tree node.
                employees = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Copy();
            }
            else
            {
                employees = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Clone();
                foreach (var node in SelectionTree.TreeDeps.GetSelectedNodes())
                {
                    // Matches on the id as a string and copies only the first matching row; a node
                    // that matches no employee, such as a department, adds nothing.
                    DataRow[] dr = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(String.Format("idEmployees = '{0}'", ((TreeDto)node.DataItem).Id.ToString()));

                    if (dr.Length != 0)
                    {
                        employees.Rows.Add(dr[0].ItemArray);
                    }
                }
            }

            // Same index-to-year mapping as in GenerateReport; for example, index 8 gives the
            // current year − 2.
            iYear = ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 10); ;

            // result becomes a copy of the chosen employees, so extra columns added to it never
            // touch the shared auxiliary table.
            result = new DataTable();
            result = employees.Copy();

            resultResume = new DataTable();

            createGridColumns();
            

            //Goes through all employees
            idEmployee = string.Empty;
            for (int i = 0; i < result.Rows.Count; i++)
            {
                // Employee tables may name the key column either "idEmployees" or "id".
                if (result.Columns.Contains("idEmployees"))
                {
                    idEmployee = result.Rows[i]["idEmployees"].ToString();
                }
                else
                {
                    idEmployee = result.Rows[i]["id"].ToString();
                }

                // These totals are reset for each employee; vacanciesTotEnjoyedPartialsTotal is
                // also reset at the start and end of each month.
                double vacanciesTotal = 0;
                

                double vacanciesExpected = 0;
                double vacanciesOld = 0;
                double vacanciesTot = 0;
                double vacanciesTotApproved = 0;
                double vacanciesTotEnjoyedPartialsTotal = 0;
                double vacanciesTotBeforeThisYearTotal = 0;
                double vacanciesTotEnjoyed = 0;
                double vacanciesAbsencesYearTotal = 0;
                double vacanciesNextYearTotal = 0;
                double vacanciesTotNotApprovedTotal = 0;

                for (int imonth = 1; imonth < 13; imonth++)
                {
                    List<int> auxList7DaysVacations = new List<int>();
                    DataTable dtMonth = TimeTrackLogic.Logic.DbMethods.GetEmployeeAllMonthVacations(idEmployee, iYear, imonth, false);

                    vacanciesTotEnjoyedPartialsTotal = 0;
                    for (int j = 0; j < dtMonth.Rows.Count; j++)
                    {
                        if (Convert.ToBoolean(dtMonth.Rows[j]["approved"]))
                        {
                            DateTime dateStart = Convert.ToDateTime(dtMonth.Rows[j]["startDate"]);
                            DateTime dateEnd = Convert.ToDateTime(dtMonth.Rows[j]["endDate"]);

                            DateTime dateAux = dateStart;
                            // A vacation that began in an earlier month is moved forward to the
                            // first day of the month being processed.
                            while (dateAux.Month < imonth)
                            {
                                dateAux = dateAux.AddDays(1);
                            }

                            //Goes through the days of vacation
                            if (dateStart.Month == 12 && dateEnd.Month == 1 && imonth == 1)
                            {
                                while (dateAux.Month == 12)
                                {
                                    dateAux = dateAux.AddDays(1);
                                }
                            }

                            // Each day of an approved vacation that falls in this month is listed
                            // and counted. A request with numberDays below 1 counts 0.5 per day,
                            // and days of requests that started before now also go into the
                            // enjoyed total.
                            while (dateAux.Month == imonth && dateAux <= dateEnd)
                            {
                                auxList7DaysVacations.Add(dateAux.Day);
                                if (Convert.ToInt32(dtMonth.Rows[j]["numberDays"]) < 1)
                                {
                                    vacanciesTotEnjoyedPartialsTotal += 0.5;
                                    if (Convert.ToDateTime(dtMonth.Rows[j]["startDate"]) < DateTime.Now)
                                    {
                                        vacanciesTotEnjoyed += 0.5;
                                    }
                                }
                                else
                                {
                                    vacanciesTotEnjoyedPartialsTotal++;
                                    if (Convert.ToDateTime(dtMonth.Rows[j]["startDate"]) < DateTime.Now)
                                    {
                                        vacanciesTotEnjoyed++;
                                    }
                                }

                                dateAux = dateAux.AddDays(1);
                            }
                        }
                        else
                        {
                            // Pending requests are counted once per request, as 1 or as 0.5 when
                            // numberDays is below 1, not once per day.
                            if (Convert.ToInt32(dtMonth.Rows[j]["numberDays"]) < 1)
                            {
                                vacanciesTotNotApprovedTotal += 0.5;
                            }
                            else
                            {
                                vacanciesTotNotApprovedTotal++;
                            }
                        }
                    }
                    // Only the approved vacation days for the month go into the approved total;
                    // the absence days added below are not part of it.
                    vacanciesTotApproved += vacanciesTotEnjoyedPartialsTotal;

                    DataTable dtVacationsNext = TimeTrackLogic.Logic.DbMethods.GetEmployeeAbsencesDiscountVacations(idEmployee, iYear, imonth);
                    if (dtVacationsNext!=null)
                    {
                        foreach (DataRow row in dtVacationsNext.Rows)
                        {
                            TimeSpan time = new TimeSpan(Convert.ToInt32(row["hours"]), Convert.ToInt32(row["minutes"]), 0);
                            // More than 300 minutes counts as a full day and anything else as half
                            // a day. For example, 5h00 (300 minutes) gives 0.5, while 5h01 gives
                            // 1.
                            if (time.TotalMinutes > 1 * 300)
                            {
                                vacanciesTotEnjoyedPartialsTotal++;
                                vacanciesAbsencesYearTotal++;
                                if (Convert.ToDateTime(row["startDate"]) < DateTime.Now)
                                {
                                    vacanciesTotEnjoyed++;
                                }
                            }
                            else
                            {
                                vacanciesTotEnjoyedPartialsTotal += 0.5;
                                vacanciesAbsencesYearTotal += 0.5;
                                if (Convert.ToDateTime(row["startDate"]) < DateTime.Now)
                                {
                                    vacanciesTotEnjoyed += 0.5;
                                }
                            }

                        }
                    }

                    // These absences only add their start day to the month's day list and do not
                    // change any total.
                    DataTable dtVacations7Days = TimeTrackLogic.Logic.DbMethods.GetEmployeeAbsencesShowInVacations(idEmployee, iYear, imonth);
                    if (dtVacations7Days != null)
                    {
                        foreach (DataRow dr in dtVacations7Days.Rows)
                        {
                            auxList7DaysVacations.Add(Convert.ToDateTime(dr["startDate"]).Day);
                        }
                    }

                    // BuildVacationsString expects the days in ascending order to detect runs.
                    auxList7DaysVacations.Sort();


                    string montDay = BuildVacationsString(auxList7DaysVacations);

                    // Absences charged to the next year only increase vacanciesNextYearTotal; they
                    // do not affect this year's balance.
                    DataTable dtVacationsNextNext = TimeTrackLogic.Logic.DbMethods.GetEmployeeAbsencesDiscountVacationsNextYear(idEmployee, iYear, imonth);
                    if (dtVacationsNextNext != null)
                    {
                        foreach (DataRow row in dtVacationsNextNext.Rows)
                        {
                            TimeSpan time = new TimeSpan(Convert.ToInt32(row["hours"]), Convert.ToInt32(row["minutes"]), 0);
                            if (time.TotalMinutes > 1 * 300)
                            {
                                vacanciesNextYearTotal++;
                            }
                            else
                            {
                                vacanciesNextYearTotal += 0.5;
                            }
                        }
                    }

                    // Writes into one of the twelve month columns added by createGridColumns.
                    result.Rows[i]["gridColumnEmployee" + imonth.ToString()] = montDay;
                    
                    // The monthly figure includes approved vacation days plus the absences that
                    // count against vacation.
                    vacanciesTotal += vacanciesTotEnjoyedPartialsTotal;
                    vacanciesTotEnjoyedPartialsTotal = 0;
                }

                vacanciesGlobal = vacanciesTotal;

                DataTable dtResume = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, iYear);
                if (dtResume.Rows.Count != 0)
                {
                    vacanciesTotBeforeThisYearTotal = SharedUtils.GetDouble(dtResume.Rows[0]["total"], 0);
                    vacanciesOld = SharedUtils.GetDouble(dtResume.Rows[0]["older"], 0);
                    vacanciesTot = vacanciesTotBeforeThisYearTotal + vacanciesOld;
                }
                else
                {
                    vacanciesTot = 0;
                }
               

                // Balance is the entitlement minus the days used minus the pending days. For
                // example, total 22 plus older 3 gives 25; with 10 used and 2 pending, the balance
                // is 13.
                vacanciesExpected = vacanciesTot - vacanciesGlobal - vacanciesTotNotApprovedTotal;

                vacanciesTotal = 0;

                // "#0.0" always keeps one decimal, and the decimal separator follows the current
                // culture.
                result.Rows[i]["vacancies"] = vacanciesGlobal.ToString("#0.0");
                result.Rows[i]["totVacancies"] = vacanciesTot.ToString("#0.0");
                result.Rows[i]["Saldo"] = vacanciesExpected.ToString("#0.0");
                result.Rows[i]["enjoyed"] = vacanciesTotEnjoyed.ToString("#0.0");
                result.Rows[i]["notApproved"] = vacanciesTotNotApprovedTotal.ToString("#0.0");

                // Values are added by position, so their order must match the resultResume columns
                // defined in createGridColumns.
                resultResume.Rows.Add(idEmployee,
                    Convert.ToInt32(result.Rows[i]["number"]),
                    result.Rows[i]["name"].ToString(),
                    vacanciesTotBeforeThisYearTotal.ToString("#0.0"),
                    vacanciesOld.ToString("#0.0"),
                    vacanciesTot.ToString("#0.0"),
                    vacanciesTotApproved.ToString("#0.0"),
                    vacanciesAbsencesYearTotal.ToString("#0.0"),
                    vacanciesExpected.ToString("#0.0"),
                    vacanciesTotEnjoyed.ToString("#0.0"),
                    vacanciesNextYearTotal.ToString("#0.0"),
                    result.Rows[i]["rhEmployeeNumber"].ToString(),
                    result.Rows[i]["department"].ToString()
                    );
            }
        }
        catch (Exception e)
        {
            Shared.Log.Error("", e);
        }

        return 1;        
    }

    /// <summary>
    /// Squeezes a sorted list of days into ranges separated by ";". For [3,4,5,9,12,13]: 3–5 is a
    /// run, so "3-5;" is added; 9 stands alone, so "9;" is added; 12–13 closes the string as
    /// "12-13", giving "3-5;9;12-13". A repeated day is not consecutive, so [4,4] gives "4;4". An
    /// empty list gives "".
    /// </summary>
    private string BuildVacationsString(List<int> vacationsDays)
    {
        if (vacationsDays.Count <= 0)
        {
            return "";
        }

        string auxVacationString = string.Empty;
        int iniVacation = 0;
        int endVacation = vacationsDays[0];
        bool auxVacation = false;

        for (int i = 1; i < vacationsDays.Count; i++)
        {
            if ((endVacation + 1) == vacationsDays[i])
            {
                if (!auxVacation)
                {
                    auxVacation = true;
                    iniVacation = endVacation;
                    endVacation = vacationsDays[i];
                }
                else
                {
                    endVacation = vacationsDays[i];
                }
            }
            else
            {
                if (auxVacation)
                {
                    auxVacationString += iniVacation.ToString() + "-" + endVacation.ToString() + ";";
                    auxVacation = false;
                }
                else
                {
                    auxVacationString += endVacation.ToString() + ";";
                }
                endVacation = vacationsDays[i];
            }
        }

        if (auxVacation)
        {
            auxVacationString += iniVacation.ToString() + "-" + endVacation.ToString();
        }
        else
        {
            auxVacationString += endVacation.ToString();
        }

        return auxVacationString;
    }

    /// <summary>
    /// Must run after result has been replaced by a fresh copy of the employees, because adding a
    /// column name that already exists to a DataTable throws. It also clears and redefines the
    /// resultResume columns that the positional Rows.Add in GenerateData relies on.
    /// </summary>
    private void createGridColumns()
    {
        result.Columns.Add("gridColumnEmployee1", typeof(String));
        result.Columns.Add("gridColumnEmployee2", typeof(String));
        result.Columns.Add("gridColumnEmployee3", typeof(String));
        result.Columns.Add("gridColumnEmployee4", typeof(String));
        result.Columns.Add("gridColumnEmployee5", typeof(String));
        result.Columns.Add("gridColumnEmployee6", typeof(String));
        result.Columns.Add("gridColumnEmployee7", typeof(String));
        result.Columns.Add("gridColumnEmployee8", typeof(String));
        result.Columns.Add("gridColumnEmployee9", typeof(String));
        result.Columns.Add("gridColumnEmployee10", typeof(String));
        result.Columns.Add("gridColumnEmployee11", typeof(String));
        result.Columns.Add("gridColumnEmployee12", typeof(String));

        result.Columns.Add("vacancies", typeof(string));
        result.Columns.Add("totVacancies", typeof(string));
        result.Columns.Add("Saldo", typeof(string));
        result.Columns.Add("enjoyed", typeof(string));
        result.Columns.Add("notApproved", typeof(string));


        resultResume.Columns.Clear();
        resultResume.Columns.Add("idEmployees", typeof(String));
        resultResume.Columns.Add("number", typeof(Int32));
        resultResume.Columns.Add("name", typeof(string));

        // In GenerateData, "expected" receives the resume's "total" field, "total" receives that
        // value plus "older", and "balance" receives the computed balance.
        resultResume.Columns.Add("expected", typeof(string));
        resultResume.Columns.Add("older", typeof(string));
        resultResume.Columns.Add("total", typeof(string));
        resultResume.Columns.Add("approved", typeof(string));
        resultResume.Columns.Add("absencesYear", typeof(string));
        resultResume.Columns.Add("balance", typeof(string));
        resultResume.Columns.Add("enjoyed", typeof(string));
        resultResume.Columns.Add("absencesNextYear", typeof(string));
        resultResume.Columns.Add("rhEmployeeNumber", typeof(string));
        resultResume.Columns.Add("department", typeof(string));

    }

    private void GenerateReport()
    {
        // Covers the case where GenerateData threw before adding any rows, as well as a selection
        // that gives no employees.
        if (resultResume == null || resultResume.Rows.Count == 0)
        {
            ASPxWebDocumentViewer1.Visible = false;
            ShowAlertBox(Resources.Localization.Resx.ThereArentDataToGenerateTheReport, "Info");
            return;
        }

        int iYear = ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 10);


        // This parameter picks the report layout that includes the department; both branches
        // otherwise pass the same data and open the report the same way.
        if (TimeTrackLogic.Logic.Parameters.ParametersDto.ShowEmployeesDepartmentInAllReports)
        {
            EmployeesVacacionsResumeWithDepartmentXtraReport report = new EmployeesVacacionsResumeWithDepartmentXtraReport(TimeTrackLogic.Logic);

            report.addData(resultResume, iYear, TimeTrackLogic.Logic.EmployeeDetails.User.Username, Resources.Localization.Resx.ReportVacationsResume, TimeTrackLogic.BrandConfig);

            ASPxWebDocumentViewer1.Visible = true;
            // The report is wrapped in a cached report source before the viewer opens it.
            CachedReportSourceWeb reportPreviewModel = new CachedReportSourceWeb(report);

            ASPxWebDocumentViewer1.OpenReport(reportPreviewModel);
            return;
        }
        EmployeesVacacionsResumeXtraReport reportV1 = new EmployeesVacacionsResumeXtraReport(TimeTrackLogic.Logic);

        reportV1.addData(resultResume, iYear, TimeTrackLogic.Logic.EmployeeDetails.User.Username, Resources.Localization.Resx.ReportVacationsResume, TimeTrackLogic.BrandConfig);

        ASPxWebDocumentViewer1.Visible = true;
        CachedReportSourceWeb reportPreviewModelV1 = new CachedReportSourceWeb(reportV1);

        ASPxWebDocumentViewer1.OpenReport(reportPreviewModelV1);
        return;
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        LoadReport();
    }

    private void LoadReport()
    {
        // In demo mode, two fixed rows replace the real data and the filters are ignored, so the
        // alert tells the user the data may not match.
        if (TimeTrackLogic.Logic.Parameters.ParametersDto.PortalUseDemo)
        {
            resultResume = new DataTable();
            resultResume.Columns.Add("idEmployees", typeof(String));
            resultResume.Columns.Add("number", typeof(Int32));
            resultResume.Columns.Add("name", typeof(string));

            resultResume.Columns.Add("expected", typeof(string));
            resultResume.Columns.Add("older", typeof(string));
            resultResume.Columns.Add("total", typeof(string));
            resultResume.Columns.Add("approved", typeof(string));
            resultResume.Columns.Add("absencesYear", typeof(string));
            resultResume.Columns.Add("balance", typeof(string));
            resultResume.Columns.Add("enjoyed", typeof(string));
            resultResume.Columns.Add("absencesNextYear", typeof(string));
            resultResume.Columns.Add("rhEmployeeNumber", typeof(string));
            resultResume.Columns.Add("department", typeof(string));

            resultResume.Rows.Add("83af10a4-e22f-4436-bd5a-aa1357952787", "1000", "Demo Employee One", "22,0", "0,0", "22,0", "22,0", "0,0", "0,0", "22,0", "0,0", "", "");
            resultResume.Rows.Add("4df8fc8c-585c-44bd-a972-e556c728e050", "1001", "Demo Employee Two", "22,0", "0,0", "22,0", "22,0", "0,0", "0,0", "22,0", "0,0", "", "");

            ShowAlertBox(Resources.Localization.Resx.PortalInDemoModeTheDataPresentedMayNotComplyWithTheFiltersApplied, "Info");
        }
        else
        {
            GenerateData();
        }

        // Runs after either branch, and its own check handles an empty or null resultResume.
        GenerateReport();
    }
}
