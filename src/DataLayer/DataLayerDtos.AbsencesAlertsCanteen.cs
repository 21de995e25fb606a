using DataLayer.Repositories;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
namespace DataLayer
{
    public partial class DataLayerDtos
    {

        #region *** Visitors ***

        /// <summary>
        /// Borra todos los horarios de visitante dentro del período y aparatos, con una o varias puertas InBio. 
        /// Si se envia doorsInbio <= 0 signifca que se borraran todos los horarios independientemente de la puerta
        /// </summary> 
        public bool DeleteTimeZoneVisitorScheduleByVisitorAndDevice(Guid idVisitors, Guid idDevices, DateTime startDate, DateTime endDate, int doorsInbio)
        {
            // An empty filter leaves the query with no door condition, so a doorsInbio of zero or
            // below matches schedules on every door.
            string whereDoorsInBio = "";
            // Only a positive value adds the door filter. SharedUtils.GetDoorsInbioToQuery turns
            // it into the comma list that goes inside the IN clause.
            if (doorsInbio > 0)
            {
                // The fragment starts with AND so it can be appended straight after the closing
                // date parenthesis without further joining.
                whereDoorsInBio = "AND doorsInBio in (" + SharedUtils.GetDoorsInbioToQuery(doorsInbio) + ")";
            }


            // This one FROM/WHERE block is shared by the UPDATE and the SELECT, so both work on
            // the same row filter. It ends with a semicolon, so it must stay the last text in each
            // query. The date test matches any active row that overlaps the range. That covers
            // rows that lie wholly inside it, rows that contain the start, and rows that contain
            // the end. Example for the range 10:00 to 12:00: a row from 10:30 to 11:30 matches the
            // first test, 09:00 to 11:00 matches the second, 11:00 to 13:00 matches the third, and
            // 08:00 to 14:00 matches both of the last two. A row from 13:00 to 14:00 is left
            // alone. BETWEEN includes both ends, so a row that ends exactly at 10:00 also matches.
            // The deletedAt IS NULL test keeps rows that already carry a deletion stamp from being
            // stamped again.
            var commonSelectForUpdateAndDelete = $@"
                FROM TimeZonesVisitorsSchedules as ud
                WHERE ud.deletedAt IS NULL 
                AND ud.idVisitors = '{idVisitors}' AND ud.idDevices = '{idDevices}'  
                AND ( (ud.startDate >= '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND ud.endDate <= '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}')
                    OR
                    ('{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' BETWEEN ud.startDate AND ud.endDate)
                    OR
                    ('{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}' BETWEEN ud.startDate AND ud.endDate)
                ) {whereDoorsInBio};";


            // SET DATEFORMAT ymd makes SQL Server read the yyyy-MM-dd HH:mm:ss literals as
            // year-month-day whatever the session language is. Without it, some languages would
            // swap day and month or reject the value. The deletion stamp comes from the
            // application clock, not the database clock.
            var queryUpdate = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss")}'
                {commonSelectForUpdateAndDelete}";

            // This is the same filter as the update. It returns whole rows so
            // GenericRepository.UpdateDeleteCustom can work with the affected records. When that
            // happens relative to the update is up to that method.
            var queryGetUpdated = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {commonSelectForUpdateAndDelete}";

            // The key column and table name must match the table in the FROM clause above. A
            // mismatch would make UpdateDeleteCustom work with the wrong identifiers. Its boolean
            // result is returned unchanged.
            return GenericRepository.UpdateDeleteCustom(queryUpdate, "idTimeZonesVisitorsSchedules", "TimeZonesVisitorsSchedules", queryGetUpdated);
        }

