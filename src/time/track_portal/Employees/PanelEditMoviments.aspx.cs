using System;
using System.Data;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;

namespace time.track_portal.Employees
{
    /// <summary>
    /// A clocking's edit: the clockings of one employee's day, the one chosen shown with its
    /// employee, date and time, type and task code, saved through the movement's own members, and
    /// one deleted by ignoring it, as the approval pages reject one. ApproveMoviments(Admin) open it
    /// on the clocking in idMovimentsEdit; with ?day=true (EmployeeMovements, TaskManagementMovements)
    /// it opens on the day dateEmployeeEdit of the employee idEmployeeEdit.
    /// </summary>
    public partial class PanelEditMoviments : BasePageExtended
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!ValidateUserAccess())
                {
                    return;
                }

                loadLanguageResources();

                if (!IsCallback && !IsPostBack)
                {
                    AddViewPageAudit("EditMovements");
                    loadInitialData();

                    // The clocking given by the approval pages sets the employee and the day shown.
                    if (Request.QueryString["day"] == null)
                    {
                        MovementDto movement = TimeTrackLogic.Logic.Database.GetMovementDto(Guid.Parse(idMovimentsEdit));
                        idEmployeeEdit = movement.IdEmployee.ToString();
                        dateEmployeeEdit = movement.Date;
                    }
                    else
                    {
                        idMovimentsEdit = "";
                    }

                    LoadData();
                    LoadMoviment();
                }
                else if (sessionDataTableMoviments != null)
                {
                    ASPxGridView1.DataSource = sessionDataTableMoviments;
                    ASPxGridView1.DataBind();
                }
            }
            catch (Exception exception)
            {
                time.track.utils.Shared.Log.Error(exception.Message, exception);
            }
        }

        private void loadLanguageResources()
        {
            ConfigureGridResources(ASPxGridView1);

            ASPxLabelEmployee.Text = Resx.Employee + ":";
            ASPxLabelDateText.Text = Resx.Date + ":";
            ASPxLabelTime1.Text = Resx.Hour + ":";
            ASPxLabelType1.Text = Resx.Type + ":";
            ASPxLabelWorkCode.Text = Resx.TaskCode + ":";
            ButtonSave.Text = Resx.Save;
        }

        /// <summary>The types and the task codes PanelAddMovimentsMultipleEmployees offers.</summary>
        private void loadInitialData()
        {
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
            ASPxComboBoxType1.DataSource = dtMovimentsType;
            ASPxComboBoxType1.DataBind();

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
            ASPxComboBoxWorkCode.DataSource = dtWc;
            ASPxComboBoxWorkCode.DataBind();
        }

        /// <summary>The employee's clockings of the day, ignored ones left out.</summary>
        private void LoadData()
        {
            DateTime day = dateEmployeeEdit.Date;
            sessionDataTableMoviments = DbMethods.GetLastEmployeeMovimentsFrominterval(idEmployeeEdit, day, day.AddDays(1).AddSeconds(-1), false);
            ASPxGridView1.DataSource = sessionDataTableMoviments;
            ASPxGridView1.DataBind();
        }

        /// <summary>Shows the clocking chosen (idMovimentsEdit) in the editors.</summary>
        private void LoadMoviment()
        {
            DataRow[] rows = sessionDataTableMoviments.Select(string.Format("idMoviments = '{0}'", idMovimentsEdit));
            if (rows.Length == 0)
            {
                return;
            }

            ASPxLabelEmployeeName.Text = rows[0]["number"] + " - " + rows[0]["name"];
            ASPxLabelDate.Text = Convert.ToDateTime(rows[0]["date"]).ToString("yyyy-MM-dd");
            ASPxTimeEdit1.DateTime = Convert.ToDateTime(rows[0]["date"]);
            ASPxComboBoxType1.Value = rows[0]["movimentType"].ToString();
            ASPxComboBoxWorkCode.Value = rows[0]["workCode"].ToString();
        }

        protected void ImageButtonEdit_Command(object sender, CommandEventArgs e)
        {
            idMovimentsEdit = e.CommandArgument.ToString();
            LoadMoviment();
        }

        /// <summary>
        /// Saves the chosen clocking's new time (its day kept), type and task code, then
        /// recalculates its day when the settings ask for it, as the sibling panels do.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(idMovimentsEdit))
            {
                ShowAlertBox(Resx.PleaseSelectAtLeastOneLine, "Warning");
                return;
            }

            MovementDto movement = TimeTrackLogic.Logic.Database.GetMovementDto(Guid.Parse(idMovimentsEdit));
            string idEmployees = movement.IdEmployee.ToString();
            if (DbMethods.CheckIfDayIsLocked(idEmployees, movement.Date) || (idEmployees == EmployeeDetails.Employee.IdEmployees.ToString() && DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, movement.Date)))
            {
                ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                return;
            }

            movement.Date = movement.Date.Date + ASPxTimeEdit1.DateTime.TimeOfDay;
            // A type the list doesn't offer (an access clocking's) stays as it is.
            if (ASPxComboBoxType1.Value != null)
            {
                movement.MovimentType = Guid.Parse(ASPxComboBoxType1.Value.ToString());
            }
            movement.WorkCode = ASPxComboBoxWorkCode.Value != null ? ASPxComboBoxWorkCode.Value.ToString() : "0";

            if (TimeTrackLogic.Logic.Database.UpdateMovementDto(movement))
            {
                ShowAlertBox(Resx.DataUpdatedSuccessfully, "Success");
            }
            else
            {
                ShowAlertBox(Resx.ErrorUpdatingData, "Error");
            }

            if (Parameters.ParametersDto.AutomaticRecalcData)
            {
                Core.RecalcData(null, idEmployees, movement.Date, movement.Date);
            }

            LoadData();
        }

        /// <summary>Deletes a clocking of the day as the approval pages do: it is ignored from then on.</summary>
        protected void ImageButtonDelete_Command(object sender, CommandEventArgs e)
        {
            string idMoviments = e.CommandArgument.ToString();
            MovementDto movement = TimeTrackLogic.Logic.Database.GetMovementDto(Guid.Parse(idMoviments));
            string idEmployees = movement.IdEmployee.ToString();
            if (DbMethods.CheckIfDayIsLocked(idEmployees, movement.Date) || (idEmployees == EmployeeDetails.Employee.IdEmployees.ToString() && DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, movement.Date)))
            {
                ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                return;
            }

            if (DbMethods.setMovimentIgnored(idMoviments, true) >= 0)
            {
                ShowAlertBox(Resx.SuccessfullyDeleted, "Success");
            }
            else
            {
                ShowAlertBox(Resx.ErrorDeleting, "Error");
            }

            if (Parameters.ParametersDto.AutomaticRecalcData)
            {
                Core.RecalcData(null, idEmployees, movement.Date, movement.Date);
            }

            LoadData();
        }
    }
}
