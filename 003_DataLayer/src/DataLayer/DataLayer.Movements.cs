using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        public string addMoviment(DateTime date, string idEmployees, string idMovimentType, string idOrigin, string idCausal, string idUsers, string justification, string workCode, string latitude, string longitude, bool approved, bool dataCldr, bool addAccess = false, bool adminApprove = false, int moveMode = 0, bool p16 = false, string idZones = "") { throw new NotImplementedException(); }
        public void AddMovimentsLogs(string idEmployees, DateTime movementDate, int p3, int p4, int p5, int verifyMethod, string idDevice) { throw new NotImplementedException(); }
        public string addTrackingRequests(string type, string idGeneral, string idEmployee, DateTime now, string idEmployeeApproveReject) { throw new NotImplementedException(); }
        public void AddWorkCodeToDevice(string userCode, string taskName, string p3, string selectedValue, string idUsers) { throw new NotImplementedException(); }
        public void DeleteCommand(string id, int p2, string p3, string p4) { throw new NotImplementedException(); }
        public void DeleteWorkCodeFromDevice(string userCode, string p2, string selectedValue, string idUsers) { throw new NotImplementedException(); }
        public DataTable GetAccessMovimentsFrominterval(string idEmployee, DateTime p2, DateTime p3) { throw new NotImplementedException(); }
        public DataTable GetAllEmployeeMovimentsWithoutWorkCodeFrominterval(string idEmployees, DateTime dtsehc, DateTime dteehc, bool p4) { throw new NotImplementedException(); }
        public DataTable GetAllEmployeesMovements(string idsEmployees, DateTime p2, DateTime p3) { throw new NotImplementedException(); }
        public DataTable GetCommands(int type, DateTime startDate, DateTime endDate, string filter = "", string filterEnd = "", bool showAll = false, string devices = "", string order = "") { throw new NotImplementedException(); }
        public DataTable GetDeviceByIp(string ip) { throw new NotImplementedException(); }
        public DataTable getDevicesById(string idDevice) { throw new NotImplementedException(); }
        public DataTable getDevicesByUser(string idUsers) { throw new NotImplementedException(); }
        public DataTable GetDriveMovements(string selectedEmployees, DateTime p2, DateTime p3) { throw new NotImplementedException(); }
        public DataTable GetEmployeeAllMovimentsByListIdEmployeesAndInterval(string idEmployees, DateTime searchStart, DateTime searchStop) { throw new NotImplementedException(); }
        public DataTable GetEmployeeAllMovimentsFrominterval(string idEmployee, DateTime p2, DateTime p3) { throw new NotImplementedException(); }
        public DataTable GetEmployeeFromDeviceNumber(int enrollNumber, bool p2) { throw new NotImplementedException(); }
        public DataTable GetEmployeesMovimentsFromInterval(string listEmployees, DateTime p2, DateTime p3) { throw new NotImplementedException(); }
        public DataTable GetEmployeesProofOfLife(int optionSelected, DateTime startDate, DateTime endDate, string departmentIds) { throw new NotImplementedException(); }
        public DataTable GetEmployeesProofOfLifeByYear(string departmentIds) { throw new NotImplementedException(); }
        public DataTable GetEmployeesProofOfLifeTotalByDay(DateTime startDate, DateTime endDate, string departmentIds) { throw new NotImplementedException(); }
        public DataTable GetEmployeesZones(string idEmployee) { throw new NotImplementedException(); }
        public DataTable GetLastEmployeeMoviments(string idEmployees, int nrMovs) { throw new NotImplementedException(); }
        public DataTable GetLastEmployeeMovimentsFrominterval(string idEmployees, DateTime startOfDay, DateTime endOfDay, bool p4) { throw new NotImplementedException(); }
        public DataTable GetLastEmployeeMovimentsFromintervalAll(string idEmployee, DateTime p2, DateTime p3, bool p4, DateTime date) { throw new NotImplementedException(); }
        public DataTable GetLastEmployeeMovimentsFromintervalToApprove(string p1, DateTime p2, DateTime p3, string ids) { throw new NotImplementedException(); }
        public DataTable GetLastEmployeeMovimentsFromintervalToApproveAdmin(string idEmployeeEdit, DateTime startOfDay, DateTime endOfDay) { throw new NotImplementedException(); }
        public DataTable GetLastEmployeeMovimentsTelework(string idEmployees, int nrMovs) { throw new NotImplementedException(); }
        public DataTable GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(string idEmployees, DateTime startOfDay, DateTime endOfDay, bool p4 = false) { throw new NotImplementedException(); }
        public DataTable GetLastEmployeeMovimentsWorkCodeFrominterval(string idEmployees, DateTime searchStart, DateTime searchStop) { throw new NotImplementedException(); }
        public DataTable GetLastMovimentFromDateTime(int p1, string idEmployees, DateTime movementDate) { throw new NotImplementedException(); }
        public DataTable GetLastMovimentFromDateTimeExteriorWork(int p1, string idEmployees, DateTime exitHourDate) { throw new NotImplementedException(); }
        public DataTable GetLastMoviments(int nrMovs, string idUsers, DateTime p3, DateTime p4, string p5) { throw new NotImplementedException(); }
        public DataTable GetLastMovimentsTelework(int nrMovs, string idUsers, DateTime p3, DateTime now) { throw new NotImplementedException(); }
        public DataTable GetLastTimeMovementFromInterval(int p1, string idEmployees, DateTime startOfDay, DateTime p4) { throw new NotImplementedException(); }
        public DataTable GetMoviment(string idEmployee, DateTime date) { throw new NotImplementedException(); }
        public DataTable GetMovimentInDB(string idEmployee, DateTime date) { throw new NotImplementedException(); }
        public DataTable GetMovimentsFromDeviceReport(string devices, bool p2, DateTime start, DateTime end) { throw new NotImplementedException(); }
        public DataTable GetMovimentsFromIntervalByEmp(string _emplIds, DateTime startDate, DateTime endDate) { throw new NotImplementedException(); }
        public DataTable GetMovimentsTeleworkIdEmployees(string idEmployess, DateTime p2, DateTime p3) { throw new NotImplementedException(); }
        public DataTable GetNextMovimentFromDateTime(int p1, string idEmployee, DateTime date) { throw new NotImplementedException(); }
        public DataTable GetPolygons(string p1) { throw new NotImplementedException(); }
        public DataTable GetProofOfLifeReport(DateTime p1, DateTime p2, string departmentIds) { throw new NotImplementedException(); }
        public DataTable GetProofOfLifeReportEmployees(DateTime p1, DateTime p2, int p3, string departmentIds, bool p5) { throw new NotImplementedException(); }
        public DataTable GetProofOfLifeReportStatistics(DateTime p1, DateTime p2, string departmentIds, bool p4) { throw new NotImplementedException(); }
        public DataTable GetTeleworkPictures(string p1, DateTime p2, DateTime p3) { throw new NotImplementedException(); }
        public DataTable GetTeleworkPicturesByMovement(string idMovementTelework, int selectedIndex) { throw new NotImplementedException(); }
        public int GetTelewrokUsersOnline() { throw new NotImplementedException(); }
        public DataTable GetTemperatureRecord(int radioButtonTemperatureFilterSelected, DateTime p2, DateTime now) { throw new NotImplementedException(); }
        public DataTable GetTotalDistinctEntriesByDevices(DateTime p1, DateTime p2) { throw new NotImplementedException(); }
        public DataTable GetTotalDistinctEntriesByZones(DateTime p1, DateTime p2) { throw new NotImplementedException(); }
        public DataTable getTrackingRequestsByIdGeneral(string idGeneral) { throw new NotImplementedException(); }
        public DataTable getTrackingRequestsCompleteByEmployeeAndDate(string idEmployees, DateTime initialDate, DateTime finalDate, bool p4) { throw new NotImplementedException(); }
        public DataTable GetZones(string filter = "", bool showHidden = false) { throw new NotImplementedException(); }
        public int setMovimentIgnored(string idMoviments, bool p2) { throw new NotImplementedException(); }
        public void updateManualyClassified(string idMovement) { throw new NotImplementedException(); }
        public int updateMovimentApproved(string idMovement, bool movementApproved) { throw new NotImplementedException(); }
        public int updateMovimentApprovedAdmin(string idMoviments, bool p2) { throw new NotImplementedException(); }
        public void updateMovimentInsertType(string idMovement, int aux, bool isTimeMoviment, bool isAccessMoviment, string movementType) { throw new NotImplementedException(); }
        public void updateMovimentType(string idMovement, string movementType) { throw new NotImplementedException(); }
        public int updateMovimentWorkCode(string p1, string enrollNumber) { throw new NotImplementedException(); }
        public void updateTrackingRequestsApproved(string idTrackingRequests, string status, string idEmployeeApproveReject, DateTime now) { throw new NotImplementedException(); }
        public void updateTrackingRequestsDeleted(string idTrackingRequests, string status, string idEmployeeApproveReject, DateTime now) { throw new NotImplementedException(); }
    }
}
