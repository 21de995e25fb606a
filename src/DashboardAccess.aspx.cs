/*
 * Code-behind for a dashboard page. On load it checks access, fills the protected text fields from
 * Resx and writes today's news into newsDiv as HTML. Its static [WebMethod] members are page
 * methods callable over HTTP. The data methods turn string arguments into dates and integers, with
 * defaults for missing values, and hand them to a new DashboardSource on each call. The
 * mark-as-read methods first use IsSignedInEmployeesRow to confirm that the row belongs to the
 * employee held in session. Only then do they route the id to a DbMethods update through
 * UpdateDocumentoRead or UpdateMailBoxReaded.
 */
using System;
using System.Data;
using DevExpress.Web;
using time.track.logic.Resources.Localization;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Services;
using time.track_portal.Common;

public class Common_DashboardAccess : BasePageExtended
{
    #region Language Resources

    /// <summary>
    /// These titles and the texts below are protected so the page class built on this code-behind
    /// can read them. They are set only in loadLanguageResources, so they stay null whenever
    /// ValidateUserAccess fails.
    /// </summary>
    protected string titleMoviments;
    protected string titleMonthlyResume;
    protected string titleWeeklySchedule;
    protected string titleVacation;
    protected string titleBithdays;
    protected string titleStatistics;
    protected string titlePerformanceIndicators;
    protected string titleAlerts;
    protected string titleNews;
    protected string titleMail;
    protected string titleComms;
    protected string titleDevices;
    protected string titleExceptions;
    protected string titleOccupationDevice;
    protected string titleAudit;
    protected string titleOccupationZones;
    protected string titleContingents;

    protected string textMore;
    protected string textNoData;
    protected string textLoading;
    protected string textRelease;
    protected string textPull;
    protected string textRefresh;
    protected string textHours;
    protected string textBirthdate;
    protected string textAge;
    protected string textTitleName;
    protected string textTitleStartDate;
    protected string textTitleEndDate;
    protected string textTitleBalance;
    protected string textTitleBalanceUsed;
    protected string textLastCommunication;
    protected string textDescription;
    protected string textDate;
    protected string textUser;
    protected string textApp;
    protected string textDevice;
    protected string textRequestDate;
    protected string textConclusionDate;
    protected string textIPAddress;
    protected string textSunday;
    protected string textMonday;
    protected string textTuesday;
    protected string textWednesday;
    protected string textThursday;
    protected string textFriday;
    protected string textSaturday;
    protected string textJanuary;
    protected string textFebruary;
    protected string textMarch;
    protected string textApril;
    protected string textMay;
    protected string textJune;
    protected string textJuly;
    protected string textAugust;
    protected string textSeptember;
    protected string textOctober;
    protected string textNovember;
    protected string textDecember;
    protected string textOf;
    protected string textSelectEmployee;
    protected string textRead;
    protected string textForRading;
    protected string textConfirmRestore;
    protected string textYes;
    protected string textNo;

    #endregion

