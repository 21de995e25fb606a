using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        public void AddWorkResumeExtraHours(string idWorkResume, DateTime movementDate, DateTime movementDate3, DateTime hoursDiffDate, bool status) { throw new NotImplementedException(); }
        public void changeWorkResumeClosedState(string idWorkResume, bool closedState) { throw new NotImplementedException(); }
        public void ChangeWorkResumeClosedToEmployeesState(string idWorkResume, bool closedState) { throw new NotImplementedException(); }
        public void ChangeWorkResumeDriveHour(string p1, bool p2) { throw new NotImplementedException(); }
        public void ChangeWorkResumeEfectiveWorkHoursManual(string idWorkResume, bool p2) { throw new NotImplementedException(); }
        public void ChangeWorkResumeEfectiveWorkHoursManualValue(string idWorkResume, DateTime p2) { throw new NotImplementedException(); }
        public void changeWorkResumeExtraHoursApprovedAndComents(string idWorkResume, bool extraHours, string validationObs, string compensation, string fundament) { throw new NotImplementedException(); }
        public void ChangeWorkResumeExtraHoursDetailsApprovedAndComents(string idWorkResumeExtraHours, bool extraHoursApproved, string validationObs, string compensation, string fundament, DateTime tFTime) { throw new NotImplementedException(); }
        public void changeWorkResumeExtraHoursManual(string idWorkResume, bool p2, DateTime p3) { throw new NotImplementedException(); }
        public void ChangeWorkResumeObservations(string idWorkResume, object observations) { throw new NotImplementedException(); }
        public void ChangeWorkResumeValidatedForExport(string commandArgument, bool p2) { throw new NotImplementedException(); }
        public bool CheckIfDayIsLocked(string idEmployee, DateTime date) { throw new NotImplementedException(); }
        public bool CheckIfDayIsLockedToEmployees(string idEmployee, DateTime date) { throw new NotImplementedException(); }
        public void DeleteExtraHoursFromEmployeeOnPeriod(string p1, DateTime startDate, DateTime endDate) { throw new NotImplementedException(); }
        public int DeleteTypeExtraHoursByCountry(string p1) { throw new NotImplementedException(); }
        public void DeleteWorkResumeExtraHours(string idWorkResume) { throw new NotImplementedException(); }
        public void DeleteWorkResumeExtraHoursById(string p1) { throw new NotImplementedException(); }
        public DataTable GetAllHoursPackageFiltrerByAllEmployeesMonth(string vEmployees, DateTime dateTimeStart, DateTime dateTimeEnd) { throw new NotImplementedException(); }
        public DataTable GetAllHoursPackageFiltrerByIdEmployeeAndBeforeDate(string idEmp, DateTime now) { throw new NotImplementedException(); }
        public DataTable GetAllHoursPackageFiltrerByIdEmployeeAndDate(string idEmp, int p2, int p3) { throw new NotImplementedException(); }
        public DataTable GetAllTypeExtraHours() { throw new NotImplementedException(); }
        public DataTable GetEmployeeDatePeriodExtraHours(string idEmployee, DateTime firstDateMonth, DateTime date, string p4 = "") { throw new NotImplementedException(); }
        public DataTable GetEmployeesTypeExtraHours(string idEmployees) { throw new NotImplementedException(); }
        public DataTable GetHoursPackageResumeDay(string idEmployee, DateTime date) { throw new NotImplementedException(); }
        public DataTable GetHoursPackageToApprove(string idEmployeeEdit, DateTime p2, DateTime p3) { throw new NotImplementedException(); }
        public DataTable GetHoursPackageToJustificationByEmployee(string idEmployee, DateTime p2, DateTime now) { throw new NotImplementedException(); }
        public DataTable GetSalaryAccumulatedByMonth(string idEmployeesList, int p2, int p3) { throw new NotImplementedException(); }
        public DataTable GetTotalHoursPackageFromMonthOfEmployee(string idEmp, int p2, int p3, int p4) { throw new NotImplementedException(); }
        public DataTable GetTrainingAccumulatedByYear(string idEmployees, int p2) { throw new NotImplementedException(); }
        public DataTable GetTypeExtraHoursByCountry(string idCountry) { throw new NotImplementedException(); }
        public DataTable GetWorkResume(DateTime startDate, DateTime endDate, string filter = "", string employeesSelected = "", bool onlyFailsDays = false, bool showFaults = false, bool useContingent = false, bool resolved = false, bool date = false, bool showVacationDays = false) { throw new NotImplementedException(); }
        public DataTable GetWorkResume(DateTime startDate, DateTime endDate, string filterEmployees, bool onlyMissingClocks, bool onlyWithMovements, bool onlyWithExtraHours, bool onlyWithLate, bool onlyWithEarllyLeave, bool onlyWithAbsenteeism) { throw new NotImplementedException(); }
        public DataTable GetWorkResumeExtraHoursDetails(string idWorkResume, DateTime p2 = default(DateTime), DateTime p3 = default(DateTime), bool p4 = false) { throw new NotImplementedException(); }
        public void InsertHoursPackage(string idEmp, DateTime now, int balaceMinutes) { throw new NotImplementedException(); }
        public string InsertHoursPackageResume(string idEmployee, short p2, DateTime date, object hoursPackageAutomaticallyApproved, string p5, bool p6) { throw new NotImplementedException(); }
        public int UpdateHoursPackageResumeApproved(string idResume, string idEmp, DateTime dateTime, bool p4, string p5) { throw new NotImplementedException(); }
        public void UpdateHoursPackageResumeJustificationAndNotesByEmployee(string idHPResume, bool p2, string p3) { throw new NotImplementedException(); }
        public void UpdateHoursPackageResumeLocked(string idHoursPackageResume, bool p2) { throw new NotImplementedException(); }
        public void UpdateHoursPackageResumeManual(string idHoursPackageResume, bool p2, int lHHoursPackageBalance) { throw new NotImplementedException(); }
        public void UpdateWorkResumeIsHoliday(string p1, bool isHoliday) { throw new NotImplementedException(); }
    }
}
