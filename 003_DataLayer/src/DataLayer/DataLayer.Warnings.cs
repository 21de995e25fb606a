using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        public void AddAlertsEmail(string p1, string sendtoemail, string strEmployeeEmailSubject, string strEmployeeEmailBody, string p5, bool p6, bool p7, bool p8) { throw new NotImplementedException(); }
        public void AddAlertsSMS(string p1, string sendtomobile, string strEmployeeEmailBody, bool p4) { throw new NotImplementedException(); }
        public void AddMailBox(string idEmployee, string idAlertsType, DateTime occurrenceDate, string myText, bool p5) { throw new NotImplementedException(); }
        public string addNews(string p1, string html, string p3, DateTime p4, DateTime p5) { throw new NotImplementedException(); }
        public string AddOrUpdateAlarm(string idAlarm, string p2, string p3, DateTime p4, int p5, int p6, string daysChecked, int p8, bool p9, string devices, int p11) { throw new NotImplementedException(); }
        public void addWarningsDocuments(string p1, byte[] bytes, string idWarning, DataTable dtEmployees) { throw new NotImplementedException(); }
        public int changeNews(string idNews, string p2, string html, string p4, DateTime p5, DateTime p6) { throw new NotImplementedException(); }
        public int deleteNews(string idNews) { throw new NotImplementedException(); }
        public int DeleteWarnings(string id) { throw new NotImplementedException(); }
        public void deleteWarningsDocuments(string idWarning) { throw new NotImplementedException(); }
        public DataTable getAlarmByID(string idAlarm) { throw new NotImplementedException(); }
        public DataTable getAllNews() { throw new NotImplementedException(); }
        public DataTable GetAllWarnings(string idEmployees) { throw new NotImplementedException(); }
        public DataTable GetEmailsSentByEmployeesAndDate(string listEmployees, DateTime p2, DateTime p3) { throw new NotImplementedException(); }
        public DataTable getEmployeesAlertsByEmployeeAndType(string idEmployee, string idAlertsType) { throw new NotImplementedException(); }
        public DataTable GetEmployeesByWarning(string id) { throw new NotImplementedException(); }
        public DataTable GetMailBox(string idEmployees, bool p2, int maxMovs = 0) { throw new NotImplementedException(); }
        public DataTable getNewsByDate(DateTime now) { throw new NotImplementedException(); }
        public DataTable getNewsDetails(string idNews) { throw new NotImplementedException(); }
        public DataTable getNewsType() { throw new NotImplementedException(); }
        public DataTable GetWarningById(string id) { throw new NotImplementedException(); }
        public DataTable GetWarningsByDate(DateTime now, int p2) { throw new NotImplementedException(); }
        public DataTable GetWarningsByDateAndEmployee(DateTime now, string idEmployees, int p3) { throw new NotImplementedException(); }
        public DataTable GetWarningsByEmployee(string idEmployees) { throw new NotImplementedException(); }
        public DataTable getWarningsDocumentsById(string idWarning) { throw new NotImplementedException(); }
        public DataTable getWarningsDocumentsByWarning(string id) { throw new NotImplementedException(); }
        public DataTable GetWarningsDocumentsEmployees(string idDocument, string idEmployees) { throw new NotImplementedException(); }
        public DataTable GetWarningsDocumentsEmployeesByWarnings(string idWarnings, string employeeList, DateTime p3, DateTime p4) { throw new NotImplementedException(); }
        public string InsertWarningAndEmployeeDeps(object p1, object p2, DateTime p3, DateTime now, DataTable dtEmployees, string idEmployees) { throw new NotImplementedException(); }
        public void UpdateMailBoxReaded(string idMailBox) { throw new NotImplementedException(); }
        public int UpdateWarningDeps(string idWarning, object p2, object p3, DateTime p4, DataTable dtEmployees) { throw new NotImplementedException(); }
        public void UpdateWarningsDocumentsEmployeesDownload(string id) { throw new NotImplementedException(); }
        public void UpdateWarningsDocumentsEmployeesReaded(string id) { throw new NotImplementedException(); }
        public void UpdateWarningsEmployeesReaded(string id) { throw new NotImplementedException(); }
    }
}