        /// <summary>
        /// Borra todos los horarios de acceso de grupo de la zona horaria a partir de la fecha indicada. 
        /// </summary> 
        public bool DeleteGroupAccessScheduleByTimeZone(Guid idTimeZones, DateTime fromDate)
        {


            // The date test uses >=, so schedules dated exactly on fromDate are included. Only
            // active rows of this time zone are stamped. Earlier dates and rows that are already
            // deleted are untouched. The fragment ends with a semicolon and must stay last in both
            // queries.
            var commonSelectForUpdateAndDelete = $@"
                FROM GroupsAccessSchedules as ud
                WHERE ud.deletedAt IS NULL 
                AND ud.idTimeZones = '{idTimeZones}' AND ud.date >= '{SharedUtils.DateTimeToString(fromDate, "yyyy-MM-dd HH:mm:ss")}';";


            // DATEFORMAT ymd keeps the date literal in the fragment, and the deletion stamp, from
            // being read in another order. The stamp is taken once, when the string is built.
            var queryUpdate = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss")}'
                {commonSelectForUpdateAndDelete}";

            // This shares the filter with the update above, so both describe the same set of
            // schedules.
            var queryGetUpdated = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {commonSelectForUpdateAndDelete}";

            // The key column and table name passed here must stay in step with
            // GroupsAccessSchedules in the FROM clause.
            return GenericRepository.UpdateDeleteCustom(queryUpdate, "idGroupsAccessSchedules", "GroupsAccessSchedules", queryGetUpdated);
        }

        /// <summary>
        /// Borra todos las franjas de horario con el id empleado 
        /// </summary> 
        public bool DeleteEmployeeAccessScheduleByTimeZone(Guid idEmployees)
        {
            // The filter is by employee only, with no time zone or date condition. Every active
            // access schedule of that employee is soft-deleted. Rows that are already stamped are
            // skipped because of deletedAt IS NULL.
            var commonSelectForUpdateAndDelete = $@"
                FROM EmployeesAccessSchedules as ud
                WHERE ud.deletedAt IS NULL 
                AND ud.idEmployees = '{idEmployees}';";


            // The date format is set for the stamp literal. The stamp is the local application
            // time, formatted as yyyy-MM-dd HH:mm:ss.
            var queryUpdate = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss")}'
                {commonSelectForUpdateAndDelete}";

            // The same filter as the update, so the returned rows are the employee's schedules
            // that this call targets.
            var queryGetUpdated = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {commonSelectForUpdateAndDelete}";

            // Identifiers for UpdateDeleteCustom. They must name the EmployeesAccessSchedules key
            // and table used in the fragment.
            return GenericRepository.UpdateDeleteCustom(queryUpdate, "idEmployeesAccessSchedules", "EmployeesAccessSchedules", queryGetUpdated);
        }


        #endregion



