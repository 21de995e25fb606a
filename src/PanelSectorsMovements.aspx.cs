using System;
using System.Data;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;

/// <summary>
/// A task movement of the sectors (an employee's or a machine's work on a task in a sector), added
/// or changed through the data layer's task-management members. TaskManagementSectorsMovements
/// opens it on the movement in idTaskManagementEmployeesOrMachinesMovements, TaskManagementSectors
/// on the row of a task in a sector held there; SectorsMovements (?from=SectorsMovements: the sector
/// idSectorsMovements, the task of the row drTaskManagementSectors) and
/// TaskManagementSectorsMovementsSimple (?from=TaskManagementSectorsMovementsSimple: the sector
/// idSectorsMovements, the task idTaskManagementSectors) open it to start one.
/// </summary>
public partial class TaskManagement_PanelSectorsMovements : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(null, TimeTrackLogic?.fLicence?.ModuleTaskManagement)) return;

        loadLanguageResources();

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("EditMovements");

            bool isNew;
            TaskManagementEmployeeOrMachineMovementDto movement = GetMovement(out isNew);

            DataTable dtTask = DbMethods.getTaskManagementById(movement.IdTaskManagement.ToString());
            if (dtTask.Rows.Count > 0)
            {
                ASPxLabelTaskName.Text = dtTask.Rows[0]["code"] + " - " + dtTask.Rows[0]["name"];
            }
            SectorDto sector = TimeTrackLogic.Logic.Database.GetSectorDto(movement.IdSectors);
            if (sector != null)
            {
                ASPxLabelSectorName.Text = sector.Name;
            }

            // The employees and the machines the sector may be given, as SectorsAddMovements lists
            // them; an existing movement keeps its own.
            ASPxComboBoxEmployee.TextField = "name";
            ASPxComboBoxEmployee.ValueField = "idEmployees";
            ASPxComboBoxEmployee.DataSource = DbMethods.GetAllEmployeesByUserAndSector(EmployeeDetails.User.IdUsers.ToString(), movement.IdSectors.ToString(), true);
            ASPxComboBoxEmployee.DataBind();
            ASPxComboBoxEmployee.Value = isNew ? EmployeeDetails.Employee.IdEmployees : movement.IdEmployees;
            ASPxComboBoxEmployee.Enabled = isNew;

            ASPxComboBoxMachine.TextField = "name";
            ASPxComboBoxMachine.ValueField = "idMachines";
            ASPxComboBoxMachine.DataSource = DbMethods.GetMachinesBySectorAvailable(movement.IdSectors.ToString());
            ASPxComboBoxMachine.DataBind();
            ASPxComboBoxMachine.Value = movement.IdMachines;
            ASPxComboBoxMachine.Enabled = isNew;

            ASPxDateEditStartDate.Date = movement.StartDate;
            ASPxDateEditEndDate.Date = movement.EndDate;
            ASPxCheckBoxDone.Checked = movement.Done;
            ASPxMemoobservations.Text = movement.Observations;
        }
    }

    private void loadLanguageResources()
    {
        ASPxLabelTask.Text = Resx.Task + ":";
        ASPxLabelSector.Text = Resx.Sector + ":";
        ASPxLabelEmployee.Text = Resx.Employee + ":";
        ASPxLabelMachine.Text = Resx.Machine + ":";
        ASPxLabelStartDate.Text = Resx.StartDate + ":";
        ASPxLabelEndDate.Text = Resx.EndDate + ":";
        ASPxCheckBoxDone.Text = Resx.Concluded;
        ASPxLabelobservations.Text = Resx.Observations + ":";
        ButtonSave.Text = Resx.Save;
    }

    /// <summary>The movement the opener asked for: the one saved, or a new one on its task and sector.</summary>
    private TaskManagementEmployeeOrMachineMovementDto GetMovement(out bool isNew)
    {
        isNew = true;
        TaskManagementEmployeeOrMachineMovementDto movement = new TaskManagementEmployeeOrMachineMovementDto
        {
            IdEmployeesThatStarted = EmployeeDetails.Employee.IdEmployees,
            StartDate = DateTime.Now,
            EndDate = DateTime.Now,
            Approved = !Parameters.ParametersDto.NeedTaskManagementSectorsMovementsApproval
        };

        string from = Request.QueryString["from"];
        if (from == "SectorsMovements")
        {
            movement.IdSectors = Guid.Parse(idSectorsMovements);
            movement.IdTaskManagement = Guid.Parse(drTaskManagementSectors["idTaskManagement"].ToString());
        }
        else if (from == "TaskManagementSectorsMovementsSimple")
        {
            movement.IdSectors = Guid.Parse(idSectorsMovements);
            movement.IdTaskManagement = Guid.Parse(idTaskManagementSectors);
        }
        else
        {
            Guid id = Guid.Parse(idTaskManagementEmployeesOrMachinesMovements);
            TaskManagementEmployeeOrMachineMovementDto saved = TimeTrackLogic.Logic.Database.GetTaskManagementEmployeeOrMachineMovementDto(id);
            if (saved != null)
            {
                isNew = false;
                return saved;
            }

            // TaskManagementSectors holds the row of a task in a sector under this key.
            TaskManagementSectorDto taskSector = TimeTrackLogic.Logic.Database.GetTaskManagementSectorDto(id);
            movement.IdSectors = taskSector.IdSectors;
            movement.IdTaskManagement = taskSector.IdTaskManagement;
        }

        return movement;
    }

    private static string IdOrEmpty(Guid id)
    {
        return id == Guid.Empty ? "" : id.ToString();
    }

    /// <summary>
    /// Starts the new movement, or rewrites the saved one's dates, state and observations, with the
    /// member TaskManagementSectorsMovementsSimple starts and ends its movements with.
    /// </summary>
    protected void ButtonSave_Click(object sender, EventArgs e)
    {
        bool isNew;
        TaskManagementEmployeeOrMachineMovementDto movement = GetMovement(out isNew);

        if (isNew)
        {
            if (ASPxComboBoxEmployee.Value == null && ASPxComboBoxMachine.Value == null)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                return;
            }

            movement.IdEmployees = ASPxComboBoxEmployee.Value != null ? Guid.Parse(ASPxComboBoxEmployee.Value.ToString()) : Guid.Empty;
            movement.IdMachines = ASPxComboBoxMachine.Value != null ? Guid.Parse(ASPxComboBoxMachine.Value.ToString()) : Guid.Empty;
        }

        if (ASPxCheckBoxDone.Checked && !movement.Done)
        {
            movement.IdEmployeesThatFinished = EmployeeDetails.Employee.IdEmployees;
        }

        DbMethods.NewOrUpdateTaskManagementMoviment(isNew ? "-1" : movement.IdTaskManagementEmployeesOrMachinesMovements.ToString(),
            movement.IdTaskManagement.ToString(), IdOrEmpty(movement.IdEmployees), IdOrEmpty(movement.IdMachines), movement.IdSectors.ToString(),
            IdOrEmpty(movement.IdEmployeesThatStarted), IdOrEmpty(movement.IdEmployeesThatFinished), ASPxDateEditStartDate.Date, ASPxDateEditEndDate.Date,
            ASPxCheckBoxDone.Checked ? "true" : "false", movement.OnBreak, movement.Approved, movement.ExtraHours, movement.BreakHours, movement.DriveHours,
            ASPxMemoobservations.Text);

        ShowAlertBox(isNew ? Resx.SuccessfullyAddedMovement : Resx.DataUpdatedSuccessfully, "Success");
    }
}
