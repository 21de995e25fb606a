/*
 * Lists an employee's approved absences in a grid and lets the user open a client-side panel to
 * add or edit one, delete one, download its justification files, or turn selected absences into a
 * vacation day. Page state is kept in session properties: the employee and date being edited, the
 * treated exception and its result table, and the fields handed to the panel that showPanel()
 * opens. LoadInitData works out a date window from the treatment row, queries absences, caches the
 * table in session and binds the grid. Postbacks rebind from that cached table instead of querying
 * again. Delete and convert both check day locks, change data, run recalculations and end by
 * calling LoadInitData.
 */
using System;
using DevExpress.Web;
using TimeLogic;
using time.track.logic;
using System.Web.UI;

using System.Web.UI.WebControls;
using System.Collections;
using time.track.utils;
using Utils = time.track.logic.Utils;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO.Compression;
using DataLayer;
using System.IO;
using time.track.logic.Dtos;

public partial class PanelEditAbsences : BasePageExtended
{
    /// <summary>
    /// Cached absences table read on each postback to rebind the grid and searched by idAbsences
    /// during conversion; it stays null until LoadInitData gets a non-null result.
    /// </summary>
    public DataTable sessionDataTableProfilesEdit { get { return (DataTable)Session["PanelEditAbsences_dtAbsences"]; } set { Session.Add("PanelEditAbsences_dtAbsences", value); } }
    public string idEmployeeEdit { get { return (string)Session["idEmployeeEdit"]; } set { Session.Add("idEmployeeEdit", value); } }
    /// <summary>
    /// Returns DateTime.MinValue when nothing is stored, so readers get a default instead of a
    /// failed cast from null.
    /// </summary>
    public DateTime dateEmployeeEdit { get { return Session["dateEmployeeEdit"] == null ? DateTime.MinValue : (DateTime)Session["dateEmployeeEdit"]; } set { Session.Add("dateEmployeeEdit", value); } }
    /// <summary>
    /// LoadInitData compares this with "-1"; any other value is looked up as idWorkResume in
    /// dtResultTreatment to bound the query dates.
    /// </summary>
    public string idExceptionTrated { get { return (string)Session["idExceptionTrated"]; } set { Session.Add("idExceptionTrated", value); } }
    public DataTable dtResultTreatment { get { return (DataTable)Session["dtResultTreatment"]; } set { Session.Add("dtResultTreatment", value); } }
    /// <summary>
    /// "-1" marks a new absence; otherwise it holds the row's id, and it is left in session with
    /// the fields below for the panel opened by showPanel().
    /// </summary>
    public string idAbsencesTreatment { get { return (string)Session["idAbsencesTreatment"]; } set { Session.Add("idAbsencesTreatment", value); } }
    public string idEmployeesAux { get { return (string)Session["idEmployeesAux"]; } set { Session.Add("idEmployeesAux", value); } }
    public string startDateAbsences { get { return (string)Session["startDateAbsences"]; } set { Session.Add("startDateAbsences", value); } }
    public string endDateAbsences { get { return (string)Session["endDateAbsences"]; } set { Session.Add("endDateAbsences", value); } }
    public string comments { get { return (string)Session["comments"]; } set { Session.Add("comments", value); } }
    public string reason { get { return (string)Session["reason"]; } set { Session.Add("reason", value); } }
    public string idReasons { get { return (string)Session["idReasons"]; } set { Session.Add("idReasons", value); } }


    #region Class Members

    #region Public

    /// <summary>
    /// Filled by loadLanguageResources on every request and public so the page markup can read
    /// them.
    /// </summary>
    public string delete, yes, no;
    #endregion

    #region Prorcted

    protected string textMoviments = "Ausências";

    protected UpdatePanel UpdatePanel1;
    protected ASPxGridView ASPxGridView1;
    protected DevExpress.Web.ASPxButton ASPxButtonRefreshProfile;
    protected DevExpress.Web.ASPxButton ButtonNew;
    protected DevExpress.Web.ASPxButton ASPxButtonJustify;
    #endregion
    #endregion

