/*
 * Wraps GenericRepository in per-type methods for a long list of DTO types, with each region
 * offering the same calls: list all, fetch one by Guid, insert, update and delete. Each method
 * forwards to the matching generic repository call and returns its result unchanged, so the bool
 * results and any exceptions come from the repository. Every update method except the one for
 * VacationTypeDto first overwrites the dto's UpdatedAt with the local clock, which changes the
 * caller's object before the write. Only the time zone and visitor list methods pass extra query
 * arguments and can limit results to active rows. The SensorDto and VisitorDoorDto regions have
 * fewer methods than the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataLayer.Repositories;
using time.track.logic.Dtos;

namespace DataLayer {
    public partial class DataLayerDtos {

        #region SensorDto Methods

        /// <summary>
        /// Looks up one sensor by its Guid key and hands back whatever GenericRepository.Get
        /// returns, including for an id it cannot find.
        /// </summary>
        public SensorDto GetSensorDto(Guid id) {
            return GenericRepository.Get<SensorDto>(id);
        }

        /// <summary>
        /// No id or timestamp is assigned here, so the row is inserted with exactly what the dto
        /// already carries, and the repository's bool is returned as is.
        /// </summary>
        public bool AddSensorDto(SensorDto dto) {
            return GenericRepository.Insert<SensorDto>(dto);
        }

        public bool UpdateSensorDto(SensorDto dto) {
            // DateTime.Now is local time, not UTC, so the stamp depends on the machine's time
            // zone. It is set before Update so the new value is part of the write, and it stays on
            // the caller's dto even if Update returns false.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<SensorDto>(dto);
        }

        /// <summary>
        /// Needs only the key, so a caller can delete without first loading the dto.
        /// </summary>
        public bool DeleteSensorDto(Guid id) {
            return GenericRepository.Delete<SensorDto>(id);
        }

        #endregion
        #region SportClassDto Methods

        /// <summary>
        /// ToList copies whatever GetAll yields into a new List, so the caller can sort or change
        /// it without touching the repository's sequence. An empty sequence gives an empty list,
        /// and ToList throws if GetAll returns null.
        /// </summary>
        public List<SportClassDto> GetAllSportClassDto() {
            // GetAll is called with no arguments, so ordering and filtering are the repository's
            // defaults, unlike the time zone and visitor lists further down.
            return GenericRepository.GetAll<SportClassDto>().ToList();
        }

        public SportClassDto GetSportClassDto(Guid id) {
            return GenericRepository.Get<SportClassDto>(id);
        }

        public bool AddSportClassDto(SportClassDto dto) {
            return GenericRepository.Insert<SportClassDto>(dto);
        }

        public bool UpdateSportClassDto(SportClassDto dto) {
            // The caller's dto is changed in place, so code that keeps using the same object after
            // this call sees the new UpdatedAt.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<SportClassDto>(dto);
        }

        public bool DeleteSportClassDto(Guid id) {
            return GenericRepository.Delete<SportClassDto>(id);
        }

        #endregion
        #region VisitorSportClassDto Methods

        public List<VisitorSportClassDto> GetAllVisitorSportClassDto() {
            // Every row the repository yields is returned, with no active-only option at this
            // level.
            return GenericRepository.GetAll<VisitorSportClassDto>().ToList();
        }

        public VisitorSportClassDto GetVisitorSportClassDto(Guid id) {
            return GenericRepository.Get<VisitorSportClassDto>(id);
        }

        public bool AddVisitorSportClassDto(VisitorSportClassDto dto) {
            // The bool from Insert is the only sign of success or failure here, so callers that
            // ignore it cannot tell whether the row was written.
            return GenericRepository.Insert<VisitorSportClassDto>(dto);
        }

        public bool UpdateVisitorSportClassDto(VisitorSportClassDto dto) {
            // Same stamp-then-write order as the other update methods, so the timestamp sent is
            // the time of this call, not the time the dto was loaded.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<VisitorSportClassDto>(dto);
        }

        public bool DeleteVisitorSportClassDto(Guid id) {
            return GenericRepository.Delete<VisitorSportClassDto>(id);
        }

        #endregion
        #region SportClassEntryDto Methods

        public List<SportClassEntryDto> GetAllSportClassEntryDto() {
            // Materialised with ToList, so the whole result is read before this method returns.
            return GenericRepository.GetAll<SportClassEntryDto>().ToList();
        }

        public SportClassEntryDto GetSportClassEntryDto(Guid id) {
            return GenericRepository.Get<SportClassEntryDto>(id);
        }

        public bool AddSportClassEntryDto(SportClassEntryDto dto) {
            return GenericRepository.Insert<SportClassEntryDto>(dto);
        }

        public bool UpdateSportClassEntryDto(SportClassEntryDto dto) {
            // The stamp is written even when no other field changed, so a repeated update still
            // moves UpdatedAt forward.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<SportClassEntryDto>(dto);
        }

        public bool DeleteSportClassEntryDto(Guid id) {
            return GenericRepository.Delete<SportClassEntryDto>(id);
        }

        #endregion
        #region SportTeamClassDto Methods

        public List<SportTeamClassDto> GetAllSportTeamClassDto() {
            // Returns every row GenericRepository.GetAll produces for this type, in the
            // repository's default order.
            return GenericRepository.GetAll<SportTeamClassDto>().ToList();
        }

        public SportTeamClassDto GetSportTeamClassDto(Guid id) {
            return GenericRepository.Get<SportTeamClassDto>(id);
        }

        public bool AddSportTeamClassDto(SportTeamClassDto dto) {
            return GenericRepository.Insert<SportTeamClassDto>(dto);
        }

        public bool UpdateSportTeamClassDto(SportTeamClassDto dto) {
            // UpdatedAt is replaced unconditionally, so any value the caller set on it is
            // overwritten.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<SportTeamClassDto>(dto);
        }

        public bool DeleteSportTeamClassDto(Guid id) {
            return GenericRepository.Delete<SportTeamClassDto>(id);
        }

        #endregion
        #region SportTeamClassSportClassDto Methods

        public List<SportTeamClassSportClassDto> GetAllSportTeamClassSportClassDto() {
            // Lists this type with the same no-argument GetAll as most regions.
            return GenericRepository.GetAll<SportTeamClassSportClassDto>().ToList();
        }

        public SportTeamClassSportClassDto GetSportTeamClassSportClassDto(Guid id) {
            return GenericRepository.Get<SportTeamClassSportClassDto>(id);
        }

        public bool AddSportTeamClassSportClassDto(SportTeamClassSportClassDto dto) {
            return GenericRepository.Insert<SportTeamClassSportClassDto>(dto);
        }

        public bool UpdateSportTeamClassSportClassDto(SportTeamClassSportClassDto dto) {
            // The dto's key decides which row the repository updates; this method passes it on
            // unchecked.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<SportTeamClassSportClassDto>(dto);
        }

        public bool DeleteSportTeamClassSportClassDto(Guid id) {
            // Deletes by Guid alone and returns the repository's result.
            return GenericRepository.Delete<SportTeamClassSportClassDto>(id);
        }

        #endregion
        #region TagDto Methods

        public List<TagDto> GetAllTagDto() {
            // Plain full listing with no filter argument.
            return GenericRepository.GetAll<TagDto>().ToList();
        }

        public TagDto GetTagDto(Guid id) {
            return GenericRepository.Get<TagDto>(id);
        }

        public bool AddTagDto(TagDto dto) {
            return GenericRepository.Insert<TagDto>(dto);
        }

        public bool UpdateTagDto(TagDto dto) {
            // Stamped with the local clock just before the generic update.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<TagDto>(dto);
        }

        public bool DeleteTagDto(Guid id) {
            return GenericRepository.Delete<TagDto>(id);
        }

        #endregion
        #region TimeZoneDto Methods

        public List<TimeZoneDto> GetAllTimeZoneDto(bool onlyEnable = false) {
            // onlyEnable picks the third argument, for example false gives ("name", true, "") and
            // true gives ("name", true, "AND active = 1"). The fragment starts with AND, so it
            // reads as an extra condition and not as a full WHERE clause. With the default false
            // no active filter is added at this level.
            return GenericRepository.GetAll<TimeZoneDto>("name", true,
                          onlyEnable ? "AND active = 1" : "").ToList();
        }

        public TimeZoneDto GetTimeZoneDto(Guid id) {
            // Takes no onlyEnable flag, so no active condition is passed for a single lookup.
            return GenericRepository.Get<TimeZoneDto>(id);
        }

        public bool AddTimeZoneDto(TimeZoneDto dto) {
            return GenericRepository.Insert<TimeZoneDto>(dto);
        }

        public bool UpdateTimeZoneDto(TimeZoneDto dto) {
            dto.UpdatedAt = DateTime.Now;
            // Same local-time stamp as every other update method except the one for
            // VacationTypeDto.
            return GenericRepository.Update<TimeZoneDto>(dto);
        }

        public bool DeleteTimeZoneDto(Guid id) {
            return GenericRepository.Delete<TimeZoneDto>(id);
        }

        #endregion
        #region TimeZoneEmployeeScheduleDto Methods

        public List<TimeZoneEmployeeScheduleDto> GetAllTimeZoneEmployeeScheduleDto() {
            // Unlike GetAllTimeZoneDto, this takes no arguments and passes none to GetAll.
            return GenericRepository.GetAll<TimeZoneEmployeeScheduleDto>().ToList();
        }

        public TimeZoneEmployeeScheduleDto GetTimeZoneEmployeeScheduleDto(Guid id) {
            return GenericRepository.Get<TimeZoneEmployeeScheduleDto>(id);
        }

        public bool AddTimeZoneEmployeeScheduleDto(TimeZoneEmployeeScheduleDto dto) {
            return GenericRepository.Insert<TimeZoneEmployeeScheduleDto>(dto);
        }

        public bool UpdateTimeZoneEmployeeScheduleDto(TimeZoneEmployeeScheduleDto dto) {
            // The stamp goes on the dto the caller passed, not on a copy made here.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<TimeZoneEmployeeScheduleDto>(dto);
        }

        public bool DeleteTimeZoneEmployeeScheduleDto(Guid id) {
            return GenericRepository.Delete<TimeZoneEmployeeScheduleDto>(id);
        }

        #endregion
        #region TimeZoneGroupScheduleDto Methods

        public List<TimeZoneGroupScheduleDto> GetAllTimeZoneGroupScheduleDto() {
            // Full list of this type via the default GetAll.
            return GenericRepository.GetAll<TimeZoneGroupScheduleDto>().ToList();
        }

        public TimeZoneGroupScheduleDto GetTimeZoneGroupScheduleDto(Guid id) {
            return GenericRepository.Get<TimeZoneGroupScheduleDto>(id);
        }

        public bool AddTimeZoneGroupScheduleDto(TimeZoneGroupScheduleDto dto) {
            return GenericRepository.Insert<TimeZoneGroupScheduleDto>(dto);
        }

        public bool UpdateTimeZoneGroupScheduleDto(TimeZoneGroupScheduleDto dto) {
            // UpdatedAt is set from DateTime.Now before the repository sees the dto.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<TimeZoneGroupScheduleDto>(dto);
        }

        public bool DeleteTimeZoneGroupScheduleDto(Guid id) {
            return GenericRepository.Delete<TimeZoneGroupScheduleDto>(id);
        }

        #endregion
        #region TimeZoneVisitorScheduleDto Methods

        public List<TimeZoneVisitorScheduleDto> GetAllTimeZoneVisitorScheduleDto() {
            // Lists with the repository's defaults; no ordering column is named here.
            return GenericRepository.GetAll<TimeZoneVisitorScheduleDto>().ToList();
        }

        public TimeZoneVisitorScheduleDto GetTimeZoneVisitorScheduleDto(Guid id) {
            return GenericRepository.Get<TimeZoneVisitorScheduleDto>(id);
        }

        public bool AddTimeZoneVisitorScheduleDto(TimeZoneVisitorScheduleDto dto) {
            return GenericRepository.Insert<TimeZoneVisitorScheduleDto>(dto);
        }

        public bool UpdateTimeZoneVisitorScheduleDto(TimeZoneVisitorScheduleDto dto) {
            // Overwrites UpdatedAt and then forwards to the generic update.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<TimeZoneVisitorScheduleDto>(dto);
        }

        public bool DeleteTimeZoneVisitorScheduleDto(Guid id) {
            return GenericRepository.Delete<TimeZoneVisitorScheduleDto>(id);
        }

        #endregion
        #region TimeZoneScheduleDto Methods

        public List<TimeZoneScheduleDto> GetAllTimeZoneScheduleDto() {
            // Lists with the same default GetAll call as the other schedule types above.
            return GenericRepository.GetAll<TimeZoneScheduleDto>().ToList();
        }

        public TimeZoneScheduleDto GetTimeZoneScheduleDto(Guid id) {
            return GenericRepository.Get<TimeZoneScheduleDto>(id);
        }

        public bool AddTimeZoneScheduleDto(TimeZoneScheduleDto dto) {
            return GenericRepository.Insert<TimeZoneScheduleDto>(dto);
        }

        public bool UpdateTimeZoneScheduleDto(TimeZoneScheduleDto dto) {
            // As in the other schedule types, the timestamp is taken at call time.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<TimeZoneScheduleDto>(dto);
        }

        public bool DeleteTimeZoneScheduleDto(Guid id) {
            return GenericRepository.Delete<TimeZoneScheduleDto>(id);
        }

        #endregion
        #region TrailerDto Methods

        public List<TrailerDto> GetAllTrailerDto() {
            // Returns the full list with no filter or ordering arguments.
            return GenericRepository.GetAll<TrailerDto>().ToList();
        }

        public TrailerDto GetTrailerDto(Guid id) {
            return GenericRepository.Get<TrailerDto>(id);
        }

        public bool AddTrailerDto(TrailerDto dto) {
            return GenericRepository.Insert<TrailerDto>(dto);
        }

        public bool UpdateTrailerDto(TrailerDto dto) {
            // Stamps local time and returns the repository's update result.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<TrailerDto>(dto);
        }

        public bool DeleteTrailerDto(Guid id) {
            return GenericRepository.Delete<TrailerDto>(id);
        }

        #endregion
        #region UserPasswordRequestChangeDto Methods

        public List<UserPasswordRequestChangeDto> GetAllUserPasswordRequestChangeDto() {
            // The repository's full result for this type is returned as a list, with nothing
            // filtered or changed here.
            return GenericRepository.GetAll<UserPasswordRequestChangeDto>().ToList();
        }

        public UserPasswordRequestChangeDto GetUserPasswordRequestChangeDto(Guid id) {
            return GenericRepository.Get<UserPasswordRequestChangeDto>(id);
        }

        public bool AddUserPasswordRequestChangeDto(UserPasswordRequestChangeDto dto) {
            // Inserted exactly as given; nothing here sets any field of the request before the
            // write.
            return GenericRepository.Insert<UserPasswordRequestChangeDto>(dto);
        }

        public bool UpdateUserPasswordRequestChangeDto(UserPasswordRequestChangeDto dto) {
            // UpdatedAt is refreshed before the write, as in the other regions.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<UserPasswordRequestChangeDto>(dto);
        }

        public bool DeleteUserPasswordRequestChangeDto(Guid id) {
            return GenericRepository.Delete<UserPasswordRequestChangeDto>(id);
        }

        #endregion
        #region VacationTypeDto Methods

        public List<VacationTypeDto> GetAllVacationTypeDto() {
            // Plain full listing through GenericRepository.GetAll.
            return GenericRepository.GetAll<VacationTypeDto>().ToList();
        }

        public VacationTypeDto GetVacationTypeDto(Guid id) {
            return GenericRepository.Get<VacationTypeDto>(id);
        }

        public bool AddVacationTypeDto(VacationTypeDto dto) {
            return GenericRepository.Insert<VacationTypeDto>(dto);
        }

        public bool UpdateVacationTypeDto(VacationTypeDto dto) {
            // This update does not touch UpdatedAt, so the row is written with whatever UpdatedAt
            // the dto already holds.
            return GenericRepository.Update<VacationTypeDto>(dto);
        }

        public bool DeleteVacationTypeDto(Guid id) {
            return GenericRepository.Delete<VacationTypeDto>(id);
        }

        #endregion
        #region VehicleDto Methods

        public List<VehicleDto> GetAllVehicleDto() {
            // Full listing with the repository's default order.
            return GenericRepository.GetAll<VehicleDto>().ToList();
        }

        public VehicleDto GetVehicleDto(Guid id) {
            return GenericRepository.Get<VehicleDto>(id);
        }

        public bool AddVehicleDto(VehicleDto dto) {
            return GenericRepository.Insert<VehicleDto>(dto);
        }

        public bool UpdateVehicleDto(VehicleDto dto) {
            // Local-time stamp, then the generic update.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<VehicleDto>(dto);
        }

        public bool DeleteVehicleDto(Guid id) {
            return GenericRepository.Delete<VehicleDto>(id);
        }

        #endregion
        #region VehicleServiceDto Methods

        public List<VehicleServiceDto> GetAllVehicleServiceDto() {
            // Returns every row of this type the repository yields.
            return GenericRepository.GetAll<VehicleServiceDto>().ToList();
        }

        public VehicleServiceDto GetVehicleServiceDto(Guid id) {
            return GenericRepository.Get<VehicleServiceDto>(id);
        }

        public bool AddVehicleServiceDto(VehicleServiceDto dto) {
            return GenericRepository.Insert<VehicleServiceDto>(dto);
        }

        public bool UpdateVehicleServiceDto(VehicleServiceDto dto) {
            // The caller's dto carries the new UpdatedAt after this call, whatever the result.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<VehicleServiceDto>(dto);
        }

        public bool DeleteVehicleServiceDto(Guid id) {
            return GenericRepository.Delete<VehicleServiceDto>(id);
        }

        #endregion
        #region VehicleTrailerDto Methods

        public List<VehicleTrailerDto> GetAllVehicleTrailerDto() {
            // Listed with no arguments, like most regions.
            return GenericRepository.GetAll<VehicleTrailerDto>().ToList();
        }

        public VehicleTrailerDto GetVehicleTrailerDto(Guid id) {
            return GenericRepository.Get<VehicleTrailerDto>(id);
        }

        public bool AddVehicleTrailerDto(VehicleTrailerDto dto) {
            return GenericRepository.Insert<VehicleTrailerDto>(dto);
        }

        public bool UpdateVehicleTrailerDto(VehicleTrailerDto dto) {
            // Sets UpdatedAt from DateTime.Now before forwarding the dto.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<VehicleTrailerDto>(dto);
        }

        public bool DeleteVehicleTrailerDto(Guid id) {
            return GenericRepository.Delete<VehicleTrailerDto>(id);
        }

        #endregion
        #region VisitorAssociationDto Methods

        public List<VisitorAssociationDto> GetAllVisitorAssociationDto() {
            // Full list; no active-only option is offered for this type.
            return GenericRepository.GetAll<VisitorAssociationDto>().ToList();
        }

        public VisitorAssociationDto GetVisitorAssociationDto(Guid id) {
            return GenericRepository.Get<VisitorAssociationDto>(id);
        }

        public bool AddVisitorAssociationDto(VisitorAssociationDto dto) {
            return GenericRepository.Insert<VisitorAssociationDto>(dto);
        }

        public bool UpdateVisitorAssociationDto(VisitorAssociationDto dto) {
            // Same stamp-then-update sequence as the other update methods.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<VisitorAssociationDto>(dto);
        }

        public bool DeleteVisitorAssociationDto(Guid id) {
            return GenericRepository.Delete<VisitorAssociationDto>(id);
        }

        #endregion
        #region VisitorCardRequisitionDto Methods

        public List<VisitorCardRequisitionDto> GetAllVisitorCardRequisitionDto() {
            // Returns all rows of this type as a new list.
            return GenericRepository.GetAll<VisitorCardRequisitionDto>().ToList();
        }

        public VisitorCardRequisitionDto GetVisitorCardRequisitionDto(Guid id) {
            return GenericRepository.Get<VisitorCardRequisitionDto>(id);
        }

        public bool AddVisitorCardRequisitionDto(VisitorCardRequisitionDto dto) {
            return GenericRepository.Insert<VisitorCardRequisitionDto>(dto);
        }

        public bool UpdateVisitorCardRequisitionDto(VisitorCardRequisitionDto dto) {
            // The timestamp is set here and not in the repository call, so any other path that
            // writes this type would leave it unchanged.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<VisitorCardRequisitionDto>(dto);
        }

        public bool DeleteVisitorCardRequisitionDto(Guid id) {
            return GenericRepository.Delete<VisitorCardRequisitionDto>(id);
        }

        #endregion
        #region VisitorCurrentAccountDto Methods

        public List<VisitorCurrentAccountDto> GetAllVisitorCurrentAccountDto() {
            // Full listing through the default GetAll.
            return GenericRepository.GetAll<VisitorCurrentAccountDto>().ToList();
        }

        public VisitorCurrentAccountDto GetVisitorCurrentAccountDto(Guid id) {
            return GenericRepository.Get<VisitorCurrentAccountDto>(id);
        }

        public bool AddVisitorCurrentAccountDto(VisitorCurrentAccountDto dto) {
            return GenericRepository.Insert<VisitorCurrentAccountDto>(dto);
        }

        public bool UpdateVisitorCurrentAccountDto(VisitorCurrentAccountDto dto) {
            // Local time is stamped before the write.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<VisitorCurrentAccountDto>(dto);
        }

        public bool DeleteVisitorCurrentAccountDto(Guid id) {
            return GenericRepository.Delete<VisitorCurrentAccountDto>(id);
        }

        #endregion
        #region VisitorDto Methods

        public List<VisitorDto> GetAllVisitorDto(bool onlyEnable = false) {
            // Works like GetAllTimeZoneDto but passes "number" where that method passes "name";
            // onlyEnable true adds "AND active = 1", and false passes an empty fragment.
            return GenericRepository.GetAll<VisitorDto>("number", true,
                          onlyEnable ? "AND active = 1" : "").ToList();
        }

        public VisitorDto GetVisitorDto(Guid id) {
            // Lookup by key alone, with no onlyEnable flag.
            return GenericRepository.Get<VisitorDto>(id);
        }

        public bool AddVisitorDto(VisitorDto dto) {
            return GenericRepository.Insert<VisitorDto>(dto);
        }

        public bool UpdateVisitorDto(VisitorDto dto) {
            // UpdatedAt is overwritten with local time before the generic update.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<VisitorDto>(dto);
        }

        public bool DeleteVisitorDto(Guid id) {
            return GenericRepository.Delete<VisitorDto>(id);
        }

        #endregion
        #region VisitorAlertDto Methods

        public List<VisitorAlertDto> GetAllVisitorAlertDto() {
            // Lists this type with no filter argument.
            return GenericRepository.GetAll<VisitorAlertDto>().ToList();
        }

        public VisitorAlertDto GetVisitorAlertDto(Guid id) {
            return GenericRepository.Get<VisitorAlertDto>(id);
        }

        public bool AddVisitorAlertDto(VisitorAlertDto dto) {
            return GenericRepository.Insert<VisitorAlertDto>(dto);
        }

        public bool UpdateVisitorAlertDto(VisitorAlertDto dto) {
            // Stamped and forwarded like the other update methods.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<VisitorAlertDto>(dto);
        }

        public bool DeleteVisitorAlertDto(Guid id) {
            return GenericRepository.Delete<VisitorAlertDto>(id);
        }

        #endregion
        #region VisitorAssociationRelationDto Methods

        public List<VisitorAssociationRelationDto> GetAllVisitorAssociationRelationDto() {
            // Returns all rows of this type via the default GetAll.
            return GenericRepository.GetAll<VisitorAssociationRelationDto>().ToList();
        }

        public VisitorAssociationRelationDto GetVisitorAssociationRelationDto(Guid id) {
            return GenericRepository.Get<VisitorAssociationRelationDto>(id);
        }

        public bool AddVisitorAssociationRelationDto(VisitorAssociationRelationDto dto) {
            return GenericRepository.Insert<VisitorAssociationRelationDto>(dto);
        }

        public bool UpdateVisitorAssociationRelationDto(VisitorAssociationRelationDto dto) {
            // The dto's UpdatedAt changes even if the repository reports failure.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<VisitorAssociationRelationDto>(dto);
        }

        public bool DeleteVisitorAssociationRelationDto(Guid id) {
            return GenericRepository.Delete<VisitorAssociationRelationDto>(id);
        }

        #endregion
        #region VisitorCardChargeMovimentDto Methods

        public List<VisitorCardChargeMovimentDto> GetAllVisitorCardChargeMovimentDto() {
            // Full listing with the repository's default ordering.
            return GenericRepository.GetAll<VisitorCardChargeMovimentDto>().ToList();
        }

        public VisitorCardChargeMovimentDto GetVisitorCardChargeMovimentDto(Guid id) {
            return GenericRepository.Get<VisitorCardChargeMovimentDto>(id);
        }

        public bool AddVisitorCardChargeMovimentDto(VisitorCardChargeMovimentDto dto) {
            return GenericRepository.Insert<VisitorCardChargeMovimentDto>(dto);
        }

        public bool UpdateVisitorCardChargeMovimentDto(VisitorCardChargeMovimentDto dto) {
            // Local-time stamp, then the repository's update result is returned.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<VisitorCardChargeMovimentDto>(dto);
        }

        public bool DeleteVisitorCardChargeMovimentDto(Guid id) {
            return GenericRepository.Delete<VisitorCardChargeMovimentDto>(id);
        }

        #endregion
        #region VisitorDoorDto Methods

        /// <summary>
        /// This region has only the list and single-lookup methods; both forward to the repository
        /// like the others.
        /// </summary>
        public List<VisitorDoorDto> GetAllVisitorDoorDto() {
            return GenericRepository.GetAll<VisitorDoorDto>().ToList();
        }

        /// <summary>
        /// Returns the repository's result for this Guid unchanged.
        /// </summary>
        public VisitorDoorDto GetVisitorDoorDto(Guid id) {
            return GenericRepository.Get<VisitorDoorDto>(id);
        }
        #endregion
    }
}
