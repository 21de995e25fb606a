using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        public void AddEmployeesCostCenterAllocation(string idEmployee, string p2, DateTime p3, DateTime p4) { throw new NotImplementedException(); }
        public void addEmployeeSuperior(string idEmployee, string id_super, int p3, string p4) { throw new NotImplementedException(); }
        public string AddOrUpdateEmployee(int number, string name, int gender, int p_Deficiency, DateTime birth, string department, string fiscalNumber, string ticket, DateTime now, string p10, string p11, string p12, DateTime joinDate, string p14, string address, string postalCode, string p17, string city, string p19, string phone, string mobile, string email, string p23, string p_Email, string p25, string p_Photo, string p27, string p28, string p29, string p30, string p31, bool enable, string p33, string idEmployee, bool newemployee, string p36, string socStc, string p38, string p39, string deviceName, int p41, string scheduleType, string p_numRHMecanografico, string p44, int p45, int p46, string p47, string p48, int p49, int p50, int p_dependenceNumber, string p52, int p53, string p54, int p55, string p56, string p57, string p58, string p59, bool ignoreHolidays, DateTime now61, string p62, string p63, bool ignoreExtraHours, bool p65, int p66, int p67, int p68, bool p69, bool p70, string p71, bool p72, bool p73, string p74, string p75, string p76, string p77, string p78, string qrCode, string normalCardNumber, DateTime now81, DateTime now82, DateTime p83, DateTime p84, bool p85, bool p86, string p87, string p88, string p89, string p90, string p91, string p92, string p93, string p94, string p95, string p96, string p97, string p98, string p99, string p100, string p101, string p102, bool p103, bool p104, bool p105, string p106, bool p107, bool p108) { throw new NotImplementedException(); }
        public int changeUsersPass(string idUsers, string p2) { throw new NotImplementedException(); }
        public void DeleteEmployeesCostCenterAllocation(string idAll) { throw new NotImplementedException(); }
        public void DeleteEmployeeSuperior(string idEmployee) { throw new NotImplementedException(); }
        public DataTable getAcademicDegreeById(string p1) { throw new NotImplementedException(); }
        public DataTable GetAllCentrosCusto(string idUsers) { throw new NotImplementedException(); }
        public DataTable GetAllChanges(string idsEmployees, DateTime p2, DateTime p3) { throw new NotImplementedException(); }
        public DataTable GetAllEmployeeCardNumber(string idEmployees) { throw new NotImplementedException(); }
        public DataTable getAllEmployeesDetails(string idUsers, bool p2, bool p3) { throw new NotImplementedException(); }
        public DataTable GetAllEmployeesToExport(string idUsers, bool p2) { throw new NotImplementedException(); }
        public DataTable GetAllEmployeeSubordinate(string filtro) { throw new NotImplementedException(); }
        public DataTable GetAllEmployeeSuperior(string listEmployeesSelected) { throw new NotImplementedException(); }
        public DataTable GetAllEmployeeWithoutSuperior(string listEmployeesSelected) { throw new NotImplementedException(); }
        public DataTable getAllUsers(string p1) { throw new NotImplementedException(); }
        public DataTable GetAllUsersEnable() { throw new NotImplementedException(); }
        public DataTable GetBirthdaysOfMonth(string idUsers, int p2) { throw new NotImplementedException(); }
        public DataTable GetCareerFunctionByListOfEmployeesAndDate(string listEmployeesSelected, DateTime p2) { throw new NotImplementedException(); }
        public DataTable getCitiesById(string p1) { throw new NotImplementedException(); }
        public DataTable getCitiesByName(string p1) { throw new NotImplementedException(); }
        public DataTable GetDepartmentDataTableByName(string p1) { throw new NotImplementedException(); }
        public DataTable getDepartmentsDetails(string p1) { throw new NotImplementedException(); }
        public DataTable getDepartName(string idDepartment) { throw new NotImplementedException(); }
        public DataTable getEmployee(string idEmployee, bool p2 = false) { throw new NotImplementedException(); }
        public string getEmployeeCardNumber(string idEmployee) { throw new NotImplementedException(); }
        public DataTable GetEmployeeDepartment(string idEmployee) { throw new NotImplementedException(); }
        public DataTable GetEmployeeDescendants(string idEmployees) { throw new NotImplementedException(); }
        public DataTable GetEmployeeExpiredContractsByDate(string idEmployees, DateTime dt_beginTime, DateTime dt_endTime) { throw new NotImplementedException(); }
        public DataTable GetEmployeeFaces(string idEmployees) { throw new NotImplementedException(); }
        public DataTable GetEmployeeFingerPrint(string idEmployees) { throw new NotImplementedException(); }
        public DataTable GetEmployeeFromCardNumberWithoutUser(string cardNumber) { throw new NotImplementedException(); }
        public DataTable GetEmployeeFromNotes(string p1) { throw new NotImplementedException(); }
        public DataTable GetEmployeeFromNumber(int number, bool p2 = false, bool p3 = false) { throw new NotImplementedException(); }
        public DataTable GetEmployeeFromRHNumber(string p_numRHMecanograficoSuperior, bool p2) { throw new NotImplementedException(); }
        public byte[] getEmployeePicture(object companyLogo) { throw new NotImplementedException(); }
        public byte[] getEmployeeProfilePicture(string photoPath, string idEmployee, bool p3 = false) { throw new NotImplementedException(); }
        public DataTable GetEmployeeRfidCards(string idEmployee, bool p2) { throw new NotImplementedException(); }
        public DataTable GetEmployeesCostCenter(string idEmployees) { throw new NotImplementedException(); }
        public DataTable GetEmployeesCostCenterAllocation(string idEmployee, DateTime p2, DateTime p3) { throw new NotImplementedException(); }
        public DataTable GetEmployeesCustomExport(string ids, bool p2) { throw new NotImplementedException(); }
        public DataTable getEmployeesDataChanged(bool p1, bool p2, string p3) { throw new NotImplementedException(); }
        public DataTable GetEmployeesDetailAccess() { throw new NotImplementedException(); }
        public DataTable GetEmployeesFromSameDepartment(string idDepartment) { throw new NotImplementedException(); }
        public DataTable GetEmployeesListOfBirthday(DateTime now) { throw new NotImplementedException(); }
        public DataTable getEmployeesPackageHours(string idEmployee) { throw new NotImplementedException(); }
        public DataTable GetEmployeesParameters(string idEmployee) { throw new NotImplementedException(); }
        public DataTable GetEmployeeSuperior(string idEmployeeForWichIsRequest) { throw new NotImplementedException(); }
        public DataTable getNationalitiesById(string p1) { throw new NotImplementedException(); }
        public DataTable getUsers(string username, string p2) { throw new NotImplementedException(); }
        public DataTable GetUsersPasswordRequestChange(string idUsersPasswordRequestChange) { throw new NotImplementedException(); }
        public void saveEmployeeProfilePicture(object p1, object companyLogo, string p3) { throw new NotImplementedException(); }
        public int UpdateEmployee(string numEmployeeImport, string name, string admissionDate, string scheduleType, string idEmployee, string id = "", int gender = 0) { throw new NotImplementedException(); }
        public void UpdateEmployeeAuxiliar(DateTime dateBirth, string idEmployee) { throw new NotImplementedException(); }
        public void UpdateEmployeesCostCenterAllocation(string p1, string idEmployee, string p3, DateTime p4, DateTime p5) { throw new NotImplementedException(); }
        public void UpdateUsersPasswordRequestChange(string idUsersPasswordRequestChange, bool p2) { throw new NotImplementedException(); }
    }
}
