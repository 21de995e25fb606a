/*
 * Gives callers create, read, update and delete calls for schedule, sector, skill, audit, task,
 * telework and tracking record types by handing each call to GenericRepository. The class holds no
 * state; the generic argument or the dto passed in decides which record type is touched. Update
 * methods write the current local time into UpdatedAt before saving. Add methods insert the dto as
 * given. GetAll methods copy the repository's results into a new list, and three of them pass an
 * extra string argument to GetAll.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DataLayer.Repositories;
using time.track.logic.Dtos;

namespace DataLayer
{
    public partial class DataLayerDtos
    {
        // =======================
        // SCALE SERVICE RULE DTO
        // =======================

        public bool UpdateScaleServiceRuleDto(ScaleServiceRuleDto dto)
        {
            // Writes local wall-clock time (DateTime.Now, not UtcNow) into UpdatedAt before the
            // save so the new value goes out with the update. Moving this after the Update call
            // would save the old timestamp. The dto keeps the new value even when Update returns
            // false. For example, a call made at 14:05 local time leaves 14:05 in UpdatedAt
            // whatever the machine's UTC offset is.
            dto.UpdatedAt = DateTime.Now;
            // Passes back the repository's bool result unchanged. Nothing here catches exceptions,
            // so anything Update throws reaches the caller.
            return GenericRepository.Update(dto);
        }

        /// <summary>
        /// Deletes by key alone. The generic argument, not the id, picks which record type is
        /// deleted from, so any Guid given here is looked up among ScaleServiceRuleDto records
        /// only.
        /// </summary>
        public bool DeleteScaleServiceRuleDto(Guid id)
        {
            // Returns the repository's success flag with no further check.
            return GenericRepository.Delete<ScaleServiceRuleDto>(id);
        }

        // =======================
        // SCALE SERVICE SCHEDULE DTO
        // =======================

        public List<ScaleServiceScheduleDto> GetAllScaleServiceScheduleDto()
        {
            // ToList enumerates the repository's sequence once and gives the caller a new List.
            // Adding or removing items in the result does not change what GetAll returned.
            return GenericRepository.GetAll<ScaleServiceScheduleDto>().ToList();
        }

        /// <summary>
        /// Passes the id straight through. Whatever GenericRepository.Get yields for an unknown id
        /// is what the caller gets, since there is no check here.
        /// </summary>
        public ScaleServiceScheduleDto GetScaleServiceScheduleDto(Guid id)
        {
            return GenericRepository.Get<ScaleServiceScheduleDto>(id);
        }

        /// <summary>
        /// Unlike the Update methods, nothing stamps UpdatedAt or any other field before Insert.
        /// The caller must fill in every value the record needs before calling.
        /// </summary>
        public bool AddScaleServiceScheduleDto(ScaleServiceScheduleDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateScaleServiceScheduleDto(ScaleServiceScheduleDto dto)
        {
            // Same stamping rule as the other Update methods: the timestamp is set on the caller's
            // own object, so it is visible to the caller after the call returns.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteScaleServiceScheduleDto(Guid id)
        {
            // Removal works only by id, so the caller needs the key and not a full dto.
            return GenericRepository.Delete<ScaleServiceScheduleDto>(id);
        }

        // =======================
        // SCHEDULE BREAK DTO
        // =======================

        public List<ScheduleBreakDto> GetAllScheduleBreakDto()
        {
            // The list is built fresh on each call. Two calls return two separate List objects
            // even when the stored data is the same.
            return GenericRepository.GetAll<ScheduleBreakDto>().ToList();
        }

        public ScheduleBreakDto GetScheduleBreakDto(Guid id)
        {
            return GenericRepository.Get<ScheduleBreakDto>(id);
        }

        public bool AddScheduleBreakDto(ScheduleBreakDto dto)
        {
            // The dto reaches Insert exactly as supplied, with no timestamp or validation step in
            // between.
            return GenericRepository.Insert(dto);
        }

        public bool UpdateScheduleBreakDto(ScheduleBreakDto dto)
        {
            // UpdatedAt is overwritten here, so any value the caller placed in it beforehand is
            // discarded.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteScheduleBreakDto(Guid id)
        {
            // The generic argument ScheduleBreakDto picks the record type. The same Guid passed to
            // another Delete method in this file would target a different type.
            return GenericRepository.Delete<ScheduleBreakDto>(id);
        }

        // =======================
        // SCHEDULE CHANGE DTO
        // =======================

        public List<ScheduleChangeDto> GetAllScheduleChangeDto()
        {
            // Copies all schedule change records into a new list, with no filtering or ordering
            // argument passed.
            return GenericRepository.GetAll<ScheduleChangeDto>().ToList();
        }

        public ScheduleChangeDto GetScheduleChangeDto(Guid id)
        {
            return GenericRepository.Get<ScheduleChangeDto>(id);
        }

        public bool AddScheduleChangeDto(ScheduleChangeDto dto)
        {
            // Insert's bool result is returned as is. No UpdatedAt is set on insert, so the field
            // holds whatever the caller left there.
            return GenericRepository.Insert(dto);
        }

        public bool UpdateScheduleChangeDto(ScheduleChangeDto dto)
        {
            // Stamped just before Update so the saved record and the caller's object carry the
            // same time.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteScheduleChangeDto(Guid id)
        {
            // Returns the repository's result, with no check that the record existed first.
            return GenericRepository.Delete<ScheduleChangeDto>(id);
        }

        // =======================
        // SCHEDULE CHANGE REQUEST DTO
        // =======================

        public List<ScheduleChangeRequestDto> GetAllScheduleChangeRequestDto()
        {
            // Enumerates every schedule change request the repository returns into a new list.
            return GenericRepository.GetAll<ScheduleChangeRequestDto>().ToList();
        }

        public ScheduleChangeRequestDto GetScheduleChangeRequestDto(Guid id)
        {
            return GenericRepository.Get<ScheduleChangeRequestDto>(id);
        }

        public bool AddScheduleChangeRequestDto(ScheduleChangeRequestDto dto)
        {
            // No fields are set before insert, unlike the matching Update method.
            return GenericRepository.Insert(dto);
        }

        public bool UpdateScheduleChangeRequestDto(ScheduleChangeRequestDto dto)
        {
            // Replaces UpdatedAt with the local time at the moment of the call, then saves.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteScheduleChangeRequestDto(Guid id)
        {
            return GenericRepository.Delete<ScheduleChangeRequestDto>(id);
        }

        // =======================
        // SCHEDULE DEPARTMENT DTO
        // =======================

        public List<ScheduleDepartmentDto> GetAllScheduleDepartmentDto()
        {
            // Uses the GetAll overload without arguments, like most list methods in this file.
            return GenericRepository.GetAll<ScheduleDepartmentDto>().ToList();
        }

        public ScheduleDepartmentDto GetScheduleDepartmentDto(Guid id)
        {
            return GenericRepository.Get<ScheduleDepartmentDto>(id);
        }

        public bool AddScheduleDepartmentDto(ScheduleDepartmentDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateScheduleDepartmentDto(ScheduleDepartmentDto dto)
        {
            // The timestamp is written even if the following Update fails, so the caller's dto can
            // show a time that was never saved.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteScheduleDepartmentDto(Guid id)
        {
            return GenericRepository.Delete<ScheduleDepartmentDto>(id);
        }

        // =======================
        // SCHEDULE DTO
        // =======================

        public List<ScheduleDto> GetAllScheduleDto()
        {
            // One of three GetAll calls in this file that pass a string, here "name". What the
            // repository does with it is decided inside GenericRepository, so the result can
            // differ from the overload without arguments.
            return GenericRepository.GetAll<ScheduleDto>("name").ToList();
        }

        public ScheduleDto GetScheduleDto(Guid id)
        {
            return GenericRepository.Get<ScheduleDto>(id);
        }

        public bool AddScheduleDto(ScheduleDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateScheduleDto(ScheduleDto dto)
        {
            // Local time is stamped first so the saved schedule carries the new UpdatedAt.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteScheduleDto(Guid id)
        {
            // The generic argument ScheduleDto picks the record type to delete from.
            return GenericRepository.Delete<ScheduleDto>(id);
        }

        // =======================
        // SCHEDULE SEQUENCE DTO
        // =======================

        public List<ScheduleSequenceDto> GetAllScheduleSequenceDto()
        {
            // Copies the repository's schedule sequence records into a new list.
            return GenericRepository.GetAll<ScheduleSequenceDto>().ToList();
        }

        public ScheduleSequenceDto GetScheduleSequenceDto(Guid id)
        {
            return GenericRepository.Get<ScheduleSequenceDto>(id);
        }

        public bool AddScheduleSequenceDto(ScheduleSequenceDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateScheduleSequenceDto(ScheduleSequenceDto dto)
        {
            // Overwrites any UpdatedAt the caller set, then saves through the repository.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteScheduleSequenceDto(Guid id)
        {
            return GenericRepository.Delete<ScheduleSequenceDto>(id);
        }

        // =======================
        // SCHOOL SCHEDULE DTO
        // =======================

        public List<SchoolScheduleDto> GetAllSchoolScheduleDto()
        {
            // Builds a new list of all school schedule records that GetAll returns.
            return GenericRepository.GetAll<SchoolScheduleDto>().ToList();
        }

        public SchoolScheduleDto GetSchoolScheduleDto(Guid id)
        {
            return GenericRepository.Get<SchoolScheduleDto>(id);
        }

        public bool AddSchoolScheduleDto(SchoolScheduleDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateSchoolScheduleDto(SchoolScheduleDto dto)
        {
            // Sets the time on the caller's object before Update, so the caller sees the stamped
            // value afterward.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteSchoolScheduleDto(Guid id)
        {
            return GenericRepository.Delete<SchoolScheduleDto>(id);
        }

        // =======================
        // SCHOOL SCHEDULE SCALE DTO
        // =======================

        public List<SchoolScheduleScaleDto> GetAllSchoolScheduleScaleDto()
        {
            // No argument is passed to GetAll, unlike the schedule, sector and task management
            // list methods.
            return GenericRepository.GetAll<SchoolScheduleScaleDto>().ToList();
        }

        public SchoolScheduleScaleDto GetSchoolScheduleScaleDto(Guid id)
        {
            return GenericRepository.Get<SchoolScheduleScaleDto>(id);
        }

        public bool AddSchoolScheduleScaleDto(SchoolScheduleScaleDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateSchoolScheduleScaleDto(SchoolScheduleScaleDto dto)
        {
            // Stamps local time, then passes the outcome of Update straight back.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteSchoolScheduleScaleDto(Guid id)
        {
            return GenericRepository.Delete<SchoolScheduleScaleDto>(id);
        }

        // =======================
        // SECTOR DEPENDENT DTO
        // =======================

        public List<SectorDependentDto> GetAllSectorDependentDto()
        {
            // Materializes the sector dependent records into a new list for the caller.
            return GenericRepository.GetAll<SectorDependentDto>().ToList();
        }

        public SectorDependentDto GetSectorDependentDto(Guid id)
        {
            return GenericRepository.Get<SectorDependentDto>(id);
        }

        public bool AddSectorDependentDto(SectorDependentDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateSectorDependentDto(SectorDependentDto dto)
        {
            // The UpdatedAt write comes before Update so the new time is part of what gets saved.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteSectorDependentDto(Guid id)
        {
            return GenericRepository.Delete<SectorDependentDto>(id);
        }

        // =======================
        // SECTOR DTO
        // =======================

        public List<SectorDto> GetAllSectorDto()
        {
            // Passes the string "number" to GetAll. Only this list method uses that argument; its
            // effect is decided inside GenericRepository.
            return GenericRepository.GetAll<SectorDto>("number").ToList();
        }

        public SectorDto GetSectorDto(Guid id)
        {
            return GenericRepository.Get<SectorDto>(id);
        }

        public bool AddSectorDto(SectorDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateSectorDto(SectorDto dto)
        {
            // Stamps local time first, so the saved sector record and the caller's object agree on
            // UpdatedAt.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteSectorDto(Guid id)
        {
            return GenericRepository.Delete<SectorDto>(id);
        }

        // =======================
        // SECTOR MACHINE DTO
        // =======================

        public List<SectorMachineDto> GetAllSectorMachineDto()
        {
            // A new List is built on each call from the repository's sector machine sequence.
            return GenericRepository.GetAll<SectorMachineDto>().ToList();
        }

        public SectorMachineDto GetSectorMachineDto(Guid id)
        {
            return GenericRepository.Get<SectorMachineDto>(id);
        }

        public bool AddSectorMachineDto(SectorMachineDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateSectorMachineDto(SectorMachineDto dto)
        {
            // Same rule as the other Update methods: the local-time stamp is written first, then
            // the record is saved.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteSectorMachineDto(Guid id)
        {
            return GenericRepository.Delete<SectorMachineDto>(id);
        }

        // =======================
        // SKILL DTO
        // =======================

        public List<SkillDto> GetAllSkillDto()
        {
            // Copies all skill records into a new list, with no argument passed to GetAll.
            return GenericRepository.GetAll<SkillDto>().ToList();
        }

        public SkillDto GetSkillDto(Guid id)
        {
            return GenericRepository.Get<SkillDto>(id);
        }

        public bool AddSkillDto(SkillDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateSkillDto(SkillDto dto)
        {
            // The caller's value in UpdatedAt is replaced before the save.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteSkillDto(Guid id)
        {
            return GenericRepository.Delete<SkillDto>(id);
        }

        // =======================
        // SS ELEMENT DTO
        // =======================

        public List<SsElementDto> GetAllSsElementDto()
        {
            // Builds a new list of the records GetAll returns for this type.
            return GenericRepository.GetAll<SsElementDto>().ToList();
        }

        public SsElementDto GetSsElementDto(Guid id)
        {
            return GenericRepository.Get<SsElementDto>(id);
        }

        public bool AddSsElementDto(SsElementDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateSsElementDto(SsElementDto dto)
        {
            // Stamps the dto with local time, then delegates the save.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteSsElementDto(Guid id)
        {
            return GenericRepository.Delete<SsElementDto>(id);
        }

        // =======================
        // STATISTIC DTO
        // =======================

        public List<StatisticDto> GetAllStatisticDto()
        {
            // Enumerates all statistic records into a new list.
            return GenericRepository.GetAll<StatisticDto>().ToList();
        }

        public StatisticDto GetStatisticDto(Guid id)
        {
            return GenericRepository.Get<StatisticDto>(id);
        }

        public bool AddStatisticDto(StatisticDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateStatisticDto(StatisticDto dto)
        {
            // UpdatedAt is set even when Update then returns false.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteStatisticDto(Guid id)
        {
            return GenericRepository.Delete<StatisticDto>(id);
        }

        // =======================
        // SYSTEM AUDIT DTO
        // =======================

        public List<SystemAuditDto> GetAllSystemAuditDto()
        {
            // Loads every audit record the repository returns into a new list in one pass.
            return GenericRepository.GetAll<SystemAuditDto>().ToList();
        }

        public SystemAuditDto GetSystemAuditDto(Guid id)
        {
            return GenericRepository.Get<SystemAuditDto>(id);
        }

        public bool AddSystemAuditDto(SystemAuditDto dto)
        {
            // Audit entries are inserted unchanged. Nothing here fills UpdatedAt or any other
            // field.
            return GenericRepository.Insert(dto);
        }

        public bool UpdateSystemAuditDto(SystemAuditDto dto)
        {
            // Updating an audit record still stamps local time first, the same as every other
            // Update method in this file.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteSystemAuditDto(Guid id)
        {
            return GenericRepository.Delete<SystemAuditDto>(id);
        }

        // =======================
        // SYSTEM AUDIT TYPE DTO
        // =======================

        public List<SystemAuditTypeDto> GetAllSystemAuditTypeDto()
        {
            // Copies all audit type records into a new list.
            return GenericRepository.GetAll<SystemAuditTypeDto>().ToList();
        }

        public SystemAuditTypeDto GetSystemAuditTypeDto(Guid id)
        {
            return GenericRepository.Get<SystemAuditTypeDto>(id);
        }

        public bool AddSystemAuditTypeDto(SystemAuditTypeDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateSystemAuditTypeDto(SystemAuditTypeDto dto)
        {
            // Local time is written into UpdatedAt before the save is attempted.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteSystemAuditTypeDto(Guid id)
        {
            return GenericRepository.Delete<SystemAuditTypeDto>(id);
        }

        // =======================
        // TASK MANAGEMENT DTO
        // =======================

        public List<TaskManagementDto> GetAllTaskManagementDto()
        {
            // Passes "name" to GetAll, like the schedule list method does. How that string is
            // applied is decided inside GenericRepository.
            return GenericRepository.GetAll<TaskManagementDto>("name").ToList();
        }

        public TaskManagementDto GetTaskManagementDto(Guid id)
        {
            return GenericRepository.Get<TaskManagementDto>(id);
        }

        public bool AddTaskManagementDto(TaskManagementDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateTaskManagementDto(TaskManagementDto dto)
        {
            // Stamps local time before Update, so the saved task record carries the new value.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteTaskManagementDto(Guid id)
        {
            return GenericRepository.Delete<TaskManagementDto>(id);
        }

        // =======================
        // TASK MANAGEMENT EMPLOYEE OR MACHINE MOVEMENT DTO
        // =======================

        public List<TaskManagementEmployeeOrMachineMovementDto> GetAllTaskManagementEmployeeOrMachineMovementDto()
        {
            // Builds a new list of all employee or machine movement records.
            return GenericRepository.GetAll<TaskManagementEmployeeOrMachineMovementDto>().ToList();
        }

        public TaskManagementEmployeeOrMachineMovementDto GetTaskManagementEmployeeOrMachineMovementDto(Guid id)
        {
            return GenericRepository.Get<TaskManagementEmployeeOrMachineMovementDto>(id);
        }

        public bool AddTaskManagementEmployeeOrMachineMovementDto(TaskManagementEmployeeOrMachineMovementDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateTaskManagementEmployeeOrMachineMovementDto(TaskManagementEmployeeOrMachineMovementDto dto)
        {
            // Overwrites UpdatedAt on the caller's object, then saves.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteTaskManagementEmployeeOrMachineMovementDto(Guid id)
        {
            return GenericRepository.Delete<TaskManagementEmployeeOrMachineMovementDto>(id);
        }

        // =======================
        // TASK MANAGEMENT MOVIMENT DTO
        // =======================

        public List<TaskManagementMovimentDto> GetAllTaskManagementMovimentDto()
        {
            // Copies the task management movement records into a new list.
            return GenericRepository.GetAll<TaskManagementMovimentDto>().ToList();
        }

        public TaskManagementMovimentDto GetTaskManagementMovimentDto(Guid id)
        {
            return GenericRepository.Get<TaskManagementMovimentDto>(id);
        }

        public bool AddTaskManagementMovimentDto(TaskManagementMovimentDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateTaskManagementMovimentDto(TaskManagementMovimentDto dto)
        {
            // The timestamp is written first so the update carries it.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteTaskManagementMovimentDto(Guid id)
        {
            return GenericRepository.Delete<TaskManagementMovimentDto>(id);
        }

        // =======================
        // TASK MANAGEMENT PROFILE DTO
        // =======================

        public List<TaskManagementProfileDto> GetAllTaskManagementProfileDto()
        {
            // Builds a fresh list of task management profile records.
            return GenericRepository.GetAll<TaskManagementProfileDto>().ToList();
        }

        public TaskManagementProfileDto GetTaskManagementProfileDto(Guid id)
        {
            return GenericRepository.Get<TaskManagementProfileDto>(id);
        }

        public bool AddTaskManagementProfileDto(TaskManagementProfileDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateTaskManagementProfileDto(TaskManagementProfileDto dto)
        {
            // Stamps local time, then saves through the repository.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteTaskManagementProfileDto(Guid id)
        {
            return GenericRepository.Delete<TaskManagementProfileDto>(id);
        }

        // =======================
        // TASK MANAGEMENT SECTOR DTO
        // =======================

        public List<TaskManagementSectorDto> GetAllTaskManagementSectorDto()
        {
            // Enumerates the task management sector records into a new list.
            return GenericRepository.GetAll<TaskManagementSectorDto>().ToList();
        }

        public TaskManagementSectorDto GetTaskManagementSectorDto(Guid id)
        {
            return GenericRepository.Get<TaskManagementSectorDto>(id);
        }

        public bool AddTaskManagementSectorDto(TaskManagementSectorDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateTaskManagementSectorDto(TaskManagementSectorDto dto)
        {
            // UpdatedAt is replaced before the save, whatever value it held.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteTaskManagementSectorDto(Guid id)
        {
            return GenericRepository.Delete<TaskManagementSectorDto>(id);
        }

        // =======================
        // TASK MANAGEMENT UNIT DTO
        // =======================

        public List<TaskManagementUnitDto> GetAllTaskManagementUnitDto()
        {
            // Copies all task management unit records into a new list.
            return GenericRepository.GetAll<TaskManagementUnitDto>().ToList();
        }

        public TaskManagementUnitDto GetTaskManagementUnitDto(Guid id)
        {
            return GenericRepository.Get<TaskManagementUnitDto>(id);
        }

        public bool AddTaskManagementUnitDto(TaskManagementUnitDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateTaskManagementUnitDto(TaskManagementUnitDto dto)
        {
            // Local time is stamped first, then the outcome of Update is returned.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteTaskManagementUnitDto(Guid id)
        {
            return GenericRepository.Delete<TaskManagementUnitDto>(id);
        }

        // =======================
        // TELEWORK PICTURE DTO
        // =======================

        public List<TeleworkPictureDto> GetAllTeleworkPictureDto()
        {
            // Materializes the telework picture records into a new list in one call.
            return GenericRepository.GetAll<TeleworkPictureDto>().ToList();
        }

        public TeleworkPictureDto GetTeleworkPictureDto(Guid id)
        {
            return GenericRepository.Get<TeleworkPictureDto>(id);
        }

        public bool AddTeleworkPictureDto(TeleworkPictureDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateTeleworkPictureDto(TeleworkPictureDto dto)
        {
            // Stamps the caller's dto with local time before saving it.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteTeleworkPictureDto(Guid id)
        {
            return GenericRepository.Delete<TeleworkPictureDto>(id);
        }

        // =======================
        // TRACKING REQUEST DTO
        // =======================

        public List<TrackingRequestDto> GetAllTrackingRequestDto()
        {
            // Builds a new list of every tracking request GetAll returns.
            return GenericRepository.GetAll<TrackingRequestDto>().ToList();
        }

        public TrackingRequestDto GetTrackingRequestDto(Guid id)
        {
            return GenericRepository.Get<TrackingRequestDto>(id);
        }

        public bool AddTrackingRequestDto(TrackingRequestDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateTrackingRequestDto(TrackingRequestDto dto)
        {
            // Same as the other Update methods: UpdatedAt gets local time, then Update's result is
            // returned unchanged.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteTrackingRequestDto(Guid id)
        {
            // The generic argument TrackingRequestDto picks the record type, so the id is matched
            // among tracking requests only.
            return GenericRepository.Delete<TrackingRequestDto>(id);
        }
    }
}
