/*
 * Builds an export of extra hours, absences and vacations for employees picked in a selection tree
 * over a date range. It shows the result in a grid and writes it to a downloadable text file.
 * ButtonImport_Click clears two session-held tables and, through loadData, runs
 * AddEmployeeExtraHoursAbsencesAndVacations for each employee. That method, with
 * calcVacationsDaysToExport, appends rows with 0/1 flags to _finalresult and copies them to
 * _finalresultForm, where the flags become words. The grid shows _finalresultForm, while
 * ButtonCreate_Click writes _finalresult, optionally after ProcessFinalResultToExportAbsences
 * moves absence dates onto a chosen month's work days. BuildFinalTable must create both tables, on
 * the first non-postback load, before either button runs.
 */
using DevExpress.Web;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.utils;
using DataLayer;
using Shared = time.track.logic.Shared;

namespace time.track_portal.ImportExport
{
    public partial class Primavera : BasePageExtended
    {
        /// <summary>
        /// Kept in session state so the rows built by ButtonImport_Click are still there when
        /// ButtonCreate_Click runs on a later request. The getter returns null until
        /// BuildFinalTable has stored a table, and every access reads the same session entry. This
        /// is the table written to the file, and its flag columns hold 0 or 1.
        /// </summary>
        public DataTable _finalresult { get { return (DataTable)Session["_finalresult"]; } set { Session.Add("_finalresult", value); } }
        /// <summary>
        /// Display twin of _finalresult, bound to ASPxGridView1. Each row is copied from the
        /// matching _finalresult row by position. Its flag columns are then rewritten as Sim or
        /// Não, and its Horas column as Dias or Horas. Its columns must therefore stay in the same
        /// order as those of _finalresult.
        /// </summary>
        public DataTable _finalresultForm { get { return (DataTable)Session["_finalresultForm"]; } set { Session.Add("_finalresultForm", value); } }
        /// <summary>
        /// Set on the first load, but a page object serves one request only, so BuildConfFile1
        /// creates its own instance before writing the file.
        /// </summary>
        private time.track.logic.Primavera primavera;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Cloud installs pass true for the exportation module; otherwise the licence flag is
            // used, and a missing logic object or licence counts as false. When access is refused
            // nothing else in Page_Load runs, so labels, grid and session tables are left as they
            // are.
            if (!ValidateUserAccess(moduleExportation: TimeTrackLogic?.IsCloud() == true ? true : TimeTrackLogic?.fLicence?.ModuleExportation ?? false))
            {
                return;
            }

