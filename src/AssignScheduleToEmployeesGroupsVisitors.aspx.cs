/*
 * Backs a page that assigns one access schedule (time zone) to employees, groups or visitors on
 * selected devices, with the "option" query value choosing the access-control, visitors or sport
 * variant. The first request loads devices, schedules, groups and visitors into session state and
 * builds the grid. Later postbacks and callbacks rebind from the session list, so row selection
 * and the Save handlers see the same rows. Save checks the form, replaces existing schedule
 * records for each selected row and device, and can push user data to the devices when syncing.
 */
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;

public partial class AssignScheduleToEmployeesGroupsVisitors : BasePageExtended
{
    /// <summary>
    /// Rows shown in the grid, held in session so postbacks can rebind without querying again;
    /// RefreshGridView replaces it whenever the filter or radio choice changes.
    /// </summary>
    public List<GridRowDto> AssignScheduleToEmployeesGroupsVisitorsList
    {
        get { return (List<GridRowDto>)Session["AssignScheduleToEmployeesGroupsVisitorsList"]; }
        set { Session.Add("AssignScheduleToEmployeesGroupsVisitorsList", value); }
    }

    /// <summary>
    /// Devices loaded once on the first request; Save looks up the device list box's selected
    /// values in this list, so it must match what was bound to the list box.
    /// </summary>
    public List<DeviceWithInbioDto> DeviceWithInbioList
    {
        get { return (List<DeviceWithInbioDto>)Session["DeviceWithInbioList"]; }
        set { Session.Add("DeviceWithInbioList", value); }
    }

    /// <summary>
    /// Visitors loaded on the first request; used both for the visitor grid rows and for the
    /// numbers sent to devices during a visitor sync.
    /// </summary>
    public List<VisitorDto> VisitorList
    {
        get { return (List<VisitorDto>)Session["VisitorList"]; }
        set { Session.Add("VisitorList", value); }
    }

    public List<GroupDto> GroupList
    {
        get { return (List<GroupDto>)Session["GroupList"]; }
        set { Session.Add("GroupList", value); }
    }

    /// <summary>
    /// Set from the query string on every request before anything else reads it; "1" means
    /// visitors, "2" means sport, and any other value falls back to access control.
    /// </summary>
    private string option;

    private void Page_Load(object sender, EventArgs e)
    {
        option = Request.QueryString["option"] != null ? Request.QueryString["option"] : "0";

        Guid selectedFunctionId =
            option == "1" ? Oids.idFunctionsPortalAccessVisitorsAssignSchedules :
            option == "2" ? Oids.idFunctionsPortalAccessSportAssignSchedule :
            Oids.idFunctionsPortalAccessAccessControlAssignSchedules;

        // Mapeamento de flags de licença
        bool hasModuleAccess =
            option == "1" ? (TimeTrackLogic?.fLicence?.ModuleVisitors ?? false) :
            option == "2" ? (TimeTrackLogic?.fLicence?.ModuleSport ?? false) :
            true;

        // Stops the page when the user lacks the function for this variant or, for visitors and
        // sport, the licence flag is off or unavailable.
        if (!ValidateUserAccess(selectedFunctionId, hasModuleAccess)) return;

        this.loadLanguageResources();

        if (!this.IsCallback && !this.IsPostBack)
        {
            base.AddViewPageAudit("DeviceSynchronization");
            this.LoadInitialData();
            this.RefreshGridView();
        }
        else
        {
            // Postbacks and callbacks only rebind from session; without this the grid would have
            // no data source for selection, paging or the Save handlers.
            BindGridView();
        }
    }
    private void BindGridView()
    {
        ASPxGridView1.DataSource = AssignScheduleToEmployeesGroupsVisitorsList;
        ASPxGridView1.DataBind();
    }
    private void loadLanguageResources()
    {
        PageHeaderLabel.Text = Resx.ScheduleAttribs;

        if (option == "1")
        {
            this.UpdateBreadcrumbText(Resx.Visitors, PageHeaderLabel.Text);
            this.SetActiveMenuItems("ParentVisitors", "VisitorsAssignSchedule");
        }
        else if (option == "2")
        {
            this.UpdateBreadcrumbText(Resx.Sport, PageHeaderLabel.Text);
            this.SetActiveMenuItems("ParentSport", "SportAssignSchedule");
        }
        else
        {
            this.UpdateBreadcrumbText(Resx.AccessManagement, PageHeaderLabel.Text);
            this.SetActiveMenuItems("ParentAccessControl", "AssignSchedule");
        }


        this.ConfigureGridResources(this.ASPxGridView1);

        ASPxLabelDepartments.Text = Resx.Department + ":";
        ButtonSave.Text = Resx.Save;
        ButtonSaveAndSync.Text = Resx.SaveAndSync;
        ASPxLabelDevices.Text = Resx.Devices + ":";
        ASPxLabelSchedule.Text = Resx.Schedule + ":";
        ASPxCheckBoxWithoutEndDate.Text = Resx.WithouEndDate;
        ASPxButtonConsult.Text = Resx.Consult;
    }

