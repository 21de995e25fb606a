/*
 * Records task movements in one sector for chosen machines and employees over a date range, with
 * extra, break and drive hours. On the first request it fills the sector combo with every sector
 * or only the user's sectors, depending on two user flags. Choosing a sector loads its tasks and
 * available machines and calls BuildTree. BuildTree keeps the employee tree in
 * EmployeeDetails.TreeEmployeesSectorsAddMovementsList, which later requests rebind. Saving checks
 * that a sector, a task and at least one tree node are chosen. It then inserts one movement per
 * selected machine and one per selected employee.
 */
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils.Enums;
using TimeLogic;
using time.track.logic;

public partial class TaskManagement_SectorsAddMovements : BasePageExtended
{
	protected void Page_Load(object sender, EventArgs e)
	{

		// Checks access with this page's function id and the task-management licence flag; on
		// failure nothing else runs.
		if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalTaskManagementSectorsAddMovements, fLicence.ModuleTaskManagement))
			return;

		loadLanguageResources();


		if (IsCallback || IsPostBack) // refresh data source if we filter data
		{
			// Rebinds the tree from the stored list instead of rebuilding it, so nodes built by
			// BuildTree earlier are present for the handlers of this request.
			SelectionTree.TreeDeps.DataSource = EmployeeDetails.TreeEmployeesSectorsAddMovementsList;
			SelectionTree.TreeDeps.DataBind();

		}
		else
		{
			AddViewPageAudit("Sectors");
			// DateTime.Now.Date carries a 00:00 time, so the three hour editors start at zero
			// hours and both dates at today.
			ASPxDateEditStartDate.Date = DateTime.Now.Date;
			ASPxDateEditEndDate.Date = DateTime.Now.Date;
			ASPxTimeEditExtraHours.DateTime = DateTime.Now.Date;
			ASPxTimeEditDriveHours.DateTime = DateTime.Now.Date;
			ASPxTimeEditBreakHours.DateTime = DateTime.Now.Date;

			DataTable sectors;
            // Either flag shows every sector; otherwise only sectors linked to the current user
            // are offered.
            if (TimeTrackLogic.Logic.EmployeeDetails.User.AllSectorsAvailable || TimeTrackLogic.Logic.EmployeeDetails.User.ShowAllSectorOnSectorsAddMovements)
			{
                sectors = TimeTrackLogic.Logic.DbMethods.GetSectors("", -1);
			}
			else
			{
                sectors = TimeTrackLogic.Logic.DbMethods.GetUsersSectors(EmployeeDetails.User.IdUsers.ToString());
			}

			ASPxComboBoxSector.TextField = "name";
			// ASPxComboBoxSector.Value later returns this idSectors value, and the rest of the
			// page passes it on as the sector id.
			ASPxComboBoxSector.ValueField = "idSectors";

			ASPxComboBoxSector.DataSource = sectors;
			ASPxComboBoxSector.DataBind();
		}
	}

	private void loadLanguageResources()
	{
		UpdateBreadcrumbText(Resx.TaskManagement, "Adicionar movimentos Setores");
		SetActiveMenuItems("ParentTaskManagement", "SectorsAddMovements");
		PageHeaderLabel.Text =  "Adicionar movimentos Setores";
	}

	private void BuildTree()
	{
		// With no sector chosen the stored list is replaced by an empty one, clearing the tree.
		if (ASPxComboBoxSector.SelectedItem != null)
		{
			// Starts the list with a single root node under a fixed id with no parent; every
			// employee below is attached to it, and Save skips that id.
			EmployeeDetails.TreeEmployeesSectorsAddMovementsList = new List<TreeDto>()
			{
				new TreeDto{ Id = Guid.Parse("623e6c22-5f51-469d-851e-818b95d5bf33"), FatherId = null, Number = "", Name = Resx.AllM, Type = TreeChildType.Department }
			};

			foreach (DataRow dr in TimeTrackLogic.Logic.DbMethods.GetAllEmployeesByUserAndSector(EmployeeDetails.User.IdUsers.ToString(), ASPxComboBoxSector.Value.ToString(), true).Rows)
			{
				Guid item = Guid.Parse(dr["idEmployees"].ToString());

				// An employee returned in more than one row is added only once, because tree ids
				// must be unique.
				if (!EmployeeDetails.TreeEmployeesSectorsAddMovementsList.Any(x => x.Id == item))
				{
					EmployeeDetails.TreeEmployeesSectorsAddMovementsList.Add(new TreeDto
					{
						Id = item,
						FatherId = Guid.Parse("623e6c22-5f51-469d-851e-818b95d5bf33"),
						Number = dr["number"].ToString(),
						Name = dr["name"].ToString(),
						Type = TreeChildType.Employee
					});
				}
			}
		}
		else
		{
			EmployeeDetails.TreeEmployeesSectorsAddMovementsList = new List<TreeDto>();
		}

		SelectionTree.TreeDeps.DataSource = EmployeeDetails.TreeEmployeesSectorsAddMovementsList;
		SelectionTree.TreeDeps.DataBind();
		SelectionTree.TreeDeps.ExpandAll();
	}

	protected void ASPxComboBoxSector_SelectedIndexChanged(object sender, EventArgs e)
	{
		var tasksData = TimeTrackLogic.Logic.DbMethods.GetTasksInSector(ASPxComboBoxSector.Value.ToString());
		// Clears the task because the previous choice may belong to the old sector.
		ASPxComboBoxTasks.SelectedItem = null;
		ASPxComboBoxTasks.TextField = "name";
		ASPxComboBoxTasks.ValueField = "idTaskManagement";

		ASPxComboBoxTasks.DataSource = tasksData;
		ASPxComboBoxTasks.DataBind();

        // The machine list box is nested inside the drop-down edit and found by its id; Save reads
        // its selected items.
        ASPxListBox listBox = (ASPxListBox)ASPxDropDownEditDaysToRepeat.FindControl("listBox");
		DataTable dataMachine = TimeTrackLogic.Logic.DbMethods.GetMachinesBySectorAvailable(ASPxComboBoxSector.Value.ToString());
		listBox.Items.Clear();
		listBox.DataSource = dataMachine;
		listBox.ValueField = "idMachines";
		listBox.TextField = "name";
		listBox.DataBind();

		BuildTree();
	}

	protected void ASPxButtonSave_Click(object sender, EventArgs e)
	{
		if (ASPxComboBoxSector.Value == null)
		{
			ShowAlertBox("Tem de escolher um sector!", "Warning");
			return;
		}

		if (ASPxComboBoxTasks.Value == null)
		{
			ShowAlertBox("Tem de escolher uma tarefa!", "Warning");
			return;
		}

		// Selecting only the root node passes this check but inserts no employee movement.
		if (SelectionTree.TreeDeps.GetSelectedNodes().Count() == 0)
		{
			ShowAlertBox("Tem de escolher pelo menos um funcionário!", "Warning");
			return;
		}

		ASPxListBox listBox = (ASPxListBox)ASPxDropDownEditDaysToRepeat.FindControl("listBox");

		// Each selected machine gets a movement with an empty employee id; the logged-in
		// employee's id fills both author parameters.
		foreach (ListEditItem item in listBox.SelectedItems)
		{
			TimeTrackLogic.Logic.DbMethods.InsertTaskManagementEmployeesOrMachinesMovements(ASPxComboBoxTasks.Value.ToString(),
																						"",
																						item.Value.ToString(),
																						ASPxComboBoxSector.Value.ToString(),
                                                                                        EmployeeDetails.Employee.IdEmployees.ToString(),           //ID do emp logado 
                                                                                        EmployeeDetails.Employee.IdEmployees.ToString(),           // ID do emp logado
                                                                                        ASPxDateEditStartDate.Date,
																						ASPxDateEditEndDate.Date,
																						"true",
																						false,
																						false,
																						ASPxTimeEditExtraHours.DateTime,
																						ASPxTimeEditBreakHours.DateTime,
																						ASPxTimeEditDriveHours.DateTime,
																						ASPxMemoobservations.Text);
		}
		// Each selected node except the root becomes an employee movement with an empty machine
		// id; for example, two machines plus the root and three employees give five inserts.
		foreach (DevExpress.Web.ASPxTreeList.TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
		{
			if (((TreeDto)node.DataItem).Id.ToString() != "623e6c22-5f51-469d-851e-818b95d5bf33")
			{
				TimeTrackLogic.Logic.DbMethods.InsertTaskManagementEmployeesOrMachinesMovements(ASPxComboBoxTasks.Value.ToString(),
																									((TreeDto)node.DataItem).Id.ToString(),
																									"",
																									ASPxComboBoxSector.Value.ToString(),
                                                                                                    EmployeeDetails.Employee.IdEmployees.ToString(),           //ID do emp logado 
                                                                                                    EmployeeDetails.Employee.IdEmployees.ToString(),           // ID do emp logado
                                                                                                    ASPxDateEditStartDate.Date,
																									ASPxDateEditEndDate.Date,
																									"true",
																									false,
																									false,
																									ASPxTimeEditExtraHours.DateTime,
																									ASPxTimeEditBreakHours.DateTime,
																									ASPxTimeEditDriveHours.DateTime,
																									ASPxMemoobservations.Text);
			}
		}

		
		// Shown once both loops finish; the insert results are not inspected.
		ShowAlertBox("Movimentos adicionados com sucesso!", "Success");
		// Clearing the sector makes a repeated save stop at the sector warning until a sector is
		// chosen again.
		ASPxComboBoxSector.SelectedItem = null;
	}

	protected void ASPxComboBoxTasks_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Rebuilds the tree from the current sector whenever the task changes.
		BuildTree();
	}
}
