/*
 * Lets a user upload an Excel workbook of reasons, preview its first sheet in a grid, and import
 * each data row as a new or updated reason. The upload handler saves the file under tempPath and
 * stores its path in session. The consult button reads that path, loads the first sheet into the
 * session-backed dtExcel and builds the grid columns, and the import button then walks dtExcel.
 * Because dtExcel lives in session, Page_Load rebinds it on every postback or callback, so the
 * grid keeps its rows between requests.
 */
using ClosedXML.Excel;
using DevExpress.Web;
using ExcelDataReader;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;
using TimeLogic;

namespace time.track_portal.ImportExport
{
    public partial class IntegrationExcelReasons : BasePageExtended
    {
        /// <summary>
        /// Held in session so the parsed sheet survives from the consult request to the import
        /// request; Session.Add replaces any earlier value under this page-specific key.
        /// </summary>
        public DataTable dtExcel { get { return (DataTable)Session["IntegrationExcelReasons_dtExcel"]; } set { Session.Add("IntegrationExcelReasons_dtExcel", value); } }

        /// <summary>
        /// Full server path of the last uploaded file, written by the upload handler and read by
        /// the consult button; it is null until a file has been uploaded in this session.
        /// </summary>
        public String IntegrationExcelReasonsFileName
        {
            get { return ((String)(Session["IntegrationExcelReasonsFileName"])); }
            set { Session.Add("IntegrationExcelReasonsFileName", value); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Cloud installations always get access; otherwise the licence must enable the
            // exportation module, and a null TimeTrackLogic or licence counts as no access.
            var IsInCloud = TimeTrackLogic?.IsCloud() ?? false;
            var ModuleExportation = IsInCloud || (TimeTrackLogic?.fLicence?.ModuleExportation == true);
            if (!ValidateUserAccess(null, ModuleExportation))
                return;
            loadLanguageResources();
            // First request only: records a page-view audit in four languages and runs
            // UpdateTempPath; later requests just rebind the grid from session.
            if (!IsCallback && !IsPostBack)
            {
                String msgPT = String.Format(Shared.Rm_GetString("ViewPage", "PT"), "Microsoft excel");
                String msgEN = String.Format(Shared.Rm_GetString("ViewPage", "EN"), "Microsoft excel");
                String msgFR = String.Format(Shared.Rm_GetString("ViewPage", "FR"), "Microsoft excel");
                String msgES = String.Format(Shared.Rm_GetString("ViewPage", "ES"), "Microsoft excel");
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", msgPT, msgEN, msgFR, msgES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                UpdateTempPath();
            }
            else if (dtExcel != null)
            {
                ASPxGridView1.Visible = true;
                ASPxGridView1.DataSource = dtExcel;
                ASPxGridView1.DataBind();
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.ImportExport, "Excel");
            SetActiveMenuItems("ParentImportExport", "IntegrationExcelReasons");
            PageHeaderLabel.Text = "Excel";
            ButtonImport.Text = Resx.Import;
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Row 0 is the sheet's header, so one row or fewer means there is no data to import.
            if (dtExcel == null || dtExcel.Rows.Count <= 1)
            {
                ShowAlertBox(Resx.NoUsersToImportPlease, "Error");
                return;
            }
            try
            {
                Shared.Log.Debug("Proccess excel file");
                // Starts at row 1, so the header row in row 0 is skipped and only data rows are
                // imported.
                for (var i = 1; i < dtExcel.Rows.Count; i++)
                {
                    var Code = dtExcel.Rows[i][0].ToString();
                    var Name = dtExcel.Rows[i][1].ToString();
                    var Description = dtExcel.Rows[i][2].ToString();
                    var Abbreviation = dtExcel.Rows[i][3].ToString();
                    // Reasons are matched by Code only, and the first match in the in-memory list
                    // wins.
                    var reason = TimeTrackLogic.Logic.AuxiliarTables.Reasons.FirstOrDefault(x => x.Code == Code);
                    if (reason == null)
                    {
                        reason = new ReasonDto()
                        {
                            Name = Name,
                            Code = Code,
                            Description = Description,
                            Abbreviation = Abbreviation
                        };
                        // The new reason is saved, then added to both in-memory lists, so a later
                        // row with the same code finds it and takes the update branch instead of
                        // inserting again. Example: two rows with code A insert once, then update
                        // if the second row's fields differ.
                        TimeTrackLogic.Logic.Database.AddReasonDto(reason);
                        TimeTrackLogic.Logic.AuxiliarTables.Reasons.Add(reason);
                        TimeTrackLogic.Logic.EmployeeDetails.ReasonList.Add(reason);
                    }
                    else
                    if (reason.Name != Name || reason.Code != Code || reason.Description != Description || reason.Abbreviation != Abbreviation)
                    {
                        // The shared in-memory object is changed first, so the cached list already
                        // holds the new values when UpdateReasonDto writes them.
                        reason.Name = Name;
                        reason.Code = Code;
                        reason.Description = Description;
                        reason.Abbreviation = Abbreviation;
                        TimeTrackLogic.Logic.Database.UpdateReasonDto(reason);
                        if (TimeTrackLogic.Logic.EmployeeDetails.ReasonList.FirstOrDefault(r => r.IdReasons == reason.IdReasons) != null)
                        {
                            reason.DeepClone();
                        }
                    }
                }
                ShowAlertBox(Resx.ProcessImportCompleted, "Success");
            }
            catch (Exception ex)
            {
                // Each row is saved on its own, so rows handled before the exception stay written
                // while the rest are skipped.
                Shared.Log.Error("Error import movements from excel", ex);
                ShowAlertBox(Resx.AnErrorOccurredImportProcessMakeSure, "Error");
            }
        }

        protected void UploadFile(object sender, EventArgs e)
        {
        }

        protected void ASPxButtonExportTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                // Column order matches the indices 0 to 3 the import reads: code, name,
                // description, abbreviation.
                DataTable newDataSource = new DataTable();
                newDataSource.Columns.Add("Código", typeof(String));
                newDataSource.Columns.Add("Nome", typeof(String));
                newDataSource.Columns.Add("Descrição", typeof(String));
                newDataSource.Columns.Add("Abreviatura", typeof(String));

                DownloadExcelFile(Resx.ExcelFile, newDataSource);
            }
            catch (Exception ex)
            {
                Shared.Log.Error("", ex);
            }
        }

        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {
            try
            {
                // Import is enabled before parsing, even if the file then fails to read;
                // ButtonImport_Click guards itself by checking dtExcel.
                ButtonImport.Enabled = true;
                Shared.Log.Debug("Process file: " + IntegrationExcelReasonsFileName);

                // A substring test, so names ending in .xls and .xlsx both pass; a null file name
                // throws and is logged by the catch below.
                if (IntegrationExcelReasonsFileName.Contains(".xls"))
                {
                    using (FileStream stream = File.Open(IntegrationExcelReasonsFileName, FileMode.Open, FileAccess.ReadWrite))
                    {
                        using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
                        {
                            // With no configuration, ExcelDataReader names columns Column0,
                            // Column1 and so on and keeps the header as row 0, which is why the
                            // grid fields use those names and the import starts at row 1.
                            DataSet result = reader.AsDataSet();

                            if (result.Tables.Count > 0)
                            {
                                dtExcel = result.Tables[0];

                                ASPxGridView1.Columns.Clear();
                                for (int i = 0; i < dtExcel.Columns.Count; i++)
                                {
                                    GridViewDataColumn c = new GridViewDataColumn();
                                    c.Caption = "Coluna " + i.ToString();
                                    c.FieldName = "Column" + i.ToString();
                                    c.Visible = true;
                                    ASPxGridView1.Columns.Add(c);
                                }

                                ASPxGridView1.Visible = true;
                                ASPxGridView1.DataSource = dtExcel;
                                ASPxGridView1.DataBind();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error open: " + ex.Message, ex);
            }
        }

        protected void UploadControl_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
        {
            // Path.GetFileName drops any directory part of the client-supplied name, so the file
            // lands directly in tempPath.
            IntegrationExcelReasonsFileName = tempPath + "\\" + Path.GetFileName(e.UploadedFile.FileName);
            e.UploadedFile.SaveAs(IntegrationExcelReasonsFileName);
        }
    }
}
