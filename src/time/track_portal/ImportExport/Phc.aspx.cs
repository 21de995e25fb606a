/*
 * Lets a user pick employees, a date range and an export type, then gathers their extra hours and
 * absences into a table held in session, shows it in a grid and writes it as a fixed-width text
 * file for download. The first load builds the empty table and sets the dates from the user's
 * saved filters, and later postbacks rebind the grid from that same table. The consult button
 * clears and refills the table through loadData and AddEmployeeExtraHoursAndAbsences. The create
 * button turns each row into one line of the file in BuildConfFile1. Each of the three actions
 * also writes a system audit entry in four languages.
 */
using DataLayer;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.utils;
using System;
using System.Data;
using System.IO;
using System.Web.UI;

namespace time.track_portal.ImportExport
{
    public class Phc : BasePageExtended
    {
        /// <summary>
        /// Kept in session so the rows survive the postbacks between consulting and creating the
        /// file. The getter returns null until BuildFinalTable runs on the first load, and
        /// Session.Add replaces any earlier value under the same key.
        /// </summary>
        public DataTable _finalresult2 { get { return (DataTable)Session["_finalresult2"]; } set { Session.Add("_finalresult2", value); } }
        protected UpdatePanel UpdatePanel1;
        protected DevExpress.Web.ASPxImage PageHeaderImage;
        protected DevExpress.Web.ASPxLabel PageHeaderLabel;
        protected DevExpress.Web.ASPxButton ButtonImport;
        protected DevExpress.Web.ASPxLabel ASPxLabel2;
        protected SelectionTree SelectionTree;
        protected DevExpress.Web.ASPxLabel ASPxLabel5;
        protected DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
        protected DevExpress.Web.ASPxLabel ASPxLabel1;
        protected DevExpress.Web.ASPxDateEdit ASPxDateEdit2;
        protected DevExpress.Web.ASPxLabel ASPxLabel3;
        protected DevExpress.Web.ASPxRadioButtonList ASPxRadioButtonList1;
        protected DevExpress.Web.ASPxGridView ASPxGridView1;
        protected DevExpress.Web.ASPxButton ButtonCreate;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The module flag passed in is true when the logic reports a cloud setup; otherwise it
            // is the licence's export flag, and false when the logic or licence is null. A failed
            // check returns before any label, audit or data work.
            if (!ValidateUserAccess(moduleExportation: !(TimeTrackLogic?.IsCloud() ?? false) ? (TimeTrackLogic?.fLicence?.ModuleExportation ?? false) : true))
            {
                return;
            }

