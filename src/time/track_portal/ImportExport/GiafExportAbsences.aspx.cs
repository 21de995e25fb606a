/*
 * Lets a user pick a date range and employees, gathers each employee's absences and extra hours
 * through GIAF into a session-held table shown in the grid, and writes that table to a
 * downloadable text file. Page_Load checks module access first. On the first request it seeds the
 * dates from the shared filters and builds the empty tables; on later requests it rebinds the grid
 * from session. The consult button must run before the create button, because file creation reads
 * only the session table that the consult filled.
 */
using DevExpress.Web;
using System;
using System.Data;
using System.IO;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources;
using static time.track.utils.Shared;
using Localization = time.track.logic.Resources.Localization;

namespace time.track_portal.ImportExport
{
    public class GiafExportAbsences : BasePageExtended
    {
        /// <summary>
        /// Both tables live in session so they survive postbacks. Each get casts the session entry,
        /// so it returns null until BuildFinalTable has run for this session, and Session.Add in
        /// the setter overwrites any existing entry under the same key.
        /// </summary>
        public DataTable _finalresult { get { return (DataTable)Session["_finalresult"]; } set { Session.Add("_finalresult", value); } }
        public DataTable _finalresultForm { get { return (DataTable)Session["_finalresultForm"]; } set { Session.Add("_finalresultForm", value); } }
        protected UpdatePanel UpdatePanel1;
        protected ASPxImage PageHeaderImage;
        protected ASPxLabel PageHeaderLabel;
        protected ASPxButton ButtonImport;
        protected ASPxLabel ASPxLabel2;
        protected SelectionTree SelectionTree;
        protected ASPxLabel ASPxLabel5;
        protected ASPxDateEdit ASPxDateEdit1;
        protected ASPxLabel ASPxLabel1;
        protected ASPxDateEdit ASPxDateEdit2;
        protected ASPxGridView ASPxGridView1;
        protected ASPxButton ButtonCreate;

