/*
 * Exposes the employee-related record types as thin wrappers over GenericRepository. Most types
 * get a list, fetch-by-id, insert, update and delete method, and each forwards to the matching
 * generic repository call and passes its result straight back. Most update methods first stamp
 * UpdatedAt with the local time on the caller's own dto, then save it. UpdateEmployeeDto also
 * reads the stored employee before saving. When the department changes, it closes that employee's
 * open DepartmentHistory rows and inserts a new one. No state is kept here beyond what
 * GenericRepository holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;

namespace DataLayer
{
    public partial class DataLayerDtos
    {
        //Employee BioPhoto
        public bool UpdateEmployeeBioPhotoDto(EmployeeBioPhotoDto dto)
        {
            // Sets UpdatedAt on the caller's object before saving, so the caller's dto afterwards
            // carries the same timestamp that was written. The repository's bool is returned
            // unchanged.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeBioPhotoDto(Guid id)
        {
            // The id is a bare Guid, so the type argument alone tells the repository which record
            // type's table the delete targets.
            return GenericRepository.Delete<EmployeeBioPhotoDto>(id);
        }

        //Employee CareerFunction
        public List<EmployeeCareerFunctionDto> GetAllEmployeeCareerFunctionDto()
        {
            // ToList runs the repository enumeration once and returns a List. Callers can then
            // count, index or enumerate it again without another repository call.
            return GenericRepository.GetAll<EmployeeCareerFunctionDto>().ToList();
        }
        public EmployeeCareerFunctionDto GetEmployeeCareerFunctionDto(Guid id)
        {
            // Whatever the repository returns for an id with no matching row is passed straight
            // through, with no check or default added here.
            return GenericRepository.Get<EmployeeCareerFunctionDto>(id);
        }
        public bool AddEmployeeCareerFunctionDto(EmployeeCareerFunctionDto dto)
        {
            // Inserted exactly as supplied: no id or timestamp is filled in here, so the caller
            // must set any values the record needs.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeCareerFunctionDto(EmployeeCareerFunctionDto dto)
        {
            // The stamp must come before Update. Setting UpdatedAt after the call would change
            // only the in-memory dto, not the saved row.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeCareerFunctionDto(Guid id)
        {
            // Removes one career function by its id. Any rows elsewhere that refer to it are not
            // touched by this method.
            return GenericRepository.Delete<EmployeeCareerFunctionDto>(id);
        }

        //Employee Contingent
        public List<EmployeeContingentDto> GetAllEmployeeContingentDto()
        {

            // Returns every contingent record the repository yields, materialised into a new List.
            return GenericRepository.GetAll<EmployeeContingentDto>().ToList();
        }
        public EmployeeContingentDto GetEmployeeContingentDto(Guid id)
        {
            // Single lookup by id, with no filtering of its own added on top of the repository's
            // Get.
            return GenericRepository.Get<EmployeeContingentDto>(id);
        }
        public bool AddEmployeeContingentDto(EmployeeContingentDto dto)
        {
            // The bool from Insert is the only success signal; this method adds no exception
            // handling.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeContingentDto(EmployeeContingentDto dto)
        {
            // DateTime.Now gives local time, so UpdatedAt values compared across machines in
            // different time zones will not line up.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeContingentDto(Guid id)
        {
            // Delete by record id for contingent rows.
            return GenericRepository.Delete<EmployeeContingentDto>(id);
        }

        //Employee ContingentValue
        public List<EmployeeContingentValueDto> GetAllEmployeeContingentValueDto()
        {

            // Contingent values are listed without filtering by contingent or employee. Narrowing
            // them is left to the caller.
            return GenericRepository.GetAll<EmployeeContingentValueDto>().ToList();
        }
        public EmployeeContingentValueDto GetEmployeeContingentValueDto(Guid id)
        {
            // Fetches one contingent value by its own id, not by the contingent it belongs to.
            return GenericRepository.Get<EmployeeContingentValueDto>(id);
        }
        public bool AddEmployeeContingentValueDto(EmployeeContingentValueDto dto)
        {
            // Inserts the dto as given; the repository's result decides the returned bool.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeContingentValueDto(EmployeeContingentValueDto dto)
        {
            // Overwrites UpdatedAt on the passed object even when Update then reports failure.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeContingentValueDto(Guid id)
        {
            // Delete by record id for contingent values.
            return GenericRepository.Delete<EmployeeContingentValueDto>(id);
        }

        //Employee Contracts
        public List<EmployeeContractDto> GetAllEmployeeContractDto()
        {
            // Loads all employee-contract rows into a List in a single repository call.
            return GenericRepository.GetAll<EmployeeContractDto>().ToList();
        }

        public EmployeeContractDto GetEmployeeContractDto(Guid id)
        {
            // Looks up one employee-contract row by its own id.
            return GenericRepository.Get<EmployeeContractDto>(id);
        }

        public bool AddEmployeeContractDto(EmployeeContractDto dto)
        {
            // The caller supplies the full record, including whatever links it to an employee and
            // a contract.
            return GenericRepository.Insert(dto);
        }

        public bool UpdateEmployeeContractDto(EmployeeContractDto dto)
        {
            // Stamp-then-save, like the other contract-style updates, so the saved row carries the
            // new UpdatedAt.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }

        public bool DeleteEmployeeContractDto(Guid id)
        {
            // Matches on the record's own id. To remove rows by contract instead, use
            // DeleteEmployeeContractDtoByContract.
            return GenericRepository.Delete<EmployeeContractDto>(id);
        }

        public bool DeleteEmployeeContractDtoByContract(Guid idContract)
        {
            // The second argument names the column "idContract", so the given Guid is matched
            // against that column rather than the record id. Every employee-contract row tied to
            // that contract is the target.
            return GenericRepository.Delete<EmployeeContractDto>(idContract, "idContract");
        }
        //Employee CostCenterAllocation
        public List<EmployeeCostCenterAllocationDto> GetAllEmployeeCostCenterAllocationDto()
        {

            // Lists allocations of employees to cost centres without filtering by either side.
            return GenericRepository.GetAll<EmployeeCostCenterAllocationDto>().ToList();
        }
        public EmployeeCostCenterAllocationDto GetEmployeeCostCenterAllocationDto(Guid id)
        {
            // Fetches one allocation row by its id.
            return GenericRepository.Get<EmployeeCostCenterAllocationDto>(id);
        }
        public bool AddEmployeeCostCenterAllocationDto(EmployeeCostCenterAllocationDto dto)
        {
            // Insert result passed through unchanged.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeCostCenterAllocationDto(EmployeeCostCenterAllocationDto dto)
        {
            // Local time is written as UpdatedAt before the allocation is saved.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeCostCenterAllocationDto(Guid id)
        {
            // Delete by record id for cost-centre allocations.
            return GenericRepository.Delete<EmployeeCostCenterAllocationDto>(id);
        }

        //Employee CostCenter
        public List<EmployeeCostCenterDto> GetAllEmployeeCostCenterDto()
        {

            // Returns all employee cost-centre rows as a List.
            return GenericRepository.GetAll<EmployeeCostCenterDto>().ToList();
        }
        public EmployeeCostCenterDto GetEmployeeCostCenterDto(Guid id)
        {
            // Single employee cost-centre row by id.
            return GenericRepository.Get<EmployeeCostCenterDto>(id);
        }
        public bool AddEmployeeCostCenterDto(EmployeeCostCenterDto dto)
        {
            // Insert result passed through unchanged.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeCostCenterDto(EmployeeCostCenterDto dto)
        {
            // UpdatedAt is stamped on the caller's dto, then the whole dto is saved.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeCostCenterDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeeCostCenterDto>(id);
        }

        //Employee DataChanged
        public List<EmployeeDataChangedDto> GetAllEmployeeDataChangedDto()
        {

            // Lists every data-changed record; with no filter here, the whole set is loaded into
            // memory at once.
            return GenericRepository.GetAll<EmployeeDataChangedDto>().ToList();
        }
        public EmployeeDataChangedDto GetEmployeeDataChangedDto(Guid id)
        {
            // Fetches one data-changed record by id.
            return GenericRepository.Get<EmployeeDataChangedDto>(id);
        }
        public bool AddEmployeeDataChangedDto(EmployeeDataChangedDto dto)
        {
            // Adds a data-changed record as supplied; no fields are set by this method.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeDataChangedDto(EmployeeDataChangedDto dto)
        {
            // Even these change records get UpdatedAt stamped when they are themselves updated.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeDataChangedDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeeDataChangedDto>(id);
        }

        //Employee DocumentType
        public List<EmployeeDocumentTypeDto> GetAllEmployeeDocumentTypeDto()
        {

            // Returns all document types as a List.
            return GenericRepository.GetAll<EmployeeDocumentTypeDto>().ToList();
        }
        public EmployeeDocumentTypeDto GetEmployeeDocumentTypeDto(Guid id)
        {
            // Document type lookup by id.
            return GenericRepository.Get<EmployeeDocumentTypeDto>(id);
        }
        public bool AddEmployeeDocumentTypeDto(EmployeeDocumentTypeDto dto)
        {
            // Insert result passed through.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeDocumentTypeDto(EmployeeDocumentTypeDto dto)
        {
            // Stamped with local time before saving.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeDocumentTypeDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeeDocumentTypeDto>(id);
        }

        //Employee
        public List<EmployeeDto> GetAllEmployeeDto()
        {

            // Loads every employee row; callers needing one employee should use GetEmployeeDto.
            return GenericRepository.GetAll<EmployeeDto>().ToList();
        }
        public EmployeeDto GetEmployeeDto(Guid id)
        {
            // Also used by UpdateEmployeeDto to read the stored state before an update.
            return GenericRepository.Get<EmployeeDto>(id);
        }
        public bool AddEmployeeDto(EmployeeDto dto)
        {
            // Inserting an employee writes no DepartmentHistory row. Only UpdateEmployeeDto
            // maintains that history, and only when the department changes.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeDto(EmployeeDto dto)
        {
            dto.UpdatedAt = DateTime.Now;
            // The stored row is read before saving because it is the only place the previous
            // IdDepartment is still available. Reading it after Update would return the new
            // department and show no change. If no stored row is found, stored is null and history
            // is skipped.
            var stored = GetEmployeeDto(dto.IdEmployees);
            // On a failed save the method returns false at once, so no history rows are closed or
            // added for an update that did not happen.
            if (!GenericRepository.Update(dto))
                return false;
            // A changed department ends the employee's open DepartmentHistory row and starts one
            // for the new department: the change history reads these rows.
            if (stored != null && stored.IdDepartment != dto.IdDepartment)
            {
                // Selects this employee's DepartmentHistory rows that have no endDate and no
                // deletedAt. More than one open row is closed if present. The anonymous object's
                // IdEmployees property binds to @IdEmployees, so both names must stay in step.
                foreach (var open in GenericRepository.QueryCustom<DepartmentHistoryDto>("SELECT * FROM DepartmentHistory WHERE idEmployee = @IdEmployees AND endDate IS NULL AND deletedAt IS NULL", new { dto.IdEmployees }))
                {
                    // Open rows end at exactly dto.UpdatedAt, the same instant later used as the
                    // new row's StartDate, so periods meet without gap. Example: moving A to B at
                    // 10:00 ends the A row at 10:00 and starts B at 10:00.
                    open.EndDate = dto.UpdatedAt;
                    open.UpdatedAt = dto.UpdatedAt;
                    // Each history row's own UpdatedAt was set just above. The bool from this
                    // Update is not checked.
                    GenericRepository.Update(open);
                }
                // The new row carries only employee, department and start date. EndDate is not set
                // here, and the Insert result is not checked either.
                GenericRepository.Insert(new DepartmentHistoryDto { IdEmployee = dto.IdEmployees, IdDepartment = dto.IdDepartment, StartDate = dto.UpdatedAt });
            }
            // Reached whether or not the department changed. True reflects only the employee
            // update's success, not the history writes.
            return true;
        }
        public bool DeleteEmployeeDto(Guid id)
        {
            // Deleting an employee leaves its DepartmentHistory rows as they are; this call
            // touches only the employee record.
            return GenericRepository.Delete<EmployeeDto>(id);
        }

        //Employee Face
        public List<EmployeeFaceDto> GetAllEmployeeFaceDto()
        {

            // Returns all face records as a List.
            return GenericRepository.GetAll<EmployeeFaceDto>().ToList();
        }
        public EmployeeFaceDto GetEmployeeFaceDto(Guid id)
        {
            // Face record lookup by id.
            return GenericRepository.Get<EmployeeFaceDto>(id);
        }
        public bool AddEmployeeFaceDto(EmployeeFaceDto dto)
        {
            // Insert result passed through.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeFaceDto(EmployeeFaceDto dto)
        {
            // Stamped with local time before saving.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeFaceDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeeFaceDto>(id);
        }

        //Employee FaceVisibleLight
        public List<EmployeeFaceVisibleLightDto> GetAllEmployeeFaceVisibleLightDto()
        {

            // Returns all visible-light face records as a List.
            return GenericRepository.GetAll<EmployeeFaceVisibleLightDto>().ToList();
        }
        public EmployeeFaceVisibleLightDto GetEmployeeFaceVisibleLightDto(Guid id)
        {
            // Lookup by id.
            return GenericRepository.Get<EmployeeFaceVisibleLightDto>(id);
        }
        public bool AddEmployeeFaceVisibleLightDto(EmployeeFaceVisibleLightDto dto)
        {
            // Insert result passed through.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeFaceVisibleLightDto(EmployeeFaceVisibleLightDto dto)
        {
            // Stamped with local time before saving.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeFaceVisibleLightDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeeFaceVisibleLightDto>(id);
        }

        //Employee FingerPrint
        public List<EmployeeFingerPrintDto> GetAllEmployeeFingerPrintDto()
        {

            // Returns all fingerprint records as a List.
            return GenericRepository.GetAll<EmployeeFingerPrintDto>().ToList();
        }
        public EmployeeFingerPrintDto GetEmployeeFingerPrintDto(Guid id)
        {
            // Fingerprint lookup by id.
            return GenericRepository.Get<EmployeeFingerPrintDto>(id);
        }
        public bool AddEmployeeFingerPrintDto(EmployeeFingerPrintDto dto)
        {
            // Insert result passed through.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeFingerPrintDto(EmployeeFingerPrintDto dto)
        {
            // Stamped with local time before saving.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeFingerPrintDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeeFingerPrintDto>(id);
        }

        //Employee Month Balance
        public List<EmployeeMonthBalanceDto> GetAllEmployeeMonthBalanceDto()
        {
            // Lists every month-balance row across all employees and months, with no filter
            // applied here.
            return GenericRepository.GetAll<EmployeeMonthBalanceDto>().ToList();
        }
        public EmployeeMonthBalanceDto GetEmployeeMonthBalanceDto(Guid id)
        {
            // Fetches one balance row by its own id, not by employee and month.
            return GenericRepository.Get<EmployeeMonthBalanceDto>(id);
        }
        public bool AddEmployeeMonthBalanceDto(EmployeeMonthBalanceDto dto)
        {
            // The balance values are inserted as the caller computed them; nothing is recalculated
            // here.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeMonthBalanceDto(EmployeeMonthBalanceDto dto)
        {
            // Stamped with local time before saving.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeMonthBalanceDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeeMonthBalanceDto>(id);
        }

        //Employee NotAllowVacation
        public List<EmployeeNotAllowVacationDto> GetAllEmployeeNotAllowVacationDto()
        {

            // Returns all not-allow-vacation rows as a List.
            return GenericRepository.GetAll<EmployeeNotAllowVacationDto>().ToList();
        }
        public EmployeeNotAllowVacationDto GetEmployeeNotAllowVacationDto(Guid id)
        {
            // Lookup by id.
            return GenericRepository.Get<EmployeeNotAllowVacationDto>(id);
        }
        public bool AddEmployeeNotAllowVacationDto(EmployeeNotAllowVacationDto dto)
        {
            // Insert result passed through.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeNotAllowVacationDto(EmployeeNotAllowVacationDto dto)
        {
            // Stamped with local time before saving.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeNotAllowVacationDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeeNotAllowVacationDto>(id);
        }

        //Employee OperationalSkill
        public List<EmployeeOperationalSkillDto> GetAllEmployeeOperationalSkillDto()
        {

            // Returns all operational-skill rows as a List.
            return GenericRepository.GetAll<EmployeeOperationalSkillDto>().ToList();
        }
        public EmployeeOperationalSkillDto GetEmployeeOperationalSkillDto(Guid id)
        {
            // Lookup by id.
            return GenericRepository.Get<EmployeeOperationalSkillDto>(id);
        }
        public bool AddEmployeeOperationalSkillDto(EmployeeOperationalSkillDto dto)
        {
            // Insert result passed through.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeOperationalSkillDto(EmployeeOperationalSkillDto dto)
        {
            // Stamped with local time before saving.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeOperationalSkillDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeeOperationalSkillDto>(id);
        }

        //Employee Parameter
        public List<EmployeeParameterDto> GetAllEmployeeParameterDto()
        {
            // Returns all parameter rows as a List.
            return GenericRepository.GetAll<EmployeeParameterDto>().ToList();
        }
        public EmployeeParameterDto GetEmployeeParameterDto(Guid id)
        {
            // Lookup by id.
            return GenericRepository.Get<EmployeeParameterDto>(id);
        }
        public bool AddEmployeeParameterDto(EmployeeParameterDto dto)
        {
            // Insert result passed through.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeParameterDto(EmployeeParameterDto dto)
        {
            // UpdatedAt is not stamped here, unlike most updates in this class. The row is saved
            // with whatever UpdatedAt the caller's dto already holds.
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeParameterDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeeParameterDto>(id);
        }

        //Employee PackageHour
        public List<EmployeePackageHourDto> GetAllEmployeePackageHourDtoDto()
        {
            // Returns all package-hour rows as a List.
            return GenericRepository.GetAll<EmployeePackageHourDto>().ToList();
        }
        public EmployeePackageHourDto GetEmployeePackageHourDtoDto(Guid id)
        {
            // Lookup by id.
            return GenericRepository.Get<EmployeePackageHourDto>(id);
        }
        public bool AddEmployeePackageHourDtoDto(EmployeePackageHourDto dto)
        {
            // Insert result passed through.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeePackageHourDtoDto(EmployeePackageHourDto dto)
        {
            // As with parameters, no UpdatedAt stamp is applied, so the caller's value is saved as
            // is.
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeePackageHourDtoDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeePackageHourDto>(id);
        }

        //Employee Picture
        public List<EmployeePictureDto> GetAllEmployeePictureDto()
        {

            // Returns all picture rows as a List.
            return GenericRepository.GetAll<EmployeePictureDto>().ToList();
        }
        public EmployeePictureDto GetEmployeePictureDto(Guid id)
        {
            // Lookup by id.
            return GenericRepository.Get<EmployeePictureDto>(id);
        }
        public bool AddEmployeePictureDto(EmployeePictureDto dto)
        {
            // Insert result passed through.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeePictureDto(EmployeePictureDto dto)
        {
            // Stamped with local time before saving.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeePictureDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeePictureDto>(id);
        }

        //Employee Profile
        public List<EmployeeProfileDto> GetAllEmployeeProfileDto()
        {
            // Returns all profile rows as a List.
            return GenericRepository.GetAll<EmployeeProfileDto>().ToList();
        }
        public EmployeeProfileDto GetEmployeeProfileDto(Guid id)
        {
            // Lookup by id.
            return GenericRepository.Get<EmployeeProfileDto>(id);
        }
        public bool AddEmployeeProfileDto(EmployeeProfileDto dto)
        {
            // Insert result passed through.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeProfileDto(EmployeeProfileDto dto)
        {
            // Stamped with local time before saving.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeProfileDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeeProfileDto>(id);
        }

        //Employee ProofOfLife
        public List<EmployeeProofOfLifeDto> GetAllEmployeeProofOfLifeDto()
        {
            // Returns all proof-of-life rows as a List.
            return GenericRepository.GetAll<EmployeeProofOfLifeDto>().ToList();
        }
        public EmployeeProofOfLifeDto GetEmployeeProofOfLifeDto(Guid id)
        {
            // Lookup by id.
            return GenericRepository.Get<EmployeeProofOfLifeDto>(id);
        }
        public bool AddEmployeeProofOfLifeDto(EmployeeProofOfLifeDto dto)
        {
            // Insert result passed through.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeProofOfLifeDto(EmployeeProofOfLifeDto dto)
        {
            // Stamped with local time before saving.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeProofOfLifeDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeeProofOfLifeDto>(id);
        }

        //Employee Rfid Card
        public List<EmployeeRfidCardDto> GetAllEmployeeRfidCardDto()
        {
            // Returns all RFID card rows as a List.
            return GenericRepository.GetAll<EmployeeRfidCardDto>().ToList();
        }
        public EmployeeRfidCardDto GetEmployeeRfidCardDto(Guid id)
        {
            // Lookup by the card record's id, not by the card's own number.
            return GenericRepository.Get<EmployeeRfidCardDto>(id);
        }
        public bool AddEmployeeRfidCardDto(EmployeeRfidCardDto dto)
        {
            // Insert result passed through.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeRfidCardDto(EmployeeRfidCardDto dto)
        {
            // Stamped with local time before saving.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeRfidCardDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeeRfidCardDto>(id);
        }

        //Employee Salary
        public List<EmployeeSalaryDto> GetAllEmployeeSalaryDto()
        {
            // Returns all salary rows as a List.
            return GenericRepository.GetAll<EmployeeSalaryDto>().ToList();
        }
        public EmployeeSalaryDto GetEmployeeSalaryDto(Guid id)
        {
            // Lookup by id.
            return GenericRepository.Get<EmployeeSalaryDto>(id);
        }
        public bool AddEmployeeSalaryDto(EmployeeSalaryDto dto)
        {
            // Insert result passed through.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeSalaryDto(EmployeeSalaryDto dto)
        {
            // Stamped with local time before saving.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeSalaryDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeeSalaryDto>(id);
        }

        //Employee ScaleService
        public List<EmployeeScaleServiceDto> GetAllEmployeeScaleServiceDto()
        {

            // Returns all scale-service rows as a List.
            return GenericRepository.GetAll<EmployeeScaleServiceDto>().ToList();
        }
        public EmployeeScaleServiceDto GetEmployeeScaleServiceDto(Guid id)
        {
            // Lookup by id.
            return GenericRepository.Get<EmployeeScaleServiceDto>(id);
        }
        public bool AddEmployeeScaleServiceDto(EmployeeScaleServiceDto dto)
        {
            // Insert result passed through.
            return GenericRepository.Insert(dto);

        }
        public bool UpdateEmployeeScaleServiceDto(EmployeeScaleServiceDto dto)
        {
            // Stamped with local time before saving.
            dto.UpdatedAt = DateTime.Now;
            return GenericRepository.Update(dto);
        }
        public bool DeleteEmployeeScaleServiceDto(Guid id)
        {
            // Delete by record id.
            return GenericRepository.Delete<EmployeeScaleServiceDto>(id);
        }

        //Employee Skill
        public List<EmployeeSkillDto> GetAllEmployeeSkillDto()
        {

            // Returns all employee-skill rows as a List, without filtering by employee.
            return GenericRepository.GetAll<EmployeeSkillDto>().ToList();
        }
        public EmployeeSkillDto GetEmployeeSkillDto(Guid id)
        {
            // Single employee-skill row by id, passed straight from the repository.
            return GenericRepository.Get<EmployeeSkillDto>(id);
        }
    }
}
