/*
 * Holds one session's state for the time tracking application: a data layer and its DTO
 * repository, loaded parameters, cached reference tables and the logged-in employee's details, and
 * builds derived data from them. The constructor opens the data layer and may check the database
 * version. Callers then run LoadParameters, which also fills the cached tables, then
 * LoadEmployeeDetails and then LoadDetails, because each later step reads what the earlier ones
 * stored. In portal mode LoadDetails also builds the menus from XML files, filtering entries by
 * enabled modules and the user's function list, and picks a home page. The remaining public
 * methods read the same cached state, so they depend on that load sequence having run.
 */
using DataLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using time.track.logic.Dtos;
using time.track.utils.Dtos.Helpers;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;
using System.ComponentModel;
using System.Xml.Linq;

namespace time.track.logic
{
    /// <summary>
    /// Each instance is tied to one client id and connection, and its members share the cached
    /// tables and the current employee, so one instance serves one logged-in user.
    /// </summary>
    public class Logic
    {
        /// <summary>
        /// Built first in the constructor; Database below is created from its connection strings,
        /// so it must exist before anything else is set up.
        /// </summary>
        public DataLayer.DataLayer DbMethods { get; set; }
        public Parameters Parameters { get; set; }
        public Core Core { get; set; }
        /// <summary>
        /// Starts empty and is only filled by LoadParameters; anything reading these lists before
        /// that call sees whatever defaults AuxiliarTablesDto has.
        /// </summary>
        public AuxiliarTablesDto AuxiliarTables { get; set; }
        /// <summary>
        /// Stays null until LoadEmployeeDetails finds a user, and most other members dereference
        /// it, so that call has to succeed first.
        /// </summary>
        public EmployeeDetailsDto EmployeeDetails { get; set; }
        /// <summary>
        /// Get-only, so it is assigned once in the constructor and every DTO query in this class
        /// goes through the same repository instance.
        /// </summary>
        public DataLayerDtos Database { get; }
        /// <summary>
        /// Used as a prefix in logged error messages and in the portal header when UseCloud is set.
        /// </summary>
        public string ClientId { get; set; }
        public bool UseCloud { get; set; }
        public string RootPath { get; set; }

        /// <summary>
        /// Parameters and Core receive this before ClientId, UseCloud and RootPath are assigned, so
        /// those three are still unset while their constructors run.
        /// </summary>
        public Logic(string clientID, string picturesLocation, string sqlConnectionString, bool useCloud, string path, string language, string appVersion, bool checkDatabase)
        {
            DbMethods = new DataLayer.DataLayer(clientID, picturesLocation, sqlConnectionString, useCloud);
            // The version check runs only when checkDatabase is true and the data layer produced a
            // non-empty connection string. In cloud mode it also needs a non-empty clientID, while
            // without cloud it runs whenever the first two conditions hold.
            if (checkDatabase && DbMethods.ConnectionString != "")
            {
                //Não é preciso verificar se usa Cloud e estamos no servidor local. Só em edit acount
                if (!useCloud || (useCloud && clientID != ""))
                    DbMethods.CheckDatabaseVersion(path, language, appVersion);
            }
            // Database is created from the connection strings that DbMethods resolved, not from
            // the raw sqlConnectionString argument.
            Database = new DataLayerDtos(DbMethods.ConnectionString, DbMethods.CloudConnectionString);
            Parameters = new Parameters(this);
            Core = new Core(this);
            AuxiliarTables = new AuxiliarTablesDto();
            ClientId = clientID;
            UseCloud = useCloud;
            RootPath = path;
        }

        /// <summary>
        /// Must run before LoadDetails, IsHoliday, GetTopCompanyCss and GetEmployeeAggregateDto,
        /// since all of them read AuxiliarTables, which only this call fills.
        /// </summary>
        public void LoadParameters(string picturesLocattion)
        {
            // The Parameters object returned here replaces the one created in the constructor, so
            // references to the earlier object held elsewhere are not updated.
            Parameters = Parameters.LoadParameters(Parameters, Database.GetAllParameterDto());
            Parameters.LoadConfigurationParametro(picturesLocattion);
            // Copies the SendToCloud setting into the shared repository after parameters are
            // loaded, so later writes through GenericRepository follow the configured value.
            Database.GenericRepository.SendToCloud = Parameters.ParametersDto.SendToCloud;
            // Reference tables are read after parameters, so a fresh call to LoadParameters also
            // refreshes every cached table.
            LoadAuxiliarTables();
        }