    /// <summary>
    /// The access check runs first and stops everything when it fails; a first GET audits and
    /// loads, while postbacks and callbacks rebind the cached table so grid templates and selection
    /// exist when their events fire.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess()) return;
            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Absences");
                LoadInitData();
            }
            else
                if (sessionDataTableProfilesEdit != null)
                {
                    ASPxGridView1.DataSource = sessionDataTableProfilesEdit;
                    ASPxGridView1.DataBind();
                }


        }
        catch (Exception exception)
        {
            // Exceptions are logged and swallowed, so the page still renders with whatever was
            // bound.
            time.track.utils.Shared.Log.Error(exception.Message, exception);
        }
    }

    private void loadLanguageResources()
    {
        ConfigureGridResources(ASPxGridView1);

        ButtonNew.Text = time.track.logic.Resources.Localization.Resx.New;
        ASPxButtonJustify.Text = time.track.logic.Resources.Localization.Resx.JustifyHolidays;
        delete = time.track.logic.Resources.Localization.Resx.DeleteQuestion;
        yes = time.track.logic.Resources.Localization.Resx.Confirm;
        no = time.track.logic.Resources.Localization.Resx.Cancel;
    }

    /// <summary>
    /// When idExceptionTrated is "-1" or no row matches, both dates stay at DateTime.MinValue; only
    /// the first matching row sets them.
    /// </summary>
    private void LoadInitData()
    {


        DateTime dateStart = new DateTime();
        DateTime dateEnd = new DateTime();
        if (idExceptionTrated != "-1")
        {
            var retorno = dtResultTreatment.Select(string.Format("idWorkResume = '{0}'", idExceptionTrated));
            if (retorno != null && retorno.Length > 0)
            {
                dateStart = Convert.ToDateTime(retorno[0]["startOfDay"]);
                dateEnd = Convert.ToDateTime(retorno[0]["endOfDay"]);
            }
        }

        // A null result leaves the previous session table and grid contents in place.
        DataTable dtAbsences = TimeTrackLogic.Logic.DbMethods.GetEmployeeAbsencesApprovedByDate(idEmployeeEdit, dateStart, dateEnd);
        if (dtAbsences != null)
        {
            sessionDataTableProfilesEdit = dtAbsences;
            ASPxGridView1.DataSource = sessionDataTableProfilesEdit;
            ASPxGridView1.DataBind();
        }


    }

    /// <summary>
    /// Resets the panel id to "-1" and points it at the employee being edited before showing the
    /// panel for a new absence.
    /// </summary>
    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        idAbsencesTreatment = "-1";
        idEmployeesAux = idEmployeeEdit;
        ScriptManager.RegisterStartupScript(this, GetType(), "showPanel", "showPanel();", true);

    }

    /// <summary>
    /// CommandArgument holds at least seven semicolon-separated fields in a fixed order: absence
    /// id, employee id, start, end, comments, reason text and reason id; each is copied into
    /// session for the panel to read.
    /// </summary>
    protected void ImageEditProfile_Command(object sender, CommandEventArgs e)
    {

        string[] args = e.CommandArgument.ToString().Split(';');

        idAbsencesTreatment = args[0];
        idEmployeesAux = args[1];
        startDateAbsences = args[2];
        endDateAbsences = args[3];
        comments = args[4];
        reason = args[5];
        idReasons = args[6];
        ScriptManager.RegisterStartupScript(this, GetType(), "showPanel", "showPanel();", true);


    }

    /// <summary>
    /// CommandArgument carries absence id, employee id, start, end and, at index 4, a task id that
    /// is parsed as a GUID for the recalculation.
    /// </summary>
    protected void ImageDeletePlane_Command(object sender, CommandEventArgs e)
    {
        string[] args = e.CommandArgument.ToString().Split(';');
        try
        {
            ArrayList retAux = new ArrayList();
            string idAbsences = args[0];
            string idEmployees = args[1];
            DateTime startDate = Convert.ToDateTime(args[2]);
            DateTime endDate = Convert.ToDateTime(args[3]);

            // Changes are refused when the start day is locked for the employee, or when the
            // signed-in user is that employee and the employee-level lock is set.
            if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployees, startDate) || (idEmployees == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, startDate)))
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                return;
            }

            string idTasks = args[4];
            // The delete result goes into retAux so the later Contains(-1) test can report
            // failure; the recalculation and tracking calls below run whatever the result.
            retAux.Add(TimeTrackLogic.Logic.DbMethods.delEmployeeAbsences(idEmployees, idAbsences));

            // Guid.Parse throws FormatException on a value that is not a GUID; the catch below
            // logs it with the absence id and no alert is shown.
            TimeTrackLogic.Logic.Core.RecalcEmployeeContingentValues(Guid.Parse(idEmployees), startDate, Guid.Parse(idTasks));

            TimeTrackLogic.Logic.Core.CheckTrackingRequests(idAbsences, "absences", idEmployees, false, true);

            if (retAux.Contains(-1))
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorDeletingAbsence, "Error");
            }
            else
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.AbsenceHasBeenDeletedSuccessfully, "Success");
            }

            // Automatic recalculation here runs only for non-admin users, using the session
            // employee and date as both start and end.
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData && !TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin)
                TimeTrackLogic.Logic.Core.RecalcData(null, idEmployeeEdit, dateEmployeeEdit, dateEmployeeEdit);

            // Reloads so the grid and the session cache show the deletion.
            LoadInitData();

        }
        catch (Exception exception)
        {
            time.track.utils.Shared.Log.Error("Error ButtonDel_Click on EmployeesTreatmentAbsences: " + args[0], exception);
        }
    }

    protected void ASPxButtonRefreshProfile_Click(object sender, EventArgs e)
    {
        LoadInitData();
    }

    /// <summary>
    /// Each selected absence is checked and, when allowed, replaced by a single full vacation day
    /// on its start date.
    /// </summary>
    protected void ASPxButtonJustify_Click(object sender, EventArgs e)
    {
        try
        {
            // Keys are read from the idAbsences field of selected rows; an empty selection shows a
            // warning and stops.
            List<object> fieldValues = ASPxGridView1.GetSelectedFieldValues("idAbsences");
            if (fieldValues.Count == 0)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.PleaseSelectAtLeastOneLine, "Warning");
                return;
            }
            foreach (var item in fieldValues)
            {
                // Selected ids not found in the cached table are skipped without a message.
                DataRow[] result = sessionDataTableProfilesEdit.Select(string.Format("idAbsences = '{0}'", item.ToString()));
                if (result.Length > 0)
                {
                    string idAbsences = item.ToString();
                    string idEmployees = result[0]["idEmployees"].ToString();
                    DateTime startDate = Convert.ToDateTime(result[0]["startDate"]);
                    DateTime endDate = Convert.ToDateTime(result[0]["endDate"]);

                    if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(idEmployees, startDate) || (idEmployees == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployees, startDate)))
                    {
                        ShowAlertBox(time.track.logic.Resources.Localization.Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning");
                        // continue moves on to the next selected absence, so one locked day does
                        // not block the others.
                        continue;
                    }

                    // If the column holds a double, Convert.ToInt32 rounds to nearest with ties to
                    // even: 4.5 gives 4 and is refused, 4.6 gives 5 and is converted.
                    if (Convert.ToInt32(result[0]["hours"]) > 4)
                    {
                        string idReasons = result[0]["idReasons"].ToString();
                        try
                        {
                            // Convert Absence into Vacation
                            DataTable dtEmployee = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployees, false);

                            // The same template is formatted in four languages with start, end and
                            // employee name for the system audit; an employee query with no rows
                            // throws here and lands in the inner catch.
                            string pt = string.Format(time.track.logic.Shared.Rm_GetString("AbsenceFromToForEmployee", "PT"), startDate.ToString("yyyy-MM-dd HH:mm"), endDate.ToString("yyyy-MM-dd HH:mm"), dtEmployee.Rows[0]["name"]);
                            string en = string.Format(time.track.logic.Shared.Rm_GetString("AbsenceFromToForEmployee", "EN"), startDate.ToString("yyyy-MM-dd HH:mm"), endDate.ToString("yyyy-MM-dd HH:mm"), dtEmployee.Rows[0]["name"]);
                            string fr = string.Format(time.track.logic.Shared.Rm_GetString("AbsenceFromToForEmployee", "FR"), startDate.ToString("yyyy-MM-dd HH:mm"), endDate.ToString("yyyy-MM-dd HH:mm"), dtEmployee.Rows[0]["name"]);
                            string es = string.Format(time.track.logic.Shared.Rm_GetString("AbsenceFromToForEmployee", "ES"), startDate.ToString("yyyy-MM-dd HH:mm"), endDate.ToString("yyyy-MM-dd HH:mm"), dtEmployee.Rows[0]["name"]);
                            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", pt, en, fr, es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                            // If no vacation summary exists for the start date's year, it is
                            // calculated and read again; the code then assumes a first row exists.
                            DataTable dt = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(idEmployees, startDate.Year);
                            if (dt.Rows.Count < 1)
                            {
                                TimeTrackLogic.Logic.Core.CalcVacationsResume(idEmployees, startDate.Year);
                                dt = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(idEmployees, startDate.Year);
                            }

                            var remainingVacations = SharedUtils.GetDouble(dt.Rows[0]["total"]);
                            var olderVacations = SharedUtils.GetDouble(dt.Rows[0]["older"]);
                            var usedVacations = SharedUtils.GetDouble(dt.Rows[0]["used"]);

                            // Available days are total plus older minus used; for example 22 + 3 −
                            // 24.5 = 0.5, which is below 1, so the absence is skipped.
                            if ((remainingVacations + olderVacations - usedVacations) < 1) // Checks if there's at least 1 day to use
                            {
                                ShowAlertBox(time.track.logic.Resources.Localization.Resx.CannotSelectMoreDaysThanTheDaysYouHaveAvailable, "Warning");
                                continue;
                            }

                            string ret = "";
                            // The vacation spans from midnight of the start date to 23:59 of that
                            // day; && short-circuits, so the absence is deleted only after the
                            // vacation was added, and a failed delete leaves the added vacation in
                            // place.
                            if (TimeTrackLogic.Logic.DbMethods.addEmployeeVacations(idEmployees, startDate.Date, startDate.Date.AddDays(1).AddMinutes(-1), 1, "", true, "146ed7d9-3108-4b71-a3e1-7cef7698e43a", ref ret, fullDay: true) != -1
                                && TimeTrackLogic.Logic.DbMethods.delEmployeeAbsences(idEmployees, idAbsences) != -1)
                            {
                                ShowAlertBox(time.track.logic.Resources.Localization.Resx.AbsenceSuccessFullyConverted, "Success");

                                // The absence's reason id, not a task id, is passed as the GUID
                                // for this recalculation.
                                TimeTrackLogic.Logic.Core.RecalcEmployeeContingentValues(Guid.Parse(idEmployees), startDate, Guid.Parse(idReasons));
                            }
                            else
                            {
                                ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorDeletingAbsence, "Error");
                                time.track.utils.Shared.Log.Error("Erro ButtonDel_Click on EmployeesTreatmentAbsences: " + idAbsences + ";" + idEmployees + ";" + startDate + ";" + endDate);
                            }
                        }
                        catch
                        {
                            // Logs without the exception details and carries on with the tracking
                            // check below.
                            time.track.utils.Shared.Log.Error("Error simpleButtonDel_Click on EmployeesTreatmentAbsences");
                        }
                    
                        // Runs after success, failure or an exception, but not for absences
                        // skipped earlier for a locked day or lack of vacation balance.
                        TimeTrackLogic.Logic.Core.CheckTrackingRequests(idAbsences, "absences", idEmployees, false, true);
                    }
                    else
                    {
                        ShowAlertBox(time.track.logic.Resources.Localization.Resx.CanOnlyConvertFulldayAbsences, "Warning");
                    }
                }
            }

            // Unlike the delete handler, this recalculation also runs for admins.
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.AutomaticRecalcData)
                TimeTrackLogic.Logic.Core.RecalcData(null, idEmployeeEdit, dateEmployeeEdit, dateEmployeeEdit);

            LoadInitData();
        }
        catch (Exception exception)
        {
            time.track.utils.Shared.Log.Error("EmployeesTreatmentAbsences (ButtonJustify_Click) -", exception);
        }
    }

    /// <summary>
    /// Does nothing unless CommandArgument parses as a GUID and at least one justification exists;
    /// a single file is written and opened directly, several are zipped.
    /// </summary>
    protected void ImageButtonDownload_Command(object sender, CommandEventArgs e)
    {
        if (Guid.TryParse(e.CommandArgument.ToString(), out Guid idAbsences))
        {
            var absencesJustification = TimeTrackLogic.Logic.Database.GetAbsencesJustificationListDtoByAbsence(idAbsences);

            if (absencesJustification != null && absencesJustification.Count > 0)
            {
                if(absencesJustification.Count == 1)
                {
                    var justification = absencesJustification.FirstOrDefault();

                    // Path.GetFileName drops any folder parts of the stored name, so the file is
                    // written inside the absence's own folder.
                    string tempPath = Path.Combine(TimeTrackLogic.DownloadsPath, idAbsences.ToString(), Path.GetFileName(justification.JustificationName));
                    Utils.EnsureDirectoryExists(tempPath);
                    // FileMode.Create replaces a file left by an earlier download.
                    FileStream newFile = new FileStream(tempPath, FileMode.Create);
                    newFile.Write(justification.JustificationBytes, 0, justification.JustificationBytes.Length);
                    newFile.Close();

                    System.IO.FileInfo fInfo = new System.IO.FileInfo(tempPath);

                    if (fInfo.Exists)
                    {
                        // The URL follows the same absence-id/file-name layout as the disk path;
                        // JavaScriptStringEncode escapes quotes so the script literal stays
                        // intact.
                        string urlToOpen = TimeTrackLogic.DownloadsUrl + idAbsences + "/" + fInfo.Name;
                        ScriptManager.RegisterStartupScript(Page, GetType(), "OpenWindow", "window.open('" + System.Web.HttpUtility.JavaScriptStringEncode(urlToOpen) + "','_blank');", true);
                    }
                }
                else
                {
                    string tempPath = Path.Combine(TimeTrackLogic.DownloadsPath, idAbsences.ToString());
                    Utils.EnsureDirectoryExists(tempPath);

                    foreach (var justification in absencesJustification)
                    {
                        // Files with the same name overwrite each other, and files left in this
                        // folder by earlier downloads are also included in the zip.
                        File.WriteAllBytes(Path.Combine(tempPath, Path.GetFileName(justification.JustificationName)), justification.JustificationBytes);
                    }

                    string zipFilePath = Path.Combine(TimeTrackLogic.DownloadsPath, idAbsences.ToString() + ".zip");

                    // ZipFile.CreateFromDirectory throws IOException when the target already
                    // exists, so an earlier zip is removed first.
                    if (File.Exists(zipFilePath))
                    {
                        File.Delete(zipFilePath);
                    }

                    ZipFile.CreateFromDirectory(tempPath, zipFilePath);

                    string zipUrlToOpen = TimeTrackLogic.DownloadsUrl + idAbsences + ".zip";
                    ScriptManager.RegisterStartupScript(this, GetType(), "OpenZip", $"window.open('{zipUrlToOpen}', '_blank');", true);
                }
            }
        }
    }
    /// <summary>
    /// Runs as each row renders and shows the download button only for rows that have
    /// justifications; header, group and footer rows and a missing logic context are skipped.
    /// </summary>
    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {
        if (e.RowType != GridViewRowType.Data || TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null)
        {
            return;
        }

        // The button is found in the template of the "alterarEstado" column; when it is missing
        // the row is left unchanged.
        var cell = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["alterarEstado"] as GridViewDataColumn, "ImageButtonDownload");

        if (cell != null)
        {
            int justificationsCount = Convert.ToInt32(e.GetValue("justificationsCount"));
            cell.Visible = (justificationsCount > 0);
        }
    }
 }
