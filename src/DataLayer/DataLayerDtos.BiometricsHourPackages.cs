/*
 * Provides create, read, update and delete calls for a set of record types by forwarding each one
 * to the shared GenericRepository, so all storage work for these types goes through one generic
 * object. Read-all methods copy the repository's sequence into a List; some also pass GetAll a
 * column list and a flag, and the group list can add a condition. Update methods stamp UpdatedAt
 * with the local clock on the caller's object before handing it to Update, while Add and Delete
 * pass straight through. Every write returns the repository's bool unchanged, and no method here
 * catches exceptions or checks its arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;
using DataLayer.Repositories;

namespace DataLayer
{
    public partial class DataLayerDtos
    {

        #region EmployeeSkillDto

        /// <summary>
        /// Hands the DTO to the shared repository's Insert as it is. Unlike the matching update, no
        /// timestamp is set here, and the bool from Insert is the only success signal the caller
        /// gets.
        /// </summary>
        public bool AddEmployeeSkillDto(EmployeeSkillDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateEmployeeSkillDto(EmployeeSkillDto dto)
        {
            // Stamps UpdatedAt on the caller's own object before the write, using DateTime.Now,
            // which is local time rather than UTC. The object keeps the new value even when Update
            // then returns false.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        /// <summary>
        /// Deletion goes by Guid only, and the type argument tells the generic repository which
        /// record type the id belongs to. Nothing is loaded or checked here before the delete.
        /// </summary>
        public bool DeleteEmployeeSkillDto(Guid id)
        {
            return this.GenericRepository.Delete<EmployeeSkillDto>(id);
        }
        #endregion

        #region EmployeeSuperiorDto

        public List<EmployeeSuperiorDto> GetAllEmployeeSuperiorDto()
        {
            // ToList copies the repository's sequence into a new List owned by the caller, so
            // changing the list does not touch the repository's result. GetAll is called here with
            // no arguments, unlike the name-ordered lists further down.
            return this.GenericRepository.GetAll<EmployeeSuperiorDto>().ToList();
        }

        public EmployeeSuperiorDto GetEmployeeSuperiorDto(Guid id)
        {
            // Returns exactly what Get yields for this id, with no null check or fallback here, so
            // callers must handle whatever the repository gives for an unknown id.
            return this.GenericRepository.Get<EmployeeSuperiorDto>(id);
        }

        public bool AddEmployeeSuperiorDto(EmployeeSuperiorDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateEmployeeSuperiorDto(EmployeeSuperiorDto dto)
        {
            // The stamp comes before the Update call so that the record written carries the new
            // time. Swapping the two lines would write the old UpdatedAt value.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeSuperiorDto(Guid id)
        {
            // Same delete-by-id pattern as the other types; the Guid is passed through untouched,
            // so an empty or unknown id is left entirely to the repository.
            return this.GenericRepository.Delete<EmployeeSuperiorDto>(id);
        }
        #endregion

        #region EmployeeTaskManagementDto

        public List<EmployeeTaskManagementDto> GetAllEmployeeTaskManagementDto()
        {
            // Plain GetAll with no column list or flag, copied into a List like every other
            // read-all method in this file.
            return this.GenericRepository.GetAll<EmployeeTaskManagementDto>().ToList();
        }

        public EmployeeTaskManagementDto GetEmployeeTaskManagementDto(Guid id)
        {
            return this.GenericRepository.Get<EmployeeTaskManagementDto>(id);
        }

        public bool AddEmployeeTaskManagementDto(EmployeeTaskManagementDto dto)
        {
            // Insert takes the DTO by its static type, so the repository works out the storage
            // target from EmployeeTaskManagementDto without any mapping in this class.
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateEmployeeTaskManagementDto(EmployeeTaskManagementDto dto)
        {
            // Every Update method in this file follows the same two-step order, so a change to how
            // UpdatedAt is filled has to be made in each of them.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeTaskManagementDto(Guid id)
        {
            return this.GenericRepository.Delete<EmployeeTaskManagementDto>(id);
        }
        #endregion

        #region EmployeeTypeExtraHourDto

        public List<EmployeeTypeExtraHourDto> GetAllEmployeeTypeExtraHourDto()
        {
            // Extra-hour types are read in full and copied into a List; any filtering by employee
            // or period has to be done by the caller on that list.
            return this.GenericRepository.GetAll<EmployeeTypeExtraHourDto>().ToList();
        }

        public EmployeeTypeExtraHourDto GetEmployeeTypeExtraHourDto(Guid id)
        {
            return this.GenericRepository.Get<EmployeeTypeExtraHourDto>(id);
        }

        public bool AddEmployeeTypeExtraHourDto(EmployeeTypeExtraHourDto dto)
        {
            // No UpdatedAt or other field is set on insert; the object reaches the repository
            // exactly as the caller built it.
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateEmployeeTypeExtraHourDto(EmployeeTypeExtraHourDto dto)
        {
            // The caller's object is changed in place here, so code that still holds the same
            // reference sees the new UpdatedAt after the call, whatever Update returns.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeTypeExtraHourDto(Guid id)
        {
            return this.GenericRepository.Delete<EmployeeTypeExtraHourDto>(id);
        }
        #endregion

        #region EmployeeWarningDto

        public List<EmployeeWarningDto> GetAllEmployeeWarningDto()
        {
            // Warnings come back as a fresh List from the plain GetAll form, with no column list
            // or flag passed.
            return this.GenericRepository.GetAll<EmployeeWarningDto>().ToList();
        }

        public EmployeeWarningDto GetEmployeeWarningDto(Guid id)
        {
            return this.GenericRepository.Get<EmployeeWarningDto>(id);
        }

        public bool AddEmployeeWarningDto(EmployeeWarningDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateEmployeeWarningDto(EmployeeWarningDto dto)
        {
            // Same timestamp-then-write order as the other types, using the local clock from
            // DateTime.Now.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeWarningDto(Guid id)
        {
            return this.GenericRepository.Delete<EmployeeWarningDto>(id);
        }
        #endregion

        #region EmployeeZoneDto

        public List<EmployeeZoneDto> GetAllEmployeeZoneDto()
        {
            // Zones are read through the plain GetAll form and copied into a List.
            return this.GenericRepository.GetAll<EmployeeZoneDto>().ToList();
        }

        public EmployeeZoneDto GetEmployeeZoneDto(Guid id)
        {
            return this.GenericRepository.Get<EmployeeZoneDto>(id);
        }

        public bool AddEmployeeZoneDto(EmployeeZoneDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateEmployeeZoneDto(EmployeeZoneDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeZoneDto(Guid id)
        {
            // Removes the zone record by its Guid alone; this method does nothing to other records
            // that may refer to it.
            return this.GenericRepository.Delete<EmployeeZoneDto>(id);
        }
        #endregion

        #region ExceptionDto

        public List<ExceptionDto> GetAllExceptionDto()
        {
            // Exception records are read with the plain GetAll form and materialised into a List.
            return this.GenericRepository.GetAll<ExceptionDto>().ToList();
        }

        public ExceptionDto GetExceptionDto(Guid id)
        {
            return this.GenericRepository.Get<ExceptionDto>(id);
        }

        public bool AddExceptionDto(ExceptionDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateExceptionDto(ExceptionDto dto)
        {
            // The timestamp is set even if the later Update fails, since nothing here rolls the
            // field back.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteExceptionDto(Guid id)
        {
            return this.GenericRepository.Delete<ExceptionDto>(id);
        }
        #endregion

        #region ExceptionTypeDto

        public List<ExceptionTypeDto> GetAllExceptionTypeDto()
        {
            // Exception types use the plain GetAll form, unlike functions and machines, which pass
            // a column name and a flag.
            return this.GenericRepository.GetAll<ExceptionTypeDto>().ToList();
        }

        public ExceptionTypeDto GetExceptionTypeDto(Guid id)
        {
            return this.GenericRepository.Get<ExceptionTypeDto>(id);
        }

        public bool AddExceptionTypeDto(ExceptionTypeDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateExceptionTypeDto(ExceptionTypeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteExceptionTypeDto(Guid id)
        {
            return this.GenericRepository.Delete<ExceptionTypeDto>(id);
        }
        #endregion

        #region ExtraHourDto

        public List<ExtraHourDto> GetAllExtraHourDto()
        {
            // Extra-hour records are read in full through the plain GetAll form and copied into a
            // List.
            return this.GenericRepository.GetAll<ExtraHourDto>().ToList();
        }

        public ExtraHourDto GetExtraHourDto(Guid id)
        {
            return this.GenericRepository.Get<ExtraHourDto>(id);
        }

        public bool AddExtraHourDto(ExtraHourDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateExtraHourDto(ExtraHourDto dto)
        {
            // Stamps UpdatedAt with local time before the repository write, as in every other
            // Update method here.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteExtraHourDto(Guid id)
        {
            return this.GenericRepository.Delete<ExtraHourDto>(id);
        }
        #endregion

        #region FaceDto

        public List<FaceDto> GetAllFaceDto()
        {
            // Face records are read through the plain GetAll form and copied into a List.
            return this.GenericRepository.GetAll<FaceDto>().ToList();
        }

        public FaceDto GetFaceDto(Guid id)
        {
            return this.GenericRepository.Get<FaceDto>(id);
        }

        public bool AddFaceDto(FaceDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateFaceDto(FaceDto dto)
        {
            // The whole DTO goes to Update after the stamp, so every field the caller leaves in
            // the object is part of the write.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteFaceDto(Guid id)
        {
            return this.GenericRepository.Delete<FaceDto>(id);
        }
        #endregion

        #region FaceVisibleLightDto

        public List<FaceVisibleLightDto> GetAllFaceVisibleLightDto()
        {
            // Visible-light face records use the plain GetAll form, copied into a List.
            return this.GenericRepository.GetAll<FaceVisibleLightDto>().ToList();
        }

        public FaceVisibleLightDto GetFaceVisibleLightDto(Guid id)
        {
            return this.GenericRepository.Get<FaceVisibleLightDto>(id);
        }

        public bool AddFaceVisibleLightDto(FaceVisibleLightDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateFaceVisibleLightDto(FaceVisibleLightDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteFaceVisibleLightDto(Guid id)
        {
            return this.GenericRepository.Delete<FaceVisibleLightDto>(id);
        }
        #endregion

        #region FingerPrintDto

        public List<FingerPrintDto> GetAllFingerPrintDto()
        {
            // Fingerprint records are read through the plain GetAll form and copied into a List.
            return this.GenericRepository.GetAll<FingerPrintDto>().ToList();
        }

        public FingerPrintDto GetFingerPrintDto(Guid id)
        {
            return this.GenericRepository.Get<FingerPrintDto>(id);
        }

        public bool AddFingerPrintDto(FingerPrintDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateFingerPrintDto(FingerPrintDto dto)
        {
            // Same in-place UpdatedAt stamp before the write as the other types.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteFingerPrintDto(Guid id)
        {
            return this.GenericRepository.Delete<FingerPrintDto>(id);
        }
        #endregion

        #region FingerPrintTypeDto

        public List<FingerPrintTypeDto> GetAllFingerPrintTypeDto()
        {
            // Fingerprint types use the plain GetAll form with no column list or flag.
            return this.GenericRepository.GetAll<FingerPrintTypeDto>().ToList();
        }

        public FingerPrintTypeDto GetFingerPrintTypeDto(Guid id)
        {
            return this.GenericRepository.Get<FingerPrintTypeDto>(id);
        }

        public bool AddFingerPrintTypeDto(FingerPrintTypeDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateFingerPrintTypeDto(FingerPrintTypeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteFingerPrintTypeDto(Guid id)
        {
            return this.GenericRepository.Delete<FingerPrintTypeDto>(id);
        }
        #endregion

        #region FunctionDto

        public List<FunctionDto> GetAllFunctionDto()
        {
            // Calls GetAll with the column name "name" and the flag true, the same two-argument
            // form used for machines. The result is then copied into a List like every other
            // read-all method.
            return this.GenericRepository.GetAll<FunctionDto>("name", true).ToList();
        }

        public FunctionDto GetFunctionDto(Guid id)
        {
            return this.GenericRepository.Get<FunctionDto>(id);
        }

        public bool AddFunctionDto(FunctionDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateFunctionDto(FunctionDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteFunctionDto(Guid id)
        {
            return this.GenericRepository.Delete<FunctionDto>(id);
        }
        #endregion

        #region FunctionRoleDto

        public List<FunctionRoleDto> GetAllFunctionRoleDto()
        {
            // Function-role links use the plain GetAll form, without the "name" column argument
            // that the function list passes.
            return this.GenericRepository.GetAll<FunctionRoleDto>().ToList();
        }

        public FunctionRoleDto GetFunctionRoleDto(Guid id)
        {
            return this.GenericRepository.Get<FunctionRoleDto>(id);
        }

        public bool AddFunctionRoleDto(FunctionRoleDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateFunctionRoleDto(FunctionRoleDto dto)
        {
            // Stamps UpdatedAt with local time, then writes; the bool result comes straight from
            // the repository.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteFunctionRoleDto(Guid id)
        {
            return this.GenericRepository.Delete<FunctionRoleDto>(id);
        }
        #endregion

        #region GroupDto

        /// <summary>
        /// onlyEnable defaults to false, so callers that pass nothing get the group list with no
        /// extra condition.
        /// </summary>
        public List<GroupDto> GetAllGroupDto(bool onlyEnable = false)
        {
            // When onlyEnable is true the third argument is the text "AND enable = 1", which
            // begins with AND and so is meant to be joined onto a condition the repository already
            // builds. When it is false an empty string is passed instead. For example,
            // GetAllGroupDto(true) calls GetAll<GroupDto>("name", true, "AND enable = 1").
            return this.GenericRepository.GetAll<GroupDto>("name", true, onlyEnable ? "AND enable = 1" : "").ToList();
        }

        public GroupDto GetGroupDto(Guid id)
        {
            return this.GenericRepository.Get<GroupDto>(id);
        }

        public bool AddGroupDto(GroupDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateGroupDto(GroupDto dto)
        {
            // Group updates follow the shared pattern: the local time goes into UpdatedAt, then
            // the whole DTO is written.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteGroupDto(Guid id)
        {
            return this.GenericRepository.Delete<GroupDto>(id);
        }
        #endregion

        #region HolidayDto

        public List<HolidayDto> GetAllHolidayDto()
        {
            // Passes the three columns year, month and day, in that order, as the first argument
            // with the flag true. This is the same form the name-based lists use with a single
            // column.
            return this.GenericRepository.GetAll<HolidayDto>("year, month, day", true).ToList();
        }

        public HolidayDto GetHolidayDto(Guid id)
        {
            return this.GenericRepository.Get<HolidayDto>(id);
        }

        public bool AddHolidayDto(HolidayDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateHolidayDto(HolidayDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteHolidayDto(Guid id)
        {
            return this.GenericRepository.Delete<HolidayDto>(id);
        }
        #endregion

        #region HourPackageDto

        public List<HourPackageDto> GetAllHourPackageDto()
        {
            // Hour packages are read through the plain GetAll form and copied into a new List.
            return this.GenericRepository.GetAll<HourPackageDto>().ToList();
        }

        public HourPackageDto GetHourPackageDto(Guid id)
        {
            return this.GenericRepository.Get<HourPackageDto>(id);
        }

        public bool AddHourPackageDto(HourPackageDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateHourPackageDto(HourPackageDto dto)
        {
            // Stamps UpdatedAt before the write. Code that reads the same object afterwards sees
            // the new time even if Update returned false.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteHourPackageDto(Guid id)
        {
            return this.GenericRepository.Delete<HourPackageDto>(id);
        }
        #endregion

        #region HourPackageManualAdjustmentDto

        public List<HourPackageManualAdjustmentDto> GetAllHourPackageManualAdjustmentDto()
        {
            // Manual adjustments use the plain GetAll form and come back as a List.
            return this.GenericRepository.GetAll<HourPackageManualAdjustmentDto>().ToList();
        }

        public HourPackageManualAdjustmentDto GetHourPackageManualAdjustmentDto(Guid id)
        {
            return this.GenericRepository.Get<HourPackageManualAdjustmentDto>(id);
        }

        public bool AddHourPackageManualAdjustmentDto(HourPackageManualAdjustmentDto dto)
        {
            // Adjustments are inserted as given; this method computes or checks nothing about the
            // hours they carry.
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateHourPackageManualAdjustmentDto(HourPackageManualAdjustmentDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteHourPackageManualAdjustmentDto(Guid id)
        {
            return this.GenericRepository.Delete<HourPackageManualAdjustmentDto>(id);
        }
        #endregion

        #region HourPackageRealTimeDto

        public List<HourPackageRealTimeDto> GetAllHourPackageRealTimeDto()
        {
            // Real-time hour-package records are read with the plain GetAll form into a List.
            return this.GenericRepository.GetAll<HourPackageRealTimeDto>().ToList();
        }

        public HourPackageRealTimeDto GetHourPackageRealTimeDto(Guid id)
        {
            return this.GenericRepository.Get<HourPackageRealTimeDto>(id);
        }

        public bool AddHourPackageRealTimeDto(HourPackageRealTimeDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateHourPackageRealTimeDto(HourPackageRealTimeDto dto)
        {
            // Same local-clock stamp, then Update, as for the other hour-package types.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteHourPackageRealTimeDto(Guid id)
        {
            return this.GenericRepository.Delete<HourPackageRealTimeDto>(id);
        }
        #endregion

        #region HourPackageRealTimeResumeDto

        public List<HourPackageRealTimeResumeDto> GetAllHourPackageRealTimeResumeDto()
        {
            // Real-time resume records use the plain GetAll form, copied into a List.
            return this.GenericRepository.GetAll<HourPackageRealTimeResumeDto>().ToList();
        }

        public HourPackageRealTimeResumeDto GetHourPackageRealTimeResumeDto(Guid id)
        {
            return this.GenericRepository.Get<HourPackageRealTimeResumeDto>(id);
        }

        public bool AddHourPackageRealTimeResumeDto(HourPackageRealTimeResumeDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateHourPackageRealTimeResumeDto(HourPackageRealTimeResumeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteHourPackageRealTimeResumeDto(Guid id)
        {
            return this.GenericRepository.Delete<HourPackageRealTimeResumeDto>(id);
        }
        #endregion

        #region HourPackageReasonConfigurationDto

        public List<HourPackageReasonConfigurationDto> GetAllHourPackageReasonConfigurationDto()
        {
            // Reason configurations are read through the plain GetAll form and copied into a List.
            return this.GenericRepository.GetAll<HourPackageReasonConfigurationDto>().ToList();
        }

        public HourPackageReasonConfigurationDto GetHourPackageReasonConfigurationDto(Guid id)
        {
            return this.GenericRepository.Get<HourPackageReasonConfigurationDto>(id);
        }

        public bool AddHourPackageReasonConfigurationDto(HourPackageReasonConfigurationDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateHourPackageReasonConfigurationDto(HourPackageReasonConfigurationDto dto)
        {
            // The UpdatedAt stamp uses DateTime.Now, so values written by machines in different
            // time zones are not directly comparable.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteHourPackageReasonConfigurationDto(Guid id)
        {
            return this.GenericRepository.Delete<HourPackageReasonConfigurationDto>(id);
        }
        #endregion

        #region HourPackageResumeDto

        public List<HourPackageResumeDto> GetAllHourPackageResumeDto()
        {
            // Hour-package resumes come back through the plain GetAll form as a List.
            return this.GenericRepository.GetAll<HourPackageResumeDto>().ToList();
        }

        public HourPackageResumeDto GetHourPackageResumeDto(Guid id)
        {
            return this.GenericRepository.Get<HourPackageResumeDto>(id);
        }

        public bool AddHourPackageResumeDto(HourPackageResumeDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateHourPackageResumeDto(HourPackageResumeDto dto)
        {
            // Resume updates stamp UpdatedAt and then write the whole object, as every Update
            // method in this file does.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteHourPackageResumeDto(Guid id)
        {
            return this.GenericRepository.Delete<HourPackageResumeDto>(id);
        }
        #endregion

        #region MachineDto

        public List<MachineDto> GetAllMachineDto()
        {
            // Uses the same "name" column and true flag as the function list, so machines and
            // functions are fetched in the same way.
            return this.GenericRepository.GetAll<MachineDto>("name", true).ToList();
        }

        public MachineDto GetMachineDto(Guid id)
        {
            return this.GenericRepository.Get<MachineDto>(id);
        }

        public bool AddMachineDto(MachineDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateMachineDto(MachineDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteMachineDto(Guid id)
        {
            return this.GenericRepository.Delete<MachineDto>(id);
        }
        #endregion

        #region MailBoxDto

        public List<MailBoxDto> GetAllMailBoxDto()
        {
            // Passes "createdAt" as the column argument with the flag true. It is the only
            // read-all method here that names a timestamp column rather than a name or date parts.
            return this.GenericRepository.GetAll<MailBoxDto>("createdAt", true).ToList();
        }

        public MailBoxDto GetMailBoxDto(Guid id)
        {
            return this.GenericRepository.Get<MailBoxDto>(id);
        }

        public bool AddMailBoxDto(MailBoxDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateMailBoxDto(MailBoxDto dto)
        {
            // Mailbox updates stamp UpdatedAt and leave createdAt as the caller supplied it.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteMailBoxDto(Guid id)
        {
            return this.GenericRepository.Delete<MailBoxDto>(id);
        }
        #endregion

        #region MaterialRequestDto

        public List<MaterialRequestDto> GetAllMaterialRequestDto()
        {
            // Material requests are read through the plain GetAll form and copied into a List.
            return this.GenericRepository.GetAll<MaterialRequestDto>().ToList();
        }

        public MaterialRequestDto GetMaterialRequestDto(Guid id)
        {
            return this.GenericRepository.Get<MaterialRequestDto>(id);
        }

        public bool AddMaterialRequestDto(MaterialRequestDto dto)
        {
            return this.GenericRepository.Insert(dto);
        }
        public bool UpdateMaterialRequestDto(MaterialRequestDto dto)
        {
            // Stamps UpdatedAt on the caller's object with local time before the repository write.
            dto.UpdatedAt = DateTime.Now;
            return this.GenericRepository.Update(dto);
        }

        public bool DeleteMaterialRequestDto(Guid id)
        {
            // Deletes the material request by Guid and returns the repository's bool unchanged; no
            // related rows are handled here.
            return this.GenericRepository.Delete<MaterialRequestDto>(id);
        }
        #endregion

    }
}