            // Runs on every request, including postbacks and callbacks, so control captions are
            // always set from the current resources.
            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                // The same audit message is built in four languages, each from a format resource
                // with the module name filled in, and stored as one audit entry for the current
                // user. This block runs only on a first request that is neither postback nor
                // callback, so viewing the page is recorded once per visit.
                string value = String.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("PrimaveraManagementSoftware", "PT"));
                string value_en = String.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("PrimaveraManagementSoftware", "EN"));
                string value_fr = String.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("PrimaveraManagementSoftware", "FR"));
                string value_es = String.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("PrimaveraManagementSoftware", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", value, value_en, value_fr, value_es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // The filter dates saved by the last ButtonImport_Click are restored, so the
                // chosen range survives leaving and returning to the page.
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;

                // LoadInitialData also calls BuildFinalTable, which puts two empty tables in
                // session. The import and create handlers depend on those tables existing.
                LoadInitialData();

                primavera = new time.track.logic.Primavera();
            }
            else
            {
                // A data source set on the grid does not outlast the request, so on every postback
                // or callback the grid is rebound from the session table to let it page, sort or
                // redraw. BuildConfFile1 also reads ASPxGridView1.DataSource, which this
                // assignment provides.
                if (_finalresultForm != null)
                {
                    ASPxGridView1.DataSource = _finalresultForm;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.ImportExport, "Primavera");
            SetActiveMenuItems("ParentImportExport", "Primavera");

            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = "Primavera";

            ASPxLabel3.Text = Resx.ExportType + ":";
            // Captions are assigned by index, so the list needs at least four items. Index 2 is
            // the choice that ASPxRadioButtonList1_SelectedIndexChanged and BuildConfFile1 treat
            // as the one allowing a chosen month.
            ASPxRadioButtonList1.Items[0].Text = Resx.AllM;
            ASPxRadioButtonList1.Items[1].Text = Resx.ExtraHours;
            ASPxRadioButtonList1.Items[2].Text = Resx.Absences;
            ASPxRadioButtonList1.Items[3].Text = Resx.Vacations;

            // This caption is a fixed literal rather than a resource, and ButtonImport_Click
            // copies it unchanged into all four language versions of the audit text.
            ASPxCheckBoxCreate.Text = "Criar ausência F40 em caso de férias/ausências";

            ASPxCheckBoxMonthToExport.Text = Resx.SetMonthForExport;
            ASPxLabelMonth.Text = Resx.Month + ":";
            ASPxLabelYear.Text = Resx.Year + ":";

            ASPxLabel1.Text = Resx.EndDate + ":";
            ASPxLabel5.Text = Resx.StartDate + ":";
            ASPxLabel2.Text = Resx.Employees + ":";

            ButtonImport.Text = Resx.Consult;
            ButtonCreate.Text = Resx.CreateFile;
        }

        private void LoadInitialData()
        {
            // Month and year lists are rebuilt from the shared parameter lists on each first load.
            // Index Month - 1 is selected here, and BuildConfFile1 turns the selected index back
            // into a month number by adding 1, so index 0 gives 1 and index 11 gives 12.
            ASPxComboBoxMonth.Items.Clear();
            ASPxComboBoxMonth.Items.AddRange(TimeTrackLogic.Logic.Parameters.Months);
            ASPxComboBoxMonth.SelectedIndex = DateTime.Now.Month - 1;

            ASPxComboBoxYear.Items.Clear();
            ASPxComboBoxYear.Items.AddRange(TimeTrackLogic.Logic.Parameters.Years);
            // BuildConfFile1 computes the year as SelectedIndex + (current year - 10), so the
            // index 10 chosen here yields the current year. Index 7, for example, would yield the
            // year three years earlier.
            ASPxComboBoxYear.SelectedIndex = 10;

            BuildFinalTable();
        }

        private void BuildFinalTable()
        {
            // Both tables are replaced with fresh, empty ones. Every column is typed string, so
            // DateTime and numeric values stored later are converted to text on assignment.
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

            // Column order matches _finalresult exactly. Rows are copied across with ItemArray,
            // which maps values by position, so two columns named differently here (Sub. instead
            // of Subs.) still receive the right values.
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

        /// <summary>
        /// Month and year combos are enabled only while the checkbox is ticked. The radio handler
        /// calls this method directly to apply the same rule after it changes the checkbox.
        /// </summary>
        protected void ASPxCheckBoxMonthToExport_CheckedChanged(object sender, EventArgs e)
        {
            if (ASPxCheckBoxMonthToExport.Checked)
            {
                ASPxComboBoxMonth.Enabled = true;
                ASPxComboBoxYear.Enabled = true;
            }
            else
            {
                ASPxComboBoxMonth.Enabled = false;
                ASPxComboBoxYear.Enabled = false;
            }
        }

        protected void ASPxRadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the index 2 choice can use the month option. For any other choice the checkbox
            // is unticked and disabled, and then the checkbox handler is called so the month and
            // year combos are disabled too. Without that call they could stay enabled from an
            // earlier index 2 selection.
            if (ASPxRadioButtonList1.SelectedIndex == 2)
            {
                ASPxCheckBoxMonthToExport.Enabled = true;
                ASPxCheckBoxMonthToExport_CheckedChanged(sender, e);
            }
            else
            {
                ASPxCheckBoxMonthToExport.Checked = false;
                ASPxCheckBoxMonthToExport.Enabled = false;
                ASPxCheckBoxMonthToExport_CheckedChanged(sender, e);
            }
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // The end date must not be before the start date; equal dates are allowed and give a
            // one-day range. A failed check here or in the next block stops before the session
            // tables are touched, so the grid keeps its previous rows.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }

            // At least one node must be selected in the tree; loadData then takes the employees
            // from GetSelectedNodesReport.
            if (this.SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                return;
            }

            // Saving the range on the shared employee details lets Page_Load restore it on the
            // next first visit.
            TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
            TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

            // Clearing removes earlier rows but keeps the columns, so repeated consults do not
            // pile up rows. These calls need the tables built by BuildFinalTable and fail if the
            // session no longer holds them.
            _finalresult.Clear();
            _finalresultForm.Clear();

            loadData();

            // Builds a list of the ticked options, each followed by " ; ", for the audit text. The
            // two checkbox captions are copied as shown on the page into all four languages, while
            // the month option is fetched from resources in each language.
            string _ValueFile = "";
            string _ValueFile_en = "";
            string _ValueFile_fr = "";
            string _ValueFile_es = "";
            if (ASPxCheckBoxCreate.Checked)
            {
                _ValueFile += ASPxCheckBoxCreate.Text + " ; ";
                _ValueFile_en += ASPxCheckBoxCreate.Text + " ; ";
                _ValueFile_fr += ASPxCheckBoxCreate.Text + " ; ";
                _ValueFile_es += ASPxCheckBoxCreate.Text + " ; ";
            }

            if (ASPxCheckBoxExportHolidays.Checked)
            {
                _ValueFile += ASPxCheckBoxExportHolidays.Text + " ; ";
                _ValueFile_en += ASPxCheckBoxExportHolidays.Text + " ; ";
                _ValueFile_fr += ASPxCheckBoxExportHolidays.Text + " ; ";
                _ValueFile_es += ASPxCheckBoxExportHolidays.Text + " ; ";
            }

            if (ASPxCheckBoxMonthToExport.Checked)
            {
                _ValueFile += Shared.Rm_GetString("SetMonthForExport", "PT") + " ; ";
                _ValueFile_en += Shared.Rm_GetString("SetMonthForExport", "EN") + " ; ";
                _ValueFile_fr += Shared.Rm_GetString("SetMonthForExport", "FR") + " ; ";
                _ValueFile_es += Shared.Rm_GetString("SetMonthForExport", "ES") + " ; ";
            }
            // Two audit formats are used. Without a chosen month the format gets six arguments:
            // module, export kind, options, selected nodes text, start date and end date. With a
            // chosen month it gets eight, with month and year inserted after the options.
            if (!ASPxCheckBoxMonthToExport.Checked)
            {

                string value = String.Format(Shared.Rm_GetString("ConsultPrimavera", "PT"), new object[] { Shared.Rm_GetString("PrimaveraManagementSoftware", "PT"), ASPxRadioButtonList1.SelectedItem.Text, _ValueFile, this.SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text });
                string value_en = String.Format(Shared.Rm_GetString("ConsultPrimavera", "EN"), new object[] { Shared.Rm_GetString("PrimaveraManagementSoftware", "EN"), ASPxRadioButtonList1.SelectedItem.Text, _ValueFile_en, this.SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text });
                string value_fr = String.Format(Shared.Rm_GetString("ConsultPrimavera", "FR"), new object[] { Shared.Rm_GetString("PrimaveraManagementSoftware", "FR"), ASPxRadioButtonList1.SelectedItem.Text, _ValueFile_fr, this.SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text });
                string value_es = String.Format(Shared.Rm_GetString("ConsultPrimavera", "ES"), new object[] { Shared.Rm_GetString("PrimaveraManagementSoftware", "ES"), ASPxRadioButtonList1.SelectedItem.Text, _ValueFile_es, this.SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text });
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", value, value_en, value_fr, value_es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            }
            else
            {
                string value = String.Format(Shared.Rm_GetString("ConsultPrimaveraMonth", "PT"), new object[] { Shared.Rm_GetString("PrimaveraManagementSoftware", "PT"), ASPxRadioButtonList1.SelectedItem.Text, _ValueFile, ASPxComboBoxMonth.SelectedItem.Text, ASPxComboBoxYear.SelectedItem.Text, this.SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text });
                string value_en = String.Format(Shared.Rm_GetString("ConsultPrimaveraMonth", "EN"), new object[] { Shared.Rm_GetString("PrimaveraManagementSoftware", "EN"), ASPxRadioButtonList1.SelectedItem.Text, _ValueFile_en, ASPxComboBoxMonth.SelectedItem.Text, ASPxComboBoxYear.SelectedItem.Text, this.SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text });
                string value_fr = String.Format(Shared.Rm_GetString("ConsultPrimaveraMonth", "FR"), new object[] { Shared.Rm_GetString("PrimaveraManagementSoftware", "FR"), ASPxRadioButtonList1.SelectedItem.Text, _ValueFile_fr, ASPxComboBoxMonth.SelectedItem.Text, ASPxComboBoxYear.SelectedItem.Text, this.SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text });
                string value_es = String.Format(Shared.Rm_GetString("ConsultPrimaveraMonth", "ES"), new object[] { Shared.Rm_GetString("PrimaveraManagementSoftware", "ES"), ASPxRadioButtonList1.SelectedItem.Text, _ValueFile_es, ASPxComboBoxMonth.SelectedItem.Text, ASPxComboBoxYear.SelectedItem.Text, this.SelectionTree.DdNodes.Text, ASPxDateEdit1.Text, ASPxDateEdit2.Text });
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", value, value_en, value_fr, value_es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            }


            // An empty result shows an information message, but the grid is still bound, so it
            // displays an empty table instead of earlier rows.
            if (_finalresultForm.Rows.Count == 0)
            {
                ShowAlertBox(Resx.NoDataToDisplayCheckIfHaveCodesParameterized, "Info");
            }
            ASPxGridView1.DataSource = _finalresultForm;
            ASPxGridView1.DataBind();
        }

        private void loadData()
        {
            // Employees are processed one at a time, so all rows of one employee are appended
            // together. ProcessFinalResultToExportAbsences relies on this when it resets its
            // counters on a change of employee number.
            foreach (var item in this.SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeExtraHoursAbsencesAndVacations(item.IdEmployees.ToString());
            }
        }

        private void AddEmployeeExtraHoursAbsencesAndVacations(string idEmployee)
        {
            // The method handles three kinds in separate try blocks, so a failure while reading
            // extra hours is logged and absences and vacations are still processed. Value "0" sets
            // allToExport and turns on all three blocks; "1", "2" and "3" each turn on one block.
            bool allToExport = false;
            try
            {
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("0") == 0)
                {
                    allToExport = true;
                }

                if (ASPxRadioButtonList1.Value.ToString().CompareTo("1") == 0 || allToExport)
                {
                    DataTable res = null;
                    // The end bound is moved to 23:59:59 of the chosen end day so that records on
                    // that day are included; the absence and vacation queries use the same bound.
                    res = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee,
                        ASPxDateEdit1.Date.Date,
                        ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), "");

                    // A null or empty extra-hours table skips the parameter lookup and adds
                    // nothing for this kind.
                    if (res != null && res.Rows.Count > 0)
                    {
                        // Optional per-employee threshold. When the parameter is missing,
                        // unreadable or not above 0, the quantity is exported as read. If the
                        // parameter appears more than once, the last row wins.
                        int minHoursToExport = 0;
                        try
                        {
                            DataTable dtParameters = TimeTrackLogic.Logic.DbMethods.GetEmployeesParameters(idEmployee);
                            if (dtParameters != null && dtParameters.Rows.Count > 0)
                            {
                                for (int j = 0; j < dtParameters.Rows.Count; j++)
                                {
                                    if (dtParameters.Rows[j]["name"].ToString() == "minExtraHoursToExport")
                                    {
                                        minHoursToExport = Convert.ToInt32(dtParameters.Rows[j]["value"]);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            time.track.utils.Shared.Log.Error("", ex);
                        }

                        for (int i = 0; i < res.Rows.Count; i++)
                        {
                            // The rhEmployeeNumber column is preferred, and when it is blank after
                            // trimming the number column is used. Absences and vacations instead
                            // skip rows with a blank rhEmployeeNumber.
                            string _employeenumber = res.Rows[i]["rhEmployeeNumber"].ToString().Trim();
                            if (res.Rows[i]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                            {
                                _employeenumber = res.Rows[i]["number"].ToString();
                            }

                            DateTime _date = Convert.ToDateTime(res.Rows[i]["dateOfProccess"]);
                            // Reads the work resume for that single day, from midnight to
                            // 23:59:59, once per extra-hours row, to learn whether the day's extra
                            // hours were approved.
                            DataTable dt_exclude = TimeTrackLogic.Logic.DbMethods.GetWorkResume(_date.Date, _date.Date.AddDays(1).AddSeconds(-1), idEmployee, string.Empty, false, false, false, false, false, false);

                            // A row is exported when SharedUtils reports its extra-hours type as
                            // one that ignores approval, or when the first resume row for the day
                            // has extraHoursAproved true. Rows that fail both tests, including
                            // days with no resume rows, are skipped.
                            if ((SharedUtils.IsTypeExtraHoursToIgnoreApproved(res.Rows[i]["idTypeExtraHours"].ToString()))
                                || (dt_exclude != null && dt_exclude.Rows.Count > 0 && Convert.ToBoolean(dt_exclude.Rows[0]["extraHoursAproved"])))
                            {
                                string quantity = res.Rows[i]["quantity"].ToString();
                                // With a threshold set, the threshold is subtracted and only the
                                // remainder is exported. A quantity of 3.5 with threshold 2
                                // exports 1.5, written with two decimals in the current culture. A
                                // quantity of 2 leaves 0 and a quantity of 1.5 is below the
                                // threshold, so both are skipped. If reading the quantity fails,
                                // the error is logged and the raw quantity is kept.
                                if (minHoursToExport > 0)
                                {
                                    try
                                    {
                                        var val = SharedUtils.GetDouble(res.Rows[i]["quantity"], 0);
                                        if (minHoursToExport > val)
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            var n = val - minHoursToExport;
                                            if (n > 0)
                                                quantity = string.Format("{0:0.00}", n);
                                            else
                                                continue;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        time.track.utils.Shared.Log.Error("", ex);
                                    }
                                }

                                // Rows are added empty and filled through index Rows.Count - 1,
                                // the row just added. Extra-hours rows carry H, the record's date
                                // and the hours quantity, with Horas 1 (hours) and all other flags
                                // 0.
                                _finalresult.Rows.Add();
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["HorasFaltas"] = "H";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Funcionario"] = _employeenumber;
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Data"] = res.Rows[i]["date"];
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Codigo"] = res.Rows[i]["code"];
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Duracao"] = quantity;
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Horas"] = "1";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Alimentacao"] = "0";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Turno"] = "0";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiEstatisticas"] = "0";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiProcessamento"] = "0";

                                // The form copy takes the same values by position. Each flag equal
                                // to 0 is then shown as Sim and any other value as Não, and Horas
                                // 0 shows as Dias while anything else shows as Horas. Every flag
                                // in this row is 0, so the row shows Sim in all four flag columns
                                // and Horas in the Horas column.
                                _finalresultForm.Rows.Add(_finalresult.Rows[_finalresult.Rows.Count - 1].ItemArray);
                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Não";
                                }

                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Não";
                                }

                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Não";
                                }

                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Não";
                                }

                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Dias";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Horas";
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so this employee's remaining kinds still
                // run and the consult continues with the next employee.
                time.track.utils.Shared.Log.Error("Adding GetEmployeeDatePeriodExtraHours Primavera Soft", ex);
            }


            try
            {
                //abcences
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("2") == 0 || allToExport)
                {
                    // Per-call accumulator keyed by idReason. Each entry holds the summed absence
                    // time plus the employee number and reason code taken from the first row of
                    // that reason. A new dictionary is created for every employee, so groups never
                    // mix employees.
                    Dictionary<string, Tuple<TimeSpan, string, string>> dic = new Dictionary<string, Tuple<TimeSpan, string, string>>();
                    DataTable resF = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, ASPxDateEdit1.Date.Date,
                        ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), true);
                    if (resF != null && resF.Rows.Count > 0)
                    {
                        if (resF != null && resF.Rows.Count > 0)
                        {
                            for (int i = 0; i < resF.Rows.Count; i++)
                            {
                                // Absence rows without an rhEmployeeNumber are dropped entirely,
                                // unlike extra-hours rows, which fall back to the number column.
                                if (resF.Rows[i]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                                {
                                    continue;
                                }

                                // Grouping applies only when the checkbox is ticked and the row's
                                // groupOnExport is true. Such rows add their hours and minutes to
                                // the reason's total instead of producing a row now, and the
                                // totals are emitted after the loop.
                                if (ASPxCheckBoxGroupAbsences.Checked && Convert.ToBoolean(resF.Rows[i]["groupOnExport"]))
                                {

                                    if (dic.ContainsKey(resF.Rows[i]["idReason"].ToString()))
                                    {

                                        // Tuples cannot be changed, so the entry is replaced with
                                        // a new tuple that holds the larger sum and keeps the
                                        // original number and code. For example, 2 h 30 followed
                                        // by 1 h 45 for one reason gives 4 h 15.
                                        dic[resF.Rows[i]["idReason"].ToString()] = new Tuple<TimeSpan, string, string>(dic[resF.Rows[i]["idReason"].ToString()].Item1.Add(new TimeSpan(Convert.ToInt32(resF.Rows[i]["hours"]), Convert.ToInt32(resF.Rows[i]["minutes"]), 0)), dic[resF.Rows[i]["idReason"].ToString()].Item2, dic[resF.Rows[i]["idReason"].ToString()].Item3);
                                    }
                                    else
                                    {
                                        dic.Add(resF.Rows[i]["idReason"].ToString(), new Tuple<TimeSpan, string, string>(new TimeSpan(Convert.ToInt32(resF.Rows[i]["hours"]), Convert.ToInt32(resF.Rows[i]["minutes"]), 0), resF.Rows[i]["rhEmployeeNumber"].ToString(), resF.Rows[i]["codeReason"].ToString()));
                                    }

                                }
                                else
                                {
                                    // Each ungrouped absence becomes one row, dated with the
                                    // absence's endDate.
                                    _finalresult.Rows.Add();
                                    _finalresult.Rows[_finalresult.Rows.Count - 1]["HorasFaltas"] = "F";
                                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Funcionario"] = resF.Rows[i]["rhEmployeeNumber"];
                                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Data"] = resF.Rows[i]["endDate"];
                                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Codigo"] = resF.Rows[i]["codeReason"];

                                    // Duration starts as the absence length in hours, rounded to
                                    // two places; 2 h 20 gives 2.33.
                                    TimeSpan dt = new TimeSpan(Convert.ToInt32(resF.Rows[i]["hours"]), Convert.ToInt32(resF.Rows[i]["minutes"]), 0);
                                    double duration = Math.Round(dt.TotalHours, 2);
                                    // Without a schedule, minworkhours stays at midnight of the
                                    // current day, so the comparisons below see 0 hours and 0
                                    // minutes. With a schedule, the first shift row's minWorkHours
                                    // is read and only its hour and minute are used.
                                    DateTime minworkhours = DateTime.Now.Date;
                                    DataTable dtEmpShift;
                                    // The schedule is looked up for the row's own idEmployee on
                                    // the absence's startDate. The first row of dtEmpShift is read
                                    // only when the lookup returns true.
                                    bool hasSchedule = TimeTrackLogic.Logic.Core.HasEmployeeSchedule(resF.Rows[i]["idEmployee"].ToString(), Convert.ToDateTime(resF.Rows[i]["startDate"]), out dtEmpShift, out _, out _);
                                    if (hasSchedule)
                                    {
                                        minworkhours = Convert.ToDateTime(dtEmpShift.Rows[0]["minWorkHours"]);
                                    }

                                    string horas_dias = "1";
                                    // Reasons exported in days get Horas 0 and default to one day.
                                    // With a schedule, an absence equal to the shift minimum stays
                                    // at 1, and any other length becomes a fraction of that
                                    // minimum. For example, 4 h against an 8 h minimum gives 0.5,
                                    // and 6 h against 8 h gives 0.75.
                                    if (Convert.ToBoolean(resF.Rows[i]["exportedInDays"]))
                                    {
                                        horas_dias = "0";
                                        duration = 1;
                                        if (hasSchedule)
                                        {
                                            if (minworkhours.Hour == dt.Hours && minworkhours.Minute == dt.Minutes)
                                            {
                                                horas_dias = "0";
                                                duration = 1;
                                            }
                                            else
                                            {
                                                TimeSpan timeSpan = new TimeSpan(minworkhours.Hour, minworkhours.Minute, 0);
                                                duration = dt.TotalHours / timeSpan.TotalHours;
                                                duration = Math.Round(duration, 2);
                                            }
                                        }
                                    }

                                    // ToString uses the current culture and any dot is then turned
                                    // into a comma, so the file always gets a comma as the decimal
                                    // separator; 0.75 becomes 0,75.
                                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Duracao"] = duration.ToString().Replace('.', ',');
                                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Horas"] = horas_dias;

                                    // Subs.Alimentacao becomes 1 for a full day exported in days,
                                    // or when the absence's hour and minute parts equal those of
                                    // the shift minimum. An 8 h absence against an 8 h minimum
                                    // therefore gives 1 even when exported in hours.
                                    var sub_alim = 0;
                                    if ((horas_dias == "0" && duration == 1) || (dt.Hours == minworkhours.Hour && dt.Minutes == minworkhours.Minute))
                                    {
                                        sub_alim = 1;
                                    }

                                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Alimentacao"] = sub_alim.ToString();
                                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Turno"] = "0";
                                    _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiEstatisticas"] = "0";
                                    _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiProcessamento"] = "0";

                                    _finalresultForm.Rows.Add(_finalresult.Rows[_finalresult.Rows.Count - 1].ItemArray);
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["HorasFaltas"] = "F";
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Codigo"] = resF.Rows[i]["codeReason"];
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Duracao"] = duration.ToString().Replace('.', ',');
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Funcionario"] = resF.Rows[i]["rhEmployeeNumber"];
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Data"] = resF.Rows[i]["endDate"];
                                    // Same mapping from 0 to words as for extra hours. Because
                                    // Subs.Alimentacao can be 1 here, the form shows Não for it in
                                    // that case, and the Horas column shows Dias for reasons
                                    // exported in days.
                                    if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"].ToString().CompareTo("0") == 0)
                                    {
                                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Sim";
                                    }
                                    else
                                    {
                                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Não";
                                    }

                                    if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"].ToString().CompareTo("0") == 0)
                                    {
                                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Sim";
                                    }
                                    else
                                    {
                                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Não";
                                    }

                                    if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"].ToString().CompareTo("0") == 0)
                                    {
                                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Sim";
                                    }
                                    else
                                    {
                                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Não";
                                    }

                                    if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"].ToString().CompareTo("0") == 0)
                                    {
                                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Sim";
                                    }
                                    else
                                    {
                                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Não";
                                    }

                                    if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"].ToString().CompareTo("0") == 0)
                                    {
                                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Dias";
                                    }
                                    else
                                    {
                                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Horas";
                                    }

                                    //cria F40
                                    if (ASPxCheckBoxCreate.Checked && duration > 3)
                                    {
                                        if (resF.Rows[i]["codeReason"].ToString() == "F01" || resF.Rows[i]["codeReason"].ToString() == "F81" ||
                                            resF.Rows[i]["codeReason"].ToString() == "F10" || resF.Rows[i]["codeReason"].ToString() == "F09" ||
                                            resF.Rows[i]["codeReason"].ToString() == "F62")
                                        {
                                            _finalresult.Rows.Add();
                                            _finalresult.Rows[_finalresult.Rows.Count - 1]["HorasFaltas"] = "F";
                                            _finalresult.Rows[_finalresult.Rows.Count - 1]["Funcionario"] = resF.Rows[i]["rhEmployeeNumber"];
                                            _finalresult.Rows[_finalresult.Rows.Count - 1]["Data"] = resF.Rows[i]["endDate"];
                                            _finalresult.Rows[_finalresult.Rows.Count - 1]["Codigo"] = "F40";
                                            _finalresult.Rows[_finalresult.Rows.Count - 1]["Duracao"] = "1";
                                            _finalresult.Rows[_finalresult.Rows.Count - 1]["Horas"] = "1";

                                            _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Alimentacao"] = sub_alim.ToString();
                                            _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Turno"] = "0";
                                            _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiEstatisticas"] = "0";
                                            _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiProcessamento"] = "0";

                                            _finalresultForm.Rows.Add(_finalresult.Rows[_finalresult.Rows.Count - 1].ItemArray);
                                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["HorasFaltas"] = "F";
                                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Codigo"] = "F40";
                                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Duracao"] = "1";
                                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Funcionario"] = resF.Rows[i]["rhEmployeeNumber"];
                                            _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Data"] = resF.Rows[i]["endDate"];
                                            if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"].ToString().CompareTo("0") == 0)
                                            {
                                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Sim";
                                            }
                                            else
                                            {
                                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Não";
                                            }

                                            if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"].ToString().CompareTo("0") == 0)
                                            {
                                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Sim";
                                            }
                                            else
                                            {
                                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Não";
                                            }

                                            if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"].ToString().CompareTo("0") == 0)
                                            {
                                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Sim";
                                            }
                                            else
                                            {
                                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Não";
                                            }

                                            if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"].ToString().CompareTo("0") == 0)
                                            {
                                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Sim";
                                            }
                                            else
                                            {
                                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Não";
                                            }

                                            if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"].ToString().CompareTo("0") == 0)
                                            {
                                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Dias";
                                            }
                                            else
                                            {
                                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Horas";
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Grouped totals are emitted only when above 240 minutes, so a total of 4
                    // hours or less produces no row. Each emitted row is dated with the filter's
                    // end date and expressed in hours, with all flags 0. For example, 3 h plus 2 h
                    // 30 gives 330 minutes and a duration of 5,5.
                    if (dic.Count > 0)
                    {
                        foreach (var item in dic)
                        {
                            if (item.Value.Item1.TotalMinutes > 240)
                            {
                                _finalresult.Rows.Add();
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["HorasFaltas"] = "F";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Funcionario"] = item.Value.Item2;
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Data"] = ASPxDateEdit2.Date;
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Codigo"] = item.Value.Item3;
                                var ts = item.Value.Item1.TotalHours;
                                ts = Math.Round(ts, 2);
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Duracao"] = ts.ToString().Replace('.', ',');
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Horas"] = "1";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Alimentacao"] = "0";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Turno"] = "0";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiEstatisticas"] = "0";
                                _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiProcessamento"] = "0";

                                _finalresultForm.Rows.Add(_finalresult.Rows[_finalresult.Rows.Count - 1].ItemArray);
                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["HorasFaltas"] = "F";
                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Codigo"] = item.Value.Item3;
                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Duracao"] = ts.ToString().Replace('.', ',');
                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Funcionario"] = item.Value.Item2;
                                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Data"] = ASPxDateEdit2.Date;
                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Não";
                                }

                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Não";
                                }

                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Não";
                                }

                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Sim";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Não";
                                }

                                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"].ToString().CompareTo("0") == 0)
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Dias";
                                }
                                else
                                {
                                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Horas";
                                }

                            }
                        }
                    }

                    resF = null;
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Adding GetEmployeeDatePeriodAbsences Primavera Soft", ex);
            }

            //vacations 
            try
            {

                // Each vacation that overlaps the range is expanded by calcVacationsDaysToExport
                // into one row per day.
                if (ASPxRadioButtonList1.Value.ToString().CompareTo("3") == 0 || allToExport)
                {
                    DataTable res = TimeTrackLogic.Logic.DbMethods.getEmployeeVacationsByPeriodToPrimavera(idEmployee, ASPxDateEdit1.Date.Date,
                        ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));
                    if (res != null && res.Rows.Count > 0)
                    {
                        for (int i = 0; i < res.Rows.Count; i++)
                        {
                            if (res.Rows[i]["rhEmployeeNumber"].ToString().Trim() == string.Empty)
                            {
                                continue;
                            }

                            DateTime _date1 = Convert.ToDateTime(res.Rows[i]["startDate"]);
                            DateTime _date2 = Convert.ToDateTime(res.Rows[i]["endDate"]);
                            int _numbdays = Convert.ToInt32(res.Rows[i]["numberDays"]);

                            // Three overlap cases decide where the day expansion starts. A
                            // vacation that starts inside the range starts at its own start. One
                            // that starts before the range and ends inside it, or one that spans
                            // the whole range, starts at the range start. Vacations lying entirely
                            // outside the range match no case and add nothing.
                            if (_date1.Date >= ASPxDateEdit1.Date.Date && _date1.Date <= ASPxDateEdit2.Date.Date)
                            {
                                calcVacationsDaysToExport(idEmployee, _date1, _date2, res, i);
                            }
                            else if (_date2.Date >= ASPxDateEdit1.Date.Date && _date2.Date <= ASPxDateEdit2.Date.Date)
                            {
                                // The start moves forward one day at a time until it reaches the
                                // range start. AddDays keeps the time of day, which the
                                // partial-day test in calcVacationsDaysToExport later reads.
                                while (ASPxDateEdit1.Date.Date > _date1.Date)
                                {
                                    _date1 = _date1.AddDays(1);
                                }
                                calcVacationsDaysToExport(idEmployee, _date1, _date2, res, i);
                            }
                            else if (ASPxDateEdit1.Date.Date > _date1.Date && ASPxDateEdit1.Date.Date < _date2.Date && ASPxDateEdit2.Date.Date < _date2.Date
                                && ASPxDateEdit2.Date.Date > _date1.Date)
                            {
                                // For a vacation running from five days before the range start to
                                // two days after the range end, the start moves to the range
                                // start, and calcVacationsDaysToExport stops at the range end.
                                while (ASPxDateEdit1.Date.Date > _date1.Date)
                                {
                                    _date1 = _date1.AddDays(1);
                                }
                                calcVacationsDaysToExport(idEmployee, _date1, _date2, res, i);
                            }
                        }
                    }
                    res = null;
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Adding GetEmployeeDatePeriodAbsences Primavera Soft", ex);
            }
        }

        /// <summary>
        /// Emits one row per day from startVacationsDate for as long as the day lies inside the
        /// filter range and is not after endVacationsDate. The employee number and numberDays come
        /// from row i of resF. Each pass advances one day and keeps the time of day, so a start at
        /// 09:00 stays at 09:00 on later days.
        /// </summary>
        private void calcVacationsDaysToExport(string idEmployee, DateTime startVacationsDate, DateTime endVacationsDate, DataTable resF, int i)
        {
            while (startVacationsDate.Date >= ASPxDateEdit1.Date.Date && startVacationsDate.Date <= ASPxDateEdit2.Date.Date && startVacationsDate.Date <= endVacationsDate.Date)
            {
                DataTable dtEmpShift = new DataTable();
                // Default day length of 8 hours, used when no shift row is available; only its
                // hour, minute and second are read.
                DateTime minworkhours = new DateTime(2001, 1, 1, 8, 0, 0);

                // When VacationsWithoutSchedule is true the schedule lookup is skipped, dtEmpShift
                // stays the empty table above, and the 8:00 default applies. When it is false, a
                // day without a schedule is passed over with no row.
                if (!TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsWithoutSchedule && !TimeTrackLogic.Logic.Core.HasEmployeeSchedule(idEmployee, startVacationsDate, out dtEmpShift, out _, out _))
                {
                    startVacationsDate = startVacationsDate.AddDays(1);
                    continue;
                }

                _finalresult.Rows.Add();
                _finalresult.Rows[_finalresult.Rows.Count - 1]["HorasFaltas"] = "F";
                _finalresult.Rows[_finalresult.Rows.Count - 1]["Funcionario"] = resF.Rows[i]["rhEmployeeNumber"];
                _finalresult.Rows[_finalresult.Rows.Count - 1]["Data"] = startVacationsDate.ToString();
                _finalresult.Rows[_finalresult.Rows.Count - 1]["Codigo"] = TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsCode;

                if (dtEmpShift != null && dtEmpShift.Rows.Count > 0)
                {
                    minworkhours = Convert.ToDateTime(dtEmpShift.Rows[0]["minWorkHours"]);
                }

                // Hours per day come from the time of day of the shift's minWorkHours; 07:30 gives
                // 7.5.
                TimeSpan workTime1 = new TimeSpan(minworkhours.Hour, minworkhours.Minute, minworkhours.Second);
                double speed = workTime1.TotalHours;
                // A vacation that starts and ends on the same day with a non-midnight start
                // hour is a partial day, and its hours become the day's duration. For example,
                // 09:00 to 13:00 gives 4.
                if (startVacationsDate.Date == endVacationsDate.Date && startVacationsDate.Hour > 0)
                {
                    TimeSpan timeSpan1 = new TimeSpan(startVacationsDate.Hour, startVacationsDate.Minute, startVacationsDate.Second);
                    TimeSpan timeSpan2 = new TimeSpan(endVacationsDate.Hour, endVacationsDate.Minute, endVacationsDate.Second) - timeSpan1;
                    speed = timeSpan2.TotalHours;
                }
                // The length is rounded to two places. A zero length, such as a shift minimum of
                // 00:00 or a partial day whose start and end times match, falls back to 8 hours.
                speed = Math.Round(speed, 2);
                if (speed == 0)
                {
                    speed = 8;
                }
                // With ExportHolidays ticked, each day is exported in days (Horas 0): half a day
                // when the vacation's numberDays reads 0.5 or 0,5, and one day otherwise. Without
                // it, the day is exported in hours using the computed length. numberDays belongs
                // to the whole vacation, so its value applies to every generated day.
                if (ASPxCheckBoxExportHolidays.Checked)
                {
                    if (resF.Rows[i]["numberDays"].ToString().Replace('.', ',') == "0,5")
                    {
                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Duracao"] = "0,5";
                    }
                    else
                    {
                        _finalresult.Rows[_finalresult.Rows.Count - 1]["Duracao"] = "1";
                    }
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Horas"] = "0";
                }
                else
                {
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Duracao"] = speed.ToString().Replace('.', ',');
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Horas"] = "1";
                }

                // Subs.Alimentacao follows the meal checkbox for every vacation day and for its
                // F40 row.
                var discAlim = ASPxCheckBoxDiscountMealVacations.Checked ? 1 : 0;

                _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Alimentacao"] = discAlim.ToString();
                _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Turno"] = "0";
                _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiEstatisticas"] = "0";
                _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiProcessamento"] = "0";

                _finalresultForm.Rows.Add(_finalresult.Rows[_finalresult.Rows.Count - 1].ItemArray);
                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["HorasFaltas"] = "F";
                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Codigo"] = TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsCode;
                if (ASPxCheckBoxExportHolidays.Checked)
                {
                    if (resF.Rows[i]["numberDays"].ToString().Replace('.', ',') == "0,5")
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Duracao"] = "0,5";
                    }
                    else
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Duracao"] = "1";
                    }
                }
                else
                {
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Duracao"] = speed.ToString().Replace('.', ',');
                }
                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Funcionario"] = resF.Rows[i]["rhEmployeeNumber"];
                _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Data"] = startVacationsDate.ToString();
                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"].ToString().CompareTo("0") == 0)
                {
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Sim";
                }
                else
                {
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Não";
                }

                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"].ToString().CompareTo("0") == 0)
                {
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Sim";
                }
                else
                {
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Não";
                }

                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"].ToString().CompareTo("0") == 0)
                {
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Sim";
                }
                else
                {
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Não";
                }

                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"].ToString().CompareTo("0") == 0)
                {
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Sim";
                }
                else
                {
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Não";
                }

                if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"].ToString().CompareTo("0") == 0)
                {
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Dias";
                }
                else
                {
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Horas";
                }
                //cria F40
                if (ASPxCheckBoxCreate.Checked && speed > 4)
                {
                    _finalresult.Rows.Add();
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["HorasFaltas"] = "F";
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Funcionario"] = resF.Rows[i]["rhEmployeeNumber"];
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Data"] = startVacationsDate.ToString();
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Codigo"] = "F40";
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Duracao"] = "1";
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Horas"] = "0";

                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Alimentacao"] = discAlim.ToString();
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["Subs.Turno"] = "0";
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiEstatisticas"] = "0";
                    _finalresult.Rows[_finalresult.Rows.Count - 1]["ExcluiProcessamento"] = "0";

                    _finalresultForm.Rows.Add(_finalresult.Rows[_finalresult.Rows.Count - 1].ItemArray);
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["HorasFaltas"] = "F";
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Codigo"] = "F40";
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Duracao"] = "1";
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Funcionario"] = resF.Rows[i]["rhEmployeeNumber"];
                    _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Data"] = startVacationsDate.ToString();
                    if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"].ToString().CompareTo("0") == 0)
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Sim";
                    }
                    else
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiProcessamento"] = "Não";
                    }

                    if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"].ToString().CompareTo("0") == 0)
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Sim";
                    }
                    else
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["ExcluiEstatisticas"] = "Não";
                    }

                    if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"].ToString().CompareTo("0") == 0)
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Sim";
                    }
                    else
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Turno"] = "Não";
                    }

                    if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"].ToString().CompareTo("0") == 0)
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Sim";
                    }
                    else
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Sub.Alimentacao"] = "Não";
                    }

                    if (_finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"].ToString().CompareTo("0") == 0)
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Dias";
                    }
                    else
                    {
                        _finalresultForm.Rows[_finalresultForm.Rows.Count - 1]["Horas"] = "Horas";
                    }
                }
                // Moves to the next day. The skip branch above also advances before continue, so
                // every pass moves forward one day and the loop always reaches an end condition.
                startVacationsDate = startVacationsDate.AddDays(1);
            }
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // The check is made on _finalresult, not on the grid, so a file can only be created
            // after a consult in this session has produced rows.
            if (_finalresult.Rows.Count == 0)
            {
                ShowAlertBox(Resx.TheTableHasNoData, "Error");
                return;
            }

            BuildConfFile1();
        }

        private void BuildConfFile1()
        {
            try
            {
                // The name carries the minute and a unique suffix, so two exports in the same
                // minute and mode produce different file names.
                string newFileName = "Primavera" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm", null) + "_" + Guid.NewGuid().ToString("N") + ".txt";
                // Value 1 prefixes the file name with the extra-hours caption, spaces removed, and
                // value 2 prefixes it with the absences caption. Any other value keeps the plain
                // name.
                switch (Convert.ToInt32(ASPxRadioButtonList1.Value))
                {
                    case (1):
                        newFileName = Resx.ExtraHrs.Replace(" ", "") + newFileName;
                        break;
                    case (2):
                        newFileName = Resx.Absences + newFileName;
                        break;
                }

                try
                {
                    DataTable finaltable = (DataTable)ASPxGridView1.DataSource;
                    // Selected indexes are turned back into calendar values: month index 0 to 11
                    // gives 1 to 12, and year index 10 gives the current year.
                    int month = this.ASPxComboBoxMonth.SelectedIndex + 1;
                    int year = this.ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 10);
                    // Dates are redistributed only when the index 2 choice is combined with a
                    // chosen month. This rewrites the Data column of _finalresult in place, so the
                    // grid, which is bound to _finalresultForm, still shows the original dates.
                    if (ASPxCheckBoxMonthToExport.Checked && (Convert.ToInt32(ASPxRadioButtonList1.SelectedIndex) == 2))
                    {
                        ProcessFinalResultToExportAbsences(month, year);
                    }

                    // The file is written from _finalresult, so it carries the 0/1 flags rather
                    // than the display words shown in the grid.
                    string localFilePath = Path.Combine(TimeTrackLogic.DownloadsPath, newFileName);
                    Utils.EnsureDirectoryExists(localFilePath);
                    primavera = new time.track.logic.Primavera();
                    primavera.generateFile(_finalresult, localFilePath);

                    FileInfo file = new FileInfo(localFilePath);
                    // When the file exists, a startup script opens its address, the downloads base
                    // URL followed by the file name, in a new window once the response has loaded.
                    if (file.Exists)
                    {
                        string downloadUrl = TimeTrackLogic.DownloadsUrl + file.Name;
                        ScriptManager.RegisterStartupScript(this, GetType(), "OpenWindow", "window.open('" + downloadUrl + "','_blank');", true);
                    }

                    //insert audit
                    string _value = String.Format(Shared.Rm_GetString("ExportFilesIntegration", "PT"), "Primavera");
                    string _value_en = String.Format(Shared.Rm_GetString("ExportFilesIntegration", "EN"), "Primavera");
                    string _value_fr = String.Format(Shared.Rm_GetString("ExportFilesIntegration", "FR"), "Primavera");
                    string _value_es = String.Format(Shared.Rm_GetString("ExportFilesIntegration", "ES"), "Primavera");
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", _value, _value_en, _value_fr, _value_es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                    ShowAlertBox(Resx.FileCreatedSuccess, "Success");
                    finaltable = null;
                }
                catch (Exception ex)
                {
                    // Both the inner and the outer handler log under the same name and show the
                    // same error, so any failure, from naming the file to writing it, ends with
                    // the error alert instead of an unhandled exception.
                    time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
                    ShowAlertBox(Resx.ErrorCreatingFile, "Error");
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("BuildConfFile1", ex);
                ShowAlertBox(Resx.ErrorCreatingFile, "Error");
            }
        }

        /// <summary>
        /// Returns, as DateTime values, every day of the given month for which IsHoliday returns
        /// false and that falls on Monday to Friday. The month is 1 to 12, which
        /// DateTime.DaysInMonth and the DateTime constructor require.
        /// </summary>
        private ArrayList GetAvailableWorkDays(int month, int year)
        {
            ArrayList exportArrayList = new ArrayList();
            // DaysInMonth accounts for leap years, so February yields 28 or 29 candidate days.
            int days = DateTime.DaysInMonth(year, month);
            for (int i = 1; i <= days; i++)
            {
                DateTime day = new DateTime(year, month, i);
                // IsHoliday receives day, month and year separately, and Saturday and Sunday are
                // excluded whatever it returns.
                if (TimeTrackLogic.Logic.IsHoliday(i, month, year) == false
                    && day.DayOfWeek != DayOfWeek.Saturday
                    && day.DayOfWeek != DayOfWeek.Sunday)
                {
                    exportArrayList.Add(day);
                }
            }
            return exportArrayList;
        }

        // replace all data to center month
        private void ProcessFinalResultToExportAbsences(int month, int year)
        {
            // month and year selected
            ArrayList existingWorkDays = GetAvailableWorkDays(month, year);

            // Packs rows onto successive work days of the month. Durations are summed for each
            // employee, and when the sum passes 24 the row moves to the next work day and the sum
            // restarts at that row's duration. Example: durations 8, 8, 8, 8 give sums 8, 16 and
            // 24 on the first work day; then 32 exceeds 24, so the fourth row goes to the second
            // work day and the sum resets to 8.
            string employeeNumber = string.Empty;
            double durationSofar = 0.0;
            int arrayListIndex = 0;
            for (int i = 0; i < _finalresult.Rows.Count; i++)
            {
                string actualEmployeeNumber = _finalresult.Rows[i]["Funcionario"].ToString();
                // A row is processed when any one of its type, employee number or code is
                // non-empty.
                if (_finalresult.Rows[i]["HorasFaltas"].ToString().CompareTo("") != 0
                    || actualEmployeeNumber.CompareTo("") != 0
                    || _finalresult.Rows[i]["Codigo"].ToString().CompareTo("") != 0)
                {
                    // The first row sets the current employee, so no reset happens on it.
                    if (i == 0)
                    {
                        employeeNumber = actualEmployeeNumber;
                    }
                    // A new employee number restarts the sum and the day index, so each employee's
                    // rows begin again on the first work day.
                    if (employeeNumber != actualEmployeeNumber)
                    {
                        durationSofar = 0.0;
                        arrayListIndex = 0;
                        employeeNumber = actualEmployeeNumber;
                    }
                    double duration = 0.0;
                    try
                    {
                        // A duration that cannot be read is logged and counted as 0, so that row
                        // stays on the current day.
                        duration = SharedUtils.GetDouble(_finalresult.Rows[i]["Duracao"], 0.0);
                    }
                    catch (Exception ex)
                    {
                        time.track.utils.Shared.Log.Error("Error converting _finalresult.Rows[i]['Duracao'] to double! _finalresult.Rows[i]['Duracao'] : " + _finalresult.Rows[i]["Duracao"].ToString(), ex);
                    }

                    durationSofar = durationSofar + duration;
                    if (durationSofar > 24)
                    {
                        arrayListIndex++;
                        durationSofar = duration;
                    }
                    try
                    {
                        // Once the index passes the last work day, all further rows land on that
                        // last work day instead of moving into the next month.
                        if (arrayListIndex > existingWorkDays.Count - 1)
                        {
                            _finalresult.Rows[i]["Data"] = existingWorkDays[existingWorkDays.Count - 1];
                        }
                        else
                        {
                            _finalresult.Rows[i]["Data"] = existingWorkDays[arrayListIndex];
                        }
                    }
                    catch (Exception ex)
                    {
                        time.track.utils.Shared.Log.Error("Error distributing days on month ProcessFinalResultToExportAbsences!!", ex);
                        _finalresult.Rows[i]["Data"] = existingWorkDays[existingWorkDays.Count - 2];
                    }
                }
            }
        }
    }
}
