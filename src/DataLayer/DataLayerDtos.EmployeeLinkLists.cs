/*
 * Reads soft-delete-aware lists of records linked to batches of employees, plus one list for a
 * country and one for visitors. Each method builds a T-SQL text that skips rows whose deletedAt is
 * set, both in the main table and, where there is a join, in the joined table. It passes that text
 * to GenericRepository.QueryCustom and copies the rows into a new list. Methods taking an id list
 * return an empty list for a null or empty list without querying, and otherwise splice the ids
 * through SharedUtils.ListGuidToStringSql into an IN clause. Most results are ordered by employee
 * id first, so callers can walk them grouped per employee, and no method depends on another.
 */
using DataLayer.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;

namespace DataLayer
{
    public partial class DataLayerDtos
    {

        public  List<TypeExtraHourByCountryDto> GetTypeExtraHourByCountryListDto(Guid idCountry)
        {
            // The country id is formatted into the quoted literal in Guid's default hyphenated
            // text form. Guid is a value type, so there is no null case, and an id with no
            // matching rows just yields an empty list. Rows are sorted by code within that one
            // country.
            string query = string.Format(@"
                SET DATEFORMAT ymd;
                SELECT t.*
                FROM TypeExtraHoursByCountry t
                WHERE t.deletedAt IS NULL AND t.idCountry = '{0}'
                ORDER BY t.code ", idCountry);

            // ToList copies whatever QueryCustom yields into a new list that the caller owns and
            // may change.
            return GenericRepository.QueryCustom<TypeExtraHourByCountryDto>(query).ToList();
        }

        /// <summary>
        /// Gets the EmployeeWorkCity list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>EmployeeWorkCity list</returns>
        public  List<EmployeeWorkCityDto> GetEmployeeWorkCityListDto(List<Guid> idEmployeesList)
        {
            // An empty list is answered without a query, which also keeps the SQL from ending with
            // an empty IN () that SQL Server rejects.
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeWorkCityDto>();
            }

            // The inner join on City drops work-city rows whose city is soft-deleted, even when
            // the link row itself is live. Ordering by employee then startDate lists each
            // employee's cities with the earliest startDate first.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT e.*
                FROM EmployeeWorkCity e
                JOIN City c ON c.idCity = e.idCity
                WHERE e.deletedAt IS NULL AND c.deletedAt IS NULL 
                AND e.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY e.idEmployees, e.startDate ";

            return GenericRepository.QueryCustom<EmployeeWorkCityDto>(query).ToList();
        }

        /// <summary>
        /// Gets the employeeSuperior list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>employeeSuperior list</returns>
        public  List<EmployeeSuperiorDto> GetEmployeeSuperiorListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeSuperiorDto>();
            }

            // The join on Employees uses the link's own idEmployees, so superior rows for a
            // soft-deleted employee are left out. Within each employee, rows are ordered by level
            // ascending.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT es.*
                FROM EmployeeSuperior es
                JOIN Employees e ON e.idEmployees = es.idEmployees
                WHERE es.deletedAt IS NULL AND e.deletedAt IS NULL 
                AND es.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY es.idEmployees, es.level ";

