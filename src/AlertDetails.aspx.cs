/*
 * Edits one alert. Page_Load checks access and sets the labels on every request. On the first GET
 * only, it checks the create or update permission, binds the type and weekday lists, then either
 * loads the stored alert through BindDetails or starts a new one. The alert and, for an existing
 * alert, its employee links are held in Session between postbacks, so BindDetails must have run
 * before a save can work out which links to delete. Choosing a type calls LoadScreen, which hides
 * every property control, shows the ones that type uses and, for new alerts only, lets
 * FillTemplates prefill the message texts. Saving validates the form, copies the controls into the
 * session alert, encodes the type's properties as text in the format BindDetails reads back, picks
 * a first processing time per type, inserts or updates the alert, then adds or removes employee
 * links.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DevExpress.Web;
using log4net;
using static time.track.utils.Shared;
using time.track.utils;
using time.track.logic.Dtos;
using time.track.logic;
using System.Collections.Generic;
using Resources = time.track.logic.Resources;


public partial class AlertDetails : BasePageExtended
{
    /// <summary>
    /// Most handlers on the page read this property and expect Page_Load to have filled it on the
    /// first GET. If the slot is empty on a postback, the getter returns null. The first member
    /// access then throws, and the save handler has no catch around it.
    /// </summary>
    public AlertDto AlertDtoDetails
    {
        // The edited alert lives in Session, so it survives postbacks. Each page instance uses its
        // own slot, keyed through view state, so a second alert opened in another tab of the same
        // session does not replace it.
        get { return (AlertDto)Session[PageSessionKey("AlertDtoDetails")]; }
        // Session.Add replaces any value already stored under the same key. Assigning a new alert
        // therefore overwrites the earlier one in this page's slot and does not add a second one.
        set { Session.Add(PageSessionKey("AlertDtoDetails"), value); }
    }

    /// <summary>
    /// The update branch of the save handler reads this snapshot to find links to add and delete. A
    /// new alert never sets it, and the insert branch never reads it.
    /// </summary>
    public List<EmployeeAlertDto> EmployeeAlertList
    {
        // This list is also session-held in the page instance's own slot. It is written only by
        // BindDetails, which runs when an existing alert is opened.
        get { return (List<EmployeeAlertDto>)Session[PageSessionKey("EmployeeAlertList")]; }
        // The whole list object is stored, so later reads get back the list as BindDetails left
        // it. Nothing on this page edits it in place.
        set { Session.Add(PageSessionKey("EmployeeAlertList"), value); }
    }

    /// <summary>
    /// This is rebuilt on every request from the template list, as "Name - Value" entries joined by
    /// "&lt;br/&gt;". For example, two templates give "A - x&lt;br/&gt;B - y".
    /// </summary>
    public string infoTemplates = "";

    #region Events

    /// <summary>
    /// The order is access check, id read, labels, then first-load work. Labels and infoTemplates
    /// must be set on every request, while the data load must happen only once per page visit.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Access is checked first. When it fails, nothing else on the page is loaded.
            if (!ValidateUserAccess()) return;

            // "-1" stands for a new alert, and both the permission check and the load path branch
            // on it.
            string idAlerts = "-1";
            // The Request.QueryString indexer returns null for a missing key, which keeps the "-1"
            // default. Any other value, even an empty one, is taken as an existing alert's id and
            // later goes to Guid.Parse.
            try { if (Request.QueryString["idAlerts"] != null) idAlerts = Request.QueryString["idAlerts"]; }
            catch (Exception ex) { Log.Error("Error getting idAlerts to add data to form: ", ex); idAlerts = "-1"; }
             
            // This runs before the first-load check so that infoTemplates, a plain field that
            // starts empty on each request, is rebuilt on postbacks too.
            loadLanguageResources();

            // Form data is loaded only on the first GET. Postbacks and callbacks keep the values
            // already in the controls and in Session.
            if (!IsCallback && !IsPostBack)
            {
                // Creating needs the create permission, and editing an existing alert needs the
                // update permission.
                if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAlertsCreate) && idAlerts == "-1") ||
                    (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAlertsUpdate) && idAlerts != "-1"))
                {
                    // The return that follows stops the form from loading at all, so a denied user
                    // never gets the alert into Session.
                    ShowAlertBox(Resources.Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                    return;
                }

                // The audit call sits after the permission check and inside the first-load block.
                // Denied requests, postbacks and callbacks are therefore not recorded.
                AddViewPageAudit("Alerts");

                // This must run before BindDetails. BindDetails sets the type combo's value and
                // indexes Items[0] to Items[6] of the weekday list, and both of those are
                // populated here. Without it the day lookups would go out of range.
                LoadInitialData();

                if (idAlerts != "-1")
                {
                    // Guid.Parse throws on a malformed id. The outer catch only logs it, which
                    // leaves the form unbound.
                    this.AlertDtoDetails = TimeTrackLogic.Logic.Database.GetAlertDto(Guid.Parse(idAlerts));
                    // BindDetails has no catch of its own. A failure partway through, such as a
                    // time or property that will not parse, lands in the outer catch and leaves
                    // the controls only partly filled.
                    this.BindDetails();
                }
                else
                {           
                    // IsNew tells LoadScreen to prefill default templates and tells save to
                    // insert.
                    this.AlertDtoDetails = new AlertDto() { IsNew = true };
                    // A new alert starts with the employee tree preset from the current user's
                    // department/employee list.
                    SelectionTree.SetCustomSelection(TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentsEmployeesList);
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions are logged with no message and the page still renders.
            Log.Error("", ex);
        }
    }

    /// <summary>
    /// This binds the alert type list and sets the schedule defaults. It runs only on the first
    /// load.
    /// </summary>
    private void LoadInitialData()
    {
        // All of the first-load defaults share this one catch. If the type list fails to bind, the
        // date default and the weekday list are skipped as well.
        try
        {
            // The combo's item values are later read back with Guid.Parse in LoadScreen and on
            // save, so this source must supply Guid-convertible values.
            ASPxComboBoxType.DataSource = TimeTrackLogic.Logic.GetTranslatedAlertsTypeComboSource(TimeTrackLogic.Logic.AuxiliarTables.AlertsTypes);
            ASPxComboBoxType.DataBind();

            // The send date defaults to today, and BindDetails overwrites it for existing alerts.
            this.ASPxDateEditDate.Date = DateTime.Now;
            // The weekday list is filled here, on the first load, so that BindDetails can select
            // days by index straight after.
            this.LoadDays();
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    /// <summary>
    /// This fills the weekday list inside the days dropdown.
    /// </summary>
    private void LoadDays()
    {
        try
        {
            // FindControl looks inside the dropdown's template. If it returns null, nothing is
            // built and the method returns quietly.
            ASPxListBox listBoxDays = (ASPxListBox)ASPxDropDownEditDaysToRepeat.FindControl("listBoxDaysToRepeat");
            // The list is rebuilt only when it has fewer than 7 items. The checkbox handlers call
            // this on each postback, and the check keeps the user's existing day selection from
            // being wiped.
            if (listBoxDays != null && listBoxDays.Items.Count < 7)
            {
                // Clearing first means a partly filled list, with between 1 and 6 items, is
                // rebuilt cleanly instead of gaining duplicates.
                listBoxDays.Items.Clear();
                // Both columns are string-typed, so the integer codes added below are stored as
                // the strings "1" to "7". Those strings are what item.Value gives when the save
                // handler builds DaysToRepeat.
                DataTable table = new DataTable();
                table.Columns.Add("id", typeof(string));
                table.Columns.Add("name", typeof(string));
                // Codes run from 1 for Sunday to 7 for Saturday. They are stored in DaysToRepeat
                // and decoded by position in BindDetails.
                table.Rows.Add(1, Resources.Localization.Resx.Sunday);
                table.Rows.Add(2, Resources.Localization.Resx.Monday);
                table.Rows.Add(3, Resources.Localization.Resx.Tuesday);
                table.Rows.Add(4, Resources.Localization.Resx.Wednesday);
                table.Rows.Add(5, Resources.Localization.Resx.Thursday);
                table.Rows.Add(6, Resources.Localization.Resx.Friday);
                table.Rows.Add(7, Resources.Localization.Resx.Saturday);
                // ValueField carries the day code and TextField the localized name. Changing the
                // row order would break the index-based selection in BindDetails.
                listBoxDays.DataSource = table;
                listBoxDays.ValueField = "id";
                listBoxDays.TextField = "name";
                listBoxDays.DataBind();
            }
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    #endregion

    #region Fills

    /// <summary>
    /// This copies the session alert into the controls. The order matters because LoadScreen resets
    /// some of them.
    /// </summary>
    private void BindDetails()
    {
        // If the session slot is empty, no control is touched and the form keeps its first-load
        // defaults.
        if (AlertDtoDetails != null)
        {
            // The type has to be set before LoadScreen, because LoadScreen reads the combo value
            // to decide which controls to show. LoadScreen also clears the Repeat and once-a-month
            // checkboxes, so those are restored further down, after this call.
            ASPxComboBoxType.Value = AlertDtoDetails.IdAlertType;
            this.LoadScreen();           
            // This runs after LoadScreen on purpose. LoadScreen copies the type's text into an
            // empty name box, and the stored name must win over that default.
            ASPxTextBoxName.Text = AlertDtoDetails.Name;
            // Time is stored as a bare time string, so today's date is put in front of it only to
            // make it parse. For example, "08:30" becomes today at 08:30, and only the time part
            // is shown. Convert.ToDateTime throws on text it can't parse, and that exception
            // leaves this method.
            string time = DateTime.Now.ToString("yyyy-MM-dd") + " " + AlertDtoDetails.Time;
            // Convert.ToDateTime parses with the current culture. For example, a stored "08:30"
            // combined with today's date gives today at 08:30.
            ASPxTimeEditTime.Value = Convert.ToDateTime(time);
            // This overwrites the "today" default that LoadInitialData set earlier in the same
            // request.
            ASPxDateEditDate.Date = AlertDtoDetails.Date;
            // Active and Repeat are integer flags. Only the value 1 checks the box, and any other
            // value, such as 0 or 2, leaves it unchecked.
            ASPxCheckBoxEnable.Checked = AlertDtoDetails.Active == 1 ? true : false;
            ASPxCheckBoxRepeat.Checked = AlertDtoDetails.Repeat == 1 ? true : false;

            // If this value is null and the weekday list exists, the first Contains call below
            // throws a NullReferenceException, which goes to Page_Load's catch.
            string days = AlertDtoDetails.DaysToRepeat;
            ASPxListBox listBoxDays = (ASPxListBox)ASPxDropDownEditDaysToRepeat.FindControl("listBoxDaysToRepeat");
            // The display text is built alongside the selection, so the closed dropdown shows the
            // same days the list has selected.
            string daysText = "";
            if (listBoxDays != null)
            {
                // DaysToRepeat is stored as "1;3;5;", with 1 meaning Sunday through 7 meaning
                // Saturday. Each code is one digit, so a substring test finds it. Item index is
                // the code minus one, matching the row order in LoadDays.
                if (days.Contains("1"))
                {
                    // Each day is set to true or false explicitly. A selection restored from view
                    // state therefore cannot survive for a day that is not in the stored string.
                    listBoxDays.Items[0].Selected = true;
                    daysText += Resources.Localization.Resx.Sunday + "; ";
                }
                else { listBoxDays.Items[0].Selected = false; }
                if (days.Contains("2"))
                {
                    listBoxDays.Items[1].Selected = true;
                    daysText += Resources.Localization.Resx.Monday + "; ";
                }
                else { listBoxDays.Items[1].Selected = false; }
                if (days.Contains("3"))
                {
                    listBoxDays.Items[2].Selected = true;
                    daysText += Resources.Localization.Resx.Tuesday + "; ";
                }
                else { listBoxDays.Items[2].Selected = false; }
                if (days.Contains("4"))
                {
                    listBoxDays.Items[3].Selected = true;
                    daysText += Resources.Localization.Resx.Wednesday + "; ";
                }
                else { listBoxDays.Items[3].Selected = false; }
                if (days.Contains("5"))
                {
                    listBoxDays.Items[4].Selected = true;
                    daysText += Resources.Localization.Resx.Thursday + "; ";
                }
                else { listBoxDays.Items[4].Selected = false; }
                if (days.Contains("6"))
                {
                    listBoxDays.Items[5].Selected = true;
                    daysText += Resources.Localization.Resx.Friday + "; ";
                }
                else { listBoxDays.Items[5].Selected = false; }
                if (days.Contains("7"))
                {
                    listBoxDays.Items[6].Selected = true;
                    daysText += Resources.Localization.Resx.Saturday + "; ";
                }
                else { listBoxDays.Items[6].Selected = false; }
            }
            // The text lists the selected day names with "; " after each. For example, codes
            // "1;3;" show "Sunday; Tuesday; ", using the localized names.
            ASPxDropDownEditDaysToRepeat.Text = daysText;


            // These fields are restored after LoadScreen. For an existing alert LoadScreen skips
            // FillTemplates, so the values below are exactly the stored ones.
            ASPxCheckBoxSendEmployees.Checked = AlertDtoDetails.SendToEmployees;
            ASPxTextBoxSubjectEmployee.Text = AlertDtoDetails.EmployeesSubjectTemplate;
            ASPxMemoBodyEmployee.Text = AlertDtoDetails.EmployeesBodyTemplate;
            ASPxCheckBoxSendToSuperior.Checked = AlertDtoDetails.SendToSuperior;
            ASPxTextBoxSubjectSuperior.Text = AlertDtoDetails.SuperiorSubjectTemplate;
            ASPxMemoBodySuperior.Text = AlertDtoDetails.SuperiorBodyTemplate;

            // The once-a-month flag is restored here, after LoadScreen has cleared it.
            ASPxCheckBoxOneTimeMonth.Checked = AlertDtoDetails.OneTimePerMonth;
            // The day-of-month value is shown even when the once-a-month box is unchecked, because
            // the stored value is copied without any condition.
            ASPxSpinEditDay.Value = AlertDtoDetails.DayOfMonth;
            ASPxTextBoxSpecificEmail.Text = AlertDtoDetails.SendToSpecificEmail;
            ASPxTextBoxSMS.Text = AlertDtoDetails.SendToSpecificSMS;
            ASPxCheckBoxSendEmployeesSMS.Checked = AlertDtoDetails.SendToEmployeesSMS;
            ASPxCheckBoxSendToSuperiorSMS.Checked = AlertDtoDetails.SendToSuperiorSMS;
            // The boolean options are copied as they are, and BindDetails applies no rule between
            // them.
            ASPxCheckBoxAssociateWithNewEmployees.Checked = AlertDtoDetails.AssociateWithNewEmployees;
            ASPxCheckBoxonlySendIfEmployeeHasFingerPrint.Checked = AlertDtoDetails.OnlySendIfEmployeeHasFingerPrint;
            ASPxCheckBoxonlySendOnScheduledTime.Checked = AlertDtoDetails.OnlySendOnScheduledTime;
            ASPxCheckBoxmergeEmailsIntoOne.Checked = AlertDtoDetails.MergeEmailsIntoOne;

            // This lookup gives names to the stored links. ToDictionary throws if two employees
            // share an id. A linked employee missing from the list gets an empty name rather than
            // being dropped.
            Dictionary<Guid, string> employeeNamesById = TimeTrackLogic.Logic.AuxiliarTables.Employees.ToDictionary(e => e.IdEmployees, e => e.Name);

            // This is the snapshot of links as they were at load time. Save compares the tree
            // selection against it to decide which links to add and which to delete.
            EmployeeAlertList = TimeTrackLogic.Logic.Database.GetEmployeeAlertListDtoByAlert(AlertDtoDetails.IdAlerts);

            // Each stored link becomes one tree entry carrying the employee id. For example, two
            // links give two TreeDto entries, and one of them may have an empty name if its
            // employee is missing from the cache.
            var treeList = EmployeeAlertList.Select(employeeAlert =>
                            {
                                string employeeName;
                                return new TreeDto
                                {
                                    Id = employeeAlert.IdEmployees,
                                    Name = employeeNamesById.TryGetValue(employeeAlert.IdEmployees, out employeeName)
                                        ? employeeName
                                        : string.Empty
                                };
                            }).ToList();

            // This replaces the tree's preset selection with the alert's current links. It is the
            // selection the save handler later diffs against EmployeeAlertList.
            this.SelectionTree.SetCustomSelection(treeList);

            // This may be null. Each branch below checks before it selects items.
            ASPxListBox listBoxProperties = (ASPxListBox)ASPxDropDownEditProperties.FindControl("listBoxProperties");

            // If Properties is null, the branches below that call Split or Contains throw, and the
            // threshold branch sets 0, because Convert.ToInt32 returns 0 for null.
            string properties = AlertDtoDetails.Properties;
            // This list equals the save handler's threshold list plus NetworkFailure, which the
            // save handler handles in its own branch that also stores the spin value. A type added
            // to one list needs matching entries in the other and in LoadScreen, or its value will
            // not round-trip.
            if (AlertDtoDetails.IdAlertType == Oids.idAlertsTypeConsecutiveFaults ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeConsecutivesLates ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeDayExtraHours ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeLateLimite ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeMonthExtraHours ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeMonthFaults ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeYearExtraHours ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeYearFaults ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeMonthLate ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeReactivation ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeMonthlyPayment ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeUntrainedDays ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeHomeYears ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeNetworkFailure ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeMovementsTasksToBeApproved || 
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeProofOfLifeApproachingDate ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeTravelBreakYearLimit ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeTravelBreakDaysWithoutBreak ||
                AlertDtoDetails.IdAlertType == Oids.idAlertsTypeTravelBreakOutsideHomeArea)
            {
                // These types keep a single integer threshold as text. Convert.ToInt32 throws on
                // empty or non-numeric text.
                ASPxSpinProperties.Value = Convert.ToInt32(properties);
            }
            else if (AlertDtoDetails.IdAlertType == Oids.idAlertsTypeDocumentsEnding)
            {
                // The text starts empty, so an alert with no matching codes shows an empty
                // dropdown.
                string propertiesText = "";
                // The stored format is "Days=<n>:Documents=<codes>". For example,
                // "Days=30:Documents=1;3;" splits into "Days=30" and "Documents=1;3;". The second
                // part has no digits outside the codes, so the substring tests below see only the
                // codes.
                string[] propertiesArray = properties.Split(':');
                // Text with no ':' skips both the day count and the selection and leaves the
                // dropdown text empty.
                if (propertiesArray.Length > 1)
                {
                    // For example, "Days=30" splits into "Days" and "30", and only "30" goes into
                    // the spin box.
                    string[] daysParts = propertiesArray[0].Split('=');
                    // Only the number after '=' is used. Convert.ToInt32 throws if it is not an
                    // integer.
                    if (daysParts.Length > 1)
                    {
                        // This stored day count replaces the default of 30 that LoadScreen wrote
                        // moments earlier.
                        ASPxSpinProperties.Value = Convert.ToInt32(daysParts[1]);
                    }
                    // If the list box is missing, the day count is still restored but no document
                    // selection or text is produced.
                    if (listBoxProperties != null)
                    {
                        // Earlier selections are cleared first, so only the stored codes end up
                        // selected.
                        listBoxProperties.UnselectAll();                        
                        // Substring tests work here because every document code is one digit, 1 to
                        // 7. Item order must match the rows LoadScreen binds.
                        if (propertiesArray[1].Contains("1"))
                        {
                            // Items are indexed directly, so the list must hold at least as many
                            // rows as the highest code tested. LoadScreen binds 7 rows for this
                            // type.
                            listBoxProperties.Items[0].Selected = true;
                            propertiesText += Resources.Localization.Resx.Contracts + "; ";
                        }
                        if (propertiesArray[1].Contains("2"))
                        {
                            listBoxProperties.Items[1].Selected = true;
                            propertiesText += Resources.Localization.Resx.Competencies + "; ";
                        }
                        if (propertiesArray[1].Contains("3"))
                        {
                            listBoxProperties.Items[2].Selected = true;
                            propertiesText += Resources.Localization.Resx.ProfessionalCategory + "; ";
                        }
                        if (propertiesArray[1].Contains("4"))
                        {
                            listBoxProperties.Items[3].Selected = true;
                            propertiesText += Resources.Localization.Resx.Exam + "; ";
                        }
                        if (propertiesArray[1].Contains("5"))
                        {
                            listBoxProperties.Items[4].Selected = true;
                            propertiesText += Resources.Localization.Resx.OperationalSkills + "; ";
                        }
                        if (propertiesArray[1].Contains("6"))
                        {
                            listBoxProperties.Items[5].Selected = true;
                            propertiesText += Resources.Localization.Resx.Documents + "; ";
                        }
                        if (propertiesArray[1].Contains("7"))
                        {
                            listBoxProperties.Items[6].Selected = true;
                            propertiesText += Resources.Localization.Resx.DocumentDelivered + "; ";
                        }
                    }
                }                
                // This line runs even when parsing was skipped, and in that case it sets the text
                // to empty.
                ASPxDropDownEditProperties.Text = propertiesText;
            }
            else if (AlertDtoDetails.IdAlertType == Oids.idAlertsTypeReportsAvailaible)
            {
                // Report codes use the same single-digit substring matching as weekdays. Only
                // codes 1 to 4 exist, matching the four rows LoadScreen binds.
                string propertiesText = "";
                if (listBoxProperties != null)
                {
                    // Unselecting first makes the result depend only on the stored codes, not on
                    // what the list held before.
                    listBoxProperties.UnselectAll();                  
                    // Report types are stored as codes ending in ';', such as "1;4;". The codes
                    // are single digits, so substring tests are unambiguous.
                    if (properties.Contains("1"))
                    {
                        listBoxProperties.Items[0].Selected = true;
                        propertiesText += Resources.Localization.Resx.ReportDailySummary + "; ";
                    }
                    if (properties.Contains("2"))
                    {
                        listBoxProperties.Items[1].Selected = true;
                        propertiesText += Resources.Localization.Resx.WeekReport + "; ";
                    }
                    if (properties.Contains("3"))
                    {
                        listBoxProperties.Items[2].Selected = true;
                        propertiesText += Resources.Localization.Resx.MonthResume + "; ";
                    }
                    if (properties.Contains("4"))
                    {
                        listBoxProperties.Items[3].Selected = true;
                        propertiesText += Resources.Localization.Resx.FaultsAndExceptionsReport + "; ";
                    }
                }
                // For example, a stored "2;3;" shows the localized weekly and monthly report
                // names, each followed by "; ".
                ASPxDropDownEditProperties.Text = propertiesText;
            }
            else if (AlertDtoDetails.IdAlertType == Oids.idAlertsTypeDocumentsNotFilled)
            {
                // This branch uses exact matching on the split parts, unlike the other two
                // list-based branches.
                string propertiesText = "";
                if (listBoxProperties != null)
                {
                    listBoxProperties.UnselectAll();
                    // These codes go up to 13, so the string is split on ';' and each code is
                    // matched exactly. A substring test would let "13" also match "1" and "3". For
                    // example, "1;13;" splits into "1", "13" and "" and selects only items 0 and
                    // 12.
                    string[] selectedProperties = properties.Split(';');
                    // Item index is the code minus one. This holds only while LoadScreen has
                    // filled the list with the 13 rows in code order.
                    if (selectedProperties.Contains("1"))
                    {
                        listBoxProperties.Items[0].Selected = true;
                        // The display names written here repeat the row texts that LoadScreen
                        // binds for this type, so the two places must change together.
                        propertiesText += "NIF; ";
                    }
                    if (selectedProperties.Contains("2"))
                    {
                        listBoxProperties.Items[1].Selected = true;
                        propertiesText += "CC/BI; ";
                    }
                    if (selectedProperties.Contains("3"))
                    {
                        listBoxProperties.Items[2].Selected = true;
                        propertiesText += "Passaporte; ";
                    }
                    if (selectedProperties.Contains("4"))
                    {
                        listBoxProperties.Items[3].Selected = true;
                        propertiesText += "Morada; ";
                    }
                    if (selectedProperties.Contains("5"))
                    {
                        listBoxProperties.Items[4].Selected = true;
                        propertiesText += "Código-postal; ";
                    }
                    if (selectedProperties.Contains("6"))
                    {
                        listBoxProperties.Items[5].Selected = true;
                        propertiesText += "Telemovel pessoal; ";
                    }
                    if (selectedProperties.Contains("7"))
                    {
                        listBoxProperties.Items[6].Selected = true;
                        propertiesText += "Telemovel empresa; ";
                    }
                    if (selectedProperties.Contains("8"))
                    {
                        listBoxProperties.Items[7].Selected = true;
                        propertiesText += "Telefone pessoal; ";
                    }
                    if (selectedProperties.Contains("9"))
                    {
                        listBoxProperties.Items[8].Selected = true;
                        propertiesText += "Telefone empresa; ";
                    }
                    // Because the comparison is exact, "10" matches only the part "10", and "1"
                    // alone does not select item 9.
                    if (selectedProperties.Contains("10"))
                    {
                        listBoxProperties.Items[9].Selected = true;
                        propertiesText += "Email pessoal; ";
                    }
                    if (selectedProperties.Contains("11"))
                    {
                        listBoxProperties.Items[10].Selected = true;
                        propertiesText += "Email empresa; ";
                    }
                    if (selectedProperties.Contains("12"))
                    {
                        listBoxProperties.Items[11].Selected = true;
                        propertiesText += "NIB; ";
                    }
                    if (selectedProperties.Contains("13"))
                    {
                        listBoxProperties.Items[12].Selected = true;
                        propertiesText += "Segurança Social; ";
                    }
                }
                // The empty part left by the trailing ';' matches no code, so it adds nothing to
                // the text.
                ASPxDropDownEditProperties.Text = propertiesText;
            }
        }
    }
    #endregion

    #region CodeUtilizadorTeam

    /// <summary>
    /// This runs on every request from Page_Load, so each label follows the current request's
    /// culture.
    /// </summary>
    private void loadLanguageResources()
    {
        // The breadcrumb and menu helpers come from the base page. They mark this page as the
        // Alerts entry under Settings.
        UpdateBreadcrumbText(Resources.Localization.Resx.Settings, Resources.Localization.Resx.Alerts);
        SetActiveMenuItems("ParentSettings", "Alerts");
        PageHeaderLabel.Text = Resources.Localization.Resx.Alerts;

        // The leading "*" marks a required field. Name and type are the fields checked on save.
        ASPxLabelName.Text = "*" + Resources.Localization.Resx.Name + ":";
        ASPxCheckBoxEnable.Text = Resources.Localization.Resx.ActiveM; 
        ASPxLabelTime.Text = Resources.Localization.Resx.TimeAlertWillBeSent; 
        ASPxTimeEditTime.ToolTip = Resources.Localization.Resx.TimeAlertWillBeSentInfo;
        // Several controls have numbered names, so the resource assigned to each one is the only
        // clue to which field it labels.
        ASPxLabel6.Text = Resources.Localization.Resx.AlertsSendDate; 
        ASPxDateEditDate.ToolTip = Resources.Localization.Resx.AlertsSendDateInfo;
        ASPxLabel10.Text = Resources.Localization.Resx.SendToSpecificEmail; 
        ASPxTextBoxSpecificEmail.ToolTip = Resources.Localization.Resx.SendToSpecificEmailInfo;
        ASPxCheckBoxSendEmployees.Text = Resources.Localization.Resx.SendEmailToEmployeesAssociatedWithTheAlert;
        ASPxCheckBoxSendEmployeesSMS.Text = Resources.Localization.Resx.SendSMSToEmployeesAssociatedWithAlert;
        ASPxLabel16.Text = Resources.Localization.Resx.SubjectTemplateToSendEmployees; 
        ASPxLabel4.Text = Resources.Localization.Resx.BodyTemplateToSendEmployees;
        // The type label gets the same "*" marker as the name, because the save handler rejects an
        // empty type after the name check.
        ASPxLabelType.Text = "*" + Resources.Localization.Resx.AlertType; 
        ASPxCheckBoxRepeat.Text = Resources.Localization.Resx.RepeatAlertOnMoreThanOneDayOfTheWeek;
        ASPxLabelDaysToRepeat.Text = Resources.Localization.Resx.DaysOfTheWeekTheAlertIsRepeated;
        ASPxLabelPropertiesCheck.Text = Resources.Localization.Resx.AlertProperties; 
        // This sets the same label text as the line above.
        ASPxLabelPropertiesCheck.Text = Resources.Localization.Resx.AlertProperties; 
        ASPxLabel11.Text = Resources.Localization.Resx.SendSMSToASpecificNumber; 
        ASPxTextBoxSMS.ToolTip = Resources.Localization.Resx.SendSMSToASpecificNumberInfo;
        ASPxCheckBoxSendToSuperior.Text = Resources.Localization.Resx.SendEmailToTheSuperiorsOfTheEmployeesAssociatedWithTheAlert;
        ASPxCheckBoxSendToSuperiorSMS.Text = Resources.Localization.Resx.SendSMSToTheSuperiorsOfTheEmployeesAssociatedWithTheAlert;
        ASPxLabel17.Text = Resources.Localization.Resx.SubjectTemplateToSendSuperiors;
        ASPxLabel18.Text = Resources.Localization.Resx.BodyTemplateToSendSuperiors;
        ASPxCheckBoxOneTimeMonth.Text = Resources.Localization.Resx.SendAlertOnlyOnceAMonth;
        ASPxLabel9.Text = Resources.Localization.Resx.DayOfMonthAlertWillBeSent; 
        ASPxLabelProperties.Text = Resources.Localization.Resx.AlertProperties; 
        ASPxLabel3.Text = Resources.Localization.Resx.Departments; 
        ButtonSave.Text = Resources.Localization.Resx.Save; 
        ButtonBack.Text = Resources.Localization.Resx.Return;
        // Some options, such as the fingerprint, scheduled-time and merge checkboxes, get no text
        // here, so whatever their markup sets is what they show.
        ASPxCheckBoxAssociateWithNewEmployees.Text = Resources.Localization.Resx.AssociateWithNewEmployees;

        // The string is reset first because this method runs on every request, postbacks included.
        infoTemplates = "";
        // If the template table is empty, infoTemplates stays "" after the reset above.
        foreach (var template in TimeTrackLogic.Logic.AuxiliarTables.AlertsEmailTemplates)
        {
            // The separator goes only between entries. For example, three templates give two
            // "<br/>" and no trailing one.
            if (infoTemplates != "")
                infoTemplates += "<br/>";

            // Name and Value are joined with " - " as they stand, with no encoding applied on this
            // page.
            infoTemplates += template.Name + " - " + template.Value;
        }
    }

    #endregion

    #region Buttons

    /// <summary>
    /// This validates the form, copies it into the session alert, saves it, then syncs the employee
    /// links.
    /// </summary>
    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        // The save checks permission again because it is a postback, and Page_Load checks only on
        // the first GET. Here create versus update depends only on whether idAlerts is present in
        // the query string.
        if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAlertsCreate) && Request.QueryString["idAlerts"] == null) ||
            (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAlertsUpdate) && Request.QueryString["idAlerts"] != null))
        {
            ShowAlertBox(Resources.Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
            return;
        }

        // The checks run in order: name, then type, then employees. Only the first failure is
        // shown.
        if (ASPxTextBoxName.Text.CompareTo(string.Empty) == 0)
        {
            // ShowAlertBox is called without a redirect target, so the user stays on the form with
            // every entered value kept.
            ShowAlertBox(Resources.Localization.Resx.PleaseFillOutTheFieldOfAssignmentName, "Warning");
            return;
        }
        // The type is checked by its value. An unselected combo has a null value, and that is what
        // later makes Guid.Parse below safe from null.
        if (ASPxComboBoxType.Value == null)
        {
            ShowAlertBox("Tem de escolher um tipo de alerta", "Warning");
            return;
        }
        // Only employee nodes count. A department selected without employees fails this check.
        List<TreeDto> lstEmpIds = this.GetSelectedItems(this.SelectionTree.TreeDeps, time.track.utils.Enums.TreeChildType.Employee);
        // An empty result stops the save before anything is written, so an alert is never stored
        // with zero links.
        if (lstEmpIds.Count == 0)
        {
            ShowAlertBox(Resources.Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning");
            return;
        }
        // The name is stored exactly as typed, with no trimming, so a name made only of spaces
        // passes the empty check above.
        AlertDtoDetails.Name = ASPxTextBoxName.Text;
        // The time is saved as the control's display text, which BindDetails later parses back
        // after putting a date in front.
        AlertDtoDetails.Time = this.ASPxTimeEditTime.Text;
        // The date is saved even when repeat or once-a-month mode has disabled the date box.
        AlertDtoDetails.Date = ASPxDateEditDate.Date;
        // Active and Repeat are written as 1 or 0, the same integer convention BindDetails tests
        // with == 1.
        AlertDtoDetails.Active = (ASPxCheckBoxEnable.Checked ? 1 : 0);
        AlertDtoDetails.Repeat = (ASPxCheckBoxRepeat.Checked ? 1 : 0);
        // The field is cleared before it is rebuilt, so days that are no longer selected don't
        // linger. The result looks like "2;4;", with a trailing ';'.
        AlertDtoDetails.DaysToRepeat = string.Empty;

        ASPxListBox listBoxDaysToRepeat = (ASPxListBox)ASPxDropDownEditDaysToRepeat.FindControl("listBoxDaysToRepeat");
        if (listBoxDaysToRepeat != null)
        {
            // SelectedItems follows list order, so codes come out in ascending order. For example,
            // Monday and Wednesday selected give "2;4;".
            foreach (ListEditItem item in listBoxDaysToRepeat.SelectedItems)
            {
                AlertDtoDetails.DaysToRepeat += item.Value.ToString() + ";";
            }
        }

        // The send flags and templates are saved even when they are hidden, so a type switch
        // leaves whatever text the form shows at that moment.
        AlertDtoDetails.SendToEmployees = ASPxCheckBoxSendEmployees.Checked;
        AlertDtoDetails.EmployeesSubjectTemplate = ASPxTextBoxSubjectEmployee.Text;
        AlertDtoDetails.EmployeesBodyTemplate = ASPxMemoBodyEmployee.Text;
        AlertDtoDetails.SendToSuperior = ASPxCheckBoxSendToSuperior.Checked;
        AlertDtoDetails.SuperiorSubjectTemplate = ASPxTextBoxSubjectSuperior.Text;
        AlertDtoDetails.SuperiorBodyTemplate = ASPxMemoBodySuperior.Text;
        // The specific email and SMS targets are stored as free text, and no format check is done
        // on this page.
        AlertDtoDetails.SendToSpecificEmail = ASPxTextBoxSpecificEmail.Text;
        AlertDtoDetails.SendToSpecificSMS = ASPxTextBoxSMS.Text;
        AlertDtoDetails.SendToEmployeesSMS = ASPxCheckBoxSendEmployeesSMS.Checked;
        AlertDtoDetails.SendToSuperiorSMS = ASPxCheckBoxSendToSuperiorSMS.Checked;
        AlertDtoDetails.AssociateWithNewEmployees = ASPxCheckBoxAssociateWithNewEmployees.Checked;
        AlertDtoDetails.OnlySendIfEmployeeHasFingerPrint = ASPxCheckBoxonlySendIfEmployeeHasFingerPrint.Checked;
        AlertDtoDetails.OnlySendOnScheduledTime = ASPxCheckBoxonlySendOnScheduledTime.Checked;
        AlertDtoDetails.MergeEmailsIntoOne = ASPxCheckBoxmergeEmailsIntoOne.Checked;

        // The once-a-month flag and day are saved independently of the repeat settings, and the
        // save handler does not reconcile the two modes.
        AlertDtoDetails.OneTimePerMonth = ASPxCheckBoxOneTimeMonth.Checked;
        // Convert.ToInt32 turns a null spin value into 0.
        AlertDtoDetails.DayOfMonth = Convert.ToInt32(ASPxSpinEditDay.Value);        
        // The combo value is re-parsed here. The earlier null check guarantees a value exists.
        AlertDtoDetails.IdAlertType = Guid.Parse(ASPxComboBoxType.Value.ToString());

        // Each type branch below may overwrite this value, and its final value becomes Properties.
        string properties = "";
        // The base processing mark is today at 04:00. Each group of types below moves it
        // differently. For example, +1 day gives tomorrow at 04:00, and +100 years puts it a
        // century ahead. New employee links get this value.
        DateTime lastProcessDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 4, 0, 0);

        // None of the types in this list stores a property. They differ from the last branches
        // only in where their first processing mark is placed.
        if (AlertDtoDetails.IdAlertType == Oids.idAlertsTypeApprovedRejectedInfo ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeEmployeesVacationsFaults ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeMarkVacations ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeApproveVacations ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeMarkAbsences ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeApproveAbences ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeMarkMoviments ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeApproveMoviments ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeProofOfLifeSuccess ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeVacationsExceeded ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeSchedulesChangesRequest ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeSchedulesChangesApproved ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeSchedulesChangesRejected ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeSchedulesChangesDeleted ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeSchedulesChangesEmployeesRequest ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeSchedulesChangesEmployeesApproved ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeSchedulesChangesEmployeesRejected ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeSchedulesChangesEmployeesDeleted ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeSchedulesChangesEmployeesApprovedByEmployee ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeSchedulesChangesEmployeesRejectedByEmployee ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeUnmarkVacations ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeExpensesApprovedRejected ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeExpensesRequest)
        {
            // These types get a mark 100 years ahead. For example, today 04:00 becomes the same
            // date and time a century later.
            lastProcessDate = lastProcessDate.AddYears(100);
        }
        else if (AlertDtoDetails.IdAlertType == Oids.idAlertsTypeConsecutiveFaults ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeConsecutivesLates ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeDayExtraHours ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeLateLimite ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeMonthExtraHours ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeMonthFaults ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeYearExtraHours ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeYearFaults ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeMonthLate ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeReactivation ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeMonthlyPayment ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeUntrainedDays ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeHomeYears ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeMovementsTasksToBeApproved ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeProofOfLifeApproachingDate ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeTravelBreakYearLimit ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeTravelBreakDaysWithoutBreak ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeTravelBreakOutsideHomeArea)
        {
            // These threshold types start tomorrow at 04:00 and store the spin value as their
            // property.
            lastProcessDate = lastProcessDate.AddDays(1);
            // Value.ToString throws if the spin box is empty, so these types need a value entered.
            properties = ASPxSpinProperties.Value.ToString();
        }
        else if (AlertDtoDetails.IdAlertType == Oids.idAlertsTypeMovimentFailure ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeAnnuity ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeBirthday ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeScheduleFailure ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeLate ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeWeekScheduleFailure ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeFixedScheduleFailure || 
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeMovimentMissing ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeProofOfLifeSuspended ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeEntryExitDependencies ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeNoMovementsUntilEntryTolerance)
        {
            // These types also start tomorrow at 04:00 but store no property. For example, an
            // alert saved on Monday afternoon gives its new links Tuesday 04:00.
            lastProcessDate = lastProcessDate.AddDays(1);
        }
        else if (AlertDtoDetails.IdAlertType == Oids.idAlertsTypePackageHoursAvailable ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeVisitorRegister ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeAccessOnUnauthorizedDoors ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeImmediateLate ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeImmediateWhenMovementsOutsideSchedule ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeImmediateWhenMissingMovementsOnSchedule ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeImmediateMovimentFailure ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeTemperature ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeMovementsWithReasons ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeCountPeopleMinimunPeople ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeCountPeopleMaximunPeople)
        {
            // These types get the current moment as their mark, not the 04:00 base.
            lastProcessDate = DateTime.Now;
        }
        else if (AlertDtoDetails.IdAlertType == Oids.idAlertsTypeNetworkFailure)
        {
            // This type gets the current moment and the spin value, the number of minutes that
            // LoadScreen labels and defaults to 30.
            lastProcessDate = DateTime.Now;
            // An empty spin box makes Value null, and ToString then throws a
            // NullReferenceException. The handler has no catch around it.
            properties = ASPxSpinProperties.Value.ToString();
        }
        else if (AlertDtoDetails.IdAlertType == Oids.idAlertsTypeDocumentsEnding)
        {
            // The day count comes first and the selected document codes are appended after the
            // fixed "Documents=" text.
            lastProcessDate = DateTime.Now;
            // The stored text has the same format that BindDetails parses. For example, 30 days
            // with Contracts and Exam selected gives "Days=30:Documents=1;4;".
            properties = "Days=" + ASPxSpinProperties.Value.ToString() + ":Documents=";
            // The property list is looked up again here because LoadScreen's own local copy is not
            // kept between requests.
            ASPxListBox listBoxProperties = (ASPxListBox)ASPxDropDownEditProperties.FindControl("listBoxProperties");
            if (listBoxDaysToRepeat != null)
            {
                // With no documents selected, the stored text ends at "Documents=". BindDetails
                // then restores the day count and selects nothing.
                foreach (ListEditItem item in listBoxProperties.SelectedItems)
                {
                    properties += item.Value.ToString() + ";";
                }
            }
        }
        else if (AlertDtoDetails.IdAlertType == Oids.idAlertsTypeReportsAvailaible ||
            AlertDtoDetails.IdAlertType == Oids.idAlertsTypeDocumentsNotFilled)
        {
            // Both list-based types get the current moment, and their properties are rebuilt from
            // scratch below.
            lastProcessDate = DateTime.Now;
            // Report and missing-document codes are stored as "1;4;" without a prefix, so the
            // reader decides between substring and exact matching.
            properties = "";
            // For these two types, the codes come from the rows LoadScreen bound: 1 to 4 for
            // reports and 1 to 13 for missing documents.
            ASPxListBox listBoxProperties = (ASPxListBox)ASPxDropDownEditProperties.FindControl("listBoxProperties");
            if (listBoxDaysToRepeat != null)
            {
                foreach (ListEditItem item in listBoxProperties.SelectedItems)
                {
                    // Codes are appended in list order with a trailing ';'. For example, picking
                    // NIF and Segurança Social gives "1;13;".
                    properties += item.Value.ToString() + ";";
                }
            }
        }
        // Types that fall into none of the branches above store an empty property string.
        AlertDtoDetails.Properties = properties;

        // The result of the add or update call alone decides whether links are written and which
        // message is shown.
        bool op;
        // IsNew, set on first load, picks insert or update. The link loop after an insert reads
        // IdAlerts from this same object.
        if (AlertDtoDetails.IsNew)
        {
            // The insert goes through the data layer. The loop after it writes links with IdAlerts
            // read back from this same object, so that id must be set once the insert succeeds.
            op = TimeTrackLogic.Logic.Database.AddAlertDto(AlertDtoDetails);
        }
        else
        {
            // The update writes the whole alert object from Session, so every field copied above
            // replaces its stored value.
            op = TimeTrackLogic.Logic.Database.UpdateAlertDto(AlertDtoDetails);
        }

        if (op)
        {
            // The same IsNew flag is tested again, and nothing between the save and this test
            // changes it.
            if (AlertDtoDetails.IsNew)
            {
                // Links are written only after the alert itself saved, one call per employee. The
                // results of these calls are not checked.
                foreach (TreeDto id in lstEmpIds)
                {
                    // Every new link gets the same lastProcessDate worked out above. For example,
                    // for a threshold type saved today, every link gets tomorrow at 04:00.
                    TimeTrackLogic.Logic.Database.AddEmployeeAlertDto(new EmployeeAlertDto() { IdAlerts = AlertDtoDetails.IdAlerts, IdEmployees = id.Id, LastProcess = lastProcessDate });
                }

                // After a successful insert, the user is sent to the alert list, and the session
                // alert stays in its page slot until the session ends or the slot is overwritten.
                ShowAlertBox(Resources.Localization.Resx.AlertAddedSuccessfully, "Success", "AlertList.aspx");
                return;
            }
            else
            {
                {
                    // Only the differences are written, so links that stay selected keep their
                    // existing LastProcess. For example, if the links are {A,B} and the selection
                    // is {B,C}, C is added and A's link is deleted.
                    var selectedIds = new HashSet<Guid>(lstEmpIds.Select(x => x.Id));
                    // Both sets hold employee ids. The diff compares employees, not link rows, so
                    // two stored links for one employee count as one existing id.
                    var existingIds = new HashSet<Guid>(EmployeeAlertList.Select(x => x.IdEmployees));

                    // New links get this save's lastProcessDate. Removals are found through the
                    // snapshot taken in BindDetails, so that snapshot must still be in session.
                    var toAdd = lstEmpIds.Where(x => !existingIds.Contains(x.Id)).ToList();
                    // Every stored link whose employee is no longer selected is removed, including
                    // duplicate rows for the same employee.
                    var toRemove = EmployeeAlertList.Where(x => !selectedIds.Contains(x.IdEmployees)).ToList();

                    // Additions run before deletions, and neither call's result is checked, so a
                    // partial failure still shows the success message.
                    foreach (var treeDto in toAdd)
                    {
                        TimeTrackLogic.Logic.Database.AddEmployeeAlertDto(new EmployeeAlertDto() { IdAlerts = AlertDtoDetails.IdAlerts, IdEmployees = treeDto.Id, LastProcess = lastProcessDate });
                    }
                    foreach (var employeeAlertDto in toRemove)
                    {
                        // Links are deleted by their own row id, not by the alert and employee
                        // pair.
                        TimeTrackLogic.Logic.Database.DeleteEmployeeAlertDto(employeeAlertDto.IdEmployeesAlerts);
                    }
                }

                // The success message and redirect are shown even when no link changed, for
                // example when the selection equals the snapshot.
                ShowAlertBox(Resources.Localization.Resx.AlertUpdatedSuccessfully, "Success", "AlertList.aspx");
                return;
            }
        }
        else
        {
            // When the alert fails to save, no employee links are touched and the user stays on
            // the page.
            if (AlertDtoDetails.IsNew)
                ShowAlertBox(Resources.Localization.Resx.ErrorAddingAlert, "Error");
            else
                ShowAlertBox(Resources.Localization.Resx.ErrorUpdatingAlert, "Error");
        }
    }

    /// <summary>
    /// Response.Redirect with one argument ends the current response.
    /// </summary>
    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        // The path is app-relative, so it resolves to the Alerts folder wherever the application
        // is mounted.
        this.Page.Response.Redirect("~/Alerts/AlertList.aspx");
    }

    /// <summary>
    /// Changing the type re-runs the visibility and default logic. For new alerts that also
    /// replaces the templates.
    /// </summary>
    protected void ASPxComboBoxType_ValueChanged(object sender, EventArgs e)
    {
        // LoadScreen's own catch logs any error, so a failure while switching types leaves the
        // form partly updated without telling the user.
        LoadScreen();
    }

    /// <summary>
    /// All template fields are cleared first, so switching type never leaves the previous type's
    /// text behind. Types with empty branches end up with blank templates.
    /// </summary>
    private void FillTemplates(Guid idAlertsType)
    {
        // Both send flags are unchecked here, so a type whose branch sets nothing ends up sending
        // to neither employees nor superiors by default.
        ASPxCheckBoxSendEmployees.Checked = false;
        ASPxTextBoxSubjectEmployee.Text = string.Empty;
        ASPxMemoBodyEmployee.Text = string.Empty;
        ASPxCheckBoxSendToSuperior.Checked = false;
        ASPxTextBoxSubjectSuperior.Text = string.Empty;
        ASPxMemoBodySuperior.Text = string.Empty;
        
        // This test is a plain if, separate from the else-if chain that follows it.
        if (idAlertsType == Oids.idAlertsTypeApprovedRejectedInfo)
        {
            // The %…% tokens are stored as written, and nothing on this page replaces them.
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Férias, ausências ou movimentos %approvedDeleted%";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que as suas férias, ausências ou " +
                                        "movimentos foram %approvedDeleted% na data %occurrenceDate%.";
        }
        if (idAlertsType == Oids.idAlertsTypeMonthFaults)
        {
            // Because the ApprovedRejectedInfo test stands apart from this chain, that type also
            // runs through the chain. No branch matches it, so its text above is kept.
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Atingiu o limite de faltas mensais";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que atingiu o limite de faltas mensais estabelecido.";

            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% atingiu o limite de faltas mensais";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% atingiu o limite de faltas mensais estabelecido.";
        }
        else if (idAlertsType == Oids.idAlertsTypeLateLimite)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Atingiu o limite de atrasos mensais";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que atingiu o limite de atrasos mensais estabelecido.";

            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% atingiu o limite de atrasos mensais";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% atingiu o limite de atrasos mensais estabelecido.";
        }
        else if (idAlertsType == Oids.idAlertsTypeMonthExtraHours)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Atingiu o limite de horas extra mensais";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que atingiu o limite de horas extra mensais estabelecido.";

            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% atingiu o limite de horas extra mensais";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% atingiu o limite de horas extra mensais estabelecido.";
        }
        else if (idAlertsType == Oids.idAlertsTypeConsecutivesLates)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Atingiu o limite de atrasos consecutivos";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que atingiu o limite de atrasos consecutivos estabelecido.";

            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% atingiu o limite de atrasos consecutivos";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% atingiu o limite de atrasos consecutivos estabelecido.";
        }
        else if (idAlertsType == Oids.idAlertsTypePackageHoursAvailable)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Bolsa de horas disponível";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que o saldo de bolsa de horas já se encontra validado e disponível para consulta.";
        }
        else if (idAlertsType == Oids.idAlertsTypeDayExtraHours)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Atingiu o limite de horas extra diárias";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que atingiu o limite de horas extra diárias estabelecido.";

            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% atingiu o limite de horas extra diárias";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% atingiu o limite de horas extra diárias estabelecido.";
        }
        else if (idAlertsType == Oids.idAlertsTypeYearExtraHours)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Atingiu o limite de horas extra anuais";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que atingiu o limite de horas extra anuais estabelecido.";

            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% atingiu o limite de horas extra anuais";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% atingiu o limite de horas extra anuais estabelecido.";
        }
        else if (idAlertsType == Oids.idAlertsTypeConsecutiveFaults)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Atingiu o limite de faltas consecutivas";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que atingiu o limite de faltas consecutivas estabelecido.";

            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% atingiu o limite de faltas consecutivas";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% atingiu o limite de faltas consecutivas estabelecido.";
        }
        else if (idAlertsType == Oids.idAlertsTypeReportsAvailaible)
        {
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Relatório disponível";
            ASPxMemoBodySuperior.Text = "Segue em anexo o relatório dos seus funcionários.";
        }
        else if (idAlertsType == Oids.idAlertsTypeDocumentsEnding)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Documentos a terminar validade";
            // The "30 dias" in this text matches the 30-day default that LoadScreen gives this
            // type. The text does not change if the day count is edited.
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que tem documentos a terminar a validade em 30 dias.";

            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% com documentos a terminar a validade";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% tem documentos a terminar a validade em 30 dias.";
        }
        else if (idAlertsType == Oids.idAlertsTypeDocumentsNotFilled)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Documentos por preencher";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que tem documentos por preencher. Regulize a situação na sua ficha pessoal.";

            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% com documentos por preencher";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% tem documentos por preencher.";
        }
        else if (idAlertsType == Oids.idAlertsTypeEmployeesVacationsFaults)
        {
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% fez um pedido de férias, ausências ou movimentos";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% fez um pedido de férias, ausências ou " +
                                        "movimentos na data %occurrenceDate%.";
        }
        else if (idAlertsType == Oids.idAlertsTypeYearFaults)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Atingiu o limite de faltas anuais";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que atingiu o limite de faltas anuais estabelecido.";

            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% atingiu o limite de faltas anuais";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% atingiu o limite de faltas anuais estabelecido.";
        }
        else if (idAlertsType == Oids.idAlertsTypeMovimentFailure)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Marcação em falta";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que no dia de ontem teve marcações em falta. Pedimos que regularize a situação.";
        }
        else if (idAlertsType == Oids.idAlertsTypeMonthLate)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Atingiu o limite de atrasos mensais";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que atingiu o limite de atrasos mensais estabelecido.";

            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% atingiu o limite de atrasos mensais";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% atingiu o limite de atrasos mensais estabelecido.";
        }
        else if (idAlertsType == Oids.idAlertsTypeMarkVacations)
        {
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% fez um pedido de férias";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% fez um pedido de férias na data %occurrenceDate%.";
        }
        else if (idAlertsType == Oids.idAlertsTypeApproveVacations)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Férias %approvedDeleted%";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que as suas férias foram %approvedDeleted% na data %occurrenceDate%.";
        }
        else if (idAlertsType == Oids.idAlertsTypeMarkAbsences)
        {
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% fez um pedido de ausência";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% fez um pedido de ausência na data %occurrenceDate%.";
        }
        else if (idAlertsType == Oids.idAlertsTypeApproveAbences)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Ausências %approvedDeleted%";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que as suas ausências foram %approvedDeleted% na data %occurrenceDate%.";
        }
        else if (idAlertsType == Oids.idAlertsTypeMarkMoviments)
        {
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% fez um pedido de movimentos";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% fez um pedido de movimentos na data %occurrenceDate%.";
        }
        else if (idAlertsType == Oids.idAlertsTypeApproveMoviments)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Movimentos %approvedDeleted%";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que os seus movimentos foram %approvedDeleted% na data %occurrenceDate%.";
        }
        else if (idAlertsType == Oids.idAlertsTypeReactivation)
        {
        }
        else if (idAlertsType == Oids.idAlertsTypeAnnuity)
        {
        }
        else if (idAlertsType == Oids.idAlertsTypeBirthday)
        {
            // This type prefills both employee and superior texts, so both send boxes start
            // checked.
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Parabéns!!";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nVimos por este meio desejar-lhe um feliz aniversário.";

            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Aniversário do funcionário %employeeName%";
            ASPxMemoBodySuperior.Text = "Informamos que hoje é o aniversário do funcionário %employeeName%, com número %employeeNumber%.";
        }
        else if (idAlertsType == Oids.idAlertsTypeMonthlyPayment)
        {
        }
        else if (idAlertsType == Oids.idAlertsTypeUntrainedDays)
        {
        }
        else if (idAlertsType == Oids.idAlertsTypeScheduleFailure)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Incumprimento de horas previstas";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que no dia de ontem não cumpriu as horas prevista no horário. Pedimos que regularize a situação.";
        }
        else if (idAlertsType == Oids.idAlertsTypeLate)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Atraso";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que no dia de ontem chegou atrasado. Pedimos que regularize a situação.";
        }
        else if (idAlertsType == Oids.idAlertsTypeWeekScheduleFailure)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Incumprimento de horas previstas";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que na semana anterior não cumpriu as horas prevista no horário. Pedimos que regularize a situação.";
        }
        else if (idAlertsType == Oids.idAlertsTypeHomeYears)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            // The "10 anos" in these texts matches the default of 10 years that LoadScreen sets
            // for this type. Choosing another number leaves the text as it is.
            ASPxTextBoxSubjectEmployee.Text = "Parabéns pelos seus 10 anos de serviço";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nVimos por este meio expressar o nosso reconhecimento e apreço pelos seus 10 anos de serviço.";

            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% atingiu 10 anos de serviço";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% atingiu 10 anos de serviço na empresa.";
        }
        else if (idAlertsType == Oids.idAlertsTypeVisitorRegister)
        {
        }
        else if (idAlertsType == Oids.idAlertsTypeAccessOnUnauthorizedDoors)
        {
        }
        else if (idAlertsType == Oids.idAlertsTypeImmediateLate)
        {
            // Superior-only types like this one leave the employee fields empty and unchecked from
            // the reset at the top.
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% encontra-se atrasado";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% se encontra atrasado.";
        }
        else if (idAlertsType == Oids.idAlertsTypeNetworkFailure)
        {
            // This type prefills superior text but leaves the send-to-superior box unchecked.
            ASPxTextBoxSubjectSuperior.Text = "Terminal %deviceName% sem comunicação";
            // The "30 minutos" in this text matches the 30-minute default that LoadScreen puts in
            // the spin box for this type.
            ASPxMemoBodySuperior.Text = "Informamos que o Terminal %deviceName% está sem comunicação à 30 minutos.";
        }
        else if (idAlertsType == Oids.idAlertsTypeFixedScheduleFailure)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Incumprimento de período fixo";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que no dia de ontem não cumpriu o período fixo estipulado. Pedimos que regularize a situação.";
        }
        else if (idAlertsType == Oids.idAlertsTypePortalWarnings)
        {
            
        }
        else if (idAlertsType == Oids.idAlertsTypeTemperature)
        {
            
        }
        else if (idAlertsType == Oids.idAlertsTypeMovementsWithReasons)
        {
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% com marcação em dias com ausências ou férias";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% fez uma marcação de entrada de trabalho quando se encontrava com uma ausência ou férias marcadas.";
        }
        else if (idAlertsType == Oids.idAlertsTypeImmediateWhenMovementsOutsideSchedule)
        {
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% fez uma marcação fora do horário de trabalho";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% fez uma marcação fora do horário de trabalho definido.";
        }
        else if (idAlertsType == Oids.idAlertsTypeImmediateWhenMissingMovementsOnSchedule)
        {
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% não realizou marcação";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% não realizou a sua marcação no horário de trabalho definido.";
        }
        else if (idAlertsType == Oids.idAlertsTypeInfoOfSchedule)
        {
            
        }
        else if (idAlertsType == Oids.idAlertsTypeUnmarkVacations)
        {
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% fez um pedido de desmarcação de férias";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% fez um pedido de desmarcação de férias na data %occurrenceDate%.";
        }
        else if (idAlertsType == Oids.idAlertsTypeMovimentMissing)
        {
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% não realizou marcação";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% não realizou qualquer marcação ontem, tendo horário atribuído.";
        }
        else if (idAlertsType == Oids.idAlertsTypeMovementsTasksToBeApproved)
        {
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Tem movimentos por aprovar";
            // The 30 days in this text match the spin default that LoadScreen sets for this type.
            ASPxMemoBodySuperior.Text = "Informamos que tem movimentos por aprovar à mais de 30 dias. Pedimos que regularize a situação.";
        }
        else if (idAlertsType == Oids.idAlertsTypeImmediateMovimentFailure)
        {
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% não realizou marcação";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% não realizou a sua marcação no horário de trabalho definido.";
        }
        else if (idAlertsType == Oids.idAlertsTypeProofOfLifeApproachingDate)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            // This text repeats the 30-day default from LoadScreen, so a different lead time needs
            // the text edited by hand.
            ASPxTextBoxSubjectEmployee.Text = "Prova de vida em 30 dias";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que tem de realizar a sua prova de vida nos próximos 30 dias.";
        }
        else if (idAlertsType == Oids.idAlertsTypeProofOfLifeSuspended)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Prova de vida suspensa";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que a sua prova de vida foi suspensa por não a ter regularizado.";
        }
        else if (idAlertsType == Oids.idAlertsTypeProofOfLifeSuccess)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Prova de vida realizada com sucesso";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que a sua prova de vida foi realizada com sucesso.";
        }
        else if (idAlertsType == Oids.idAlertsTypeVacationsExceeded)
        {
            
        }
        else if (idAlertsType == Oids.idAlertsTypeTravelBreakYearLimit)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            // Only the employee side is prefilled here, and the superior fields keep the empty
            // values from the reset at the top.
            ASPxTextBoxSubjectEmployee.Text = "Limite de pausa de deslocação atingido";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que atingiu o limite de pausa de deslocação permitido para o ano atual.";
        }
        else if (idAlertsType == Oids.idAlertsTypeTravelBreakDaysWithoutBreak)
        {

        }
        else if (idAlertsType == Oids.idAlertsTypeTravelBreakOutsideHomeArea)
        {
            
        }
        else if (idAlertsType == Oids.idAlertsTypeCountPeopleMinimunPeople)
        {
            
        }
        else if (idAlertsType == Oids.idAlertsTypeCountPeopleMaximunPeople)
        {
            
        }
        else if (idAlertsType == Oids.idAlertsTypeNoMovementsUntilEntryTolerance)
        {
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% não realizou entrada de trabalho";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% não realizou a sua marcação de entrada de trabalho.";
        }
        else if (idAlertsType == Oids.idAlertsTypeEntryExitDependencies)
        {
            
        }
        else if (idAlertsType == Oids.idAlertsTypeSchedulesChangesRequest)
        {
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% fez um pedido de troca de horário";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% fez um pedido de troca de horário.";
        }
        else if (idAlertsType == Oids.idAlertsTypeSchedulesChangesApproved)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Pedido de troca de horário aprovado";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que o seu pedido de troca de horário foi aprovado.";
        }
        else if (idAlertsType == Oids.idAlertsTypeSchedulesChangesRejected)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Pedido de troca de horário rejeitado";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que o seu pedido de troca de horário foi rejeitado.";
        }
        else if (idAlertsType == Oids.idAlertsTypeSchedulesChangesDeleted)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Pedido de troca de horário eliminado";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que o seu pedido de troca de horário foi eliminado.";
        }
        else if (idAlertsType == Oids.idAlertsTypeSchedulesChangesEmployeesRequest)
        {
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% fez um pedido de troca de horário entre funcionários";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% fez um pedido de troca de horário entre funcionários.";
        }
        else if (idAlertsType == Oids.idAlertsTypeSchedulesChangesEmployeesApproved)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Pedido de troca de horário entre funcionários aprovado";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que o seu pedido de troca de horário entre funcionário foi aprovado.";
        }
        else if (idAlertsType == Oids.idAlertsTypeSchedulesChangesEmployeesRejected)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Pedido de troca de horário entre funcionários rejeitado";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que o seu pedido de troca de horário entre funcionário foi rejeitado.";
        }
        else if (idAlertsType == Oids.idAlertsTypeSchedulesChangesEmployeesDeleted)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Pedido de troca de horário entre funcionários eliminado";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que o seu pedido de troca de horário entre funcionário foi eliminado.";
        }
        else if (idAlertsType == Oids.idAlertsTypeSchedulesChangesEmployeesApprovedByEmployee)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Pedido de troca de horário entre funcionários aceite";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que o seu pedido de troca de horário entre funcionário foi aceite pelo funcionário, terá agora de ser aprovado pela chefia.";
        }
        else if (idAlertsType == Oids.idAlertsTypeSchedulesChangesEmployeesRejectedByEmployee)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Pedido de troca de horário entre funcionários rejeitado";
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que o seu pedido de troca de horário entre funcionário foi rejeitado pelo outro funcionário.";
        }
        else if (idAlertsType == Oids.idAlertsTypeExpensesRequest)
        {
            ASPxCheckBoxSendToSuperior.Checked = true;
            ASPxTextBoxSubjectSuperior.Text = "Funcionário %employeeName% fez um pedido de despesa";
            ASPxMemoBodySuperior.Text = "Informamos que o funcionário %employeeName%, com número %employeeNumber% fez um pedido de despesa.";
        }
        else if(idAlertsType == Oids.idAlertsTypeExpensesApprovedRejected)
        {
            ASPxCheckBoxSendEmployees.Checked = true;
            ASPxTextBoxSubjectEmployee.Text = "Despesa %approvedDeleted%";
            // This is the last branch. Any type not listed anywhere in the chain keeps the cleared
            // fields from the top of the method.
            ASPxMemoBodyEmployee.Text = "Exmo./Exma. %employeeName%,\n\nInformamos que o seu pedido de despesa foi %approvedDeleted% na data %occurrenceDate%.";
        }
    }

    /// <summary>
    /// This shows the controls that fit the selected type. Every property control is hidden first,
    /// and only the ones for this type are turned back on.
    /// </summary>
    private void LoadScreen()
    {
        // Errors anywhere in here are only logged, so the caller cannot tell whether the controls
        // were updated.
        try
        {
            // With no type selected, the only thing that runs is the checkbox reset after this
            // block.
            if (ASPxComboBoxType.Value != null)
            {
                // The same parse happens in the save handler, and both depend on the combo's
                // values being Guid strings.
                Guid id = Guid.Parse(ASPxComboBoxType.Value.ToString());

                // The type's display text becomes the default name only while the name box is
                // empty.
                if (string.IsNullOrEmpty(ASPxTextBoxName.Text))
                    ASPxTextBoxName.Text = ASPxComboBoxType.Text;

                // The send settings section is shown only for these types.
                if (id == Oids.idAlertsTypeDocumentsEnding ||
                    id == Oids.idAlertsTypePackageHoursAvailable ||
                    id == Oids.idAlertsTypeReportsAvailaible ||
                    id == Oids.idAlertsTypeDocumentsNotFilled ||
                    id == Oids.idAlertsTypeInfoOfSchedule)
                {
                    // This section's visibility is the only other control switched by type outside
                    // the property controls below.
                    sendSettingsSection.Visible = true;
                }
                else
                {
                    sendSettingsSection.Visible = false;
                }


                // Every one of these four controls is hidden before the type branches run. A
                // branch shows only what its type needs, so nothing from the previous type stays
                // visible.
                ASPxLabelProperties.Visible = false;
                ASPxSpinProperties.Visible = false;
                ASPxLabelPropertiesCheck.Visible = false;
                ASPxDropDownEditProperties.Visible = false;
                
                // Templates are prefilled only for new alerts, so editing an alert never
                // overwrites its saved templates.
                if (AlertDtoDetails.IsNew)
                {         
                    // FillTemplates runs before the property defaults are set. For an existing
                    // alert, BindDetails overwrites these controls afterwards in any case.
                    this.FillTemplates(id);
                }

                if (id == Oids.idAlertsTypeMonthFaults)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = Resources.Localization.Resx.NumberOfAbsences;
                    // In the DevExpress spin editor, setting both MinValue and MaxValue to 0
                    // leaves the value unlimited. The other threshold branches that repeat this
                    // pair behave the same way.
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 0;
                }
                else if (id == Oids.idAlertsTypeMonthExtraHours)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = Resources.Localization.Resx.QuantityOfExtraHours;
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 0;
                }
                else if (id == Oids.idAlertsTypeLateLimite)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = Resources.Localization.Resx.LimitDelays;
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 0;
                }
                else if (id == Oids.idAlertsTypeConsecutivesLates)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = Resources.Localization.Resx.NumberOfDelays;
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 0;
                }
                else if (id == Oids.idAlertsTypeDayExtraHours)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = Resources.Localization.Resx.NumberOfExtraHours;
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 0;
                }
                else if (id == Oids.idAlertsTypeYearExtraHours)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = Resources.Localization.Resx.QuantityOfExtraHours;
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 0;
                }
                else if (id == Oids.idAlertsTypeConsecutiveFaults)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = Resources.Localization.Resx.NumberOfAbsences;
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 0;
                }
                else if (id == Oids.idAlertsTypeReportsAvailaible)
                {
                    ASPxLabelPropertiesCheck.Visible = true;
                    ASPxDropDownEditProperties.Visible = true;
                    ASPxLabelPropertiesCheck.Text = Resources.Localization.Resx.Reports;
                    // The list box is taken from the dropdown's template and may be null. In that
                    // case the dropdown is shown with nothing to pick.
                    ASPxListBox listBoxProperties = (ASPxListBox)ASPxDropDownEditProperties.FindControl("listBoxProperties");
                    
                    if (listBoxProperties != null)
                    {
                        // The property list is rebuilt whenever the type is shown again, which
                        // drops any selection. BindDetails reselects the stored codes after this
                        // call.
                        listBoxProperties.Items.Clear();
                        DataTable table = new DataTable();
                        table.Columns.Add("id", typeof(string));
                        table.Columns.Add("name", typeof(string));
                        // Codes 1 to 4 are the values that the save handler writes and that
                        // BindDetails tests with substring matches.
                        table.Rows.Add(1, Resources.Localization.Resx.ReportDailySummary);
                        table.Rows.Add(2, Resources.Localization.Resx.WeekReport);
                        table.Rows.Add(3, Resources.Localization.Resx.MonthResume);
                        table.Rows.Add(4, Resources.Localization.Resx.FaultsAndExceptionsReport);
                        listBoxProperties.DataSource = table;
                        listBoxProperties.ValueField = "id";
                        listBoxProperties.TextField = "name";
                        listBoxProperties.DataBind();
                    }
                }
                else if (id == Oids.idAlertsTypeDocumentsEnding)
                {
                    // This is the only type that shows both the spin box and the list dropdown,
                    // and its stored text joins the two parts.
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = Resources.Localization.Resx.DaysToExpire;
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 0;
                    // This is the default day count. For an existing alert, BindDetails replaces
                    // it with the stored value afterwards.
                    ASPxSpinProperties.Value = 30;
                    ASPxLabelPropertiesCheck.Visible = true;
                    ASPxDropDownEditProperties.Visible = true;
                    ASPxLabelPropertiesCheck.Text = Resources.Localization.Resx.Documents;
                    ASPxListBox listBoxProperties = (ASPxListBox)ASPxDropDownEditProperties.FindControl("listBoxProperties");

                    if (listBoxProperties != null)
                    {
                        listBoxProperties.Items.Clear();
                        DataTable table = new DataTable();
                        table.Columns.Add("id", typeof(string));
                        table.Columns.Add("name", typeof(string));
                        // Row order fixes item index equal to code minus one, which BindDetails
                        // depends on when it selects Items[0] to Items[6].
                        table.Rows.Add(1, Resources.Localization.Resx.Contracts);
                        table.Rows.Add(2, Resources.Localization.Resx.Competencies);
                        table.Rows.Add(3, Resources.Localization.Resx.ProfessionalCategory);
                        table.Rows.Add(4, Resources.Localization.Resx.Exam);
                        table.Rows.Add(5, Resources.Localization.Resx.OperationalSkills);
                        table.Rows.Add(6, Resources.Localization.Resx.Documents);
                        table.Rows.Add(7, Resources.Localization.Resx.DocumentDelivered);
                        listBoxProperties.DataSource = table;
                        listBoxProperties.ValueField = "id";
                        listBoxProperties.TextField = "name";
                        listBoxProperties.DataBind();
                    }
                }
                else if (id == Oids.idAlertsTypeDocumentsNotFilled)
                {                    
                    ASPxLabelPropertiesCheck.Visible = true;
                    ASPxDropDownEditProperties.Visible = true;
                    ASPxLabelPropertiesCheck.Text = Resources.Localization.Resx.Documents;
                    ASPxListBox listBoxProperties = (ASPxListBox)ASPxDropDownEditProperties.FindControl("listBoxProperties");

                    if (listBoxProperties != null)
                    {
                        listBoxProperties.Items.Clear();
                        DataTable table = new DataTable();
                        table.Columns.Add("id", typeof(string));
                        table.Columns.Add("name", typeof(string));
                        // These names are fixed text and are not localized. BindDetails builds the
                        // dropdown text from the same strings.
                        table.Rows.Add(1, "NIF");
                        table.Rows.Add(2, "CC/BI");
                        table.Rows.Add(3, "Passaporte");
                        table.Rows.Add(4, "Morada");
                        table.Rows.Add(5, "Código-postal");
                        table.Rows.Add(6, "Telemovel pessoal");
                        table.Rows.Add(7, "Telemovel empresa");
                        table.Rows.Add(8, "Telefone pessoal");
                        table.Rows.Add(9, "Telefone empresa");
                        table.Rows.Add(10, "Email pessoal");
                        table.Rows.Add(11, "Email empresa");
                        table.Rows.Add(12, "NIB");
                        // This type has 13 rows, which gives two-digit codes, and that is why
                        // BindDetails matches this type's codes exactly.
                        table.Rows.Add(13, "Segurança Social");
                        listBoxProperties.DataSource = table;
                        listBoxProperties.ValueField = "id";
                        listBoxProperties.TextField = "name";
                        listBoxProperties.DataBind();
                    }
                }
                else if (id == Oids.idAlertsTypeYearFaults)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = Resources.Localization.Resx.NumberOfAbsences;
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 0;
                }
                else if (id == Oids.idAlertsTypeMonthLate)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = Resources.Localization.Resx.NumberOfDelays;
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 0;
                }
                else if (id == Oids.idAlertsTypeReactivation)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = Resources.Localization.Resx.Days;
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 0;
                }
                else if (id == Oids.idAlertsTypeMonthlyPayment)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = Resources.Localization.Resx.Days;
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 0;
                }
                else if (id == Oids.idAlertsTypeUntrainedDays)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = Resources.Localization.Resx.Days;
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 0;
                }
                else if (id == Oids.idAlertsTypeHomeYears)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = "Número de anos de casa:";
                    // Unlike the threshold branches above, these branches set a real range of 0 to
                    // 9999 and a default value.
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 9999;
                    // This default of 10 matches the years in the prefilled template text.
                    ASPxSpinProperties.Value = 10;
                }
                else if (id == Oids.idAlertsTypeNetworkFailure)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = "Número de minutos para considerar falha de comunicação:";
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 9999;
                    // This 30 is the number of minutes before a terminal counts as having failed.
                    // It also matches the text that FillTemplates writes.
                    ASPxSpinProperties.Value = 30;
                }
                else if (id == Oids.idAlertsTypeMovementsTasksToBeApproved)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = "Número de dias com movimentos por aprovar:";
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 9999;
                    // The default of 30 days matches the superior template that FillTemplates
                    // writes for this type.
                    ASPxSpinProperties.Value = 30;
                }
                else if (id == Oids.idAlertsTypeProofOfLifeApproachingDate)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = "Número de dias de antecedência:";
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 9999;
                    // The 30-day lead time here matches the employee template text for this type.
                    ASPxSpinProperties.Value = 30;
                }
                else if (id == Oids.idAlertsTypeTravelBreakYearLimit)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = "Número de dias:";
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 9999;
                    // The three travel-break types share a label, a range and a default of 30, and
                    // only their type ids differ.
                    ASPxSpinProperties.Value = 30;
                }
                else if (id == Oids.idAlertsTypeTravelBreakDaysWithoutBreak)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = "Número de dias:";
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 9999;
                    ASPxSpinProperties.Value = 30;
                }
                else if (id == Oids.idAlertsTypeTravelBreakOutsideHomeArea)
                {
                    ASPxSpinProperties.Visible = true;
                    ASPxLabelProperties.Visible = true;
                    ASPxLabelProperties.Text = "Número de dias:";
                    ASPxSpinProperties.MinValue = 0; ASPxSpinProperties.MaxValue = 9999;
                    ASPxSpinProperties.Value = 30;
                }
            }

            // Both schedule mode checkboxes are cleared on every type change. BindDetails restores
            // the stored values after calling this.
            ASPxCheckBoxRepeat.Checked = false;
            // Clearing these boxes changes only Checked. The enabled state of the dependent
            // controls stays as the checkbox handlers last set it.
            ASPxCheckBoxOneTimeMonth.Checked = false;
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    /// <summary>
    /// Repeat mode picks weekdays in place of a single date, so it enables the day list and
    /// disables the date box.
    /// </summary>
    protected void ASPxCheckBoxRepeat_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            // Only the enabled state changes here. The values already in the day list and date box
            // are kept and still saved.
            ASPxDropDownEditDaysToRepeat.Enabled = ASPxCheckBoxRepeat.Checked;
            ASPxDateEditDate.Enabled = !ASPxCheckBoxRepeat.Checked;
            // The day list is repopulated if needed. It is kept if it is already complete.
            LoadDays();
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    /// <summary>
    /// Once-a-month mode uses only the day-of-month spin. Repeat, weekdays, time and date are
    /// disabled while it is checked.
    /// </summary>
    protected void ASPxCheckBoxOneTimeMonth_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            // Checking once-a-month disables the schedule controls. Unchecking it enables the day
            // list and date box whether or not the Repeat box is checked.
            ASPxCheckBoxRepeat.Enabled = !ASPxCheckBoxOneTimeMonth.Checked;
            ASPxDropDownEditDaysToRepeat.Enabled = !ASPxCheckBoxOneTimeMonth.Checked;
            ASPxTimeEditTime.Enabled = !ASPxCheckBoxOneTimeMonth.Checked;
            ASPxDateEditDate.Enabled = !ASPxCheckBoxOneTimeMonth.Checked;
            // The day-of-month spin is enabled only while once-a-month is checked. Its value is
            // still saved when it is disabled.
            ASPxSpinEditDay.Enabled = ASPxCheckBoxOneTimeMonth.Checked;
            // This is the same guarded LoadDays call the repeat handler makes, and it changes
            // nothing while all seven days are present.
            LoadDays();
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    #endregion

    protected void listBoxDaysToRepeat_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
}