            // Runs on every request, first load and postback alike, so the breadcrumb, menu,
            // labels and radio texts are set each time.
            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                var textPT = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"),
                    time.track.logic.Shared.Rm_GetString("PhcManagementSoftware", "PT"));
                var textEN = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"),
                    time.track.logic.Shared.Rm_GetString("PhcManagementSoftware", "EN"));
                var textFR = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"),
                    time.track.logic.Shared.Rm_GetString("PhcManagementSoftware", "FR"));
                var textES = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"),
                    time.track.logic.Shared.Rm_GetString("PhcManagementSoftware", "ES"));

                // The audit texts are built from the same resource keys in each of the four
                // languages, so every language gets its own entry text.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", textPT, textEN,
                    textFR, textES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // Restores the range last consulted, because ButtonImport_Click stores the chosen
                // dates back into these same properties.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                // Creates the empty session table that the consult and create buttons later fill
                // and read.
                LoadInitialData();
            }
            else if(_finalresult2 != null)
            {
                // On postbacks and callbacks the grid is rebound from the session table, so it
                // keeps showing the last consulted rows. Binding is skipped when the session holds
                // no table.
                ASPxGridView1.DataSource = _finalresult2;
                ASPxGridView1.DataBind();
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.ImportExport, Resx.PhcManagementSoftware);
            SetActiveMenuItems("ParentImportExport", "PHCfile");

            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = Resx.PhcManagementSoftware;

            ASPxLabel3.Text = Resx.ExportType + ":";
            // Item order must match the values tested in AddEmployeeExtraHoursAndAbsences and BuildConfFile1: 0 = all,
            // 1 = extra hours, 2 = absences.
            ASPxRadioButtonList1.Items[0].Text = Resx.AllM;
            ASPxRadioButtonList1.Items[1].Text = Resx.ExtraHours;
            ASPxRadioButtonList1.Items[2].Text = Resx.Absences;
            ASPxLabel1.Text = Resx.EndDate + ":";

            ASPxLabel5.Text = Resx.StartDate + ":";
            ASPxLabel2.Text = Resx.Employees + ":";
            ButtonImport.Text = Resx.Consult;
            ButtonCreate.Text = Resx.CreateFile;
        }

        private void LoadInitialData()
        {
            BuildFinalTable();
        }

        /// <summary>
        /// Column names are read by AddEmployeeExtraHoursAndAbsences, by the grid and by the file writer. Renaming one
        /// means changing all three.
        /// </summary>
        private void BuildFinalTable()
        {
            // Replaces any earlier table in session. Every column is a string because values are
            // stored already formatted for the file: dates as yyyy-MM-dd, extra-hours quantities
            // with one decimal and factors with six.
            _finalresult2 = new DataTable();
            _finalresult2.Columns.Add("company", typeof(System.String));
            _finalresult2.Columns.Add("numberEmployee", typeof(System.String));
            _finalresult2.Columns.Add("nameEmployee", typeof(System.String));
            _finalresult2.Columns.Add("date", typeof(System.String));
            _finalresult2.Columns.Add("type", typeof(System.String));
            _finalresult2.Columns.Add("quantity", typeof(System.String));
            _finalresult2.Columns.Add("factor", typeof(System.String));
            _finalresult2.Columns.Add("code", typeof(System.String));
            _finalresult2.Columns.Add("codeDepartment", typeof(System.String));
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Equal dates are allowed; only an end before the start is rejected, and this happens
            // before any filter or table changes.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }
            // Saved so that the next first load of the page starts from this range.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Clear drops the rows but keeps the columns, so each consult starts empty. It relies
            // on the table built on the first load.
            _finalresult2.Clear();

            // The ConsultPhc text receives, in order, the page name, the chosen export type, the
            // selected nodes' text and the two dates as typed.
            var textPT = string.Format(time.track.logic.Shared.Rm_GetString("ConsultPhc", "PT"),
                new object[] { time.track.logic.Shared.Rm_GetString("PhcManagementSoftware", "PT"),
                    ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text,
                    ASPxDateEdit1.Text, ASPxDateEdit2.Text});
            var textEN = string.Format(time.track.logic.Shared.Rm_GetString("ConsultPhc", "EN"),
                new object[] { time.track.logic.Shared.Rm_GetString("PhcManagementSoftware", "EN"),
                    ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text,
                    ASPxDateEdit1.Text, ASPxDateEdit2.Text});
            var textFR = string.Format(time.track.logic.Shared.Rm_GetString("ConsultPhc", "FR"),
                new object[] { time.track.logic.Shared.Rm_GetString("PhcManagementSoftware", "FR"),
                    ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text,
                    ASPxDateEdit1.Text, ASPxDateEdit2.Text });
            var textES = string.Format(time.track.logic.Shared.Rm_GetString("ConsultPhc", "ES"),
                new object[] { time.track.logic.Shared.Rm_GetString("PhcManagementSoftware", "ES"),
                    ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text,
                    ASPxDateEdit1.Text, ASPxDateEdit2.Text });

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", textPT, textEN,
               textFR, textES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            loadData();
            // An empty result is still bound, so the grid is cleared as well as the alert being
            // shown.
            if (_finalresult2.Rows.Count == 0)
            {
                ShowAlertBox(Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info");
            }
            ASPxGridView1.DataSource = _finalresult2;
            ASPxGridView1.DataBind();
        }


        private void loadData()
        {

            // Rows are appended employee by employee, each employee's extra hours coming before
            // their absences.
            foreach (var item in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeExtraHoursAndAbsences(item.IdEmployees.ToString());
            }

        }

        /// <summary>
        /// For one employee, appends to the session table the extra hours (type "02"), the absences
        /// (type "01") or both, depending on the radio value. The two parts sit in separate try
        /// blocks, so a failure in one is logged and the other still runs. includeAll is declared
        /// outside both blocks so the absences part can see it.
        /// </summary>
        private void AddEmployeeExtraHoursAndAbsences(string idEmployee)
        {
            bool includeAll = false;
            try
            {

                // Value "0" (all) sets includeAll, which makes both of the following blocks run.
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("0") == 0)
                    includeAll = true;
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("1") == 0 || includeAll)
                {
                    DataTable extraHoursList = null;
                    // The end bound is the end day plus one day minus one second, which is
                    // 23:59:59 of the end day, so the whole end day is included.
                    extraHoursList = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));

                    if (extraHoursList != null && extraHoursList.Rows.Count > 0)
                    {

                        // Stays 0 when the employee has no minExtraHoursToExport parameter or when
                        // reading it fails, and 0 turns the threshold off below.
                        int minExtraHoursToGetExport = 0;
                        try
                        {
                            DataTable data = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(idEmployee);
                            if (data != null && data.Rows.Count > 0)
                            {
                                for (int i = 0; i < data.Rows.Count; i++)
                                {
                                    // If the parameter name appears more than once, the last
                                    // matching row wins.
                                    if (data.Rows[i]["name"].ToString() == "minExtraHoursToExport")
                                    {
                                        minExtraHoursToGetExport = Convert.ToInt32(data.Rows[i]["value"]);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            time.track.utils.Shared.Log.Error("", ex);
                        }

                        for (int i = 0; i < extraHoursList.Rows.Count; i++)
                        {

                            // For types where this check returns false, the row is kept only when
                            // GetWorkResume returns at least one row for the same day. A null
                            // result counts as zero rows, and the row is then skipped.
                            if (!SharedUtils.IsTypeExtraHoursToIgnoreApproved(extraHoursList.Rows[i]["idTypeExtraHours"].ToString()))
                            {
                                if ((TimeTrackLogic.Logic.DbMethods.GetWorkResume(Convert.ToDateTime(extraHoursList.Rows[i]["date"]).Date, Convert.ToDateTime(extraHoursList.Rows[i]["date"]).Date.AddDays(1).AddSeconds(-1), idEmployee, "", false, false, true, true)?.Rows.Count ?? 0) == 0)
                                {
                                    continue;
                                }
                            }
                            // qnt keeps the raw quantity text unless the threshold below replaces
                            // it.
                            string qnt = extraHoursList.Rows[i]["quantity"].ToString();

                            //Verificar se tem o parametro
                            if (minExtraHoursToGetExport > 0)
                            {
                                try
                                {
                                    // Only the part above the threshold is exported. With a
                                    // threshold of 2, a quantity of 3.5 becomes "1.50" and then
                                    // 1.5 below. A quantity of 1.5 is skipped, and exactly 2 gives
                                    // a difference of 0 and is skipped too.
                                    double extraHourQnt = SharedUtils.GetDouble(extraHoursList.Rows[i]["quantity"], 0);
                                    if (minExtraHoursToGetExport > extraHourQnt)
                                    {
                                        continue;
                                    }
                                    double diff = extraHourQnt - minExtraHoursToGetExport;
                                    if (diff > 0)
                                    {
                                        qnt = string.Format("{0:0.00}", diff);
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // If parsing fails here, the row goes on with its unchanged
                                    // quantity text.
                                    time.track.utils.Shared.Log.Error("", ex);
                                }
                            }

                            // The HR number is preferred. When it is blank after trimming, the
                            // number column is used instead, untrimmed.
                            string numberEmpl = extraHoursList.Rows[i]["rhEmployeeNumber"].ToString().Trim();
                            if (extraHoursList.Rows[i]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                            {
                                numberEmpl = extraHoursList.Rows[i]["number"].ToString();
                            }

                            double quantity = 0;
                            try
                            {
                                // Rounded to one decimal and written with one, as the absences
                                // below: 1.47 becomes 1.5, shown as "1.5". Small values such as
                                // 0.04 round to 0 and are dropped below.
                                quantity = Math.Round(SharedUtils.GetDouble(qnt, 0), 1);
                            }
                            catch (Exception ex)
                            {
                                time.track.utils.Shared.Log.Error("", ex);
                            }

                            double factor = 0;
                            try
                            {
                                // Rounded to six decimals to match the "0.000000" text stored
                                // below. For example, 1.5 becomes "1.500000", which the file
                                // writer turns into 0001500000.
                                factor = Math.Round(SharedUtils.GetDouble(extraHoursList.Rows[i]["factor"].ToString(), 0), 6);
                            }
                            catch (Exception ex)
                            {
                                time.track.utils.Shared.Log.Error("", ex);
                            }

                            // A row whose rounded quantity is 0 or less produces no table row.
                            if (quantity > 0)
                            {
                                // Rows.Add() appends an empty row, and each field is then set on
                                // the last row by index.
                                _finalresult2.Rows.Add();
                                // The company value is the notes column passed through
                                // CryptorEngine.Decrypt.
                                _finalresult2.Rows[_finalresult2.Rows.Count - 1]["company"] = CryptorEngine.Decrypt(extraHoursList.Rows[i]["notes"].ToString());
                                _finalresult2.Rows[_finalresult2.Rows.Count - 1]["numberEmployee"] = numberEmpl;
                                _finalresult2.Rows[_finalresult2.Rows.Count - 1]["nameEmployee"] = extraHoursList.Rows[i]["emplName"];
                                _finalresult2.Rows[_finalresult2.Rows.Count - 1]["date"] = Convert.ToDateTime(extraHoursList.Rows[i]["date"]).ToString("yyyy-MM-dd");
                                _finalresult2.Rows[_finalresult2.Rows.Count - 1]["type"] = "02";
                                _finalresult2.Rows[_finalresult2.Rows.Count - 1]["quantity"] = quantity.ToString("0.0");
                                _finalresult2.Rows[_finalresult2.Rows.Count - 1]["factor"] = factor.ToString("0.000000");
                                _finalresult2.Rows[_finalresult2.Rows.Count - 1]["code"] = extraHoursList.Rows[i]["code"];
                                _finalresult2.Rows[_finalresult2.Rows.Count - 1]["codeDepartment"] = extraHoursList.Rows[i]["departmentCode"];
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Adding GetEmployeeDatePeriodExtraHours PHC Soft", ex);
            }

            try
            {
                // The absences part runs for value "2" or when includeAll was set above. If
                // reading the radio value threw in the first block, includeAll is still false
                // here.
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("2") == 0 || includeAll)
                {
                    DataTable absenteeismList = null;
                    // Uses the same whole-day range as the extra hours.
                    absenteeismList = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), true);

                    if (absenteeismList != null && absenteeismList.Rows.Count > 0)
                    {
                        if (absenteeismList != null && absenteeismList.Rows.Count > 0)
                        {
                            for (int i = 0; i < absenteeismList.Rows.Count; i++)
                            {
                                // TimeSpan normalises the parts, so 1 hour and 90 minutes become
                                // 2:30. Rows totalling zero minutes or less are skipped.
                                TimeSpan time = new TimeSpan(Convert.ToInt32(absenteeismList.Rows[i]["hours"]), Convert.ToInt32(absenteeismList.Rows[i]["minutes"]), 0);
                                if (time.TotalMinutes > 0)
                                {
                                    string numberEmpl = absenteeismList.Rows[i]["rhEmployeeNumber"].ToString().Trim();
                                    if (absenteeismList.Rows[i]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                                    {
                                        numberEmpl = absenteeismList.Rows[i]["number"].ToString();
                                    }

                                    string quantity = "";
                                    // Whole hours get ",0". From 1 to 30 minutes rounds up to the
                                    // half hour, and more than 30 rounds up to the next hour. So
                                    // 2:00 gives "2,0", both 2:10 and 2:30 give "2,5", and 2:45
                                    // gives "3,0". The comma here is literal text.
                                    if (time.Minutes != 0)
                                    {
                                        if (time.Minutes > 30)
                                            quantity = ((int)time.TotalHours + 1).ToString() + ",0";
                                        else
                                            quantity = ((int)time.TotalHours).ToString() + ",5";
                                    }
                                    else
                                    {
                                        quantity = ((int)time.TotalHours).ToString() + ",0";
                                    }

                                    _finalresult2.Rows.Add();
                                    _finalresult2.Rows[_finalresult2.Rows.Count - 1]["company"] = CryptorEngine.Decrypt(absenteeismList.Rows[i]["notes"].ToString());
                                    _finalresult2.Rows[_finalresult2.Rows.Count - 1]["numberEmployee"] = numberEmpl;
                                    _finalresult2.Rows[_finalresult2.Rows.Count - 1]["nameEmployee"] = absenteeismList.Rows[i]["emplName"];
                                    // Absences are dated by their start date only, so an absence
                                    // is exported as one row on its first day.
                                    _finalresult2.Rows[_finalresult2.Rows.Count - 1]["date"] = Convert.ToDateTime(absenteeismList.Rows[i]["startDate"]).ToString("yyyy-MM-dd");
                                    _finalresult2.Rows[_finalresult2.Rows.Count - 1]["type"] = "01";
                                    _finalresult2.Rows[_finalresult2.Rows.Count - 1]["quantity"] = quantity;
                                    // Absences carry a zero factor, which the file writer turns
                                    // into 0000000000. Their code comes from codeReason rather
                                    // than code.
                                    _finalresult2.Rows[_finalresult2.Rows.Count - 1]["factor"] = "0.000000";
                                    _finalresult2.Rows[_finalresult2.Rows.Count - 1]["code"] = absenteeismList.Rows[i]["codeReason"];
                                    _finalresult2.Rows[_finalresult2.Rows.Count - 1]["codeDepartment"] = absenteeismList.Rows[i]["departmentCode"];
                                }
                            }
                        }
                    }

                    absenteeismList = null;
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Adding GetEmployeeDatePeriodAbsences PHC Soft", ex);
            }

        }


        /// <summary>
        /// Refuses to write when the table has no rows; the table read here is the one built on the
        /// first load.
        /// </summary>
        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            if (_finalresult2.Rows.Count == 0)
            {
                ShowAlertBox(Resx.TheTableHasNoData, "Error");
                return;
            }
            BuildConfFile1();
        }


        /// <summary>
        /// Writes one fixed-width line per table row to a new file under DownloadsPath, then opens
        /// its download URL in a new browser window. Errors inside the writing part are logged and
        /// shown, and the writer is closed afterwards. Errors before that point, such as when
        /// creating the file, go to the outer catch.
        /// </summary>
        private void BuildConfFile1()
        {
            try
            {
                var textPT = string.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "PT"), "PHC");
                var textEN = string.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "EN"), "PHC");
                var textFR = string.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "FR"), "PHC");
                var textES = string.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "ES"), "PHC");

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", textPT, textEN,
                    textFR, textES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");


                // The name carries the minute and a unique suffix, so two exports of the same type
                // in the same minute get different names.
                string fileName = "PHC_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm") + "_" + Guid.NewGuid().ToString("N") + ".txt";

                // The radio value picks a prefix: 1 adds the ExtraHrs text without spaces, 2 adds
                // the Absences text, and 0 leaves the name as built.
                switch (Convert.ToInt32(ASPxRadioButtonList1.Value))
                {
                    case 1:
                        fileName = Resx.ExtraHrs.Replace(" ", "") + fileName;
                        break;
                    case 2:
                        fileName = Resx.Absences + fileName;
                        break;
                    default:
                        break;
                }

                string downloadPath = Path.Combine(TimeTrackLogic.DownloadsPath, fileName);
                // Makes sure the folder of the download path exists before File.CreateText opens
                // the file.
                time.track.logic.Utils.EnsureDirectoryExists(downloadPath);
                StreamWriter sw = File.CreateText(downloadPath);

                try
                {

                    string csvLine;

                    // This is the grid's data source, which Page_Load set from the session table
                    // on this postback. Quantity and factor are read from it, and the other fields
                    // from _finalresult2, both by the same row index.
                    DataTable csvrows = ASPxGridView1.DataSource as DataTable;
                    for (int i = 0; i < _finalresult2.Rows.Count; i++)
                    {
                        csvLine = "";

                        // The company is forced to exactly 3 characters. Longer values keep the
                        // first three, and shorter ones are left-padded with zeros, so "7" becomes
                        // "007".
                        string company = _finalresult2.Rows[i]["company"].ToString();
                        while (company.Length > 3)
                        {
                            company = company.Substring(0, 3);
                        }
                        while (company.Length < 3)
                        {
                            company = "0" + company;
                        }
                        csvLine += company;

                        csvLine += " ";

                        // Left-padded with zeros to at least 11 characters and never cut, so "123"
                        // becomes "00000000123".
                        string numberEmployee = _finalresult2.Rows[i]["numberEmployee"].ToString();
                        while (numberEmployee.Length < 11)
                        {
                            numberEmployee = "0" + numberEmployee;
                        }
                        csvLine += numberEmployee;

                        csvLine += " ";

                        // The name is forced to exactly 20 characters, cut when longer and padded
                        // on the right with spaces when shorter.
                        string nameEmployee = _finalresult2.Rows[i]["nameEmployee"].ToString();
                        while (nameEmployee.Length > 20)
                        {
                            nameEmployee = nameEmployee.Substring(0, 20);
                        }
                        while (nameEmployee.Length < 20)
                        {
                            nameEmployee += " ";
                        }
                        csvLine += nameEmployee;

                        csvLine += " ";

                        // The date is already yyyy-MM-dd (10 characters), and the type that
                        // follows is "01" or "02".
                        csvLine += _finalresult2.Rows[i]["date"].ToString();

                        csvLine += " ";

                        csvLine += _finalresult2.Rows[i]["type"].ToString();

                        csvLine += " ";

                        // Both separators are removed, so only the digits remain, left-padded to
                        // 10: the quantity in tenths of an hour, "1.5" becomes "0000000015", and
                        // "3,0" becomes "30" and then "0000000030".
                        string quantity = csvrows.Rows[i]["quantity"].ToString().Replace(",", "").Replace(".", "");
                        while (quantity.Length< 10)
                        {
                            quantity = "0" + quantity;
                        }
                        csvLine += quantity;

                        csvLine += " ";

                        // The factor gets the same digit stripping: "1.500000" becomes "1500000"
                        // and then "0001500000", and the absences' "0.000000" becomes all zeros.
                        string factor = csvrows.Rows[i]["factor"].ToString().Replace(",", "").Replace(".", "");
                        while (factor.Length < 10)
                        {
                            factor = "0" + factor;
                        }
                        csvLine += factor;

                        csvLine += " ";

                        // Left-padded with zeros to at least 3 characters and not cut, so "5"
                        // becomes "005".
                        string code = _finalresult2.Rows[i]["code"].ToString();
                        while (code.Length < 3)
                        {
                            code = "0" + code;
                        }
                        csvLine += code;

                        csvLine += " ";

                        // Right-padded with spaces to at least 24 characters and not cut.
                        string codeDepartment = _finalresult2.Rows[i]["codeDepartment"].ToString();
                        while (codeDepartment.Length < 24)
                        {
                            codeDepartment = codeDepartment + " ";
                        }
                        csvLine += codeDepartment;

                        // Every line, including its last field, ends with one trailing space.
                        csvLine += " ";

                        sw.WriteLine(csvLine);
                        csvLine = string.Empty;
                    }

                    // The download link is offered only if the file is found on disk at this
                    // point.
                    var file = new FileInfo(downloadPath);
                    if (file.Exists)
                    {
                        var fileDownloadUrl = TimeTrackLogic.DownloadsUrl + file.Name;
                        // The startup script runs in the browser after this response and opens the
                        // file's URL in a new tab.
                        ScriptManager.RegisterStartupScript(Page, GetType(), "OpenWindow", "window.open('" + fileDownloadUrl + "','_blank');", true);
                    }

                    ShowAlertBox(Resx.FileCreatedSuccess, "Success");
                    csvrows?.Dispose();
                }
                catch (Exception ex)
                {
                    time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
                    ShowAlertBox(Resx.ErrorCreatingFile, "Error");
                }
                // Closes the writer whether or not the writing part failed, since that failure is
                // caught just above.
                sw?.Close();
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
                ShowAlertBox(Resx.ErrorCreatingFile, "Error");
            }
        }

    }
}
