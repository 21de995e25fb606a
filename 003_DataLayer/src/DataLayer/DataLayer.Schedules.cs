using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        public int addEmployeeProfile(string idEmployee, string idProfile, DateTime p3, DateTime p4) { throw new NotImplementedException(); }
        public string addMonthSchedules(string p1, string p2, string p3, string p4, string p5, string p6, string p7, string p8, string p9, string p10, string p11, string p12, string p13, string p14, string p15, string p16, string p17, string p18, string p19, string p20, string p21, string p22, string p23, string p24, string p25, string p26, string p27, string p28, string p29, string p30, string p31) { throw new NotImplementedException(); }
        public int addProfileMonthSchedule(int year, int month, string idProfile, string gid_idMonthScheduleDay) { throw new NotImplementedException(); }
        public string addSchedules(string scheduleName, DateTime workHours, DateTime entryHour, DateTime exitHour, DateTime startEntryHour, DateTime stopEntryHour, DateTime startExitHour, DateTime stopExitHour, bool isIsento, string p10, int p11, int p12, string p13, string p14, bool p15, bool p16, DateTime p17, DateTime p18, bool p19, string p20, DateTime p21, bool p22, DateTime p23, DateTime p24, bool p25, DateTime p26, DateTime p27, DateTime p28, bool p29, bool p30, bool p31, bool p32, DateTime p33, bool p34, DateTime p35, DateTime p36, bool p37) { throw new NotImplementedException(); }
        public void addSchedulesBreaks(string idSchedule, string p2, DateTime dtNull, DateTime exitHour, DateTime startPause, DateTime dtNull6, DateTime dtNull7, DateTime dtNull8, DateTime dtNull9, bool p10, bool p11) { throw new NotImplementedException(); }
        public string addSchedulesChanges(DateTime selectedDate, string selectedIdEmp, string newIdSchedule, string oldIdSchedule, string p5, int confirmed) { throw new NotImplementedException(); }
        public int AddSchedulesChangesRequest(string idEmployees, string idEmployee1, string idEmployee2, string idScheduleBefore, string idScheduleAfter, DateTime date, int requiresValidation, int requiresValidation8) { throw new NotImplementedException(); }
        public string AddScheduleSequence(string code, string name, int numberDays, bool enable) { throw new NotImplementedException(); }
        public string AddSSElement(string idSchedule, int id2, string idScheduleAux) { throw new NotImplementedException(); }
        public int ChangeEmployeeProfile(string idEmployee, string idProfile) { throw new NotImplementedException(); }
        public int DelAllScalesFromEmployeeDate(string idEmp, DateTime day) { throw new NotImplementedException(); }
        public void DelBreak(string idBreak) { throw new NotImplementedException(); }
        public int deleteService(string idCloudService) { throw new NotImplementedException(); }
        public int DelScalesServices(object keyValue) { throw new NotImplementedException(); }
        public void DelSchedulesBreaks(string idSchedule) { throw new NotImplementedException(); }
        public int DelSchedulesChanges(string sessionIdSchedulesChange) { throw new NotImplementedException(); }
        public int DelScheduleSequence(string rowAdded) { throw new NotImplementedException(); }
        public void DelSSElement(string idSSE) { throw new NotImplementedException(); }
        public DataTable GetAllProfileEmployees(string idProfile, string idUsers, DateTime data) { throw new NotImplementedException(); }
        public DataTable GetAllscalesServices() { throw new NotImplementedException(); }
        public DataTable GetAllScheduleSequence() { throw new NotImplementedException(); }
        public DataTable getAllService() { throw new NotImplementedException(); }
        public DataTable GetAllSSElementFromScheduleSequence(string idSelectedSS) { throw new NotImplementedException(); }
        public DataTable GetDateIdSchedules(DateTime date) { throw new NotImplementedException(); }
        public DataTable GetEmployeeAllProfilesSAP(string idEmployee) { throw new NotImplementedException(); }
        public string GetEmployeeProfile(string idEmployee, DateTime now) { throw new NotImplementedException(); }
        public DataTable getEmployeeProfileByDate(string employee, DateTime start) { throw new NotImplementedException(); }
        public DataTable GetEmployeeScheduleChangeFromDate(string idEmployee, DateTime i) { throw new NotImplementedException(); }
        public DataTable GetEmployeeScheduleFromDate(string idEmployee, DateTime i) { throw new NotImplementedException(); }
        public DataTable GetEmployeesOnScheduleOnDate(DateTime sessionSelDate, string sessionSelIdSchedule) { throw new NotImplementedException(); }
        public DataTable GetEmployeesScalesServicesByDate(string idScalesServices, DateTime startDate, DateTime endDate) { throw new NotImplementedException(); }
        public DataTable GetProfileIdScheduleAndIdMonthScheduleFromDate(string idProfile, DateTime day) { throw new NotImplementedException(); }
        public DataTable getProfileMonthSchedules(string idProfile, int month, int year) { throw new NotImplementedException(); }
        public DataTable GetScalesFromEmployeeBetweenDate(string idEmp, DateTime fixedStartDate, DateTime fixedEndDate) { throw new NotImplementedException(); }
        public DataTable GetScalesServices(string idScalesServices) { throw new NotImplementedException(); }
        public DataTable GetScalesServicesRules(string idScalesServices) { throw new NotImplementedException(); }
        public DataTable GetScalesServicesSchedules(string idScalesServices) { throw new NotImplementedException(); }
        public DataTable GetSchedule(string idSchedule) { throw new NotImplementedException(); }
        public DataTable GetScheduleByAbbreviation(string abbreviation) { throw new NotImplementedException(); }
        public DataTable GetScheduleByName(string scheduleName) { throw new NotImplementedException(); }
        public DataTable getSchedulesBreaks(string idSchedule) { throw new NotImplementedException(); }
        public DataTable GetSchedulesChanges(string idEmployeeList, DateTime p2, DateTime p3, int p4) { throw new NotImplementedException(); }
        public DataTable GetSchedulesChangesRequests(string idEmployeeList, DateTime p2, DateTime p3, int p4, int p5) { throw new NotImplementedException(); }
        public DataTable GetScheduleSequence(string id) { throw new NotImplementedException(); }
        public DataTable GetUsersScales(string idUsers) { throw new NotImplementedException(); }
        public int SetMonthScheduleIdScheduleInDay(string gid_idMonthScheduleDay, int p2, string idSchedule) { throw new NotImplementedException(); }
        public void SetScaleFromEmployeeDate(string idEmp, string idSchedules, string idScalesServices, DateTime day) { throw new NotImplementedException(); }
        public void updateMonthSchedules(string idProfileMonthSchedule, string p2, string p3, string p4, string p5, string p6, string p7, string p8, string p9, string p10, string p11, string p12, string p13, string p14, string p15, string p16, string p17, string p18, string p19, string p20, string p21, string p22, string p23, string p24, string p25, string p26, string p27, string p28, string p29, string p30, string p31, string p32) { throw new NotImplementedException(); }
        public void UpdateSchedules(string idSchedule, string scheduleName, DateTime workHours, DateTime entryHour, DateTime exitHour, DateTime startEntryHour, DateTime stopEntryHour, DateTime startExitHour, DateTime stopExitHour, bool isIsento, string p11, int p12, int p13, string p14, string p15, bool p16, bool p17, DateTime p18, DateTime p19, bool p20, string p21, DateTime p22, bool p23, DateTime p24, DateTime p25, bool p26, DateTime p27, DateTime p28, DateTime p29, bool p30, bool p31, bool p32, bool p33, DateTime p34, bool p35, DateTime p36, DateTime p37, bool p38) { throw new NotImplementedException(); }
        public int UpdateSchedulesChanges(string sessionIdSchedulesChange, DateTime selectedDate, string selectedIdEmp, string newIdSchedule, string oldIdSchedule, string p6, int confirmed) { throw new NotImplementedException(); }
        public void UpdateSchedulesChangesRequestStatus(string id, int p2) { throw new NotImplementedException(); }
        public void UpdateSchedulesChangesRequestStatusSuperior(string id, int p2) { throw new NotImplementedException(); }
        public void UpdateSchedulesChangesStatus(string id, int p2) { throw new NotImplementedException(); }
        public int UpdateScheduleSequence(string idSchedule, string code, string name, int numberDays, bool enable) { throw new NotImplementedException(); }
        public void UpdateSSElement(string idSSElement, string idSchedule, int id2, string idScheduleAux) { throw new NotImplementedException(); }
    }
}
