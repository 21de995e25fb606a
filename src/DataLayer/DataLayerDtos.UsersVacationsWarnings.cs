/*
 * Gives the rest of the program create, read, update and delete calls for many DTO types by
 * handing each call to the matching generic method on GenericRepository. Each entity has a block
 * of the same shape. GetAll copies the repository's sequence into a List. Get looks up one record
 * by Guid. Add passes the dto to Insert. Update stamps UpdatedAt with DateTime.Now and then calls
 * Update. Delete removes a record by Guid. The methods keep no state of their own and do not
 * depend on each other, and each write returns the repository's bool unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataLayer.Repositories;
using time.track.logic.Dtos;
using Dapper;

namespace DataLayer
{
    public partial class DataLayerDtos
    {
        //TrainingDto
        public List<TrainingDto> GetAllTrainingDto()
        {
            // ToList copies the repository's results into a new List, so the caller can count,
            // index or change it without running the query again. Only the training, vacation
            // configuration and zone listings pass a column name and true, which picks a different
            // GetAll overload from the other blocks. What those arguments do is decided inside
            // GenericRepository.
            return GenericRepository.GetAll<TrainingDto>("name", true).ToList();
        }
        public TrainingDto GetTrainingDto(Guid id)
        {
            // The lookup uses only the Guid. This method adds no check of its own, so the result
            // for an id with no matching record is whatever GenericRepository.Get returns.
            return GenericRepository.Get<TrainingDto>(id);
        }
        public bool AddTrainingDto(TrainingDto dto)                    
        {
            // The dto goes to Insert exactly as the caller built it. No id or timestamp is set in
            // this method, so the caller must fill every field the store needs first.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateTrainingDto(TrainingDto dto)
        {
            // UpdatedAt is set before Update so the new time is part of what gets written.
            // DateTime.Now is local clock time, so stored values follow the server's time zone.
            // The stamp stays on the dto even if Update then returns false.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteTrainingDto(Guid id)
        {
            // Delete receives only the Guid. The type argument is the only thing that tells the
            // repository which kind of record to remove, because the id carries no type.
            return GenericRepository.Delete<TrainingDto>(id);
        }

        //TypeExtraHourByCountryDto
        public List<TypeExtraHourByCountryDto> GetAllTypeExtraHourByCountryDto()
        {
            // This call has no ordering arguments, unlike the training list, so the records come
            // back in whatever order the parameterless GetAll gives.
            return GenericRepository.GetAll<TypeExtraHourByCountryDto>().ToList();
        }
        public TypeExtraHourByCountryDto GetTypeExtraHourByCountryDto(Guid id)
        {
            return GenericRepository.Get<TypeExtraHourByCountryDto>(id);
        }
        public bool AddTypeExtraHourByCountryDto(TypeExtraHourByCountryDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateTypeExtraHourByCountryDto(TypeExtraHourByCountryDto dto)
        {
            // The timestamp is written into the caller's dto and is not restored afterwards, so
            // the object passed in will hold the new UpdatedAt after this call.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteTypeExtraHourByCountryDto(Guid id)
        {
            return GenericRepository.Delete<TypeExtraHourByCountryDto>(id);
        }

        //TypeExtraHourDto
        public List<TypeExtraHourDto> GetAllTypeExtraHourDto()
        {
            // This list is materialized the same way as the others, with one full read on every
            // call. Nothing is cached, so each call reflects the store at that moment.
            return GenericRepository.GetAll<TypeExtraHourDto>().ToList();
        }
        public TypeExtraHourDto GetTypeExtraHourDto(Guid id)
        {
            return GenericRepository.Get<TypeExtraHourDto>(id);
        }
        public bool AddTypeExtraHourDto(TypeExtraHourDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateTypeExtraHourDto(TypeExtraHourDto dto)
        {
            // UpdatedAt is the only field this layer touches before writing. Every other change
            // must already be on the dto when it is passed in.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteTypeExtraHourDto(Guid id)
        {
            return GenericRepository.Delete<TypeExtraHourDto>(id);
        }

        //TypeHourPackageRealDto
        public List<TypeHourPackageRealDto> GetAllTypeHourPackageRealDto()
        {
            // This is a plain full listing with no filter. Callers that need a subset must filter
            // the returned List themselves.
            return GenericRepository.GetAll<TypeHourPackageRealDto>().ToList();
        }
        public TypeHourPackageRealDto GetTypeHourPackageRealDto(Guid id)
        {
            return GenericRepository.Get<TypeHourPackageRealDto>(id);
        }
        public bool AddTypeHourPackageRealDto(TypeHourPackageRealDto dto)                    
        {
            // The bool from Insert is returned as is. A false result or an exception from the
            // repository reaches the caller with no retry or logging here.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateTypeHourPackageRealDto(TypeHourPackageRealDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteTypeHourPackageRealDto(Guid id)
        {
            return GenericRepository.Delete<TypeHourPackageRealDto>(id);
        }

        //UserCostCenterDto
        public List<UserCostCenterDto> GetAllUserCostCenterDto()
        {
            // This reads every cost-center assignment record at once, and the result size grows
            // with the table.
            return GenericRepository.GetAll<UserCostCenterDto>().ToList();
        }
        public UserCostCenterDto GetUserCostCenterDto(Guid id)
        {
            return GenericRepository.Get<UserCostCenterDto>(id);
        }
        public bool AddUserCostCenterDto(UserCostCenterDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateUserCostCenterDto(UserCostCenterDto dto)
        {
            // Setting UpdatedAt here, instead of leaving it to the caller, means every update
            // through these methods carries a fresh time, even when the caller set an older value.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteUserCostCenterDto(Guid id)
        {
            return GenericRepository.Delete<UserCostCenterDto>(id);
        }

        //UserDepartmentDto
        public List<UserDepartmentDto> GetAllUserDepartmentDto()
        {
            // The full list is copied into a List, so the caller gets a separate collection.
            // Removing items from it does not delete records; only DeleteUserDepartmentDto does
            // that.
            return GenericRepository.GetAll<UserDepartmentDto>().ToList();
        }
        public UserDepartmentDto GetUserDepartmentDto(Guid id)
        {
            return GenericRepository.Get<UserDepartmentDto>(id);
        }
        public bool AddUserDepartmentDto(UserDepartmentDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateUserDepartmentDto(UserDepartmentDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        /// <summary>
        /// A delete by Guid goes straight to the repository. This layer does not check for records
        /// that still refer to the one being removed.
        /// </summary>
        public bool DeleteUserDepartmentDto(Guid id)
        {
            return GenericRepository.Delete<UserDepartmentDto>(id);
        }

        //UserDeviceDto
        public List<UserDeviceDto> GetAllUserDeviceDto()
        {
            // Like the other blocks, this listing takes no parameters. Device records cannot be
            // narrowed by user at this level.
            return GenericRepository.GetAll<UserDeviceDto>().ToList();
        }
        public UserDeviceDto GetUserDeviceDto(Guid id)
        {
            return GenericRepository.Get<UserDeviceDto>(id);
        }
        public bool AddUserDeviceDto(UserDeviceDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateUserDeviceDto(UserDeviceDto dto)
        {
            // The update keeps the same order as every other Update method here: stamp first, then
            // write, so the write includes the new time.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteUserDeviceDto(Guid id)
        {
            return GenericRepository.Delete<UserDeviceDto>(id);
        }

        //UserDto
        public List<UserDto> GetAllUserDto()
        {
            // This returns every user record in one call. Code that needs a single user by id
            // should call GetUserDto instead of searching this list.
            return GenericRepository.GetAll<UserDto>().ToList();
        }
        public UserDto GetUserDto(Guid id)
        {
            return GenericRepository.Get<UserDto>(id);
        }
        public bool AddUserDto(UserDto dto)                    
        {
            // Insert receives the user dto unchanged. Checks such as duplicate values are not made
            // here and depend entirely on the repository or store.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateUserDto(UserDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteUserDto(Guid id)
        {
            return GenericRepository.Delete<UserDto>(id);
        }

        //UserFunctionDto
        public List<UserFunctionDto> GetAllUserFunctionDto()
        {
            // This is a full listing through the parameterless GetAll, the same as most blocks in
            // this class.
            return GenericRepository.GetAll<UserFunctionDto>().ToList();
        }
        public UserFunctionDto GetUserFunctionDto(Guid id)
        {
            return GenericRepository.Get<UserFunctionDto>(id);
        }
        public bool AddUserFunctionDto(UserFunctionDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateUserFunctionDto(UserFunctionDto dto)
        {
            // The UpdatedAt assignment changes the dto before the repository sees it, so a caller
            // that reuses the object sees the new value.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteUserFunctionDto(Guid id)
        {
            return GenericRepository.Delete<UserFunctionDto>(id);
        }

        //UserInDeviceDto
        public List<UserInDeviceDto> GetAllUserInDeviceDto()
        {
            // This reads all user-device link records and copies them into a new List.
            return GenericRepository.GetAll<UserInDeviceDto>().ToList();
        }
        public UserInDeviceDto GetUserInDeviceDto(Guid id)
        {
            return GenericRepository.Get<UserInDeviceDto>(id);
        }
        public bool AddUserInDeviceDto(UserInDeviceDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateUserInDeviceDto(UserInDeviceDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        /// <summary>
        /// Deleting one link removes only the record with this Guid. The user and device records it
        /// points to are not touched by this method.
        /// </summary>
        public bool DeleteUserInDeviceDto(Guid id)
        {
            return GenericRepository.Delete<UserInDeviceDto>(id);
        }

        //UserReasonDto
        public List<UserReasonDto> GetAllUserReasonDto()
        {
            // This is a complete listing with no sorting arguments.
            return GenericRepository.GetAll<UserReasonDto>().ToList();
        }
        public UserReasonDto GetUserReasonDto(Guid id)
        {
            return GenericRepository.Get<UserReasonDto>(id);
        }
        public bool AddUserReasonDto(UserReasonDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateUserReasonDto(UserReasonDto dto)
        {
            // The time is taken once per call from DateTime.Now. Two updates in quick succession
            // can therefore get very close or equal stamps.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteUserReasonDto(Guid id)
        {
            return GenericRepository.Delete<UserReasonDto>(id);
        }

        //UserRoleDto
        public List<UserRoleDto> GetAllUserRoleDto()
        {
            // This returns every user-role record, read fresh from the repository on each call.
            return GenericRepository.GetAll<UserRoleDto>().ToList();
        }
        public UserRoleDto GetUserRoleDto(Guid id)
        {
            return GenericRepository.Get<UserRoleDto>(id);
        }
        public bool AddUserRoleDto(UserRoleDto dto)                    
        {
            // Insert is given the dto unchanged. No field is defaulted here.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateUserRoleDto(UserRoleDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteUserRoleDto(Guid id)
        {
            return GenericRepository.Delete<UserRoleDto>(id);
        }

        //UserScaleDto
        public List<UserScaleDto> GetAllUserScaleDto()
        {
            // This reads all scale records through the parameterless GetAll overload.
            return GenericRepository.GetAll<UserScaleDto>().ToList();
        }
        public UserScaleDto GetUserScaleDto(Guid id)
        {
            return GenericRepository.Get<UserScaleDto>(id);
        }
        public bool AddUserScaleDto(UserScaleDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateUserScaleDto(UserScaleDto dto)
        {
            // The stamp-then-update order matters. If the two lines were swapped, the stored
            // record would keep the old UpdatedAt.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteUserScaleDto(Guid id)
        {
            return GenericRepository.Delete<UserScaleDto>(id);
        }

        //UserSectorDto
        public List<UserSectorDto> GetAllUserSectorDto()
        {
            // This lists every sector assignment, copied into a new List.
            return GenericRepository.GetAll<UserSectorDto>().ToList();
        }
        public UserSectorDto GetUserSectorDto(Guid id)
        {
            return GenericRepository.Get<UserSectorDto>(id);
        }
        public bool AddUserSectorDto(UserSectorDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateUserSectorDto(UserSectorDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        /// <summary>
        /// Removal is by Guid alone, and the result is the repository's bool.
        /// </summary>
        public bool DeleteUserSectorDto(Guid id)
        {
            return GenericRepository.Delete<UserSectorDto>(id);
        }

        //UserVerificationCodeDto
        public List<UserVerificationCodeDto> GetAllUserVerificationCodeDto()
        {
            // This reads every verification-code record in one call. Any filtering by user or
            // validity is left to the caller.
            return GenericRepository.GetAll<UserVerificationCodeDto>().ToList();
        }
        public UserVerificationCodeDto GetUserVerificationCodeDto(Guid id)
        {
            return GenericRepository.Get<UserVerificationCodeDto>(id);
        }
        public bool AddUserVerificationCodeDto(UserVerificationCodeDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateUserVerificationCodeDto(UserVerificationCodeDto dto)
        {
            // The update stamps UpdatedAt like the other blocks do. Nothing here compares the
            // stored record with the new one before writing.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteUserVerificationCodeDto(Guid id)
        {
            return GenericRepository.Delete<UserVerificationCodeDto>(id);
        }

        //VacationConfigurationDto
        public List<VacationConfigurationDto> GetAllVacationConfigurationDto()
        {
            // This is the only listing that passes "firstYear" with true instead of "name". It
            // goes through the same GetAll overload as the training and zone lists.
            return GenericRepository.GetAll<VacationConfigurationDto>("firstYear", true).ToList();
        }
        public VacationConfigurationDto GetVacationConfigurationDto(Guid id)
        {
            return GenericRepository.Get<VacationConfigurationDto>(id);
        }
        public bool AddVacationConfigurationDto(VacationConfigurationDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateVacationConfigurationDto(VacationConfigurationDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            // Configuration changes are stamped with local time and then written by the generic
            // Update, like every other type here.
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteVacationConfigurationDto(Guid id)
        {
            return GenericRepository.Delete<VacationConfigurationDto>(id);
        }

        //VacationDto
        public List<VacationDto> GetAllVacationDto()
        {
            // This reads all vacation records. No date range or user filter is applied at this
            // layer.
            return GenericRepository.GetAll<VacationDto>().ToList();
        }
        public VacationDto GetVacationDto(Guid id)
        {
            return GenericRepository.Get<VacationDto>(id);
        }
        public bool AddVacationDto(VacationDto dto)                    
        {
            // A vacation record is inserted exactly as supplied. Overlap or balance checks are not
            // made in this method.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateVacationDto(VacationDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteVacationDto(Guid id)
        {
            return GenericRepository.Delete<VacationDto>(id);
        }

        //VacationResumeDto
        public List<VacationResumeDto> GetAllVacationResumeDto()
        {
            // This lists every vacation summary record with the parameterless GetAll.
            return GenericRepository.GetAll<VacationResumeDto>().ToList();
        }
        public VacationResumeDto GetVacationResumeDto(Guid id)
        {
            return GenericRepository.Get<VacationResumeDto>(id);
        }
        public bool AddVacationResumeDto(VacationResumeDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateVacationResumeDto(VacationResumeDto dto)
        {
            // The summary's UpdatedAt is refreshed on every update call, even if no other field
            // changed.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteVacationResumeDto(Guid id)
        {
            return GenericRepository.Delete<VacationResumeDto>(id);
        }

        //WarningDepartmentDto
        public List<WarningDepartmentDto> GetAllWarningDepartmentDto()
        {
            // This is a full listing of warning-department records, materialized into a List.
            return GenericRepository.GetAll<WarningDepartmentDto>().ToList();
        }
        public WarningDepartmentDto GetWarningDepartmentDto(Guid id)
        {
            return GenericRepository.Get<WarningDepartmentDto>(id);
        }
        public bool AddWarningDepartmentDto(WarningDepartmentDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateWarningDepartmentDto(WarningDepartmentDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteWarningDepartmentDto(Guid id)
        {
            // This deletes one warning-department record by Guid through the generic Delete.
            return GenericRepository.Delete<WarningDepartmentDto>(id);
        }

        //WarningDocumentDto
        public List<WarningDocumentDto> GetAllWarningDocumentDto()
        {
            // This reads every warning document record in one call.
            return GenericRepository.GetAll<WarningDocumentDto>().ToList();
        }
        public WarningDocumentDto GetWarningDocumentDto(Guid id)
        {
            return GenericRepository.Get<WarningDocumentDto>(id);
        }
        public bool AddWarningDocumentDto(WarningDocumentDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateWarningDocumentDto(WarningDocumentDto dto)
        {
            // Each document update is stamped before being written, so the stored UpdatedAt is the
            // time of this call.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteWarningDocumentDto(Guid id)
        {
            return GenericRepository.Delete<WarningDocumentDto>(id);
        }

        //WarningDocumentEmployeeDto
        public List<WarningDocumentEmployeeDto> GetAllWarningDocumentEmployeeDto()
        {
            // This lists all warning-document-employee records, read fresh each time.
            return GenericRepository.GetAll<WarningDocumentEmployeeDto>().ToList();
        }
        public WarningDocumentEmployeeDto GetWarningDocumentEmployeeDto(Guid id)
        {
            return GenericRepository.Get<WarningDocumentEmployeeDto>(id);
        }
        public bool AddWarningDocumentEmployeeDto(WarningDocumentEmployeeDto dto)                    
        {
            // Insert gets the dto as passed and reports success as a bool.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateWarningDocumentEmployeeDto(WarningDocumentEmployeeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteWarningDocumentEmployeeDto(Guid id)
        {
            return GenericRepository.Delete<WarningDocumentEmployeeDto>(id);
        }

        //WarningDto
        public List<WarningDto> GetAllWarningDto()
        {
            // This returns every warning record, with no order specified by this call.
            return GenericRepository.GetAll<WarningDto>().ToList();
        }
        public WarningDto GetWarningDto(Guid id)
        {
            return GenericRepository.Get<WarningDto>(id);
        }
        public bool AddWarningDto(WarningDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateWarningDto(WarningDto dto)
        {
            // The timestamp rule is the same as elsewhere: local time, set on the caller's object
            // before the write.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteWarningDto(Guid id)
        {
            return GenericRepository.Delete<WarningDto>(id);
        }

        //WorkInformationDto
        public List<WorkInformationDto> GetAllWorkInformationDto()
        {
            // This is a full listing of work information records.
            return GenericRepository.GetAll<WorkInformationDto>().ToList();
        }
        public WorkInformationDto GetWorkInformationDto(Guid id)
        {
            return GenericRepository.Get<WorkInformationDto>(id);
        }
        public bool AddWorkInformationDto(WorkInformationDto dto)                    
        {
            // The insert depends fully on the repository. This method adds no defaults and no
            // validation.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateWorkInformationDto(WorkInformationDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteWorkInformationDto(Guid id)
        {
            return GenericRepository.Delete<WorkInformationDto>(id);
        }

        //WorkResumeDto
        public List<WorkResumeDto> GetAllWorkResumeDto()
        {
            // This reads all work summary records into a new List on each call.
            return GenericRepository.GetAll<WorkResumeDto>().ToList();
        }
        public WorkResumeDto GetWorkResumeDto(Guid id)
        {
            return GenericRepository.Get<WorkResumeDto>(id);
        }
        public bool AddWorkResumeDto(WorkResumeDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateWorkResumeDto(WorkResumeDto dto)
        {
            // Work summary updates get a new UpdatedAt, just like every other update in this
            // class.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteWorkResumeDto(Guid id)
        {
            return GenericRepository.Delete<WorkResumeDto>(id);
        }

        //WorkResumeExtraHourDto
        public List<WorkResumeExtraHourDto> GetAllWorkResumeExtraHourDto()
        {
            // This lists every extra-hour summary record through the parameterless GetAll.
            return GenericRepository.GetAll<WorkResumeExtraHourDto>().ToList();
        }
        public WorkResumeExtraHourDto GetWorkResumeExtraHourDto(Guid id)
        {
            return GenericRepository.Get<WorkResumeExtraHourDto>(id);
        }
        public bool AddWorkResumeExtraHourDto(WorkResumeExtraHourDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateWorkResumeExtraHourDto(WorkResumeExtraHourDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteWorkResumeExtraHourDto(Guid id)
        {
            // This removes one extra-hour summary by Guid and returns the repository's result.
            return GenericRepository.Delete<WorkResumeExtraHourDto>(id);
        }

        //ZoneDto
        public List<ZoneDto> GetAllZoneDto()
        {
            // Like the training list, this passes "name" and true, so zones use the same GetAll
            // overload as training does.
            return GenericRepository.GetAll<ZoneDto>("name", true).ToList();
        }
        public ZoneDto GetZoneDto(Guid id)
        {
            return GenericRepository.Get<ZoneDto>(id);
        }
        public bool AddZoneDto(ZoneDto dto)                    
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateZoneDto(ZoneDto dto)
        {
            // The zone update stamps UpdatedAt before the generic Update writes it.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);                        
        }
        public bool DeleteZoneDto(Guid id)
        {
            return GenericRepository.Delete<ZoneDto>(id);
        }

        //ZoneGeofenceDto
        public List<ZoneGeofenceDto> GetAllZoneGeofenceDto()
        {
            // Geofence records can only be listed or fetched in this class, because its block has
            // just the two read methods.
            return GenericRepository.GetAll<ZoneGeofenceDto>().ToList();
        }
        public ZoneGeofenceDto GetZoneGeofenceDto(Guid id)
        {
            // This looks up a single geofence by Guid with no extra handling for an id that is not
            // found.
            return GenericRepository.Get<ZoneGeofenceDto>(id);
        }
    }
}
