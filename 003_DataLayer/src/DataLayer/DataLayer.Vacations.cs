using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        public int addEmployeeVacations(string idEmployee, DateTime startDate, DateTime endDate, double numberDays, string description, bool approved, string idVacationsType, ref string idVacations, bool fullDay = false) { throw new NotImplementedException(); }
        public void AddVacationsResume(string idEmployee, int year, double totalVacations, int p4, double olderVacations, string p6, string p7, bool approvalOlderVacationsRequired) { throw new NotImplementedException(); }
        public void approvVacsByAdmin(string idEmpl, int year, bool p3, bool p4) { throw new NotImplementedException(); }
        public void delEmployeeVacations(string idEmployees, string idVacations) { throw new NotImplementedException(); }
        public int deleteEmployeeVacationsWithJustification(string idEmp, string idVac, string justification) { throw new NotImplementedException(); }
        public DataTable GetAllEmployeesVacations(string idsEmployees, DateTime p2, DateTime p3) { throw new NotImplementedException(); }
        public DataTable GetAllVacationsConfiguration() { throw new NotImplementedException(); }
        public DataTable GetAllVacationsYearByDepartment(int yearSel, string idDepartment) { throw new NotImplementedException(); }
        public DataTable GetEmployeeAbsencesDiscountVacations(string idEmployee, int year, int i) { throw new NotImplementedException(); }
        public DataTable GetEmployeeAbsencesDiscountVacationsNextYear(string idEmployee, int yearSel, int i) { throw new NotImplementedException(); }
        public DataTable GetEmployeeAbsencesShowInVacations(string idEmpVacSel, int yearSel, int imonth) { throw new NotImplementedException(); }
        public DataTable GetEmployeeAllMonthVacations(string idEmployee, int iYear, int imonth, bool p4) { throw new NotImplementedException(); }
        public DataTable GetEmployeeAllVacationsYear(string idEmployees, int year) { throw new NotImplementedException(); }
        public DataTable GetEmployeeAllVacationsYearByUpdatedAt(string idEmpVacSel, int yearSel, DateTime date_now) { throw new NotImplementedException(); }
        public DataTable GetEmployeeDatePeriodVacations(string idEmployee, DateTime startDate, DateTime endDate) { throw new NotImplementedException(); }
        public DataTable GetEmployeesNotAllowVacations(string idEmployee) { throw new NotImplementedException(); }
        public DataTable GetEmployeesOnVacationsFromDate(DateTime date, string idUsers) { throw new NotImplementedException(); }
        public DataTable GetEmployeeVacationFromDate(string idEmployee, DateTime date, DateTime endDate = default(DateTime)) { throw new NotImplementedException(); }
        public DataTable GetEmployeeVacationFromDateWithNotApproved(string idEmpVacSel, DateTime dtNow) { throw new NotImplementedException(); }
        public DataTable getEmployeeVacations(string idEmployee, bool p2) { throw new NotImplementedException(); }
        public DataTable getEmployeeVacationsByPeriod(string idEmp, DateTime startDate, DateTime endDate) { throw new NotImplementedException(); }
        public DataTable getEmployeeVacationsByPeriodAndListEmployees(string listEmployees, DateTime startDate, DateTime endDate) { throw new NotImplementedException(); }
        public DataTable getEmployeeVacationsByPeriodToPrimavera(string idEmployee, DateTime p2, DateTime p3) { throw new NotImplementedException(); }
        public DataTable GetEmployeeVacationsResumeYear(string idEmpVacSel, int yearSel) { throw new NotImplementedException(); }
        public DataTable GetEmployeeYearVacationsResume(string idEmployee, int year) { throw new NotImplementedException(); }
        public DataTable GetOlderVacationsToApprove(string idEmployee, int p2) { throw new NotImplementedException(); }
        public DataTable GetVacationsByDepartment(string p1, DateTime dataInicio, DateTime dataFim) { throw new NotImplementedException(); }
        public DataTable GetVacationsToApproveAdmin(string idEmployee) { throw new NotImplementedException(); }
        public DataTable GetVacationsToApproveAdminByDate(string idEmployeeEdit, DateTime date) { throw new NotImplementedException(); }
        public DataTable GetVacationsType(string idProfile) { throw new NotImplementedException(); }
        public int updateVacations(string idVacation, DateTime startDate, DateTime endDate, double numbDays, string comm, bool validatedEdit, string idTypeVac) { throw new NotImplementedException(); }
        public int updateVacationsApproved(string idVac, string justification, bool p3) { throw new NotImplementedException(); }
        public int updateVacationsApprovedAdmin(string idVacations, string justification, bool p3) { throw new NotImplementedException(); }
        public void UpdateVacationsResume(string p1, string idEmployee, int year, double totalVacations, double numberDays, double olderVacations, string p7, string notes) { throw new NotImplementedException(); }
        public void UpdateVacationsResumeOlderApproved(string idVacationsResume, bool p2) { throw new NotImplementedException(); }
        public void updateVacationsUpdatedAt(string idTempvj) { throw new NotImplementedException(); }
    }
}
