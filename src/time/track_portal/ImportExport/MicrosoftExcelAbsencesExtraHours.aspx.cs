/*
 * Lets the user pick a date range, a set of employees and an export type, then lists that period's
 * extra hours and absences and can write a summary of them to an Excel workbook. The result lives
 * in one session-held DataTable. Page_Load creates it empty on the first request and rebinds it to
 * the grid on later requests. ButtonImport_Click clears it and refills it through loadData, which
 * calls AddEmployeeExtraHoursAndAbsences once per selected employee. ASPxButtonCreateExcel_Click
 * reads the same table, so an export only has rows after a consult has run in the same session.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using DevExpress.Web;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using DevExpress.Data;
using System.Data.OleDb;
using ClosedXML.Excel;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using static time.track.utils.Shared;

namespace time.track_portal.ImportExport
{
    using Resources = time.track.logic.Resources;

    public class MicrosoftExcelAbsencesExtraHours : BasePageExtended
    {
        /// <summary>
        /// Kept in session state so the rows built by a consult outlive the request. Postbacks
        /// rebind the grid from it and the Excel export reads it. It stays null until
        /// BuildFinalTable runs on the first non-postback load.
        /// </summary>
        public DataTable _finalresult3 { get { return (DataTable)Session["_finalresult3"]; } set { Session.Add("_finalresult3", value); } }
        protected System.Web.UI.UpdatePanel UpdatePanel1;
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
        protected DevExpress.Web.ASPxButton ASPxButtonCreateExcel;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The page is allowed when the installation is cloud-hosted or the licence has the
            // exportation module; a null TimeTrackLogic or licence counts as false. When
            // validation fails, the method returns before any labels are localized or data is
            // loaded.
            if (!ValidateUserAccess(null, (TimeTrackLogic?.IsCloud() ?? false) || (TimeTrackLogic?.fLicence?.ModuleExportation ?? false)))
            {
                return;
            }
            loadLanguageResources();
            // The first plain request writes the view audit, seeds both dates from the filters
            // stored for the user and creates the empty table. Callbacks and postbacks instead
            // bind the grid again to the session table so it still has its rows.
            if (!IsCallback && !IsPostBack)
            {
                string pt = string.Format(Shared.Rm_GetString("ViewPage", "PT"), "MicrosoftExcelAbsencesExtraHours");
                string en = string.Format(Shared.Rm_GetString("ViewPage", "EN"), "MicrosoftExcelAbsencesExtraHours");
                string fr = string.Format(Shared.Rm_GetString("ViewPage", "FR"), "MicrosoftExcelAbsencesExtraHours");
                string es = string.Format(Shared.Rm_GetString("ViewPage", "ES"), "MicrosoftExcelAbsencesExtraHours");

                // The audit entry carries the same message in four languages, each built from its
                // own resource template.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pt, en, fr, es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),"Portal");
                
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
                LoadInitialData();
            }
            else
            {
                if (_finalresult3 != null)
                {
                    ASPxGridView1.DataSource = _finalresult3;
                    ASPxGridView1.DataBind();
                }
            }
        }


        private void loadLanguageResources()
        {
            //Page header update//
            UpdateBreadcrumbText(Resources.Localization.Resx.ImportExport, "Excel");
            SetActiveMenuItems("ParentImportExport", "MicrosoftExcelAbsencesExtraHours");



            ConfigureGridResources(ASPxGridView1);


            PageHeaderLabel.Text = "Excel";

            this.ASPxLabel3.Text = Resources.Localization.Resx.ExportType + ":";

            // The three items are relabelled by position. AddEmployeeExtraHoursAndAbsences
            // compares the selected value with "0" (both kinds), "1" (extra hours) and "2"
            // (absences).
            ASPxRadioButtonList1.Items[0].Text = Resources.Localization.Resx.AllM;
            ASPxRadioButtonList1.Items[1].Text = Resources.Localization.Resx.ExtraHours;
            ASPxRadioButtonList1.Items[2].Text = Resources.Localization.Resx.Absences;

            this.ASPxLabel1.Text = Resources.Localization.Resx.EndDate + ":";
            this.ASPxLabel5.Text = Resources.Localization.Resx.StartDate + ":";
            this.ASPxLabel2.Text = Resources.Localization.Resx.Employees + ":";

            this.ButtonImport.Text = Resources.Localization.Resx.Consult;

        }

        private void LoadInitialData()
        {
            BuildFinalTable();
        }

        /// <summary>
        /// Duracao holds the duration in hours as a double, and total holds the same duration as a
        /// TimeSpan. The Excel export sums the TimeSpan column, not Duracao.
        /// </summary>
        private void BuildFinalTable()
        {
            _finalresult3 = new DataTable();
            _finalresult3.Columns.Add("Numero", typeof(string));
            _finalresult3.Columns.Add("Funcionario", typeof(string));
            _finalresult3.Columns.Add("Data", typeof(string));
            _finalresult3.Columns.Add("Codigo", typeof(string));
            _finalresult3.Columns.Add("Duracao", typeof(double));
            _finalresult3.Columns.Add("reason", typeof(string));
            _finalresult3.Columns.Add("total", typeof(TimeSpan));
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Only an end date earlier than the start date is rejected; equal dates give a
            // single-day range.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error","");
                return;
            }

            // The chosen dates are stored back so the next first load of the page starts with
            // them.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Clear removes the rows but keeps the columns, so each consult replaces the previous
            // result instead of appending to it.
            _finalresult3.Clear();

            loadData();

            // An empty result only raises an informational alert; the audit is still written and
            // the empty grid is still bound.
            if (_finalresult3.Rows.Count == 0)
            {
                ShowAlertBox(Resources.Localization.Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info","");
            }

            // The audit message records the page, the selected export type, the text shown by the
            // employee selector and both dates as typed.
            string pt = string.Format(Shared.Rm_GetString("ConsultMicrosoftExcelAbsencesExtraHours", "PT"), "MicrosoftExcelAbsencesExtraHours", ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string en = string.Format(Shared.Rm_GetString("ConsultMicrosoftExcelAbsencesExtraHours", "EN"), "MicrosoftExcelAbsencesExtraHours", ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string fr = string.Format(Shared.Rm_GetString("ConsultMicrosoftExcelAbsencesExtraHours", "FR"), "MicrosoftExcelAbsencesExtraHours", ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);
            string es = string.Format(Shared.Rm_GetString("ConsultMicrosoftExcelAbsencesExtraHours", "ES"), "MicrosoftExcelAbsencesExtraHours", ASPxRadioButtonList1.SelectedItem.Text, SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text);

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pt, en, fr, es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            ASPxGridView1.DataSource = _finalresult3;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {

            // For each employee the rows are appended in selection order, with that employee's
            // extra hours before their absences.
            List<EmployeeReportDto> selEmployees = SelectionTree.GetSelectedNodesReport();

            foreach (EmployeeReportDto elem in selEmployees)
            {
                AddEmployeeExtraHoursAndAbsences(elem.IdEmployees.ToString());
            }
        }


        /// <summary>
        /// Appends rows for one employee according to the selected export type. Extra hours and
        /// absences sit in separate try blocks, so a failure in one is logged and the other still
        /// runs. Value "0" sets cvExt, which makes both blocks run.
        /// </summary>
        private void AddEmployeeExtraHoursAndAbsences(string idEmployee)
        {
            bool cvExt = false;
            try
            {
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("0") == 0)
                {
                    cvExt = true;
                }

                if (ASPxRadioButtonList1.Value.ToString().CompareTo("1") == 0 || cvExt)
                {
                    // The end is moved to the last second of the end day, so records at any time
                    // on that day fall inside the range. For example, end day D becomes D
                    // 23:59:59.
                    DataTable dtData = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), "");
                    if (dtData != null && dtData.Rows.Count > 0)
                    {
                        

                        try
                        {
                            // Employee parameters are read in their own try block, so an error
                            // here is logged and the rows below are still added.
                            DataTable dtParameters = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(idEmployee);

                            if (dtParameters != null && dtParameters.Rows.Count > 0)
                            {
                                for (int y = 0; y < dtParameters.Rows.Count; y++)
                                {
                                    if (dtParameters.Rows[y]["name"].ToString() == "minExtraHoursToExport")
                                    {
                                        int minExtraHoursToExport = Convert.ToInt32(dtParameters.Rows[y]["value"]);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        { time.track.utils.Shared.Log.Error("", ex); }



                        for (int i = 0; i < dtData.Rows.Count; i++)
                        {
                            string strQuantity = dtData.Rows[i]["quantity"].ToString();
                            // The HR number is preferred. When it is blank or only whitespace, the
                            // internal number is used instead.
                            string strRhEmployeeNumber = dtData.Rows[i]["rhEmployeeNumber"].ToString().Trim(); 
                            if (dtData.Rows[i]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                            {
                                strRhEmployeeNumber = dtData.Rows[i]["number"].ToString();
                            }
                            // Text that cannot be parsed becomes 0, so it adds no row, and neither
                            // does any value that is not positive. A quantity of 1.5 gives Duracao
                            // 1.5 and total 01:30:00.
                            double finalQuantity = SharedUtils.GetDouble(strQuantity, 0);

                            if (finalQuantity > 0)
                            {
                                // Rows.Add() appends an empty row, and the lines below fill it
                                // through the last index.
                                _finalresult3.Rows.Add();

                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Numero"] = strRhEmployeeNumber;
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Funcionario"] = dtData.Rows[i]["emplName"];
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Data"] = dtData.Rows[i]["date"];
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Codigo"] = dtData.Rows[i]["code"];
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Duracao"] = finalQuantity;
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["reason"] = dtData.Rows[i]["description"];
                                _finalresult3.Rows[_finalresult3.Rows.Count - 1]["total"] = TimeSpan.FromHours(finalQuantity);
                            }
                        }
                    }
                }
            }
            catch (Exception exg)
            {
                time.track.utils.Shared.Log.Error("Adding GetEmployeeDatePeriodExtraHours MicrosoftExcelAbsencesExtraHours Soft", exg);
            }

            try
            {
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("2") == 0 || cvExt)
                {
                    // Absences use the same inclusive range as the extra hours above.
                    DataTable dtData = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), true);

                    if (dtData != null && dtData.Rows.Count > 0)
                    {
                        if (dtData != null && dtData.Rows.Count > 0)
                        {
                            for (int i = 0; i < dtData.Rows.Count; i++)
                            {
                                // Hours and minutes are joined into one duration. For example, 2
                                // and 30 give 02:30, which is stored as Duracao 2.5. A null value
                                // in either column makes the conversion throw, which ends this
                                // employee's absence loop and is logged.
                                TimeSpan ts = new TimeSpan(Convert.ToInt32(dtData.Rows[i]["hours"]), Convert.ToInt32(dtData.Rows[i]["minutes"]), 0);

                                if (ts.TotalMinutes > 0)
                                {
                                    string strRhEmployeeNumber = dtData.Rows[i]["rhEmployeeNumber"].ToString().Trim();
                                    if (dtData.Rows[i]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                                    {
                                        strRhEmployeeNumber = dtData.Rows[i]["number"].ToString();
                                    }

                                    _finalresult3.Rows.Add();

                                    _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Numero"] = strRhEmployeeNumber;
                                    _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Funcionario"] = dtData.Rows[i]["emplName"];
                                    _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Data"] = dtData.Rows[i]["startDate"];
                                    _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Codigo"] = dtData.Rows[i]["codeReason"];
                                    _finalresult3.Rows[_finalresult3.Rows.Count - 1]["reason"] = dtData.Rows[i]["reasonName"];
                                    _finalresult3.Rows[_finalresult3.Rows.Count - 1]["Duracao"] = ts.TotalHours;
                                    _finalresult3.Rows[_finalresult3.Rows.Count - 1]["total"] = ts;
                                }
                            }
                        }

                        dtData = null;
                    }
                }
            }
            catch (Exception exg)
            {
                time.track.utils.Shared.Log.Error("Adding GetEmployeeDatePeriodAbsences MicrosoftExcelAbsencesExtraHours Soft", exg);
            }
            
        }

        /// <summary>
        /// Groups the session rows by employee number and code, adds up their durations, saves the
        /// result as an .xlsx file and opens it in a new browser window. Nothing happens when there
        /// are no rows, and any error is only logged.
        /// </summary>
        protected void ASPxButtonCreateExcel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_finalresult3 != null && _finalresult3.Rows.Count > 0)
                {
                    // The timestamp, down to the second, keeps file names from separate exports
                    // apart.
                    string strpath = Path.Combine(TimeTrackLogic.ExcelPath, "MicrosoftExcelAbsencesExtraHours_" + DateTime.Now.ToString("yyyy-MM-dd_HHmmss") + ".xlsx");
                    

                    Utils.EnsureDirectoryExists(strpath);
                    time.track.utils.Shared.Log.Debug("FileName: " + strpath);                    

                    XLWorkbook workbook = new XLWorkbook();
                    DataTable resultTable = new DataTable();
                    resultTable.Columns.Add("Número", typeof(string));
                    resultTable.Columns.Add("Nome funcionario", typeof(string));
                    resultTable.Columns.Add("Codigo", typeof(string));
                    resultTable.Columns.Add("Descrição", typeof(string));
                    resultTable.Columns.Add("Quantidade (H)", typeof(TimeSpan));


                    foreach (DataRow row in _finalresult3.Rows)
                    {
                        // Single quotes are doubled so a value can sit inside the quoted
                        // DataTable.Select literal. For example, a code of O'B becomes 'O''B'.
                        DataRow[] rowsToModify = resultTable.Select($"Número = '{row["Numero"].ToString().Replace("'", "''")}' AND Codigo = '{row["Codigo"].ToString().Replace("'", "''")}'");

                        // The first row of each employee/code pair supplies the name and
                        // description. Later rows for that pair only add their durations.
                        if (rowsToModify.Length == 0)
                            resultTable.Rows.Add(row["Numero"].ToString(), row["Funcionario"].ToString(), row["Codigo"].ToString(), row["reason"].ToString(), row["total"]);
                        else
                        {
                            TimeSpan ts = (TimeSpan)row["total"];
                            // For example, two rows for the same employee and code with 01:30 and
                            // 02:00 become one row with 03:30. The sum can go past 24 hours
                            // because it stays a TimeSpan.
                            rowsToModify[0]["Quantidade (H)"] = ts.Add((TimeSpan)rowsToModify[0]["Quantidade (H)"]);
                        }

                    }

                    
                    // ClosedXML writes the table with its header on row 1. Inserting two rows
                    // above moves the table down to row 3 and frees row 1 for the period and row 2
                    // as a spacer.
                    var worksheet = workbook.Worksheets.Add(resultTable, "A");
                    worksheet.Row(1).InsertRowsAbove(2);
                    worksheet.Row(1).Cell(1).Value = "Periodo";
                    worksheet.Row(1).Cell(2).Value = ASPxDateEdit1.Date;
                    worksheet.Row(1).Cell(3).Value = ASPxDateEdit2.Date;

                    // Column widths are fitted after the period cells are written, so those cells
                    // are included in the fit.
                    workbook.Worksheet(1).Columns().AdjustToContents();
                    
                    workbook.SaveAs(strpath);


                    FileInfo fileInfo = new FileInfo(strpath);
                    if (fileInfo.Exists)
                    {
                        string link = TimeTrackLogic.ExcelUrl + fileInfo.Name;
                        // The link joins the public Excel URL prefix and the saved file name. It
                        // is opened through a startup script that runs when the page loads again.
                        ScriptManager.RegisterStartupScript(this, GetType(), "OpenWindow", "window.open('" + link + "','_blank');", true);
                    }
                }
            }
            catch (Exception ex)
            { time.track.utils.Shared.Log.Error("", ex); }
            
        }
    }
}
