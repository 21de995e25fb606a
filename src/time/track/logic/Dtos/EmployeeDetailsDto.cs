/*
 * Callers fill the settable properties and lists, and every get-only property is recomputed from
 * them on each read. Those views reflect whatever the lists hold at that moment, so read them only
 * after the lists are loaded. Each read of a list view runs its LINQ query again and returns a new
 * List, so adding to or removing from a returned list leaves the source lists unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace time.track.logic.Dtos
{
    /// <summary>
    /// The signed-in employee's session context: the employee, its user and role, and the lists the
    /// user may see. The *Enabled* and report lists are views over the loaded lists.
    /// </summary>
    public class EmployeeDetailsDto
    {
        /// <summary>
        /// These reference properties start as null until assigned.
        /// </summary>
        public EmployeeDto Employee { get; set; }
        public DepartmentDto Department { get; set; }
        public UserDto User { get; set; }
        public RoleDto Role { get; set; }
        public EmployeePictureDto EmployeePicture { get; set; }

        public string HeaderName { get; set; } = string.Empty;
        public string CompanyCSS { get; set; } = string.Empty;
        public string HomeUrl { get; set; } = string.Empty;
        public string HomeUrlAccess { get; set; } = string.Empty;
        /// <summary>
        /// Joins the department Guids with commas and no spaces, in list order; an empty
        /// DepartmentList yields an empty string, and two departments yield "guid1,guid2".
        /// </summary>
        public string DepartmentIds => string.Join(",", DepartmentList.Select(x => x.IdDepartment));

        /// <summary>
        /// Unassigned, both filter dates hold DateTime.MinValue.
        /// </summary>
        public DateTime StartDateFilters { get; set; }
        public DateTime EndDateFilters { get; set; }

        public List<FunctionDto> FunctionList { get; set; } = new List<FunctionDto>();
        public List<MenuItem> MenuItems { get; set; } = new List<MenuItem>();
        public List<MenuItem> MenuItemsAccess { get; set; } = new List<MenuItem>();
        public List<string> ColorsList { get; set; } = new List<string>();

        public List<CostCenterDto> CostCenterList { get; set; } = new List<CostCenterDto>();
        public List<DepartmentDto> DepartmentList { get; set; } = new List<DepartmentDto>();
        public List<DeviceDto> DeviceList { get; set; } = new List<DeviceDto>();
        public List<EmployeeAggregateDto> EmployeeList { get; set; } = new List<EmployeeAggregateDto>();
        /// <summary>
        /// Reads Employee from each aggregate, so an aggregate whose Employee is null throws
        /// NullReferenceException here and in the enabled, disabled and report views.
        /// </summary>
        public List<Guid> IdEmployeeList => EmployeeList.Select(x => x.Employee.IdEmployees).ToList();
        public List<ProfileDto> ProfileList { get; set; } = new List<ProfileDto>();
        public List<ScheduleDto> ScheduleList { get; set; } = new List<ScheduleDto>();
        public List<ReasonDto> ReasonList { get; set; } = new List<ReasonDto>();
        public List<SectorDto> SectorList { get; set; } = new List<SectorDto>();
        public List<ScaleServiceDto> ScaleServiceList { get; set; } = new List<ScaleServiceDto>();
        public List<EmployeeSuperiorDto> EmployeeSuperiorList { get; set; } = new List<EmployeeSuperiorDto>();
        public List<EmployeeSuperiorDto> EmployeeSubordinatesList { get; set; } = new List<EmployeeSuperiorDto>();

        public List<TreeDto> TreeDepartmentsList { get; set; } = new List<TreeDto>();
        public List<TreeDto> TreeDepartmentsEmployeesList { get; set; } = new List<TreeDto>();
        /// <summary>
        /// Unlike the other tree lists, this one and the next have no initializer and are null
        /// until assigned.
        /// </summary>
        public List<TreeDto> TreeDepartmentsEmployeesAllList { get; set; }
        public List<TreeDto> TreeDepartmentsEmployeesOfTheDepartmentList { get; set; }
        public List<TreeDto> TreeCostCenterList { get; set; } = new List<TreeDto>();
        public List<TreeDto> TreeCostCenterTasksList { get; set; } = new List<TreeDto>();
        public List<TreeDto> TreeEmployeesSectorsAddMovementsList { get; set; } = new List<TreeDto>();
        public List<TreeDto> TreeEmployeesSelectedList { get; set; } = new List<TreeDto>();
        /// <summary>
        /// These three tree lists are also null until assigned.
        /// </summary>
        public List<TreeDto> TreeSectorsMovementsList { get; set; }
        public List<TreeDto> TreeCanteenPlatesList { get; set; }
        public List<TreeDto> TreeCanteenPlatesTypeList { get; set; }

        /// <summary>
        /// The enabled and disabled views split EmployeeList by Employee.Enable, so every aggregate
        /// lands in exactly one of them.
        /// </summary>
        public List<EmployeeAggregateDto> EmployeeEnabledList => EmployeeList.Where(x => x.Employee.Enable).ToList();
        /// <summary>
        /// The report list built from the enabled view sets DepartmentName to null for an aggregate
        /// whose Department is null, through the ?. operator.
        /// </summary>
        public List<EmployeeAggregateDto> EmployeeDisabledList => EmployeeList.Where(x => !x.Employee.Enable).ToList();
        /// <summary>
        /// The enabled employees as report rows, for users who may only see their own data.
        /// </summary>
        public List<EmployeeReportDto> EmployeeReportList => EmployeeEnabledList.Select(x => new EmployeeReportDto
        {
            IdEmployees = x.Employee.IdEmployees,
            IdDepartment = x.Employee.IdDepartment,
            Number = x.Employee.Number,
            Name = x.Employee.Name,
            RhEmployeeNumber = x.Employee.RhEmployeeNumber,
            DepartmentName = x.Department?.Name
        }).ToList();
        /// <summary>
        /// Oids.idDevices is the system's own device, Oids.idProfile the system's own profile.
        /// </summary>
        public List<DeviceDto> DeviceEnabledWithoutSystemList => DeviceList.Where(x => x.Enable && x.IdDevices != Oids.idDevices).ToList();
        /// <summary>
        /// ProfileEnabledWithoutSystemList filters this view again, so a profile must be both
        /// enabled and not the system profile to appear there.
        /// </summary>
        public List<ProfileDto> ProfileEnabledList => ProfileList.Where(x => x.Enabled).ToList();
        public List<ProfileDto> ProfileEnabledWithoutSystemList => ProfileEnabledList.Where(x => x.IdProfile != Oids.idProfile).ToList();
        public List<ScheduleDto> ScheduleEnabledList => ScheduleList.Where(x => x.Enabled).ToList();
    }
}