        /// <summary>
        /// Runs one query per table and overwrites each list in AuxiliarTables; nothing here
        /// refreshes them later, so they are a snapshot taken when LoadParameters was called.
        /// </summary>
        private void LoadAuxiliarTables()
        {
            AuxiliarTables.AcademicDegrees = Database.GetAllAcademicDegreeDto();
            AuxiliarTables.AlertsTypes = Database.GetAllAlertsTypeDto();
            AuxiliarTables.AlertsEmailTemplates = Database.GetAllAlertsEmailTemplateDto();
            AuxiliarTables.AptitudeExams = Database.GetAllAptitudeExamDto();
            AuxiliarTables.Breaks = Database.GetAllBreakDto();
            AuxiliarTables.BreakTypes = Database.GetAllBreakTypeDto();
            AuxiliarTables.CareerFunctions = Database.GetAllCareerFunctionDto();
            AuxiliarTables.Cities = Database.GetAllCityDto();
            AuxiliarTables.Contingents = Database.GetAllContingentDto();
            AuxiliarTables.Contracts = Database.GetAllContractDto();
            AuxiliarTables.CostCenters = Database.GetAllCostCenterDto();
            AuxiliarTables.Countries = Database.GetAllCountryDto();
            AuxiliarTables.Departments = Database.GetAllDepartmentDto();
            AuxiliarTables.Devices = Database.GetAllDeviceDto();
            AuxiliarTables.DeviceTypeBrands = Database.GetAllDeviceTypeBrandDto();
            AuxiliarTables.DeviceTypeModels = Database.GetAllDeviceTypeModelDto();
            AuxiliarTables.DocumentTypes = Database.GetAllDocumentTypeDto();
            AuxiliarTables.Employees = Database.GetAllEmployeeDto();
            AuxiliarTables.EmployeeWorkCities = Database.GetAllEmployeeWorkCityDto();
            AuxiliarTables.ExpenseTypes = Database.GetAllExpenseTypeDto();
            AuxiliarTables.Functions = Database.GetAllFunctionDto();
            // Groups is the only table loaded with an argument; false is passed as it stands.
            AuxiliarTables.Groups = Database.GetAllGroupDto(false);
            AuxiliarTables.Holidays = Database.GetAllHolidayDto();
            AuxiliarTables.HourPackageReasonConfigurations = Database.GetAllHourPackageReasonConfigurationDto();
            AuxiliarTables.MaterialRequestOptions = Database.GetAllMaterialRequestOptionDto();
            AuxiliarTables.MovimentReasons = Database.GetAllMovimentReasonDto();
            AuxiliarTables.MovimentTypes = Database.GetAllMovimentTypeDto();
            AuxiliarTables.MovimentDirections = Database.GetAllMovimentDirectionDto();
            AuxiliarTables.Nationalities = Database.GetAllNationalityDto();
            AuxiliarTables.OperationalRequirements = Database.GetAllOperationalRequirementDto();
            AuxiliarTables.Profiles = Database.GetAllProfileDto();
            AuxiliarTables.Schedules = Database.GetAllScheduleDto();
            AuxiliarTables.Reasons = Database.GetAllReasonDto();
            AuxiliarTables.Roles = Database.GetAllRoleDto();
            AuxiliarTables.SalaryTypes = Database.GetAllSalaryTypeDto();
            AuxiliarTables.ScalesServices = Database.GetAllScaleServiceDto();
            AuxiliarTables.Sectors = Database.GetAllSectorDto();
            AuxiliarTables.Skills = Database.GetAllSkillDto();
            AuxiliarTables.TaskManagementProfiles = Database.GetAllTaskManagementProfileDto();
            AuxiliarTables.TaskManagementUnits = Database.GetAllTaskManagementUnitDto();
            AuxiliarTables.TypeExtraHours = Database.GetAllTypeExtraHourDto();
            AuxiliarTables.TaskManagements = Database.GetAllTaskManagementDto();
            AuxiliarTables.Users = Database.GetAllUserDto();
            AuxiliarTables.Zones = Database.GetAllZoneDto();
        }