    private void LoadInitialData()
    {
        ASPxDateEditStartDate.Date = DateTime.Now;
        ASPxDateEditEndDate.Date = DateTime.Now;

        DeviceWithInbioList = TimeTrackLogic.Logic.GetDeviceWithInbioDtos();

        // The list box sits inside the drop-down edit's template, so it must be found by its ID
        // rather than used as a page field.
        var listBox = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        listBox.Items.Clear();
        listBox.DataSource = DeviceWithInbioList;
        listBox.DataBind();

        ASPxComboBoxSchedule.DataSource = TimeTrackLogic.Logic.Database.GetAllTimeZoneDto(true);
        ASPxComboBoxSchedule.DataBind();

        // In the visitors and sport variants, the radio list is reduced to one item with value 2,
        // so RefreshGridView and Save always take the visitor branch there.
        if (option == "1" || option == "2")
        {
            ASPxRadioButtonList.Items.Clear();
            ASPxRadioButtonList.Items.Add(option == "1" ? Resx.Visitors : Resx.Clients, 2);
            ASPxRadioButtonList.SelectedIndex = 0;
        }

        GroupList = TimeTrackLogic.Logic.Database.GetAllGroupDto(true);
        VisitorList = TimeTrackLogic.Logic.Database.GetAllVisitorDto(true);
    }

