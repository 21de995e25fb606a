/*
 * Gathers lists for 44 lookup and reference tables, from academic degrees to zones, into one
 * object that can be passed as a single value.
 */
using System.Collections.Generic;

namespace time.track.logic.Dtos
{
    public class AuxiliarTablesDto
    {
        /// <summary>
        /// No list here has an initializer, so every property is null until assigned. Reading code
        /// has to tell an unassigned list, which is null, from an assigned empty one.
        /// </summary>
        public List<AcademicDegreeDto> AcademicDegrees { get; set; }
        public List<AlertsTypeDto> AlertsTypes { get; set; }
        public List<AlertsEmailTemplateDto> AlertsEmailTemplates { get; set; }
        public List<AptitudeExamDto> AptitudeExams { get; set; }
        public List<BreakDto> Breaks { get; set; }
        public List<BreakTypeDto> BreakTypes { get; set; }
        public List<CareerFunctionDto> CareerFunctions { get; set; }
        public List<CityDto> Cities { get; set; }
        public List<ContingentDto> Contingents { get; set; }
        public List<ContractDto> Contracts { get; set; }
        public List<CostCenterDto> CostCenters { get; set; }
        public List<CountryDto> Countries { get; set; }
        public List<DepartmentDto> Departments { get; set; }
        public List<DeviceDto> Devices { get; set; }
        public List<DeviceTypeBrandDto> DeviceTypeBrands { get; set; }
        public List<DeviceTypeModelDto> DeviceTypeModels { get; set; }
        public List<DocumentTypeDto> DocumentTypes { get; set; }
        /// <summary>
        /// Employees and Users hold EmployeeDto and UserDto rows, the same types used as main
        /// records elsewhere in this namespace rather than separate lookup shapes.
        /// </summary>
        public List<EmployeeDto> Employees { get; set; }
        public List<EmployeeWorkCityDto> EmployeeWorkCities { get; set; }
        public List<ExpenseTypeDto> ExpenseTypes { get; set; }
        public List<FunctionDto> Functions { get; set; }
        public List<GroupDto> Groups { get; set; }
        public List<HolidayDto> Holidays { get; set; }
        public List<HourPackageReasonConfigurationDto> HourPackageReasonConfigurations { get; set; }
        public List<MaterialRequestOptionDto> MaterialRequestOptions { get; set; }
        public List<MovimentReasonDto> MovimentReasons { get; set; }
        public List<MovimentTypeDto> MovimentTypes { get; set; }
        public List<MovimentDirectionDto> MovimentDirections { get; set; }
        public List<NationalityDto> Nationalities { get; set; }
        public List<OperationalRequirementDto> OperationalRequirements { get; set; }
        public List<ProfileDto> Profiles { get; set; }
        /// <summary>
        /// Schedules and Breaks are separate flat lists here, while ScheduleWithBreaksDto is the
        /// shape that pairs one schedule with its breaks.
        /// </summary>
        public List<ScheduleDto> Schedules { get; set; }
        public List<ReasonDto> Reasons { get; set; }
        public List<RoleDto> Roles { get; set; }
        public List<SalaryTypeDto> SalaryTypes { get; set; }
        public List<ScaleServiceDto> ScalesServices { get; set; }
        public List<SectorDto> Sectors { get; set; }
        public List<SkillDto> Skills { get; set; }
        /// <summary>
        /// The three TaskManagement lists arrive separately, and this object keeps no link between
        /// them.
        /// </summary>
        public List<TaskManagementDto> TaskManagements { get; set; }
        public List<TaskManagementProfileDto> TaskManagementProfiles { get; set; }
        public List<TaskManagementUnitDto> TaskManagementUnits { get; set; }
        public List<TypeExtraHourDto> TypeExtraHours { get; set; }
        public List<UserDto> Users { get; set; }
        public List<ZoneDto> Zones { get; set; }
    }
}
