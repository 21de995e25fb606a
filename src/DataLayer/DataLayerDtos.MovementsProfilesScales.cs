/*
 * Gives the partial DataLayerDtos class typed create, read, update and delete helpers for a batch
 * of DTO types: material request files, messages and options, month schedules, movement records,
 * nationalities, news items, profiles, reasons, cards, roles, salary types and scale records.
 * Every method forwards to a generic GenericRepository call, with the DTO type as the type
 * argument, so table mapping and SQL are handled there rather than here. The only logic added in
 * this code is in the update helpers, which set UpdatedAt on the caller's object before handing it
 * to the repository. The read-all helpers copy the repository's sequence into a List; some pass
 * the string "name" to GetAll and others call it with no arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using time.track.logic.Dtos;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Runtime.InteropServices;


using System.Linq.Expressions;
using DataLayer.Repositories;

namespace DataLayer
{
    public partial class DataLayerDtos
    {
        #region MaterialRequestFileDto

        /// <summary>
        /// Copies the sequence returned by GenericRepository.GetAll into a new List. The caller
        /// gets a materialized collection it can index, count or change without going back to the
        /// repository's result. No filter or argument is passed, unlike the option list further
        /// down.
        /// </summary>
        public List<MaterialRequestFileDto> GetAllMaterialRequestFileDto()
        {
            return GenericRepository.GetAll<MaterialRequestFileDto>().ToList();
        }
        /// <summary>
        /// Looks up one record by its Guid key through the repository. This method does no check of
        /// its own, so what comes back for an unknown id is decided entirely by
        /// GenericRepository.Get.
        /// </summary>
        public MaterialRequestFileDto GetMaterialRequestFileDto(Guid id)
        {
            return GenericRepository.Get<MaterialRequestFileDto>(id);
        }

        /// <summary>
        /// Hands the caller's object to Insert unchanged. No id, creation time or UpdatedAt is set
        /// here, so the caller or the repository must fill in those fields. The bool is passed
        /// straight through from Insert.
        /// </summary>
        public bool AddMaterialRequestFileDto(MaterialRequestFileDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        /// <summary>
        /// Records the time of the change on the object before saving it, so the row written by
        /// Update carries the moment of this call rather than whatever the object held before.
        /// </summary>
        public bool UpdateMaterialRequestFileDto(MaterialRequestFileDto dto)
        {
            // DateTime.Now is local machine time, not UTC. The assignment changes the caller's own
            // instance and runs before Update. The object therefore keeps the new UpdatedAt even
            // if Update returns false, and a caller that reuses it will see that value.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        /// <summary>
        /// Deletes by key alone. The Guid carries no type information, so the explicit type
        /// argument is what tells the repository which DTO mapping to use. Calling this with the
        /// wrong generic type would target that other type's records.
        /// </summary>
        public bool DeleteMaterialRequestFileDto(Guid id)
        {
            return GenericRepository.Delete<MaterialRequestFileDto>(id);
        }

        #endregion

        #region MaterialRequestMessageDto

        /// <summary>
        /// Follows the same pattern as the material request file list: GetAll with no arguments,
        /// then materialized with ToList.
        /// </summary>
        public List<MaterialRequestMessageDto> GetAllMaterialRequestMessageDto()
        {
            return GenericRepository.GetAll<MaterialRequestMessageDto>().ToList();
        }
        public MaterialRequestMessageDto GetMaterialRequestMessageDto(Guid id)
        {
            return GenericRepository.Get<MaterialRequestMessageDto>(id);
        }

        public bool AddMaterialRequestMessageDto(MaterialRequestMessageDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateMaterialRequestMessageDto(MaterialRequestMessageDto dto)
        {
            // As with the other update helpers, the timestamp is set in place on the passed object
            // before it is forwarded. Callers get no separate copy.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteMaterialRequestMessageDto(Guid id)
        {
            return GenericRepository.Delete<MaterialRequestMessageDto>(id);
        }

        #endregion

        #region MaterialRequestOptionDto

        /// <summary>
        /// Passes the string "name" to GetAll, where the file and message lists use the overload
        /// with no arguments. The same string goes to the lists for movement reasons and types,
        /// nationalities, news items and their types, operational requirements, profiles, roles and
        /// scale services.
        /// </summary>
        public List<MaterialRequestOptionDto> GetAllMaterialRequestOptionDto()
        {
            return GenericRepository.GetAll<MaterialRequestOptionDto>("name").ToList();
        }
        public MaterialRequestOptionDto GetMaterialRequestOptionDto(Guid id)
        {
            return GenericRepository.Get<MaterialRequestOptionDto>(id);
        }

        public bool AddMaterialRequestOptionDto(MaterialRequestOptionDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateMaterialRequestOptionDto(MaterialRequestOptionDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteMaterialRequestOptionDto(Guid id)
        {
            return GenericRepository.Delete<MaterialRequestOptionDto>(id);
        }

        #endregion

        #region MonthScheduleDto

        /// <summary>
        /// Month schedules use the GetAll overload with no arguments, like the movement-related
        /// lists that follow.
        /// </summary>
        public List<MonthScheduleDto> GetAllMonthScheduleDto()
        {
            return GenericRepository.GetAll<MonthScheduleDto>().ToList();
        }
        public MonthScheduleDto GetMonthScheduleDto(Guid id)
        {
            return GenericRepository.Get<MonthScheduleDto>(id);
        }

        public bool AddMonthScheduleDto(MonthScheduleDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateMonthScheduleDto(MonthScheduleDto dto)
        {
            // Same in-place UpdatedAt stamp before Update. Only this field is touched; every other
            // property goes to the repository exactly as the caller set it.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteMonthScheduleDto(Guid id)
        {
            return GenericRepository.Delete<MonthScheduleDto>(id);
        }

        #endregion

        #region MovementDto

        /// <summary>
        /// Lists every MovementDto the repository returns. Nothing here narrows the result, so the
        /// list holds every record GetAll yields.
        /// </summary>
        public List<MovementDto> GetAllMovementDto()
        {
            return GenericRepository.GetAll<MovementDto>().ToList();
        }
        public MovementDto GetMovementDto(Guid id)
        {
            return GenericRepository.Get<MovementDto>(id);
        }

        public bool AddMovementDto(MovementDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateMovementDto(MovementDto dto)
        {
            // The stamp is written before the Update call, so whatever Update persists includes
            // it. Reversing the two lines would save the old value and leave the new one only in
            // memory.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteMovementDto(Guid id)
        {
            return GenericRepository.Delete<MovementDto>(id);
        }

        #endregion

        #region MovimentFromDeviceDto

        /// <summary>
        /// Device movement records are read through the same generic path as manually entered
        /// movements. Only the type argument separates the two.
        /// </summary>
        public List<MovimentFromDeviceDto> GetAllMovimentFromDeviceDto()
        {
            return GenericRepository.GetAll<MovimentFromDeviceDto>().ToList();
        }
        public MovimentFromDeviceDto GetMovimentFromDeviceDto(Guid id)
        {
            return GenericRepository.Get<MovimentFromDeviceDto>(id);
        }

        public bool AddMovimentFromDeviceDto(MovimentFromDeviceDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateMovimentFromDeviceDto(MovimentFromDeviceDto dto)
        {
            // Sets UpdatedAt in place and forwards the object; the repository's bool is returned
            // as is.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteMovimentFromDeviceDto(Guid id)
        {
            return GenericRepository.Delete<MovimentFromDeviceDto>(id);
        }

        #endregion

        #region MovimentLogDto

        public List<MovimentLogDto> GetAllMovimentLogDto()
        {
            // Movement log records are also listed through the GetAll overload with no arguments.
            return GenericRepository.GetAll<MovimentLogDto>().ToList();
        }
        public MovimentLogDto GetMovimentLogDto(Guid id)
        {
            return GenericRepository.Get<MovimentLogDto>(id);
        }

        public bool AddMovimentLogDto(MovimentLogDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateMovimentLogDto(MovimentLogDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteMovimentLogDto(Guid id)
        {
            return GenericRepository.Delete<MovimentLogDto>(id);
        }

        #endregion

        #region MovimentReasonDto

        public List<MovimentReasonDto> GetAllMovimentReasonDto()
        {
            // Movement reasons pass "name" to GetAll, matching the option, type and nationality
            // lists rather than the other movement lists.
            return GenericRepository.GetAll<MovimentReasonDto>("name").ToList();
        }
        public MovimentReasonDto GetMovimentReasonDto(Guid id)
        {
            return GenericRepository.Get<MovimentReasonDto>(id);
        }

        public bool AddMovimentReasonDto(MovimentReasonDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateMovimentReasonDto(MovimentReasonDto dto)
        {
            // Same pattern: local time written to the caller's object, then Update, with the
            // repository's result returned unchanged.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteMovimentReasonDto(Guid id)
        {
            return GenericRepository.Delete<MovimentReasonDto>(id);
        }

        #endregion

        #region MovimentSuggestedDto

        public List<MovimentSuggestedDto> GetAllMovimentSuggestedDto()
        {
            // Suggested movements use GetAll with no arguments and are copied into a List.
            return GenericRepository.GetAll<MovimentSuggestedDto>().ToList();
        }
        public MovimentSuggestedDto GetMovimentSuggestedDto(Guid id)
        {
            return GenericRepository.Get<MovimentSuggestedDto>(id);
        }

        public bool AddMovimentSuggestedDto(MovimentSuggestedDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateMovimentSuggestedDto(MovimentSuggestedDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteMovimentSuggestedDto(Guid id)
        {
            return GenericRepository.Delete<MovimentSuggestedDto>(id);
        }

        #endregion

        #region MovimentTypeDto

        public List<MovimentTypeDto> GetAllMovimentTypeDto()
        {
            // Movement types pass "name" to GetAll, like the other lists that hand a string to the
            // repository.
            return GenericRepository.GetAll<MovimentTypeDto>("name").ToList();
        }
        public MovimentTypeDto GetMovimentTypeDto(Guid id)
        {
            return GenericRepository.Get<MovimentTypeDto>(id);
        }

        public bool AddMovimentTypeDto(MovimentTypeDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateMovimentTypeDto(MovimentTypeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteMovimentTypeDto(Guid id)
        {
            return GenericRepository.Delete<MovimentTypeDto>(id);
        }

        #endregion

        #region NationalityDto

        public List<NationalityDto> GetAllNationalityDto()
        {
            // Nationalities pass "name" to GetAll. The string is handed to the repository
            // unchanged.
            return GenericRepository.GetAll<NationalityDto>("name").ToList();
        }
        public NationalityDto GetNationalityDto(Guid id)
        {
            return GenericRepository.Get<NationalityDto>(id);
        }

        public bool AddNationalityDto(NationalityDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateNationalityDto(NationalityDto dto)
        {
            // UpdatedAt is stamped here as in every other update helper, so these records carry
            // the same audit field as the rest.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteNationalityDto(Guid id)
        {
            return GenericRepository.Delete<NationalityDto>(id);
        }

        #endregion

        #region NewDto

        public List<NewDto> GetAllNewDto()
        {
            // News items pass "name" to GetAll as well.
            return GenericRepository.GetAll<NewDto>("name").ToList();
        }
        public NewDto GetNewDto(Guid id)
        {
            return GenericRepository.Get<NewDto>(id);
        }

        public bool AddNewDto(NewDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateNewDto(NewDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteNewDto(Guid id)
        {
            return GenericRepository.Delete<NewDto>(id);
        }

        #endregion

        #region NewTypeDto

        public List<NewTypeDto> GetAllNewTypeDto()
        {
            // News item types pass "name" to GetAll, the same as the news items themselves.
            return GenericRepository.GetAll<NewTypeDto>("name").ToList();
        }
        public NewTypeDto GetNewTypeDto(Guid id)
        {
            return GenericRepository.Get<NewTypeDto>(id);
        }

        public bool AddNewTypeDto(NewTypeDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateNewTypeDto(NewTypeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteNewTypeDto(Guid id)
        {
            return GenericRepository.Delete<NewTypeDto>(id);
        }

        #endregion

        #region OperationalRequirementDto

        public List<OperationalRequirementDto> GetAllOperationalRequirementDto()
        {
            // Operational requirements pass "name" to GetAll.
            return GenericRepository.GetAll<OperationalRequirementDto>("name").ToList();
        }
        public OperationalRequirementDto GetOperationalRequirementDto(Guid id)
        {
            return GenericRepository.Get<OperationalRequirementDto>(id);
        }

        public bool AddOperationalRequirementDto(OperationalRequirementDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateOperationalRequirementDto(OperationalRequirementDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteOperationalRequirementDto(Guid id)
        {
            return GenericRepository.Delete<OperationalRequirementDto>(id);
        }

        #endregion

        #region PalmDto

        public List<PalmDto> GetAllPalmDto()
        {
            // Palm records use GetAll with no arguments.
            return GenericRepository.GetAll<PalmDto>().ToList();
        }
        public PalmDto GetPalmDto(Guid id)
        {
            return GenericRepository.Get<PalmDto>(id);
        }

        public bool AddPalmDto(PalmDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdatePalmDto(PalmDto dto)
        {
            // Stamped with local time before Update, like the others. The value comes from the
            // clock of the machine running this code, not from the database server.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeletePalmDto(Guid id)
        {
            return GenericRepository.Delete<PalmDto>(id);
        }

        #endregion

        #region ProfileDepartmentDto

        public List<ProfileDepartmentDto> GetAllProfileDepartmentDto()
        {
            // Profile-to-department links use the GetAll overload with no arguments, in contrast
            // to ProfileDto just below.
            return GenericRepository.GetAll<ProfileDepartmentDto>().ToList();
        }
        public ProfileDepartmentDto GetProfileDepartmentDto(Guid id)
        {
            return GenericRepository.Get<ProfileDepartmentDto>(id);
        }

        public bool AddProfileDepartmentDto(ProfileDepartmentDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateProfileDepartmentDto(ProfileDepartmentDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteProfileDepartmentDto(Guid id)
        {
            return GenericRepository.Delete<ProfileDepartmentDto>(id);
        }

        #endregion

        #region ProfileDto

        public List<ProfileDto> GetAllProfileDto()
        {
            // Profiles pass "name" to GetAll.
            return GenericRepository.GetAll<ProfileDto>("name").ToList();
        }
        public ProfileDto GetProfileDto(Guid id)
        {
            return GenericRepository.Get<ProfileDto>(id);
        }

        public bool AddProfileDto(ProfileDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateProfileDto(ProfileDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteProfileDto(Guid id)
        {
            return GenericRepository.Delete<ProfileDto>(id);
        }

        #endregion

        #region ProfileMonthScheduleDto

        public List<ProfileMonthScheduleDto> GetAllProfileMonthScheduleDto()
        {
            // Profile month schedule links are read with GetAll and no arguments.
            return GenericRepository.GetAll<ProfileMonthScheduleDto>().ToList();
        }
        public ProfileMonthScheduleDto GetProfileMonthScheduleDto(Guid id)
        {
            return GenericRepository.Get<ProfileMonthScheduleDto>(id);
        }

        public bool AddProfileMonthScheduleDto(ProfileMonthScheduleDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateProfileMonthScheduleDto(ProfileMonthScheduleDto dto)
        {
            // Sets UpdatedAt in place on the link object before saving it.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteProfileMonthScheduleDto(Guid id)
        {
            return GenericRepository.Delete<ProfileMonthScheduleDto>(id);
        }

        #endregion

        #region ReasonContingentDto

        public List<ReasonContingentDto> GetAllReasonContingentDto()
        {
            // Contingent reasons use GetAll with no arguments, while ReasonDto below passes a
            // string.
            return GenericRepository.GetAll<ReasonContingentDto>().ToList();
        }
        public ReasonContingentDto GetReasonContingentDto(Guid id)
        {
            return GenericRepository.Get<ReasonContingentDto>(id);
        }

        public bool AddReasonContingentDto(ReasonContingentDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateReasonContingentDto(ReasonContingentDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteReasonContingentDto(Guid id)
        {
            return GenericRepository.Delete<ReasonContingentDto>(id);
        }

        #endregion

        #region ReasonDto

        public List<ReasonDto> GetAllReasonDto()
        {
            // Passes "Name" with a capital N, where every other region in this class passes
            // lowercase "name". The string is forwarded unchanged, so GenericRepository alone
            // decides how its case is treated.
            return GenericRepository.GetAll<ReasonDto>("Name").ToList();
        }
        public ReasonDto GetReasonDto(Guid id)
        {
            return GenericRepository.Get<ReasonDto>(id);
        }

        public bool AddReasonDto(ReasonDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateReasonDto(ReasonDto dto)
        {
            // Same in-place stamp; the caller's ReasonDto keeps the new UpdatedAt after this
            // returns.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteReasonDto(Guid id)
        {
            return GenericRepository.Delete<ReasonDto>(id);
        }

        #endregion

        #region RfidCardDto

        public List<RfidCardDto> GetAllRfidCardDto()
        {
            // RFID cards use GetAll with no arguments.
            return GenericRepository.GetAll<RfidCardDto>().ToList();
        }
        public RfidCardDto GetRfidCardDto(Guid id)
        {
            return GenericRepository.Get<RfidCardDto>(id);
        }

        public bool AddRfidCardDto(RfidCardDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateRfidCardDto(RfidCardDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteRfidCardDto(Guid id)
        {
            return GenericRepository.Delete<RfidCardDto>(id);
        }

        #endregion

        #region RoleDto

        public List<RoleDto> GetAllRoleDto()
        {
            // Roles pass "name" to GetAll.
            return GenericRepository.GetAll<RoleDto>("name").ToList();
        }
        public RoleDto GetRoleDto(Guid id)
        {
            return GenericRepository.Get<RoleDto>(id);
        }

        public bool AddRoleDto(RoleDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateRoleDto(RoleDto dto)
        {
            // Sets UpdatedAt on the role object before Update, so the saved row and the in-memory
            // object carry the same value.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteRoleDto(Guid id)
        {
            return GenericRepository.Delete<RoleDto>(id);
        }

        #endregion

        #region SalaryTypeDto

        public List<SalaryTypeDto> GetAllSalaryTypeDto()
        {
            // Salary types use GetAll with no arguments.
            return GenericRepository.GetAll<SalaryTypeDto>().ToList();
        }
        public SalaryTypeDto GetSalaryTypeDto(Guid id)
        {
            return GenericRepository.Get<SalaryTypeDto>(id);
        }

        public bool AddSalaryTypeDto(SalaryTypeDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateSalaryTypeDto(SalaryTypeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteSalaryTypeDto(Guid id)
        {
            return GenericRepository.Delete<SalaryTypeDto>(id);
        }

        #endregion

        #region ScaleDto

        public List<ScaleDto> GetAllScaleDto()
        {
            // Scales use GetAll with no arguments, while scale services below pass "name".
            return GenericRepository.GetAll<ScaleDto>().ToList();
        }
        public ScaleDto GetScaleDto(Guid id)
        {
            return GenericRepository.Get<ScaleDto>(id);
        }

        public bool AddScaleDto(ScaleDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateScaleDto(ScaleDto dto)
        {
            // Sets the local-time stamp and then forwards the object to Update.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteScaleDto(Guid id)
        {
            return GenericRepository.Delete<ScaleDto>(id);
        }

        #endregion

        #region ScaleRuleDto

        public List<ScaleRuleDto> GetAllScaleRuleDto()
        {
            // Scale rules use GetAll with no arguments.
            return GenericRepository.GetAll<ScaleRuleDto>().ToList();
        }
        public ScaleRuleDto GetScaleRuleDto(Guid id)
        {
            return GenericRepository.Get<ScaleRuleDto>(id);
        }

        public bool AddScaleRuleDto(ScaleRuleDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateScaleRuleDto(ScaleRuleDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteScaleRuleDto(Guid id)
        {
            return GenericRepository.Delete<ScaleRuleDto>(id);
        }

        #endregion

        #region ScaleServiceDto

        public List<ScaleServiceDto> GetAllScaleServiceDto()
        {
            // Scale services pass "name" to GetAll.
            return GenericRepository.GetAll<ScaleServiceDto>("name").ToList();
        }
        public ScaleServiceDto GetScaleServiceDto(Guid id)
        {
            return GenericRepository.Get<ScaleServiceDto>(id);
        }

        public bool AddScaleServiceDto(ScaleServiceDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateScaleServiceDto(ScaleServiceDto dto)
        {
            // Same stamp-then-update sequence as the other types; the repository's bool is
            // returned unchanged.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteScaleServiceDto(Guid id)
        {
            return GenericRepository.Delete<ScaleServiceDto>(id);
        }

        #endregion

        #region ScaleServiceRuleDto

        /// <summary>
        /// Scale service rules use GetAll with no arguments, copied into a List.
        /// </summary>
        public List<ScaleServiceRuleDto> GetAllScaleServiceRuleDto()
        {
            return GenericRepository.GetAll<ScaleServiceRuleDto>().ToList();
        }
        /// <summary>
        /// Looks up one scale service rule by Guid; what is returned for a missing key is decided
        /// by GenericRepository.Get.
        /// </summary>
        public ScaleServiceRuleDto GetScaleServiceRuleDto(Guid id)
        {
            return GenericRepository.Get<ScaleServiceRuleDto>(id);
        }

        /// <summary>
        /// Inserts the scale service rule as given, with no timestamp set by this method.
        /// </summary>
        public bool AddScaleServiceRuleDto(ScaleServiceRuleDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        #endregion
    }
}
