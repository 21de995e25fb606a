/*
 * A page that adds one manual time movement, with date, time, type, task code and justification,
 * to several employees at once. Page_Load checks access and sets label text on every request; on
 * the first request it also writes an audit entry and fills the combos through loadInitialData.
 * The "dataassignment" query flag picks where employees come from. When it is "true", the tree is
 * hidden and ButtonSave_Click reads employee ids from the session list idsValues; otherwise it
 * uses the nodes checked in SelectionTree. Each id goes to ProcessMovement, which skips locked
 * days and movements too close to existing ones, then inserts the movement and starts approvals,
 * alerts and recalculation.
 */
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using System;
using System.Data;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;

namespace time.track_portal.Employees
{
    public partial class PanelAddMovimentsMultipleEmployees : BasePageExtended
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // When ValidateUserAccess returns false, the page stops here: labels, combos and the
            // audit entry are left unset.
            if (!ValidateUserAccess())
            {
                return;
            }


            // Runs before the first-load branch, so labels get their text on postbacks and
            // callbacks too.
            loadLanguageResources();
            if (!IsCallback && !IsPostBack)
            {
               

                // One audit string per language, each built from the same two resource keys; all
                // four go to Core.addSystemAudit together, and only on the first load.
                string log_activity_pt = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("AddMovementPanel", "PT"));
                string log_activity_en = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("AddMovementPanel", "EN"));
                string log_activity_fr = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("AddMovementPanel", "FR"));
                string log_activity_es = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("AddMovementPanel", "ES"));

                Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", log_activity_pt, log_activity_en, log_activity_fr, log_activity_es
                    , EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // ButtonSave_Click repeats this check, and the two must agree: with the tree
                // hidden, save takes its ids from the session list idsValues.
                if (Request.QueryString["dataassignment"] != null && Request.QueryString["dataassignment"].ToString() == "true")
                {
                    employeeTree.Visible = false;
                }

                loadInitialData();
               
               
            }

        }

        private void loadInitialData()
        {
            // The type list is built in code with fixed ids. The selected id is what
            // ProcessMovement passes to addMoviment as the movement type, and the first row is
            // preselected.
            DataTable dtMovimentsType = new DataTable();
            dtMovimentsType.Columns.Add("idMovimentsType", typeof(string));
            dtMovimentsType.Columns.Add("name", typeof(string));
            dtMovimentsType.Rows.Add(new object[] { "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", Resx.EntryWork });
            dtMovimentsType.Rows.Add(new object[] { "0570cc01-35b1-4060-a64b-dc047fcb5276", Resx.ExitToPause });
            dtMovimentsType.Rows.Add(new object[] { "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", Resx.EntryBreak });
            dtMovimentsType.Rows.Add(new object[] { "15fdeb65-f005-4af2-bce3-b65007b2044a", Resx.ExitWork });
            dtMovimentsType.Rows.Add(new object[] { "84d060d0-e5a8-45f9-b867-5f3553d9418c", Resx.TaskStart });
            dtMovimentsType.Rows.Add(new object[] { "414bd01e-d4f4-4873-a2f2-30b748b36440", Resx.EndTask });
            ASPxComboBoxType1.TextField = "name";
            ASPxComboBoxType1.ValueField = "idMovimentsType";
            ASPxComboBoxType1.DataSource = dtMovimentsType.Copy();
            ASPxComboBoxType1.DataBind();
            ASPxComboBoxType1.SelectedIndex = 0;
            // Both editors start at the current moment; rebuilding the value with new DateTime
            // drops the milliseconds.
            ASPxDateEdit.Date = DateTime.Now;
            ASPxTimeEdit1.DateTime = new DateTime(ASPxDateEdit.Date.Year, ASPxDateEdit.Date.Month, ASPxDateEdit.Date.Day, ASPxDateEdit.Date.Hour, ASPxDateEdit.Date.Minute, ASPxDateEdit.Date.Second);

           
            // If no task code '0' exists, a "0 - Time" row is inserted at the top. Codes 5 and 7
            // become 0, 5, 7, so SelectedIndex 0 picks "0"; if '0' is already present, index 0
            // picks whichever row comes first.
            DataTable dtWc = DbMethods.getAllTaskManagement("", false, "4a4ba34f-3395-4544-843c-db227dd9c1fb", true, false, false);
            if (dtWc.Select("code = '0'").Length == 0)
            {
                DataRow dr = dtWc.NewRow();
                dr["codeName"] = "0 - " + Resx.Time;
                dr["code"] = "0";
                dtWc.Rows.InsertAt(dr, 0);
            }
            ASPxComboBoxWorkCode.TextField = "codeName";
            ASPxComboBoxWorkCode.ValueField = "code";
            ASPxComboBoxWorkCode.DataSource = dtWc.Copy();
            ASPxComboBoxWorkCode.DataBind();
            ASPxComboBoxWorkCode.SelectedIndex = 0;

            ASPxComboBoxMovimentsReasons.TextField = "Name";
            ASPxComboBoxMovimentsReasons.ValueField = "Name";
            // Reason names act as both text and value, so
            // ASPxComboBoxMovimentsReasons_ValueChanged can copy the name straight into the
            // justification box.
            ASPxComboBoxMovimentsReasons.DataSource = AuxiliarTables.MovimentReasons;
            ASPxComboBoxMovimentsReasons.DataBind();

            // Runs after the SelectedIndex assignments, so the first row of a non-empty session
            // table overrides the default work code and type.
            if (dtMovimentsEdit != null && dtMovimentsEdit.Rows.Count > 0)
            {

                ASPxComboBoxWorkCode.Value = dtMovimentsEdit.Rows[0]["workCode"].ToString();
                ASPxComboBoxType1.Value = dtMovimentsEdit.Rows[0]["movimentType"].ToString();
            }
        }

        private void loadLanguageResources()
        {
            ASPxLabelDateText.Text = Resx.Date + ":";
            ASPxLabelType1.Text = Resx.Type + ":";
            ASPxLabelTime1.Text = Resx.Hour + ":";
            ASPxLabelMovimentsReasons.Text = Resx.Justification + ":";
            ASPxLabelJustification1.Text = Resx.Justification + ":";
            ASPxLabelWorkCode.Text = Resx.TaskCode + ":";
            ButtonSave.Text = Resx.Save;
        }

        protected void ButtonSave_Click(object sender, EventArgs e)
        {

            // A count of -1 skips the demo check. The limit test is strictly greater: with a limit
            // of 100, saving still works at 100 movements and is refused at 101.
            if (TimeTrackLogic.UseCloud && TimeTrackLogic.fLicence.CloudDemo)
            {
                int TotalMovs = DbMethods.getMovimentsCount();

                if (TotalMovs != -1 && TotalMovs > TimeTrackLogic.fLicence.CloudDemoMovsLimit)
                {
                    ShowAlertBox(Resx.ThisLicenseHasReachedTheLimitOfAllowedMovesCanNotAddMore, "Warning");
                    return;
                }
            }


            // The RequiredObservationOnMobile parameter makes the justification mandatory on this
            // page; the check runs once for the whole batch.
            if(Parameters.ParametersDto.RequiredObservationOnMobile && string.IsNullOrEmpty(ASPxTextBoxJustification1.Text))
            {
                ShowAlertBox(string.Format(Resx._0_IsRequired, Resx.Justification),"Warning");
                return;
            }

            try
            {
                bool multiple = false;
                if (Request.QueryString["dataassignment"] != null && Request.QueryString["dataassignment"].ToString() == "true")
                {
                    multiple = true;
                }

                // Takes the day from the date editor and hours, minutes and seconds from the time
                // editor; 08:30:15 picked in the time editor gives the chosen day at 08:30:15.
                DateTime dateMoviment = new DateTime(ASPxDateEdit.Date.Year, ASPxDateEdit.Date.Month, ASPxDateEdit.Date.Day, ASPxTimeEdit1.DateTime.Hour, ASPxTimeEdit1.DateTime.Minute, ASPxTimeEdit1.DateTime.Second);

                if (multiple)
                {
                    // Every id in the session list gets its own ProcessMovement call with the same
                    // date and time.
                    foreach (string idsValue in idsValues)
                    {
                        ProcessMovement(idsValue, dateMoviment);
                    }
                }
                else
                {
                    // Only tree mode checks for an empty selection.
                    if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
                    {
                        ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                        return;
                    }

                   
                    foreach (TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
                    {
                        // Each checked node's DataItem is a TreeDto, and its Id is passed on as
                        // the employee id.
                        ProcessMovement(((TreeDto)node.DataItem).Id.ToString(), dateMoviment);
                    }
                   
                }

                // The success message follows the loop no matter how many employees
                // ProcessMovement skipped. loadInitialData then resets date, time, type and work
                // code, but it does not clear the justification text.
                ShowAlertBox(Resx.SuccessfullyAddedMovement, "Success");
                loadInitialData();
            }
            catch (Exception ex)
            {
                // An exception ends the loop, so employees after the failing one get no movement.
                time.track.utils.Shared.Log.Error("Error add new moviment", ex);
                ShowAlertBox(Resx.ErrorAddingMovement, "Error");
            }
        }

        void ProcessMovement(string idEmployees,DateTime dateMoviment)
        {
            // The general day lock applies to every employee. The employee-level lock is checked
            // only when the target is the logged-in user's own employee record. A locked day skips
            // just this employee and shows a warning.
            if (DbMethods.CheckIfDayIsLocked(idEmployees, dateMoviment) || (idEmployees == EmployeeDetails.Employee.IdEmployees.ToString() && DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, dateMoviment)))
            {
                ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                return;
            }
            // Looks for existing movements within TimeBetweenMovs minutes either side. With 2 and
            // 09:00, the window is 08:58–09:02, and any hit means nothing is added for this
            // employee, with no message.
            DataTable dtCheckMoviment = DbMethods.GetLastEmployeeMovimentsFrominterval(idEmployees, dateMoviment.AddMinutes(-Parameters.ParametersDto.TimeBetweenMovs), dateMoviment.AddMinutes(Parameters.ParametersDto.TimeBetweenMovs), true);
            if (dtCheckMoviment == null || dtCheckMoviment.Rows.Count == 0)
            {
                bool approved = ASPxCheckBoxApproved.Checked;
                // Movements count as admin-approved unless NeedApprovedBySuperior is set; in that
                // case the logged-in user's AdminApprovalBool decides.
                bool adminApprove = true;
                if (Parameters.ParametersDto.NeedApprovedBySuperior)
                {
                    adminApprove = EmployeeDetails.User.AdminApprovalBool;
                }
                // A fixed registration-type id, also passed to CheckMovementsParameters below; the
                // edit type stays empty.
                string typeReg = "1b427d1e-48e0-43b4-b960-30020af78eaa";
                string typeEdit = "";


                string justification = ASPxTextBoxJustification1.Text;
                string typeMoviment = ASPxComboBoxType1.Value.ToString();
                // Falls back to "0", which matches the row loadInitialData inserts.
                string WorkCode = ASPxComboBoxWorkCode.Value != null ? ASPxComboBoxWorkCode.Value.ToString() : "0";
                string latitude = "";
                string longitude = "";
                string idZones = ""; ;
                if (dtMovimentsEdit != null && dtMovimentsEdit.Rows.Count > 0)
                {
                    // Replacing the comma with a dot turns "38,72" into "38.72". The same location
                    // and zone from the session row are used for every employee in the batch.
                    latitude = dtMovimentsEdit.Rows[0]["latitude"].ToString().Replace(",", ".");
                    longitude = dtMovimentsEdit.Rows[0]["longitude"].ToString().Replace(",", ".");
                    idZones = dtMovimentsEdit.Rows[0]["idZones"].ToString();
                }

                string newidMovimentReg = DbMethods.addMoviment(dateMoviment, idEmployees, typeMoviment, typeReg, typeEdit,
                        EmployeeDetails.User.IdUsers.ToString(), justification, WorkCode, latitude, longitude, approved, true,
                        false, adminApprove, 0, true, idZones);

                // addMoviment returns "-1" when it adds nothing. Only the three Core calls inside
                // this block depend on a real id.
                if (newidMovimentReg != "-1")
                {
                    // The first employee id is the logged-in user's, the second is the employee
                    // receiving the movement.
                    Core.AddOrUpdateApprovals("moviments", newidMovimentReg, EmployeeDetails.Employee.IdEmployees.ToString(),
                        idEmployees, approved, true);
                    Core.CheckTrackingRequests(newidMovimentReg, "moviments", idEmployees, approved, false, 
                        EmployeeDetails.Employee.IdEmployees.ToString());

                    Core.CheckMovementsParameters(idEmployees, WorkCode, dateMoviment, typeReg, typeEdit, "", (ScheduleDto)null, approved);
                }

                // Unapproved movements raise two alerts with different fixed alert ids. Both link
                // to ApproveMoviments filtered by employee and by the day formatted as yyyy-MM-dd.
                if (!approved)
                {
                    Core.needToSendAlert(idEmployees, "a09ef9a1-0b2a-45eb-a11d-9d55572efee1", dateMoviment, "", "", "", "", "", newidMovimentReg, "", "Employees/ApproveMoviments.aspx?idEmployee=" + idEmployees + "&date=" + dateMoviment.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Resx.Movement);
                    Core.needToSendAlert(idEmployees, "6534b33a-e945-432a-90fa-645669c3eb03", dateMoviment, "", "", "", "", "", newidMovimentReg, "", "Employees/ApproveMoviments.aspx?idEmployee=" + idEmployees + "&date=" + dateMoviment.ToString("yyyy-MM-dd"), "", TimeTrackLogic.PortalUrl, Resx.Movement);

                }
                if (Parameters.ParametersDto.AutomaticRecalcData)
                {
                    // Start and end are both dateMoviment, so only that day is recalculated.
                    Core.RecalcData(null, idEmployees, dateMoviment, dateMoviment, true, null, null);
                }

            }
        }
        protected void ASPxComboBoxMovimentsReasons_ValueChanged(object sender, EventArgs e)
        {
            // The chosen reason name replaces whatever justification was typed, and it can still
            // be edited before saving.
            ASPxTextBoxJustification1.Text = ASPxComboBoxMovimentsReasons.Value.ToString();
        }
    }
}
