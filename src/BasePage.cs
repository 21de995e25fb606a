using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Dtos;
using TimeLogic;

/// <summary>
/// Base of BasePageExtended. It keeps the per-user state in the session (the TimeTrack object
/// under "timeTrackLogic", which the masters, user controls and the chat service read), gives the
/// short names some pages use for the parts of TimeTrackLogic.Logic, and the overloads whose
/// parameter names differ from the ones in BasePageExtended.
/// </summary>
public class BasePage : Page
{
    #region Session

    public TimeTrack TimeTrackLogic
    {
        get { return (TimeTrack)Session["timeTrackLogic"]; }
        set { Session["timeTrackLogic"] = value; }
    }

    public string languageSession
    {
        get { return (string)Session["languageSession"]; }
        set { Session["languageSession"] = value; }
    }

    // Kept in the session because the upload handlers run on later requests and read the folder
    // the first load made.
    public string tempPath
    {
        get { return (string)Session["tempPath"]; }
        set { Session["tempPath"] = value; }
    }

    // The report pages fill these on one request and read them on the later postbacks (export,
    // grid callbacks).
    public DataTable result
    {
        get { return (DataTable)Session["result"]; }
        set { Session["result"] = value; }
    }

    public DataTable selectedEmployees
    {
        get { return (DataTable)Session["selectedEmployees"]; }
        set { Session["selectedEmployees"] = value; }
    }

    public DataTable employeesReport
    {
        get { return (DataTable)Session["employeesReport"]; }
        set { Session["employeesReport"] = value; }
    }

    /// <summary>
    /// The session key of name for this page instance alone, kept through view state, so the same page
    /// open in two tabs of one session keeps two slots.
    /// </summary>
    protected string PageSessionKey(string name)
    {
        if (ViewState["PageSessionKey"] == null)
        {
            ViewState["PageSessionKey"] = Guid.NewGuid().ToString();
        }
        return name + "_" + ViewState["PageSessionKey"];
    }

    #endregion

    #region Logic shortcuts

    protected EmployeeDetailsDto EmployeeDetails => TimeTrackLogic.Logic.EmployeeDetails;
    protected DataLayer.DataLayer DbMethods => TimeTrackLogic.Logic.DbMethods;
    protected Core Core => TimeTrackLogic.Logic.Core;
    protected Parameters Parameters => TimeTrackLogic.Logic.Parameters;
    protected AuxiliarTablesDto AuxiliarTables => TimeTrackLogic.Logic.AuxiliarTables;
    protected time.track.framework.Licence fLicence => TimeTrackLogic.fLicence;
    protected bool BrandConfig => TimeTrackLogic.BrandConfig;

    #endregion

    /// <summary>
    /// The culture of every request follows the language chosen in the session (the language
    /// links of the masters store it and redirect).
    /// </summary>
    protected override void InitializeCulture()
    {
        Extended.SetLanguage();
        base.InitializeCulture();
    }

    protected void SaveLog(string url)
    {
        time.track.utils.Shared.Log.Info((TimeTrackLogic?.Logic?.EmployeeDetails?.User?.Username ?? "") + " " + url);
    }

    private BasePageExtended Extended => (BasePageExtended)this;

    #region Overloads

    /// <summary>
    /// The names the pages give the module flag; the first one given is the module checked.
    /// </summary>
    protected bool ValidateUserAccess(Guid? requiredOid = null, bool? licenceToCheck = null, bool? licenceTask = null,
        bool? moduleExportation = null, bool? ModuleExportation = null, bool? moduleAccessCode = null,
        bool? exportation = null, bool? isModuleEnabled = null, bool? licenceAccess = null, bool? isVisible = null)
    {
        return Extended.ValidateUserAccess(requiredOid,
            licenceToCheck ?? licenceTask ?? moduleExportation ?? ModuleExportation ?? moduleAccessCode ??
            exportation ?? isModuleEnabled ?? licenceAccess ?? isVisible);
    }

    public void ShowAlertBox(string message, string textTitle = "Warning")
    {
        Extended.ShowAlertBox(message, textTitle, "");
    }

    // The toast type some pages name as an enum; its name is the type ShowAlertBox takes.
    public enum TypeMessage { Error, Info, Success }
    public enum AlertType { Error, Info, Success }

    public void ShowAlertBox(string message, TypeMessage type)
    {
        ShowAlertBox(message, type.ToString());
    }

    public void ShowAlertBox(string message, AlertType type)
    {
        ShowAlertBox(message, type.ToString());
    }

    protected void UpdateBreadcrumbText(params string[] texts)
    {
        Extended.UpdateBreadcrumbText(texts.ElementAtOrDefault(0) ?? "", texts.ElementAtOrDefault(1) ?? "");
    }

    public void SetActiveMenuItems(string parentMenu)
    {
        Extended.SetActiveMenuItems(parentMenu, "");
    }

    // Menu ids (menu.xml Item Id) some pages pass to SetActiveMenuItems by nameof.
    public enum A_MenuItems { ParentImportExport }
    public enum A_PageItems { WinGSL }

    public void RefreshEmployeesDepartmentsData(bool loadEmployees = true)
    {
        Extended.RefreshEmployeesDepartmentsData(loadEmployees, true);
    }

    public void RefreshCostCenterTasksData(bool loadTasks)
    {
        Extended.RefreshCostCenterTasksData(loadTasks, false);
    }

    protected void ConfigureGridResources(ASPxGridView gridView, Guid? edit = null, Guid? delete = null)
    {
        Extended.ConfigureGridResources(gridView, edit, delete);
    }

    #endregion
}
