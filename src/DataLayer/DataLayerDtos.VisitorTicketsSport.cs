/*
 * Exposes create, read, update and delete operations for the visitor, ticket, QR code and sport
 * record types by passing each call straight to GenericRepository, one region per DTO type. Each
 * method hands its argument through unchanged and returns the repository's result: a bool for
 * writes, a single DTO for lookups, and a List built with ToList for full reads. Update methods
 * first set UpdatedAt to the local DateTime.Now on the caller's object and then write it. The
 * regions do not all offer the same operations, and the methods keep no state of their own, so
 * they do not depend on one another or on call order.
 */
using Dapper;
using DataLayer.Repositories;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using time.track.logic.Dtos;

namespace DataLayer
{
    public partial class DataLayerDtos
    {

        #region VisitorDoor

        /// <summary>
        /// The DTO is inserted exactly as given: no timestamp or id is set here, so any such values
        /// come from the caller or from the repository.
        /// </summary>
        public bool AddVisitorDoorDto(VisitorDoorDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateVisitorDoorDto(VisitorDoorDto dto)
        {
            // The stamp uses local server time, not UTC, and is written to the caller's object
            // before the repository call, so the caller sees the new UpdatedAt even when Update
            // returns false.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        /// <summary>
        /// Only the id is passed; the type argument is what tells the repository which DTO type the
        /// delete applies to.
        /// </summary>
        public bool DeleteVisitorDoorDto(Guid id)
        {
            return GenericRepository.Delete<VisitorDoorDto>(id);
        }

        #endregion

        #region VisitorInDevice

        public List<VisitorInDeviceDto> GetAllVisitorInDeviceDto()
        {
            // ToList copies the repository's sequence into a new list, so later changes to that
            // list do not affect the repository's result.
            return GenericRepository.GetAll<VisitorInDeviceDto>().ToList();
        }

        public VisitorInDeviceDto GetVisitorInDeviceDto(Guid id)
        {
            // Whatever the repository returns for an unknown id is passed back unchanged; there is
            // no check or conversion here.
            return GenericRepository.Get<VisitorInDeviceDto>(id);
        }

        public bool AddVisitorInDeviceDto(VisitorInDeviceDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateVisitorInDeviceDto(VisitorInDeviceDto dto)
        {
            // Same rule as the other updates: UpdatedAt is set on the passed object before the
            // write.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteVisitorInDeviceDto(Guid id)
        {
            return GenericRepository.Delete<VisitorInDeviceDto>(id);
        }

        #endregion

        #region VisitorNotification

        public List<VisitorNotificationDto> GetAllVisitorNotificationDto()
        {
            // Reads the whole set with no filter or paging, so the list grows with the stored
            // record count.
            return GenericRepository.GetAll<VisitorNotificationDto>().ToList();
        }

        public VisitorNotificationDto GetVisitorNotificationDto(Guid id)
        {
            return GenericRepository.Get<VisitorNotificationDto>(id);
        }

        public bool AddVisitorNotificationDto(VisitorNotificationDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateVisitorNotificationDto(VisitorNotificationDto dto)
        {
            // The timestamp is set even if the update later affects no row, because the assignment
            // comes before the repository call.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteVisitorNotificationDto(Guid id)
        {
            return GenericRepository.Delete<VisitorNotificationDto>(id);
        }

        #endregion

        #region VisitorPicture

        public List<VisitorPictureDto> GetAllVisitorPictureDto()
        {
            // Like the other GetAll methods, this returns a new list of every stored picture
            // record.
            return GenericRepository.GetAll<VisitorPictureDto>().ToList();
        }

        public VisitorPictureDto GetVisitorPictureDto(Guid id)
        {
            return GenericRepository.Get<VisitorPictureDto>(id);
        }

        public bool AddVisitorPictureDto(VisitorPictureDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateVisitorPictureDto(VisitorPictureDto dto)
        {
            // UpdatedAt is overwritten unconditionally, so any value the caller put there is
            // replaced with the current local time.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteVisitorPictureDto(Guid id)
        {
            return GenericRepository.Delete<VisitorPictureDto>(id);
        }

        #endregion

        #region VisitorPrintTicket

        public List<VisitorPrintTicketDto> GetAllVisitorPrintTicketDto()
        {
            // Returns every print-ticket record as a new list, with no filtering here.
            return GenericRepository.GetAll<VisitorPrintTicketDto>().ToList();
        }

        public VisitorPrintTicketDto GetVisitorPrintTicketDto(Guid id)
        {
            return GenericRepository.Get<VisitorPrintTicketDto>(id);
        }

        public bool AddVisitorPrintTicketDto(VisitorPrintTicketDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateVisitorPrintTicketDto(VisitorPrintTicketDto dto)
        {
            // The write happens after the stamp, so the stored UpdatedAt matches the value left on
            // the caller's object.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteVisitorPrintTicketDto(Guid id)
        {
            return GenericRepository.Delete<VisitorPrintTicketDto>(id);
        }

        #endregion
        #region VisitorPrintTicketLastNumber

        /// <summary>
        /// This region offers only list, insert and update; with no single-record lookup or delete,
        /// callers find a record by searching this list.
        /// </summary>
        public List<VisitorPrintTicketLastNumberDto> GetAllVisitorPrintTicketLastNumberDto()
        {
            return GenericRepository.GetAll<VisitorPrintTicketLastNumberDto>().ToList();
        }

        public bool AddVisitorPrintTicketLastNumberDto(VisitorPrintTicketLastNumberDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateVisitorPrintTicketLastNumberDto(VisitorPrintTicketLastNumberDto dto)
        {
            // Unlike the other Update methods, this one leaves UpdatedAt untouched, so the stored
            // value is whatever the DTO already holds.
            return GenericRepository.Update(dto);
        }

        #endregion


        #region VisitorQrCode

        public List<VisitorQrCodeDto> GetAllVisitorQrCodeDto()
        {
            // Returns all QR code records as a new list.
            return GenericRepository.GetAll<VisitorQrCodeDto>().ToList();
        }

        public VisitorQrCodeDto GetVisitorQrCodeDto(Guid id)
        {
            return GenericRepository.Get<VisitorQrCodeDto>(id);
        }

        public bool AddVisitorQrCodeDto(VisitorQrCodeDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateVisitorQrCodeDto(VisitorQrCodeDto dto)
        {
            // UpdatedAt is set here, then the whole DTO is written through the repository.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteVisitorQrCodeDto(Guid id)
        {
            return GenericRepository.Delete<VisitorQrCodeDto>(id);
        }

        #endregion

        #region VisitorSport

        public List<VisitorSportDto> GetAllVisitorSportDto()
        {
            // Reads every sport record into a new list.
            return GenericRepository.GetAll<VisitorSportDto>().ToList();
        }

        public VisitorSportDto GetVisitorSportDto(Guid id)
        {
            return GenericRepository.Get<VisitorSportDto>(id);
        }

        public bool AddVisitorSportDto(VisitorSportDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateVisitorSportDto(VisitorSportDto dto)
        {
            // Same local-time stamp as the other update methods, applied before the write.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteVisitorSportDto(Guid id)
        {
            return GenericRepository.Delete<VisitorSportDto>(id);
        }

        #endregion

        #region VisitorSportAccessZone

        /// <summary>
        /// Returns all access zone records with no sport filter applied here, so callers narrow the
        /// list themselves.
        /// </summary>
        public List<VisitorSportAccessZoneDto> GetAllVisitorSportAccessZoneDto()
        {
            return GenericRepository.GetAll<VisitorSportAccessZoneDto>().ToList();
        }

        public VisitorSportAccessZoneDto GetVisitorSportAccessZoneDto(Guid id)
        {
            return GenericRepository.Get<VisitorSportAccessZoneDto>(id);
        }

        public bool AddVisitorSportAccessZoneDto(VisitorSportAccessZoneDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateVisitorSportAccessZoneDto(VisitorSportAccessZoneDto dto)
        {
            // The stamp is set on the passed object before the update call.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteVisitorSportAccessZoneDto(Guid id)
        {
            return GenericRepository.Delete<VisitorSportAccessZoneDto>(id);
        }

        #endregion

        #region VisitorSportTeamClass

        /// <summary>
        /// Returns all team class records as a new list.
        /// </summary>
        public List<VisitorSportTeamClassDto> GetAllVisitorSportTeamClassDto()
        {
            return GenericRepository.GetAll<VisitorSportTeamClassDto>().ToList();
        }

        public VisitorSportTeamClassDto GetVisitorSportTeamClassDto(Guid id)
        {
            return GenericRepository.Get<VisitorSportTeamClassDto>(id);
        }

        public bool AddVisitorSportTeamClassDto(VisitorSportTeamClassDto dto)
        {
            return GenericRepository.Insert(dto);
        }

        public bool UpdateVisitorSportTeamClassDto(VisitorSportTeamClassDto dto)
        {
            // UpdatedAt gets the current local time before the repository writes the DTO.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteVisitorSportTeamClassDto(Guid id)
        {
            // As with the other deletes, the result is the repository's bool, passed back
            // unchanged.
            return GenericRepository.Delete<VisitorSportTeamClassDto>(id);
        }

        #endregion

    }
}
