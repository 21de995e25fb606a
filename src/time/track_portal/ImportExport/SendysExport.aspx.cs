/*
 * Builds a list of absences for a chosen set of employees and dates and writes it as a
 * comma-separated Sendys text file for download. Two session tables with the same column order are
 * filled row by row. _finalresult13 holds raw digit flags and is the source of the file, while
 * _finalresultForm10 holds the same rows with the flags turned into words for the grid.
 * LoadInitialData creates both tables on the first visit, ButtonImport_Click clears and refills
 * them, and ButtonCreate_Click writes the file from _finalresult13. Page views, consults and
 * exports are each recorded as a system audit in four languages.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using DevExpress.Web;
using time.track_portal;


namespace time.track_portal.ImportExport
{
    public class SendysExport : BasePageExtended
    {
        /// <summary>
        /// Session-held file table. Session.Add replaces any earlier value, and the table is null
        /// until the page's first visit in this session creates it.
        /// </summary>
        public DataTable _finalresult13 { get { return (DataTable)Session["_finalresult13"]; } set { Session.Add("_finalresult13", value); } }
        /// <summary>
        /// Session-held display table, bound to the grid right after a consult.
        /// </summary>
        public DataTable _finalresultForm10 { get { return (DataTable)Session["_finalresultForm10"]; } set { Session.Add("_finalresultForm10", value); } }
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::DevExpress.Web.ASPxImage PageHeaderImage;
        protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
        protected global::DevExpress.Web.ASPxButton ButtonImport;
        protected global::DevExpress.Web.ASPxLabel ASPxLabel2;
        protected global::SelectionTree SelectionTree;
        protected global::DevExpress.Web.ASPxLabel ASPxLabel5;
        protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
        protected global::DevExpress.Web.ASPxLabel ASPxLabel1;
        protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit2;
        protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
        protected global::DevExpress.Web.ASPxButton ButtonCreate;

        protected void Page_Load(object sender, EventArgs e)
        {
            // In the cloud, access is passed as allowed. Elsewhere it follows the export-module
            // licence flag, with a missing object counted as no access. On failure the load stops
            // here.
            if (!ValidateUserAccess(null, !(TimeTrackLogic?.IsCloud() ?? false) ? (TimeTrackLogic?.fLicence?.ModuleExportation ?? false) : true)) return;

            loadLanguageResources();
            if (!IsCallback && !IsPostBack)
            {
                // The pickers reopen with the filter dates that ButtonImport_Click saved last
                // time.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
                // The same message is built in PT, EN, FR and ES so the audit entry can be shown
                // in each language, with the page-name resource filling the format's placeholder.
                var pPT = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), time.track.logic.Shared.Rm_GetString("SendysExportMoviments", "PT"));
                var pEN = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), time.track.logic.Shared.Rm_GetString("SendysExportMoviments", "EN"));
                var pFR = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), time.track.logic.Shared.Rm_GetString("SendysExportMoviments", "FR"));
                var pES = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), time.track.logic.Shared.Rm_GetString("SendysExportMoviments", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pPT, pEN, pFR, pES, "" + TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                // Creates both empty tables in session. Without this first-visit step, the Clear
                // calls in ButtonImport_Click have no table to work on.
                LoadInitialData();
            }
            else
            {
                // On postbacks the grid is rebound to the file table, not the display table that a
                // consult binds. BuildConfFile1 reads its durations from whatever this leaves as
                // the grid's DataSource.
                if (_finalresult13 != null)
                {
                    ASPxGridView1.DataSource = _finalresult13;
                    ASPxGridView1.DataBind();
                }
             }
        }
        private void loadLanguageResources()
        {
            // Breadcrumb, active menu and the shared grid texts are set before the page's own
            // labels.
            UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.ImportExport, "SendysExportMoviments");
            SetActiveMenuItems("ParentImportExport", time.track.logic.Resources.Localization.Resx.SendysExportMoviments);
            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = time.track.logic.Resources.Localization.Resx.SendysExportMoviments;
            ASPxLabel1.Text = time.track.logic.Resources.Localization.Resx.EndDate + ":";
            ASPxLabel5.Text = time.track.logic.Resources.Localization.Resx.StartDate + ":";
            ASPxLabel2.Text = time.track.logic.Resources.Localization.Resx.Employees + ":";
            ButtonImport.Text = time.track.logic.Resources.Localization.Resx.Consult;
            ButtonCreate.Text = time.track.logic.Resources.Localization.Resx.CreateFile;

        }

        private void LoadInitialData()
        {
            BuildFinalTable();
        }
        /// <summary>
        /// Both tables get twelve string columns in one order, so any value written into them,
        /// numbers included, is kept as text. Replacing the session values here discards any
        /// earlier results for this session.
        /// </summary>
        private void BuildFinalTable()
        {
            _finalresult13 = new DataTable();

            _finalresult13.Columns.Add("HorasFaltas", typeof(string));
            _finalresult13.Columns.Add("Funcionario", typeof(string));
            _finalresult13.Columns.Add("Data", typeof(string));
            _finalresult13.Columns.Add("Codigo", typeof(string));
            _finalresult13.Columns.Add("Duracao", typeof(string));

            _finalresult13.Columns.Add("Horas", typeof(string));
            // The two tables spell these columns differently ("Subs." here, "Sub." in the form
            // table). The ItemArray copy in AddEmployeeAbsences goes by position, so the column order must
            // stay the same in both.
            _finalresult13.Columns.Add("Subs.Alimentacao", typeof(string));
            _finalresult13.Columns.Add("Subs.Turno", typeof(string));
            _finalresult13.Columns.Add("ExcluiEstatisticas", typeof(string));
            _finalresult13.Columns.Add("ExcluiProcessamento", typeof(string));
            _finalresult13.Columns.Add("Departamento", typeof(string));
            _finalresult13.Columns.Add("SubDepartamento", typeof(string));


            _finalresultForm10 = new DataTable();

            _finalresultForm10.Columns.Add("HorasFaltas", typeof(string));
            _finalresultForm10.Columns.Add("Funcionario", typeof(string));
            _finalresultForm10.Columns.Add("Data", typeof(string));
            _finalresultForm10.Columns.Add("Codigo", typeof(string));
            _finalresultForm10.Columns.Add("Duracao", typeof(string));
            _finalresultForm10.Columns.Add("Horas", typeof(string));
            _finalresultForm10.Columns.Add("Sub.Alimentacao", typeof(string));
            _finalresultForm10.Columns.Add("Sub.Turno", typeof(string));
            _finalresultForm10.Columns.Add("ExcluiEstatisticas", typeof(string));
            _finalresultForm10.Columns.Add("ExcluiProcessamento", typeof(string));
            _finalresultForm10.Columns.Add("Departamento", typeof(string));
            _finalresultForm10.Columns.Add("SubDepartamento", typeof(string));

        }
        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Equal dates pass and give a one-day range.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error");
            }
            else
            {
                // The saved filters are what Page_Load puts into the pickers on the next first
                // visit.
                TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
                TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

                // Clear drops the rows but keeps the columns, so the tables made by
                // LoadInitialData are reused and must already exist in session.
                _finalresult13.Clear();
                _finalresultForm10.Clear();

                // The audit text carries the page name, the selected-node text and both picker
                // texts, in four languages.
                var pPT = string.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "PT"), time.track.logic.Shared.Rm_GetString("SendysExportMoviments", "PT"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                var pEN = string.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "EN"), time.track.logic.Shared.Rm_GetString("SendysExportMoviments", "EN"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                var pFR = string.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "FR"), time.track.logic.Shared.Rm_GetString("SendysExportMoviments", "FR"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                var pES = string.Format(time.track.logic.Shared.Rm_GetString("ConsultMoviments", "ES"), time.track.logic.Shared.Rm_GetString("SendysExportMoviments", "ES"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pPT, pEN, pFR, pES, ""+TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                loadData();
                // The grid shows the worded display table. On later postbacks Page_Load binds
                // _finalresult13 instead.
                ASPxGridView1.DataSource = _finalresultForm10;
                ASPxGridView1.DataBind();
            }
        }
        private void loadData()
        {
            // One absence query per selected employee, in the order the tree returns them, and
            // rows from every employee go into the same two tables.
            List<time.track.logic.Dtos.EmployeeReportDto> nodes = this.SelectionTree.GetSelectedNodesReport();
            for (int i = 0; i < nodes.Count; i++)
            {
                time.track.logic.Dtos.EmployeeReportDto node2 = nodes[i];
                AddEmployeeAbsences(node2.IdEmployees.ToString());
            }
        }
        /// <summary>
        /// Turns each absence row of one employee into one row in each table. The file row is
        /// filled first, then copied by position into the display row, whose flags are then
        /// reworded.
        /// </summary>
        private void AddEmployeeAbsences(string idEmployee)
        {
            try
            {
                // Both bounds are cut to midnight, and the end is then moved to 23:59:59 of its
                // day, so absences anywhere on the end day are included.
                DataTable dt = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), true);
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                           
                            // Rows.Add() appends an empty row, and each later step writes to the
                            // last row by index, so rows have to be added and filled one at a
                            // time.
                            _finalresult13.Rows.Add();
                            // Every row is marked "F", which also makes sure it passes the
                            // non-empty check in BuildConfFile1.
                            _finalresult13.Rows[_finalresult13.Rows.Count - 1]["HorasFaltas"] = "F";
                            _finalresult13.Rows[_finalresult13.Rows.Count - 1]["Funcionario"] = dt.Rows[j]["number"];
                            _finalresult13.Rows[_finalresult13.Rows.Count - 1]["Data"] = dt.Rows[j]["endDate"];
                            _finalresult13.Rows[_finalresult13.Rows.Count - 1]["Codigo"] = dt.Rows[j]["codeReason"];

                            // Worked example: hours 7 and minutes 30 give a TimeSpan of 7:30 and
                            // TotalHours 7.5. Formatted with four decimals, and with any point
                            // turned into a comma, that is "7,5000". A null hours or minutes value
                            // throws here and ends this employee's loop in the outer catch.
                            int calcHours = Convert.ToInt32(dt.Rows[j]["hours"]);
                            int calcMinutes = Convert.ToInt32(dt.Rows[j]["minutes"]);
                            TimeSpan sumTime = new TimeSpan(calcHours, calcMinutes, 0);
                            double totalHours = sumTime.TotalHours;

                            _finalresult13.Rows[_finalresult13.Rows.Count - 1]["Duracao"] = totalHours.ToString("F4").Replace('.', ',');
                            _finalresult13.Rows[_finalresult13.Rows.Count - 1]["Horas"] = "1";
                            // Hours of 8 or more give 1, kept as the text "1". So 8h00 gives 1 and
                            // 7h59 gives 0, because minutes are not counted.
                            _finalresult13.Rows[_finalresult13.Rows.Count - 1]["Subs.Alimentacao"] = Convert.ToInt32(dt.Rows[j]["hours"].ToString()) >= 8 ? 1 : 0;
                            _finalresult13.Rows[_finalresult13.Rows.Count - 1]["Subs.Turno"] = "0";
                            _finalresult13.Rows[_finalresult13.Rows.Count - 1]["ExcluiEstatisticas"] = "0";
                            _finalresult13.Rows[_finalresult13.Rows.Count - 1]["ExcluiProcessamento"] = "0";

                            try
                            {
                                // A description like "A; B" gives department "A" and
                                // sub-department "B". With no semicolon, dep[1] throws and the
                                // catch blanks both fields, including the department just set.
                                string[] dep = dt.Rows[j]["depDescription"].ToString().Split(';');
                                _finalresult13.Rows[_finalresult13.Rows.Count - 1]["Departamento"] = dep[0].Trim();
                                _finalresult13.Rows[_finalresult13.Rows.Count - 1]["SubDepartamento"] = dep[1].Trim();
                            }
                            catch
                            {
                                _finalresult13.Rows[_finalresult13.Rows.Count - 1]["Departamento"] = "";
                                _finalresult13.Rows[_finalresult13.Rows.Count - 1]["SubDepartamento"] = "";
                            }
                            //FORM
                            _finalresultForm10.Rows.Add(_finalresult13.Rows[_finalresult13.Rows.Count - 1].ItemArray);
                            // After the positional copy, these five cells are written again from
                            // the source row, matching the values in the file row.
                            _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["HorasFaltas"] = "F";
                            _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["Codigo"] = dt.Rows[j]["codeReason"];
                            _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["Duracao"] = totalHours.ToString("F4").Replace('.', ',');
                            _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["Funcionario"] = dt.Rows[j]["number"];
                            _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["Data"] = dt.Rows[j]["endDate"];

                            // Each flag is reworded for display: "0" becomes "Sim" and any other
                            // value "Não", while the file table keeps the digits.
                            // ExcluiProcessamento, ExcluiEstatisticas and Sub.Turno are always "0"
                            // here, so they always show "Sim".
                            if (_finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["ExcluiProcessamento"].ToString().CompareTo("0") == 0)
                            {
                                _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["ExcluiProcessamento"] = "Sim"; //Sim
                            }
                            else
                            {
                                _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["ExcluiProcessamento"] = "Não"; //Não
                            }
                            if (_finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["ExcluiEstatisticas"].ToString().CompareTo("0") == 0)
                            {
                                _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["ExcluiEstatisticas"] = "Sim"; //Sim
                            }
                            else
                            {
                                _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["ExcluiEstatisticas"] = "Não"; //Não
                            }
                            if (_finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["Sub.Turno"].ToString().CompareTo("0") == 0)
                            {
                                _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["Sub.Turno"] = "Sim"; //Sim
                            }
                            else
                            {
                                _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["Sub.Turno"] = "Não"; //Não
                            }
                            // Sub.Alimentacao carries the copied "1" for 8 or more hours, so such
                            // rows show "Não" and shorter ones show "Sim".
                            if (_finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["Sub.Alimentacao"].ToString().CompareTo("0") == 0)
                            {
                                _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["Sub.Alimentacao"] = "Sim"; //Sim
                            }
                            else
                            {
                                _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["Sub.Alimentacao"] = "Não"; //Não
                            }
                            // Horas is always "1" in the copied row, so the display shows "Horas".
                            // Only "0" would show "Dias".
                            if (_finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["Horas"].ToString().CompareTo("0") == 0)
                            {
                                _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["Horas"] = "Dias"; //Dias
                            }
                            else
                            {
                                _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["Horas"] = "Horas"; //Horas
                            }
                            try
                            {
                                // Same split and blank fallback as for the file row.
                                string[] dep = dt.Rows[j]["depDescription"].ToString().Split(';');
                                _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["Departamento"] = dep[0].Trim();
                                _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["SubDepartamento"] = dep[1].Trim();
                            }
                            catch
                            {
                                _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["Departamento"] = "";
                                _finalresultForm10.Rows[_finalresultForm10.Rows.Count - 1]["SubDepartamento"] = "";
                            }
                        }
                    }
                }
                dt = null;
            }
            catch (Exception e)
            {
                // A failure is logged and the loop moves on to other employees. Rows already added
                // for this employee stay in both tables.
                time.track.utils.Shared.Log.Error("Adding GetEmployeeDatePeriodAbsences Primavera Soft", e);
            }
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // Only the file table is checked. A consult that finds no absences leaves it empty,
            // and no file is made.
            if (_finalresult13.Rows.Count == 0)
            {
                this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheTableHasNoData, "Error");
            }
            else
            {
                BuildConfFile1();
            }

        }


        /// <summary>
        /// Writes one line per row of _finalresult13 into a new, uniquely named .txt file in the
        /// downloads folder and opens it for download.
        /// </summary>
        private void BuildConfFile1()
        {
            try  
            {
                #region Add System Audit

                // The export audit, with "Sendys" filled into the format, is written before the
                // file is created, so it is recorded even if writing fails.
                var pPT = string.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "PT"), "Sendys");
                var pEN = string.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "EN"), "Sendys");
                var pFR = string.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "FR"), "Sendys");
                var pES = string.Format(time.track.logic.Shared.Rm_GetString("ExportFilesIntegration", "ES"), "Sendys");
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pPT, pEN, pFR, pES, ""+TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                #endregion

                StreamWriter sw;

                //build file name
                var fileNameConf = "Sendys" + time.track.logic.Resources.Localization.Resx.Absences + DateTime.Now.ToString("yyyy_MM_dd_HH_mm") + "_" + Guid.NewGuid().ToString("N") + ".txt";

                //the path for file storage
                var pathConf = System.IO.Path.Combine(TimeTrackLogic.DownloadsPath, fileNameConf);

                // Makes sure the folder for the target path exists before the file is created
                // there.
                time.track.logic.Utils.EnsureDirectoryExists(pathConf);

                //create a txt file into the 
                // folder path and write a text
                sw = System.IO.File.CreateText(pathConf);

                // The inner try reports errors while writing lines, but the close below still
                // runs. Errors before the file is opened go to the outer catch.
                try
                {
                    string _line;
                    string date;
                    string _quantity;

                    // Durations are read from the grid's current data source using the same row
                    // index as _finalresult13, so that table needs at least as many rows, in the
                    // same order. After Page_Load on this postback, it is _finalresult13 itself.
                    DataTable dtInfo = (DataTable)ASPxGridView1.DataSource;

                    for (int i = 0; i < _finalresult13.Rows.Count; i++)
                    {

                        // A row is skipped only when its kind, employee and code are all empty.
                        if (_finalresult13.Rows[i]["HorasFaltas"].ToString().CompareTo("") != 0 ||
                            _finalresult13.Rows[i]["Funcionario"].ToString().CompareTo("") != 0 ||
                            _finalresult13.Rows[i]["Codigo"].ToString().CompareTo("") != 0)
                        {


                            // Each line has 28 comma-separated fields. In order: department,
                            // sub-department, employee, code, fixed "0.00" and "0.0000", the
                            // negated duration, fixed "0.0" and "0.00", department and
                            // sub-department again, then nine empty fields, the date as the 21st
                            // field, and six more commas, so the line ends in an empty field.
                            _line = _finalresult13.Rows[i]["Departamento"].ToString();       //E
                            _line = _line + "" + ",";
                            _line = _line + "" + _finalresult13.Rows[i]["SubDepartamento"].ToString();      //F
                            _line = _line + "" + ",";
                            _line = _line + "" + _finalresult13.Rows[i]["Funcionario"].ToString();                     //Funcionario  B
                            _line = _line + "" + ",";
                            _line = _line + "" + _finalresult13.Rows[i]["Codigo"].ToString();                          //Codigo falta C
                            _line = _line + "" + ",";
                            _line = _line + "" + "0.00";                                         // D
                            _line = _line + "" + ",";
                            _line = _line + "" + "0.0000";                                       // H
                            _line = _line + "" + ",";


                            // FormatQuantity handles the stored text first. QuantityBuilder then
                            // turns any comma into a point, so "7,5000" would be written as
                            // "-7.5000".
                            _quantity = dtInfo.Rows[i]["Duracao"].ToString();
                            _quantity = time.track.logic.Utils.FormatQuantity(_quantity);
                            _quantity = QuantityBuilder(_quantity);
                            _line = _line + "" + "-" + _quantity;      //Duração I
                            _line = _line + "" + ",";

                            _line = _line + "" + "0.0";                          // J
                            _line = _line + "" + ",";   

                            _line = _line + "" + "0.00";                        //K
                            _line = _line + "" + ",";

                            _line = _line + "" + _finalresult13.Rows[i]["Departamento"].ToString();     //Departamento  L  
                            _line = _line + "" + ",";
                            _line = _line + "" + _finalresult13.Rows[i]["SubDepartamento"].ToString();  //Departamento secundario  M
                            _line = _line + "" + ",";
                            _line = _line + "" + ",";
                            _line = _line + "" + ",";
                            _line = _line + "" + ",";
                            _line = _line + "" + ",";
                            _line = _line + "" + ",";
                            _line = _line + "" + ",";
                            _line = _line + "" + ",";
                            _line = _line + "" + ",";
                            _line = _line + "" + ",";

                            // The stored end date is parsed again and written as year, month and
                            // day with no separators.
                            date = _finalresult13.Rows[i]["Data"].ToString();
                            _line = _line + "" + DateBuilder(date); //G
                            _line = _line + "" + ",";

                            _line = _line + "" + ",";
                            _line = _line + "" + ",";
                            _line = _line + "" + ",";
                            _line = _line + "" + ",";
                            _line = _line + "" + ",";
                            _line = _line + "" + ",";
                            sw.WriteLine(_line);
                            _line = string.Empty;

                        }
                    }

                    // Opens the written file in a new browser tab through a startup script that
                    // runs after the response.
                    FileInfo fi = new FileInfo(pathConf);
                    if (fi.Exists)
                    {
                        var url = TimeTrackLogic.DownloadsUrl + fi.Name;
                        System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + url + "','_blank');", true);
                    }

                    this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.FileCreatedSuccess, "Success");

                    dtInfo?.Dispose();

                }
                catch (Exception e)
                {
                    time.track.utils.Shared.Log.Error("BuildConfFile1", e);
                    ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorCreatingFile, "Error");
                }
            
                // Close the file
                sw?.Close();
                
            }
            catch (Exception e)
            {
                // Failures in the audit, the path, the folder or the file creation are logged and
                // shown in an error alert.
                time.track.utils.Shared.Log.Error("BuildConfFile1", e);
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorCreatingFile, "Error");
            }
        }
        /// <summary>
        /// Only swaps commas for points, so "7,5000" becomes "7.5000".
        /// </summary>
        private string QuantityBuilder(string Quantity)
        {
            Quantity = Quantity.Replace(",", ".");
            return Quantity;
        }
        private string DateBuilder(string Date)
        {
            // Convert.ToDateTime parses with the current culture, so the stored text must be in a
            // form that culture reads. An unreadable value throws, and BuildConfFile1's inner
            // catch handles it.
            var fDate = Convert.ToDateTime(Date.ToString());
            // Day and month are padded to two digits, so day 5 of month 3 gives "05" and "03", and
            // the result is the year followed by "0305".
            var pYear_Day = fDate.Day.ToString();
            if (pYear_Day.ToString() == string.Empty) pYear_Day = "  ";
            if (pYear_Day.ToString().Length == 1) pYear_Day = "0" + fDate.Day.ToString();

            var pYear_Month = fDate.Month.ToString();
            if (pYear_Month.ToString() == string.Empty) pYear_Month = "  ";
            if (pYear_Month.ToString().Length == 1) pYear_Month = "0" + fDate.Month.ToString();

            // The year is used as it is, with no padding.
            var pYear_Year = fDate.Year.ToString();
            if (pYear_Year.ToString() == string.Empty) pYear_Year = "  ";
            Date = pYear_Year + pYear_Month + pYear_Day;

            return Date;
        }


    }
}
