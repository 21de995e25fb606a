using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        public void AddEmployeesAbsences(string idEmployees, string idAbsences) { throw new NotImplementedException(); }
        public void addException(DateTime date, string idEmployee, string idMoviments, string p4, int p5, string p6) { throw new NotImplementedException(); }
        public int delEmployeeAbsences(string idEmployees, string idAbsences) { throw new NotImplementedException(); }
        public int deleteEmployeeAbsencesWithJustification(string idEmp, string idAbs, string justification) { throw new NotImplementedException(); }
        public void deleteJustificationFromDatabase(string id) { throw new NotImplementedException(); }
        public DataTable GetAbsence(string idGeneral) { throw new NotImplementedException(); }
        public DataTable GetAbsencesToApproveAdmin(string idEmployee) { throw new NotImplementedException(); }
        public DataTable GetAbsencesToApproveAdminByDate(string idEmployeeEdit, DateTime startOfDay, DateTime endOfDay) { throw new NotImplementedException(); }
        public DataTable GetAllAbsencesWDetailsDates(DateTime startDate, DateTime endDate) { throw new NotImplementedException(); }
        public DataTable GetAllEmployeesAbsences(string idsEmployees, DateTime p2, DateTime p3, bool p4) { throw new NotImplementedException(); }
        public DataTable GetAllExceptionType() { throw new NotImplementedException(); }
        public DataTable GetEmployeeAbsencesApprovedByDate(string idEmployeeEdit, DateTime dateStart, DateTime dateEnd) { throw new NotImplementedException(); }
        public DataTable GetEmployeeAbsencesFromDate(string idEmployee, DateTime currentDay, DateTime endDate, DateTime date, bool isento, bool p6, bool p7) { throw new NotImplementedException(); }
        public DataTable GetEmployeeAbsencesFromDateWithOptions(string idEmployee, DateTime start, DateTime stop, DateTime date, bool isento, int idAbsenceTypeDelibered) { throw new NotImplementedException(); }
        public DataTable GetEmployeeAbsencesToRemove(string idEmployees, DateTime startDate, DateTime endDate, DateTime date, bool isento) { throw new NotImplementedException(); }
        public DataTable getEmployeeContingentValues(string selectedEmployee) { throw new NotImplementedException(); }
        public DataTable getEmployeeContingentValuesByDate(string idEmployee, DateTime startDate) { throw new NotImplementedException(); }
        public DataTable GetEmployeeDatePeriodAbsences(string idEmployee, DateTime start, DateTime stop) { throw new NotImplementedException(); }
        public DataTable GetEmployeeDatePeriodAbsencesAbsenteeism(string idEmpTmp, DateTime startDate, DateTime endDate) { throw new NotImplementedException(); }
        public DataTable GetEmployeeDatePeriodAbsencesAll(string idEmployee, DateTime wdStart, DateTime p3, bool p4) { throw new NotImplementedException(); }
        public DataTable GetEmployeeDatePeriodAbsencesByReason(string idEmployees, DateTime startDate, DateTime endDate, string idReasons) { throw new NotImplementedException(); }
        public DataTable GetEmployeeDatePeriodAbsencesWithInclude(string idEmployee, DateTime checkStartTime, DateTime checkEndTime) { throw new NotImplementedException(); }
        public DataTable GetEmployeeExceptionFromDateInterval(string empId, DateTime startDate, DateTime endDate) { throw new NotImplementedException(); }
        public DataTable GetEmployeesAbsencesByList(string listEmployees, DateTime p2, DateTime p3, bool p4) { throw new NotImplementedException(); }
        public DataTable GetEmployeesDatePeriodAbsencesByReasons(string selectedEmplList, DateTime p2, DateTime p3, string reasonList, int p5) { throw new NotImplementedException(); }
        public DataTable GetEmployeesOnAbsencesFromDate(DateTime date, string idUsers) { throw new NotImplementedException(); }
        public DataTable getJustificationNameFromDatabase(string idAbsence) { throw new NotImplementedException(); }
        public DataTable getReasonsContingent(string idReasons) { throw new NotImplementedException(); }
        public int updateAbsencesApproved(string idAbsence, bool p2, string justification, string idReason) { throw new NotImplementedException(); }
        public int updateAbsencesApprovedAdmin(string id, bool p2, string justification, string idReason) { throw new NotImplementedException(); }
        public void updateEmployeeContingentValues(string p1, double totalHours) { throw new NotImplementedException(); }
    }
}