        /// <summary>
        /// Returns true when at least one cached holiday matches. Holidays must already be loaded
        /// by LoadParameters.
        /// </summary>
        public bool IsHoliday(int day, int month, int year)
        {
            // Day and month must match; the year must match too unless the holiday is Fixed. For
            // example, a Fixed holiday with Day 25 and Month 12 matches 25/12 of every year, while
            // a non-fixed one with Year 2020 matches only in that year.
            var holiday = AuxiliarTables.Holidays.Where(x => x.Day == day && x.Month == month && (x.Year == year || x.Fixed == true)).ToList();
            if (holiday != null && holiday.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sets up the logged-in employee. Either pass userDto directly, or leave it null and give
        /// idUsers so the user is looked up.
        /// </summary>
        public void LoadEmployeeDetails(string appName, UserDto userDto = null, Guid? idUsers = null, bool portal = false)
        {
            // When both userDto and idUsers are null, the lookup result decides whether anything
            // is loaded below.
            if (userDto == null)
            {
                userDto = Database.GetUserDto(idUsers);
            }

            // With no user found, nothing changes and EmployeeDetails keeps its previous value,
            // which is null on a fresh instance.
            if (userDto != null)
            {
                // The repository's audit context (employee id, local IP, app name, browser and
                // device info) is set before any further queries, so work done through
                // GenericRepository from here on carries this user's context.
                Database.GenericRepository.IdEmployees = userDto.IdEmployees;
                Database.GenericRepository.IpAddress = Utils.LocalIPAddress();
                Database.GenericRepository.App = appName;
                Database.GenericRepository.BrowserInfo = SharedUtils.GetBrowserInfo();
                Database.GenericRepository.DeviceInfo = SharedUtils.GetDeviceInfo();
                // EmployeeDetails is replaced as a whole, and its User is then set to the same
                // userDto object that was passed in or looked up.
                EmployeeDetails = Database.GetEmployeeDetailsDto(userDto.IdEmployees);
                EmployeeDetails.User = userDto;

                // The function list depends on the role, so the role must be loaded first.
                EmployeeDetails.Role = Database.GetRoleByUserDto(EmployeeDetails.User.IdUsers);
                EmployeeDetails.FunctionList = Database.GetFunctionListDto(EmployeeDetails.Role.IdRoles);

                // An AdminApproval of -1 makes the flag follow the role: true only when the role
                // is idRolesAdmin. Any other stored value is converted with SharedUtils.GetBool.
                if (EmployeeDetails.User.AdminApproval == -1)
                {
                    if (EmployeeDetails.Role.IdRoles == Oids.idRolesAdmin)
                        EmployeeDetails.User.AdminApprovalBool = true;
                    else
                        EmployeeDetails.User.AdminApprovalBool = false;
                }
                else
                {
                    EmployeeDetails.User.AdminApprovalBool = SharedUtils.GetBool(EmployeeDetails.User.AdminApproval);
                }
                // Date filters start from the application-wide defaults in Utils.
                EmployeeDetails.StartDateFilters = Utils.appStartDate;
                EmployeeDetails.EndDateFilters = Utils.appEndDate;

            }
        }

        /// <summary>
        /// Requires LoadEmployeeDetails to have set EmployeeDetails and LoadParameters to have
        /// filled AuxiliarTables; if EmployeeDetails is null the method does nothing.
        /// </summary>
        public void LoadDetails(bool portal = false, Dictionary<string, bool> moduleDictionary = null)
        {
            if (EmployeeDetails != null)
            {
                // Cost center, department and device lists are narrowed by user unless the role's
                // IsAdmin flag is passed as true; the employee list also takes the OnlyIsData flag
                // and the employee's own id.
                EmployeeDetails.EmployeePicture = Database.GetEmployeePictureDtoByEmployee(EmployeeDetails.Employee.IdEmployees);

                EmployeeDetails.CostCenterList = Database.GetCostCenterListDtoByUser(EmployeeDetails.User.IdUsers, EmployeeDetails.Role.IsAdmin);
                EmployeeDetails.DepartmentList = Database.GetDepartmentListDtoByUser(EmployeeDetails.User.IdUsers, EmployeeDetails.Role.IsAdmin);
                EmployeeDetails.DeviceList = Database.GetDeviceListDtoByUser(EmployeeDetails.User.IdUsers, EmployeeDetails.Role.IsAdmin);
                EmployeeDetails.EmployeeList = Database.GetEmployeeListDtoByUser(EmployeeDetails.User.IdUsers, EmployeeDetails.Role.IsAdmin, EmployeeDetails.Role.OnlyIsDataBool, EmployeeDetails.Employee.IdEmployees);
                // Profiles and schedules come from the department ids just loaded, so
                // DepartmentList must be filled before these two lines.
                EmployeeDetails.ProfileList = Database.GetProfileListDtos(EmployeeDetails.DepartmentList.Select(x => x.IdDepartment).ToList());
                EmployeeDetails.ScheduleList = Database.GetScheduleListDtos(EmployeeDetails.DepartmentList.Select(x => x.IdDepartment).ToList());

                EmployeeDetails.EmployeeSuperiorList = Database.GetEmployeeSuperiorListDtoByEmployee(EmployeeDetails.Employee.IdEmployees);
                EmployeeDetails.EmployeeSubordinatesList = Database.GetEmployeeSuperiorListDtoBySuperior(EmployeeDetails.Employee.IdEmployees);
                // For reasons, sectors and scale services, a user flagged as having all of them
                // available gets the cached table passed through SharedUtils.DeepClone. Otherwise
                // the list comes from a per-user query.
                if (EmployeeDetails.User.AllReasonsAvailable == true)
                {
                    EmployeeDetails.ReasonList = SharedUtils.DeepClone(AuxiliarTables.Reasons);
                }
                else
                {
                    EmployeeDetails.ReasonList = Database.GetReasonListDtoByUser(EmployeeDetails.User.IdUsers);
                }

                if (EmployeeDetails.User.AllSectorsAvailable == true)
                {
                    EmployeeDetails.SectorList = SharedUtils.DeepClone(AuxiliarTables.Sectors);
                }
                else
                {
                    EmployeeDetails.SectorList = Database.GetSectorListDtoByUser(EmployeeDetails.User.IdUsers);
                }

                if (EmployeeDetails.User.AllScalesAvailable == true)
                {
                    EmployeeDetails.ScaleServiceList = SharedUtils.DeepClone(AuxiliarTables.ScalesServices);
                }
                else
                {
                    EmployeeDetails.ScaleServiceList = Database.GetScaleServiceListDtoByUser(EmployeeDetails.User.IdUsers);
                }

                // Portal mode additionally fills header, company style, trees, menus, home page
                // and colors.
                if (portal)
                {
                    // Falls back to the username when the employee has no name; in cloud mode the
                    // client id is appended, giving for example "Name (clientId)".
                    EmployeeDetails.HeaderName = String.IsNullOrEmpty(EmployeeDetails.Employee.Name) ? EmployeeDetails.User.Username : EmployeeDetails.Employee.Name;
                    if (UseCloud)
                    {
                        EmployeeDetails.HeaderName += " (" + ClientId + ")";
                    }
                    // Sets EmployeeDetails.CompanyCSS from the nearest department up the tree that
                    // defines a Css.
                    GetTopDepartment(EmployeeDetails.Employee.IdDepartment);
                    (EmployeeDetails.TreeDepartmentsList, EmployeeDetails.TreeDepartmentsEmployeesList) = Utils.GetDepartmentsEmployeesTree(this);
                    (EmployeeDetails.TreeCostCenterList, EmployeeDetails.TreeCostCenterTasksList) = Utils.GetCostCenterTask(this);

                    // Menus depend on FunctionList, loaded in LoadEmployeeDetails, and on which
                    // modules moduleDictionary marks as enabled.
                    GenerateMenuFromXml(EmployeeDetails.Role.IsAdmin, EmployeeDetails.FunctionList, moduleDictionary);

                    // The dashboard is the home page whenever the user has the dashboard function.
                    // Otherwise the first function found in the fixed order below picks the page.
                    // For example, a user whose only portal function is the month resume lands on
                    // EmployeeWorkResume.aspx, and a user with none of them keeps the dashboard
                    // URL.
                    string homeUrl = "../Common/DashboardStack.aspx";
                    if (!FunctionExists(Oids.idFunctionstimetrackPortalDashboard))
                    {
                        if (FunctionExists(Oids.idFunctionstimetrackPortalMovimentsUpdate))
                            homeUrl = "../Attendance/EmployeeMovements.aspx";
                        else if (FunctionExists(Oids.idFunctionstimetrackPortalMovimentsRead))
                            homeUrl = "../Attendance/AllMovements.aspx";
                        else if (FunctionExists(Oids.idFunctionstimetrackPortalDayResume))
                            homeUrl = "../Attendance/EmployeeWorkResumeNew.aspx";
                        else if (FunctionExists(Oids.idFunctionstimetrackPortalMonthResume))
                            homeUrl = "../Attendance/EmployeeWorkResume.aspx";
                        else if (FunctionExists(Oids.idFunctionstimetrackPortalTrackingRequests))
                            homeUrl = "../Attendance/ConsultTrackingRequests.aspx";
                        else if (FunctionExists(Oids.idFunctionstimetrackPortalAbsencesRead))
                            homeUrl = "../AbsencesVacations/FormConsultAbsences.aspx";
                        else if (FunctionExists(Oids.idFunctionstimetrackPortalVacationsRead))
                            homeUrl = "../AbsencesVacations/Vacations.aspx";
                        else if (FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsChangePassword))
                            homeUrl = "../Common/EditAcount.aspx";
                        else if (FunctionExists(Oids.idFunctionstimetrackPortalMaterialRequisition))
                            homeUrl = "../MaterialRequest/MaterialRequestList.aspx";
                    }

                    EmployeeDetails.HomeUrl = homeUrl;
                    EmployeeDetails.HomeUrlAccess = "../Common/DashboardAccess.aspx";

                    EmployeeDetails.ColorsList = Utils.FinalColorList();

                }
            }
        }

        /// <summary>
        /// Stores the result on EmployeeDetails, so EmployeeDetails must be non-null.
        /// </summary>
        private void GetTopDepartment(Guid idDepartment)
        {
            EmployeeDetails.CompanyCSS = GetTopCompanyCss(idDepartment);
        }


        /// <summary>
        /// Walks up the department tree recursively and returns the first non-empty Css. For
        /// example, if department D3 has no Css and its parent D2 has one, D2's Css is returned.
        /// </summary>
        private string GetTopCompanyCss(Guid idDepartment)
        {
            // Reaching Oids.idDepartment ends the walk with an empty string, as does an id not
            // found in the cached Departments.
            if (idDepartment == Oids.idDepartment)
            {
                return string.Empty;
            }

            var department = AuxiliarTables.Departments.FirstOrDefault<DepartmentDto>(x => x.IdDepartment == idDepartment);
            if (department != null)
            {
                if (!string.IsNullOrEmpty(department.Css))
                {
                    return department.Css;
                }

                // A department with empty Css must have IdFather set, since .Value on a null Guid?
                // throws InvalidOperationException.
                return GetTopCompanyCss(department.IdFather.Value);
            }
            return string.Empty;
        }

        /// <summary>
        /// Guid.Parse throws FormatException when id is not a valid GUID string.
        /// </summary>
        public bool FunctionExists(string id)
        {
            return FunctionExists(Guid.Parse(id));
        }

        /// <summary>
        /// Returns false when FunctionList is null, but EmployeeDetails itself must be non-null.
        /// </summary>
        public bool FunctionExists(Guid id)
        {
            return EmployeeDetails.FunctionList != null && EmployeeDetails.FunctionList.Any(f => f.IdFunctions == id);
        }

        /// <summary>
        /// A non-empty errorMessage is logged as given; otherwise a message is built from the
        /// exception, so ex must then be non-null.
        /// </summary>
        public void LogExceptions(string errorMessage, Exception ex, string methodName)
        {
            if (string.IsNullOrEmpty(errorMessage))
            {
                // In cloud mode the client id is left-aligned and padded to 20 characters by
                // "{0,-20}"; for example "C01" becomes "C01" followed by 17 spaces, keeping log
                // columns aligned across clients.
                errorMessage = (UseCloud ? string.Format("{0,-20}", ClientId) : "") + "Error on " + methodName + ": " + ex.Message + " | StackTrace: " + ex.StackTrace;
            }
            Log.Error(errorMessage, ex);
        }

        /// <summary>
        /// Collects everything about one employee into a single DTO. It depends on EmployeeDetails
        /// (the logged-in employee) for the document filter and for EmployeeMine.
        /// </summary>
        public EmployeeAggregateDto GetEmployeeAggregateDto(Guid idEmployees)
        {
            EmployeeAggregateDto employeeAggregateDto = new EmployeeAggregateDto();
            // The repository list methods take a list of ids, so the single id is wrapped in a
            // one-element list and reused for every query.
            var employeeIds = new List<Guid> { idEmployees };
            var employeeDetails = Database.GetEmployeeDetailsDto(idEmployees);
            employeeAggregateDto.Employee = employeeDetails.Employee;
            employeeAggregateDto.Department = employeeDetails.Department;

            // Each collection is wrapped in a BindingList, which raises list-changed notifications
            // for data-bound controls.
            employeeAggregateDto.EmployeeContractList = new BindingList<EmployeeContractDto>(Database.GetEmployeeContractListDto(employeeIds));
            employeeAggregateDto.EmployeeContingentList = new BindingList<EmployeeContingentDto>(Database.GetEmployeeContingentListDto(employeeIds));
            employeeAggregateDto.EmployeeContingentValueList = new BindingList<EmployeeContingentValueDto>(Database.GetEmployeeContingentValueListDto(employeeIds));
            employeeAggregateDto.EmployeeTypeExtraHourList = new BindingList<EmployeeTypeExtraHourDto>(Database.GetEmployeeTypeExtraHourListDto(employeeIds));
            employeeAggregateDto.EmployeeWorkCityList = new BindingList<EmployeeWorkCityDto>(Database.GetEmployeeWorkCityListDto(employeeIds));
            employeeAggregateDto.EmployeeSuperiorList = new BindingList<EmployeeSuperiorDto>(Database.GetEmployeeSuperiorListDto(employeeIds));
            employeeAggregateDto.VacationResumeList = new BindingList<VacationResumeDto>(Database.GetVacationResumeListDto(employeeIds));
            employeeAggregateDto.EmployeeNotAllowVacationList = new BindingList<EmployeeNotAllowVacationDto>(Database.GetEmployeeNotAllowVacationListDto(employeeIds));
            employeeAggregateDto.EmployeeProfileList = new BindingList<EmployeeProfileDto>(Database.GetEmployeeProfileListDto(employeeIds));
            employeeAggregateDto.EmployeeScaleServiceList = new BindingList<EmployeeScaleServiceDto>(Database.GetEmployeeScaleServiceListDto(employeeIds));
            employeeAggregateDto.HourPackageList = new BindingList<HourPackageDto>(Database.GetHourPackageListDto(employeeIds));
            employeeAggregateDto.HourPackageManualAdjustmentList = new BindingList<HourPackageManualAdjustmentDto>(Database.GetHourPackageManualAdjustmentListDto(employeeIds));
            employeeAggregateDto.EmployeeAutomaticInOutList = new BindingList<EmployeeAutomaticInOutDto>(Database.GetEmployeeAutomaticInOutListDto(employeeIds));
            employeeAggregateDto.EmployeeZoneList = new BindingList<EmployeeZoneDto>(Database.GetEmployeeZoneListDto(employeeIds));
            employeeAggregateDto.EmployeeTaskManagementList = new BindingList<EmployeeTaskManagementDto>(Database.GetEmployeeTaskManagementListDto(employeeIds));
            employeeAggregateDto.EmployeeDocumentTypeList = new BindingList<EmployeeDocumentTypeDto>(Database.GetEmployeeDocumentTypeListDto(employeeIds));
            employeeAggregateDto.EmployeeSalaryList = new BindingList<EmployeeSalaryDto>(Database.GetEmployeeSalaryListDto(employeeIds));
            // Documents are filtered by the logged-in employee's AllowAllDocumentsType and id, not
            // by those of the employee being loaded.
            employeeAggregateDto.DocumentList = new BindingList<DocumentDto>(Database.GetDocumentListDto(employeeIds, EmployeeDetails.Employee.AllowAllDocumentsType, EmployeeDetails.Employee.IdEmployees));
            employeeAggregateDto.AptitudeExamEmployeeList = new BindingList<AptitudeExamEmployeeDto>(Database.GetAptitudeExamEmployeeListDto(employeeIds));
            employeeAggregateDto.EmployeeCareerFunctionList = new BindingList<EmployeeCareerFunctionDto>(Database.GetEmployeeCareerFunctionListDto(employeeIds));
            employeeAggregateDto.EmployeeOperationalSkillList = new BindingList<EmployeeOperationalSkillDto>(Database.GetEmployeeOperationalSkillListDto(employeeIds));
            employeeAggregateDto.EmployeeSkillList = new BindingList<EmployeeSkillDto>(Database.GetEmployeeSkillListDto(employeeIds));
            employeeAggregateDto.TrainingList = new BindingList<TrainingDto>(Database.GetTrainingListDto(employeeIds));
            employeeAggregateDto.RfidCardList = new BindingList<RfidCardDto>(Database.GetRfidCardListDto(employeeIds));
            employeeAggregateDto.EmployeeQRCodeList = new BindingList<EmployeeQRCodeDto>(Database.GetEmployeeQRCodeListDto(employeeIds, false));
            employeeAggregateDto.PlateList = new BindingList<PlateDto>(Database.GetPlateListDto(employeeIds));
            employeeAggregateDto.TagList = new BindingList<TagDto>(Database.GetTagListDto(employeeIds));
            employeeAggregateDto.GroupList = new BindingList<GroupDto>(Database.GetGroupListDto(employeeIds));
            // The user is found by employee id, so an employee without a user account gets the
            // empty defaults further down.
            employeeAggregateDto.User = Database.GetUserDto(idEmployee: idEmployees);
            if (employeeAggregateDto.User != null)
            {
                employeeAggregateDto.Role = Database.GetRoleByUserDto(employeeAggregateDto.User.IdUsers);
                employeeAggregateDto.UserDeviceList = Database.GetDeviceListDtoByUser(employeeAggregateDto.User.IdUsers);

                // The per-user department list is loaded only for a non-admin role that is not
                // OnlyIsData; admin, OnlyIsData or missing roles get an empty list.
                if (employeeAggregateDto.Role != null && employeeAggregateDto.Role.IdRoles != Oids.idRolesAdmin && !employeeAggregateDto.Role.OnlyIsDataBool)
                {
                    employeeAggregateDto.UserDepartmentList = Database.GetDepartmentListDtoByUser(employeeAggregateDto.User.IdUsers, employeeAggregateDto.Role.IsAdmin);
                }
                else
                {
                    employeeAggregateDto.UserDepartmentList = new List<DepartmentDto>();
                }

                // Here a user with all reasons, sectors or scales available gets an empty list,
                // while a restricted user gets the per-user selection. This is the opposite of
                // LoadDetails, which fills the list from the cache in the all-available case.
                if (employeeAggregateDto.User.AllReasonsAvailable == false)
                {
                    employeeAggregateDto.UserReasonList = Database.GetReasonListDtoByUser(employeeAggregateDto.User.IdUsers);
                }
                else
                {
                    employeeAggregateDto.UserReasonList = new List<ReasonDto>();
                }

                if (employeeAggregateDto.User.AllSectorsAvailable == false)
                {
                    employeeAggregateDto.UserSectorList = Database.GetSectorListDtoByUser(employeeAggregateDto.User.IdUsers);
                }
                else
                {
                    employeeAggregateDto.UserSectorList = new List<SectorDto>();
                }

                if (employeeAggregateDto.User.AllScalesAvailable == false)
                {
                    employeeAggregateDto.UserScaleServiceList = Database.GetScaleServiceListDtoByUser(employeeAggregateDto.User.IdUsers);
                }
                else
                {
                    employeeAggregateDto.UserScaleServiceList = new List<ScaleServiceDto>();
                }
            }
            else
            {
                // With no user, every user-related member is still set to an empty object or list,
                // so callers can bind them without null checks.
                employeeAggregateDto.Role = new RoleDto();
                employeeAggregateDto.UserDeviceList = new List<DeviceDto>();
                employeeAggregateDto.UserDepartmentList = new List<DepartmentDto>();
                employeeAggregateDto.UserReasonList = new List<ReasonDto>();
                employeeAggregateDto.UserSectorList = new List<SectorDto>();
                employeeAggregateDto.UserScaleServiceList = new List<ScaleServiceDto>();
            }
            // True only when the aggregate is for the logged-in employee.
            employeeAggregateDto.EmployeeMine = idEmployees == EmployeeDetails.Employee.IdEmployees;
            employeeAggregateDto.EmployeeParameters = Core.GetEmployeeParametersDto(employeeAggregateDto.Employee);

            // When the employee has no extra-hour type rows, a default set is built from the
            // cached TypeExtraHours for this employee id, so the list is replaced rather than left
            // empty.
            if (employeeAggregateDto.EmployeeTypeExtraHourList == null || employeeAggregateDto.EmployeeTypeExtraHourList.Count == 0)
                employeeAggregateDto.EmployeeTypeExtraHourList = new BindingList<EmployeeTypeExtraHourDto>(DtoMapper.ToEmployeeTypeExtraHourDtoList(AuxiliarTables.TypeExtraHours, idEmployees));

            return employeeAggregateDto;
        }

        /// <summary>
        /// Builds two menus, the main one and the access one, from two XML files with the same
        /// filtering rules.
        /// </summary>
        public void GenerateMenuFromXml(bool isAdmin, List<FunctionDto> functionList, Dictionary<string, bool> moduleDictionary)
        {
            // Files are resolved under RootPath in Content\Menu; XDocument.Load throws if either
            // file is missing or malformed.
            EmployeeDetails.MenuItems = GenerateMenu(Path.Combine(RootPath, "Content\\Menu\\menu.xml"), isAdmin, functionList, moduleDictionary);
            EmployeeDetails.MenuItemsAccess = GenerateMenu(Path.Combine(RootPath, "Content\\Menu\\menu_access.xml"), isAdmin, functionList, moduleDictionary);
        }

        /// <summary>
        /// Reads the top-level Item elements and one level of SubItems beneath them; deeper nesting
        /// is not read.
        /// </summary>
        private List<MenuItem> GenerateMenu(string filePath, bool isAdmin, List<FunctionDto> functionList, Dictionary<string, bool> moduleDictionary)
        {
            var doc = XDocument.Load(filePath);

            var menuItems = new List<MenuItem>();

            // A separator is held pending and added only just before the next item that is shown.
            // Trailing separators are dropped, and of several in a row only the last one is kept.
            // For example, Sep A, Sep B, then visible item X gives B followed by X.
            var hasPendingSeparator = false;
            MenuItem separatorItem = null;

            foreach (var itemNode in doc.Root.Elements("Item"))
            {
                // Any IsSeparator attribute marks a separator, whatever its value.
                if (itemNode.Attribute("IsSeparator") != null)
                {
                    var text = GetMenuText(itemNode);
                    separatorItem = new MenuItem
                    {
                        IsSeparator = true,
                        Text = text
                    };

                    hasPendingSeparator = true;
                    continue;
                }


                var itemText = GetMenuText(itemNode);
                var itemUrl = itemNode.Attribute("Url")?.Value;
                var menuItem = new MenuItem
                {
                    Id = itemNode.Attribute("Id")?.Value,
                    Icon = itemNode.Attribute("Icon")?.Value,
                    IconSelected = itemNode.Attribute("IconSelected")?.Value,
                    Text = itemText,
                    Url = itemUrl,
                    Roles = itemNode.Attribute("Roles")?.Value
                };

                // Sub-items are collected before the parent's own access is checked, because a
                // parent with no URL is shown only if at least one sub-item survives.
                var subItemsNode = itemNode.Element("SubItems");
                if (subItemsNode != null)
                {
                    var hasPendingSubItemSeparator = false;
                    MenuItem separatorSubItem = null;

                    // Sub-items use the same pending-separator rule, scoped to this parent.
                    foreach (var subItemNode in subItemsNode.Elements("Item"))
                    {
                        var subItemText = GetMenuText(subItemNode);
                        if (subItemNode.Attribute("IsSeparator") != null)
                        {
                            separatorSubItem = new MenuItem
                            {
                                IsSeparator = true,
                                Text = subItemText
                            };
                            hasPendingSubItemSeparator = true;
                            continue;
                        }

                        // Hidden sub-items are skipped before the pending separator is emitted, so
                        // a separator never appears above only hidden entries.
                        if (!HasAccess(subItemNode, isAdmin, functionList, moduleDictionary))
                        {
                            continue;
                        }

                        if (hasPendingSubItemSeparator && separatorSubItem != null)
                        {
                            menuItem.SubItems.Add(separatorSubItem);
                            hasPendingSubItemSeparator = false;
                            separatorSubItem = null;
                        }

                        var subitem = new MenuItem
                        {
                            Id = subItemNode.Attribute("Id")?.Value,
                            Roles = subItemNode.Attribute("Roles")?.Value,
                            Icon = subItemNode.Attribute("Icon")?.Value,
                            IconSelected = subItemNode.Attribute("IconSelected")?.Value,
                            Text = subItemText,
                            Url = subItemNode.Attribute("Url")?.Value
                        };

                        menuItem.SubItems.Add(subitem);
                    }
                }

                // An item with a URL needs access itself. An item without a URL is shown whenever
                // it has visible sub-items, and its own access result is then not used.
                var hasAccess = HasAccess(itemNode, isAdmin, functionList, moduleDictionary);
                if ((!string.IsNullOrWhiteSpace(itemUrl) && hasAccess)
                    || (string.IsNullOrWhiteSpace(itemUrl) && menuItem.SubItems.Any()))
                {
                    // The pending top-level separator is added only now that a visible item
                    // follows it.
                    if (hasPendingSeparator && separatorItem != null)
                    {
                        menuItems.Add(separatorItem);
                        hasPendingSeparator = false;
                        separatorItem = null;
                    }

                    menuItems.Add(menuItem);
                }

            }

            return menuItems;
        }

        /// <summary>
        /// Checks are applied in order. A module switched off in moduleDictionary hides the node
        /// even for admins. Admins then see everything, nodes without Roles are open to all, and
        /// otherwise some function must match.
        /// </summary>
        private bool HasAccess(XElement node, bool isAdmin, List<FunctionDto> functionList, Dictionary<string, bool> moduleDictionary)
        {

            // Modules missing from the dictionary, or a null dictionary, do not restrict the node.
            var module = node.Attribute("Module")?.Value;
            if (!string.IsNullOrEmpty(module) && moduleDictionary != null && moduleDictionary.ContainsKey(module))
            {
                if (!moduleDictionary[module])
                {
                    return false;
                }
            }

            if (isAdmin)
            {
                return true;
            }

            // An empty or absent Roles attribute means no restriction for non-admins.
            var roles = node.Attribute("Roles")?.Value;
            if (string.IsNullOrEmpty(roles))
            {
                return true;
            }

            // Roles is split on commas with empty entries removed and each value trimmed, so "a,
            // b," yields "a" and "b".
            var allowedRoles = roles
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(r => r.Trim());
            // Each value is compared case-insensitively with the string form of a function id, so
            // the Roles attribute lists function GUIDs and matches regardless of letter case.
            return functionList.Any(f =>
                allowedRoles.Contains(f.IdFunctions.ToString(), StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns the localized text when ResourceKey resolves, otherwise the Text attribute, then
        /// Title; the result is null if none are present.
        /// </summary>
        private string GetMenuText(XElement item)
        {
            string text = "";

            var resourceKeyAttr = item.Attribute("ResourceKey");
            if (resourceKeyAttr != null)
            {
                string key = resourceKeyAttr.Value;
                // ResourceManager.GetString returns null for an unknown key, which leads to the
                // attribute fallback below.
                text = Resx.ResourceManager.GetString(key);
            }

            if (string.IsNullOrEmpty(text))
            {
                text = item.Attribute("Text")?.Value ?? item.Attribute("Title")?.Value;
            }

            return text;
        }

        /// <summary>
        /// Keeps only alert types with IsTime set and projects them to objects with Id and Text,
        /// sorted by the translated text. They are cast to object because the anonymous type cannot
        /// appear in the signature, so consumers must read Id and Text by property name.
        /// </summary>
        public List<object> GetTranslatedAlertsTypeComboSource(List<AlertsTypeDto> list)
        {
            return list
                .Where(a => a.IsTime)
                .Select(a => new
                {
                    Id = a.IdAlertsType,
                    Text = GetDisplayName(a)
                })
                .OrderBy(a => a.Text)
                .Cast<object>()
                .ToList();
        }

        /// <summary>
        /// ResourceKey must be non-null, since ResourceManager.GetString throws
        /// ArgumentNullException on a null name. A missing or blank translation falls back to Name.
        /// </summary>
        private string GetDisplayName(AlertsTypeDto dto)
        {
            string translated = Resx.ResourceManager.GetString(dto.ResourceKey);
            if (!string.IsNullOrWhiteSpace(translated))
                return translated;

            return dto.Name;
        }

        /// <summary>
        /// Builds the device list from EmployeeDetails.DeviceEnabledWithoutSystemList, which must
        /// be populated on EmployeeDetails beforehand.
        /// </summary>
        public List<DeviceWithInbioDto> GetDeviceWithInbioDtos()
        {
            var result = new List<DeviceWithInbioDto>();
            // Door configurations are read once and filtered per device in memory.
            var list = Database.GetAllDeviceInbioConfigurationDto();

            foreach (var device in EmployeeDetails.DeviceEnabledWithoutSystemList)
            {
                // ZK Inbio and C3 devices are expanded into one entry per configured door. For
                // example, device "Gate" with doors 1 "North" and 2 "South" gives Ids "guid|1" and
                // "guid|2" and display names "Gate - North" and "Gate - South". Such a device with
                // no door rows gives no entry.
                if (device.Type == Oids.idDevicesTypeZKInbio || device.Type == Oids.idDevicesTypeZKC3)
                {
                    var listDoor = list.Where(x => x.IdDevices == device.IdDevices);
                    foreach (var item in listDoor)
                    {
                        result.Add(new DeviceWithInbioDto()
                        {
                            Id = device.IdDevices.ToString() + "|" + item.DoorNumber,
                            IdDevices = device.IdDevices,
                            DisplayName = device.Name + " - " + item.DoorName,
                            Name = device.Name,
                            Type = device.Type,
                            DoorNumber = item.DoorNumber
                        });
                    }
                }
                else
                {
                    // Other device types yield one entry whose Id is the plain device GUID, with
                    // DoorNumber left at its default.
                    result.Add(new DeviceWithInbioDto()
                    {
                        Id = device.IdDevices.ToString(),
                        IdDevices = device.IdDevices,
                        DisplayName = device.Name,
                        Name = device.Name,
                        Type = device.Type
                    });
                }
            }
            return result;
        }        
    }
}
