/*
 * Lets a user pick employees and a date range, gathers each employee's rows for that range from
 * the SAP logic object into one session-held table, shows it in a grid and writes it to a CSV file
 * offered for download. Page_Load checks access and rebuilds the SAP helper on every request. It
 * then either fills the date pickers from the saved filters or rebinds the stored table.
 * ButtonImport_Click has to run before ButtonCreate_Click, because only it builds the table the
 * file is written from.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace time.track_portal.ImportExport
{
    public class SAPExportCsvAll : BasePageExtended
    {
        /// <summary>
        /// Kept in session state under its own key so the consulted rows survive postbacks. The
        /// setter's Session.Add replaces any earlier table, and the getter returns null until the
        /// first consult.
        /// </summary>
        public DataTable _finalresult17 { get { return (DataTable)Session["_finalresult17"]; } set { Session.Add("_finalresult17", value); } }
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

        /// <summary>
        /// Created again in each Page_Load, since page instance fields do not outlive a request.
        /// </summary>
        private time.track.logic.SAP sap;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Outside the cloud, the export-module licence flag decides access, and a missing
            // logic object or licence counts as no access. In the cloud the second argument is
            // always true. When validation fails, the rest of the load is skipped.
            if (!ValidateUserAccess(null, !(TimeTrackLogic?.IsCloud() ?? false) ? (TimeTrackLogic?.fLicence?.ModuleExportation ?? false) : true)) return;

            loadLanguageResources();


            sap = new time.track.logic.SAP(TimeTrackLogic.Logic);



            // On the first visit, the pickers start from the filter dates saved on the employee
            // details. On postbacks and callbacks the grid has no data of its own, so the session
            // table is bound again to keep paging and grouping working.
            if (!IsCallback && !IsPostBack)
            {
                LoadInitialData();
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            }
            else
            {
                if (_finalresult17 != null)
                {
                    ASPxGridView1.DataSource = _finalresult17;
                    ASPxGridView1.DataBind();
                }

            }
        }
        private void loadLanguageResources()
        { PageHeaderLabel.Text = "SAP - CSV";
            ASPxLabel2.Text = time.track.logic.Resources.Localization.Resx.Employees + ":";
            ASPxLabel5.Text = time.track.logic.Resources.Localization.Resx.StartDate + ":";
            ASPxLabel1.Text = time.track.logic.Resources.Localization.Resx.EndDate + ":";
            ButtonImport.Text = time.track.logic.Resources.Localization.Resx.Consult;
            ButtonCreate.Text = time.track.logic.Resources.Localization.Resx.CreateFile;


            ASPxGridView1.SettingsPager.Summary.Text = time.track.logic.Resources.Localization.Resx.NoDataForPages;

            ASPxGridView1.SettingsText.GroupPanel = time.track.logic.Resources.Localization.Resx.GroupColumns;
            ASPxGridView1.SettingsText.EmptyDataRow = time.track.logic.Resources.Localization.Resx.NoData;

            ASPxGridView1.SettingsLoadingPanel.Text = time.track.logic.Resources.Localization.Resx.Refresh;
            ASPxGridView1.SettingsPager.AllButton.Text = time.track.logic.Resources.Localization.Resx.AllF;
            ASPxGridView1.SettingsPager.Summary.AllPagesText = time.track.logic.Resources.Localization.Resx.Page02Records;
            ASPxGridView1.SettingsPager.Summary.Text = time.track.logic.Resources.Localization.Resx.Page02Records;

            ASPxGridView1.SettingsPager.NextPageButton.Text = time.track.logic.Resources.Localization.Resx.Next;
            ASPxGridView1.SettingsPager.PrevPageButton.Text = time.track.logic.Resources.Localization.Resx.Previous;
            // Captions are matched by column Name, not by position, and every column must be a
            // GridViewDataTextColumn or the cast throws.
            for (int i = 0; i < ASPxGridView1.Columns.Count; i++)
            {
                if (((DevExpress.Web.GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("rhEmployeeNumber"))
                {
                    ASPxGridView1.Columns[i].Caption = time.track.logic.Resources.Localization.Resx.Number;
                }
                if (((DevExpress.Web.GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("name"))
                {
                    ASPxGridView1.Columns[i].Caption = time.track.logic.Resources.Localization.Resx.Name;
                }
                if (((DevExpress.Web.GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("startDate"))
                {
                    ASPxGridView1.Columns[i].Caption = time.track.logic.Resources.Localization.Resx.StartDate;
                }
                if (((DevExpress.Web.GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("endDate"))
                {
                    ASPxGridView1.Columns[i].Caption = time.track.logic.Resources.Localization.Resx.EndDate;
                }
                if (((DevExpress.Web.GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("reasonName"))
                {
                    ASPxGridView1.Columns[i].Caption = time.track.logic.Resources.Localization.Resx.AbsenceReason;
                }
            }
        }
        private void LoadInitialData()
        {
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
                // A fresh table replaces the old one on each consult, so results never pile up
                // from one consult to the next.
                _finalresult17 = new DataTable();

                _finalresult17.Columns.Add("rhEmployeeNumber", typeof(string));     //0
                _finalresult17.Columns.Add("emplName", typeof(string));             //1
                _finalresult17.Columns.Add("codereason", typeof(string));           //2
                _finalresult17.Columns.Add("reasonName", typeof(string));           //3
                _finalresult17.Columns.Add("date", typeof(string));                 //4
                _finalresult17.Columns.Add("quantity", typeof(string));           //5
                _finalresult17.Columns.Add("timespan", typeof(TimeSpan));           //6

                // Rows are appended into the table just assigned, so its columns must exist before
                // loadData runs.
                loadData();

                ASPxGridView1.DataSource = _finalresult17;
                ASPxGridView1.DataBind();
            }
        }
        private void loadData()
        {
            // One call per selected employee. With nothing selected the table stays empty, and
            // ButtonCreate_Click will refuse it.
            List<time.track.logic.Dtos.EmployeeReportDto> nodes = this.SelectionTree.GetSelectedNodesReport();
            for (int i = 0; i < nodes.Count; i++)
            {
                time.track.logic.Dtos.EmployeeReportDto node2 = nodes[i];
                AddEmployeeCsvData(node2.IdEmployees.ToString());
            }
        }
        private void AddEmployeeCsvData(string idEmployee)
        {
            // The end is moved to the last second of the picked day, so an end picked at 00:00
            // becomes 23:59:59 of that day and the whole day counts. The start is passed exactly
            // as picked.
            DataTable dt = sap.GetAllDataToCsv(idEmployee, ASPxDateEdit1.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));

            if (dt != null && dt.Rows.Count > 0)
            {
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    // ItemArray is copied by position, so the returned table must have the same
                    // column order and compatible types as the seven columns built in
                    // ButtonImport_Click.
                    _finalresult17.Rows.Add(dt.Rows[j].ItemArray);
                }
            }


        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {

            // Null means no consult has run in this session, and zero rows means the last consult
            // found nothing.
            if (_finalresult17 == null || _finalresult17.Rows.Count == 0)
            {
                this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.TheTableHasNoData, "Error");
            }
            else
            {
                BuildConfFile1();
            }

        }


        private void BuildConfFile1()
        {
            try
            {
                // The name carries the minute and a unique suffix, so two exports in the same
                // minute get different paths.
                var fileNameConf = "SAP_" + DateTime.Now.ToString("yyyyMMdd_HHmm") + "_" + Guid.NewGuid().ToString("N") + ".csv";
                var pathConf = System.IO.Path.Combine(TimeTrackLogic.DownloadsPath, fileNameConf);

                // The whole session table is handed over, so its columns must be the ones
                // ButtonImport_Click built.
                sap.GenerateFileAllDataToCsv(pathConf, _finalresult17);


                FileInfo fi = new FileInfo(pathConf);
                // The file name is appended to the downloads URL, and a startup script opens it in
                // a new browser tab once the response arrives.
                if (fi.Exists)
                {
                    var url = TimeTrackLogic.DownloadsUrl + fi.Name;
                    System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + url + "','_blank');", true);
                }

                this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.FileCreatedSuccess, "Success");
            }
            catch (Exception f)
            {
                // Any failure while naming, writing or checking the file is logged and reported in
                // an alert, and the page carries on.
                time.track.utils.Shared.Log.Error("Error exporting absences to SAP!", f);
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorCreatingFile + "!", "Error");
            }
        }
    }
}
