/*
 * Provides create, read, update and delete operations for a set of device, door, employee,
 * discount, factory-plate and gate DTO types. Each method is a thin wrapper that forwards to the
 * class's GenericRepository member, with the DTO type as the generic argument. Reads return either
 * one record looked up by Guid or the whole set copied into a new List. Updates write the current
 * local time into the passed object's UpdatedAt before handing it over, except for
 * EmployeeToDeleteDto and EmployeeToReactivateDto, which are passed on untouched. Every bool
 * result comes straight from the repository, and no call order between these methods is required.
 */
namespace DataLayer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::DataLayer.Repositories;
    using time.track.logic.Dtos;

    public partial class DataLayerDtos
    {
        #region Métodos DeviceRestrictTimeZoneDto
        /// <summary>
        /// The dto goes to the repository exactly as the caller built it. No timestamp is written
        /// on insert, so UpdatedAt on a new record is whatever the caller or the repository sets.
        /// This region defines only the write operations for this type.
        /// </summary>
        public bool AddDeviceRestrictTimeZoneDto(DeviceRestrictTimeZoneDto dto)
        {
            return GenericRepository.Insert<DeviceRestrictTimeZoneDto>(dto);
        }

        public bool UpdateDeviceRestrictTimeZoneDto(DeviceRestrictTimeZoneDto dto)
        {
            // Stamping happens on the caller's own object before the repository call. A null dto
            // therefore fails here with NullReferenceException and never reaches Update.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DeviceRestrictTimeZoneDto>(dto);
        }

        public bool DeleteDeviceRestrictTimeZoneDto(Guid id)
        {
            // Deletion needs only the Guid key. The bool is the repository's answer, passed
            // through unchanged, and this method does no check of its own for an unknown id.
            return this.GenericRepository.Delete<DeviceRestrictTimeZoneDto>(id);
        }
        #endregion

        #region Métodos DeviceInbioAuthorizationDto
        public List<DeviceInbioAuthorizationDto> GetAllDeviceInbioAuthorizationDto()
        {
            // ToList enumerates the repository sequence at this point and returns a new List.
            // Adding or removing items in the returned list does not change the sequence
            // GenericRepository produced.
            return this.GenericRepository.GetAll<DeviceInbioAuthorizationDto>().ToList();
        }

        public DeviceInbioAuthorizationDto GetDeviceInbioAuthorizationDto(Guid id)
        {
            // The Guid is passed straight through. What comes back for an id with no stored record
            // depends wholly on GenericRepository.Get, so callers must handle that outcome as that
            // method defines it.
            return this.GenericRepository.Get<DeviceInbioAuthorizationDto>(id);
        }

        public bool AddDeviceInbioAuthorizationDto(DeviceInbioAuthorizationDto dto)
        {
            // The return value is the repository's success flag. This layer does no validation of
            // the dto first.
            return GenericRepository.Insert<DeviceInbioAuthorizationDto>(dto);
        }

        public bool UpdateDeviceInbioAuthorizationDto(DeviceInbioAuthorizationDto dto)
        {
            // Worked example: a dto loaded with UpdatedAt 08:00 and saved at 14:05 local time
            // leaves this method holding 14:05, and that is the value Update receives.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DeviceInbioAuthorizationDto>(dto);
        }

        public bool DeleteDeviceInbioAuthorizationDto(Guid id)
        {
            return this.GenericRepository.Delete<DeviceInbioAuthorizationDto>(id);
        }
        #endregion

        #region Métodos DeviceInbioConfigurationDto
        public List<DeviceInbioConfigurationDto> GetAllDeviceInbioConfigurationDto()
        {
            // The whole set of configurations is materialised in one call with no filter or
            // paging. Memory use grows with the number of stored records.
            return this.GenericRepository.GetAll<DeviceInbioConfigurationDto>().ToList();
        }

        public DeviceInbioConfigurationDto GetDeviceInbioConfigurationDto(Guid id)
        {
            return this.GenericRepository.Get<DeviceInbioConfigurationDto>(id);
        }

        public bool AddDeviceInbioConfigurationDto(DeviceInbioConfigurationDto dto)
        {
            return GenericRepository.Insert<DeviceInbioConfigurationDto>(dto);
        }

        public bool UpdateDeviceInbioConfigurationDto(DeviceInbioConfigurationDto dto)
        {
            // UpdatedAt is assigned before Update runs. A false result or an exception from the
            // repository still leaves the caller's instance carrying the new time, which may then
            // differ from the stored value.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DeviceInbioConfigurationDto>(dto);
        }

        public bool DeleteDeviceInbioConfigurationDto(Guid id)
        {
            return this.GenericRepository.Delete<DeviceInbioConfigurationDto>(id);
        }
        #endregion

        #region Métodos DeviceInbioEventDto
        public List<DeviceInbioEventDto> GetAllDeviceInbioEventDto()
        {
            // ToList forces the full read to finish inside this call. Any error from the
            // repository or its store surfaces here rather than later, when the caller iterates.
            return this.GenericRepository.GetAll<DeviceInbioEventDto>().ToList();
        }

        public DeviceInbioEventDto GetDeviceInbioEventDto(Guid id)
        {
            return this.GenericRepository.Get<DeviceInbioEventDto>(id);
        }

        public bool AddDeviceInbioEventDto(DeviceInbioEventDto dto)
        {
            return GenericRepository.Insert<DeviceInbioEventDto>(dto);
        }

        public bool UpdateDeviceInbioEventDto(DeviceInbioEventDto dto)
        {
            // DateTime.Now yields local time with DateTimeKind.Local. Code comparing this field
            // with UTC values must convert first, or the difference is off by the machine's
            // offset, for example two hours at UTC+2.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DeviceInbioEventDto>(dto);
        }

        public bool DeleteDeviceInbioEventDto(Guid id)
        {
            return this.GenericRepository.Delete<DeviceInbioEventDto>(id);
        }
        #endregion

        #region Métodos DeviceInbioMultiCardDto
        public List<DeviceInbioMultiCardDto> GetAllDeviceInbioMultiCardDto()
        {
            return this.GenericRepository.GetAll<DeviceInbioMultiCardDto>().ToList();
        }

        public DeviceInbioMultiCardDto GetDeviceInbioMultiCardDto(Guid id)
        {
            return this.GenericRepository.Get<DeviceInbioMultiCardDto>(id);
        }

        public bool AddDeviceInbioMultiCardDto(DeviceInbioMultiCardDto dto)
        {
            // GenericRepository without the this prefix names the same member used by the reads
            // and deletes, so the prefix makes no difference.
            return GenericRepository.Insert<DeviceInbioMultiCardDto>(dto);
        }

        public bool UpdateDeviceInbioMultiCardDto(DeviceInbioMultiCardDto dto)
        {
            // Update receives the same reference the caller passed. After return, the caller's
            // object already shows the stamped time without reloading.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DeviceInbioMultiCardDto>(dto);
        }

        public bool DeleteDeviceInbioMultiCardDto(Guid id)
        {
            return this.GenericRepository.Delete<DeviceInbioMultiCardDto>(id);
        }
        #endregion

        #region Métodos DeviceInbioTriggerEventDto
        public List<DeviceInbioTriggerEventDto> GetAllDeviceInbioTriggerEventDto()
        {
            // Each call builds a fresh list. Two calls give two independent lists even when the
            // stored data has not changed.
            return this.GenericRepository.GetAll<DeviceInbioTriggerEventDto>().ToList();
        }

        public DeviceInbioTriggerEventDto GetDeviceInbioTriggerEventDto(Guid id)
        {
            return this.GenericRepository.Get<DeviceInbioTriggerEventDto>(id);
        }

        public bool AddDeviceInbioTriggerEventDto(DeviceInbioTriggerEventDto dto)
        {
            return GenericRepository.Insert<DeviceInbioTriggerEventDto>(dto);
        }

        public bool UpdateDeviceInbioTriggerEventDto(DeviceInbioTriggerEventDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DeviceInbioTriggerEventDto>(dto);
        }

        public bool DeleteDeviceInbioTriggerEventDto(Guid id)
        {
            // Only the key is sent. Whether related records elsewhere are affected is decided by
            // the repository and its store, not here.
            return this.GenericRepository.Delete<DeviceInbioTriggerEventDto>(id);
        }
        #endregion

        #region Métodos DeviceOpenTimeZoneDto
        public List<DeviceOpenTimeZoneDto> GetAllDeviceOpenTimeZoneDto()
        {
            return this.GenericRepository.GetAll<DeviceOpenTimeZoneDto>().ToList();
        }

        public DeviceOpenTimeZoneDto GetDeviceOpenTimeZoneDto(Guid id)
        {
            // Each call goes to the repository separately. Nothing is cached in this class between
            // lookups.
            return this.GenericRepository.Get<DeviceOpenTimeZoneDto>(id);
        }

        public bool AddDeviceOpenTimeZoneDto(DeviceOpenTimeZoneDto dto)
        {
            // Adding the same dto twice is left to the repository. Its duplicate-key outcome comes
            // back through this bool or as its exception.
            return GenericRepository.Insert<DeviceOpenTimeZoneDto>(dto);
        }

        public bool UpdateDeviceOpenTimeZoneDto(DeviceOpenTimeZoneDto dto)
        {
            // The assignment overwrites any UpdatedAt the caller set. Callers cannot supply their
            // own modification time through this method.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DeviceOpenTimeZoneDto>(dto);
        }

        public bool DeleteDeviceOpenTimeZoneDto(Guid id)
        {
            return this.GenericRepository.Delete<DeviceOpenTimeZoneDto>(id);
        }
        #endregion

        #region Métodos DeviceRaspberryDto
        public List<DeviceRaspberryDto> GetAllDeviceRaspberryDto()
        {
            return this.GenericRepository.GetAll<DeviceRaspberryDto>().ToList();
        }

        public DeviceRaspberryDto GetDeviceRaspberryDto(Guid id)
        {
            // A record obtained here can be changed and passed to UpdateDeviceRaspberryDto, which
            // stamps UpdatedAt again before saving.
            return this.GenericRepository.Get<DeviceRaspberryDto>(id);
        }

        public bool AddDeviceRaspberryDto(DeviceRaspberryDto dto)
        {
            return GenericRepository.Insert<DeviceRaspberryDto>(dto);
        }

        public bool UpdateDeviceRaspberryDto(DeviceRaspberryDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DeviceRaspberryDto>(dto);
        }

        public bool DeleteDeviceRaspberryDto(Guid id)
        {
            return this.GenericRepository.Delete<DeviceRaspberryDto>(id);
        }
        #endregion

        #region Métodos DeviceScheduleDto
        public List<DeviceScheduleDto> GetAllDeviceScheduleDto()
        {
            // If GenericRepository.GetAll returned null, ToList would throw ArgumentNullException
            // here instead of returning an empty list.
            return this.GenericRepository.GetAll<DeviceScheduleDto>().ToList();
        }

        public DeviceScheduleDto GetDeviceScheduleDto(Guid id)
        {
            return this.GenericRepository.Get<DeviceScheduleDto>(id);
        }

        public bool AddDeviceScheduleDto(DeviceScheduleDto dto)
        {
            return GenericRepository.Insert<DeviceScheduleDto>(dto);
        }

        public bool UpdateDeviceScheduleDto(DeviceScheduleDto dto)
        {
            // Local time can step back at a daylight-saving change. An update at 02:50 just before
            // clocks fall back to 02:00 can carry a later UpdatedAt than one made a few minutes
            // afterwards.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DeviceScheduleDto>(dto);
        }

        public bool DeleteDeviceScheduleDto(Guid id)
        {
            return this.GenericRepository.Delete<DeviceScheduleDto>(id);
        }
        #endregion

        #region Métodos DeviceSynchronizationDto
        public List<DeviceSynchronizationDto> GetAllDeviceSynchronizationDto()
        {
            return this.GenericRepository.GetAll<DeviceSynchronizationDto>().ToList();
        }

        public DeviceSynchronizationDto GetDeviceSynchronizationDto(Guid id)
        {
            return this.GenericRepository.Get<DeviceSynchronizationDto>(id);
        }

        public bool AddDeviceSynchronizationDto(DeviceSynchronizationDto dto)
        {
            // Insert and Delete add nothing beyond forwarding. The bool answers for the repository
            // call alone, with no further step in this method.
            return GenericRepository.Insert<DeviceSynchronizationDto>(dto);
        }

        public bool UpdateDeviceSynchronizationDto(DeviceSynchronizationDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DeviceSynchronizationDto>(dto);
        }

        public bool DeleteDeviceSynchronizationDto(Guid id)
        {
            return this.GenericRepository.Delete<DeviceSynchronizationDto>(id);
        }
        #endregion

        #region Métodos DeviceTicketDto
        public List<DeviceTicketDto> GetAllDeviceTicketDto()
        {
            // The returned list holds every stored synchronization record in the order the
            // repository yields them. No sorting is applied here.
            return this.GenericRepository.GetAll<DeviceTicketDto>().ToList();
        }

        public DeviceTicketDto GetDeviceTicketDto(Guid id)
        {
            return this.GenericRepository.Get<DeviceTicketDto>(id);
        }

        public bool AddDeviceTicketDto(DeviceTicketDto dto)
        {
            return GenericRepository.Insert<DeviceTicketDto>(dto);
        }

        public bool UpdateDeviceTicketDto(DeviceTicketDto dto)
        {
            // This stamp is the only step between the caller and the repository. The rest of the
            // dto goes through as given.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DeviceTicketDto>(dto);
        }

        public bool DeleteDeviceTicketDto(Guid id)
        {
            return this.GenericRepository.Delete<DeviceTicketDto>(id);
        }
        #endregion

        #region Métodos DeviceTimeZoneDto
        public List<DeviceTimeZoneDto> GetAllDeviceTimeZoneDto()
        {
            return this.GenericRepository.GetAll<DeviceTimeZoneDto>().ToList();
        }

        public DeviceTimeZoneDto GetDeviceTimeZoneDto(Guid id)
        {
            return this.GenericRepository.Get<DeviceTimeZoneDto>(id);
        }

        public bool AddDeviceTimeZoneDto(DeviceTimeZoneDto dto)
        {
            // No UpdatedAt or other field is set on insert. Only the update path below writes the
            // timestamp.
            return GenericRepository.Insert<DeviceTimeZoneDto>(dto);
        }

        public bool UpdateDeviceTimeZoneDto(DeviceTimeZoneDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DeviceTimeZoneDto>(dto);
        }

        public bool DeleteDeviceTimeZoneDto(Guid id)
        {
            return this.GenericRepository.Delete<DeviceTimeZoneDto>(id);
        }
        #endregion

        #region Métodos DiscountResumeDto
        public List<DiscountResumeDto> GetAllDiscountResumeDto()
        {
            return this.GenericRepository.GetAll<DiscountResumeDto>().ToList();
        }

        public DiscountResumeDto GetDiscountResumeDto(Guid id)
        {
            // The lookup is by primary key only. This class offers no other criteria for this
            // type.
            return this.GenericRepository.Get<DiscountResumeDto>(id);
        }

        public bool AddDiscountResumeDto(DiscountResumeDto dto)
        {
            return GenericRepository.Insert<DiscountResumeDto>(dto);
        }

        public bool UpdateDiscountResumeDto(DiscountResumeDto dto)
        {
            // Worked example: two UpdateDiscountResumeDto calls on the same dto at 09:00 and 09:30
            // local time leave UpdatedAt at 09:30, the value from the last call.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DiscountResumeDto>(dto);
        }

        public bool DeleteDiscountResumeDto(Guid id)
        {
            return this.GenericRepository.Delete<DiscountResumeDto>(id);
        }
        #endregion

        #region Métodos DoorDto
        public List<DoorDto> GetAllDoorDto()
        {
            // The list is a snapshot taken during this call. Records added after it returns do not
            // appear in it.
            return this.GenericRepository.GetAll<DoorDto>().ToList();
        }

        public DoorDto GetDoorDto(Guid id)
        {
            return this.GenericRepository.Get<DoorDto>(id);
        }

        public bool AddDoorDto(DoorDto dto)
        {
            return GenericRepository.Insert<DoorDto>(dto);
        }

        public bool UpdateDoorDto(DoorDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<DoorDto>(dto);
        }

        public bool DeleteDoorDto(Guid id)
        {
            // The caller needs no loaded DoorDto to delete one; the Guid alone identifies the
            // record.
            return this.GenericRepository.Delete<DoorDto>(id);
        }
        #endregion

        #region Métodos DoorSoundDto
        public List<DoorSoundDto> GetAllDoorSoundDto()
        {
            return this.GenericRepository.GetAll<DoorSoundDto>().ToList();
        }

        public DoorSoundDto GetDoorSoundDto(Guid id)
        {
            return this.GenericRepository.Get<DoorSoundDto>(id);
        }

        public bool AddDoorSoundDto(DoorSoundDto dto)
        {
            return GenericRepository.Insert<DoorSoundDto>(dto);
        }

        public bool UpdateDoorSoundDto(DoorSoundDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            // The stamp is set on the passed object itself, not on a copy. Any other code holding
            // the same DoorSoundDto reference sees the new UpdatedAt.
            return GenericRepository.Update<DoorSoundDto>(dto);
        }

        public bool DeleteDoorSoundDto(Guid id)
        {
            return this.GenericRepository.Delete<DoorSoundDto>(id);
        }
        #endregion

        #region Métodos DoorTypeDto
        public List<DoorTypeDto> GetAllDoorTypeDto()
        {
            return this.GenericRepository.GetAll<DoorTypeDto>().ToList();
        }

        public DoorTypeDto GetDoorTypeDto(Guid id)
        {
            return this.GenericRepository.Get<DoorTypeDto>(id);
        }

        public bool AddDoorTypeDto(DoorTypeDto dto)
        {
            return GenericRepository.Insert<DoorTypeDto>(dto);
        }

        public bool UpdateDoorTypeDto(DoorTypeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            // Like the other stamped updates, the result depends only on the repository. Setting
            // UpdatedAt cannot make this method return false.
            return GenericRepository.Update<DoorTypeDto>(dto);
        }

        public bool DeleteDoorTypeDto(Guid id)
        {
            return this.GenericRepository.Delete<DoorTypeDto>(id);
        }
        #endregion

        #region Métodos EmployeeDependencyDto
        public List<EmployeeDependencyDto> GetAllEmployeeDependencyDto()
        {
            return this.GenericRepository.GetAll<EmployeeDependencyDto>().ToList();
        }

        public EmployeeDependencyDto GetEmployeeDependencyDto(Guid id)
        {
            return this.GenericRepository.Get<EmployeeDependencyDto>(id);
        }

        public bool AddEmployeeDependencyDto(EmployeeDependencyDto dto)
        {
            return GenericRepository.Insert<EmployeeDependencyDto>(dto);
        }

        public bool UpdateEmployeeDependencyDto(EmployeeDependencyDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            // A dto whose key has no stored record still gets its UpdatedAt stamped before the
            // repository decides the outcome.
            return GenericRepository.Update<EmployeeDependencyDto>(dto);
        }

        public bool DeleteEmployeeDependencyDto(Guid id)
        {
            return this.GenericRepository.Delete<EmployeeDependencyDto>(id);
        }
        #endregion

        #region Métodos EmployeeDoorDto
        public List<EmployeeDoorDto> GetAllEmployeeDoorDto()
        {
            return this.GenericRepository.GetAll<EmployeeDoorDto>().ToList();
        }

        public EmployeeDoorDto GetEmployeeDoorDto(Guid id)
        {
            return this.GenericRepository.Get<EmployeeDoorDto>(id);
        }

        public bool AddEmployeeDoorDto(EmployeeDoorDto dto)
        {
            return GenericRepository.Insert<EmployeeDoorDto>(dto);
        }

        public bool UpdateEmployeeDoorDto(EmployeeDoorDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            // Worked example: an EmployeeDoorDto saved at 17:45 local time reaches Update with
            // UpdatedAt 17:45, whatever value it held before.
            return GenericRepository.Update<EmployeeDoorDto>(dto);
        }

        public bool DeleteEmployeeDoorDto(Guid id)
        {
            return this.GenericRepository.Delete<EmployeeDoorDto>(id);
        }
        #endregion

        #region Métodos EmployeeQRCodeDto
        public List<EmployeeQRCodeDto> GetAllEmployeeQRCodeDto()
        {
            return this.GenericRepository.GetAll<EmployeeQRCodeDto>().ToList();
        }

        public EmployeeQRCodeDto GetEmployeeQRCodeDto(Guid id)
        {
            return this.GenericRepository.Get<EmployeeQRCodeDto>(id);
        }

        public bool AddEmployeeQRCodeDto(EmployeeQRCodeDto dto)
        {
            // As with every Add in this class, the dto is forwarded untouched and the bool is the
            // repository's result.
            return GenericRepository.Insert<EmployeeQRCodeDto>(dto);
        }

        public bool UpdateEmployeeQRCodeDto(EmployeeQRCodeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<EmployeeQRCodeDto>(dto);
        }

        public bool DeleteEmployeeQRCodeDto(Guid id)
        {
            return this.GenericRepository.Delete<EmployeeQRCodeDto>(id);
        }
        #endregion

        #region Métodos EmployeeToDeleteDto
        public List<EmployeeToDeleteDto> GetAllEmployeeToDeleteDto()
        {
            return this.GenericRepository.GetAll<EmployeeToDeleteDto>().ToList();
        }

        public EmployeeToDeleteDto GetEmployeeToDeleteDto(Guid id)
        {
            return this.GenericRepository.Get<EmployeeToDeleteDto>(id);
        }

        public bool AddEmployeeToDeleteDto(EmployeeToDeleteDto dto)
        {
            return GenericRepository.Insert<EmployeeToDeleteDto>(dto);
        }

        public bool UpdateEmployeeToDeleteDto(EmployeeToDeleteDto dto)
        {
            // Unlike most updates in this class, UpdatedAt is not written here. The dto reaches
            // the repository exactly as passed, and a null dto is not stopped by this method.
            return GenericRepository.Update<EmployeeToDeleteDto>(dto);
        }

        public bool DeleteEmployeeToDeleteDto(Guid id)
        {
            return this.GenericRepository.Delete<EmployeeToDeleteDto>(id);
        }
        #endregion

        #region Métodos EmployeeToReactivateDto
        public List<EmployeeToReactivateDto> GetAllEmployeeToReactivateDto()
        {
            return this.GenericRepository.GetAll<EmployeeToReactivateDto>().ToList();
        }

        public EmployeeToReactivateDto GetEmployeeToReactivateDto(Guid id)
        {
            return this.GenericRepository.Get<EmployeeToReactivateDto>(id);
        }

        public bool AddEmployeeToReactivateDto(EmployeeToReactivateDto dto)
        {
            return GenericRepository.Insert<EmployeeToReactivateDto>(dto);
        }

        public bool UpdateEmployeeToReactivateDto(EmployeeToReactivateDto dto)
        {
            // As in UpdateEmployeeToDeleteDto, no timestamp is set. Any UpdatedAt change for this
            // type has to be made by the caller before this call.
            return GenericRepository.Update<EmployeeToReactivateDto>(dto);
        }

        public bool DeleteEmployeeToReactivateDto(Guid id)
        {
            return this.GenericRepository.Delete<EmployeeToReactivateDto>(id);
        }
        #endregion

        #region Métodos FactoryPlateCorrectedDto
        public List<FactoryPlateCorrectedDto> GetAllFactoryPlateCorrectedDto()
        {
            return this.GenericRepository.GetAll<FactoryPlateCorrectedDto>().ToList();
        }

        public FactoryPlateCorrectedDto GetFactoryPlateCorrectedDto(Guid id)
        {
            return this.GenericRepository.Get<FactoryPlateCorrectedDto>(id);
        }

        public bool AddFactoryPlateCorrectedDto(FactoryPlateCorrectedDto dto)
        {
            return GenericRepository.Insert<FactoryPlateCorrectedDto>(dto);
        }

        public bool UpdateFactoryPlateCorrectedDto(FactoryPlateCorrectedDto dto)
        {
            // The stamp here follows the same rule as the device and door updates: local time,
            // written onto the caller's instance before Update.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<FactoryPlateCorrectedDto>(dto);
        }

        public bool DeleteFactoryPlateCorrectedDto(Guid id)
        {
            return this.GenericRepository.Delete<FactoryPlateCorrectedDto>(id);
        }
        #endregion

        #region Métodos FactoryPlatePairDto
        public List<FactoryPlatePairDto> GetAllFactoryPlatePairDto()
        {
            return this.GenericRepository.GetAll<FactoryPlatePairDto>().ToList();
        }

        public FactoryPlatePairDto GetFactoryPlatePairDto(Guid id)
        {
            // This is a plain pass-through: no filtering on the record's fields and no conversion
            // of the returned object.
            return this.GenericRepository.Get<FactoryPlatePairDto>(id);
        }

        public bool AddFactoryPlatePairDto(FactoryPlatePairDto dto)
        {
            return GenericRepository.Insert<FactoryPlatePairDto>(dto);
        }

        public bool UpdateFactoryPlatePairDto(FactoryPlatePairDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<FactoryPlatePairDto>(dto);
        }

        public bool DeleteFactoryPlatePairDto(Guid id)
        {
            return this.GenericRepository.Delete<FactoryPlatePairDto>(id);
        }
        #endregion

        #region Métodos FactoryRegisterVehicleDto
        public List<FactoryRegisterVehicleDto> GetAllFactoryRegisterVehicleDto()
        {
            return this.GenericRepository.GetAll<FactoryRegisterVehicleDto>().ToList();
        }

        public FactoryRegisterVehicleDto GetFactoryRegisterVehicleDto(Guid id)
        {
            return this.GenericRepository.Get<FactoryRegisterVehicleDto>(id);
        }

        public bool AddFactoryRegisterVehicleDto(FactoryRegisterVehicleDto dto)
        {
            // The bool reports whatever the repository's Insert reports. An exception thrown there
            // is not caught in this method.
            return GenericRepository.Insert<FactoryRegisterVehicleDto>(dto);
        }

        public bool UpdateFactoryRegisterVehicleDto(FactoryRegisterVehicleDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<FactoryRegisterVehicleDto>(dto);
        }

        public bool DeleteFactoryRegisterVehicleDto(Guid id)
        {
            return this.GenericRepository.Delete<FactoryRegisterVehicleDto>(id);
        }
        #endregion

        #region Métodos GateDto
        public List<GateDto> GetAllGateDto()
        {
            return this.GenericRepository.GetAll<GateDto>().ToList();
        }

        public GateDto GetGateDto(Guid id)
        {
            return this.GenericRepository.Get<GateDto>(id);
        }

        public bool AddGateDto(GateDto dto)
        {
            return GenericRepository.Insert<GateDto>(dto);
        }

        public bool UpdateGateDto(GateDto dto)
        {
            // Like every update in this class apart from the two employee queue types, this one
            // overwrites UpdatedAt with DateTime.Now before the repository call.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<GateDto>(dto);
        }

        public bool DeleteGateDto(Guid id)
        {
            // No cascade or pre-check happens here. The delete for GateDto is decided entirely by
            // GenericRepository.Delete.
            return this.GenericRepository.Delete<GateDto>(id);
        }
        #endregion

    }
}
