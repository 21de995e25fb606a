/*
 * Lists movements of the employees picked in a selection tree over a date range and exports them
 * as fixed-width text records to a download file. Page_Load checks module access. On the first
 * request it seeds the date pickers from stored filters, writes an audit entry and creates the
 * session-held tables, while later postbacks and callbacks rebind the grid from the session table.
 * ButtonImport_Click validates the range, gathers employee ids, queries movements, copies them
 * into _finalresult11 and binds the grid. ButtonCreate_Click then writes one line per row through
 * BuildConfFile1, so a consult must come before an export.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Web.UI;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

#endregion

namespace time.track_portal.ImportExport
{
    public partial class InfosMulti : BasePageExtended
    {
        /// <summary>
        /// Session-backed list of employee ids for the current query. It is null until the first
        /// consult and is replaced by a new list on each consult.
        /// </summary>
        public List<string> _emplIds { get { return (List<string>)Session["_emplIds"]; } set { Session.Add("_emplIds", value); } }
        /// <summary>
        /// Kept in the session so rows survive postbacks. Page_Load rebinds the grid from it, and
        /// the export reads the same rows back through the grid's data source.
        /// </summary>
        public DataTable _finalresult11 { get { return (DataTable)Session["_finalresult11"]; } set { Session.Add("_finalresult11", value); } }
        public DataTable _finalresultForm8 { get { return (DataTable)Session["_finalresultForm8"]; } set { Session.Add("_finalresultForm8", value); } }
        /// <summary>
        /// The access check runs first, and when it fails the method returns before any control or
        /// session value is touched.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            if (!ValidateUserAccess(isModuleEnabled: TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModuleExportation == true)) return;
            loadLanguageResources();

            // The grid keeps no data of its own between requests, so it is rebound from the
            // session table here. The return limits the filter dates, audit entry and table reset
            // to the first request only.
            if (IsCallback || IsPostBack) {                
                if (_finalresult11 != null) {
                    ASPxGridView1.DataSource = _finalresult11;
                    ASPxGridView1.DataBind();
                }
                return;
            }

            ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
            ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

            // The same audit text is formatted once for each of four languages from shared
            // resource keys and passed together with the current user's id.
            string nametask = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("InfosMulti", "PT"));
            string nametask2 = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("InfosMulti", "EN"));
            string nametask3 = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("InfosMulti", "FR"));
            string nametask4 = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("InfosMulti", "ES"));
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", nametask,
                nametask2, nametask3, nametask4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            // Runs only on the first request and replaces any session tables left from an earlier
            // visit with empty ones.
            LoadInitialData();
        }

        private void loadLanguageResources() {
            UpdateBreadcrumbText(Resx.ImportExport, Resx.InfosMulti);
            SetActiveMenuItems("ParentImportExport", "InfosMulti");
            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = Resx.InfosMulti;

            ASPxLabel1.Text = Resx.EndDate + ":";
            ASPxLabel5.Text = Resx.StartDate + ":";
            ASPxLabel2.Text = Resx.Employees + ":";

            ButtonImport.Text = Resx.Consult;
            ButtonCreate.Text = Resx.CreateFile;
            

            ASPxLabel4.Text = Resx.Company + ":";

            
        }

        private void LoadInitialData() {
            BuildFinalTable();
        }
        private void BuildFinalTable() {
            // Both tables share the same four text columns the grid shows, so grid rows hold values
            // as strings. _finalresult11 also keeps the device number and the movement type the
            // file is written from.
            _finalresult11 = new DataTable();
            _finalresult11.Columns.Add("numberEmp", typeof(string));
            _finalresult11.Columns.Add("deviceName", typeof(string));
            _finalresult11.Columns.Add("movName", typeof(string));
            _finalresult11.Columns.Add("date", typeof(string));
            _finalresult11.Columns.Add("deviceNumber", typeof(string));
            _finalresult11.Columns.Add("movimentType", typeof(string));

            _finalresultForm8 = new DataTable();
            _finalresultForm8.Columns.Add("numberEmp", typeof(string));
            _finalresultForm8.Columns.Add("deviceName", typeof(string));
            _finalresultForm8.Columns.Add("movName", typeof(string));
            _finalresultForm8.Columns.Add("date", typeof(string));
        }

        protected void ButtonImport_Click(object sender, EventArgs e) {
            // Full date values are compared, so equal dates pass and give a one-day range.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date) {
                this.ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }

            // The stored filters are what the date pickers show on the next first load of the
            // page.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;
            

            // Data clean-up
            _finalresult11.Clear();

            // Data clean-up
            _finalresultForm8.Clear();

            // A new list is used so that ids from a previous consult don't accumulate.
            _emplIds = new List<string>();
            loadData();

            //LOG
            string nametask5 = string.Format(Shared.Rm_GetString("ConsultMoviments", "PT"), Shared.Rm_GetString("InfosMulti", "PT"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string nametask6 = string.Format(Shared.Rm_GetString("ConsultMoviments", "EN"), Shared.Rm_GetString("InfosMulti", "EN"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string nametask7 = string.Format(Shared.Rm_GetString("ConsultMoviments", "FR"), Shared.Rm_GetString("InfosMulti", "FR"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string nametask8 = string.Format(Shared.Rm_GetString("ConsultMoviments", "ES"), Shared.Rm_GetString("InfosMulti", "ES"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", nametask5,
                nametask6, nametask7, nametask8, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            // The start is moved to midnight and the end to 23:59:59, so both boundary days are
            // fully covered whatever times the pickers hold.
            DateTime startDate = new DateTime(ASPxDateEdit1.Date.Year, ASPxDateEdit1.Date.Month, ASPxDateEdit1.Date.Day, 0, 0, 0);
            DateTime endDate = new DateTime(ASPxDateEdit2.Date.Year, ASPxDateEdit2.Date.Month, ASPxDateEdit2.Date.Day, 23, 59, 59);

            DataTable dt = TimeTrackLogic.Logic.DbMethods.GetMovimentsFromIntervalByEmp(_emplIds, startDate, endDate);

            // Check if the query return data
            if (dt.Rows.Count > 0)
                // Run the all rows
                foreach (DataRow row in dt.Rows) {
                    // Create a new line
                    DataRow r = _finalresult11.NewRow();

                    // Add info for a new row
                    r["numberEmp"] = row["number"];
                    r["deviceName"] = row["deviceName"];
                    r["movName"] = row["mtName"];
                    r["date"] = row["date"];
                    r["deviceNumber"] = row["deviceNumber"];
                    r["movimentType"] = row["movimentType"];

                    // Add to the table
                    _finalresult11.Rows.Add(r);
                }

            // The grid is bound even when the result is empty, so a previous result disappears
            // from the screen.
            ASPxGridView1.DataSource = _finalresult11;
            ASPxGridView1.DataBind();

            // Check if the final table is empty
            if (_finalresult11.Rows.Count == 0)
                ShowAlertBox(Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info");
        }

        private void loadData() {
            // Each node returned by GetSelectedNodesReport adds its id as a string, so the query
            // gets exactly the selection, duplicates included if a node is returned twice.
            foreach (var emp in SelectionTree.GetSelectedNodesReport()) _emplIds.Add(emp.IdEmployees.ToString());
        }

        // Method for export the movements file    
        protected void ButtonCreate_Click(object sender, EventArgs e) {
            // Check if the data is not empty
            if (_finalresult11.Rows.Count == 0) {
                // The row count comes from the last consult, since the table lives in the session.
                ShowAlertBox(Resx.TheTableHasNoData, "Error");
                return;
            }
            BuildConfFile1();
        }

        private void BuildConfFile1() {
            StreamWriter swOut = null;

            try {
                //Log
                string actionName = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "PT"), "InfosMULTI");
                string actionName2 = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "EN"), "InfosMULTI");
                string actionName3 = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "FR"), "InfosMULTI");
                string actionName4 = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "ES"), "InfosMULTI");
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", actionName,
                    actionName2, actionName3, actionName4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                

                // file name
                var name = "DATOS.M";
                string path = Path.Combine(TimeTrackLogic.DownloadsPath, name);

                // CreateText replaces any existing file with the same name in the downloads
                // folder, so each export overwrites the previous one.
                swOut = File.CreateText(path);
                

                try {
                    StringBuilder rowToWrite = new StringBuilder();

                    // This is the session table assigned in Page_Load on this postback, so rows
                    // come in table order, not in any on-screen sorting or filtering.
                    DataTable mydatatable = (DataTable)ASPxGridView1.DataSource;

                    for (int i = 0; i < mydatatable.Rows.Count; i++) {
                        rowToWrite.Append("@");

                        // Only the first character is used, shifted by 16 in its character code:
                        // '1' (49) becomes 'A' (65) and '0' becomes '@', and "12" also gives 'A'.
                        // An empty device number throws, and the inner handler catches it.
                        char deviceNumber = mydatatable.Rows[i]["deviceNumber"].ToString()[0];
                        deviceNumber = Convert.ToChar(Convert.ToInt32(deviceNumber) + 16);
                        rowToWrite.Append(deviceNumber);
                        rowToWrite.Append("0");

                        string mType = mydatatable.Rows[i]["movimentType"].ToString();
                        // Three fixed movement-type ids give B1, and every other value, empty
                        // included, gives B2.
                        if(mType == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" || mType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" || mType == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            //match to Entry
                            rowToWrite.Append("B1");                            
                        else 
                        //match to Exit
                            rowToWrite.Append("B2");

                        rowToWrite.Append("1");

                        // The date and time are written as yyMMddHHmm, ten digits, with the
                        // seconds dropped.
                        DateTime movDate = Convert.ToDateTime(mydatatable.Rows[i]["date"]);
                        rowToWrite.Append($"{movDate:yy}");
                        rowToWrite.Append($"{movDate:MM}");
                        rowToWrite.Append($"{movDate:dd}");
                        rowToWrite.Append($"{movDate:HH}");
                        rowToWrite.Append($"{movDate:mm}");

                        rowToWrite.Append("0");
                        rowToWrite.Append("000000");

                        // The company code from the text box is cut or left-padded to two
                        // characters: "123" gives "12", "7" gives "07" and empty text gives "00".
                        string aux = ASPxTextBox1.Text;
                        if (aux.Length > 2)
                            aux = aux.Substring(0, 2);

                        while (aux.Length < 2) aux = "0" + aux;
                        rowToWrite.Append(aux);

                        // "#00000" pads to at least five digits: 42 gives "00042", while longer
                        // numbers keep all their digits and widen the line. A non-numeric employee
                        // number throws here, after earlier lines have already been written.
                        int aux2 = Convert.ToInt32(mydatatable.Rows[i]["numberEmp"]);
                        rowToWrite.Append(aux2.ToString("#00000"));

                        swOut.WriteLine(rowToWrite);
                        // Resetting the builder makes each line start empty.
                        rowToWrite = new StringBuilder("");
                    }

                    // The download link is opened in a new window by a startup script registered
                    // on this response.
                    FileInfo file = new FileInfo(path);

                    //the file must exist
                    if (file.Exists) {
                        //build the url.    
                        string url = TimeTrackLogic.DownloadsUrl + file.Name;
                        //register the javascript code.                                
                        ScriptManager.RegisterStartupScript(this, GetType(), "OpenWindow", "window.open('" + url + "','_blank');", true);
                    }
                    ShowAlertBox(Resx.FileCreatedSuccess, "Success");

                    mydatatable?.Dispose();
                }

                catch (Exception exBuild) {
                    Log.Error("BuildConfFile1", exBuild);
                    ShowAlertBox(Resx.ErrorCreatingFile, "Error");
                }

                // Close is reached only after the inner block, which catches its own errors. The
                // outer catch covers failures in the audit, path building or file creation.
                if (swOut != null) swOut.Close();
            }
            catch (Exception ex) {
                Log.Error("BuildConfFile1", ex);
                ShowAlertBox(Resx.ErrorCreatingFile, "Error");                
            }
        }
    }
}
