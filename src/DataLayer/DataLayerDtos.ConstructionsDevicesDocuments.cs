/*
 * Gives the rest of the program create, read, update and delete calls for a series of DTO types,
 * as one part of the partial DataLayerDtos class. Each method makes a single call to the
 * GenericRepository method that matches its verb, with the DTO type as the type argument. List
 * reads copy the repository's sequence into a List with ToList. Single reads and writes return the
 * repository's value unchanged. The only logic of its own is in the update methods, every one of
 * which stamps UpdatedAt with the local clock before passing the object on, and no fields or other
 * state are kept here between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using DataLayer.Repositories;

namespace DataLayer
{
    public partial class DataLayerDtos
    {
        /// <summary>
        /// Passes "name" and true to GetAll, the same pair used by most of the lookup-style lists
        /// in this file, while several lists further down call GetAll with no arguments. Whatever
        /// ordering or filtering those arguments select is decided inside the repository. ToList
        /// runs the enumeration now, so the caller holds its own list whose membership later
        /// repository writes do not change.
        /// </summary>
        public List<CareerFunctionDto> GetAllCareerFunctionDto()
        {
            return GenericRepository.GetAll<CareerFunctionDto>("name", true).ToList();
        }
        /// <summary>
        /// Returns whatever Get yields for the id with no check of its own, so an id that matches
        /// nothing reaches the caller exactly as the repository reports it.
        /// </summary>
        public CareerFunctionDto GetCareerFunctionDto(Guid id)
        {
            return GenericRepository.Get<CareerFunctionDto>(id);
        }
        /// <summary>
        /// Inserts the object as given. Unlike the update path, no timestamp is set here, so any
        /// UpdatedAt value the object carries goes to the repository untouched.
        /// </summary>
        public bool AddCareerFunctionDto(CareerFunctionDto dto)
        {
            return GenericRepository.Insert<CareerFunctionDto>(dto);
        }
        public bool UpdateCareerFunctionDto(CareerFunctionDto dto)
        {
            // Overwrites the caller's own object with DateTime.Now, which is local time and not
            // UTC, before the write. Because this assignment comes first, a null dto fails here
            // without reaching the repository. The new time also stays on the object even when
            // Update returns false.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<CareerFunctionDto>(dto);
        }
        public bool DeleteCareerFunctionDto(Guid id)
        {
            return GenericRepository.Delete<CareerFunctionDto>(id);
        }


        /// <summary>
        /// Uses the same two-argument GetAll as career functions, so city lists come back shaped by
        /// the same repository options.
        /// </summary>
        public List<CityDto> GetAllCityDto()
        {
            return GenericRepository.GetAll<CityDto>("name", true).ToList();
        }
        public CityDto GetCityDto(Guid id)
        {
            return GenericRepository.Get<CityDto>(id);
        }
        public bool AddCityDto(CityDto dto)
        {
            return GenericRepository.Insert<CityDto>(dto);
        }
        public bool UpdateCityDto(CityDto dto)
        {
            // The caller sees the new UpdatedAt on its instance after this returns, which matters
            // if that instance is shown or saved again.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<CityDto>(dto);
        }
        public bool DeleteCityDto(Guid id)
        {
            return GenericRepository.Delete<CityDto>(id);
        }


        /// <summary>
        /// Also passes "name" and true, so cloud service lists follow the same repository options
        /// as the lookup lists above.
        /// </summary>
        public List<CloudServiceDto> GetAllCloudServiceDto()
        {
            return GenericRepository.GetAll<CloudServiceDto>("name", true).ToList();
        }
        public CloudServiceDto GetCloudServiceDto(Guid id)
        {
            return GenericRepository.Get<CloudServiceDto>(id);
        }
        public bool AddCloudServiceDto(CloudServiceDto dto)
        {
            return GenericRepository.Insert<CloudServiceDto>(dto);
        }
        /// <summary>
        /// The timestamp step here matches the other update methods, so a change to how UpdatedAt
        /// is set has to be made in each of them.
        /// </summary>
        public bool UpdateCloudServiceDto(CloudServiceDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<CloudServiceDto>(dto);
        }
        public bool DeleteCloudServiceDto(Guid id)
        {
            return GenericRepository.Delete<CloudServiceDto>(id);
        }


        /// <summary>
        /// Calls GetAll without the "name" and true arguments, so this list comes back in whatever
        /// order and form the parameterless overload gives.
        /// </summary>
        public List<CloudServiceEmployeeDto> GetAllCloudServiceEmployeeDto()
        {
            return GenericRepository.GetAll<CloudServiceEmployeeDto>().ToList();
        }
        public CloudServiceEmployeeDto GetCloudServiceEmployeeDto(Guid id)
        {
            return GenericRepository.Get<CloudServiceEmployeeDto>(id);
        }
        public bool AddCloudServiceEmployeeDto(CloudServiceEmployeeDto dto)
        {
            return GenericRepository.Insert<CloudServiceEmployeeDto>(dto);
        }
        public bool UpdateCloudServiceEmployeeDto(CloudServiceEmployeeDto dto)
        {
            // Worked case: an object read at 09:00 and saved at 09:30 goes to Update with
            // UpdatedAt at 09:30, because the value is replaced unconditionally, whatever the
            // object held before.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<CloudServiceEmployeeDto>(dto);
        }
        public bool DeleteCloudServiceEmployeeDto(Guid id)
        {
            return GenericRepository.Delete<CloudServiceEmployeeDto>(id);
        }


        /// <summary>
        /// Returns to the two-argument GetAll, so cloud service types are listed the same way as
        /// cloud services.
        /// </summary>
        public List<CloudServiceTypeDto> GetAllCloudServiceTypeDto()
        {
            return GenericRepository.GetAll<CloudServiceTypeDto>("name",true).ToList();
        }
        public CloudServiceTypeDto GetCloudServiceTypeDto(Guid id)
        {
            return GenericRepository.Get<CloudServiceTypeDto>(id);
        }
        public bool AddCloudServiceTypeDto(CloudServiceTypeDto dto)
        {
            return GenericRepository.Insert<CloudServiceTypeDto>(dto);
        }
        public bool UpdateCloudServiceTypeDto(CloudServiceTypeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<CloudServiceTypeDto>(dto);
        }
        public bool DeleteCloudServiceTypeDto(Guid id)
        {
            return GenericRepository.Delete<CloudServiceTypeDto>(id);
        }


        /// <summary>
        /// The parameterless GetAll is used here, as for the cloud service employee list, and not
        /// the named-list form.
        /// </summary>
        public List<CommandsDeviceDto> GetAllCommandsDeviceDto()
        {
            return GenericRepository.GetAll<CommandsDeviceDto>().ToList();
        }
        public CommandsDeviceDto GetCommandsDeviceDto(Guid id)
        {
            return GenericRepository.Get<CommandsDeviceDto>(id);
        }
        public bool AddCommandsDeviceDto(CommandsDeviceDto dto)
        {
            return GenericRepository.Insert<CommandsDeviceDto>(dto);
        }
        public bool UpdateCommandsDeviceDto(CommandsDeviceDto dto)
        {
            // If two callers update copies of the same record, each stamps its own clock reading,
            // and this layer does nothing to choose between them.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<CommandsDeviceDto>(dto);
        }
        public bool DeleteCommandsDeviceDto(Guid id)
        {
            return GenericRepository.Delete<CommandsDeviceDto>(id);
        }


        /// <summary>
        /// The device command types take the "name" and true form, unlike the device commands list
        /// just above.
        /// </summary>
        public List<CommandsDevicesTypeDto> GetAllCommandsDevicesTypeDto()
        {
            return GenericRepository.GetAll<CommandsDevicesTypeDto>("name",true).ToList();
        }
        public CommandsDevicesTypeDto GetCommandsDevicesTypeDto(Guid id)
        {
            return GenericRepository.Get<CommandsDevicesTypeDto>(id);
        }
        public bool AddCommandsDevicesTypeDto(CommandsDevicesTypeDto dto)
        {
            return GenericRepository.Insert<CommandsDevicesTypeDto>(dto);
        }
        public bool UpdateCommandsDevicesTypeDto(CommandsDevicesTypeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<CommandsDevicesTypeDto>(dto);
        }
        public bool DeleteCommandsDevicesTypeDto(Guid id)
        {
            return GenericRepository.Delete<CommandsDevicesTypeDto>(id);
        }


        /// <summary>
        /// Parameterless GetAll. The whole result is pulled into memory by ToList, so the list size
        /// grows with the number of stored adjustments.
        /// </summary>
        public List<CompensatoryBreakManualAdjustmentDto> GetAllCompensatoryBreakManualAdjustmentDto()
        {
            return GenericRepository.GetAll<CompensatoryBreakManualAdjustmentDto>().ToList();
        }
        public CompensatoryBreakManualAdjustmentDto GetCompensatoryBreakManualAdjustmentDto(Guid id)
        {
            return GenericRepository.Get<CompensatoryBreakManualAdjustmentDto>(id);
        }
        public bool AddCompensatoryBreakManualAdjustmentDto(CompensatoryBreakManualAdjustmentDto dto)
        {
            return GenericRepository.Insert<CompensatoryBreakManualAdjustmentDto>(dto);
        }
        public bool UpdateCompensatoryBreakManualAdjustmentDto(CompensatoryBreakManualAdjustmentDto dto)
        {
            // Adjustment objects are stamped like every other type before Update, so UpdatedAt
            // reflects the save and not the adjustment itself.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<CompensatoryBreakManualAdjustmentDto>(dto);
        }
        public bool DeleteCompensatoryBreakManualAdjustmentDto(Guid id)
        {
            return GenericRepository.Delete<CompensatoryBreakManualAdjustmentDto>(id);
        }


        /// <summary>
        /// Uses the parameterless GetAll, which differs from the plain cost center list further
        /// down that passes "name" and true.
        /// </summary>
        public List<ConstructionCostCenterDto> GetAllConstructionCostCenterDto()
        {
            return GenericRepository.GetAll<ConstructionCostCenterDto>().ToList();
        }
        public ConstructionCostCenterDto GetConstructionCostCenterDto(Guid id)
        {
            return GenericRepository.Get<ConstructionCostCenterDto>(id);
        }
        public bool AddConstructionCostCenterDto(ConstructionCostCenterDto dto)
        {
            return GenericRepository.Insert<ConstructionCostCenterDto>(dto);
        }
        public bool UpdateConstructionCostCenterDto(ConstructionCostCenterDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<ConstructionCostCenterDto>(dto);
        }
        public bool DeleteConstructionCostCenterDto(Guid id)
        {
            return GenericRepository.Delete<ConstructionCostCenterDto>(id);
        }


        /// <summary>
        /// The construction device list also uses the parameterless GetAll.
        /// </summary>
        public List<ConstructionDeviceDto> GetAllConstructionDeviceDto()
        {
            return GenericRepository.GetAll<ConstructionDeviceDto>().ToList();
        }
        public ConstructionDeviceDto GetConstructionDeviceDto(Guid id)
        {
            return GenericRepository.Get<ConstructionDeviceDto>(id);
        }
        public bool AddConstructionDeviceDto(ConstructionDeviceDto dto)
        {
            return GenericRepository.Insert<ConstructionDeviceDto>(dto);
        }
        public bool UpdateConstructionDeviceDto(ConstructionDeviceDto dto)
        {
            // Same stamp-then-update order as the other types: a thrown exception in Update leaves
            // the object stamped but not written.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<ConstructionDeviceDto>(dto);
        }
        public bool DeleteConstructionDeviceDto(Guid id)
        {
            return GenericRepository.Delete<ConstructionDeviceDto>(id);
        }


        /// <summary>
        /// Constructions use the two-argument GetAll, while the construction cost center, device
        /// and employee lists around it call GetAll with no arguments.
        /// </summary>
        public List<ConstructionDto> GetAllConstructionDto()
        {
            return GenericRepository.GetAll<ConstructionDto>("name",true).ToList();
        }
        public ConstructionDto GetConstructionDto(Guid id)
        {
            return GenericRepository.Get<ConstructionDto>(id);
        }
        public bool AddConstructionDto(ConstructionDto dto)
        {
            return GenericRepository.Insert<ConstructionDto>(dto);
        }
        public bool UpdateConstructionDto(ConstructionDto dto)
        {
            // The stamp here covers only the object passed in. No other object is touched by this
            // layer.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<ConstructionDto>(dto);
        }
        public bool DeleteConstructionDto(Guid id)
        {
            return GenericRepository.Delete<ConstructionDto>(id);
        }


        /// <summary>
        /// Parameterless GetAll, as with the other construction lists apart from the constructions
        /// themselves.
        /// </summary>
        public List<ConstructionEmployeeDto> GetAllConstructionEmployeeDto()
        {
            return GenericRepository.GetAll<ConstructionEmployeeDto>().ToList();
        }
        public ConstructionEmployeeDto GetConstructionEmployeeDto(Guid id)
        {
            return GenericRepository.Get<ConstructionEmployeeDto>(id);
        }
        public bool AddConstructionEmployeeDto(ConstructionEmployeeDto dto)
        {
            return GenericRepository.Insert<ConstructionEmployeeDto>(dto);
        }
        public bool UpdateConstructionEmployeeDto(ConstructionEmployeeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<ConstructionEmployeeDto>(dto);
        }
        public bool DeleteConstructionEmployeeDto(Guid id)
        {
            return GenericRepository.Delete<ConstructionEmployeeDto>(id);
        }


        /// <summary>
        /// Contingents use the "name" and true form.
        /// </summary>
        public List<ContingentDto> GetAllContingentDto()
        {
            return GenericRepository.GetAll<ContingentDto>("name",true).ToList();
        }
        public ContingentDto GetContingentDto(Guid id)
        {
            return GenericRepository.Get<ContingentDto>(id);
        }
        public bool AddContingentDto(ContingentDto dto)
        {
            return GenericRepository.Insert<ContingentDto>(dto);
        }
        public bool UpdateContingentDto(ContingentDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<ContingentDto>(dto);
        }
        public bool DeleteContingentDto(Guid id)
        {
            return GenericRepository.Delete<ContingentDto>(id);
        }


        /// <summary>
        /// Contracts use the "name" and true form as well.
        /// </summary>
        public List<ContractDto> GetAllContractDto()
        {
            return GenericRepository.GetAll<ContractDto>("name",true).ToList();
        }
        public ContractDto GetContractDto(Guid id)
        {
            return GenericRepository.Get<ContractDto>(id);
        }
        public bool AddContractDto(ContractDto dto)
        {
            return GenericRepository.Insert<ContractDto>(dto);
        }
        public bool UpdateContractDto(ContractDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<ContractDto>(dto);
        }
        public bool DeleteContractDto(Guid id)
        {
            return GenericRepository.Delete<ContractDto>(id);
        }


        /// <summary>
        /// Cost centers take the two-argument form, unlike the construction cost center list above.
        /// </summary>
        public List<CostCenterDto> GetAllCostCenterDto()
        {
            return GenericRepository.GetAll<CostCenterDto>("name",true).ToList();
        }
        public CostCenterDto GetCostCenterDto(Guid id)
        {
            return GenericRepository.Get<CostCenterDto>(id);
        }
        public bool AddCostCenterDto(CostCenterDto dto)
        {
            return GenericRepository.Insert<CostCenterDto>(dto);
        }
        public bool UpdateCostCenterDto(CostCenterDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<CostCenterDto>(dto);
        }
        public bool DeleteCostCenterDto(Guid id)
        {
            return GenericRepository.Delete<CostCenterDto>(id);
        }


        /// <summary>
        /// Countries take the "name" and true form, like cities.
        /// </summary>
        public List<CountryDto> GetAllCountryDto()
        {
            return GenericRepository.GetAll<CountryDto>("name",true).ToList();
        }
        public CountryDto GetCountryDto(Guid id)
        {
            return GenericRepository.Get<CountryDto>(id);
        }
        public bool AddCountryDto(CountryDto dto)
        {
            return GenericRepository.Insert<CountryDto>(dto);
        }
        public bool UpdateCountryDto(CountryDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<CountryDto>(dto);
        }
        public bool DeleteCountryDto(Guid id)
        {
            return GenericRepository.Delete<CountryDto>(id);
        }


        /// <summary>
        /// Departments use the two-argument GetAll.
        /// </summary>
        public List<DepartmentDto> GetAllDepartmentDto()
        {
            return GenericRepository.GetAll<DepartmentDto>("name", true).ToList();
        }
        public DepartmentDto GetDepartmentDto(Guid id)
        {
            return GenericRepository.Get<DepartmentDto>(id);
        }
        public bool AddDepartmentDto(DepartmentDto dto)
        {
            return GenericRepository.Insert<DepartmentDto>(dto);
        }
        public bool UpdateDepartmentDto(DepartmentDto dto)
        {
            // Department updates follow the shared rule: local time is written to UpdatedAt before
            // the repository call, whatever value the caller set.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DepartmentDto>(dto);
        }
        public bool DeleteDepartmentDto(Guid id)
        {
            return GenericRepository.Delete<DepartmentDto>(id);
        }


        /// <summary>
        /// Devices use "name" and true, unlike the construction device and device command lists,
        /// which call GetAll with no arguments.
        /// </summary>
        public List<DeviceDto> GetAllDeviceDto()
        {
            return GenericRepository.GetAll<DeviceDto>("name", true).ToList();
        }
        public DeviceDto GetDeviceDto(Guid id)
        {
            return GenericRepository.Get<DeviceDto>(id);
        }
        public bool AddDeviceDto(DeviceDto dto)
        {
            return GenericRepository.Insert<DeviceDto>(dto);
        }
        public bool UpdateDeviceDto(DeviceDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DeviceDto>(dto);
        }
        public bool DeleteDeviceDto(Guid id)
        {
            return GenericRepository.Delete<DeviceDto>(id);
        }


        /// <summary>
        /// Device type brands use the two-argument GetAll.
        /// </summary>
        public List<DeviceTypeBrandDto> GetAllDeviceTypeBrandDto()
        {
            return GenericRepository.GetAll<DeviceTypeBrandDto>("name",true).ToList();
        }
        public DeviceTypeBrandDto GetDeviceTypeBrandDto(Guid id)
        {
            return GenericRepository.Get<DeviceTypeBrandDto>(id);
        }
        public bool AddDeviceTypeBrandDto(DeviceTypeBrandDto dto)
        {
            return GenericRepository.Insert<DeviceTypeBrandDto>(dto);
        }
        public bool UpdateDeviceTypeBrandDto(DeviceTypeBrandDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DeviceTypeBrandDto>(dto);
        }
        public bool DeleteDeviceTypeBrandDto(Guid id)
        {
            return GenericRepository.Delete<DeviceTypeBrandDto>(id);
        }


        /// <summary>
        /// Device types use the two-argument GetAll.
        /// </summary>
        public List<DeviceTypeDto> GetAllDeviceTypeDto()
        {
            return GenericRepository.GetAll<DeviceTypeDto>("name", true).ToList();
        }
        public DeviceTypeDto GetDeviceTypeDto(Guid id)
        {
            return GenericRepository.Get<DeviceTypeDto>(id);
        }
        public bool AddDeviceTypeDto(DeviceTypeDto dto)
        {
            return GenericRepository.Insert<DeviceTypeDto>(dto);
        }
        public bool UpdateDeviceTypeDto(DeviceTypeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DeviceTypeDto>(dto);
        }
        public bool DeleteDeviceTypeDto(Guid id)
        {
            return GenericRepository.Delete<DeviceTypeDto>(id);
        }


        /// <summary>
        /// Device type models use the two-argument GetAll, like device types and brands.
        /// </summary>
        public List<DeviceTypeModelDto> GetAllDeviceTypeModelDto()
        {
            return GenericRepository.GetAll<DeviceTypeModelDto>("name", true).ToList();
        }
        public DeviceTypeModelDto GetDeviceTypeModelDto(Guid id)
        {
            return GenericRepository.Get<DeviceTypeModelDto>(id);
        }
        public bool AddDeviceTypeModelDto(DeviceTypeModelDto dto)
        {
            return GenericRepository.Insert<DeviceTypeModelDto>(dto);
        }
        public bool UpdateDeviceTypeModelDto(DeviceTypeModelDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DeviceTypeModelDto>(dto);
        }
        public bool DeleteDeviceTypeModelDto(Guid id)
        {
            return GenericRepository.Delete<DeviceTypeModelDto>(id);
        }


        /// <summary>
        /// Documents use the parameterless GetAll, while document types below pass "name" and true.
        /// </summary>
        public List<DocumentDto> GetAllDocumentDto()
        {
            return GenericRepository.GetAll<DocumentDto>().ToList();
        }
        public DocumentDto GetDocumentDto(Guid id)
        {
            return GenericRepository.Get<DocumentDto>(id);
        }
        public bool AddDocumentDto(DocumentDto dto)
        {
            return GenericRepository.Insert<DocumentDto>(dto);
        }
        public bool UpdateDocumentDto(DocumentDto dto)
        {
            // A document update restamps UpdatedAt even if nothing else on the object changed,
            // since no comparison is made before the write.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DocumentDto>(dto);
        }
        public bool DeleteDocumentDto(Guid id)
        {
            return GenericRepository.Delete<DocumentDto>(id);
        }


        /// <summary>
        /// Document types use the two-argument GetAll.
        /// </summary>
        public List<DocumentTypeDto> GetAllDocumentTypeDto()
        {
            return GenericRepository.GetAll<DocumentTypeDto>("name",true).ToList();
        }
        public DocumentTypeDto GetDocumentTypeDto(Guid id)
        {
            return GenericRepository.Get<DocumentTypeDto>(id);
        }
        public bool AddDocumentTypeDto(DocumentTypeDto dto)
        {
            return GenericRepository.Insert<DocumentTypeDto>(dto);
        }
        public bool UpdateDocumentTypeDto(DocumentTypeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DocumentTypeDto>(dto);
        }
        public bool DeleteDocumentTypeDto(Guid id)
        {
            return GenericRepository.Delete<DocumentTypeDto>(id);
        }


        /// <summary>
        /// Employee alerts use the parameterless GetAll.
        /// </summary>
        public List<EmployeeAlertDto> GetAllEmployeeAlertDto()
        {
            return GenericRepository.GetAll<EmployeeAlertDto>().ToList();
        }
        public EmployeeAlertDto GetEmployeeAlertDto(Guid id)
        {
            return GenericRepository.Get<EmployeeAlertDto>(id);
        }
        public bool AddEmployeeAlertDto(EmployeeAlertDto dto)
        {
            return GenericRepository.Insert<EmployeeAlertDto>(dto);
        }
        public bool UpdateEmployeeAlertDto(EmployeeAlertDto dto)
        {
            // The alert update follows the same stamp-then-write order and forwards the
            // repository's bool.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<EmployeeAlertDto>(dto);
        }
        public bool DeleteEmployeeAlertDto(Guid id)
        {
            return GenericRepository.Delete<EmployeeAlertDto>(id);
        }


        /// <summary>
        /// Automatic in-out entries use the parameterless GetAll, and ToList loads all of them at
        /// once.
        /// </summary>
        public List<EmployeeAutomaticInOutDto> GetAllEmployeeAutomaticInOutDto()
        {
            return GenericRepository.GetAll<EmployeeAutomaticInOutDto>().ToList();
        }
        public EmployeeAutomaticInOutDto GetEmployeeAutomaticInOutDto(Guid id)
        {
            return GenericRepository.Get<EmployeeAutomaticInOutDto>(id);
        }
        public bool AddEmployeeAutomaticInOutDto(EmployeeAutomaticInOutDto dto)
        {
            return GenericRepository.Insert<EmployeeAutomaticInOutDto>(dto);
        }
        public bool UpdateEmployeeAutomaticInOutDto(EmployeeAutomaticInOutDto dto)
        {
            // Stamping here uses DateTime.Now, so entries saved on different machines carry each
            // machine's local clock.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<EmployeeAutomaticInOutDto>(dto);
        }
        public bool DeleteEmployeeAutomaticInOutDto(Guid id)
        {
            return GenericRepository.Delete<EmployeeAutomaticInOutDto>(id);
        }


        /// <summary>
        /// Bio photos use the parameterless GetAll. ToList brings every stored photo object into
        /// memory in one call.
        /// </summary>
        public List<EmployeeBioPhotoDto> GetAllEmployeeBioPhotoDto()
        {
            return GenericRepository.GetAll<EmployeeBioPhotoDto>().ToList();
        }
        public EmployeeBioPhotoDto GetEmployeeBioPhotoDto(Guid id)
        {
            return GenericRepository.Get<EmployeeBioPhotoDto>(id);
        }
        /// <summary>
        /// Inserts the photo object unchanged and returns the repository's bool, with no timestamp
        /// set on this path.
        /// </summary>
        public bool AddEmployeeBioPhotoDto(EmployeeBioPhotoDto dto)
        {
            return GenericRepository.Insert<EmployeeBioPhotoDto>(dto);
        }
    }
}
