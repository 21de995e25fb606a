/*
 * Imports movements from an Excel sheet, one movement for each row's employee, date, task code and
 * entry or exit value. The upload handler saves the file and keeps its path in session, the
 * consult button loads the first sheet into the session-backed dtExcel and shows it in a grid, and
 * the import button walks dtExcel. Each row is checked in turn for a numeric employee number, an
 * existing employee, a parseable date, an unlocked day, a known task code and a valid movement
 * value. A failing row is recorded by its index in one of six lists instead of stopping the
 * import. After the loop the page shows one success alert, or an info alert followed by one error
 * alert per non-empty list.
 */
using DevExpress.Web;
using ExcelDataReader;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

namespace time.track_portal.ImportExport
{
    public partial class IntegrationMovementsExcel : BasePageExtended
    {
        /// <summary>
        /// The session key differs from the reasons page, so both pages can hold a parsed sheet in
        /// the same session.
        /// </summary>
        public DataTable dtExcel { get { return (DataTable)Session["IntegrationMovementsExcel_dtExcel"]; } set { Session.Add("IntegrationMovementsExcel_dtExcel", value); } }

        public String IntegrationMovementsExcelFileName
        {
            get { return ((String)(Session["IntegrationMovementsExcelFileName"])); }
            set { Session.Add("IntegrationMovementsExcelFileName", value); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Cloud installations always get access; otherwise the licence must enable the
            // exportation module, and a null TimeTrackLogic or licence denies access.
            var IsInCloud = TimeTrackLogic?.IsCloud() ?? false;
            var ModuleExportation = IsInCloud || (TimeTrackLogic?.fLicence?.ModuleExportation == true);
            if (!ValidateUserAccess(null, ModuleExportation))
                return;
            loadLanguageResources();
            // Month and year combos are filled only on the first request; postbacks and callbacks
            // instead rebind the grid from session.
            if (!IsCallback && !IsPostBack)
            {
                String msgPT = String.Format(Shared.Rm_GetString("ViewPage", "PT"), "Microsoft excel");
                String msgEN = String.Format(Shared.Rm_GetString("ViewPage", "EN"), "Microsoft excel");
                String msgFR = String.Format(Shared.Rm_GetString("ViewPage", "FR"), "Microsoft excel");
                String msgES = String.Format(Shared.Rm_GetString("ViewPage", "ES"), "Microsoft excel");
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", msgPT, msgEN, msgFR, msgES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                LoadData();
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
            SetActiveMenuItems("ParentImportExport", "MicrosoftExcelMovements");
            PageHeaderLabel.Text = "Excel";

            ASPxLabelMonth.Text = Resx.Month + ":";
            ASPxLabelYear.Text = Resx.Year + ":";
            ButtonImport.Text = Resx.Import;
        }

        private void LoadData()
        {
            ASPxComboBoxMonth.Items.AddRange(Parameters.Months);
            // Turns the 1-based current month into a 0-based index, e.g. March (3) selects index
            // 2.
            ASPxComboBoxMonth.SelectedIndex = DateTime.Now.Month - 1;

            ASPxComboBoxYear.Items.Clear();
            ASPxComboBoxYear.Items.AddRange(Parameters.Years);
            ASPxComboBoxYear.SelectedIndex = 10;
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // One row or fewer means the sheet holds only a header or nothing.
            if (dtExcel == null || dtExcel.Rows.Count <= 1)
            {
                ShowAlertBox(Resx.NoUsersToImportPlease, "Error");
                return;
            }
            try
            {
                Shared.Log.Debug("Proccess excel file");

                List<Int32> WrongEmployeeNumber = new List<int>();
                List<Int32> EmployeeNotFound = new List<int>();
                List<Int32> MovementCodeNotFound = new List<int>();
                List<Int32> WrongDate = new List<int>();
                List<Int32> WrongMovementType = new List<int>();
                List<Int32> ErrorAddingMovement = new List<int>();

                for (var i = 0; i < dtExcel.Rows.Count; i++)
                {
                    Int32 EmployeeNumber;
                    // Column 1 holds the employee number; the header row normally fails this parse
                    // and is skipped by the i != 0 test further down.
                    if (Int32.TryParse(dtExcel.Rows[i][1].ToString(), out EmployeeNumber))
                    {
                        // Only the first returned employee row supplies the id used for locks and
                        // the new movement.
                        var eTable = DbMethods.GetEmployeeFromNumber(EmployeeNumber);
                        if (eTable != null && eTable.Rows.Count > 0)
                        {
                            var Code = dtExcel.Rows[i][0].ToString();
                            var Date = dtExcel.Rows[i][2].ToString();
                            var Movement = dtExcel.Rows[i][3].ToString();
                            DateTime _ataDate;
                            // DateTime.TryParse uses the server's current culture, so the accepted
                            // date layout follows that culture.
                            if (DateTime.TryParse(Date, out _ataDate))
                            {
                                var idEmployee = eTable.Rows[0]["idEmployees"].ToString();
                                // A row is blocked when the day is locked for that employee, or
                                // when the employee is the logged-in user's own and the day is
                                // locked to employees.
                                if (DbMethods.CheckIfDayIsLocked(idEmployee, _ataDate) || (idEmployee == EmployeeDetails.Employee.IdEmployees.ToString() && DbMethods.CheckIfDayIsLockedToEmployees(idEmployee, _ataDate)))
                                {
                                    // Locked rows raise a warning each time but go into none of
                                    // the six lists, so they alone do not prevent the final
                                    // success alert.
                                    ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                                }
                                else
                                {
                                    var dsTaskManagement = DbMethods.getTaskManagementByCode(Code);
                                    // && binds tighter than ||, so a row passes with a fixed code
                                    // from 0 to 10 or with a task found by that code; the task
                                    // lookup runs for fixed codes too.
                                    if (Code == "0" || Code == "1" || Code == "2" || Code == "3" || Code == "4" || Code == "5" || Code == "6" || Code == "7" || Code == "8" || Code == "9" || Code == "10"
                                        ||
                                        dsTaskManagement != null && dsTaskManagement.Rows.Count > 0)
                                    {
                                        var idMovementType = "";
                                        // Fixed codes accept movement values 0 to 3, task codes
                                        // only 0 and 1, and any other value leaves idMovementType
                                        // empty. Example: code 5 with movement 2 takes the third
                                        // fixed type, while a task code with movement 3 lands in
                                        // WrongMovementType.
                                        if (Code == "0" || Code == "1" || Code == "2" || Code == "3" || Code == "4" || Code == "5" || Code == "6" || Code == "7" || Code == "8" || Code == "9" || Code == "10")
                                        {
                                            idMovementType = Movement == "0" ? "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" :
                                                Movement == "1" ? "15fdeb65-f005-4af2-bce3-b65007b2044a" :
                                                Movement == "2" ? "e1129b5a-e175-4e50-8a4c-01a4f89d5a53"
                                                : Movement == "3" ? "0570cc01-35b1-4060-a64b-dc047fcb5276"
                                                : "";
                                        }
                                        else
                                        {
                                            idMovementType = Movement == "0" ? "84d060d0-e5a8-45f9-b867-5f3553d9418c" :
                                                Movement == "1" ? "414bd01e-d4f4-4873-a2f2-30b748b36440"
                                                : "";
                                        }

                                        if (idMovementType != "")
                                        {
                                            // The task code is stored with the movement, and a
                                            // return of -1 marks a failed insert.
                                            var idMoviment = DbMethods.addMoviment(_ataDate, eTable.Rows[0]["idEmployees"].ToString(), idMovementType, "1b427d1e-48e0-43b4-b960-30020af78eaa",
                                                        "", EmployeeDetails.User.IdUsers.ToString(), "Importação de movimento através do excel de tarefas", Code, "", "", true, true, false, true, 0, true, "");
                                            if (idMoviment == "-1")
                                            {
                                                Shared.Log.Debug($"Error add movement, row: {i}");
                                                ErrorAddingMovement.Add(i);
                                            }
                                        }
                                        else
                                        {
                                            Shared.Log.Debug($"Movement type with code {Movement}, not found, row: {i}");
                                            WrongMovementType.Add(i);
                                        }
                                    }
                                    else
                                    {
                                        Shared.Log.Debug($"Task with code {Code}, not found, row: {i}");
                                        MovementCodeNotFound.Add(i);
                                    }
                                }
                            }
                            else
                            {
                                Shared.Log.Debug($"Cannot parse date {Date}, row: {i}");
                                WrongDate.Add(i);
                            }
                        }
                        else
                        {
                            Shared.Log.Debug($"Employee with number {EmployeeNumber}, not found, row: {i}");
                            EmployeeNotFound.Add(i);
                        }
                    }
                    else
                    {
                        // Row 0 is exempt so the header text in column 1 is not reported as an
                        // invalid number.
                        if (i != 0)
                        {
                            Shared.Log.Debug($"Number of employee not valid: {dtExcel.Rows[i][1]}, row: {i}");
                            WrongEmployeeNumber.Add(i);
                        }
                    }
                }
                // Success is shown only when all six lists are empty.
                if (WrongEmployeeNumber.Count == 0 && EmployeeNotFound.Count == 0 && MovementCodeNotFound.Count == 0 && WrongDate.Count == 0 && WrongMovementType.Count == 0 && ErrorAddingMovement.Count == 0)
                {
                    ShowAlertBox(Resx.ProcessImportCompleted, "Success");
                }
                else
                {
                    // Reported numbers are 0-based DataTable indices where 0 is the sheet's first
                    // row, so index 3 is spreadsheet row 4; each list is joined like "3, 7".
                    ShowAlertBox("Processo concluído, no entanto foram encontrados os seguintes erros", "Info");
                    if (WrongEmployeeNumber.Count > 0)
                    {
                        ShowAlertBox("Linhas com número inválido: " + String.Join(", ", WrongEmployeeNumber), "Error");
                    }
                    if (EmployeeNotFound.Count > 0)
                    {
                        ShowAlertBox("Linhas com funcionário não encontrado: " + String.Join(", ", EmployeeNotFound), "Error");
                    }
                    if (MovementCodeNotFound.Count > 0)
                    {
                        ShowAlertBox("Linhas com tarefa não encontrada: " + String.Join(", ", MovementCodeNotFound), "Error");
                    }
                    if (WrongDate.Count > 0)
                    {
                        ShowAlertBox("Linhas com data inválida " + String.Join(", ", WrongDate), "Error");
                    }
                    if (WrongMovementType.Count > 0)
                    {
                        ShowAlertBox("Linhas com tipo de movimento inválido: " + String.Join(", ", WrongMovementType), "Error");
                    }
                    if (ErrorAddingMovement.Count > 0)
                    {
                        ShowAlertBox("Linhas com erro ao adicionar movimento: " + String.Join(", ", ErrorAddingMovement), "Error");
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop; movements added for earlier rows remain, and the
                // collected lists are not reported.
                Shared.Log.Error("Error import movements from excel", ex);
                ShowAlertBox(Resx.AnErrorOccurredImportProcessMakeSure, "Error");
            }
        }
        protected void ASPxButtonExportTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                // Columns follow the indices the import reads: 0 task code, 1 employee number, 2
                // date and time, 3 entry or exit value.
                DataTable newDataSource = new DataTable();
                newDataSource.Columns.Add("Código da tarefa", typeof(int));
                newDataSource.Columns.Add("Nº Funcionário", typeof(string));
                newDataSource.Columns.Add("Data - Hora", typeof(String));
                newDataSource.Columns.Add("Entrada/Saída", typeof(String));

                DownloadExcelFile(Resx.ExcelFile, newDataSource);
            }
            catch (Exception ex)
            {
                Shared.Log.Error("", ex);
            }
        }

        protected void UploadControl_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
        {
            // Path.GetFileName keeps only the file name from the client, and the full path is
            // stored in session for the consult step.
            IntegrationMovementsExcelFileName = tempPath + "\\" + Path.GetFileName(e.UploadedFile.FileName);
            e.UploadedFile.SaveAs(IntegrationMovementsExcelFileName);
        }

        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {
            try
            {
                // Enabled before parsing; ButtonImport_Click checks dtExcel itself, so a failed
                // read still leaves nothing to import.
                ButtonImport.Enabled = true;

                Shared.Log.Debug("Process file: " + IntegrationMovementsExcelFileName);

                // Substring test, so both .xls and .xlsx names pass; a null path throws and is
                // logged by the catch below.
                if (IntegrationMovementsExcelFileName.Contains(".xls"))
                {
                    using (FileStream stream = File.Open(IntegrationMovementsExcelFileName, FileMode.Open, FileAccess.ReadWrite))
                    {
                        using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
                        {
                            // Default ExcelDataReader settings name columns Column0, Column1 and
                            // so on, matching the grid field names below, and keep the header as
                            // row 0.
                            DataSet result = reader.AsDataSet();

                            if (result.Tables.Count > 0)
                            {
                                // Only the first worksheet is used; any other sheets are ignored.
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
    }
}