        protected void Page_Load(object sender, EventArgs e)
        {
            // On cloud, access is always granted; otherwise the licence must include the export
            // module. A null TimeTrackLogic or licence counts as not cloud and gives no access.
            bool? checkAcess = !(TimeTrackLogic?.IsCloud() ?? false) ? (TimeTrackLogic?.fLicence?.ModuleExportation ?? false) : true;

            //Validate User acess
            if (!ValidateUserAccess(moduleAccessCode: checkAcess))
                return;
            
            loadLanguageResources();
            
            // Only the first real request seeds the dates and creates the tables; postbacks and
            // callbacks must keep the session tables the consult filled.
            if (!IsCallback && !IsPostBack)
            {
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
                
                LoadInitialData();
            }
            else
            {
                // The grid's DataSource is not kept between requests, so the session table is
                // rebound on every postback and callback to keep the shown rows.
                if (_finalresultForm != null)
                {
                    ASPxGridView1.DataSource = _finalresultForm;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Localization.Resx.ImportExport, "GIAF");
            SetActiveMenuItems("ParentImportExport", "GIAF");
            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = "GIAF";
            ASPxLabel1.Text = Localization.Resx.EndDate + ":";
            ASPxLabel5.Text = Localization.Resx.StartDate + ":";
            ASPxLabel2.Text = Localization.Resx.Employees + ":";
            ButtonImport.Text = Localization.Resx.Consult;
            ButtonCreate.Text = Localization.Resx.CreateFile;
        }

        private void LoadInitialData()
        {
            BuildFinalTable();
        }

        private void BuildFinalTable()
        {
            // Both tables are recreated empty with ten string columns. The form table's columns
            // last only until a consult returns rows, because AddEmployeeAbsencesAndExtraHours
            // then replaces it with a copy of the GIAF result.
            _finalresult = new DataTable();
            _finalresultForm = new DataTable();

            _finalresult.Columns.Add("HorasFaltas", typeof(string));
            _finalresult.Columns.Add("Funcionario", typeof(string));
            _finalresult.Columns.Add("Data", typeof(string));
            _finalresult.Columns.Add("Codigo", typeof(string));
            _finalresult.Columns.Add("Duracao", typeof(string));
            _finalresult.Columns.Add("Horas", typeof(string));
            _finalresult.Columns.Add("Subs.Alimentacao", typeof(string));
            _finalresult.Columns.Add("Subs.Turno", typeof(string));
            _finalresult.Columns.Add("ExcluiEstatisticas", typeof(string));
            _finalresult.Columns.Add("ExcluiProcessamento", typeof(string));

            _finalresultForm.Columns.Add("HorasFaltas", typeof(string));
            _finalresultForm.Columns.Add("Funcionario", typeof(string));
            _finalresultForm.Columns.Add("Data", typeof(string));
            _finalresultForm.Columns.Add("Codigo", typeof(string));
            _finalresultForm.Columns.Add("Duracao", typeof(string));
            _finalresultForm.Columns.Add("Horas", typeof(string));
            _finalresultForm.Columns.Add("Sub.Alimentacao", typeof(string));
            _finalresultForm.Columns.Add("Sub.Turno", typeof(string));
            _finalresultForm.Columns.Add("ExcluiEstatisticas", typeof(string));
            _finalresultForm.Columns.Add("ExcluiProcessamento", typeof(string));
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            //Validate selected dates
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }
            if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
            {
                ShowAlertBox(Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                return;
            }
            
            // The chosen range is written back to the shared filters, so the next first load of
            // this page shows the same dates.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Clearing rows leaves the form table empty, which lets the first employee with data
            // replace it with that employee's result.
            _finalresult.Clear();
            _finalresultForm.Clear();
            loadData();

            // The grid is still rebound when nothing was found, so rows from an earlier consult
            // disappear.
            if (_finalresultForm.Rows.Count == 0)
            {
                ShowAlertBox(Localization.Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info");
            }

            ASPxGridView1.DataSource = _finalresultForm;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            foreach (EmployeeReportDto id in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeAbsencesAndExtraHours(id.IdEmployees.ToString());
            }
        }

        private void AddEmployeeAbsencesAndExtraHours(string idEmployee)
        {
            GIAF GIAF = new GIAF(TimeTrackLogic.Logic);
            string id = idEmployee;
            DateTime date = ASPxDateEdit1.Date.Date;
            // The start is cut to midnight and the end becomes the end day's midnight plus one day
            // minus one second. An end picked as day D therefore runs to D at 23:59:59, and the
            // whole end day is included.
            DataTable results = GIAF.GetAbsencesAndExtraHours(id, date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));
            if (results != null && results.Rows.Count > 0)
            {
                // When the form table is empty, it is replaced by a copy of the first non-empty
                // result and takes GIAF's columns. The setter stores the copy in session. Later
                // employees are appended by ItemArray, which maps values by position, so each
                // result needs the same column order as the first.
                if (this._finalresultForm == null || this._finalresultForm.Rows.Count == 0)
                {
                    this._finalresultForm = results.Copy();
                    return;
                }

                for (int j = 0; j < results.Rows.Count; j++)
                {
                    this._finalresultForm.Rows.Add(results.Rows[j].ItemArray);
                }
            }
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // This guard stops file creation before any consult, or when the last consult found no
            // rows.
            if (_finalresultForm == null || _finalresultForm.Rows.Count == 0)
            {
                ShowAlertBox(Localization.Resx.TheTableHasNoData, "Error");
                return;
            }

            BuildConfFile1();
        }

        private void BuildConfFile1()
        {
            try
            {
                // The file name carries the minute and a unique suffix, so two exports in the same
                // minute get different names.
                string nameFile = "GIAF" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm") + "_" + Guid.NewGuid().ToString("N") + ".txt";
                // The file is written under DownloadsPath on disk and later opened through
                // DownloadsUrl with the same file name.
                string createFile = Path.Combine(TimeTrackLogic.DownloadsPath, nameFile);

                GIAF giaf = new GIAF(TimeTrackLogic.Logic);
                giaf.GenerateFileAbsencesAndExtraHours(createFile, _finalresultForm);

                FileInfo finfo = new FileInfo(createFile);
                // The download window opens only if the file exists, but the success alert follows
                // whenever generation did not throw.
                if (finfo.Exists)
                {
                    string url = TimeTrackLogic.DownloadsUrl + finfo.Name;
                    ScriptManager.RegisterStartupScript(this, GetType(), "OpenWindow", "window.open('" + url + "','_blank');", true);
                }

                ShowAlertBox(Localization.Resx.FileCreatedSuccess, "Success");
            }
            catch (System.Exception ex)
            {
                // Any failure while naming, writing or opening the file is logged, and the user
                // gets the generic file-creation error instead of a download.
                Log.Error("BuildConfFile1", ex);
                ShowAlertBox(Localization.Resx.ErrorCreatingFile, "Error");
            }
        }
    }
}