    /// <summary>
    /// Server-side div whose InnerHtml Page_Load replaces with the news list. The field is bound by
    /// name, so it must match the control id in the page markup.
    /// </summary>
    protected HtmlGenericControl newsDiv;
    protected UpdatePanel UpdatePanel1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // When access fails, nothing further runs: the text fields stay null and newsDiv keeps its
        // markup content.
        if (ValidateUserAccess())
        {
            loadLanguageResources();

            // News is looked up for the current server time. A null table leaves newsDiv as it
            // was, while an empty table still produces an empty news_container div.
            DataTable dtNews = DbMethods.getNewsByDate(DateTime.Now);

            if (dtNews != null)
            {
                // Cleared first because every following step appends with +=. Without this,
                // existing content would stay in front of the list.
                newsDiv.InnerHtml = "";

                newsDiv.InnerHtml += "<div class=\"news_container\">";

                // Each row becomes one news_item: a header with the category on the left and the
                // publication date on the right, followed by the name as title and the description
                // as body.
                for (var rowId = 0; rowId < dtNews.Rows.Count; rowId++)
                {
                    newsDiv.InnerHtml += "<div class=\"news_item\">";
                    newsDiv.InnerHtml += "<div class=\"news_header\">";

                    newsDiv.InnerHtml += "<div class=\"news_header_left\">";
                    newsDiv.InnerHtml += "<div class=\"newsDivCategoryTitle\">" + Resx.Category + ":</div>";
                    newsDiv.InnerHtml += "<div class=\"newsDivCategory\">" + dtNews.Rows[rowId]["type"].ToString() + "</div>";
                    newsDiv.InnerHtml += "</div>";
                    newsDiv.InnerHtml += "<div class=\"news_header_right\">";

                    newsDiv.InnerHtml += "<div class=\"newsDivDateTitle\">" + Resx.PublicationDate + ":</div>";
                    // The start value is printed as a four-digit year, month and day joined by
                    // hyphens, with month and day zero-padded to two digits, whatever date order
                    // the culture uses.
                    newsDiv.InnerHtml += "<div class=\"newsDivDate\">" + Convert.ToDateTime(dtNews.Rows[rowId]["start"]).ToString("yyyy-MM-dd") + "</div>";

                    newsDiv.InnerHtml += "</div>";
                    newsDiv.InnerHtml += "</div>";
                    newsDiv.InnerHtml += "<div class=\"newsDivTitle\">" + dtNews.Rows[rowId]["name"].ToString() + "</div>";
                    newsDiv.InnerHtml += "<div class=\"newsDivHTML\">" + dtNews.Rows[rowId]["description"].ToString() + "</div>";
                    newsDiv.InnerHtml += "</div>";
                }

                newsDiv.InnerHtml += "</div>";
            }
        }
    }

    /// <summary>
    /// Load all the user interface language resources for this page.
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText("", "");
        SetActiveMenuItems("Home", "Home");

        titleMoviments = Resx.Movements;
        titleMonthlyResume = Resx.MonthlySummary;
        titleWeeklySchedule = Resx.WeeklySchedule;
        titleVacation = Resx.Vacations;
        titleBithdays = Resx.Birthdays;
        // Some fields take a resource of a different name: titleStatistics gets Occupation,
        // textRead gets Seen and textApp gets Application.
        titleStatistics = Resx.Occupation;
        titlePerformanceIndicators = Resx.PerformanceIndicators;
        titleAlerts = Resx.Alerts;
        titleNews = Resx.News;
        titleMail = Resx.MailBox;
        titleComms = Resx.Comms;
        titleDevices = Resx.Devices;
        titleExceptions = Resx.Exceptions;
        titleOccupationDevice = Resx.DeviceOccupancy;
        titleAudit = Resx.Audit;
        titleOccupationZones = Resx.OccupationZones;
        titleContingents = Resx.Contingents;
        textMore = Resx.More;
        textNoData = Resx.NoData;
        textLoading = Resx.Loading;
        textRelease = Resx.ReleaseToRefresh;
        textPull = Resx.PullToRefresh;
        textRefresh = Resx.Refresh;
        textHours = Resx.Hours;
        textBirthdate = Resx.Birthdate;
        textAge = Resx.Age;
        textTitleName = Resx.Name;
        textTitleStartDate = Resx.StartDate;
        textTitleEndDate = Resx.EndDate;
        textTitleBalance = Resx.Balance;
        textTitleBalanceUsed = Resx.BalanceUsed;
        textLastCommunication = Resx.LastCommunication;
        textDescription = Resx.Description;
        textDate = Resx.Date;
        textUser = Resx.User;
        textApp = Resx.Application;
        textDevice = Resx.Device;
        textRequestDate = Resx.RequisitionDate;
        textConclusionDate = Resx.ConclusionDate;
        textIPAddress = Resx.IpAddress;
        textSunday = Resx.Sunday;
        textMonday = Resx.Monday;
        textTuesday = Resx.Tuesday;
        textWednesday = Resx.Wednesday;
        textThursday = Resx.Thursday;
        textFriday = Resx.Friday;
        textSaturday = Resx.Saturday;
        textJanuary = Resx.January;
        textFebruary = Resx.February;
        textMarch = Resx.March;
        textApril = Resx.April;
        textMay = Resx.May;
        textJune = Resx.June;
        textJuly = Resx.July;
        textAugust = Resx.August;
        textSeptember = Resx.September;
        textOctober = Resx.October;
        textNovember = Resx.November;
        textDecember = Resx.December;
        textOf = Resx.Of;
        textSelectEmployee = Resx.SelectAnEmployee;
        textRead = Resx.Seen;
        textForRading = Resx.ForReading;
        textConfirmRestore = Resx.AreYouSureYouWantToRestoreTheOriginalData;
        textYes = Resx.Yes;
        textNo = Resx.No;
    }

    /// <summary>
    /// Returns the data for every dashboard panel in one call. The monthly-summary date has no
    /// default: a null string becomes DateTime.MinValue, and an empty or unparseable one throws
    /// FormatException. The integer arguments fall back to a default only when null or empty.
    /// Because int.TryParse writes 0 on failure, "abc" for the vacation year gives 0, not the
    /// current year.
    /// </summary>
    [WebMethod]
    public static object GetDashboardData(
        string selectedDateResumeMonth, string selectedYearVacation, string selectedWeekWeeklyReport, string selectedYearWeeklyReport,
        string selectedDatePerformanceIndicators, string selectedYearPerformanceChart, string selectedEmployeeId = null)
    {
        DateTime dtDateResumeMonth = Convert.ToDateTime(selectedDateResumeMonth);

        int selectedYearVacat = DateTime.Now.Year;
        if (!string.IsNullOrEmpty(selectedYearVacation))
        {
            int.TryParse(selectedYearVacation, out selectedYearVacat);
        }

        // The week has no current-week default, so missing or unparseable input passes 0 to
        // DashboardSource.
        int selectedWeekWeekReport = 0;
        if (!string.IsNullOrEmpty(selectedWeekWeeklyReport))
        {
            int.TryParse(selectedWeekWeeklyReport, out selectedWeekWeekReport);
        }

        int selectedYearWeekReport = DateTime.Now.Year;
        if (!string.IsNullOrEmpty(selectedYearWeeklyReport))
        {
            int.TryParse(selectedYearWeeklyReport, out selectedYearWeekReport);
        }

        // Unlike the monthly date, a null or empty performance date falls back to now. A non-empty
        // value that does not parse still throws.
        DateTime dateDatePerformanIndicators = DateTime.Now;
        if (!string.IsNullOrEmpty(selectedDatePerformanceIndicators))
        {
            dateDatePerformanIndicators = Convert.ToDateTime(selectedDatePerformanceIndicators);
        }

        int yearPerformanChart = DateTime.Now.Year;
        if (!string.IsNullOrEmpty(selectedYearPerformanceChart))
        {
            int.TryParse(selectedYearPerformanceChart, out yearPerformanChart);
        }

        // A new DashboardSource is created per call. selectedEmployeeId is passed on as given, and
        // is null when the caller omits it.
        time.track_portal.Common.DashboardSource source = new time.track_portal.Common.DashboardSource();
        return source.GetData(
            dtDateResumeMonth, selectedYearVacat, selectedWeekWeekReport, selectedYearWeekReport,
            dateDatePerformanIndicators, yearPerformanChart, selectedEmployeeId);
    }

    /// <summary>
    /// Function that updates the document downloaded flag for the specified id.
    /// </summary>
    [WebMethod]
    public static string DocDownloadClicked(string id)
    {
        // A page instance is created only to reach the instance method UpdateDocumentoRead; no
        // page lifecycle runs on it.
        Common_DashboardAccess dash = new Common_DashboardAccess();

        // Type 0 marks the download, and the update runs only when the row belongs to the
        // signed-in employee. The id is returned either way, so the caller cannot tell from the
        // result whether anything changed.
        if (IsSignedInEmployeesRow("WarningsDocumentsEmployees", "idWarningsDocumentsEmployees", id))
            dash.UpdateDocumentoRead(id, 0);

        return id;
    }

    /// <summary>
    /// Function that updates the document readed flag for the specified id.
    /// </summary>
    [WebMethod]
    public static string DocReadedClicked(string id)
    {
        Common_DashboardAccess dash = new Common_DashboardAccess();


        // Same ownership check against the documents table; type 1 then marks the document read.
        if (IsSignedInEmployeesRow("WarningsDocumentsEmployees", "idWarningsDocumentsEmployees", id))
            dash.UpdateDocumentoRead(id, 1);

        return id;
    }

    [WebMethod]
    public static string WarningReadedClicked(string id)
    {
        Common_DashboardAccess dash = new Common_DashboardAccess();


        // Warnings live in a different table, so ownership is checked against EmployeesWarnings
        // before type 2 marks the warning read.
        if (IsSignedInEmployeesRow("EmployeesWarnings", "idEmployeesWarnings", id))
            dash.UpdateDocumentoRead(id, 2);

        return id;
    }

    /// <summary>
    /// True when the row of the table (key column keyColumn) is the signed-in employee's: the dashboard
    /// shows them only their own documents, warnings and mail to mark.
    /// </summary>
    internal static bool IsSignedInEmployeesRow(string table, string keyColumn, string id)
    {
        // Reads the logic object stored in session. A missing session entry, a missing employee or
        // an id that is not a GUID each return false before any query runs.
        var timeTrackLogic = (TimeLogic.TimeTrack)System.Web.HttpContext.Current.Session["timeTrackLogic"];
        Guid idRow;
        if (timeTrackLogic?.Logic?.EmployeeDetails?.Employee == null || !Guid.TryParse(id, out idRow))
            return false;
        // The table and key names go into the SQL text, and every caller here passes literals; the
        // id is sent as the @Id parameter. A missing row gives null from QueryScalar<Guid?>, which
        // fails the comparison against a set employee id.
        return timeTrackLogic.Logic.Database.GenericRepository.QueryScalar<Guid?>("SELECT idEmployees FROM " + table + " WHERE " + keyColumn + " = @Id", new { Id = idRow })
            == timeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees;
    }

    /// <summary>
    /// Routes an id to one of three DbMethods updates by type: 0 for download, 1 for document read,
    /// 2 for warning read. A null or empty id, or any other type, does nothing. It makes no
    /// ownership check itself, which is why the web methods above call IsSignedInEmployeesRow
    /// first.
    /// </summary>
    public void UpdateDocumentoRead(string id, int type)
    {
        if (!string.IsNullOrEmpty(id))
        {
            if (type == 0)
            {
                DbMethods.UpdateWarningsDocumentsEmployeesDownload(id);
                return;
            }
            else if (type == 1)
            {
                DbMethods.UpdateWarningsDocumentsEmployeesReaded(id);
                return;
            }
            else if (type == 2)
            {
                DbMethods.UpdateWarningsEmployeesReaded(id);
                return;
            }            
        }
    }

    [WebMethod]
    public static string MailApproveClicked(string id)
    {
        // Marks a mailbox message read after the ownership check against MailBox, and returns the
        // id whether or not an update ran.
        Common_DashboardAccess dash = new Common_DashboardAccess();

        if (IsSignedInEmployeesRow("MailBox", "idMailBox", id))
            dash.UpdateMailBoxReaded(id);

        return id;
    }

    /// <summary>
    /// Empty or non-GUID ids never reach this method, because IsSignedInEmployeesRow rejects them
    /// in MailApproveClicked.
    /// </summary>
    private void UpdateMailBoxReaded(string idMailBox)
    {
        DbMethods.UpdateMailBoxReaded(idMailBox);
    }

    /// <summary>
    /// Refreshes only the monthly summary. A null date becomes DateTime.MinValue, while an empty or
    /// bad string throws.
    /// </summary>
    [WebMethod]
    public static object GetMonthlyResumeData(string selectedDateResumeMonth)
    {
        DateTime dtDateResumeMonth = Convert.ToDateTime(selectedDateResumeMonth);

        time.track_portal.Common.DashboardSource source = new time.track_portal.Common.DashboardSource();
        return source.GetMonthlyResumeData(dtDateResumeMonth);
    }

    [WebMethod]
    public static object GetPerformanceIndicatorsData(string selectedDatePerformanceIndicators, string selectedYearPerformanceChart)
    {
        // Here the indicator date is required, unlike in GetDashboardData. The chart year defaults
        // to the current year when empty and becomes 0 when unparseable.
        DateTime dateDatePerformanIndicators = Convert.ToDateTime(selectedDatePerformanceIndicators);

        int yearPerformanChart = DateTime.Now.Year;
        if (!string.IsNullOrEmpty(selectedYearPerformanceChart))
        {
            int.TryParse(selectedYearPerformanceChart, out yearPerformanChart);
        }

        time.track_portal.Common.DashboardSource source = new time.track_portal.Common.DashboardSource();

        return source.GetPerformanceIndicatorsData(dateDatePerformanIndicators, yearPerformanChart);
    }

    [WebMethod]
    public static object GetVacationData(string selectedYearVacation)
    {
        // Vacation panel alone: an empty year gives the current year, while a value such as "x"
        // gives 0.
        int selectedYearVacat = DateTime.Now.Year;
        if (!string.IsNullOrEmpty(selectedYearVacation))
        {
            int.TryParse(selectedYearVacation, out selectedYearVacat);
        }

        time.track_portal.Common.DashboardSource source = new time.track_portal.Common.DashboardSource();
        return source.GetVacationData(
            selectedYearVacat);
    }

    [WebMethod]
    public static object GetWeeklyReportData(string selectedWeekWeeklyReport, string selectedYearWeeklyReport)
    {
        // Weekly report alone: the week defaults to 0, the year defaults to the current year, and
        // any unparseable value becomes 0.
        int selectedWeekWeekReport = 0;
        if (!string.IsNullOrEmpty(selectedWeekWeeklyReport))
        {
            int.TryParse(selectedWeekWeeklyReport, out selectedWeekWeekReport);
        }

        int selectedYearWeekReport = DateTime.Now.Year;
        if (!string.IsNullOrEmpty(selectedYearWeeklyReport))
        {
            int.TryParse(selectedYearWeeklyReport, out selectedYearWeekReport);
        }

        time.track_portal.Common.DashboardSource source = new time.track_portal.Common.DashboardSource();
        return source.GetWeeklyReportData(
            selectedWeekWeekReport, selectedYearWeekReport);
    }
}
