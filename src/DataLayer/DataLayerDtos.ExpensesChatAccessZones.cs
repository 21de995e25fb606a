/*
 * Provides thin create, read, update and delete wrappers over the shared GenericRepository for
 * many DTO types, as one part of the DataLayerDtos partial class. Each call goes straight to the
 * repository with no validation, caching or transaction of its own. The repository's bool result
 * or entity is passed back unchanged. The Update methods are the only ones that alter their input:
 * each sets UpdatedAt to local DateTime.Now just before handing the entity on. List reads copy the
 * repository sequence into a new List with ToList, and no state is held between calls, so the
 * methods can be called in any order.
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
        /// <summary>
        /// Insert receives the DTO exactly as supplied. Unlike the update path, nothing here sets
        /// UpdatedAt, so whatever value the caller left on the object is what Insert sees.
        /// </summary>
        public bool AddZoneGeofenceDto(ZoneGeofenceDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        /// <summary>
        /// Returns the repository's bool unchanged. The timestamp is assigned first, so the value
        /// passed to Update carries the fresh stamp even when Update then reports false.
        /// </summary>
        public bool UpdateZoneGeofenceDto(ZoneGeofenceDto dto)
        {
            // DateTime.Now is local machine time, not UTC. For example, a call made at 14:05 local
            // time sets UpdatedAt to that 14:05 value and replaces whatever the caller had put
            // there.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        /// <summary>
        /// Only the Guid is passed to the repository. The explicit type argument is what tells
        /// Delete which kind of record the id belongs to, because a bare Guid carries no type.
        /// </summary>
        public bool DeleteZoneGeofenceDto(Guid id)
        {
            return GenericRepository.Delete<ZoneGeofenceDto>(id);
        }
        public List<ZoneTaskManagementDto> GetAllZoneTaskManagementDto()
        {
            // ToList enumerates the repository result here. A lazily evaluated source therefore
            // runs once, at this call, and the caller gets its own List. An empty source gives an
            // empty list rather than null.
            return GenericRepository.GetAll<ZoneTaskManagementDto>().ToList();
        }
        public ZoneTaskManagementDto GetZoneTaskManagementDto(Guid id)
        {
            // The id is forwarded untouched. What comes back for an id with no matching record is
            // decided by Get, not by this method.
            return GenericRepository.Get<ZoneTaskManagementDto>(id);
        }
        public bool AddZoneTaskManagementDto(ZoneTaskManagementDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateZoneTaskManagementDto(ZoneTaskManagementDto dto)
        {
            // Same order as every Update here: stamp first, then persist. Swapping the two lines
            // would send the entity with its previous UpdatedAt.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteZoneTaskManagementDto(Guid id)
        {
            return GenericRepository.Delete<ZoneTaskManagementDto>(id);
        }
        /// <summary>
        /// Audit entries have only an insert path in this file. No method here reads, stamps,
        /// changes or removes AuditLogDto records.
        /// </summary>
        public bool AddAuditLogDto(AuditLogDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public List<EmployeeWorkCityDto> GetAllEmployeeWorkCityDto()
        {
            // Returns every stored work-city record at once, with no paging or filter, so the list
            // size grows with the table.
            return GenericRepository.GetAll<EmployeeWorkCityDto>().ToList();
        }
        public EmployeeWorkCityDto GetEmployeeWorkCityDto(Guid id)
        {
            return GenericRepository.Get<EmployeeWorkCityDto>(id);
        }
        public bool AddEmployeeWorkCityDto(EmployeeWorkCityDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateEmployeeWorkCityDto(EmployeeWorkCityDto dto)
        {
            // The stamp overwrites UpdatedAt unconditionally, even when no other field changed, so
            // an update call with identical data still moves the timestamp forward.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeWorkCityDto(Guid id)
        {
            return GenericRepository.Delete<EmployeeWorkCityDto>(id);
        }
        public List<ParameterDto> GetAllParameterDto()
        {
            // The only lookups for parameters are this full list and the Guid overload below. A
            // search by any other field has to filter the returned list in the caller.
            return GenericRepository.GetAll<ParameterDto>().ToList();
        }
        public ParameterDto GetParameterDto(Guid id)
        {
            return GenericRepository.Get<ParameterDto>(id);
        }
        public bool AddParameterDto(ParameterDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateParameterDto(ParameterDto dto)
        {
            // Each Update reads DateTime.Now separately. Two updates made within the clock's
            // resolution can therefore receive the same UpdatedAt value.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteParameterDto(Guid id)
        {
            return GenericRepository.Delete<ParameterDto>(id);
        }
        public List<ExpenseTypeDto> GetAllExpenseTypeDto()
        {
            return GenericRepository.GetAll<ExpenseTypeDto>().ToList();
        }
        public ExpenseTypeDto GetExpenseTypeDto(Guid id)
        {
            // A single expense type is fetched purely by Guid. No existence check or default
            // object is added on top of the repository result.
            return GenericRepository.Get<ExpenseTypeDto>(id);
        }
        public bool AddExpenseTypeDto(ExpenseTypeDto dto)
        {
            // Add does not touch UpdatedAt or any other field. The repository receives precisely
            // the object the caller built.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateExpenseTypeDto(ExpenseTypeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteExpenseTypeDto(Guid id)
        {
            return GenericRepository.Delete<ExpenseTypeDto>(id);
        }
        public List<ExpenseDto> GetAllExpenseDto()
        {
            // Each call builds a fresh list. Two calls give two separate List instances even when
            // the stored data is identical, so changes to one list do not appear in the other.
            return GenericRepository.GetAll<ExpenseDto>().ToList();
        }
        public ExpenseDto GetExpenseDto(Guid id)
        {
            return GenericRepository.Get<ExpenseDto>(id);
        }
        public bool AddExpenseDto(ExpenseDto dto)
        {
            // A false from Insert is returned as-is and is not turned into an exception. Callers
            // must check the bool to learn whether the expense was stored.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateExpenseDto(ExpenseDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteExpenseDto(Guid id)
        {
            // Only what Delete<ExpenseDto> removes is affected. This method itself does not delete
            // the attachment or approval records that the neighbouring methods handle.
            return GenericRepository.Delete<ExpenseDto>(id);
        }
        public List<ExpenseAttachmentDto> GetAllExpenseAttachmentDto()
        {
            return GenericRepository.GetAll<ExpenseAttachmentDto>().ToList();
        }
        public ExpenseAttachmentDto GetExpenseAttachmentDto(Guid id)
        {
            return GenericRepository.Get<ExpenseAttachmentDto>(id);
        }
        public bool AddExpenseAttachmentDto(ExpenseAttachmentDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateExpenseAttachmentDto(ExpenseAttachmentDto dto)
        {
            // The attachment's UpdatedAt is refreshed on every update path through this class, so
            // it reflects the last call here, not the moment the attachment was created.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteExpenseAttachmentDto(Guid id)
        {
            return GenericRepository.Delete<ExpenseAttachmentDto>(id);
        }
        public List<ExpenseApprovalDto> GetAllExpenseApprovalDto()
        {
            return GenericRepository.GetAll<ExpenseApprovalDto>().ToList();
        }
        public ExpenseApprovalDto GetExpenseApprovalDto(Guid id)
        {
            return GenericRepository.Get<ExpenseApprovalDto>(id);
        }
        public bool AddExpenseApprovalDto(ExpenseApprovalDto dto)
        {
            // Approval records are inserted independently. Nothing here checks that the referenced
            // expense exists before calling Insert.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateExpenseApprovalDto(ExpenseApprovalDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteExpenseApprovalDto(Guid id)
        {
            // Removes one approval by its own Guid. Other approvals and the expense itself are
            // left to their own delete methods.
            return GenericRepository.Delete<ExpenseApprovalDto>(id);
        }
        public List<ChatAttachmentDto> GetAllChatAttachmentDto()
        {
            return GenericRepository.GetAll<ChatAttachmentDto>().ToList();
        }
        public ChatAttachmentDto GetChatAttachmentDto(Guid id)
        {
            return GenericRepository.Get<ChatAttachmentDto>(id);
        }
        public bool AddChatAttachmentDto(ChatAttachmentDto dto)
        {
            // Chat attachments follow the plain insert path, with no stamping and no validation of
            // the object's contents.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateChatAttachmentDto(ChatAttachmentDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteChatAttachmentDto(Guid id)
        {
            return GenericRepository.Delete<ChatAttachmentDto>(id);
        }
        public List<ChatConversationParticipantDto> GetAllChatConversationParticipantDto()
        {
            return GenericRepository.GetAll<ChatConversationParticipantDto>().ToList();
        }
        public ChatConversationParticipantDto GetChatConversationParticipantDto(Guid id)
        {
            return GenericRepository.Get<ChatConversationParticipantDto>(id);
        }
        public bool AddChatConversationParticipantDto(ChatConversationParticipantDto dto)
        {
            // Adding a participant performs a single Insert. Nothing here checks for duplicates,
            // so any duplicate handling happens in the repository or the store.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateChatConversationParticipantDto(ChatConversationParticipantDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteChatConversationParticipantDto(Guid id)
        {
            // Deletes the participant record only. Its conversation stays unless
            // DeleteChatConversationDto is called separately.
            return GenericRepository.Delete<ChatConversationParticipantDto>(id);
        }
        public List<ChatConversationDto> GetAllChatConversationDto()
        {
            return GenericRepository.GetAll<ChatConversationDto>().ToList();
        }
        public ChatConversationDto GetChatConversationDto(Guid id)
        {
            // Returns the conversation entity alone. Participants, messages and attachments have
            // their own GetAll methods and are not loaded by this call.
            return GenericRepository.Get<ChatConversationDto>(id);
        }
        public bool AddChatConversationDto(ChatConversationDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateChatConversationDto(ChatConversationDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteChatConversationDto(Guid id)
        {
            // Conversation removal is a single repository call. This method does not call the
            // message, participant or attachment deletes in this file.
            return GenericRepository.Delete<ChatConversationDto>(id);
        }
        public List<ChatMessageDto> GetAllChatMessageDto()
        {
            return GenericRepository.GetAll<ChatMessageDto>().ToList();
        }
        public ChatMessageDto GetChatMessageDto(Guid id)
        {
            return GenericRepository.Get<ChatMessageDto>(id);
        }
        public bool AddChatMessageDto(ChatMessageDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateChatMessageDto(ChatMessageDto dto)
        {
            // Editing a message stamps the message record alone. Read-receipt records in
            // ChatMessageReadDto are neither touched nor re-stamped.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteChatMessageDto(Guid id)
        {
            return GenericRepository.Delete<ChatMessageDto>(id);
        }
        public List<ChatMessageReadDto> GetAllChatMessageReadDto()
        {
            return GenericRepository.GetAll<ChatMessageReadDto>().ToList();
        }
        public ChatMessageReadDto GetChatMessageReadDto(Guid id)
        {
            return GenericRepository.Get<ChatMessageReadDto>(id);
        }
        public bool AddChatMessageReadDto(ChatMessageReadDto dto)
        {
            // Each read receipt is inserted as its own record, so marking a message read for
            // several readers means one Add call per reader.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateChatMessageReadDto(ChatMessageReadDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteChatMessageReadDto(Guid id)
        {
            return GenericRepository.Delete<ChatMessageReadDto>(id);
        }
        public List<AccessZoneCapacityLogDto> GetAllAccessZoneCapacityLogDto()
        {
            // Capacity log entries are returned in whatever order GetAll yields. No sorting is
            // applied before ToList.
            return GenericRepository.GetAll<AccessZoneCapacityLogDto>().ToList();
        }
        public AccessZoneCapacityLogDto GetAccessZoneCapacityLogDto(Guid id)
        {
            return GenericRepository.Get<AccessZoneCapacityLogDto>(id);
        }
        public bool AddAccessZoneCapacityLogDto(AccessZoneCapacityLogDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateAccessZoneCapacityLogDto(AccessZoneCapacityLogDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            // Log entries can be updated and deleted here like any other record, and each update
            // moves their UpdatedAt to the current local time.
            return GenericRepository.Update(dto);
        }
        public bool DeleteAccessZoneCapacityLogDto(Guid id)
        {
            return GenericRepository.Delete<AccessZoneCapacityLogDto>(id);
        }
        public List<AccessZoneDeviceDto> GetAllAccessZoneDeviceDto()
        {
            return GenericRepository.GetAll<AccessZoneDeviceDto>().ToList();
        }
        public AccessZoneDeviceDto GetAccessZoneDeviceDto(Guid id)
        {
            return GenericRepository.Get<AccessZoneDeviceDto>(id);
        }
        public bool AddAccessZoneDeviceDto(AccessZoneDeviceDto dto)
        {
            // Device-to-zone records are inserted as given. Any link between device and zone
            // exists only in the DTO's own fields.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateAccessZoneDeviceDto(AccessZoneDeviceDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteAccessZoneDeviceDto(Guid id)
        {
            return GenericRepository.Delete<AccessZoneDeviceDto>(id);
        }
        public List<AccessZoneEmployeeDto> GetAllAccessZoneEmployeeDto()
        {
            return GenericRepository.GetAll<AccessZoneEmployeeDto>().ToList();
        }
        public AccessZoneEmployeeDto GetAccessZoneEmployeeDto(Guid id)
        {
            return GenericRepository.Get<AccessZoneEmployeeDto>(id);
        }
        public bool AddAccessZoneEmployeeDto(AccessZoneEmployeeDto dto)
        {
            // The employee assignment is stored by one Insert. No check against existing
            // assignments for the same employee is made in this method.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateAccessZoneEmployeeDto(AccessZoneEmployeeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteAccessZoneEmployeeDto(Guid id)
        {
            return GenericRepository.Delete<AccessZoneEmployeeDto>(id);
        }
        public List<AccessZoneGroupDto> GetAllAccessZoneGroupDto()
        {
            return GenericRepository.GetAll<AccessZoneGroupDto>().ToList();
        }
        public AccessZoneGroupDto GetAccessZoneGroupDto(Guid id)
        {
            return GenericRepository.Get<AccessZoneGroupDto>(id);
        }
        public bool AddAccessZoneGroupDto(AccessZoneGroupDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateAccessZoneGroupDto(AccessZoneGroupDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            // A group update stamps only the group record. Zones or members associated with the
            // group keep their own UpdatedAt values.
            return GenericRepository.Update(dto);
        }
        public bool DeleteAccessZoneGroupDto(Guid id)
        {
            return GenericRepository.Delete<AccessZoneGroupDto>(id);
        }
        public List<ArticleDto> GetAllArticleDto()
        {
            return GenericRepository.GetAll<ArticleDto>().ToList();
        }
        public ArticleDto GetArticleDto(Guid id)
        {
            return GenericRepository.Get<ArticleDto>(id);
        }
        public bool AddArticleDto(ArticleDto dto)
        {
            // Article insert passes the DTO straight through. Any article history record must be
            // added separately via AddArticleHistoryDto, since this method does not call it.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateArticleDto(ArticleDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteArticleDto(Guid id)
        {
            // Removing an article does not call DeleteArticleHistoryDto, so history records remain
            // unless deleted by their own id.
            return GenericRepository.Delete<ArticleDto>(id);
        }
        public List<ArticleTypeDto> GetAllArticleTypeDto()
        {
            return GenericRepository.GetAll<ArticleTypeDto>().ToList();
        }
        public ArticleTypeDto GetArticleTypeDto(Guid id)
        {
            return GenericRepository.Get<ArticleTypeDto>(id);
        }
        public bool AddArticleTypeDto(ArticleTypeDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateArticleTypeDto(ArticleTypeDto dto)
        {
            // Article types get the same stamp-then-update treatment. A failed Update still leaves
            // the stamped value on the object that was passed.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteArticleTypeDto(Guid id)
        {
            return GenericRepository.Delete<ArticleTypeDto>(id);
        }
        public List<ArticleHistoryDto> GetAllArticleHistoryDto()
        {
            return GenericRepository.GetAll<ArticleHistoryDto>().ToList();
        }
        public ArticleHistoryDto GetArticleHistoryDto(Guid id)
        {
            return GenericRepository.Get<ArticleHistoryDto>(id);
        }
        public bool AddArticleHistoryDto(ArticleHistoryDto dto)
        {
            // History entries are added through the same generic Insert as every other type here,
            // without any extra timestamping.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateArticleHistoryDto(ArticleHistoryDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteArticleHistoryDto(Guid id)
        {
            return GenericRepository.Delete<ArticleHistoryDto>(id);
        }
        public List<DeviceAuthenticationTypeDto> GetAllDeviceAuthenticationTypeDto()
        {
            return GenericRepository.GetAll<DeviceAuthenticationTypeDto>().ToList();
        }
        public DeviceAuthenticationTypeDto GetDeviceAuthenticationTypeDto(Guid id)
        {
            return GenericRepository.Get<DeviceAuthenticationTypeDto>(id);
        }
        public bool AddDeviceAuthenticationTypeDto(DeviceAuthenticationTypeDto dto)
        {
            // Authentication types are stored as supplied. The bool result is the only signal of
            // success or failure.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateDeviceAuthenticationTypeDto(DeviceAuthenticationTypeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteDeviceAuthenticationTypeDto(Guid id)
        {
            return GenericRepository.Delete<DeviceAuthenticationTypeDto>(id);
        }
        public List<AuthenticationPathDto> GetAllAuthenticationPathDto()
        {
            return GenericRepository.GetAll<AuthenticationPathDto>().ToList();
        }
        public AuthenticationPathDto GetAuthenticationPathDto(Guid id)
        {
            return GenericRepository.Get<AuthenticationPathDto>(id);
        }
        public bool AddAuthenticationPathDto(AuthenticationPathDto dto)
        {
            // Inserting a path does not create its device links. Those are added one at a time
            // through AddAuthenticationPathDeviceDto.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateAuthenticationPathDto(AuthenticationPathDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteAuthenticationPathDto(Guid id)
        {
            return GenericRepository.Delete<AuthenticationPathDto>(id);
        }
        public List<AuthenticationPathDeviceDto> GetAllAuthenticationPathDeviceDto()
        {
            return GenericRepository.GetAll<AuthenticationPathDeviceDto>().ToList();
        }
        public AuthenticationPathDeviceDto GetAuthenticationPathDeviceDto(Guid id)
        {
            return GenericRepository.Get<AuthenticationPathDeviceDto>(id);
        }
        public bool AddAuthenticationPathDeviceDto(AuthenticationPathDeviceDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateAuthenticationPathDeviceDto(AuthenticationPathDeviceDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteAuthenticationPathDeviceDto(Guid id)
        {
            // Deletes one path-device link by its own Guid. The path and the device records
            // themselves are unaffected.
            return GenericRepository.Delete<AuthenticationPathDeviceDto>(id);
        }
        public List<CardProfileDto> GetAllCardProfileDto()
        {
            return GenericRepository.GetAll<CardProfileDto>().ToList();
        }
        public CardProfileDto GetCardProfileDto(Guid id)
        {
            return GenericRepository.Get<CardProfileDto>(id);
        }
        public bool AddCardProfileDto(CardProfileDto dto)
        {
            // Card profiles go through the plain insert with no changes to the DTO.
            return GenericRepository.Insert(dto);
        }
        public bool UpdateCardProfileDto(CardProfileDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteCardProfileDto(Guid id)
        {
            return GenericRepository.Delete<CardProfileDto>(id);
        }
        public List<CardTypeDto> GetAllCardTypeDto()
        {
            return GenericRepository.GetAll<CardTypeDto>().ToList();
        }
        public CardTypeDto GetCardTypeDto(Guid id)
        {
            return GenericRepository.Get<CardTypeDto>(id);
        }
        public bool AddCardTypeDto(CardTypeDto dto)
        {
            return GenericRepository.Insert(dto);
        }
        public bool UpdateCardTypeDto(CardTypeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            // The card type is stamped, then persisted. As with every Update here, a DTO whose id
            // matches no record still gets its UpdatedAt changed before the repository reports the
            // outcome.
            return GenericRepository.Update(dto);
        }
        public bool DeleteCardTypeDto(Guid id)
        {
            return GenericRepository.Delete<CardTypeDto>(id);
        }
        public List<DeviceRestrictTimeZoneDto> GetAllDeviceRestrictTimeZoneDto()
        {
            // The restriction records are copied into a new List at this point, so later changes
            // to the store do not show in an already returned list.
            return GenericRepository.GetAll<DeviceRestrictTimeZoneDto>().ToList();
        }
        public DeviceRestrictTimeZoneDto GetDeviceRestrictTimeZoneDto(Guid id)
        {
            // Single-record lookup by Guid. The result comes straight from Get, and for an unknown
            // id it is whatever Get returns.
            return GenericRepository.Get<DeviceRestrictTimeZoneDto>(id);
        }
    }
}
