/*
 * Gives CRUD access to access-control, device, room and space record types by forwarding each call
 * to the shared GenericRepository, with the record type as the generic argument. Every type except
 * the sensor type gets the same five members: list all, get one by Guid, insert, update and
 * delete. The last four return the repository's result unchanged. Updates set the record's
 * UpdatedAt from the local clock before handing it on, so callers never set that field for an
 * update themselves. Inserts pass the object through untouched. Deletes pass the Guid and a null
 * second argument.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;

using time.track.logic.Dtos;

namespace DataLayer {
    public partial class DataLayerDtos {

        /// <summary>
        /// Passes null, true and an empty string to GetAll, the same three values every list member
        /// in this class uses, so changing them here alone makes this list behave unlike the
        /// others. ToList enumerates the result at once into a new List, so the query has run
        /// before the method returns.
        /// </summary>
        public List<GateReaderDto> GetAllGateReaderDto() {
            return GenericRepository.GetAll<GateReaderDto>(null, true, "").ToList();
        }

        /// <summary>
        /// Returns whatever Get gives for this Guid with no null check of its own, so a caller that
        /// asks for an unknown id must handle that result itself.
        /// </summary>
        public GateReaderDto GetGateReaderDto(Guid id) {
            return GenericRepository.Get<GateReaderDto>(id);
        }

        /// <summary>
        /// Hands the dto to Insert without touching UpdatedAt or any other field, so every value
        /// the stored row needs must already be set by the caller.
        /// </summary>
        public bool AddGateReaderDto(GateReaderDto dto) {
            return GenericRepository.Insert<GateReaderDto>(dto);
        }

        /// <summary>
        /// The UpdatedAt stamp is written to the caller's own object before Update runs, so it
        /// stays changed in memory even when Update returns false.
        /// </summary>
        public bool UpdateGateReaderDto(GateReaderDto dto) {
            // DateTime.Now is the host's local time, not UTC. Rows updated from machines in
            // different time zones, or across a daylight-saving change, can therefore carry
            // timestamps that do not sort in real order.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<GateReaderDto>(dto);
        }

        /// <summary>
        /// Only the Guid selects the row to remove. The null second argument is passed the same way
        /// by every delete member in this class.
        /// </summary>
        public bool DeleteGateReaderDto(Guid id) {
            return GenericRepository.Delete<GateReaderDto>(id, null);
        }

        /// <summary>
        /// Nothing is cached in this class, so each call reaches the repository again. Two calls in
        /// a row run two queries and return two separate lists.
        /// </summary>
        public List<GroupEmployeeDto> GetAllGroupEmployeeDto() {
            return GenericRepository.GetAll<GroupEmployeeDto>(null, true, "").ToList();
        }

        /// <summary>
        /// The object returned here keeps whatever UpdatedAt it was read with until
        /// UpdateGroupEmployeeDto overwrites it on save.
        /// </summary>
        public GroupEmployeeDto GetGroupEmployeeDto(Guid id) {
            return GenericRepository.Get<GroupEmployeeDto>(id);
        }

        public bool AddGroupEmployeeDto(GroupEmployeeDto dto) {
            return GenericRepository.Insert<GroupEmployeeDto>(dto);
        }

        /// <summary>
        /// UpdatedAt is set even if no other field changed, so saving an unmodified object still
        /// rewrites its timestamp.
        /// </summary>
        public bool UpdateGroupEmployeeDto(GroupEmployeeDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<GroupEmployeeDto>(dto);
        }

        /// <summary>
        /// The repository's bool is returned as is and nothing is caught here, so an exception from
        /// Delete reaches the caller and a false result is silent unless checked.
        /// </summary>
        public bool DeleteGroupEmployeeDto(Guid id) {
            return GenericRepository.Delete<GroupEmployeeDto>(id, null);
        }

        /// <summary>
        /// Same list pattern for visitor group rows: the result is a fresh List each time, so
        /// adding to or removing from it does not affect the repository.
        /// </summary>
        public List<GroupVisitorDto> GetAllGroupVisitorDto() {
            return GenericRepository.GetAll<GroupVisitorDto>(null, true, "").ToList();
        }

        public GroupVisitorDto GetGroupVisitorDto(Guid id) {
            return GenericRepository.Get<GroupVisitorDto>(id);
        }

        /// <summary>
        /// No timestamp is set on insert, unlike update, so a new row's UpdatedAt is whatever the
        /// caller left in the dto.
        /// </summary>
        public bool AddGroupVisitorDto(GroupVisitorDto dto) {
            return GenericRepository.Insert<GroupVisitorDto>(dto);
        }

        /// <summary>
        /// The stamp must come before Update. Moved after it, the stored row would keep the old
        /// time while the in-memory object showed the new one.
        /// </summary>
        public bool UpdateGroupVisitorDto(GroupVisitorDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<GroupVisitorDto>(dto);
        }

        public bool DeleteGroupVisitorDto(Guid id) {
            return GenericRepository.Delete<GroupVisitorDto>(id, null);
        }

        /// <summary>
        /// Reads access schedule rows for groups using the same fixed GetAll arguments as every
        /// other list member here.
        /// </summary>
        public List<GroupAccessScheduleDto> GetAllGroupAccessScheduleDto() {
            return GenericRepository.GetAll<GroupAccessScheduleDto>(null, true, "").ToList();
        }

        public GroupAccessScheduleDto GetGroupAccessScheduleDto(Guid id) {
            return GenericRepository.Get<GroupAccessScheduleDto>(id);
        }

        public bool AddGroupAccessScheduleDto(GroupAccessScheduleDto dto) {
            return GenericRepository.Insert<GroupAccessScheduleDto>(dto);
        }

        /// <summary>
        /// For example, an object read with UpdatedAt 09:00 and saved at 09:05 is stored with 09:05
        /// local time, whatever value it held when read.
        /// </summary>
        public bool UpdateGroupAccessScheduleDto(GroupAccessScheduleDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<GroupAccessScheduleDto>(dto);
        }

        public bool DeleteGroupAccessScheduleDto(Guid id) {
            return GenericRepository.Delete<GroupAccessScheduleDto>(id, null);
        }

        /// <summary>
        /// LED panel message rows come back as one fully built list; a large result is held in
        /// memory all at once.
        /// </summary>
        public List<LedPanelMessageDto> GetAllLedPanelMessageDto() {
            return GenericRepository.GetAll<LedPanelMessageDto>(null, true, "").ToList();
        }

        public LedPanelMessageDto GetLedPanelMessageDto(Guid id) {
            return GenericRepository.Get<LedPanelMessageDto>(id);
        }

        /// <summary>
        /// Insert's bool is passed back unchanged; this method adds no validation before the call.
        /// </summary>
        public bool AddLedPanelMessageDto(LedPanelMessageDto dto) {
            return GenericRepository.Insert<LedPanelMessageDto>(dto);
        }

        /// <summary>
        /// Nothing here catches exceptions, so a failure inside Update propagates to the caller
        /// instead of becoming false.
        /// </summary>
        public bool UpdateLedPanelMessageDto(LedPanelMessageDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<LedPanelMessageDto>(dto);
        }

        public bool DeleteLedPanelMessageDto(Guid id) {
            return GenericRepository.Delete<LedPanelMessageDto>(id, null);
        }

        /// <summary>
        /// Lists message type rows; the call is identical to the other list members apart from the
        /// generic type argument.
        /// </summary>
        public List<LedPanelMessageTypeDto> GetAllLedPanelMessageTypeDto() {
            return GenericRepository.GetAll<LedPanelMessageTypeDto>(null, true, "").ToList();
        }

        public LedPanelMessageTypeDto GetLedPanelMessageTypeDto(Guid id) {
            return GenericRepository.Get<LedPanelMessageTypeDto>(id);
        }

        public bool AddLedPanelMessageTypeDto(LedPanelMessageTypeDto dto) {
            return GenericRepository.Insert<LedPanelMessageTypeDto>(dto);
        }

        public bool UpdateLedPanelMessageTypeDto(LedPanelMessageTypeDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<LedPanelMessageTypeDto>(dto);
        }

        /// <summary>
        /// Deleting a type row goes straight to the repository; this class does not check whether
        /// message rows still point at it.
        /// </summary>
        public bool DeleteLedPanelMessageTypeDto(Guid id) {
            return GenericRepository.Delete<LedPanelMessageTypeDto>(id, null);
        }

        /// <summary>
        /// Reads LprInfoReceived rows through the same fixed GetAll arguments, materialised with
        /// ToList before returning.
        /// </summary>
        public List<LprInfoReceivedDto> GetAllLprInfoReceivedDto() {
            return GenericRepository.GetAll<LprInfoReceivedDto>(null, true, "").ToList();
        }

        public LprInfoReceivedDto GetLprInfoReceivedDto(Guid id) {
            return GenericRepository.Get<LprInfoReceivedDto>(id);
        }

        public bool AddLprInfoReceivedDto(LprInfoReceivedDto dto) {
            return GenericRepository.Insert<LprInfoReceivedDto>(dto);
        }

        /// <summary>
        /// Received records follow the same rule as every other type: UpdatedAt is overwritten with
        /// local time on each save.
        /// </summary>
        public bool UpdateLprInfoReceivedDto(LprInfoReceivedDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<LprInfoReceivedDto>(dto);
        }

        public bool DeleteLprInfoReceivedDto(Guid id) {
            return GenericRepository.Delete<LprInfoReceivedDto>(id, null);
        }

        /// <summary>
        /// Manual open register rows are listed in full with no filtering done in this method.
        /// </summary>
        public List<ManualOpenRegisterDto> GetAllManualOpenRegisterDto() {
            return GenericRepository.GetAll<ManualOpenRegisterDto>(null, true, "").ToList();
        }

        public ManualOpenRegisterDto GetManualOpenRegisterDto(Guid id) {
            return GenericRepository.Get<ManualOpenRegisterDto>(id);
        }

        public bool AddManualOpenRegisterDto(ManualOpenRegisterDto dto) {
            return GenericRepository.Insert<ManualOpenRegisterDto>(dto);
        }

        /// <summary>
        /// The caller's object is mutated by this call, so code that keeps the dto after saving
        /// sees the new UpdatedAt.
        /// </summary>
        public bool UpdateManualOpenRegisterDto(ManualOpenRegisterDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<ManualOpenRegisterDto>(dto);
        }

        public bool DeleteManualOpenRegisterDto(Guid id) {
            return GenericRepository.Delete<ManualOpenRegisterDto>(id, null);
        }

        /// <summary>
        /// MovimentDirection rows use the same list call as every other type in this class.
        /// </summary>
        public List<MovimentDirectionDto> GetAllMovimentDirectionDto() {
            return GenericRepository.GetAll<MovimentDirectionDto>(null, true, "").ToList();
        }

        public MovimentDirectionDto GetMovimentDirectionDto(Guid id) {
            return GenericRepository.Get<MovimentDirectionDto>(id);
        }

        public bool AddMovimentDirectionDto(MovimentDirectionDto dto) {
            return GenericRepository.Insert<MovimentDirectionDto>(dto);
        }

        /// <summary>
        /// A second save a minute after the first stores a timestamp a minute later. Only the
        /// latest save time is kept in UpdatedAt.
        /// </summary>
        public bool UpdateMovimentDirectionDto(MovimentDirectionDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<MovimentDirectionDto>(dto);
        }

        public bool DeleteMovimentDirectionDto(Guid id) {
            return GenericRepository.Delete<MovimentDirectionDto>(id, null);
        }

        /// <summary>
        /// Visitor movement rows are read with the same arguments and turned into a new list.
        /// </summary>
        public List<MovimentVisitorDto> GetAllMovimentVisitorDto() {
            return GenericRepository.GetAll<MovimentVisitorDto>(null, true, "").ToList();
        }

        public MovimentVisitorDto GetMovimentVisitorDto(Guid id) {
            return GenericRepository.Get<MovimentVisitorDto>(id);
        }

        public bool AddMovimentVisitorDto(MovimentVisitorDto dto) {
            return GenericRepository.Insert<MovimentVisitorDto>(dto);
        }

        public bool UpdateMovimentVisitorDto(MovimentVisitorDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<MovimentVisitorDto>(dto);
        }

        public bool DeleteMovimentVisitorDto(Guid id) {
            return GenericRepository.Delete<MovimentVisitorDto>(id, null);
        }

        /// <summary>
        /// Visitor movement log rows are listed through the same GetAll call with null, true and an
        /// empty string.
        /// </summary>
        public List<MovimentVisitorLogDto> GetAllMovimentVisitorLogDto() {
            return GenericRepository.GetAll<MovimentVisitorLogDto>(null, true, "").ToList();
        }

        public MovimentVisitorLogDto GetMovimentVisitorLogDto(Guid id) {
            return GenericRepository.Get<MovimentVisitorLogDto>(id);
        }

        public bool AddMovimentVisitorLogDto(MovimentVisitorLogDto dto) {
            return GenericRepository.Insert<MovimentVisitorLogDto>(dto);
        }

        /// <summary>
        /// Log rows are stamped on update like any other type; insert leaves their UpdatedAt as
        /// supplied.
        /// </summary>
        public bool UpdateMovimentVisitorLogDto(MovimentVisitorLogDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<MovimentVisitorLogDto>(dto);
        }

        public bool DeleteMovimentVisitorLogDto(Guid id) {
            return GenericRepository.Delete<MovimentVisitorLogDto>(id, null);
        }

        /// <summary>
        /// NGDispenser rows are listed with the same fixed arguments and materialised at once.
        /// </summary>
        public List<NGDispenserDto> GetAllNGDispenserDto() {
            return GenericRepository.GetAll<NGDispenserDto>(null, true, "").ToList();
        }

        public NGDispenserDto GetNGDispenserDto(Guid id) {
            return GenericRepository.Get<NGDispenserDto>(id);
        }

        public bool AddNGDispenserDto(NGDispenserDto dto) {
            return GenericRepository.Insert<NGDispenserDto>(dto);
        }

        public bool UpdateNGDispenserDto(NGDispenserDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<NGDispenserDto>(dto);
        }

        public bool DeleteNGDispenserDto(Guid id) {
            return GenericRepository.Delete<NGDispenserDto>(id, null);
        }

        /// <summary>
        /// NGReader rows follow the identical list pattern.
        /// </summary>
        public List<NGReaderDto> GetAllNGReaderDto() {
            return GenericRepository.GetAll<NGReaderDto>(null, true, "").ToList();
        }

        public NGReaderDto GetNGReaderDto(Guid id) {
            return GenericRepository.Get<NGReaderDto>(id);
        }

        public bool AddNGReaderDto(NGReaderDto dto) {
            return GenericRepository.Insert<NGReaderDto>(dto);
        }

        /// <summary>
        /// The stamp is set here, so a caller that sets UpdatedAt itself before calling has that
        /// value replaced.
        /// </summary>
        public bool UpdateNGReaderDto(NGReaderDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<NGReaderDto>(dto);
        }

        public bool DeleteNGReaderDto(Guid id) {
            return GenericRepository.Delete<NGReaderDto>(id, null);
        }

        /// <summary>
        /// NGRelay rows are listed in full each call; nothing is kept between calls.
        /// </summary>
        public List<NGRelayDto> GetAllNGRelayDto() {
            return GenericRepository.GetAll<NGRelayDto>(null, true, "").ToList();
        }

        public NGRelayDto GetNGRelayDto(Guid id) {
            return GenericRepository.Get<NGRelayDto>(id);
        }

        public bool AddNGRelayDto(NGRelayDto dto) {
            return GenericRepository.Insert<NGRelayDto>(dto);
        }

        public bool UpdateNGRelayDto(NGRelayDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<NGRelayDto>(dto);
        }

        public bool DeleteNGRelayDto(Guid id) {
            return GenericRepository.Delete<NGRelayDto>(id, null);
        }

        /// <summary>
        /// Plate rows are read into a new List on every call.
        /// </summary>
        public List<PlateDto> GetAllPlateDto() {
            return GenericRepository.GetAll<PlateDto>(null, true, "").ToList();
        }

        /// <summary>
        /// A lookup by Guid returns the repository's object directly, with no copy or check made
        /// here.
        /// </summary>
        public PlateDto GetPlateDto(Guid id) {
            return GenericRepository.Get<PlateDto>(id);
        }

        public bool AddPlateDto(PlateDto dto) {
            return GenericRepository.Insert<PlateDto>(dto);
        }

        public bool UpdatePlateDto(PlateDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<PlateDto>(dto);
        }

        public bool DeletePlateDto(Guid id) {
            return GenericRepository.Delete<PlateDto>(id, null);
        }

        /// <summary>
        /// Reader rows use the same list call as the gate and NG reader types above, differing only
        /// in the generic type.
        /// </summary>
        public List<ReaderDto> GetAllReaderDto() {
            return GenericRepository.GetAll<ReaderDto>(null, true, "").ToList();
        }

        public ReaderDto GetReaderDto(Guid id) {
            return GenericRepository.Get<ReaderDto>(id);
        }

        public bool AddReaderDto(ReaderDto dto) {
            return GenericRepository.Insert<ReaderDto>(dto);
        }

        public bool UpdateReaderDto(ReaderDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<ReaderDto>(dto);
        }

        public bool DeleteReaderDto(Guid id) {
            return GenericRepository.Delete<ReaderDto>(id, null);
        }

        /// <summary>
        /// Entry control register rows are listed with the shared GetAll arguments.
        /// </summary>
        public List<RegisterEntryControlDto> GetAllRegisterEntryControlDto() {
            return GenericRepository.GetAll<RegisterEntryControlDto>(null, true, "").ToList();
        }

        public RegisterEntryControlDto GetRegisterEntryControlDto(Guid id) {
            return GenericRepository.Get<RegisterEntryControlDto>(id);
        }

        public bool AddRegisterEntryControlDto(RegisterEntryControlDto dto) {
            return GenericRepository.Insert<RegisterEntryControlDto>(dto);
        }

        /// <summary>
        /// Saving stamps UpdatedAt first and then returns Update's result, so a true here means the
        /// row was written with the new time.
        /// </summary>
        public bool UpdateRegisterEntryControlDto(RegisterEntryControlDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<RegisterEntryControlDto>(dto);
        }

        public bool DeleteRegisterEntryControlDto(Guid id) {
            return GenericRepository.Delete<RegisterEntryControlDto>(id, null);
        }

        /// <summary>
        /// Lists user rows of the entry control register in the same way.
        /// </summary>
        public List<RegisterEntryControlUserDto> GetAllRegisterEntryControlUserDto() {
            return GenericRepository.GetAll<RegisterEntryControlUserDto>(null, true, "").ToList();
        }

        public RegisterEntryControlUserDto GetRegisterEntryControlUserDto(Guid id) {
            return GenericRepository.Get<RegisterEntryControlUserDto>(id);
        }

        public bool AddRegisterEntryControlUserDto(RegisterEntryControlUserDto dto) {
            return GenericRepository.Insert<RegisterEntryControlUserDto>(dto);
        }

        public bool UpdateRegisterEntryControlUserDto(RegisterEntryControlUserDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<RegisterEntryControlUserDto>(dto);
        }

        public bool DeleteRegisterEntryControlUserDto(Guid id) {
            return GenericRepository.Delete<RegisterEntryControlUserDto>(id, null);
        }

        /// <summary>
        /// Relay rows are read through the same list pattern as the NGRelay type.
        /// </summary>
        public List<RelayDto> GetAllRelayDto() {
            return GenericRepository.GetAll<RelayDto>(null, true, "").ToList();
        }

        public RelayDto GetRelayDto(Guid id) {
            return GenericRepository.Get<RelayDto>(id);
        }

        public bool AddRelayDto(RelayDto dto) {
            return GenericRepository.Insert<RelayDto>(dto);
        }

        public bool UpdateRelayDto(RelayDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<RelayDto>(dto);
        }

        public bool DeleteRelayDto(Guid id) {
            return GenericRepository.Delete<RelayDto>(id, null);
        }

        /// <summary>
        /// Reserve rows are listed and materialised before returning.
        /// </summary>
        public List<ReserveDto> GetAllReserveDto() {
            return GenericRepository.GetAll<ReserveDto>(null, true, "").ToList();
        }

        public ReserveDto GetReserveDto(Guid id) {
            return GenericRepository.Get<ReserveDto>(id);
        }

        public bool AddReserveDto(ReserveDto dto) {
            return GenericRepository.Insert<ReserveDto>(dto);
        }

        /// <summary>
        /// Two updates of the same reserve in quick succession may store equal or very close
        /// timestamps, since only DateTime.Now separates them.
        /// </summary>
        public bool UpdateReserveDto(ReserveDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<ReserveDto>(dto);
        }

        public bool DeleteReserveDto(Guid id) {
            return GenericRepository.Delete<ReserveDto>(id, null);
        }

        /// <summary>
        /// Room rows come back as one new list per call.
        /// </summary>
        public List<RoomDto> GetAllRoomDto() {
            return GenericRepository.GetAll<RoomDto>(null, true, "").ToList();
        }

        public RoomDto GetRoomDto(Guid id) {
            return GenericRepository.Get<RoomDto>(id);
        }

        public bool AddRoomDto(RoomDto dto) {
            return GenericRepository.Insert<RoomDto>(dto);
        }

        /// <summary>
        /// Room updates stamp local time first, like every other type here.
        /// </summary>
        public bool UpdateRoomDto(RoomDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<RoomDto>(dto);
        }

        public bool DeleteRoomDto(Guid id) {
            return GenericRepository.Delete<RoomDto>(id, null);
        }

        /// <summary>
        /// RoomPlace rows use the same fixed GetAll arguments.
        /// </summary>
        public List<RoomPlaceDto> GetAllRoomPlaceDto() {
            return GenericRepository.GetAll<RoomPlaceDto>(null, true, "").ToList();
        }

        public RoomPlaceDto GetRoomPlaceDto(Guid id) {
            return GenericRepository.Get<RoomPlaceDto>(id);
        }

        public bool AddRoomPlaceDto(RoomPlaceDto dto) {
            return GenericRepository.Insert<RoomPlaceDto>(dto);
        }

        public bool UpdateRoomPlaceDto(RoomPlaceDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<RoomPlaceDto>(dto);
        }

        public bool DeleteRoomPlaceDto(Guid id) {
            return GenericRepository.Delete<RoomPlaceDto>(id, null);
        }

        /// <summary>
        /// Space rows are listed in full on each call.
        /// </summary>
        public List<SpaceDto> GetAllSpaceDto() {
            return GenericRepository.GetAll<SpaceDto>(null, true, "").ToList();
        }

        public SpaceDto GetSpaceDto(Guid id) {
            return GenericRepository.Get<SpaceDto>(id);
        }

        public bool AddSpaceDto(SpaceDto dto) {
            return GenericRepository.Insert<SpaceDto>(dto);
        }

        public bool UpdateSpaceDto(SpaceDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<SpaceDto>(dto);
        }

        public bool DeleteSpaceDto(Guid id) {
            return GenericRepository.Delete<SpaceDto>(id, null);
        }

        /// <summary>
        /// SpacePlace rows follow the same list pattern as RoomPlace.
        /// </summary>
        public List<SpacePlaceDto> GetAllSpacePlaceDto() {
            return GenericRepository.GetAll<SpacePlaceDto>(null, true, "").ToList();
        }

        public SpacePlaceDto GetSpacePlaceDto(Guid id) {
            return GenericRepository.Get<SpacePlaceDto>(id);
        }

        public bool AddSpacePlaceDto(SpacePlaceDto dto) {
            return GenericRepository.Insert<SpacePlaceDto>(dto);
        }

        public bool UpdateSpacePlaceDto(SpacePlaceDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<SpacePlaceDto>(dto);
        }

        public bool DeleteSpacePlaceDto(Guid id) {
            return GenericRepository.Delete<SpacePlaceDto>(id, null);
        }

        /// <summary>
        /// RoomDevice rows are read into a fresh list through the shared call.
        /// </summary>
        public List<RoomDeviceDto> GetAllRoomDeviceDto() {
            return GenericRepository.GetAll<RoomDeviceDto>(null, true, "").ToList();
        }

        public RoomDeviceDto GetRoomDeviceDto(Guid id) {
            return GenericRepository.Get<RoomDeviceDto>(id);
        }

        public bool AddRoomDeviceDto(RoomDeviceDto dto) {
            return GenericRepository.Insert<RoomDeviceDto>(dto);
        }

        public bool UpdateRoomDeviceDto(RoomDeviceDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<RoomDeviceDto>(dto);
        }

        public bool DeleteRoomDeviceDto(Guid id) {
            return GenericRepository.Delete<RoomDeviceDto>(id, null);
        }

        /// <summary>
        /// SpaceDevice rows are listed the same way as RoomDevice rows.
        /// </summary>
        public List<SpaceDeviceDto> GetAllSpaceDeviceDto() {
            return GenericRepository.GetAll<SpaceDeviceDto>(null, true, "").ToList();
        }

        public SpaceDeviceDto GetSpaceDeviceDto(Guid id) {
            return GenericRepository.Get<SpaceDeviceDto>(id);
        }

        public bool AddSpaceDeviceDto(SpaceDeviceDto dto) {
            return GenericRepository.Insert<SpaceDeviceDto>(dto);
        }

        /// <summary>
        /// As with every other type, the dto's UpdatedAt is changed in place before Update is asked
        /// to persist it.
        /// </summary>
        public bool UpdateSpaceDeviceDto(SpaceDeviceDto dto) {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<SpaceDeviceDto>(dto);
        }

        public bool DeleteSpaceDeviceDto(Guid id) {
            return GenericRepository.Delete<SpaceDeviceDto>(id, null);
        }

        /// <summary>
        /// Sensor rows are reached only through this list member in this class. Getting one sensor
        /// by Guid means filtering the returned list in memory.
        /// </summary>
        public List<SensorDto> GetAllSensorDto() {
            return GenericRepository.GetAll<SensorDto>(null, true, "").ToList();
        }
    }
}
