/*
 * Gathers everything bound for one employee. It holds the employee row; its department, city,
 * profile, user and role rows; five per-user lists of departments, reasons, sectors, scale
 * services and devices; and 28 BindingLists of related records. Read-only properties forward
 * selected fields from Employee, Department, City and Profile, so bindings can use flat names. The
 * related lists start as empty BindingLists, which raise ListChanged on add and remove so bound
 * views can refresh. The single rows and the per-user lists start null and must be assigned before
 * the properties that forward from them are read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace time.track.logic.Dtos
{
    public class EmployeeAggregateDto
    {
        public bool EmployeeMine { get; set; }
        /// <summary>
        /// IsNew is a plain settable flag, false by default, and this class does not derive it from
        /// Employee or the key.
        /// </summary>
        public bool IsNew { get; set; }

        // Custom Dtos passados via View
        public EmployeeDto Employee { get; set; }

        // Dtos de outras tabelas (auxiliares)
        public DepartmentDto Department { get; set; }
        public CityDto City { get; set; }
        public ProfileDto Profile { get; set; }
        public UserDto User { get; set; }
        public RoleDto Role { get; set; }
        /// <summary>
        /// These per-user lists are plain List&lt;T&gt; with no initializer, unlike the
        /// BindingLists below. They stay null until assigned and raise no change events.
        /// </summary>
        public List<DepartmentDto> UserDepartmentList { get; set; }
        public List<ReasonDto> UserReasonList { get; set; }
        public List<SectorDto> UserSectorList { get; set; }
        public List<ScaleServiceDto> UserScaleServiceList { get; set; }
        public List<DeviceDto> UserDeviceList { get; set; }

        // Propriedades utilizadas no Binding
        public Guid IdEmployees => Employee?.IdEmployees ?? Guid.Empty;
        /// <summary>
        /// Unlike IdEmployees just above, which falls back to Guid.Empty when Employee is null,
        /// this and the following employee fields read Employee directly. They require Employee to
        /// be set before any of them is read.
        /// </summary>
        public int Number => Employee.Number;
        public string Name => Employee.Name;
        public string Initials => Employee.Initials;
        public string RhEmployeeNumber => Employee.RhEmployeeNumber;
        public string CompanyMobilePhoneDecrypt => Employee.CompanyMobilePhoneDecrypt;
        public string CompanyPhoneDecrypt => Employee.CompanyPhoneDecrypt;
        public string CompanyEmailDecrypt => Employee.CompanyEmailDecrypt;
        public string PhotoUrl => Employee.PhotoUrl;

        // Propriedades de outras tabelas (auxiliares)
        public string DepartmentName => Department.Name;
        /// <summary>
        /// DepartmentName, CityName and ProfileName read straight through their row with no null
        /// check, so each needs that row assigned. For example, with Department left null, reading
        /// DepartmentName throws NullReferenceException.
        /// </summary>
        public string CityName => City.Name;
        public string ProfileName => Profile.Name;

        /// <summary>
        /// EmployeeParameters starts as a new EmployeeParameterSettings, so it is not null on a
        /// fresh object even before any settings are loaded.
        /// </summary>
        public EmployeeParameterSettings EmployeeParameters { get; set; } = new EmployeeParameterSettings();
         
        // Listas de outras tabelas (auxiliares)
        public BindingList<EmployeeContractDto> EmployeeContractList { get; set; } = new BindingList<EmployeeContractDto>();
        /// <summary>
        /// Like EmployeeContractList above, each of these lists starts empty rather than null, so
        /// code can add to it or bind it at once without a null check.
        /// </summary>
        public BindingList<EmployeeContingentDto> EmployeeContingentList { get; set; } = new BindingList<EmployeeContingentDto>();
        public BindingList<EmployeeContingentValueDto> EmployeeContingentValueList { get; set; } = new BindingList<EmployeeContingentValueDto>();
        public BindingList<EmployeeTypeExtraHourDto> EmployeeTypeExtraHourList { get; set; } = new BindingList<EmployeeTypeExtraHourDto>();
        public BindingList<EmployeeWorkCityDto> EmployeeWorkCityList { get; set; } = new BindingList<EmployeeWorkCityDto>();
        public BindingList<EmployeeSuperiorDto> EmployeeSuperiorList { get; set; } = new BindingList<EmployeeSuperiorDto>();
        public BindingList<VacationResumeDto> VacationResumeList { get; set; } = new BindingList<VacationResumeDto>();
        public BindingList<EmployeeNotAllowVacationDto> EmployeeNotAllowVacationList { get; set; } = new BindingList<EmployeeNotAllowVacationDto>();
        public BindingList<EmployeeProfileDto> EmployeeProfileList { get; set; } = new BindingList<EmployeeProfileDto>();
        public BindingList<EmployeeScaleServiceDto> EmployeeScaleServiceList { get; set; } = new BindingList<EmployeeScaleServiceDto>();
        public BindingList<HourPackageDto> HourPackageList { get; set; } = new BindingList<HourPackageDto>();
        public BindingList<HourPackageManualAdjustmentDto> HourPackageManualAdjustmentList { get; set; } = new BindingList<HourPackageManualAdjustmentDto>();
        public BindingList<EmployeeAutomaticInOutDto> EmployeeAutomaticInOutList { get; set; } = new BindingList<EmployeeAutomaticInOutDto>();
        public BindingList<EmployeeZoneDto> EmployeeZoneList { get; set; } = new BindingList<EmployeeZoneDto>();
        public BindingList<EmployeeTaskManagementDto> EmployeeTaskManagementList { get; set; } = new BindingList<EmployeeTaskManagementDto>();
        public BindingList<EmployeeDocumentTypeDto> EmployeeDocumentTypeList { get; set; } = new BindingList<EmployeeDocumentTypeDto>();
        public BindingList<EmployeeSalaryDto> EmployeeSalaryList { get; set; } = new BindingList<EmployeeSalaryDto>();
        public BindingList<DocumentDto> DocumentList { get; set; } = new BindingList<DocumentDto>();
        public BindingList<AptitudeExamEmployeeDto> AptitudeExamEmployeeList { get; set; } = new BindingList<AptitudeExamEmployeeDto>();
        public BindingList<EmployeeCareerFunctionDto> EmployeeCareerFunctionList { get; set; } = new BindingList<EmployeeCareerFunctionDto>();
        public BindingList<EmployeeOperationalSkillDto> EmployeeOperationalSkillList { get; set; } = new BindingList<EmployeeOperationalSkillDto>();
        public BindingList<EmployeeSkillDto> EmployeeSkillList { get; set; } = new BindingList<EmployeeSkillDto>();
        public BindingList<TrainingDto> TrainingList { get; set; } = new BindingList<TrainingDto>();
        public BindingList<RfidCardDto> RfidCardList { get; set; } = new BindingList<RfidCardDto>();
        public BindingList<EmployeeQRCodeDto> EmployeeQRCodeList { get; set; } = new BindingList<EmployeeQRCodeDto>();
        public BindingList<PlateDto> PlateList { get; set; } = new BindingList<PlateDto>();
        public BindingList<TagDto> TagList { get; set; } = new BindingList<TagDto>();
        public BindingList<GroupDto> GroupList { get; set; } = new BindingList<GroupDto>();
    }
}
