/*
 * Builds an export of clock movements for the employees picked in the selection tree over a chosen
 * date range. Each movement becomes a record of fixed-width fields, the records are shown in a
 * grid, and on request they are written to a text file for download. The working table is kept in
 * session state so that it lasts across postbacks. It is created on the first request, cleared and
 * refilled by Consult (loadData, AddEmployeeMovements, getMoviments), and bound to the grid again
 * on every postback. Create reads that grid source through BuildConfFile1 and
 * generateFileDrarilin.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.utils;
using Shared = time.track.logic.Shared;
using Utils = time.track.logic.Utils;
using Resources = time.track.logic.Resources;

namespace time.track_portal.ImportExport
{
    public partial class Drarilin : BasePageExtended
    {
        /// <summary>
        /// Backed by the session, so the rows built by Consult are still there when Create posts
        /// back. Every request reads and writes the same DataTable instance. It is null until
        /// BuildFinalTable runs on the first non-postback load.
        /// </summary>
        public DataTable _finalresult16 { get { return (DataTable)Session["_finalresult16"]; } set { Session.Add("_finalresult16", value); } }

        protected void Page_Load(object sender, EventArgs e)
        {
            // On a non-cloud install, access also needs the licence's exportation module flag. On
            // cloud the module condition is always true, so only the user check in
            // ValidateUserAccess applies. When access is refused the page stops here.
            if (!ValidateUserAccess(null, (!(TimeTrackLogic?.IsCloud() ?? false)) ? (TimeTrackLogic?.fLicence?.ModuleExportation ?? false) : true)) return;

            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                // The date editors start from the filter dates stored on the employee details,
                // which ButtonImport_Click updates. This way the last range used comes back the
                // next time the page is opened.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                // Log da página
                string txtPT = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("Drarilin", "PT"));
                string txtEN = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("Drarilin", "EN"));
                string txtFR = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("Drarilin", "FR"));
                string txtES = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("Drarilin", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", txtPT, txtEN, txtFR, txtES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                LoadInitialData();
            }
            else
            {
                // The grid's DataSource does not carry over between requests. Binding it again
                // from the session table here keeps the grid filled, and it is also what gives
                // ButtonCreate a non-null ASPxGridView1.DataSource to export.
                if (_finalresult16 != null) {
                    ASPxGridView1.DataSource = _finalresult16;
                    ASPxGridView1.DataBind();
                }
            }
        }
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(
                Resources.Localization.Resx.ImportExport,
                Resources.Localization.Resx.Drarilin
            );

            SetActiveMenuItems("ParentImportExport", "Drarilin");

            // Configure grid resources
            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = Resources.Localization.Resx.Drarilin;
            ASPxLabel1.Text = Resources.Localization.Resx.EndDate + ":";
            ASPxLabel5.Text = Resources.Localization.Resx.StartDate + ":";
            ASPxLabel2.Text = Resources.Localization.Resx.Employees + ":";
            ButtonImport.Text = Resources.Localization.Resx.Consult;
            ButtonCreate.Text = Resources.Localization.Resx.CreateFile;
            ASPxCheckBoxSubsAlim.Text = Resources.Localization.Resx.ConvertCards;
        }
        private void LoadInitialData()
        {
            BuildFinalTable();
        }

        private void BuildFinalTable()
        {
            // Sets the five string columns that every export record is built from.
            // generateFileDrarilin writes them side by side in this order: device, card,
            // entryExit, date, time.
            _finalresult16 = new DataTable();
            _finalresult16.Columns.Add("device", typeof(string));
            _finalresult16.Columns.Add("card", typeof(string));
            _finalresult16.Columns.Add("entryExit", typeof(string));
            _finalresult16.Columns.Add("date", typeof(String));
            _finalresult16.Columns.Add("time", typeof(String));
        }
        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Equal start and end dates are allowed. Only an end date earlier than the start date
            // is rejected, before any state changes.
            if(ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }

            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Removes the earlier results so that a second Consult replaces the rows instead of
            // adding to them.
            _finalresult16.Clear();
            loadData();

            // The audit text depends on the checkbox. The card-conversion variant uses a different
            // format string, passes the tree text twice and adds the ConvertCards label.
            if (ASPxCheckBoxSubsAlim.Checked){
                // Log da consulta com parâmetros
                string txtPT = string.Format(Shared.Rm_GetString("ConsultFilter", "PT"), Shared.Rm_GetString("Drarilin", "PT"), SelectionTree.DdNodes.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text, Shared.Rm_GetString("ConvertCards", "PT"));
                string txtEN = string.Format(Shared.Rm_GetString("ConsultFilter", "EN"), Shared.Rm_GetString("Drarilin", "EN"), SelectionTree.DdNodes.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text, Shared.Rm_GetString("ConvertCards", "EN"));
                string txtFR = string.Format(Shared.Rm_GetString("ConsultFilter", "FR"), Shared.Rm_GetString("Drarilin", "FR"), SelectionTree.DdNodes.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text, Shared.Rm_GetString("ConvertCards", "FR"));
                string txtES = string.Format(Shared.Rm_GetString("ConsultFilter", "ES"), Shared.Rm_GetString("Drarilin", "ES"), SelectionTree.DdNodes.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text, Shared.Rm_GetString("ConvertCards", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", txtPT, txtEN, txtFR, txtES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            }
            else
            {
                // Log da consulta com parâmetros
                string txtPT = string.Format(Shared.Rm_GetString("ConsultMoviments", "PT"), Shared.Rm_GetString("Drarilin", "PT"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                string txtEN = string.Format(Shared.Rm_GetString("ConsultMoviments", "EN"), Shared.Rm_GetString("Drarilin", "EN"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                string txtFR = string.Format(Shared.Rm_GetString("ConsultMoviments", "FR"), Shared.Rm_GetString("Drarilin", "FR"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                string txtES = string.Format(Shared.Rm_GetString("ConsultMoviments", "ES"), Shared.Rm_GetString("Drarilin", "ES"), SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", txtPT, txtEN, txtFR, txtES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            }

            ASPxGridView1.DataSource = _finalresult16;
            ASPxGridView1.DataBind();
        }
        private void loadData()
        {
            // Makes one call per selected employee. Rows are appended in tree-selection order, and
            // for each employee in the order the database method returns the movements.
            foreach (var node in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeMovements(node.IdEmployees.ToString());
            }
        }
        /// <summary>
        /// Adds two derived columns to the raw movement table. movimentTypeDrarilin holds the
        /// two-character code "45" or "53" for the entryExit field, and codeDevice holds the device
        /// field.
        /// </summary>
        public DataTable getMoviments(string idEmployee, DateTime startDate, DateTime endDate)
        {
            DataTable movimentsTable = TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, startDate, endDate, false);
            movimentsTable.Columns.Add("movimentTypeDrarilin", typeof(string));
            movimentsTable.Columns.Add("codeDevice", typeof(string));
            for (int i = 0; i < movimentsTable.Rows.Count; i++)
            {
                // Only the three identifiers in the second group give "53". The first group and
                // every other type, including unknown ones, give "45".
                if (movimentsTable.Rows[i]["movimentType"].ToString() == "efbee471-0088-4938-b963-2d3ef7b63a55" 
                    || movimentsTable.Rows[i]["movimentType"].ToString() == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce"
                    || movimentsTable.Rows[i]["movimentType"].ToString() == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                {
                    movimentsTable.Rows[i]["movimentTypeDrarilin"] = "45";

                }
                else if (movimentsTable.Rows[i]["movimentType"].ToString() == "537680e4-965b-4464-a75d-9571fca36bb5"
                    || movimentsTable.Rows[i]["movimentType"].ToString() == "15fdeb65-f005-4af2-bce3-b65007b2044a"
                    || movimentsTable.Rows[i]["movimentType"].ToString() == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                {
                    movimentsTable.Rows[i]["movimentTypeDrarilin"] = "53";
                }
                else {
                    movimentsTable.Rows[i]["movimentTypeDrarilin"] = "45";
                }
                // Pads the device number on the right with zeros to 12 characters, so device "7"
                // becomes "700000000000". A value that is already 12 characters or longer is kept
                // as it is.
                string codeDevice = movimentsTable.Rows[i]["deviceNumber"].ToString();
                while (codeDevice.Length < 12) {
                    codeDevice = codeDevice + "0";
                }
                movimentsTable.Rows[i]["codeDevice"] = codeDevice;
            }
            return movimentsTable; 
        }

        private void AddEmployeeMovements(string idEmployee) {
            // Widens the picked dates to whole days, from 00:00:00 on the start date to 23:59:59
            // on the end date. Movements at any time on either edge day are included.
            DateTime startDate = new DateTime(ASPxDateEdit1.Date.Year, ASPxDateEdit1.Date.Month, ASPxDateEdit1.Date.Day, 0, 0, 0);
            DateTime endDate = new DateTime(ASPxDateEdit2.Date.Year, ASPxDateEdit2.Date.Month, ASPxDateEdit2.Date.Day, 23, 59, 59);
            DataTable movimentsTable = getMoviments(idEmployee, startDate, endDate);
            for (int i = 0; i < movimentsTable.Rows.Count; i++)
            {
                // Adds an empty row first and then fills it through the last index, Rows.Count -
                // 1, which always points to the row just added.
                _finalresult16.Rows.Add();
                _finalresult16.Rows[_finalresult16.Rows.Count - 1]["device"] = movimentsTable.Rows[i]["codeDevice"].ToString();
                string cardNumber = "";
                // The employee's card table is read again for each movement, and only its first
                // row is used. A number of "-1", or any exception while reading the column, leaves
                // the card empty.
                DataTable rfidCardsTable = TimeTrackLogic.Logic.DbMethods.GetEmployeeRfidCards(idEmployee, true);
                if (rfidCardsTable.Rows.Count > 0)
                {
                    try
                    {
                        if (rfidCardsTable.Rows[0]["number"].ToString() != "-1")
                        {
                            cardNumber = rfidCardsTable.Rows[0]["number"].ToString();
                        }
                    }
                    catch (Exception)
                    {}
                }
                // Reverses the byte order of the card number. The decimal value is turned into
                // hex, two-digit pairs are taken from the right, and an odd-length remainder is
                // padded to "0x" first. Example: 1193046 is hex 123456, the pairs 56, 34, 12 give
                // 563412, and that is 5649426 in decimal. It runs only when the checkbox is ticked
                // and a card was found.
                if (cardNumber != "" && ASPxCheckBoxSubsAlim.Checked)
                {
                    long lNumero = long.Parse(cardNumber);
                    string s = lNumero.ToString("x");
                    var valorReverso = "";
                    while (s.Length > 0)
                    {
                        if (s.Length == 1) {
                            s = '0' + s;
                        }
                        valorReverso += s.Substring(s.Length - 2, 2);
                        s = s.Substring(0, s.Length - 2);
                    }
                    cardNumber = long.Parse(valorReverso, NumberStyles.HexNumber).ToString();
                }
                // Pads on the left to 12 digits, so 5649426 becomes "000005649426". An employee
                // with no card gets twelve zeros.
                while (cardNumber.Length < 12) {
                    cardNumber = "0" + cardNumber;
                }
                _finalresult16.Rows[_finalresult16.Rows.Count - 1]["card"] = cardNumber;
                _finalresult16.Rows[_finalresult16.Rows.Count - 1]["entryExit"] = movimentsTable.Rows[i]["movimentTypeDrarilin"].ToString();
                // The date is written as six digits (two-digit year, month, day). The time is
                // written as six digits on a 24-hour clock, so 14:07:09 becomes "140709".
                _finalresult16.Rows[_finalresult16.Rows.Count - 1]["date"] = Convert.ToDateTime(movimentsTable.Rows[i]["date"]).ToString("yyMMdd");
                _finalresult16.Rows[_finalresult16.Rows.Count - 1]["time"] = Convert.ToDateTime(movimentsTable.Rows[i]["date"]).ToString("HHmmss");
            }
        }
        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // Checks the session table, while BuildConfFile1 exports ASPxGridView1.DataSource.
            // After Page_Load has bound it again on this postback, both are the same DataTable.
            if (_finalresult16.Rows.Count == 0) {
                ShowAlertBox(Resources.Localization.Resx.TheTableHasNoData, "Error");
                return;
            }

            BuildConfFile1();
        }
        private void BuildConfFile1()
        {
            try
            {
                // Log de criação de ficheiros de exportação
                string txtPT = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "PT"), "Drarilin");
                string txtEN = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "EN"), "Drarilin");
                string txtFR = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "FR"), "Drarilin");
                string txtES = string.Format(Shared.Rm_GetString("ExportFilesIntegration", "ES"), "Drarilin");
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", txtPT, txtEN, txtFR, txtES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // There is one file name per year and month, such as
                // Integration_Drarilin_2024_3.txt, with the month not zero-padded. A later export
                // in the same month overwrites the earlier one.
                string strFileName = System.IO.Path.Combine(TimeTrackLogic.DownloadsPath, "Integration_Drarilin_" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString() + ".txt");
                // Creates the downloads folder if needed before the writer opens the file.
                Utils.EnsureDirectoryExists(strFileName);
                // If the grid source is null or any write fails, the exception reaches the catch
                // below. The user then sees the error alert and no download window.
                generateFileDrarilin(strFileName, (DataTable)ASPxGridView1.DataSource);

                FileInfo oFileInfo = new System.IO.FileInfo(strFileName);
                // The download window only opens if the file exists. A write error inside
                // generateFileDrarilin is logged and passed on, so the error alert shows instead.
                if (oFileInfo.Exists)
                {
                    // The download URL is the configured downloads base URL plus the bare file
                    // name. A startup script then opens it in a new browser window after the
                    // postback.
                    string strFileUrl = TimeTrackLogic.DownloadsUrl + oFileInfo.Name;
                    ScriptManager.RegisterStartupScript(
                        this,
                        this.GetType(),
                        "OpenWindow",
                        "window.open('" + strFileUrl + "','_blank');",
                        true
                    );
                }
                ShowAlertBox(Resources.Localization.Resx.FileCreatedSuccess, "Success");
            }
            catch
            {
                ShowAlertBox(Resources.Localization.Resx.ErrorCreatingFile, "Error");
            }
        }
        public void generateFileDrarilin(string fileName, DataTable dtSource)
        {
            try
            {
                // File.CreateText creates the file or truncates an existing one, and writes UTF-8
                // text.
                StreamWriter objStreamWriter = File.CreateText(fileName);
                try
                {
                    StringBuilder sb = new StringBuilder();

                    // Each row becomes one line made of its five fields joined with no separator.
                    // When device and card are exactly 12 characters long, the line is 12 + 12 + 2
                    // + 6 + 6 = 38 characters.
                    for (int i = 0; i < dtSource.Rows.Count; i++)
                    {
                        sb.Append(dtSource.Rows[i]["device"].ToString());
                        sb.Append(dtSource.Rows[i]["card"].ToString());
                        sb.Append(dtSource.Rows[i]["entryExit"].ToString());
                        sb.Append(dtSource.Rows[i]["date"].ToString());
                        sb.Append(dtSource.Rows[i]["time"].ToString());

                        objStreamWriter.WriteLine(sb);
                        // A new StringBuilder for each row keeps one row's fields out of the next
                        // line.
                        sb = new StringBuilder();
                    }
                }
                catch (Exception ex)
                {
                    // Closes the writer before rethrowing, so a failed export does not leave the
                    // file open.
                    time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
                    objStreamWriter.Close();
                    throw;
                }
                // The writer is closed after the loop.
                if (objStreamWriter != null)
                    objStreamWriter.Close();
            }
            catch (Exception ex)
            {
                // Catches failures from File.CreateText and the rethrow from the inner handler, so
                // an inner failure is logged a second time. It rethrows so that BuildConfFile1 can
                // show its error alert.
                time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
                throw;
            }
        }
    }
}