    private void RefreshGridView()
    {
        // The radio value selects the row type: 0 employees, 1 groups, any other value visitors.
        if (Convert.ToInt32(ASPxRadioButtonList.Value) == 0) // employee
        {
            var employeeGridData = TimeTrackLogic.Logic.EmployeeDetails.EmployeeEnabledList;

            var selectedDepartments = GetSelectedItems(SelectionTree.TreeDeps, time.track.utils.Enums.TreeChildType.Department);

            // When no department is ticked in the tree, every enabled employee is listed;
            // otherwise only those whose department id is among the ticked ones, and employees
            // with no department are dropped.
            if (selectedDepartments.Count > 0)
            {
                var selectedDepartmentIds = selectedDepartments.Select(d => d.Id).ToHashSet();
                employeeGridData = employeeGridData
                    .Where(x => x.Department != null && selectedDepartmentIds.Contains(x.Department.IdDepartment))
                    .ToList();
            }

            AssignScheduleToEmployeesGroupsVisitorsList =
                GridRowDto.MapEmployeesAggregate(employeeGridData);

        }
        else if (Convert.ToInt32(ASPxRadioButtonList.Value) == 1) //group
        {
            AssignScheduleToEmployeesGroupsVisitorsList = GridRowDto.MapGroups(GroupList);
        }
        else // visitor
        {
            AssignScheduleToEmployeesGroupsVisitorsList = GridRowDto.MapVisitors(VisitorList);
        }

        BindGridView();
    }

    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        RefreshGridView();
    }

    private void Save(bool sync)
    {
        // Validation runs in a fixed order, and the first failure shows a warning and returns
        // before anything is deleted or written: device, grid rows, date order, start not in the
        // past, schedule chosen.
        var listBox = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        if(listBox.SelectedItems.Count == 0)
        {
            ShowAlertBox(Resx.YouMustSelectADevice, "Warning");
            return;
        }

        List<object> listOfIds = ASPxGridView1.GetSelectedFieldValues("Id");
        if(listOfIds.Count == 0)
        {
            ShowAlertBox(Resx.PleaseSelectAtLeastOneLine, "Warning");
            return;
        }

        // Rebuilding from year, month and day drops the time part, so the range covers whole days
        // and the start can be compared with today's date.
        DateTime startDate = new DateTime(ASPxDateEditStartDate.Date.Year, ASPxDateEditStartDate.Date.Month, ASPxDateEditStartDate.Date.Day);
        DateTime endDate = new DateTime(ASPxDateEditEndDate.Date.Year, ASPxDateEditEndDate.Date.Month, ASPxDateEditEndDate.Date.Day);
        // With no end date, the chosen end date is pushed fifty years ahead, for example a day in
        // year N becomes the same day in year N+50; this happens before the start and end dates
        // are compared.
        if (ASPxCheckBoxWithoutEndDate.Checked)
        {
            endDate = endDate.AddYears(50);
        }

        if (startDate > endDate)
        {
            ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Warning");
            return;
        }

        if (startDate.Date < DateTime.Now.Date)
        {
            ShowAlertBox(Resx.StartingDateCannotBePriorThanCurrentDate, "Warning");
            return;
        }

        if (ASPxComboBoxSchedule.Value == null)
        {
            ShowAlertBox(Resx.PleaseFillOutTheFieldOfAssignmentType, "Warning");
            return;
        }

        // The combo value is the time zone id; it is parsed only after the null check above.
        Guid timeZoneId = Guid.Parse(ASPxComboBoxSchedule.Value.ToString());
        int type = Convert.ToInt32(ASPxRadioButtonList.Value);

        // Pré-computar lista de dispositivos e portas
        var devicesWithDoors = SharedUtils.BuildDoorsInbioList(
            listBox.SelectedItems
                .Cast<ListEditItem>()
                .Select(i => i.Value?.ToString() ?? "")
                .Select(id => DeviceWithInbioList.FirstOrDefault(x => x.Id == id))
                .Where(x => x != null)
                .ToList());

        foreach (var id in listOfIds)
        {
            Guid thisId = Guid.Parse(id.ToString());

            // Existing records for this row and schedule inside the chosen date range are removed
            // first, so saving the same assignment twice does not leave duplicates.
            if (type == 0)
                TimeTrackLogic.Logic.Database.DeleteTimeZoneEmployeeScheduleByEmployeeAndTimeZone(thisId, timeZoneId, startDate, endDate);
            else if(type == 1)
                TimeTrackLogic.Logic.Database.DeleteTimeZoneGroupScheduleByGroupAndTimeZones(thisId, timeZoneId, startDate, endDate);
            else if(type == 2)
                TimeTrackLogic.Logic.Database.DeleteTimeZoneVisitorScheduleByVisitorAndTimeZone(thisId, timeZoneId, startDate, endDate);

            // Runs once per selected row, with the current time, for whatever the row type is.
            TimeTrackLogic.Logic.Database.DeleteGroupAccessScheduleByTimeZone(timeZoneId, DateTime.Now);

            foreach (var device in devicesWithDoors)
            {
                Guid deviceId = device.IdDevices;
                int doors = device.DoorsInbio;

                // For each device, any record for this row, device, range and door value is
                // deleted before the new one is added, so each device ends up with one record per
                // save.
                if (type == 0)
                {
                    TimeTrackLogic.Logic.Database.DeleteEmployeeAccessScheduleByTimeZone(thisId);
                    TimeTrackLogic.Logic.Database.DeleteTimeZoneEmployeeScheduleByEmployeeAndDevice(thisId, deviceId, startDate, endDate, doors);
                    TimeTrackLogic.Logic.Database.AddTimeZoneEmployeeScheduleDto(new TimeZoneEmployeeScheduleDto
                    {
                        IdTimeZones = timeZoneId,
                        IdEmployees = thisId,
                        IdDevices = deviceId,
                        StartDate = startDate,
                        EndDate = endDate,
                        DoorsInBio = doors
                    });

                    // Sync looks up the employee in the logic layer's employee list by id; if not
                    // found, the record is still saved but nothing is sent to the device.
                    if (sync)
                    {
                        var dto = TimeTrackLogic.Logic.EmployeeDetails.EmployeeList.FirstOrDefault(x => x.IdEmployees == thisId);
                        if (dto != null)
                            TimeTrackLogic.Logic.Core.SendUsersCommand(deviceId, dto.Number, true, true, true, true, true, dto.Employee.DevicePrivilege, doors);
                    }
                }
                else if (type == 1)
                {
                    TimeTrackLogic.Logic.Database.DeleteTimeZoneGroupScheduleByGroupAndDevice(thisId, deviceId, startDate, endDate, doors);
                    TimeTrackLogic.Logic.Database.AddTimeZoneGroupScheduleDto(new TimeZoneGroupScheduleDto
                    {
                        IdTimeZones = timeZoneId,
                        IdGroups = thisId,
                        IdDevices = deviceId,
                        StartDate = startDate,
                        EndDate = endDate,
                        DoorsInBio = doors
                    });

                    if (sync)
                    {
                        // For a group, every employee returned for the group is sent to the device
                        // with the same door value, so one group row can cause many device
                        // commands.
                        var employees = TimeTrackLogic.Logic.Database.GetEmployeeDtoByGroup(thisId);
                        if (employees != null)
                        {
                            foreach (var emp in employees)
                                TimeTrackLogic.Logic.Core.SendUsersCommand(deviceId, emp.Number, true, true, true, true, true, emp.DevicePrivilege, doors);
                        }
                    }
                }
                else if (type == 2)
                {
                    TimeTrackLogic.Logic.Database.DeleteTimeZoneVisitorScheduleByVisitorAndDevice(thisId, deviceId, startDate, endDate, doors);
                    TimeTrackLogic.Logic.Database.AddTimeZoneVisitorScheduleDto(new TimeZoneVisitorScheduleDto
                    {
                        IdTimeZones = timeZoneId,
                        IdVisitors = thisId,
                        IdDevices = deviceId,
                        StartDate = startDate,
                        EndDate = endDate,
                        DoorsInBio = doors
                    });

                    if (sync)
                    {
                        // Visitor numbers come from the session list loaded on the first request,
                        // so visitors added since then are saved but not sent.
                        var visitor = VisitorList.FirstOrDefault(x => x.IdVisitors == thisId);
                        if (visitor != null)
                            TimeTrackLogic.Logic.Core.SendUsersCommand(deviceId, visitor.Number, true, true, true, true, true, 99, doors);
                    }
                }
            }

        }
        // Reached only when every row and device has been processed; an exception earlier leaves
        // the records written so far in place.
        ShowAlertBox(Resx.ProcessFinished, "Success");
    }

    protected void ButtonSave_Click(object sender, EventArgs e)
    {
        Save(false);
    }

    protected void ButtonSaveAndSync_Click(object sender, EventArgs e)
    {
        Save(true);
    }

    /// <summary>
    /// Changing the row type reloads the grid, so selections made for the previous type are lost.
    /// </summary>
    protected void ASPxRadioButtonList_SelectedIndexChanged(object sender, EventArgs e)
    {
        RefreshGridView();
    }
}