        #region Catalog AbsenceDto
        //Metodo para obtener todos los datos de la tabla de ausencias
        public List<AbsenceDto> GetAllAbsenceDto()
        {
            // No column argument is passed, so the list comes back in whatever order
            // GenericRepository.GetAll uses by default. The result is materialised into a List.
            return GenericRepository.GetAll<AbsenceDto>().ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de ausencias
        public AbsenceDto GetAbsenceDto(Guid id)
        {
            // This returns whatever GenericRepository.Get yields for an id that has no row. No
            // check is made here.
            return GenericRepository.Get<AbsenceDto>(id);
        }

        //Metodo para agregar un dato a la tabla de ausencias
        public bool AddAbsenceDto(AbsenceDto dto)
        {
            // No timestamps are set before the insert. Any creation or update values must already
            // be on the dto.
            return GenericRepository.Insert<AbsenceDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de ausencias
        public bool UpdateAbsenceDto(AbsenceDto dto)
        {
            // UpdatedAt is overwritten with the local server time before saving, so any value the
            // caller set is discarded. The same rule applies to every Update method in this class.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<AbsenceDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de ausencias
        public bool DeleteAbsenceDto(Guid id)
        {
            // The row is removed by id alone. Whether this is a hard or soft delete is decided by
            // GenericRepository.Delete.
            return GenericRepository.Delete<AbsenceDto>(id);
        }
        #endregion

        #region Catalog AbsencesJustificationDto
        //Metodo para obtener todos los datos de la tabla de justificaciones de ausencias
        public List<AbsencesJustificationDto> GetAllAbsencesJustificationDto()
        {
            // This list is requested without a column argument, unlike the catalogs that pass
            // "name".
            return GenericRepository.GetAll<AbsencesJustificationDto>().ToList();
        }
        //Metodo para obtener un dato en especifico de la tabla de justificaciones de ausencias
        public AbsencesJustificationDto GetAbsencesJustificationDto(Guid id)
        {
            return GenericRepository.Get<AbsencesJustificationDto>(id);
        }
        //Metodo para agregar un dato a la tabla de justificaciones de ausencias
        public bool AddAbsencesJustificationDto(AbsencesJustificationDto dto)
        {
            return GenericRepository.Insert<AbsencesJustificationDto>(dto);
        }
        //Metodo para actualizar un dato a la tabla de justificaciones de ausencias
        public bool UpdateAbsencesJustificationDto(AbsencesJustificationDto dto)
        {
            // The caller's UpdatedAt is replaced with DateTime.Now before the update.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<AbsencesJustificationDto>(dto);
        }
        // Metodo para eliminar un dato a la tabla de justificaciones de ausencias
        public bool DeleteAbsencesJustificationDto(Guid id)
        {
            return GenericRepository.Delete<AbsencesJustificationDto>(id);
        }
        #endregion

        #region Catalog AcademicDegreeDto
        //Metodo para obtener todos los datos de la tabla de grado academico
        public List<AcademicDegreeDto> GetAllAcademicDegreeDto()
        {
            // The column name "name" is passed to GetAll. This catalog and the others that pass it
            // depend on the table having that column.
            return GenericRepository.GetAll<AcademicDegreeDto>("name").ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de grado academico
        public AcademicDegreeDto GetAcademicDegreeDto(Guid id)
        {
            return GenericRepository.Get<AcademicDegreeDto>(id);
        }

        //Metodo para agregar un dato a la tabla de grado academico
        public bool AddAcademicDegreeDto(AcademicDegreeDto dto)
        {
            return GenericRepository.Insert<AcademicDegreeDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de grado academico
        public bool UpdateAcademicDegreeDto(AcademicDegreeDto dto)
        {
            // The timestamp is refreshed here and not in the repository, so callers that go to
            // GenericRepository.Update directly skip it.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<AcademicDegreeDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de grado academico
        public bool DeleteAcademicDegreeDto(Guid id)
        {
            return GenericRepository.Delete<AcademicDegreeDto>(id);
        }
        #endregion

        #region Catalog AccessScheduleDto

        //Metodo para obtener todos los datos de la tabla de horario de acceso
        public List<AccessScheduleDto> GetAllAccessScheduleDto(bool onlyEnable = false)
        {
            // The third argument is raw SQL appended to the repository's filter, so it starts with
            // AND. When onlyEnable is false, an empty string is passed and every row is listed
            // whatever its enable value. The second argument is passed as true whichever filter is
            // used.
            return GenericRepository.GetAll<AccessScheduleDto>("name", true, onlyEnable ? "AND enable = 1" : "").ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de horario de acceso
        public AccessScheduleDto GetAccessScheduleDto(Guid id)
        {
            return GenericRepository.Get<AccessScheduleDto>(id);
        }

        //Metodo para agregar un dato a la tabla de horario de acceso
        public bool AddAccessScheduleDto(AccessScheduleDto dto)
        {
            return GenericRepository.Insert<AccessScheduleDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de horario de acceso
        public bool UpdateAccessScheduleDto(AccessScheduleDto dto)
        {
            // Refreshing UpdatedAt here keeps the modification time in step with every edit of an
            // access schedule.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<AccessScheduleDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de horario de acceso
        public bool DeleteAccessScheduleDto(Guid id)
        {
            return GenericRepository.Delete<AccessScheduleDto>(id);
        }
        #endregion

        #region Catalog AccessZoneDto
        //Metodo para obtener todos los datos de la tabla de zona de acceso
        public List<AccessZoneDto> GetAllAccessZoneDto()
        {
            // Like the other catalogs that pass "name", this depends on that column existing in
            // the zone table.
            return GenericRepository.GetAll<AccessZoneDto>("name").ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de zona de acceso
        public AccessZoneDto GetAccessZoneDto(Guid id)
        {
            return GenericRepository.Get<AccessZoneDto>(id);
        }

        //Metodo para agregar un dato a la tabla de zona de acceso
        public bool AddAccessZoneDto(AccessZoneDto dto)
        {
            return GenericRepository.Insert<AccessZoneDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de zona de acceso
        public bool UpdateAccessZoneDto(AccessZoneDto dto)
        {
            // UpdatedAt is taken from the local clock, not UTC.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<AccessZoneDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de zona de acceso
        public bool DeleteAccessZoneDto(Guid id)
        {
            return GenericRepository.Delete<AccessZoneDto>(id);
        }
        #endregion

        #region Catalog AlarmDto
        //Metodo para obtener todos los datos de la tabla de alarma
        public List<AlarmDto> GetAllAlarmDto()
        {
            return GenericRepository.GetAll<AlarmDto>("name").ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de alarma
        public AlarmDto GetAlarmDto(Guid id)
        {
            return GenericRepository.Get<AlarmDto>(id);
        }

        //Metodo para agregar un dato a la tabla de alarma
        public bool AddAlarmDto(AlarmDto dto)
        {
            return GenericRepository.Insert<AlarmDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de alarma
        public bool UpdateAlarmDto(AlarmDto dto)
        {
            // UpdatedAt is set on the dto the caller passed in, so the caller sees the new value
            // after the call.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<AlarmDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de alarma
        public bool DeleteAlarmDto(Guid id)
        {
            return GenericRepository.Delete<AlarmDto>(id);
        }
        #endregion

        #region Catalog AlertDto
        //Metodo para obtener todos los datos de la tabla de alerta
        public List<AlertDto> GetAllAlertDto()
        {
            // The "name" argument follows the same convention as the other named catalogs.
            return GenericRepository.GetAll<AlertDto>("name").ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de alerta
        public AlertDto GetAlertDto(Guid id)
        {
            return GenericRepository.Get<AlertDto>(id);
        }

        //Metodo para agregar un dato a la tabla de alerta
        public bool AddAlertDto(AlertDto dto)
        {
            return GenericRepository.Insert<AlertDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de alerta
        public bool UpdateAlertDto(AlertDto dto)
        {
            // Overwriting UpdatedAt happens even if the update then fails, because the dto is
            // changed first.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<AlertDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de alerta
        public bool DeleteAlertDto(Guid id)
        {
            return GenericRepository.Delete<AlertDto>(id);
        }
        #endregion

        #region Catalog AlertsEmailDto
        //Metodo para obtener todos los datos de la tabla de correos de notificaciones
        public List<AlertsEmailDto> GetAllAlertsEmailDto()
        {
            // Email rows are listed without the "name" argument, so the repository's default is
            // used.
            return GenericRepository.GetAll<AlertsEmailDto>().ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de correos de notificaciones
        public AlertsEmailDto GetAlertsEmailDto(Guid id)
        {
            return GenericRepository.Get<AlertsEmailDto>(id);
        }

        //Metodo para agregar un dato a la tabla de correos de notificaciones
        public bool AddAlertsEmailDto(AlertsEmailDto dto)
        {
            return GenericRepository.Insert<AlertsEmailDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de correos de notificaciones
        public bool UpdateAlertsEmailDto(AlertsEmailDto dto)
        {
            // The caller's dto carries the new UpdatedAt whether or not the update succeeds.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<AlertsEmailDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de correos de notificaciones
        public bool DeleteAlertsEmailDto(Guid id)
        {
            return GenericRepository.Delete<AlertsEmailDto>(id);
        }
        #endregion

        #region Catalog AlertsEmailTemplateDto
        //Metodo para obtener todos los datos de la tabla de plantillas de correos de notificacion
        public List<AlertsEmailTemplateDto> GetAllAlertsEmailTemplateDto()
        {
            return GenericRepository.GetAll<AlertsEmailTemplateDto>("name").ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de plantillas de correos de notificacion
        public AlertsEmailTemplateDto GetAlertsEmailTemplateDto(Guid id)
        {
            return GenericRepository.Get<AlertsEmailTemplateDto>(id);
        }

        //Metodo para agregar un dato a la tabla de plantillas de correos de notificacion
        public bool AddAlertsEmailTemplateDto(AlertsEmailTemplateDto dto)
        {
            return GenericRepository.Insert<AlertsEmailTemplateDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de plantillas de correos de notificacion
        public bool UpdateAlertsEmailTemplateDto(AlertsEmailTemplateDto dto)
        {
            // UpdatedAt on the template is set in place before the repository call.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<AlertsEmailTemplateDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de plantillas de correos de notificacion
        public bool DeleteAlertsEmailTemplateDto(Guid id)
        {
            return GenericRepository.Delete<AlertsEmailTemplateDto>(id);
        }
        #endregion

        #region Catalog AlertsSMSDto
        //Metodo para obtener todos los datos de la tabla de mensajes de SMS
        public List<AlertsSMSDto> GetAllAlertsSMSDto()
        {
            // SMS rows are listed without a column argument.
            return GenericRepository.GetAll<AlertsSMSDto>().ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de mensajes de SMS
        public AlertsSMSDto GetAlertsSMSDto(Guid id)
        {
            return GenericRepository.Get<AlertsSMSDto>(id);
        }

        //Metodo para agregar un dato a la tabla de mensajes de SMS
        public bool AddAlertsSMSDto(AlertsSMSDto dto)
        {
            return GenericRepository.Insert<AlertsSMSDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de mensajes de SMS
        public bool UpdateAlertsSMSDto(AlertsSMSDto dto)
        {
            // The local server time is stamped on UpdatedAt before saving.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<AlertsSMSDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de mensajes de SMS
        public bool DeleteAlertsSMSDto(Guid id)
        {
            return GenericRepository.Delete<AlertsSMSDto>(id);
        }
        #endregion

        #region Catalog AlertsTypeDto
        //Metodo para obtener todos los datos de la tabla de tipos de notificaciones
        public List<AlertsTypeDto> GetAllAlertsTypeDto()
        {
            return GenericRepository.GetAll<AlertsTypeDto>("name").ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de tipos de notificaciones
        public AlertsTypeDto GetAlertsTypeDto(Guid id)
        {
            return GenericRepository.Get<AlertsTypeDto>(id);
        }

        //Metodo para agregar un dato a la tabla de tipos de notificaciones
        public bool AddAlertsTypeDto(AlertsTypeDto dto)
        {
            return GenericRepository.Insert<AlertsTypeDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de tipos de notificaciones
        public bool UpdateAlertsTypeDto(AlertsTypeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<AlertsTypeDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de tipos de notificaciones
        public bool DeleteAlertsTypeDto(Guid id)
        {
            return GenericRepository.Delete<AlertsTypeDto>(id);
        }
        #endregion

        #region Catalog ApprovalDto
        //Metodo para obtener todos los datos de la tabla de configuraciones de aprobación
        public List<ApprovalDto> GetAllApprovalDto()
        {
            // Approval settings are listed without a column argument.
            return GenericRepository.GetAll<ApprovalDto>().ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de configuraciones de aprobación
        public ApprovalDto GetApprovalDto(Guid id)
        {
            return GenericRepository.Get<ApprovalDto>(id);
        }

        //Metodo para agregar un dato a la tabla de configuraciones de aprobación
        public bool AddApprovalDto(ApprovalDto dto)
        {
            return GenericRepository.Insert<ApprovalDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de configuraciones de aprobación
        public bool UpdateApprovalDto(ApprovalDto dto)
        {
            // As in the other catalogs, UpdatedAt is local time set just before the update.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<ApprovalDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de configuraciones de aprobación
        public bool DeleteApprovalDto(Guid id)
        {
            return GenericRepository.Delete<ApprovalDto>(id);
        }
        #endregion

        #region Catalog AptitudeExamDto
        //Metodo para obtener todos los datos de la tabla de examenes de aptitud
        public List<AptitudeExamDto> GetAllAptitudeExamDto()
        {
            return GenericRepository.GetAll<AptitudeExamDto>("name").ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de examenes de aptitud
        public AptitudeExamDto GetAptitudeExamDto(Guid id)
        {
            return GenericRepository.Get<AptitudeExamDto>(id);
        }

        //Metodo para agregar un dato a la tabla de examenes de aptitud
        public bool AddAptitudeExamDto(AptitudeExamDto dto)
        {
            return GenericRepository.Insert<AptitudeExamDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de examenes de aptitud
        public bool UpdateAptitudeExamDto(AptitudeExamDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<AptitudeExamDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de examenes de aptitud
        public bool DeleteAptitudeExamDto(Guid id)
        {
            return GenericRepository.Delete<AptitudeExamDto>(id);
        }
        #endregion

        #region Catalog AptitudeExamEmployeeDto
        //Metodo para obtener todos los datos de la tabla de relación de examenes de aptitud con empleados
        public List<AptitudeExamEmployeeDto> GetAllAptitudeExamEmployeeDto()
        {
            // The relation rows are listed without a column argument.
            return GenericRepository.GetAll<AptitudeExamEmployeeDto>().ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de relación de examenes de aptitud con empleados
        public AptitudeExamEmployeeDto GetAptitudeExamEmployeeDto(Guid id)
        {
            return GenericRepository.Get<AptitudeExamEmployeeDto>(id);
        }

        //Metodo para agregar un dato a la tabla de relación de examenes de aptitud con empleados
        public bool AddAptitudeExamEmployeeDto(AptitudeExamEmployeeDto dto)
        {
            return GenericRepository.Insert<AptitudeExamEmployeeDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de relación de examenes de aptitud con empleados
        public bool UpdateAptitudeExamEmployeeDto(AptitudeExamEmployeeDto dto)
        {
            // The relation row gets a fresh UpdatedAt on every update call.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<AptitudeExamEmployeeDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de relación de examenes de aptitud con empleados
        public bool DeleteAptitudeExamEmployeeDto(Guid id)
        {
            return GenericRepository.Delete<AptitudeExamEmployeeDto>(id);
        }
        #endregion

        #region Catalog BioPhotoDto
        //Metodo para obtener todos los datos de la tabla de fotos biométricas
        public List<BioPhotoDto> GetAllBioPhotoDto()
        {
            // Photo rows are listed without a column argument. The whole list is loaded into
            // memory by ToList.
            return GenericRepository.GetAll<BioPhotoDto>().ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de fotos biométricas
        public BioPhotoDto GetBioPhotoDto(Guid id)
        {
            return GenericRepository.Get<BioPhotoDto>(id);
        }

        //Metodo para agregar un dato a la tabla de fotos biométricas
        public bool AddBioPhotoDto(BioPhotoDto dto)
        {
            return GenericRepository.Insert<BioPhotoDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de fotos biométricas
        public bool UpdateBioPhotoDto(BioPhotoDto dto)
        {
            // UpdatedAt is stamped before the photo row is written.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<BioPhotoDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de fotos biométricas
        public bool DeleteBioPhotoDto(Guid id)
        {
            return GenericRepository.Delete<BioPhotoDto>(id);
        }
        #endregion

        #region Catalog BreakDto
        //Metodo para obtener todos los datos de la tabla del cálculo de las salidas a ausentarse
        public List<BreakDto> GetAllBreakDto()
        {
            // Break rows are listed without a column argument.
            return GenericRepository.GetAll<BreakDto>().ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla del cálculo de las salidas a ausentarse
        public BreakDto GetBreakDto(Guid id)
        {
            return GenericRepository.Get<BreakDto>(id);
        }

        //Metodo para agregar un dato a la tabla del cálculo de las salidas a ausentarse
        public bool AddBreakDto(BreakDto dto)
        {
            return GenericRepository.Insert<BreakDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla del cálculo de las salidas a ausentarse
        public bool UpdateBreakDto(BreakDto dto)
        {
            // The caller's UpdatedAt is replaced with the current local time.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<BreakDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla del cálculo de las salidas a ausentarse
        public bool DeleteBreakDto(Guid id)
        {
            return GenericRepository.Delete<BreakDto>(id);
        }
        #endregion

        #region Catalog BreakTypeDto
        //Metodo para obtener todos los datos de la tabla de tipo de las salidas a ausentarse
        public List<BreakTypeDto> GetAllBreakTypeDto()
        {
            return GenericRepository.GetAll<BreakTypeDto>("name").ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de tipo de las salidas a ausentarse
        public BreakTypeDto GetBreakTypeDto(Guid id)
        {
            return GenericRepository.Get<BreakTypeDto>(id);
        }

        //Metodo para agregar un dato a la tabla de tipo de las salidas a ausentarse
        public bool AddBreakTypeDto(BreakTypeDto dto)
        {
            return GenericRepository.Insert<BreakTypeDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de tipo de las salidas a ausentarse
        public bool UpdateBreakTypeDto(BreakTypeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<BreakTypeDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de tipo de las salidas a ausentarse
        public bool DeleteBreakTypeDto(Guid id)
        {
            return GenericRepository.Delete<BreakTypeDto>(id);
        }
        #endregion

        #region Catalog CanteenMenuDto
        //Metodo para obtener todos los datos de la tabla de menús de comedor periodo
        public List<CanteenMenuDto> GetAllCanteenMenuDto()
        {
            // Menu period rows are listed without a column argument.
            return GenericRepository.GetAll<CanteenMenuDto>().ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de menús de comedor periodo
        public CanteenMenuDto GetCanteenMenuDto(Guid id)
        {
            return GenericRepository.Get<CanteenMenuDto>(id);
        }

        //Metodo para agregar un dato a la tabla de menús de comedor periodo
        public bool AddCanteenMenuDto(CanteenMenuDto dto)
        {
            return GenericRepository.Insert<CanteenMenuDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de menús de comedor periodo
        public bool UpdateCanteenMenuDto(CanteenMenuDto dto)
        {
            // UpdatedAt is set in place on the dto before the update.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<CanteenMenuDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de menús de comedor periodo
        public bool DeleteCanteenMenuDto(Guid id)
        {
            return GenericRepository.Delete<CanteenMenuDto>(id);
        }
        #endregion

        #region Catalog CanteenMenuPlateDto
        //Metodo para obtener todos los datos de la tabla de menús de comedor platillos
        public List<CanteenMenuPlateDto> GetAllCanteenMenuPlateDto()
        {
            return GenericRepository.GetAll<CanteenMenuPlateDto>().ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de menús de comedor platillos
        public CanteenMenuPlateDto GetCanteenMenuPlateDto(Guid id)
        {
            return GenericRepository.Get<CanteenMenuPlateDto>(id);
        }

        //Metodo para agregar un dato a la tabla de menús de comedor platillos
        public bool AddCanteenMenuPlateDto(CanteenMenuPlateDto dto)
        {
            return GenericRepository.Insert<CanteenMenuPlateDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de menús de comedor platillos
        public bool UpdateCanteenMenuPlateDto(CanteenMenuPlateDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<CanteenMenuPlateDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de menús de comedor platillos
        public bool DeleteCanteenMenuPlateDto(Guid id)
        {
            return GenericRepository.Delete<CanteenMenuPlateDto>(id);
        }
        #endregion

        #region Catalog CanteenMenuReservationDto
        //Metodo para obtener todos los datos de la tabla de menús de comedor platillos reservados
        public List<CanteenMenuReservationDto> GetAllCanteenMenuReservationDto()
        {
            // Reservation rows are listed without a column argument and loaded in full.
            return GenericRepository.GetAll<CanteenMenuReservationDto>().ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de menús de comedor platillos reservados
        public CanteenMenuReservationDto GetCanteenMenuReservationDto(Guid id)
        {
            return GenericRepository.Get<CanteenMenuReservationDto>(id);
        }

        //Metodo para agregar un dato a la tabla de menús de comedor platillos reservados
        public bool AddCanteenMenuReservationDto(CanteenMenuReservationDto dto)
        {
            return GenericRepository.Insert<CanteenMenuReservationDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de menús de comedor platillos reservados
        public bool UpdateCanteenMenuReservationDto(CanteenMenuReservationDto dto)
        {
            // Each reservation update refreshes UpdatedAt from the local clock.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<CanteenMenuReservationDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de menús de comedor platillos reservados
        public bool DeleteCanteenMenuReservationDto(Guid id)
        {
            return GenericRepository.Delete<CanteenMenuReservationDto>(id);
        }
        #endregion

        #region Catalog CanteenMovementDto
        //Metodo para obtener todos los datos de la tabla de movimientos del comedor
        public List<CanteenMovementDto> GetAllCanteenMovementDto()
        {
            // Movement rows are listed without a column argument. The whole table is materialised.
            return GenericRepository.GetAll<CanteenMovementDto>().ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de movimientos del comedor
        public CanteenMovementDto GetCanteenMovementDto(Guid id)
        {
            return GenericRepository.Get<CanteenMovementDto>(id);
        }

        //Metodo para agregar un dato a la tabla de movimientos del comedor
        public bool AddCanteenMovementDto(CanteenMovementDto dto)
        {
            return GenericRepository.Insert<CanteenMovementDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de movimientos del comedor
        public bool UpdateCanteenMovementDto(CanteenMovementDto dto)
        {
            // UpdatedAt is overwritten before the movement row is saved.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<CanteenMovementDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de movimientos del comedor
        public bool DeleteCanteenMovementDto(Guid id)
        {
            return GenericRepository.Delete<CanteenMovementDto>(id);
        }
        #endregion

        #region Catalog CanteenPlateDto
        //Metodo para obtener todos los datos de la tabla de platillos de comedor
        public List<CanteenPlateDto> GetAllCanteenPlateDto()
        {
            return GenericRepository.GetAll<CanteenPlateDto>("name").ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de platillos de comedor
        public CanteenPlateDto GetCanteenPlateDto(Guid id)
        {
            return GenericRepository.Get<CanteenPlateDto>(id);
        }

        //Metodo para agregar un dato a la tabla de platillos de comedor
        public bool AddCanteenPlateDto(CanteenPlateDto dto)
        {
            return GenericRepository.Insert<CanteenPlateDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de platillos de comedor
        public bool UpdateCanteenPlateDto(CanteenPlateDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update<CanteenPlateDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de platillos de comedor
        public bool DeleteCanteenPlateDto(Guid id)
        {
            return GenericRepository.Delete<CanteenPlateDto>(id);
        }
        #endregion

        #region Catalog CanteenPlateTypeDto
        //Metodo para obtener todos los datos de la tabla de tipo platillos de comedor
        public List<CanteenPlateTypeDto> GetAllCanteenPlateTypeDto()
        {
            return GenericRepository.GetAll<CanteenPlateTypeDto>("name").ToList();
        }

        //Metodo para obtener un dato en especifico de la tabla de tipo platillos de comedor
        public CanteenPlateTypeDto GetCanteenPlateTypeDto(Guid id)
        {
            return GenericRepository.Get<CanteenPlateTypeDto>(id);
        }

        //Metodo para agregar un dato a la tabla de tipo platillos de comedor
        public bool AddCanteenPlateTypeDto(CanteenPlateTypeDto dto)
        {
            return GenericRepository.Insert<CanteenPlateTypeDto>(dto);
        }

        //Metodo para actualizar un dato a la tabla de tipo platillos de comedor
        public bool UpdateCanteenPlateTypeDto(CanteenPlateTypeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            // UpdatedAt was set on the line above, so the plate type row is saved with the current
            // local time.
            return GenericRepository.Update<CanteenPlateTypeDto>(dto);
        }

        // Metodo para eliminar un dato a la tabla de tipo platillos de comedor
        public bool DeleteCanteenPlateTypeDto(Guid id)
        {
            return GenericRepository.Delete<CanteenPlateTypeDto>(id);
        }
        #endregion

    }
}
