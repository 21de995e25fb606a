/*
 * Uploads an Excel workbook of per-employee daily schedule abbreviations, previews it in a grid
 * and imports it as month schedules attached to employee profiles. The upload handler saves the
 * file under the temp path and keeps that path in session. The Consult button reads the first
 * sheet into a DataTable kept in session. Page_Load rebinds the grid from that table on each
 * postback. The Import button walks the table's rows, resolves each employee, makes sure they have
 * a profile, maps each day cell to a schedule id and updates or adds the profile's month schedule,
 * so it only has data once upload and Consult have run in that order.
 */
using DevExpress.Data;
using DevExpress.Web;
using ExcelDataReader;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.UI.HtmlControls;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

namespace time.track_portal.ImportExport
{
    public partial class IntegrationScalesExcel : BasePageExtended
    {
        /// <summary>
        /// Session-backed preview table shared by Consult (which fills it), Page_Load (which
        /// rebinds it) and Import (which reads it). It stays null until a workbook has been read
        /// and then survives across requests for the same session.
        /// </summary>
        public DataTable dtExcel2 { get { return (DataTable)Session["dtExcel2"]; } set { Session.Add("dtExcel2", value); } }

        /// <summary>
        /// Full path of the last uploaded file, written by the upload handler and read by Consult.
        /// It is null if Consult runs before any upload, which makes the Contains call in Consult
        /// throw into its catch block.
        /// </summary>
        public string IntegrationScalesExcelFileName
        {
            get { return (string)Session["IntegrationScalesExcelFileName"]; }
            set { Session.Add("IntegrationScalesExcelFileName", value); }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The page body runs only when access is granted for either a cloud installation or a
            // licence with the exportation module. The null-conditional chain treats a missing
            // logic object or licence as false.
            if (ValidateUserAccess(null, (TimeTrackLogic?.IsCloud() ?? false) || (TimeTrackLogic?.fLicence?.ModuleExportation ?? false)))
            {
                loadLanguageResources();

                // The audit entry, combo filling and temp path setup happen on the first plain
                // request only. Postbacks and callbacks skip them but rebind the grid, because the
                // grid's DataSource is not kept between requests.
                if (!this.IsCallback && !this.IsPostBack)
                {
                    // The audit text is fetched in four languages and each is formatted with the
                    // same product name before being recorded.
                    string pt_entry = Shared.Rm_GetString("ViewPage", "PT");
                    string en_entry = Shared.Rm_GetString("ViewPage", "EN");
                    string fr_entry = Shared.Rm_GetString("ViewPage", "FR");
                    string es_entry = Shared.Rm_GetString("ViewPage", "ES");
                    pt_entry = string.Format(pt_entry, "Microsoft excel");
                    en_entry = string.Format(en_entry, "Microsoft excel");
                    fr_entry = string.Format(fr_entry, "Microsoft excel");
                    es_entry = string.Format(es_entry, "Microsoft excel");

                    Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pt_entry, en_entry, fr_entry, es_entry, EmployeeDetails.User.IdUsers.ToString(), "Portal");

                    LoadData();
                    // This runs on the first request, before any upload can happen, and the upload
                    // handler later builds its save path from tempPath.
                    this.UpdateTempPath();
                }
                else
                {
                    if (dtExcel2 != null)
                    {
                        ASPxGridView1.Visible = true;
                        ASPxGridView1.DataSource = dtExcel2;
                        ASPxGridView1.DataBind();
                    }
                }
            }
        }

