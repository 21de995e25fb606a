/*
 * Builds a monthly work summary for one or more employees and shows it in a DevExpress grid.
 * Page_Load checks access and localizes labels. On the first request it fills the month and year
 * combos, shows or hides the department tree by role, and restores the month and year left in
 * session by the details button. GetTable calls GetWorkResume for each employee over the chosen
 * month, sums the per-row durations into DateTime accumulators and formats them as hours:minutes
 * strings. It keeps the result in the session-backed dtWorkResume, which later postbacks rebind.
 * The Consult button and month or year changes rerun the query through refreshDataView, while the
 * details button stores employee, department, month and year in session and redirects to the
 * movements page.
 */
using System;
using System.Data;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DevExpress.Web;
using time.track.logic;
using DevExpress.Data;
using DevExpress.Web.Data;
using time.track.logic.Dtos;
using System.Web.UI.WebControls.Expressions;
using time.track.logic.Resources.Localization;



public partial class EmployeeWorkResume : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // When the access check fails the handler stops here, so no labels, combos or grid data
        // are set on this request.
        if (!ValidateUserAccess(time.track.logic.Oids.idFunctionstimetrackPortalMonthResume))
        {
            return;
        }

        // Runs on every request, including callbacks and postbacks, so localized labels and the
        // grid's resources are set again each time.
        loadLanguageResources();

        // Only the first GET initializes the combos and session state; callbacks and postbacks
        // keep the user's current selections.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("MonthSummary");
           // Clearing the cached table stops results from an earlier visit being rebound by the
           // postback branch below before a new query runs.
           dtWorkResume = null;
            BuildMonthComboBox();
            InitData();
            ASPxComboBoxYear.Items.Clear();
            this.ASPxComboBoxYear.Items.AddRange(TimeTrackLogic.Logic.Parameters.Years);
            ASPxComboBoxYear.SelectedIndex = 10;
            try
            {
                // A non-empty, non-"0" employee id means ImageButtonDetails_Command stored a
                // selection before redirecting. Its month and year are restored here, and the
                // session values are reset so the restore happens only once. Any exception here is
                // swallowed and leaves the defaults set above.
                if (idEmpWorkRes != null && idEmpWorkRes != "0")
                {
                    idDepWorkRes = "0";
                    idEmpWorkRes = "0";
                    // monthWorkRes holds a 1-based month, so subtracting 1 gives the combo index;
                    // for example, month 3 selects index 2.
                    ASPxComboBoxMonth.SelectedIndex = monthWorkRes - 1;
                    ASPxComboBoxYear.SelectedIndex = ASPxComboBoxYear.Items.IndexOfText(yearWorkRes.ToString());
                    monthWorkRes = 0;
                    yearWorkRes = 0;
                }
            }
            catch
            {
            }
        }
        
        // On postbacks the grid is rebound from the session copy of the last result, so paging or
        // sorting does not call the database again.
        if (IsPostBack && dtWorkResume != null)
        {
            ASPxGridView1.KeyFieldName = "idEmployee";
            ASPxGridView1.DataSource = dtWorkResume;
            ASPxGridView1.DataBind();
        }           
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Time, Resx.MonthSummary);
        SetActiveMenuItems("ParentTime", "MonthSummary");// Aba Time é a página activa

        // Configuração de recursos do GridView
        ConfigureGridResources(ASPxGridView1);

        PageHeaderLabel.Text = Resx.MonthSummary;
        ASPxLabelDepartamento.Text = Resx.Department + ":";
        ASPxLabel3.Text = Resx.Year + ":";
        ASPxLabel000.Text = Resx.Month + ":";
        ASPxButtonConsult.Text = Resx.Consult;
    }

    private void InitData()
    {

        // Users limited to their own data get no department or employee selection; GetTable checks
        // the same flag and queries only the logged-in employee.
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            SelectionTree.TreeDeps.Visible = false;
            ASPxLabelDepartamento.Visible = false;
            SelectionTree.DdNodes.Visible = false;
        }
        else
        {
            SelectionTree.TreeDeps.Visible = true;
            ASPxLabelDepartamento.Visible = true;
            SelectionTree.DdNodes.Visible = true;
        }


    }
    private void BuildMonthComboBox()
    {

        ASPxComboBoxMonth.Items.Clear();
        this.ASPxComboBoxMonth.Items.AddRange(TimeTrackLogic.Logic.Parameters.Months);
        // The month list is taken to be in calendar order, so the current month number minus one
        // selects it.
        ASPxComboBoxMonth.SelectedIndex = DateTime.Now.Month - 1;
    }

    /// <summary>
    /// Returns one row per employee with data and also stores the table in dtWorkResume. The
    /// duration columns are strings formatted as hours:minutes, and the three Boolean columns take
    /// the employee's closed flag.
    /// </summary>
    private System.Data.DataTable GetTable()
    {

        movs = new DataTable();
        DataTable retDtbl = new DataTable();

        retDtbl.Columns.Add("idEmployee", typeof(String));
        retDtbl.Columns.Add("emplName", typeof(String));
        retDtbl.Columns.Add("minWorkHours", typeof(String));
        retDtbl.Columns.Add("efectiveWorkHours", typeof(String));
        retDtbl.Columns.Add("extraHours", typeof(String));
        retDtbl.Columns.Add("saldoHoras", typeof(String));
        retDtbl.Columns.Add("bolsa", typeof(String));
        retDtbl.Columns.Add("ignored", typeof(String));
        retDtbl.Columns.Add("lateTime", typeof(String));
        retDtbl.Columns.Add("hComp", typeof(String));
        retDtbl.Columns.Add("app", typeof(Boolean));
        retDtbl.Columns.Add("val", typeof(Boolean));
        retDtbl.Columns.Add("preApp", typeof(Boolean));
        retDtbl.Columns.Add("Aprovar", typeof(String));

        // The month combo index is 0-based, so 1 is added, and the year comes from the selected
        // item's text. A non-numeric year text would make Convert.ToInt32 throw.
        DateTime startDate = new DateTime(Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Text), ASPxComboBoxMonth.SelectedIndex + 1, 1);
        DateTime endDate = startDate.AddMonths(1);
        endDate = endDate.AddDays(-1);
        // startDate is built at midnight, so these steps leave it unchanged. endDate is first set
        // to the last day of the month at midnight, then moved forward a day and back one second,
        // so a 30-day month ends on day 30 at 23:59:59.
        startDate = startDate.AddHours(-startDate.Hour);
        startDate = startDate.AddMinutes(-startDate.Minute);
        startDate = startDate.AddMinutes(-startDate.Second);
        endDate = endDate.AddHours(-endDate.Hour);
        endDate = endDate.AddMinutes(-endDate.Minute);
        endDate = endDate.AddMinutes(-endDate.Second);
        endDate = endDate.AddDays(1);
        endDate = endDate.AddSeconds(-1);

        string empNome = "";
        bool closed = false;
        bool retActive = false;
        // The accumulators start at DateTime.MinValue, day 1 at 00:00. Each row's time of day is
        // added to them, so elapsed whole days show up in Day - 1.
        DateTime date1 = new DateTime();
        DateTime date2 = new DateTime();
        DateTime date3 = new DateTime();

        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            string tmpIdEmp = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
            // The employee id is taken from the logged-in user's details rather than from the
            // selection tree.
            var dtable = TimeTrackLogic.Logic.DbMethods.GetWorkResume(startDate, endDate, tmpIdEmp, "", false, false, false, false, false, false);

            // When the user is restricted to their own data and nothing is found, an empty table
            // is returned. In this case dtWorkResume is replaced by it and the no-data alert is shown.
            if (dtable == null || dtable.Rows.Count == 0)
            {
                dtWorkResume = retDtbl;
                ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info");
                return retDtbl;
            }

            for (int i = 0; i < dtable.Rows.Count; i++)
            {
                // Only the Hour, Minute and Second of each row's value are added; its date part is
                // ignored.
                DateTime aux1 = Convert.ToDateTime(dtable.Rows[i]["minWorkHours"]);
                date1 = date1.AddHours(aux1.Hour);
                date1 = date1.AddMinutes(aux1.Minute);
                date1 = date1.AddSeconds(aux1.Second);

                DateTime aux2 = Convert.ToDateTime(dtable.Rows[i]["efectiveWorkHours"]);
                date2 = date2.AddHours(aux2.Hour);
                date2 = date2.AddMinutes(aux2.Minute);
                date2 = date2.AddSeconds(aux2.Second);

                DateTime aux3 = Convert.ToDateTime(dtable.Rows[i]["extraHours"]);
                date3 = date3.AddHours(aux3.Hour);
                date3 = date3.AddMinutes(aux3.Minute);
                date3 = date3.AddSeconds(aux3.Second);


                empNome = dtable.Rows[i]["emplName"].ToString();
                // Both flags are overwritten on every row, so the summary row carries the closed
                // value of the last row returned.
                closed = Convert.ToBoolean(dtable.Rows[i]["closed"]);
                retActive = Convert.ToBoolean(dtable.Rows[i]["closed"]);

            }
            // Whole days in the accumulator become hours. For example, 30h15 of accumulated time
            // gives Day 2 and Hour 6, so 1*24 + 6 yields "30", and Minute 15 completes "30:15".
            string minWorkHours = (date1.Hour + (date1.Day - 1) * 24).ToString() + ":";
            if (date1.Minute < 10)
            {
                minWorkHours += "0";
            }
            minWorkHours += date1.Minute.ToString();
            string efectiveWorkHours = (date2.Hour + (date2.Day - 1) * 24).ToString() + ":";
            if (date2.Minute < 10)
            {
                efectiveWorkHours += "0";
            }
            efectiveWorkHours += date2.Minute.ToString();
            string extraHours = (date3.Hour + (date3.Day - 1) * 24).ToString() + ":";



            // Minutes below 10 get a leading zero, so 7 minutes shows as ":07" and not ":7".
            if (date3.Minute < 10 && date3.Minute >= 0)
            {
                extraHours += "0";
            }
            if ((date3.Minute < 0) && (extraHours[0] != '-'))
            {
                extraHours = "-" + extraHours + date3.Minute.ToString();
            }
            else
            {
                extraHours += date3.Minute.ToString();
            }

            // The balance is effective time minus minimum time; it goes negative when fewer hours
            // were worked than required.
            TimeSpan tmpsaldoHoras = date2 - date1;

            string saldoHoras = ConvertTimeSpanToHour(tmpsaldoHoras);

            string bolsa = "";
            string ignored = "";
            string lateTime = "";
            string hComp = "";

            // Values follow the column order. The two flags fill app and val, false fills preApp,
            // and Aprovar gets no value, so it stays DBNull.
            retDtbl.Rows.Add(
                   tmpIdEmp, empNome,
                          minWorkHours,
                          efectiveWorkHours,
                          extraHours,
                          saldoHoras,
                          bolsa,
                          ignored,
                          lateTime,
                          hComp,
                          closed,
                          retActive,
                          false
                          );

            // Keying on idEmployee lets the grid's KeyFieldName match rows. Setting the key throws
            // if two rows share an id.
            retDtbl.PrimaryKey = new DataColumn[] { retDtbl.Columns["idEmployee"] };

            dtWorkResume = retDtbl;

            if (dtWorkResume.Rows.Count == 0)
            {
                ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info");
            }

            return retDtbl;


        }

         // Each employee selected in the tree is queried on its own and yields at most one summary
         // row.
         foreach (time.track.logic.Dtos.EmployeeReportDto emp in SelectionTree.GetSelectedNodesReport())
         {

        string empId = emp.IdEmployees.ToString();

            var dtable = TimeTrackLogic.Logic.DbMethods.GetWorkResume(startDate, endDate, empId, "",false,false,false,false,false,false);

            // Employees with no data for the month are skipped and get no row; no alert is shown
            // for them individually.
            if (dtable == null || dtable.Rows.Count == 0)
            {
                continue ;
            }

            for (int i = 0; i < dtable.Rows.Count; i++)
            {
                // This uses the same accumulation as the restricted branch above, applied per
                // employee.
                DateTime aux1 = Convert.ToDateTime(dtable.Rows[i]["minWorkHours"]);
                date1 = date1.AddHours(aux1.Hour);
                date1 = date1.AddMinutes(aux1.Minute);
                date1 = date1.AddSeconds(aux1.Second);

                DateTime aux2 = Convert.ToDateTime(dtable.Rows[i]["efectiveWorkHours"]);
                date2 = date2.AddHours(aux2.Hour);
                date2 = date2.AddMinutes(aux2.Minute);
                date2 = date2.AddSeconds(aux2.Second);

                DateTime aux3 = Convert.ToDateTime(dtable.Rows[i]["extraHours"]);
                date3 = date3.AddHours(aux3.Hour);
                date3 = date3.AddMinutes(aux3.Minute);
                date3 = date3.AddSeconds(aux3.Second);


                empNome = dtable.Rows[i]["emplName"].ToString();
                closed = Convert.ToBoolean(dtable.Rows[i]["closed"]);
                retActive = Convert.ToBoolean(dtable.Rows[i]["closed"]);




            }
        // Formatting matches the restricted branch: whole days become hours and minutes are padded
        // to two digits.
        string minWorkHours = (date1.Hour + (date1.Day - 1) * 24).ToString() + ":";
            if (date1.Minute < 10)
            {
                minWorkHours += "0";
            }
            minWorkHours += date1.Minute.ToString();
            string efectiveWorkHours = (date2.Hour + (date2.Day - 1) * 24).ToString() + ":";
            if (date2.Minute < 10)
            {
                efectiveWorkHours += "0";
            }
            efectiveWorkHours += date2.Minute.ToString();
            string extraHours = (date3.Hour + (date3.Day - 1) * 24).ToString() + ":";



            if (date3.Minute < 10 && date3.Minute >= 0)
            {
                extraHours += "0";
            }
            if ((date3.Minute < 0) && (extraHours[0] != '-'))
            {
                extraHours = "-" + extraHours + date3.Minute.ToString();
            }
            else
            {
                extraHours += date3.Minute.ToString();
            }

            // This uses the same effective-minus-minimum balance as the single-employee case,
            // formatted by ConvertTimeSpanToHour.
            TimeSpan tmpsaldoHoras = date2 - date1;

            string saldoHoras = ConvertTimeSpanToHour(tmpsaldoHoras);

        string bolsa = "";
        string ignored = "";
        string lateTime = "";
        string hComp = "";

          
            retDtbl.Rows.Add(
                   empId, empNome,
                          minWorkHours,
                          efectiveWorkHours,
                          extraHours,
                          saldoHoras,
                          bolsa,
                          ignored,
                          lateTime,
                          hComp,
                          closed,
                          retActive,
                          false
                          );

            // The accumulators are reset for the next employee; without this, each row would
            // include the totals of earlier employees.
            date1 = new DateTime();
            date2 = new DateTime();
            date3 = new DateTime();

        }

        retDtbl.PrimaryKey = new DataColumn[] { retDtbl.Columns["idEmployee"] };

         dtWorkResume = retDtbl;

         // The no-data alert appears only when none of the selected employees returned any rows.
         if (dtWorkResume.Rows.Count == 0)
         {
             ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info");
         }

         return retDtbl;
    }

    /// <summary>
    /// Convert time span to a hores format 
    /// </summary>
    /// <param name="tmpsaldoHoras"></param>
    /// <returns></returns>
    private string ConvertTimeSpanToHour(TimeSpan tmpsaldoHoras)
    {
        // Builds an optional sign, then total hours, a colon and two-digit minutes, and ignores
        // seconds.
        string saldoHoras = "";

        // A TimeSpan's components share its sign, so checking any of them detects a negative span.
        // For example, -26h05m has Days -1, Hours -2 and Minutes -5.
        if ((tmpsaldoHoras.Hours < 0) || (tmpsaldoHoras.Minutes < 0) || (tmpsaldoHoras.Days < 0))
        {
            saldoHoras += "-";
        }

        // Days are folded into hours using absolute values, so the -26h05m example gives 24 + 2 =
        // 26 and the final text "-26:05".
        int hourInMinutes = Math.Abs(tmpsaldoHoras.Days * 24) + Math.Abs(tmpsaldoHoras.Hours);

        saldoHoras += hourInMinutes.ToString();
        saldoHoras += ":";

        if (Math.Abs(tmpsaldoHoras.Minutes) < 10)
        {
            saldoHoras += "0";
        }

        saldoHoras += Math.Abs(tmpsaldoHoras.Minutes).ToString();

        return saldoHoras;

       
    }

    /// <summary>
    /// Requeries through GetTable, which also refreshes dtWorkResume, binds the result with
    /// idEmployee as key, and sorts it by employee name in ascending order.
    /// </summary>
    protected void refreshDataView()
    {
        DataTable dt1;
        dt1 = GetTable();
        this.ASPxGridView1.DataSource = dt1;
        ASPxGridView1.KeyFieldName = "idEmployee";
        ASPxGridView1.DataBind();

        this.ASPxGridView1.SortBy(ASPxGridView1.Columns["emplName"], ColumnSortOrder.Ascending);
    }

    /// <summary>
    /// For the listed Boolean fields, the text "true" or "false" in any letter case is shown as
    /// localized Yes or No. Any other value, and any other field, keeps its default display text.
    /// </summary>
    private void GridView_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        switch (e.Column.FieldName)
        {

            case "fault":
                if (e.Value.ToString().ToLower() == "false")
                {
                    e.DisplayText = Resx.No;
                }
                if (e.Value.ToString().ToLower() == "true")
                {
                    e.DisplayText = Resx.Yes;
                }
                break;

            case "late":
                if (e.Value.ToString().ToLower() == "false")
                {
                    e.DisplayText = Resx.No;
                }
                if (e.Value.ToString().ToLower() == "true")
                {
                    e.DisplayText = Resx.Yes;
                }
                break;

            case "isento":
                if (e.Value.ToString().ToLower() == "false")
                {
                    e.DisplayText = Resx.No;
                }
                if (e.Value.ToString().ToLower() == "true")
                {
                    e.DisplayText = Resx.Yes;
                }
                break;

            case "changedSchedule":
                if (e.Value.ToString().ToLower() == "false")
                {
                    e.DisplayText = Resx.No;
                }
                if (e.Value.ToString().ToLower() == "true")
                {
                    e.DisplayText = Resx.Yes;
                }
                break;


            case "isOnAbsences":
                if (e.Value.ToString().ToLower() == "false")
                {
                    e.DisplayText = Resx.No;
                }
                if (e.Value.ToString().ToLower() == "true")
                {
                    e.DisplayText = Resx.Yes;
                }
                break;

            case "isOnVacancies":
                if (e.Value.ToString().ToLower() == "false")
                {
                    e.DisplayText = Resx.No;
                }
                if (e.Value.ToString().ToLower() == "true")
                {
                    e.DisplayText = Resx.Yes;
                }
                break;

            
           
        }
    }

    /// <summary>
    /// Writes an audit entry in four languages before refreshing the grid, so each consult is
    /// recorded even when it returns no data.
    /// </summary>
    protected void ButtonLoad_Click(object sender, EventArgs e)
    {
        // Audit trail
        string langPT = time.track.logic.Shared.Rm_GetString("ConsultEditMovements", "PT");
        string langEN = time.track.logic.Shared.Rm_GetString("ConsultEditMovements", "EN");
        string langFR = time.track.logic.Shared.Rm_GetString("ConsultEditMovements", "FR");
        string langES = time.track.logic.Shared.Rm_GetString("ConsultEditMovements", "ES");


        // The localized template receives the page title, the selection tree's text, and the
        // selected month and year as its four arguments.
        string auditPT = String.Format(langPT, time.track.logic.Shared.Rm_GetString("MonthSummary", "PT"), SelectionTree.DdNodes.Text, ASPxComboBoxMonth.SelectedItem.Text, ASPxComboBoxYear.SelectedItem.Text);
        string auditEN = String.Format(langEN, time.track.logic.Shared.Rm_GetString("MonthSummary", "EN"), SelectionTree.DdNodes.Text, ASPxComboBoxMonth.SelectedItem.Text, ASPxComboBoxYear.SelectedItem.Text);
        string auditFR = String.Format(langFR, time.track.logic.Shared.Rm_GetString("MonthSummary", "FR"), SelectionTree.DdNodes.Text, ASPxComboBoxMonth.SelectedItem.Text, ASPxComboBoxYear.SelectedItem.Text);
        string auditES = String.Format(langES, time.track.logic.Shared.Rm_GetString("MonthSummary", "ES"), SelectionTree.DdNodes.Text, ASPxComboBoxMonth.SelectedItem.Text, ASPxComboBoxYear.SelectedItem.Text);

        // The audit is attributed to the logged-in user's id.
        var idUser = TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString();
        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", auditPT, auditEN, auditFR, auditES, idUser, "Portal");

        //refresh dataview and update datatable
        refreshDataView();
    }

    /// <summary>
    /// The command argument carries the clicked row's employee id. The current month and year
    /// selection is passed along with it.
    /// </summary>
    protected void ImageButtonDetails_Command(object sender, CommandEventArgs e)
    {
        // month and year must be selected 

        string idEmp = e.CommandArgument.ToString();

        // The department defaults to "0" when the employee lookup returns nothing.
        DataTable dt = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmp, false);
        string depId = "0";
        if (dt != null && dt.Rows.Count > 0)
        {
            depId = dt.Rows[0]["idDepartment"].ToString();
        }

        int month = ASPxComboBoxMonth.SelectedIndex + 1;
        int year = Convert.ToInt32(ASPxComboBoxYear.SelectedItem.Text);

        // These session values let Page_Load restore this month and year when the user comes back
        // to this page.
        idEmpWorkRes = idEmp;
        idDepWorkRes = depId;
        monthWorkRes = month;
        yearWorkRes = year;
        Page.Response.Redirect("../Attendance/EmployeeMovements.aspx");

    }

    /// <summary>
    /// Changing the month reruns the query at once, so the grid always matches the combos.
    /// </summary>
    protected void ASPxComboBoxMonth_SelectedIndexChanged(object sender, EventArgs e)
    {
        // update data
        refreshDataView();

    }

    /// <summary>
    /// Changing the year reruns the query in the same way as a month change.
    /// </summary>
    protected void ASPxComboBoxYear_SelectedIndexChanged(object sender, EventArgs e)
    {
        // update data
        refreshDataView();

    }






}
