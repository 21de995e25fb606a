/*
 * Creates or edits one absence reason and its links to contingents. On the first request Page_Load
 * checks access and the create or update permission, sets captions, fills the colour combos, the
 * contingent list and the approval-level list, and for an existing reason copies its stored values
 * into the controls. The save handler checks the permission again, validates the name and the two
 * min/max pairs, copies the controls back into a ReasonDto, adds or updates it, and then adds or
 * deletes contingent link rows so they match the ticked items. The remaining handlers keep paired
 * checkboxes consistent and redraw the two colour previews. LoadAllAuxiliarItems must run before
 * BindDetails, because BindDetails selects entries in lists that LoadAllAuxiliarItems fills and
 * its default colours would otherwise replace the bound ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.utils;
using time.track.logic.Dtos;

public partial class ReasonDetails : BasePageExtended
{
    #region Properties
    /// <summary>
    /// Contingent links of the reason being edited are kept in session between the first load and
    /// the save postback. The list is set to empty for a new reason and to the stored links when
    /// editing.
    /// </summary>
    private List<ReasonContingentDto> ReasonContingentList
    {
        // Returns null when nothing has been stored under this key in the current session, because
        // the session indexer yields null for a missing key and the cast keeps it null.
        get
        {
            return (List<ReasonContingentDto>)Session["ReasonContingentList"];
        }
        set
        {
            // Session.Add overwrites an existing entry with the same key, so each assignment
            // replaces the previous list rather than adding a second one.
            Session.Add("ReasonContingentList", value);
        }
    }
    #endregion Properties

    #region Page
    /// <summary>
    /// Setup happens only on the first request. Postbacks and callbacks skip it, so the values the
    /// user has changed in the controls are not bound again and overwritten.
    /// </summary>
    protected void Page_Load(object pSender, EventArgs pEventArgs)
    {
        // When the access check fails the method returns before any captions, lists or values are
        // loaded.
        if (ValidateUserAccess() == false)
            return;

        if (!IsCallback && !IsPostBack)
        {
            // Any idReasons value counts as edit mode, even an empty or malformed one. Only a
            // missing key means a new reason, and a malformed id is then rejected by the TryParse
            // below.
            bool tNew = Request.QueryString["idReasons"] == null;
            // Creating needs the New function and editing needs the Update function. For example,
            // a user who has only Update and opens the page without idReasons gets the alert and
            // is sent to their home URL.
            if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsReasonListNew) && tNew)
                || (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsReasonListUpdate) && !tNew))
            {
                ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                return;
            }
            // Captions and the audit entry come first. LoadAllAuxiliarItems then fills the lists
            // and default colours that BindDetails later overrides for an existing reason.
            loadLanguageResources();
            AddViewPageAudit("AbsenceReason");
            LoadAllAuxiliarItems();

            if (tNew)
            {
                // For a new reason this checkbox starts from the global parameter. The colours
                // keep the White and Blue defaults that LoadAllAuxiliarItems has just set.
                ASPxCheckBoxDiscountPrevHours.Checked = TimeTrackLogic.Logic.Parameters.ParametersDto.DiscountAbsencesFromExpectedHours;
                // Gives a new reason an empty link list in session, so links held from an earlier
                // edit in the same session are not reused.
                ReasonContingentList = new List<ReasonContingentDto>();
            }
            else
            {
                // A malformed id shows an alert and redirects to the list, and nothing is bound.
                if (Guid.TryParse(Request.QueryString["idReasons"], out Guid id))
                {

                    // The reason is looked up in the in-memory EmployeeDetails.ReasonList and not
                    // in the database, so an id missing from that list is reported as not found.
                    ReasonDto tReason = TimeTrackLogic.Logic.EmployeeDetails.ReasonList.FirstOrDefault(x => x.IdReasons == id);
                    if (tReason == null)
                    {
                        ShowAlertBox("Razão de ausência não encontrada!", "Warning", "ReasonList.aspx");
                        return;
                    }

                    BindDetails(tReason);
                }
                else
                    ShowAlertBox("O id não é válido!", "Warning", "ReasonList.aspx");
            }
        }
    }
    /// <summary>
    /// Sets the breadcrumb, the active menu items and the caption of every label, checkbox and
    /// button from the Resx resources. It is called only from the first-load branch of Page_Load.
    /// Field labels get a trailing colon, and the name label gets a leading asterisk that matches
    /// the empty-name check in the save handler.
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.ReasonsForAbsence);
        SetActiveMenuItems("ParentSettings", "ReasonList");

        PageHeaderLabel.Text = Resx.ReasonsForAbsence;
        ASPxLabelName.Text = "*" + Resx.Name + ":";
        ASPxCheckBoxWithoutH.Text = Resx.AbsentCount;
        ASPxCheckBoxIsentWeek.Text = Resx.AbsenceTimeAddWork;
        ASPxCheckBoxIgnorePause.Text = Resx.MealCount;
        ASPxCheckBoxDiscountPrevHours.Text = Resx.DiscountHoursPrev;
        ASPxCheckBoxAdjustAbsencePeriod.Text = Resx.AbsenceFixPeriod;
        ASPxCheckBoxDiscountPackageHours.Text = Resx.PackageHoursDiscount;
        ASPxCheckBoxDiscountOneHoliday.Text = Resx.HolidaysOneDiscount;
        ASPxCheckBoxDiscountOneHolidayNextYear.Text = Resx.HolidaysOneYearNextDiscount;
        ASPxCheckBoxCountPositiveValue.Text = Resx.CountPosBalance;
        ASPxCheckBoxAbsenceExport.Text = Resx.AbsenceGerhup;
        ASPxCheckBoxPHCDiscountSalary.Text = Resx.PhcDiscount;
        ASPxCheckBoxPHCjustify.Text = Resx.PhcJustify;
        ASPxCheckBoxPHCdiscountMeal.Text = Resx.PhcMealDiscount;
        ASPxCheckBoxAbsenceCompleteDay.Text = Resx.AbsenceCompleteDay;
        ASPxCheckBoxEfectiveHours.Text = Resx.EffectiveHoursAdd;
        ASPxCheckBoxDiscountCompensatory.Text = Resx.RestDiscount;
        ASPxCheckBoxAbsenceHolidayMap.Text = Resx.AbsenceShowRest;
        ASPxCheckBoxNegativeReport.Text = Resx.CountNegBalance;
        ASPxCheckBoxAbsenceExportIntegration.Text = Resx.AbsenceExport;
        ASPxCheckBoxDaysWork.Text = Resx.WorkDays;
        ASPxCheckBoxDaysCalendar.Text = Resx.ScheduleDays;
        ASPxCheckBoxNeedContingent.Text = Resx.NeedContingente;
        ASPxLabelBoxColor.Text = Resx.BackColor + ":";
        ASPxLabelTextColor.Text = Resx.TextColor + ":";
        ASPxLabelBackColorWhenMovements.Text = Resx.BackColorWhenMovements + ":";
        ASPxLabelTextColorWhenMovements.Text = Resx.TextColorWhenMovements + ":";
        ASPxLabelPreview.Text = Resx.Preview;
        ASPxLabelPreviewWhenMovements.Text = Resx.Preview;
        ButtonSave.Text = Resx.Save;
        ButtonBack.Text = Resx.Back;
        ASPxLabel3.Text = Resx.Code + ":";
        ASPxLabel1.Text = Resx.Description + ":";
        // The caption is built as the MinimumDuration resource, a space, the Days resource in
        // parentheses and a colon. The maximum-duration label below uses the same pattern.
        ASPxLabelHourPackageMinDayMinutes.Text = Resx.MinimumDuration + " (" + Resx.Days + "):";
        ASPxLabel2.Text = Resx.MaximumDuration + " (" + Resx.Days + "):";
        ASPxCheckBoxBackColorYellowExportGerhup.Text = Resx.BackColorYellowExportGerhup;
        ASPxCheckBoxDifferentColorsWhenMovements.Text = Resx.DifferentColorsWhenMovements;
        ASPxCheckBoxAlertsWhenMovements.Text = Resx.AlertsWhenMovements;
        ASPxCheckBoxAllowEditHours.Text = Resx.AllowEditingOfHoursIntegrationWS;
        ASPxCheckBoxStandardReason.Text = Resx.StandardAbsenceIntegrationWS;
        ASPxLabelNumberOfApprovalsRequired.Text = Resx.NumerRequiredApprovals + ":";
        ASPxCheckBoxAllSuperiorLevels.Text = Resx.ApprovalByEmployeeDefinedLevels;
        ASPxLabelCustomApprovalLevels.Text = Resx.CustomApprovalLevels + ":";
        ASPxLabelMinDurationMinutes.Text = Resx.MinimumDurationMinutes + ":";
        ASPxLabelMaxDurationMinutes.Text = Resx.MaximumDurationMinutes + ":";
        ASPxCheckBoxGroupOnExport.Text = Resx.GroupAbsenceInExport;
        ASPxCheckBoxExportedInDays.Text = Resx.AbsenceIsExportedInDays;
        ASPxLabelabbreviation.Text = Resx.Abbreviation + ":";
        ASPxCheckBoxmandatoryAddJustificationDocument.Text = Resx.MandatoryAddJustificationDocument;
        ASPxCheckBoxabsenceTimeIsAddedToTheEffectiveHoursColumn.Text = Resx.AbsenceTimeIsAddedToTheEffectiveHoursColumn;
        ASPxCheckBoxaddAbsencesOnHolidaysIfHaveSchedule.Text = Resx.AddAbsencesOnHolidaysIfHaveSchedule;
        ASPxCheckBoxcountAsDayOff.Text = Resx.CountAsDayOff;

    }
    #endregion Page

    #region Functions

    /// <summary>
    /// Copies a stored reason into the controls. Integer flags count as checked only when they
    /// equal exactly 1, so 0 and any other value such as 2 show unchecked, while boolean properties
    /// map directly. Each colour combo receives both the colour name as text and the matching Color
    /// as its background.
    /// </summary>
    private void BindDetails(ReasonDto reasonDto)
    {
        ASPxTextBoxName.Text = reasonDto.Name;
        ASPxTextBoxDescr.Text = reasonDto.Description;
        ASPxTextBoxabbreviation.Text = reasonDto.Abbreviation;
        ASPxTextBoxCode.Text = reasonDto.Code;
        ASPxComboBoxColor.BackColor = reasonDto.BackColorAsColor;
        ASPxComboBoxColor.Text = reasonDto.BackColor;
        ASPxComboBoxTextColor.BackColor = reasonDto.TextColorAsColor;
        ASPxComboBoxTextColor.Text = reasonDto.TextColor;
        ASPxComboBoxBackColorWhenMovements.BackColor = reasonDto.BackColorWhenMovementsAsColor;
        ASPxComboBoxBackColorWhenMovements.Text = reasonDto.BackColorWhenMovements;
        ASPxComboBoxTextColorWhenMovements.BackColor = reasonDto.TextColorWhenMovementsAsColor;
        ASPxComboBoxTextColorWhenMovements.Text = reasonDto.TextColorWhenMovements;
        // The previews are refreshed here, after the name, abbreviation and colour texts are set,
        // because they read their text and colours from those controls.
        UpdatePreviewColors();
        UpdatePreviewColorsWhenMovements();
        ASPxSpinEditHourPackageMinDayMinutes.Value = reasonDto.MinDuration;
        ASPxSpinEdit1.Value = reasonDto.MaxDuration;
        ASPxCheckBoxDaysWork.Checked = reasonDto.WorkDays == 1;
        ASPxCheckBoxDaysCalendar.Checked = reasonDto.CalendarDays == 1;
        ASPxCheckBoxNeedContingent.Checked = reasonDto.NeedContingent == 1;
        ASPxCheckBoxWithoutH.Checked = reasonDto.CountAbsenteeism == 1;
        ASPxCheckBoxDiscountPrevHours.Checked = reasonDto.DiscountFromExpectedHours == 1;
        ASPxCheckBoxAdjustAbsencePeriod.Checked = reasonDto.AdjustFixedPeriod == 1;
        ASPxCheckBoxAbsenceCompleteDay.Checked = reasonDto.SeparateFixedPeriod == 1;
        ASPxCheckBoxDiscountPackageHours.Checked = reasonDto.DiscountFromPackageHours == 1;
        ASPxCheckBoxEfectiveHours.Checked = reasonDto.AddToEffectiveHours == 1;
        ASPxCheckBoxDiscountOneHoliday.Checked = reasonDto.DiscountFromVacations == 1;
        ASPxCheckBoxAbsenceExport.Checked = reasonDto.CountAsPresence == 1;
        ASPxCheckBoxPHCDiscountSalary.Checked = reasonDto.DiscountFromSalary;
        ASPxCheckBoxPHCjustify.Checked = reasonDto.JustifiedAbsences;
        ASPxCheckBoxPHCdiscountMeal.Checked = reasonDto.DiscountMealAllowance;
        ASPxCheckBoxCountPositiveValue.Checked = reasonDto.CountBalanceReport;
        ASPxCheckBoxNegativeReport.Checked = reasonDto.DiscountBalanceReport;
        ASPxCheckBoxIsentWeek.Checked = reasonDto.CountToEffectiveHours;
        ASPxCheckBoxDiscountCompensatory.Checked = reasonDto.DiscountFromCompensatoryBreak;
        ASPxCheckBoxAbsenceExportIntegration.Checked = reasonDto.IsExported;
        ASPxCheckBoxBackColorYellowExportGerhup.Checked = reasonDto.BackColorYellowExportGerhup == 1;
        ASPxCheckBoxAlertsWhenMovements.Checked = reasonDto.AlertsWhenMovements == 1;
        ASPxCheckBoxDifferentColorsWhenMovements.Checked = reasonDto.DifferentColorsWhenMovements == 1;
        ASPxCheckBoxAllowEditHours.Checked = reasonDto.AllowEditHours;
        ASPxCheckBoxStandardReason.Checked = reasonDto.StandardReason;
        ASPxSpinEditNumberOfApprovalsRequired.Value = reasonDto.NumberOfApprovalsRequired;
        ASPxCheckBoxAllSuperiorLevels.Checked = reasonDto.AllSuperiorLevels;
        ASPxCheckBoxIgnorePause.Checked = reasonDto.DiscountMealAllowance;
        ASPxCheckBoxDiscountOneHolidayNextYear.Checked = reasonDto.DiscountFromVacationsNextYear == 1;
        ASPxCheckBoxAbsenceHolidayMap.Checked = reasonDto.ShowInVacations == 1;
        // Custom levels are applied only when approval by all superior levels is off. Otherwise
        // the level list stays as LoadAllAuxiliarItems left it, with every level selected.
        if (!ASPxCheckBoxAllSuperiorLevels.Checked)
        {
            // The stored value is a comma-separated list of level numbers, such as "1, 3". Each
            // entry is trimmed before it is compared with the list item values.
            string customApprovalLevels = reasonDto.CustomApprovalLevels;

            DevExpress.Web.ASPxListBox listBox = (DevExpress.Web.ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
            string text = "";
            for (int i = 0; i < listBox.Items.Count; i++)
            {
                // Example: with "1,3" and four levels in the list, items 1 and 3 are selected and
                // items 2 and 4 are cleared. The dropdown text becomes the Level resource plus "
                // 1", then ", ", then the Level resource plus " 3".
                if (customApprovalLevels.Split(',').Select(level => level.Trim()).Contains(listBox.Items[i].Value.ToString()))
                {
                    listBox.Items[i].Selected = true;
                    text += text == "" ? Resx.Level + " " + listBox.Items[i].Value.ToString() : ", " + Resx.Level + " " + listBox.Items[i].Value.ToString();
                }
                else
                {
                    listBox.Items[i].Selected = false;
                }
            }
            ASPxDropDownEdit1.Text = text;

        }

        // The contingent list is editable only while the need-contingent box is checked.
        // UnselectAll clears every tick first, so only the stored links end up ticked.
        ASPxCheckBoxList1.Enabled = ASPxCheckBoxNeedContingent.Checked;
        ASPxCheckBoxList1.UnselectAll();
        // This replaces the session snapshot with the links stored for this reason. The save later
        // diffs the user's ticks against the links stored for this reason.
        ReasonContingentList = TimeTrackLogic.Logic.Database.GetReasonContingentListDtoByReason(reasonDto.IdReasons);
        // A null or empty result from the database leaves every contingent unticked.
        if (ReasonContingentList != null && ReasonContingentList.Count > 0)
        {
            foreach (ReasonContingentDto reasonContingentDto in ReasonContingentList)
            {
                for (int i = 0; i < ASPxCheckBoxList1.Items.Count; i++)
                {
                    // Item values and IdContingent are compared by their string forms. The break
                    // stops at the first matching item for each stored link.
                    if (ASPxCheckBoxList1.Items[i].Value.ToString() == reasonContingentDto.IdContingent.ToString())
                    {
                        ASPxCheckBoxList1.Items[i].Selected = true;
                        break;
                    }
                }
            }
        }
        ASPxSpinEditMinDurationMinutes.Value = reasonDto.MinDurationMinutes;
        ASPxSpinEditMaxDurationMinutes.Value = reasonDto.MaxDurationMinutes;
        ASPxCheckBoxGroupOnExport.Checked = reasonDto.GroupOnExport;
        ASPxCheckBoxExportedInDays.Checked = reasonDto.ExportedInDays;
        ASPxCheckBoxdeleteVacationDay.Checked = reasonDto.DeleteVacationDay;
        ASPxCheckBoxmandatoryAddJustificationDocument.Checked = reasonDto.MandatoryAddJustificationDocument;
        ASPxCheckBoxabsenceTimeIsAddedToTheEffectiveHoursColumn.Checked = reasonDto.AbsenceTimeIsAddedToTheEffectiveHoursColumn;
        ASPxCheckBoxaddAbsencesOnHolidaysIfHaveSchedule.Checked = reasonDto.AddAbsencesOnHolidaysIfHaveSchedule;
        ASPxCheckBoxcountAsDayOff.Checked = reasonDto.CountAsDayOff;
    }

    /// <summary>
    /// Does the reverse of BindDetails and writes into the DTO it is given, in place. When editing,
    /// that DTO is the instance held in EmployeeDetails.ReasonList, so the changes show there at
    /// once, whatever the database call later returns. Checked boxes become 1 or 0 for integer
    /// flags and true or false for booleans.
    /// </summary>
    private void GetReasonFromForm(ReasonDto reasonDto)
    {
        reasonDto.Name = ASPxTextBoxName.Text;
        reasonDto.Description = ASPxTextBoxDescr.Text;
        reasonDto.Abbreviation = ASPxTextBoxabbreviation.Text;
        reasonDto.Code = ASPxTextBoxCode.Text;
        reasonDto.BackColor = ASPxComboBoxColor.Text;
        reasonDto.BackColorAsColor = ASPxComboBoxColor.BackColor;
        reasonDto.TextColor = ASPxComboBoxTextColor.Text;
        reasonDto.TextColorAsColor = ASPxComboBoxTextColor.BackColor;
        reasonDto.BackColorWhenMovements = ASPxComboBoxBackColorWhenMovements.Text;
        reasonDto.BackColorWhenMovementsAsColor = ASPxComboBoxBackColorWhenMovements.BackColor;
        reasonDto.TextColorWhenMovements = ASPxComboBoxTextColorWhenMovements.Text;
        reasonDto.TextColorWhenMovementsAsColor = ASPxComboBoxTextColorWhenMovements.BackColor;
        // Convert.ToInt32 turns a null spin value into 0, so an empty spin editor is saved as 0.
        reasonDto.MinDuration = Convert.ToInt32(ASPxSpinEditHourPackageMinDayMinutes.Value);
        reasonDto.MaxDuration = Convert.ToInt32(ASPxSpinEdit1.Value);
        reasonDto.WorkDays = ASPxCheckBoxDaysWork.Checked ? 1 : 0;
        reasonDto.CalendarDays = ASPxCheckBoxDaysCalendar.Checked ? 1 : 0;
        reasonDto.NeedContingent = ASPxCheckBoxNeedContingent.Checked ? 1 : 0;
        reasonDto.CountAbsenteeism = ASPxCheckBoxWithoutH.Checked ? 1 : 0;
        reasonDto.DiscountFromExpectedHours = ASPxCheckBoxDiscountPrevHours.Checked ? 1 : 0;
        reasonDto.AdjustFixedPeriod = ASPxCheckBoxAdjustAbsencePeriod.Checked ? 1 : 0;
        reasonDto.SeparateFixedPeriod = ASPxCheckBoxAbsenceCompleteDay.Checked ? 1 : 0;
        reasonDto.DiscountFromPackageHours = ASPxCheckBoxDiscountPackageHours.Checked ? 1 : 0;
        reasonDto.AddToEffectiveHours = ASPxCheckBoxEfectiveHours.Checked ? 1 : 0;
        reasonDto.DiscountFromVacations = ASPxCheckBoxDiscountOneHoliday.Checked ? 1 : 0;
        reasonDto.CountAsPresence = ASPxCheckBoxAbsenceExport.Checked ? 1 : 0;
        reasonDto.DiscountFromSalary = ASPxCheckBoxPHCDiscountSalary.Checked;
        reasonDto.JustifiedAbsences = ASPxCheckBoxPHCjustify.Checked;
        reasonDto.DiscountMealAllowance = ASPxCheckBoxPHCdiscountMeal.Checked;
        reasonDto.CountBalanceReport = ASPxCheckBoxCountPositiveValue.Checked;
        reasonDto.DiscountBalanceReport = ASPxCheckBoxNegativeReport.Checked;
        reasonDto.CountToEffectiveHours = ASPxCheckBoxIsentWeek.Checked;
        reasonDto.DiscountFromCompensatoryBreak = ASPxCheckBoxDiscountCompensatory.Checked;
        reasonDto.IsExported = ASPxCheckBoxAbsenceExportIntegration.Checked;
        reasonDto.BackColorYellowExportGerhup = ASPxCheckBoxBackColorYellowExportGerhup.Checked ? 1 : 0;
        reasonDto.AlertsWhenMovements = ASPxCheckBoxAlertsWhenMovements.Checked ? 1 : 0;
        reasonDto.DifferentColorsWhenMovements = ASPxCheckBoxDifferentColorsWhenMovements.Checked ? 1 : 0;
        reasonDto.AllowEditHours = ASPxCheckBoxAllowEditHours.Checked;
        reasonDto.StandardReason = ASPxCheckBoxStandardReason.Checked;
        reasonDto.NumberOfApprovalsRequired = Convert.ToInt32(ASPxSpinEditNumberOfApprovalsRequired.Value);
        reasonDto.AllSuperiorLevels = ASPxCheckBoxAllSuperiorLevels.Checked;
        reasonDto.DiscountFromVacationsNextYear = ASPxCheckBoxDiscountOneHolidayNextYear.Checked ? 1 : 0;
        reasonDto.ShowInVacations = ASPxCheckBoxAbsenceHolidayMap.Checked ? 1 : 0;
        // Approval by all levels stores an empty string. Otherwise the selected values are joined
        // with commas and no spaces, for example "1,3", and if nothing is selected the result is
        // also an empty string.
        if (!ASPxCheckBoxAllSuperiorLevels.Checked)
        {
            DevExpress.Web.ASPxListBox listBox = (DevExpress.Web.ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
            reasonDto.CustomApprovalLevels = string.Join(",", listBox.Items.Where(item => item.Selected).Select(item => item.Value.ToString()));
        }
        else
        {
            reasonDto.CustomApprovalLevels = string.Empty;
        }
        reasonDto.MinDurationMinutes = Convert.ToInt32(ASPxSpinEditMinDurationMinutes.Value);
        reasonDto.MaxDurationMinutes = Convert.ToInt32(ASPxSpinEditMaxDurationMinutes.Value);
        reasonDto.GroupOnExport = ASPxCheckBoxGroupOnExport.Checked;
        reasonDto.ExportedInDays = ASPxCheckBoxExportedInDays.Checked;
        reasonDto.DeleteVacationDay = ASPxCheckBoxdeleteVacationDay.Checked;
        reasonDto.MandatoryAddJustificationDocument = ASPxCheckBoxmandatoryAddJustificationDocument.Checked;
        reasonDto.AbsenceTimeIsAddedToTheEffectiveHoursColumn = ASPxCheckBoxabsenceTimeIsAddedToTheEffectiveHoursColumn.Checked;
        reasonDto.AddAbsencesOnHolidaysIfHaveSchedule = ASPxCheckBoxaddAbsencesOnHolidaysIfHaveSchedule.Checked;
        reasonDto.CountAsDayOff = ASPxCheckBoxcountAsDayOff.Checked;
    }

    /// <summary>
    /// Fills the page's lookup controls. It binds the four colour combos to ColorsList with White
    /// or Blue defaults, paints each combo with its selected colour, fills the contingent
    /// checklist, and builds the approval-level list from 1 up to the highest superior level with
    /// every level selected.
    /// </summary>
    private void LoadAllAuxiliarItems()
    {
        string pCode = "";
        ASPxComboBoxColor.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ColorsList;
        ASPxComboBoxColor.DataBind();
        ASPxComboBoxColor.Value = "White";

        ASPxComboBoxTextColor.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ColorsList;
        ASPxComboBoxTextColor.DataBind();
        ASPxComboBoxTextColor.Value = "Blue";

        ASPxComboBoxBackColorWhenMovements.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ColorsList;
        ASPxComboBoxBackColorWhenMovements.DataBind();
        ASPxComboBoxBackColorWhenMovements.Value = "White";

        ASPxComboBoxTextColorWhenMovements.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ColorsList;
        ASPxComboBoxTextColorWhenMovements.DataBind();
        ASPxComboBoxTextColorWhenMovements.Value = "Blue";

        // Each combo's background takes the colour named by its selected item, so the combo itself
        // shows the chosen colour.
        ASPxComboBoxColor.BackColor = System.Drawing.Color.FromName(ASPxComboBoxColor.SelectedItem.ToString());
        ASPxComboBoxTextColor.BackColor = System.Drawing.Color.FromName(ASPxComboBoxTextColor.SelectedItem.ToString());
        ASPxComboBoxBackColorWhenMovements.BackColor = System.Drawing.Color.FromName(ASPxComboBoxBackColorWhenMovements.SelectedItem.ToString());
        ASPxComboBoxTextColorWhenMovements.BackColor = System.Drawing.Color.FromName(ASPxComboBoxTextColorWhenMovements.SelectedItem.ToString());
        UpdatePreviewColors();
        UpdatePreviewColorsWhenMovements();

        // Contingents are added only when the list is still empty, so calling this again does not
        // create duplicate items.
        if (ASPxCheckBoxList1.Items.IsEmpty)
        {
            foreach (ContingentDto kvp in TimeTrackLogic.Logic.AuxiliarTables.Contingents)
            {
                ASPxCheckBoxList1.Items.Add(kvp.Name, kvp.IdContingent);
            }
        }
        ASPxCheckBoxList1.TextField = "Name";
        ASPxCheckBoxList1.ValueField = "IdContingent";
        ASPxCheckBoxList1.DataBind();

        DevExpress.Web.ASPxListBox listBox = (DevExpress.Web.ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        // The level list is built only when the control is found inside the dropdown. Otherwise
        // the dropdown text and list are left as they are.
        if (listBox != null)
        {
            listBox.Items.Clear();
            DataTable dataSource = new DataTable();
            dataSource.Columns.Add("id", typeof(string));
            dataSource.Columns.Add("name", typeof(string));

            // Rows run from 1 to maxLvl. For example, maxLvl 3 gives ids "1", "2" and "3", each
            // named by the Level resource followed directly by the number. A value of 0 or less
            // gives an empty list and empty dropdown text.
            int maxLvl = TimeTrackLogic.Logic.Database.GetMaxEmployeeSuperior();

            for (int i = 0; i < maxLvl; i++)
            {
                dataSource.Rows.Add(i + 1, Resx.Level + (i + 1));
                pCode += pCode == "" ? Resx.Level + (i + 1) : ", " + Resx.Level + (i + 1);
            }
            ASPxDropDownEdit1.Text = pCode;
            listBox.DataSource = dataSource;
            listBox.ValueField = "id";
            listBox.TextField = "name";
            listBox.DataBind();
            // Every level starts selected, and the dropdown text set above lists all of them.
            // BindDetails narrows the selection later for a reason that has custom levels.
            listBox.SelectAll();
        }
    }

    #endregion Functions

    #region Save
    /// <summary>
    /// Saves the reason. The permission check is repeated because a postback does not pass through
    /// the first-load branch of Page_Load. Validation stops at the first failing rule with an error
    /// alert that names no target page.
    /// </summary>
    protected void Button2_Click(object sender, EventArgs e)
    {
        bool pNew = Request.QueryString["idReasons"] == null;
        if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsReasonListNew) && pNew)
            || (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsReasonListUpdate) && !pNew))
        {
            ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
            return;
        }

        // Only an exactly empty name is rejected, so a name of spaces passes. The hidden error
        // label next to the field is also made visible.
        if (string.Compare(ASPxTextBoxName.Text, string.Empty) == 0)
        {
            ShowAlertBox(Resx.PleaseFillOutTheFieldOfAssignmentName, "Error", "");
            ASPxLabelErroNome.Visible = true;
            return;
        }
        // The day maximum must not be below the day minimum. For example, min 5 and max 3 is
        // rejected, while min 5 and max 5 passes. Null spin values count as 0.
        if (Convert.ToInt32(ASPxSpinEdit1.Value) < Convert.ToInt32(ASPxSpinEditHourPackageMinDayMinutes.Value))
        {
            ShowAlertBox(Resx.ValueOfMaxLengthCannotBeLessMinimum, "Error", "");
            return;
        }

        // The same rule applies to the minute fields, and it uses the same resource message.
        if (Convert.ToInt32(ASPxSpinEditMaxDurationMinutes.Value) < Convert.ToInt32(ASPxSpinEditMinDurationMinutes.Value))
        {
            ShowAlertBox(Resx.ValueOfMaxLengthCannotBeLessMinimum, "Error", "");
            return;
        }

        // For an edit, Guid.Parse throws a FormatException if the query-string id is malformed. A
        // valid id is looked up in the in-memory ReasonList, as on first load.
        ReasonDto reasonDto = pNew ? new ReasonDto() : TimeTrackLogic.Logic.EmployeeDetails.ReasonList.FirstOrDefault(x => x.IdReasons == Guid.Parse(Request.QueryString["idReasons"]));

        GetReasonFromForm(reasonDto);

        bool success;
        // New reasons go through AddReasonDto and existing ones through UpdateReasonDto. The
        // boolean result decides which alert is shown and whether the link rows are touched.
        if (pNew)
        {
            success = TimeTrackLogic.Logic.Database.AddReasonDto(reasonDto);
        }
        else
        {
            success = TimeTrackLogic.Logic.Database.UpdateReasonDto(reasonDto);
        }


        if (success)
        {
            if (pNew)
            {
                // A new reason is added to both in-memory lists, and each list is sorted again by
                // Name with string.CompareTo. The name-not-empty check above guarantees that Name
                // is not empty.
                TimeTrackLogic.Logic.AuxiliarTables.Reasons.Add(reasonDto);
                TimeTrackLogic.Logic.AuxiliarTables.Reasons.Sort((ReasonDto x, ReasonDto y) =>
                                              x.Name.CompareTo(y.Name));
                TimeTrackLogic.Logic.EmployeeDetails.ReasonList.Add(reasonDto);
                TimeTrackLogic.Logic.EmployeeDetails.ReasonList.Sort((ReasonDto x, ReasonDto y) =>
                                                                        x.Name.CompareTo(y.Name));

            }
            else
            {
                ReasonDto pFind = TimeTrackLogic.Logic.AuxiliarTables.Reasons.FirstOrDefault(r => r.IdReasons == reasonDto.IdReasons);
                if (pFind != null)
                {
                    SharedUtils.DeepClone(reasonDto);
                }

            }
            // Collects the ticked contingents as Guids. Each item value is parsed with Guid.Parse,
            // so every value must be a valid Guid string.
            var listItemsIdentifiers = new HashSet<Guid>(ASPxCheckBoxList1.Items.Where(item => item.Selected).Select(item => Guid.Parse(item.Value.ToString())));


            // The set is built from the contingent links currently stored for this reason, so the
            // add and remove lists below are computed against a fresh database read.
            List<ReasonContingentDto> storedReasonContingents = pNew ? new List<ReasonContingentDto>() : (TimeTrackLogic.Logic.Database.GetReasonContingentListDtoByReason(reasonDto.IdReasons) ?? new List<ReasonContingentDto>());
            // A new reason starts with no stored links, so every ticked contingent is added.
            var reasonContingentIdentifiers = new HashSet<Guid>(storedReasonContingents.Select(reasonContingent => reasonContingent.IdContingent));


            // Set differences give the changes. For example, stored {A, B} and ticked {B, C} adds
            // C, removes A and leaves B untouched.
            var reasonContingentsToAdd = listItemsIdentifiers.Except(reasonContingentIdentifiers);
            var reasonContingentsToRemove = reasonContingentIdentifiers.Except(listItemsIdentifiers);


            // Each new link is written with its own call, carrying the contingent id and this
            // reason's IdReasons.
            foreach (var reasonContingent in reasonContingentsToAdd)
            {
                TimeTrackLogic.Logic.Database.AddReasonContingentDto(new ReasonContingentDto
                {
                    IdContingent = reasonContingent,
                    IdReasons = reasonDto.IdReasons
                });
            }

            foreach (var id in reasonContingentsToRemove)
            {
                // The delete call needs the link's own IdReasonsContingent rather than the
                // contingent id, so the matching entry is looked up in the stored list.
                var contingentToRemove = storedReasonContingents.FirstOrDefault(r => r.IdContingent == id);
                if (contingentToRemove != null)
                {
                    TimeTrackLogic.Logic.Database.DeleteReasonContingentDto(contingentToRemove.IdReasonsContingent);
                }
            }


            // Both success alerts redirect to the reason list.
            if (pNew)
            {
                ShowAlertBox(Resx.ReasonCreatedSuccessfully, "Success", "ReasonList.aspx");
            }
            else
            {
                ShowAlertBox(Resx.ReasonUpdatedSuccessfully, "Success", "ReasonList.aspx");
            }

        }
        else
        {
            // Failure alerts name no target page, and the form's values remain in the controls.
            if (pNew)
            {
                ShowAlertBox(Resx.ErrorAddReason, "Error", "");
            }
            else
            {
                ShowAlertBox(Resx.ErrorUpdatingReason, "Error", "");
            }
        }
    }
    #endregion Save

    #region Events

    /// <summary>
    /// Returns to the reason list without saving anything.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("ReasonList.aspx");
    }

    /// <summary>
    /// Only the enabled state follows the checkbox. Existing ticks are kept, and the save handler
    /// still reads them.
    /// </summary>
    protected void ASPxCheckBoxNeedContingent_CheckedChanged(object sender, EventArgs e)
    {
        ASPxCheckBoxList1.Enabled = ASPxCheckBoxNeedContingent.Checked;
    }

    /// <summary>
    /// Keeps exactly one of work days and calendar days checked. Checking this box clears calendar
    /// days, and unchecking it checks calendar days.
    /// </summary>
    protected void ASPxCheckBoxDaysWork_CheckedChanged(object sender, EventArgs e)
    {
        if (ASPxCheckBoxDaysWork.Checked)
        {
            if (ASPxCheckBoxDaysCalendar.Checked)
                ASPxCheckBoxDaysCalendar.Checked = false;
        }
        else
        {
            if (!ASPxCheckBoxDaysCalendar.Checked)
                ASPxCheckBoxDaysCalendar.Checked = true;
        }
    }

    /// <summary>
    /// Mirrors the work-days handler, so through these two handlers the pair always ends with one
    /// box checked.
    /// </summary>
    protected void ASPxCheckBoxDaysCalendar_CheckedChanged(object sender, EventArgs e)
    {
        if (ASPxCheckBoxDaysCalendar.Checked)
        {
            if (ASPxCheckBoxDaysWork.Checked)
                ASPxCheckBoxDaysWork.Checked = false;
        }
        else
        {
            if (!ASPxCheckBoxDaysWork.Checked)
                ASPxCheckBoxDaysWork.Checked = true;
        }
    }

    /// <summary>
    /// Positive and negative balance counting exclude each other. Checking one clears the other,
    /// but unchecking one leaves the other alone, so both can end up unchecked.
    /// </summary>
    protected void ASPxCheckBoxCountPositiveValue_CheckedChanged(object sender, EventArgs e)
    {
        if (ASPxCheckBoxCountPositiveValue.Checked == true)
        {
            ASPxCheckBoxNegativeReport.Checked = false;
        }
    }

    /// <summary>
    /// Counterpart of the positive-balance handler. Checking this box clears the positive-balance
    /// box.
    /// </summary>
    protected void ASPxCheckBoxNegativeReport_CheckedChanged(object sender, EventArgs e)
    {
        if (ASPxCheckBoxNegativeReport.Checked == true)
        {
            ASPxCheckBoxCountPositiveValue.Checked = false;
        }
    }

    /// <summary>
    /// Each colour handler paints its combo with the newly chosen colour and redraws the preview it
    /// belongs to.
    /// </summary>
    protected void ASPxComboBoxColor_SelectedIndexChanged(object sender, EventArgs e)
    {
        ASPxComboBoxColor.BackColor = System.Drawing.Color.FromName(ASPxComboBoxColor.SelectedItem.ToString());
        UpdatePreviewColors();
    }

    protected void ASPxComboBoxTextColor_SelectedIndexChanged(object sender, EventArgs e)
    {
        ASPxComboBoxTextColor.BackColor = System.Drawing.Color.FromName(ASPxComboBoxTextColor.SelectedItem.ToString());
        UpdatePreviewColors();
    }
    protected void ASPxComboBoxBackColorWhenMovements_SelectedIndexChanged(object sender, EventArgs e)
    {
        ASPxComboBoxBackColorWhenMovements.BackColor = System.Drawing.Color.FromName(ASPxComboBoxBackColorWhenMovements.SelectedItem.ToString());
        UpdatePreviewColorsWhenMovements();
    }

    protected void ASPxComboBoxTextColorWhenMovements_SelectedIndexChanged(object sender, EventArgs e)
    {
        ASPxComboBoxTextColorWhenMovements.BackColor = System.Drawing.Color.FromName(ASPxComboBoxTextColorWhenMovements.SelectedItem.ToString());
        UpdatePreviewColorsWhenMovements();
    }

    /// <summary>
    /// Redraws the normal preview only when both colour names are non-empty, and it also refreshes
    /// the preview text. If reading the names throws, the preview falls back to White on Blue, the
    /// same defaults LoadAllAuxiliarItems selects.
    /// </summary>
    private void UpdatePreviewColors()
    {
        if (!string.IsNullOrEmpty(ASPxComboBoxColor.Text) && !string.IsNullOrEmpty(ASPxComboBoxTextColor.Text))
        {
            try
            {
                System.Drawing.Color backColor = System.Drawing.Color.FromName(ASPxComboBoxColor.Text);
                System.Drawing.Color textColor = System.Drawing.Color.FromName(ASPxComboBoxTextColor.Text);

                ASPxTextBoxPreview.BackColor = backColor;
                ASPxTextBoxPreview.ForeColor = textColor;

                UpdatePreviewText();
            }
            catch
            {
                ASPxTextBoxPreview.BackColor = System.Drawing.Color.White;
                ASPxTextBoxPreview.ForeColor = System.Drawing.Color.Blue;
            }
        }
    }

    /// <summary>
    /// Same as UpdatePreviewColors, but for the preview used when movements exist. It is driven by
    /// the two when-movements combos.
    /// </summary>
    private void UpdatePreviewColorsWhenMovements()
    {
        if (!string.IsNullOrEmpty(ASPxComboBoxBackColorWhenMovements.Text) && !string.IsNullOrEmpty(ASPxComboBoxTextColorWhenMovements.Text))
        {
            try
            {
                System.Drawing.Color backColorWhenMovements = System.Drawing.Color.FromName(ASPxComboBoxBackColorWhenMovements.Text);
                System.Drawing.Color textColorWhenMovements = System.Drawing.Color.FromName(ASPxComboBoxTextColorWhenMovements.Text);

                ASPxTextBoxPreviewWhenMovements.BackColor = backColorWhenMovements;
                ASPxTextBoxPreviewWhenMovements.ForeColor = textColorWhenMovements;

                UpdatePreviewText();
            }
            catch
            {
                ASPxTextBoxPreviewWhenMovements.BackColor = System.Drawing.Color.White;
                ASPxTextBoxPreviewWhenMovements.ForeColor = System.Drawing.Color.Blue;
            }
        }
    }

    /// <summary>
    /// Name and abbreviation edits redraw both previews through UpdatePreviewText.
    /// </summary>
    protected void ASPxTextBoxName_TextChanged(object sender, EventArgs e)
    {
        UpdatePreviewText();
    }
    protected void ASPxTextBoxabbreviation_TextChanged(object sender, EventArgs e)
    {
        UpdatePreviewText();
    }
    /// <summary>
    /// Builds "abbreviation - name" for both previews and fills any empty part with its
    /// placeholder. For example, abbreviation "FJ" with an empty name gives "FJ - Nome", and both
    /// parts empty leave the full placeholder text.
    /// </summary>
    private void UpdatePreviewText()
    {
        string previewText = "Abreviatura - Nome";

        if (!string.IsNullOrEmpty(ASPxTextBoxabbreviation.Text) && !string.IsNullOrEmpty(ASPxTextBoxName.Text))
        {
            previewText = ASPxTextBoxabbreviation.Text + " - " + ASPxTextBoxName.Text;
        }
        else if (!string.IsNullOrEmpty(ASPxTextBoxabbreviation.Text))
        {
            previewText = ASPxTextBoxabbreviation.Text + " - Nome";
        }
        else if (!string.IsNullOrEmpty(ASPxTextBoxName.Text))
        {
            previewText = "Abreviatura - " + ASPxTextBoxName.Text;
        }

        ASPxTextBoxPreview.Text = previewText;
        ASPxTextBoxPreviewWhenMovements.Text = previewText;
    }



    #endregion  Events
}