        private void loadLanguageResources()
        {
            //Breadcrumb text
            UpdateBreadcrumbText(Resx.ImportExport, "Excel");

            //Control active menu items
            this.SetActiveMenuItems("ParentImportExport", "MicrosoftExcelScales");

            //Assign resources to controls
            this.PageHeaderLabel.Text = "Excel";
            this.ASPxLabelMonth.Text = Resx.Month + ":";
            this.ASPxLabelYear.Text = Resx.Year + ":";
            this.ButtonImport.Text =Resx.Import;
        }
        private void LoadData()
        {
            //ComboBox de meses
            this.ASPxComboBoxMonth.Items.AddRange(Parameters.Months);
            // The month index is zero-based, so the current month N selects index N - 1; for
            // example, March selects index 2. Import turns it back with SelectedIndex + 1.
            this.ASPxComboBoxMonth.SelectedIndex = DateTime.Now.Month - 1;

            //ComboBox de anos
            this.ASPxComboBoxYear.Items.Clear();
            this.ASPxComboBoxYear.Items.AddRange(Parameters.Years);
            // Import computes the year as SelectedIndex + (current year - 10), so index 10 maps to
            // the current year and index 12 to two years ahead.
            this.ASPxComboBoxYear.SelectedIndex = 10;
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // At least two rows are needed: one row holding the day-1 marker and at least one
            // employee row after it.
            if (dtExcel2 == null || dtExcel2.Rows.Count <= 1)
            {
                ShowAlertBox(Resx.NoUsersToImportPlease, "Error");
                return;
            }
            try
            {
                if (dtExcel2.Rows.Count > 1)
                {
                    // If no month is selected, SelectedIndex is -1, so iMonth becomes 0. The new
                    // DateTime calls below then throw and end in the outer catch with the generic
                    // error alert.
                    int iMonth = this.ASPxComboBoxMonth.SelectedIndex + 1;
                    int year = this.ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 10);
                    // column_1 stays -1 until a header row is found. number is reset for each row
                    // so a value from an earlier row never carries over.
                    int column_1 = -1;
                    int number = -1;
                    
                    Log.Debug("Proccess excel file");
                    for (int i = 0; i < dtExcel2.Rows.Count; i++)
                    {
                        number = -1;
                        // Header search: every cell of the row is tried, and the first one that
                        // parses to the integer 1 marks the day-1 column. Rows above it are
                        // ignored, and the header row itself only sets column_1 and is not
                        // imported. For example, a row holding "Number", "1", "2" … gives column_1
                        // = 1.
                        if(column_1 == -1)
                        {
                            for (int j = 0; j < dtExcel2.Columns.Count; j++)
                            {
                                if (int.TryParse(dtExcel2.Rows[i][j].ToString(), out number))
                                {
                                    if (number == 1)
                                    {
                                        column_1 = j;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            DataTable MyEmp = null;
                            // The employee is identified from column 0 when it is filled,
                            // otherwise from column 1, otherwise from column 2. A numeric value is
                            // looked up as an employee number. Text in columns 1 or 2 is looked up
                            // through notes and takes its number from the found row. Text in
                            // column 0 makes the row be skipped.
                            if (dtExcel2.Rows[i][0].ToString() == "")
                            {
                                if (dtExcel2.Rows[i][1].ToString() != "")
                                {
                                    if (int.TryParse(dtExcel2.Rows[i][1].ToString(), out number))
                                        MyEmp = DbMethods.GetEmployeeFromNumber(number, false, false);
                                    else
                                    {
                                        // A failed TryParse leaves number at 0, so it is reset to
                                        // -1. The row then counts only if the notes lookup finds
                                        // an employee.
                                        number = -1;
                                        MyEmp = DbMethods.GetEmployeeFromNotes(dtExcel2.Rows[i][1].ToString());
                                        if (MyEmp != null && MyEmp.Rows.Count > 0)
                                        {
                                            number = Convert.ToInt32(MyEmp.Rows[0]["number"]);
                                        }
                                    }
                                }
                                else if (dtExcel2.Rows[i][2].ToString() != "")
                                {
                                    if (int.TryParse(dtExcel2.Rows[i][2].ToString(), out number))
                                        MyEmp = DbMethods.GetEmployeeFromNumber(number, false, false);
                                    else
                                    {
                                        // Same fallback as for column 1: without a notes match,
                                        // number stays -1 and the row is skipped.
                                        number = -1;
                                        MyEmp = DbMethods.GetEmployeeFromNotes(dtExcel2.Rows[i][2].ToString());
                                        if (MyEmp != null && MyEmp.Rows.Count > 0)
                                        {
                                            number = Convert.ToInt32(MyEmp.Rows[0]["number"]);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (int.TryParse(dtExcel2.Rows[i][0].ToString(), out number))
                                    MyEmp = DbMethods.GetEmployeeFromNumber(number, false, false);
                                else
                                {
                                    // A non-numeric value in column 0 does not fall through to
                                    // columns 1 or 2, so the row is skipped.
                                    number = -1;
                                }
                            }

                            // Rows with no resolved number, or whose lookup returned no employee,
                            // are skipped without any message.
                            if (number != -1)
                            {
                                Log.Debug("Process number: " + number.ToString());
                                if (MyEmp != null && MyEmp.Rows.Count > 0)
                                {
                                    Log.Debug("Number found in database");
                                    string idEmployees = MyEmp.Rows[0]["idEmployees"].ToString();
                                    string Name = MyEmp.Rows[0]["name"].ToString();
                                    // The profile that counts is the one in effect on the first
                                    // day of the selected month and year.
                                    string idProfiles = DbMethods.GetEmployeeProfile(idEmployees, new DateTime(year, iMonth, 1));
                                    // Either of these values is treated as "no usable profile",
                                    // and a new profile is created for the employee.
                                    if (idProfiles == "88ef540a-3a00-4187-9cd8-89bd5877e692" || idProfiles == "-1")
                                    {
                                        Log.Debug("Profile does not exist. Adding profile!");
                                        // Names with more than two words are shortened to the
                                        // first and last word. For example, "Ana Maria Silva
                                        // Costa" becomes "Ana Costa", giving a profile name such
                                        // as "123 - Ana Costa".
                                        string[] tsnames = Name.Split(' ');
                                        if (tsnames.Length > 2)
                                            Name = tsnames[0] + " " + tsnames[tsnames.Length - 1];
                                        // A returned id equal to the same sentinel value counts as
                                        // a failed creation.
                                        idProfiles = Core.AddProfileDto(number.ToString() + " - " + Name, "Importação Excel", "","", true, true).IdProfile.ToString();
                                        if (idProfiles != "88ef540a-3a00-4187-9cd8-89bd5877e692")
                                        {
                                            int res = DbMethods.ChangeEmployeeProfile(idEmployees, idProfiles);
                                            // The new profile is assigned from the first day of
                                            // the selected month until 2100-01-01.
                                            int idEP = DbMethods.addEmployeeProfile(idEmployees, idProfiles, new DateTime(year, iMonth, 1), new DateTime(2100, 1, 1));

                                            // Returning here stops the whole import with no alert
                                            // or audit entry. Rows processed before this one stay
                                            // written.
                                            if (res == -1)
                                            {
                                                Log.Debug("Error changing profile");
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            Log.Debug("Error adding profile!");
                                            return;
                                        }
                                    }
                                    // The table is keyed by sheet column index, from column_1 to
                                    // column_1 + 30, one entry per day 1 to 31. The placeholder 1
                                    // is replaced in the next loop, because every pass sets the
                                    // entry either in the try block or in the catch block.
                                    Hashtable montScales = new Hashtable();
                                    for(int day = column_1; day < column_1 + 31; day++)
                                    {
                                        montScales.Add(day,1);
                                    }
                                    for (int day = column_1; day < column_1 + 31; day++)
                                    {
                                        try
                                        {
                                            // Days beyond the sheet's last column get the default
                                            // schedule id. For example, with column_1 = 1 and 29
                                            // columns in the sheet, the keys 29 to 31 fall outside
                                            // and get the default.
                                            if (dtExcel2.Columns.Count > day)
                                            {
                                                string abbreviation = dtExcel2.Rows[i][day].ToString();
                                                string idSchedules = "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af";
                                                // An empty cell, or an abbreviation with no matching
                                                // schedule, keeps the default schedule id.
                                                if (abbreviation != "")
                                                {
                                                    DataTable scheduleAbb = DbMethods.GetScheduleByAbbreviation(abbreviation);
                                                    if (scheduleAbb != null && scheduleAbb.Rows.Count > 0)
                                                    {
                                                        idSchedules = scheduleAbb.Rows[0]["idSchedules"].ToString();
                                                    }
                                                }
                                                montScales[day] = idSchedules;
                                            }
                                            else
                                            {
                                                montScales[day] = "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af";
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failure on one day is logged and that day gets the
                                            // default id, while the rest of the row continues.
                                            Log.Error("", ex);
                                            montScales[day] = "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af";
                                        }
                                    }

                                    // "0" means the profile has no month schedule yet for this
                                    // month and year. An existing one is updated in place with the
                                    // 31 ids in day order.
                                    string idMonthSchedules = "0";
                                    DataTable tel_monthschedules = DbMethods.getProfileMonthSchedules(idProfiles, iMonth, year);
                                    if (tel_monthschedules != null && tel_monthschedules.Rows.Count != 0)
                                    {
                                        idMonthSchedules = tel_monthschedules.Rows[0]["idMonthSchedules"].ToString();
                                        Log.Debug("Update monthschedule: " + idMonthSchedules);
                                        DbMethods.updateMonthSchedules(idMonthSchedules,
                                            montScales[column_1].ToString(), montScales[column_1 + 1].ToString(), montScales[column_1 + 2].ToString(), montScales[column_1 + 3].ToString(), montScales[column_1 + 4].ToString(), montScales[column_1 + 5].ToString(), montScales[column_1 + 6].ToString(), montScales[column_1 + 7].ToString(), montScales[column_1 + 8].ToString(), montScales[column_1 + 9].ToString(),
                                            montScales[column_1 + 10].ToString(), montScales[column_1 + 11].ToString(), montScales[column_1 + 12].ToString(), montScales[column_1 + 13].ToString(), montScales[column_1 + 14].ToString(), montScales[column_1 + 15].ToString(), montScales[column_1 + 16].ToString(), montScales[column_1 + 17].ToString(), montScales[column_1 + 18].ToString(), montScales[column_1 + 19].ToString(),
                                            montScales[column_1 + 20].ToString(), montScales[column_1 + 21].ToString(), montScales[column_1 + 22].ToString(), montScales[column_1 + 23].ToString(), montScales[column_1 + 24].ToString(), montScales[column_1 + 25].ToString(), montScales[column_1 + 26].ToString(), montScales[column_1 + 27].ToString(), montScales[column_1 + 28].ToString(), montScales[column_1 + 29].ToString(), montScales[column_1 + 30].ToString());
                                    }

                                    // A new month schedule is created only when none was found
                                    // above, and is then linked to the profile for this year and
                                    // month.
                                    if (idMonthSchedules == "0")
                                    {
                                        Log.Debug("Add monthschedule");
                                        idMonthSchedules = DbMethods.addMonthSchedules(
                                            montScales[column_1].ToString(), montScales[column_1+1].ToString(), montScales[column_1 + 2].ToString(), montScales[column_1 + 3].ToString(), montScales[column_1 + 4].ToString(), montScales[column_1 + 5].ToString(), montScales[column_1 + 6].ToString(), montScales[column_1 + 7].ToString(), montScales[column_1 + 8].ToString(), montScales[column_1 + 9].ToString(),
                                            montScales[column_1 + 10].ToString(), montScales[column_1 + 11].ToString(), montScales[column_1 + 12].ToString(), montScales[column_1 + 13].ToString(), montScales[column_1 + 14].ToString(), montScales[column_1 + 15].ToString(), montScales[column_1 + 16].ToString(), montScales[column_1 + 17].ToString(), montScales[column_1 + 18].ToString(), montScales[column_1 + 19].ToString(),
                                            montScales[column_1 + 20].ToString(), montScales[column_1 + 21].ToString(), montScales[column_1 + 22].ToString(), montScales[column_1 + 23].ToString(), montScales[column_1 + 24].ToString(), montScales[column_1 + 25].ToString(), montScales[column_1 + 26].ToString(), montScales[column_1 + 27].ToString(), montScales[column_1 + 28].ToString(), montScales[column_1 + 29].ToString(), montScales[column_1 + 30].ToString());

                                        // A result of "-1" from the add call, or a non-zero result
                                        // from the link call, stops the whole import without an
                                        // alert. Earlier rows stay written.
                                        if (idMonthSchedules == "-1")
                                            return;

                                        if (DbMethods.addProfileMonthSchedule(year, iMonth, idProfiles, idMonthSchedules) != 0)
                                            return;
                                    }
                                }
                            }
                        }
                    }

                    // The audit entry and the success alert are reached only when the loop
                    // finishes without an early return.
                    string pt_entry = Shared.Rm_GetString("ImportScalesIntegration", "PT");
                    string en_entry = Shared.Rm_GetString("ImportScalesIntegration", "EN");
                    string fr_entry = Shared.Rm_GetString("ImportScalesIntegration", "FR");
                    string es_entry = Shared.Rm_GetString("ImportScalesIntegration", "ES");
                    pt_entry = string.Format(pt_entry, "Microsoft Excel");
                    en_entry = string.Format(en_entry, "Microsoft Excel");
                    fr_entry = string.Format(fr_entry, "Microsoft Excel");
                    es_entry = string.Format(es_entry, "Microsoft Excel");

                    Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pt_entry, en_entry, fr_entry, es_entry, EmployeeDetails.User.IdUsers.ToString(), "Portal");

                    ShowAlertBox(Resx.ProcessImportCompleted, "Success");

                }

            }
            catch (Exception ex)
            {
                // Any exception not handled per day, such as an invalid date or a database error,
                // is logged and reported with the generic error alert. Rows written before the
                // exception remain.
                Log.Error("Error import users from excel", ex);
                ShowAlertBox(Resx.AnErrorOccurredImportProcessMakeSure, "Error");
            }
        }

        protected void ASPxButtonExportTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                // The template has an integer Number column followed by 31 text columns named "1"
                // to "31", one per day. If the header row is written out, its "1" cell is the
                // marker that Import's header search looks for.
                DataTable tel = new DataTable();
                tel.Columns.Add(Resx.Number, typeof(Int32));
                tel.Columns.Add("1", typeof(string));
                tel.Columns.Add("2", typeof(string));
                tel.Columns.Add("3", typeof(string));
                tel.Columns.Add("4", typeof(string));
                tel.Columns.Add("5", typeof(string));
                tel.Columns.Add("6", typeof(string));
                tel.Columns.Add("7", typeof(string));
                tel.Columns.Add("8", typeof(string));
                tel.Columns.Add("9", typeof(string));
                tel.Columns.Add("10", typeof(string));
                tel.Columns.Add("11", typeof(string));
                tel.Columns.Add("12", typeof(string));
                tel.Columns.Add("13", typeof(string));
                tel.Columns.Add("14", typeof(string));
                tel.Columns.Add("15", typeof(string));
                tel.Columns.Add("16", typeof(string));
                tel.Columns.Add("17", typeof(string));
                tel.Columns.Add("18", typeof(string));
                tel.Columns.Add("19", typeof(string));
                tel.Columns.Add("20", typeof(string));
                tel.Columns.Add("21", typeof(string));
                tel.Columns.Add("22", typeof(string));
                tel.Columns.Add("23", typeof(string));
                tel.Columns.Add("24", typeof(string));
                tel.Columns.Add("25", typeof(string));
                tel.Columns.Add("26", typeof(string));
                tel.Columns.Add("27", typeof(string));
                tel.Columns.Add("28", typeof(string));
                tel.Columns.Add("29", typeof(string));
                tel.Columns.Add("30", typeof(string));
                tel.Columns.Add("31", typeof(string));

                DownloadExcelFile(Resx.ExcelFile, tel);
            }
            catch (Exception ex)
            {
                // Failures here are only logged, and the user gets no alert.
                Log.Error("", ex);
            }
        }

        protected void UploadControl_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
        {
            // Path.GetFileName keeps only the client's file name, so the file lands directly in
            // tempPath. A later upload with the same name replaces it, and the path is stored in
            // session for Consult.
            this.IntegrationScalesExcelFileName = this.tempPath + "\\" + Path.GetFileName(e.UploadedFile.FileName);
            e.UploadedFile.SaveAs(this.IntegrationScalesExcelFileName);
        }

        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {
            try
            {
                // Import is enabled before the file is read, so it stays enabled even if reading
                // fails.
                ButtonImport.Enabled = true;
                Log.Debug("Process file: " + IntegrationScalesExcelFileName);
                // This is a substring test, so it matches names ending in .xls or .xlsx. Any other
                // name is skipped silently and the grid is left unchanged.
                if (IntegrationScalesExcelFileName.Contains(".xls"))
                {
                    using (var stream = File.Open(IntegrationScalesExcelFileName, FileMode.Open, FileAccess.ReadWrite))
                    {
                        // CreateReader detects whether the stream is a binary or an OpenXML
                        // workbook.
                        using (var reader = ExcelDataReader.ExcelReaderFactory.CreateReader(stream))
                        {
                            // Without configuration, AsDataSet gives one table per sheet, with
                            // columns named Column0, Column1 and so on, and the first sheet row
                            // kept as data. Only the first sheet is used.
                            var result = reader.AsDataSet();
                            if (result.Tables.Count > 0)
                            {
                                dtExcel2 = result.Tables[0];
                                // Grid columns are rebuilt to match the sheet's width. Their field
                                // names match the DataTable's default column names, and the
                                // captions number them from 0.
                                ASPxGridView1.Columns.Clear();
                                for (var c = 0; c < dtExcel2.Columns.Count; c++)
                                {
                                    GridViewDataColumn dataColumn = new GridViewDataColumn();
                                    dataColumn.Caption = "Coluna " + c.ToString();
                                    dataColumn.FieldName = "Column" + c.ToString();
                                    dataColumn.Visible = true;
                                    ASPxGridView1.Columns.Add(dataColumn);
                                }
 
                                ASPxGridView1.Visible = true;
                                ASPxGridView1.DataSource = dtExcel2;
                                ASPxGridView1.DataBind();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors, including a missing upload path or an unreadable file, are only logged.
                // dtExcel2 keeps whatever it held before.
                Log.Error("Error open: " + ex.Message, ex);
            }
        }
    }
}