            return GenericRepository.QueryCustom<EmployeeSuperiorDto>(query).ToList();
        }

        /// <summary>
        /// Gets the vacations resume list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>vacationsResume list</returns>
        public  List<VacationResumeDto> GetVacationResumeListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<VacationResumeDto>();
            }

            // With no join, only the resume row's own deletedAt is checked. This table keys on
            // idEmployee, singular, and rows run per employee by year ascending.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT *
                FROM VacationsResume 
                WHERE deletedAt IS NULL 
                AND idEmployee IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY idEmployee, year ";

            return GenericRepository.QueryCustom<VacationResumeDto>(query).ToList();
        }

        /// <summary>
        /// Gets the EmployeesNotAllowVacations list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>EmployeesNotAllowVacations list</returns>
        public  List<EmployeeNotAllowVacationDto> GetEmployeeNotAllowVacationListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeNotAllowVacationDto>();
            }

            // Rows run per employee by startDate ascending, so each employee's earliest startDate
            // comes first.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT *
                FROM EmployeesNotAllowVacations 
                WHERE deletedAt IS NULL 
                AND idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY idEmployees, startDate ";

            return GenericRepository.QueryCustom<EmployeeNotAllowVacationDto>(query).ToList();
        }

        /// <summary>
        /// Gets the employeeProfile list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>employeeProfile list</returns>
        public  List<EmployeeProfileDto> GetEmployeeProfileListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeProfileDto>();
            }

            // The Profile join removes assignments to soft-deleted profiles. Each employee's rows
            // are ordered by dataInit ascending.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT ep.*
                FROM EmployeeProfile ep 
                JOIN Profile p ON p.idProfile = ep.idProfile
                WHERE ep.deletedAt IS NULL AND p.deletedAt IS NULL
                AND ep.idEmployee IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY ep.idEmployee, ep.dataInit ";

            return GenericRepository.QueryCustom<EmployeeProfileDto>(query).ToList();
        }

        /// <summary>
        /// Gets the employeeScaleService list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>employeeScaleService list</returns>
        public  List<EmployeeScaleServiceDto> GetEmployeeScaleServiceListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeScaleServiceDto>();
            }

            // Both sides of the join use id_ScalesServices. Assignments to soft-deleted scale
            // services are dropped, and each employee's rows run by startDate ascending.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT es.*
                FROM EmployeesScalesServices es
                JOIN ScalesServices s ON s.id_ScalesServices = es.id_ScalesServices
                WHERE es.deletedAt IS NULL AND s.deletedAt IS NULL 
                AND es.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY es.idEmployees, es.startDate ";

            return GenericRepository.QueryCustom<EmployeeScaleServiceDto>(query).ToList();
        }

        /// <summary>
        /// Gets the hourPackage list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>hourPackage list</returns>
        public  List<HourPackageDto> GetHourPackageListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<HourPackageDto>();
            }

            // date DESC puts each employee's newest package first, so a caller that takes the
            // first row per employee gets the latest one.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT *
                FROM HoursPackage 
                WHERE deletedAt IS NULL 
                AND idEmployee IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY idEmployee, date DESC ";

            return GenericRepository.QueryCustom<HourPackageDto>(query).ToList();
        }

        /// <summary>
        /// Gets the hourPackageManualAdjustment list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>hourPackageManualAdjustment list</returns>
        public  List<HourPackageManualAdjustmentDto> GetHourPackageManualAdjustmentListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<HourPackageManualAdjustmentDto>();
            }

            // Sorting by year DESC and then month DESC gives newest first per employee. Because
            // year is compared before month, a later year's first month comes ahead of an earlier
            // year's last month.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT *
                FROM HoursPackageManualAdjustments 
                WHERE deletedAt IS NULL 
                AND idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY idEmployees, year DESC, month DESC ";

            return GenericRepository.QueryCustom<HourPackageManualAdjustmentDto>(query).ToList();
        }

        /// <summary>
        /// Gets the employeesAutomaticInOut list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>employeesAutomaticInOut list</returns>
        public  List<EmployeeAutomaticInOutDto> GetEmployeeAutomaticInOutListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeAutomaticInOutDto>();
            }

            // Rows run per employee by beginDate ascending, keyed on the singular idEmployee
            // column.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT *
                FROM EmployeesAutomaticInsOuts 
                WHERE deletedAt IS NULL 
                AND idEmployee IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY idEmployee, beginDate ";

            return GenericRepository.QueryCustom<EmployeeAutomaticInOutDto>(query).ToList();
        }

        /// <summary>
        /// Gets the Zone list dto by employee.
        /// </summary>
        /// <param name="idEmployees">Guid.</param>
        /// <returns>Zone list</returns>
        public  List<ZoneDto> GetZoneListDtoByEmployee(Guid idEmployees)
        {
            // Unlike the list methods, this returns the zone rows themselves for a single
            // employee, sorted by zone name. The join yields one row per live link, so a zone
            // linked twice to the same employee appears twice.
            string query = string.Format(@"
                SET DATEFORMAT ymd;
                SELECT z.*
                FROM EmployeesZones ez
                JOIN Zones z ON z.idZones = ez.idZones
                WHERE ez.deletedAt IS NULL AND z.deletedAt IS NULL 
                AND ez.idEmployees = '{0}'
                ORDER BY z.name ", idEmployees);

            return GenericRepository.QueryCustom<ZoneDto>(query).ToList();
        }

        /// <summary>
        /// Gets the EmployeeZone list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>EmployeeZone list</returns>
        public  List<EmployeeZoneDto> GetEmployeeZoneListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeZoneDto>();
            }

            // Returns the link rows, not the zones. Within each employee they are sorted by the
            // joined zone's name, so the order follows zone names rather than any column of the
            // link.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT et.*
                FROM EmployeesZones et
                JOIN Zones t ON t.idZones = et.idZones
                WHERE et.deletedAt IS NULL AND t.deletedAt IS NULL 
                AND et.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY et.idEmployees, t.name ";

            return GenericRepository.QueryCustom<EmployeeZoneDto>(query).ToList();
        }

        /// <summary>
        /// Gets the taskManagement list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>taskManagement list</returns>
        public  List<EmployeeTaskManagementDto> GetEmployeeTaskManagementListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeTaskManagementDto>();
            }

            // Link rows are kept only if their TaskManagement row is live. Within each employee
            // they are sorted by the task's name.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT et.*
                FROM EmployeesTaskManagement et
                JOIN TaskManagement t ON t.idTaskManagement = et.idTaskManagement
                WHERE et.deletedAt IS NULL AND t.deletedAt IS NULL 
                AND et.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY et.idEmployees, t.name ";

            return GenericRepository.QueryCustom<EmployeeTaskManagementDto>(query).ToList();
        }

        /// <summary>
        /// Gets the EmployeesDocumentsType list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>EmployeesDocumentsType list</returns>
        public  List<EmployeeDocumentTypeDto> GetEmployeeDocumentTypeListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeDocumentTypeDto>();
            }

            // The join matches t.id on DocumentsType against idDocumentsType on the link. Links
            // are sorted per employee by document type name.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT et.*
                FROM EmployeesDocumentsType et
                JOIN DocumentsType t ON t.id = et.idDocumentsType
                WHERE et.deletedAt IS NULL AND t.deletedAt IS NULL 
                AND et.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY et.idEmployees, t.name ";

            return GenericRepository.QueryCustom<EmployeeDocumentTypeDto>(query).ToList();
        }

        /// <summary>
        /// Gets the EmployeesSalary list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>EmployeesSalary list</returns>
        public  List<EmployeeSalaryDto> GetEmployeeSalaryListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeSalaryDto>();
            }

            // Salary links are kept only when their SalaryType is live. They are ordered per
            // employee by the salary type name, not by any date.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT et.*
                FROM EmployeesSalary et
                JOIN SalaryType t ON t.idSalaryType = et.idSalaryType
                WHERE et.deletedAt IS NULL AND t.deletedAt IS NULL 
                AND et.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY et.idEmployees, t.name ";

            return GenericRepository.QueryCustom<EmployeeSalaryDto>(query).ToList();
        }

        /// <summary>
        /// Gets the document list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <param name="allDocuments">Bring all employee documents or dont.</param>
        /// <param name="idEmployee">employee Id that will be used for filter on documents type.</param>
        /// <returns>document list</returns>
        public  List<DocumentDto> GetDocumentListDto(List<Guid> idEmployeesList, bool allDocuments, Guid idEmployee)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<DocumentDto>();
            }

            // When allDocuments is false, the extra clause keeps only documents whose type is
            // linked to idEmployee in EmployeesDocumentsType, or whose type equals Guid.Empty. The
            // types of that one employee filter the documents of every employee in
            // idEmployeesList. When allDocuments is true, the clause is empty and every live
            // document of the listed employees is returned.
            string infoQuery = allDocuments ? string.Empty : string.Format("AND (et.idDocumentsType in (SELECT idDocumentsType FROM EmployeesDocumentsType WHERE idEmployees = '{0}') OR et.idDocumentsType = '{1}')", idEmployee, Guid.Empty);

            // The optional clause sits after the IN list and before ORDER BY, so it has to begin
            // with AND to continue the WHERE condition. Rows are ordered per employee by
            // expirationDate ascending, and in SQL Server any NULL expirationDate sorts ahead of
            // real dates.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT et.*
                FROM Documents et
                WHERE et.deletedAt IS NULL 
                AND et.idEmployee IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                " + infoQuery + @"
                ORDER BY et.idEmployee, et.expirationDate ";

            return GenericRepository.QueryCustom<DocumentDto>(query).ToList();
        }

        /// <summary>
        /// Gets the aptitudeExam list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>aptitudeExam list</returns>
        public  List<AptitudeExamEmployeeDto> GetAptitudeExamEmployeeListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<AptitudeExamEmployeeDto>();
            }

            // Exam rows whose AptitudeExams definition is soft-deleted are dropped. Each
            // employee's exams run by exameDate ascending.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT et.*
                FROM AptitudeExamsEmployee et
                JOIN AptitudeExams t ON t.idAptitudeExams = et.idAptitudeExam
                WHERE et.deletedAt IS NULL AND t.deletedAt IS NULL 
                AND et.idEmployee IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY et.idEmployee, et.exameDate ";

            return GenericRepository.QueryCustom<AptitudeExamEmployeeDto>(query).ToList();
        }

        /// <summary>
        /// Gets the EmployeeCareerFunction list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>EmployeeCareerFunction list</returns>
        public  List<EmployeeCareerFunctionDto> GetEmployeeCareerFunctionListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeCareerFunctionDto>();
            }

            // Career-function rows whose CareerFunction is soft-deleted are dropped. Each
            // employee's rows are ordered by startDate ascending.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT et.*
                FROM EmployeeCareerFunction et
                JOIN CareerFunction t ON t.idCareerFunction = et.idCareerFunction
                WHERE et.deletedAt IS NULL AND t.deletedAt IS NULL 
                AND et.idEmployee IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY et.idEmployee, et.startDate ";

            return GenericRepository.QueryCustom<EmployeeCareerFunctionDto>(query).ToList();
        }

        /// <summary>
        /// Gets the EmployeeOperationalSkill list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>EmployeeOperationalSkill list</returns>
        public  List<EmployeeOperationalSkillDto> GetEmployeeOperationalSkillListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeOperationalSkillDto>();
            }

            // Operational skills are joined through OperationalRequirements and ordered per
            // employee by dateEnd ascending. In SQL Server, a NULL dateEnd sorts ahead of any
            // date.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT et.*
                FROM EmployeeOperationalSkill et
                JOIN OperationalRequirements t ON t.idOperationalRequirements = et.idOperationalRequirements
                WHERE et.deletedAt IS NULL AND t.deletedAt IS NULL 
                AND et.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY et.idEmployees, et.dateEnd ";

            return GenericRepository.QueryCustom<EmployeeOperationalSkillDto>(query).ToList();
        }

        /// <summary>
        /// Gets the EmployeeSkill list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>EmployeeSkill list</returns>
        public  List<EmployeeSkillDto> GetEmployeeSkillListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeSkillDto>();
            }

            // This follows the operational-skill pattern but keys on idEmployee and joins Skill.
            // Rows are ordered per employee by dateEnd ascending.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT et.*
                FROM EmployeeSkill et
                JOIN Skill t ON t.idSkill = et.idSkill
                WHERE et.deletedAt IS NULL AND t.deletedAt IS NULL 
                AND et.idEmployee IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY et.idEmployee, et.dateEnd ";

            return GenericRepository.QueryCustom<EmployeeSkillDto>(query).ToList();
        }

        /// <summary>
        /// Gets the Training list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>Training list</returns>
        public  List<TrainingDto> GetTrainingListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<TrainingDto>();
            }

            // Training has no join, so only its own deletedAt filters it. Rows run per employee by
            // dateTraining ascending.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT et.*
                FROM Training et
                WHERE et.deletedAt IS NULL 
                AND et.idEmployee IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY et.idEmployee, et.dateTraining ";

            return GenericRepository.QueryCustom<TrainingDto>(query).ToList();
        }

        /// <summary>
        /// Gets the RfidCard list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>RfidCard list</returns>
        public  List<RfidCardDto> GetRfidCardListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<RfidCardDto>();
            }

            // Returns card rows rather than link rows, sorted only by card number across all
            // listed employees, not per employee. A card linked to two listed employees appears
            // once per live link.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT r.*
                FROM EmployeesRfidCards er
                JOIN RfidCards r ON r.idRfidCards = er.idRfidCards
                WHERE er.deletedAt IS NULL AND r.deletedAt IS NULL 
                AND er.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY r.number ";

            return GenericRepository.QueryCustom<RfidCardDto>(query).ToList();
        }

        /// <summary>
        /// Gets the EmployeeRfidCard list dto.
        /// </summary>
        /// <param name="cardNumber">The number of card.</param>
        /// <returns>EmployeeRfidCard list</returns>
        public List<EmployeeRfidCardDto> GetEmployeeRfidCardDtoByCard(string cardNumber)
        {
            // A null cardNumber becomes an empty string, and each single quote is doubled so the
            // number stays inside one T-SQL literal: A'1 becomes 'A''1', which SQL Server reads
            // back as A'1. Every live link to a live card with that number is returned. All rows
            // share that number, so the ORDER BY leaves their relative order to the server.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT er.*
                FROM EmployeesRfidCards er
                JOIN RfidCards r ON r.idRfidCards = er.idRfidCards
                WHERE er.deletedAt IS NULL AND r.deletedAt IS NULL 
                AND r.number = '" + (cardNumber ?? string.Empty).Replace("'", "''") + @"'
                ORDER BY r.number ";

            return GenericRepository.QueryCustom<EmployeeRfidCardDto>(query).ToList();
        }

        /// <summary>
        /// Gets the EmployeeQRCode list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <param name="randomGeneration">Bring only codes not yet generated, or only codes with an image.</param>
        /// <returns>EmployeeQRCode list</returns>
        public  List<EmployeeQRCodeDto> GetEmployeeQRCodeListDto(List<Guid> idEmployeesList, bool randomGeneration)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeQRCodeDto>();
            }

            // When randomGeneration is true, only codes with no image and no generationDate are
            // kept; when it is false, only codes with an image are kept. A row with a
            // generationDate but no image matches neither branch, so it is never returned.
            string infoQuery = randomGeneration ? " AND er.imageBytes IS NULL AND er.generationDate IS NULL " : " AND er.imageBytes IS NOT NULL ";

            // Rows are ordered by createdAt across all listed employees, not grouped by employee.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT er.*
                FROM EmployeesQRCode er
                WHERE er.deletedAt IS NULL 
                AND er.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                " + infoQuery + @"
                ORDER BY er.createdAt ";

            return GenericRepository.QueryCustom<EmployeeQRCodeDto>(query).ToList();
        }

        /// <summary>
        /// Gets the Tag list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>Tag list</returns>
        public  List<TagDto> GetTagListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<TagDto>();
            }

            // Tags are read straight from Tag by idEmployees and ordered by number across all
            // listed employees, not per employee.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT er.*
                FROM Tag er
                WHERE er.deletedAt IS NULL 
                AND er.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY er.number ";

            return GenericRepository.QueryCustom<TagDto>(query).ToList();
        }

        /// <summary>
        /// Gets the Plate list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>Plate list</returns>
        public  List<PlateDto> GetPlateListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<PlateDto>();
            }

            // Plates are ordered by the plate text across all listed employees, with no grouping
            // by employee.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT er.*
                FROM Plates er
                WHERE er.deletedAt IS NULL 
                AND er.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY er.plate ";

            return GenericRepository.QueryCustom<PlateDto>(query).ToList();
        }

        /// <summary>
        /// Gets the Group list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>Group list</returns>
        public  List<GroupDto> GetGroupListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<GroupDto>();
            }

            // Returns group rows rather than memberships, sorted by group name. A group shared by
            // several listed employees appears once per live membership, so callers that need
            // distinct groups have to remove the repeats themselves.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT g.*
                FROM GroupsEmployees eg
                JOIN Groups g ON g.idGroups = eg.idGroups
                WHERE eg.deletedAt IS NULL AND g.deletedAt IS NULL 
                AND eg.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @")
                ORDER BY g.name ";

            return GenericRepository.QueryCustom<GroupDto>(query).ToList();
        }

        /// <summary>
        /// Gets the GroupEmployee list dto.
        /// </summary>
        /// <param name="idEmployeesList">Guid list.</param>
        /// <returns>GroupEmployee list</returns>
        public  List<GroupEmployeeDto> GetGroupEmployeeListDto(List<Guid> idEmployeesList)
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<GroupEmployeeDto>();
            }

            // Memberships come back with no ORDER BY, so their order is whatever the server
            // returns. The trailing semicolon ends the statement.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT eg.*
                FROM GroupsEmployees eg
                WHERE eg.deletedAt IS NULL 
                AND eg.idEmployees IN (" + SharedUtils.ListGuidToStringSql(idEmployeesList) + @"); ";

            return GenericRepository.QueryCustom<GroupEmployeeDto>(query).ToList();
        }

        /// <summary>
        /// Gets the GroupVisitor list dto.
        /// </summary>
        /// <param name="idVisitorsList">Guid list.</param>
        /// <returns>GroupVisitor list</returns>
        public  List<GroupVisitorDto> GetGroupVisitorListDto(List<Guid> idVisitorsList)
        {
            if (idVisitorsList == null || !idVisitorsList.Any())
            {
                return new List<GroupVisitorDto>();
            }

            // Works like the employee memberships but keys on idVisitors in GroupsVisitors, and
            // the result is also unordered.
            string query = @"
                SET DATEFORMAT ymd;
                SELECT eg.*
                FROM GroupsVisitors eg
                WHERE eg.deletedAt IS NULL 
                AND eg.idVisitors IN (" + SharedUtils.ListGuidToStringSql(idVisitorsList) + @"); ";

            return GenericRepository.QueryCustom<GroupVisitorDto>(query).ToList();
        }
    }
}
