/*
 * Turns attendance events into follow-up work stored through `_logic.DbMethods`. It queues alert
 * emails and SMS messages for an employee, the employee's superiors and fixed recipients, and
 * writes system audit rows with text in four languages. It also recalculates yearly vacation
 * usage, flags days with an odd number of movements, and converts pending task readings into
 * movements. When a movement rejected outside the schedule leaves a gap, it creates the missing
 * schedule movement. All methods share the `_logic` context for database access, global parameters
 * and the current user. Every method except `GetColorForCell` catches its own exceptions and logs
 * them through `Shared.Log`, without rethrowing; the message has a client-id prefix when
 * `_logic.UseCloud` is set.
 */
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Web;
using time.track.logic.Dtos;
using time.track.utils;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Calls `MailBox` first, then loads the alert configuration rows for this employee and
        /// alert type, plus the employee row. For each configuration row it renders subject and
        /// body templates with `Utils.replaceStringTemplates` and hands them to
        /// `AddAlertsEmail`/`AddAlertsSMS`. Three independent recipient groups are handled in
        /// order: the employee, the superiors, and the fixed addresses or numbers stored on the
        /// row. Any exception stops the remaining rows, but records already added stay in place.
        /// </summary>
        public void needToSendAlert(string idEmployee, string idAlertsType, DateTime occurrenceDate, string movimentFailure,
                                    string alertLimit, string hoursTotal, string daysTotal, string documentType, string idGeneral, string strApprovedDeleted, string urlPath, string listOfDates, string timetrackPortalURL, string absencesVacationsMovements = "", string reasonName = "", int expenseLevel = -1)
        {
            try
            {
                // Runs before the configuration lookup, so it happens even when no alert rows
                // exist for this type.
                MailBox(idEmployee, idAlertsType, occurrenceDate, strApprovedDeleted);

                DataTable dtAlerts = _logic.DbMethods.getEmployeesAlertsByEmployeeAndType(idEmployee, idAlertsType);
                if (dtAlerts != null && dtAlerts.Rows.Count > 0)
                {
                    // The employee row supplies both the template data and the employee's own
                    // contact details; without it no alert row is processed at all.
                    DataTable dtE = _logic.DbMethods.getEmployee(idEmployee, true);
                    if (dtE != null && dtE.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtAlerts.Rows.Count; i++)
                        {
                            // Subject and body are rendered once and reused by both channels. The
                            // SMS text is the rendered body, not the subject.
                            if (Convert.ToBoolean(dtAlerts.Rows[i]["sendToEmployees"]) || Convert.ToBoolean(dtAlerts.Rows[i]["sendToEmployeesSMS"]))
                            {
                                string strEmployeeEmailSubject = Utils.replaceStringTemplates(dtE, dtAlerts.Rows[i]["employeesSubjectTemplate"].ToString(), occurrenceDate, movimentFailure, alertLimit, hoursTotal, daysTotal, documentType, null, strApprovedDeleted, urlPath, "", listOfDates, timetrackPortalURL, string.Empty, absencesVacationsMovements, "", "", "", "", "", "", reasonName);
                                string strEmployeeEmailBody = Utils.replaceStringTemplates(dtE, dtAlerts.Rows[i]["employeesBodyTemplate"].ToString(), occurrenceDate, movimentFailure, alertLimit, hoursTotal, daysTotal, documentType, null, strApprovedDeleted, urlPath, "", listOfDates, timetrackPortalURL, string.Empty, absencesVacationsMovements, "", "", "", "", "", "", reasonName);

                                if (Convert.ToBoolean(dtAlerts.Rows[i]["sendToEmployees"]))
                                {
                                    string sendtoemail = dtE.Rows[0]["companyEmail"].ToString();
                                    if (sendtoemail == "" || sendtoemail.Length < 6) sendtoemail = dtE.Rows[0]["personalEmail"].ToString();
                                    if (sendtoemail != "" && sendtoemail.Length >= 6)
                                    {
                                        _logic.DbMethods.AddAlertsEmail(dtAlerts.Rows[i]["idEmployeesAlerts"].ToString(), sendtoemail, strEmployeeEmailSubject, strEmployeeEmailBody, "", false, false, Convert.ToBoolean(dtAlerts.Rows[i]["mergeEmailsIntoOne"]));
                                    }
                                }
                                if (Convert.ToBoolean(dtAlerts.Rows[i]["sendToEmployeesSMS"]))
                                {
                                    // Uses the same fallback and 6-character minimum as the email
                                    // address, applied to the mobile numbers.
                                    string sendtomobile = dtE.Rows[0]["companyMobilePhone"].ToString();
                                    if (sendtomobile == "" || sendtomobile.Length < 6) sendtomobile = dtE.Rows[0]["personalMobilePhone"].ToString();
                                    if (sendtomobile != "" && sendtomobile.Length >= 6)
                                    {
                                        _logic.DbMethods.AddAlertsSMS(dtAlerts.Rows[i]["idEmployeesAlerts"].ToString(), sendtomobile, strEmployeeEmailBody, false);
                                    }
                                }
                            }
                            if (Convert.ToBoolean(dtAlerts.Rows[i]["sendToSuperior"]) || Convert.ToBoolean(dtAlerts.Rows[i]["sendToSuperiorSMS"]))
                            {

                                // Turns a semicolon list such as "id1;id2;" into "id1','id2". The
                                // trailing semicolon is dropped first so no empty item appears.
                                // The parameter itself is overwritten, so later alert rows find no
                                // ";" and skip this step.
                                if (idGeneral.Contains(";"))
                                {
                                    if (idGeneral.EndsWith(";"))
                                    {
                                        idGeneral = idGeneral.Remove(idGeneral.Length - 1);
                                    }
                                    idGeneral = idGeneral.Replace(";", "','");
                                }
                                DataTable dt = _logic.DbMethods.GetEmployeeSuperior(idEmployee);
                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    DataTable dtApprovals = null;
                                    // Superior filtering by approval level applies only when
                                    // `ApprovalByLevels` and `ApprovalLevelUp` are both on,
                                    // `idGeneral` is not empty, and the alert type is not one of
                                    // the two excluded ids.
                                    if (_logic.Parameters.ParametersDto.ApprovalByLevels && _logic.Parameters.ParametersDto.ApprovalLevelUp && idGeneral != "" && (idAlertsType != "08d8268f-7d1f-4cc5-9380-0238302a9f47" && idAlertsType != "08d8268f-7d1f-4cc5-9380-0238302a9f48"))
                                    {
                                        dtApprovals = _logic.DbMethods.GetApprovalsById(idGeneral);
                                        if (dtApprovals != null && dtApprovals.Rows.Count > 0)
                                        {
                                            string strType = dtApprovals.Rows[0]["typeOfApproval"].ToString();
                                            // Only the first approval row's `typeOfApproval` is
                                            // checked. If level approval is switched off for that
                                            // type, `dtApprovals` is cleared and every superior
                                            // passes this stage.
                                            if ((strType == "vacations" && !_logic.Parameters.ParametersDto.ApprovalByLevelsVacations) || (strType == "absences" && !_logic.Parameters.ParametersDto.ApprovalByLevelsAbsences)
                                                || (strType == "moviments" && !_logic.Parameters.ParametersDto.ApprovalByLevelsMoviments) || (strType == "extraHours" && !_logic.Parameters.ParametersDto.ApprovalByLevelsExtraHours))
                                            {
                                                dtApprovals = null;
                                            }
                                        }
                                    }
                                    // Superior templates are rendered once per alert row, before
                                    // the superiors are walked.
                                    string strSuperiorEmailSubject = Utils.replaceStringTemplates(dtE, dtAlerts.Rows[i]["superiorSubjectTemplate"].ToString(), occurrenceDate, movimentFailure, alertLimit, hoursTotal, daysTotal, documentType, null, strApprovedDeleted, urlPath, "", listOfDates, timetrackPortalURL, string.Empty, absencesVacationsMovements, "", "", "", "", "", "", reasonName);
                                    string strSuperiorEmailBody = Utils.replaceStringTemplates(dtE, dtAlerts.Rows[i]["superiorBodyTemplate"].ToString(), occurrenceDate, movimentFailure, alertLimit, hoursTotal, daysTotal, documentType, null, strApprovedDeleted, urlPath, "", listOfDates, timetrackPortalURL, string.Empty, absencesVacationsMovements, "", "", "", "", "", "", reasonName);
                                    // Collects the addresses of every qualifying superior as a
                                    // semicolon-separated list, so a single email goes to all of
                                    // them after the loop. SMS messages, by contrast, are added
                                    // one per superior inside the loop.
                                    string sendtoemail = "";
                                    for (int j = 0; j < dt.Rows.Count; j++)
                                    {
                                        bool canSendAlert = true;
                                        // With approvals loaded, a superior qualifies only if its
                                        // level is exactly one above some approval's
                                        // `levelOfApproval`. For example, an approval at level 1
                                        // lets only level-2 superiors through.
                                        if (dtApprovals != null)
                                        {
                                            canSendAlert = false;
                                            foreach (DataRow dr in dtApprovals.Rows)
                                            {
                                                if (Convert.ToInt32(dt.Rows[j]["level"]) == (Convert.ToInt32(dr["levelOfApproval"]) + 1))
                                                {
                                                    canSendAlert = true;
                                                    break;
                                                }
                                            }
                                        }
                                        // For this one alert type with a non-negative
                                        // `expenseLevel`, the earlier result is replaced outright.
                                        // Only superiors at `expenseLevel + 1` qualify;
                                        // `expenseLevel` 0 selects level 1.
                                        if (_logic.Parameters.ParametersDto.ApprovalByLevels && _logic.Parameters.ParametersDto.ApprovalLevelUp && idAlertsType == "08d8268f-7d1f-4cc5-9380-0238302a9f47" && expenseLevel >= 0)
                                        {
                                            if (Convert.ToInt32(dt.Rows[j]["level"]) == expenseLevel + 1)
                                            {
                                                canSendAlert = true;
                                            }
                                            else
                                            {
                                                canSendAlert = false;
                                            }
                                        }
                                        if (canSendAlert)
                                        {
                                            // `typeOfLevel` is read as a set of the digits 0 to 3.
                                            // A superior whose value contains none of them is
                                            // skipped by the `continue` below. One containing all
                                            // four receives every alert type.
                                            string lvlAlert = dt.Rows[j]["typeOfLevel"].ToString();

                                            if (lvlAlert.Contains("0") || lvlAlert.Contains("1") || lvlAlert.Contains("2") || lvlAlert.Contains("3"))
                                            {
                                                if (lvlAlert.Contains("0") && lvlAlert.Contains("1") && lvlAlert.Contains("2") && lvlAlert.Contains("3"))
                                                {
                                                    // Ok
                                                }
                                                else
                                                {
                                                    // For the listed alert types, each type maps to one
                                                    // digit, and every listed type has a mapping. The
                                                    // superior is kept only if its `typeOfLevel`
                                                    // contains that digit. For example, with
                                                    // `typeOfLevel` "13", a type mapped to "1" is sent
                                                    // and a type mapped to "2" is not. Types outside the
                                                    // list keep `canSendAlert` true.
                                                    if (idAlertsType == "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc" || idAlertsType == "9b2888f4-b719-4c9c-9201-3964eab4e3e6" || idAlertsType == "48dedf33-5a46-4842-a112-01c15a3f46bb"
                                                        || idAlertsType == "c843159b-7162-46b3-93fa-6620b5e95190" || idAlertsType == "6534b33a-e945-432a-90fa-645669c3eb03" || idAlertsType == "520c60be-a294-4a5d-a37a-e2b20fafb567"
                                                         || idAlertsType == "08d8268f-7d1f-4cc5-9380-0238302a9f21" || idAlertsType == "08d8268f-7d1f-4cc5-9380-0238302a9f47" || idAlertsType == "08d8268f-7d1f-4cc5-9380-0238302a9f48")
                                                    {
                                                        canSendAlert = false;
                                                        string lvl = "";
                                                        if (idAlertsType == "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc" || idAlertsType == "c843159b-7162-46b3-93fa-6620b5e95190")
                                                            lvl = "0";
                                                        else if (idAlertsType == "48dedf33-5a46-4842-a112-01c15a3f46bb" || idAlertsType == "520c60be-a294-4a5d-a37a-e2b20fafb567" || idAlertsType == "08d8268f-7d1f-4cc5-9380-0238302a9f21")
                                                            lvl = "1";
                                                        else if (idAlertsType == "9b2888f4-b719-4c9c-9201-3964eab4e3e6" || idAlertsType == "6534b33a-e945-432a-90fa-645669c3eb03")
                                                            lvl = "2";
                                                        else if (idAlertsType == "08d8268f-7d1f-4cc5-9380-0238302a9f48" || idAlertsType == "08d8268f-7d1f-4cc5-9380-0238302a9f47")
                                                            lvl = "3";

                                                        if (lvl != "")
                                                        {

                                                            if (lvlAlert.Contains(lvl))
                                                            {
                                                                canSendAlert = true;
                                                            }
                                                            else
                                                            {
                                                                canSendAlert = false;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                continue;
                                            }


                                        }
                                        if (canSendAlert)
                                        {
                                            if (Convert.ToBoolean(dtAlerts.Rows[i]["sendToSuperior"]))
                                            {
                                                // Superior contacts use the same
                                                // company-then-personal fallback and the 6-character
                                                // minimum as the employee's contacts.
                                                string sendtoEmail = dt.Rows[j]["companyEmail"].ToString();
                                                if (sendtoEmail == "" || sendtoEmail.Length < 6) sendtoEmail = dt.Rows[j]["personalEmail"].ToString();
                                                if (sendtoEmail != "" && sendtoEmail.Length >= 6)
                                                {
                                                    sendtoemail += sendtoEmail + ";";
                                                }
                                            }
                                            if (Convert.ToBoolean(dtAlerts.Rows[i]["sendToSuperiorSMS"]))
                                            {
                                                string sendtomobile = dt.Rows[j]["companyMobilePhone"].ToString();
                                                if (sendtomobile == "" || sendtomobile.Length < 6) sendtomobile = dt.Rows[j]["personalMobilePhone"].ToString();
                                                if (sendtomobile != "" && sendtomobile.Length >= 6)
                                                {
                                                    _logic.DbMethods.AddAlertsSMS(dtAlerts.Rows[i]["idEmployeesAlerts"].ToString(), sendtomobile, strSuperiorEmailBody, false);
                                                }
                                            }
                                        }
                                    }
                                    // Adds nothing when no superior qualified or none had a usable
                                    // address.
                                    if (sendtoemail != "")
                                    {
                                        _logic.DbMethods.AddAlertsEmail(dtAlerts.Rows[i]["idEmployeesAlerts"].ToString(), sendtoemail, strSuperiorEmailSubject, strSuperiorEmailBody, "", false, false, Convert.ToBoolean(dtAlerts.Rows[i]["mergeEmailsIntoOne"]));
                                    }
                                }
                            }
                            // Fixed recipients receive the superior templates, not the employee
                            // ones.
                            if (dtAlerts.Rows[i]["sendToSpecificEmail"].ToString() != "" || dtAlerts.Rows[i]["sendToSpecificSMS"].ToString() != "")
                            {
                                string strSpecificEmailSubject = Utils.replaceStringTemplates(dtE, dtAlerts.Rows[i]["superiorSubjectTemplate"].ToString(), occurrenceDate, movimentFailure, alertLimit, hoursTotal, daysTotal, documentType, null, strApprovedDeleted, urlPath, "", listOfDates, timetrackPortalURL, string.Empty, absencesVacationsMovements, "", "", "", "", "", "", reasonName);
                                string strSpecificEmailBody = Utils.replaceStringTemplates(dtE, dtAlerts.Rows[i]["superiorBodyTemplate"].ToString(), occurrenceDate, movimentFailure, alertLimit, hoursTotal, daysTotal, documentType, null, strApprovedDeleted, urlPath, "", listOfDates, timetrackPortalURL, string.Empty, absencesVacationsMovements, "", "", "", "", "", "", reasonName);

                                if (dtAlerts.Rows[i]["sendToSpecificEmail"].ToString() != "")
                                {
                                    // The stored address string is passed through as is, with no
                                    // length check or splitting.
                                    _logic.DbMethods.AddAlertsEmail(dtAlerts.Rows[i]["idEmployeesAlerts"].ToString(), dtAlerts.Rows[i]["sendToSpecificEmail"].ToString(), strSpecificEmailSubject, strSpecificEmailBody, "", false, false, Convert.ToBoolean(dtAlerts.Rows[i]["mergeEmailsIntoOne"]));
                                }
                                if (dtAlerts.Rows[i]["sendToSpecificSMS"].ToString() != "")
                                {
                                    // Each non-empty number gets its own SMS; for example
                                    // "911;922;" produces two messages and ignores the empty item
                                    // after the last semicolon.
                                    foreach (string sendtomobile in dtAlerts.Rows[i]["sendToSpecificSMS"].ToString().Split(';'))
                                    {
                                        if (sendtomobile != "")
                                        {
                                            _logic.DbMethods.AddAlertsSMS(dtAlerts.Rows[i]["idEmployeesAlerts"].ToString(), sendtomobile, strSpecificEmailBody, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "Error process alert: ", ex);
            }
        }
        /// <summary>
        /// Converts the enum value to its name and delegates to the string overload.
        /// </summary>
        public void addSystemAudit(string oid, string descriptionPT, string descriptionEN, string descriptionFR, string descriptionES, string user, SystemAuditOrigin app)
        {
            addSystemAudit(oid, descriptionPT, descriptionEN, descriptionFR, descriptionES, user, app.ToString());
        }
        /// <summary>
        /// Records one audit row. The `oid` selects a resource key, and each language's resource
        /// string is used as a format string with the matching description as its argument. Calls
        /// made for this single user id return without writing anything.
        /// </summary>
        public void addSystemAudit(string oid, string descriptionPT, string descriptionEN, string descriptionFR, string descriptionES, string user, string app = "Portal")
        {
            try
            {
                if (user == "4a4ba34f-3395-4544-843c-db227dd9c1fc")
                {
                    return;
                }
                // An `oid` outside the switch leaves `rn` empty. That empty key is then passed to
                // the resource lookup.
                string rn = "";
                switch (oid)
                {
                    case "4a6e396f-1d89-4f5d-b315-097aa408b859":
                        rn = "SystemAuditAction";
                        break;
                    case "4a6e396f-1d89-4f5d-b315-097aa408b850":
                        rn = "SystemAuditAppStart";
                        break;
                    case "4a6e396f-1d89-4f5d-b315-097aa408b851":
                        rn = "SystemAuditAppClose";
                        break;
                    case "4a6e396f-1d89-4f5d-b315-097aa408b852":
                        rn = "SystemAuditUserLogin";
                        break;
                    case "4a6e396f-1d89-4f5d-b315-097aa408b853":
                        rn = "SystemAuditUserLogout";
                        break;
                    case "4a6e396f-1d89-4f5d-b315-097aa408b854":
                        rn = "SystemAuditUserLoginError";
                        break;
                    case "4a6e396f-1d89-4f5d-b315-097aa408b855":
                        rn = "SystemAuditCreate";
                        break;
                    case "4a6e396f-1d89-4f5d-b315-097aa408b856":
                        rn = "SystemAuditRead";
                        break;
                    case "4a6e396f-1d89-4f5d-b315-097aa408b857":
                        rn = "SystemAuditUpdate";
                        break;
                    case "4a6e396f-1d89-4f5d-b315-097aa408b858":
                        rn = "SystemAuditDelete";
                        break;
                }
                // The timestamp is taken from the local clock (`DateTime.Now`) at the moment of
                // the call.
                _logic.DbMethods.insertSystemAudit(user, oid, DateTime.Now, string.Format(Shared.Rm_GetString(rn, "PT") ,descriptionPT), string.Format(Shared.Rm_GetString(rn, "EN"), descriptionEN), string.Format(Shared.Rm_GetString(rn, "FR"), descriptionFR), string.Format(Shared.Rm_GetString(rn, "ES"), descriptionES), app);
            }
            catch (Exception ex)
            {
                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "Error add system audit: " + ex.Message, ex);
            }
        }
        /// <summary>
        /// Picks a grid cell's background or text colour from the cell's text. The text is
        /// lowercased and all spaces are removed first, so " F. 3" matches the "f." prefix. A null
        /// `cellText` throws, because there is no try block here. The "f." vacation colours come
        /// from parameters as HTML colour strings; the other prefixes use fixed RGB values.
        /// </summary>
        public Color GetColorForCell(string cellText, bool backColor)
        {
            string text1 = cellText.ToLower();
            text1 = text1.Replace(" ", "");
            if (text1.StartsWith("f."))
            {
                if (backColor) return ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.VacationsBackColor);
                return ColorTranslator.FromHtml(_logic.Parameters.ParametersDto.VacationsTextColor);
            }
            else if (text1.StartsWith("j-"))
            {
                if (backColor) return Color.FromArgb(255, 255, 255);
                return Color.FromArgb(124, 146, 202);
            }
            else if (text1.StartsWith("i-"))
            {
                if (backColor) return Color.FromArgb(255, 255, 255);
                return Color.FromArgb(231, 78, 52);
            }
            else if (text1.StartsWith("h-"))
            {
                // For "h-", "f-", "a-" and the exact text "e", background and text use the same
                // colour whatever `backColor` is.
                return Color.FromArgb(234, 132, 62);
            }
            else if (text1.StartsWith("f-"))
            {
                return Color.FromArgb(234, 216, 79);
            }
            else if (text1.StartsWith("a-"))
            {
                return Color.FromArgb(124, 146, 202);
            }
            else if (text1 == "e")
            {
                return Color.FromArgb(176, 99, 168);
            }
            else
            {
                // Any text that matches no rule gets a white background and black text.
                if (backColor) return Color.White;
                return Color.Black;
            }
        }
        /// <summary>
        /// Recomputes the days counted against an employee's vacation balance for one year and
        /// stores them in the yearly resume row. The row's stored `total`, `older` and `code` are
        /// kept as they are. A `notes` value of "-1" keeps the existing notes; any other value
        /// replaces them.
        /// </summary>
        public void RefreshVacationsResume(string idEmployee, int year, string notes)
        {
            try
            {
                double total = 0;
                DataTable dtV = _logic.DbMethods.GetEmployeeAllVacationsYear(idEmployee, year);
                for (int i = 0; i < dtV.Rows.Count; i++)
                {
                    // Sums `numberDays` over all vacation rows of the year; values that cannot be
                    // read count as 0.
                    total += global::SharedUtils.GetDouble(dtV.Rows[i]["numberDays"], 0);
                }
                DataTable dtA = _logic.DbMethods.GetEmployeeAbsencesDiscountVacations(idEmployee, year, -1);
                if (dtA != null)
                {
                    foreach (DataRow dr in dtA.Rows)
                    {
                        // Each absence that discounts vacation counts as a whole day above 300
                        // minutes and as half a day otherwise. For example, 4h30 (270 min) and
                        // exactly 5h (300 min) each add 0.5, while 5h01 adds 1.
                        TimeSpan ts = new TimeSpan(Convert.ToInt32(dr["hours"]), Convert.ToInt32(dr["minutes"]), 0);
                        if (ts.TotalMinutes > 300)
                        {
                            total += 1;
                        }
                        else
                        {
                            total += 0.5;
                        }
                    }
                }

                DataTable dtVR = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, year);
                // If no resume row exists yet, `CalcVacationsResume` creates it and the row is
                // read again. If it is still missing, nothing is updated.
                if (dtVR == null || dtVR.Rows.Count == 0)
                {
                    CalcVacationsResume(idEmployee, year);
                    dtVR = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, year);
                }
                if (dtVR != null && dtVR.Rows.Count > 0)
                {
                    _logic.DbMethods.UpdateVacationsResume(
                                            dtVR.Rows[0]["idVacationsResume"].ToString(),
                                            idEmployee,
                                            year,
                                            global::SharedUtils.GetDouble(dtVR.Rows[0]["total"], 0),
                                            total,
                                            global::SharedUtils.GetDouble(dtVR.Rows[0]["older"], 0),
                                            dtVR.Rows[0]["code"].ToString(),
                                            notes == "-1" ? dtVR.Rows[0]["notes"].ToString() : notes
                                            );
                }
            }
            catch (Exception e)
            {
                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "Error refresh vacations resume" + e.Message, e);
            }
        }
        /// <summary>
        /// Returns true and records an exception against the first movement when the day's movement
        /// count is odd; for example, 3 movements gives true. An even count, including zero,
        /// returns false, and so does any error caught here.
        /// </summary>
        public bool CheckExceptions(string idEmployee, DateTime date, List<MovementDto> todayTimeMovementsList)
        {

            try
            {
                if (todayTimeMovementsList.Count % 2 != 0)
                {
                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "ApplicationCore (resumeWorkHours) - unable to calculate work hours because exist exceptions not trated.");

                    _logic.DbMethods.addException(date, idEmployee, todayTimeMovementsList[0].IdMoviments.ToString(), "24c92363-f52f-44f1-b8c0-c10a09961cd8", 1, "O funcionário tem movimentos ímpares!");
                    return true;
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "",ex);
            }

            return false;
        }
        /// <summary>
        /// Each `ArrayList` item is converted through `ToString` and `Guid.Parse`. A single
        /// non-Guid item throws before `RecalcData` runs, so no employee is recalculated and only a
        /// log entry remains.
        /// </summary>
        public void ReportRecalData(ArrayList selectedIdEmployees, DateTime startDate, DateTime endDate)
        {
            try
            {
                List<Guid> geeidlist = selectedIdEmployees.Cast<object>().Select(x => Guid.Parse(x.ToString())).ToList();
                RecalcData(null, "", startDate, endDate, true, null, geeidlist);
            }
            catch (Exception ex)
            {
                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "", ex);
            }
        }
        /// <summary>
        /// Fetches pending task-reading rows and processes each one through the overload below. The
        /// overload catches its own exceptions, so one bad row does not stop the others.
        /// </summary>
        public void processTaskMoviments()
        {
            try
            {
                DataTable dt = _logic.DbMethods.GetTaskMoviments(1, "");
                if (dt != null && dt.Rows.Count > 0)
                {
                    Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Task moviments not trated: " + dt.Rows.Count);
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        processTaskMoviments(
                            dt.Rows[i]["idTaskManagementMoviments"].ToString(),
                            dt.Rows[i]["cardNumber"].ToString(),
                            dt.Rows[i]["taskNumber"].ToString(),
                            Convert.ToDateTime(dt.Rows[i]["date"]),
                            dt.Rows[i]["ip"].ToString()
                            );
                    }
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "", ex);
            }
        }
        /// <summary>
        /// Turns one task reading into a movement for the employee who owns the card. The reading's
        /// state is set to 2 when no employee matches the card, and to 1 once `NewMoviment`
        /// succeeds. In every other case the state is left unchanged.
        /// </summary>
        public void processTaskMoviments(string idTaskManagementMoviments, string cardNumber, string taskNumber, DateTime date, string ip)
        {
            try
            {
                Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "taskNumber before: " + taskNumber);
                // The task number is reduced by `Utils.GetNumbers` and then has any "%" removed
                // before any lookup uses it.
                taskNumber = Utils.GetNumbers(taskNumber);
                taskNumber = taskNumber.Replace("%", "");
                Shared.Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "taskNumber after: " + taskNumber);
                // Fixed device and cost-centre ids are used unless a device is registered for the
                // reader's IP, in which case that device's own ids replace both.
                string strIdDevices = "1b427d1e-48e0-43b4-b960-30020af78eaa";
                string strIdCostCenter = "623e6c22-5f51-469d-851e-818b95d5bf32";
                DataTable dtD = _logic.DbMethods.GetDeviceByIp(ip);
                if (dtD != null && dtD.Rows.Count > 0)
                {
                    strIdDevices = dtD.Rows[0]["idDevices"].ToString();
                    strIdCostCenter = dtD.Rows[0]["idCostCenter"].ToString();
                }

                DataTable dtE = _logic.DbMethods.GetEmployeeFromCardNumberWithoutUser(cardNumber);
                if (dtE != null && dtE.Rows.Count > 0)
                {

                    string strCode = "";

                    // The task is resolved in order: by code, then by barcode (taking that task's
                    // code), and otherwise by creating a task whose code, name and barcode are the
                    // normalized number.
                    DataTable dtTask = _logic.DbMethods.getTaskManagementByCode(taskNumber);
                    if (dtTask != null && dtTask.Rows.Count > 0)
                    {
                        strCode = taskNumber;
                    }
                    else
                    {
                        dtTask = _logic.DbMethods.getTaskManagementByBarcodeNumber(taskNumber);
                        if (dtTask != null && dtTask.Rows.Count > 0)
                        {
                            strCode = dtTask.Rows[0]["code"].ToString();
                        }
                        else
                        {
                            string strR = _logic.DbMethods.AddOrUpdateTaskManagement("-1", taskNumber, taskNumber, "0c478f84-30b1-4ee7-a636-295799c9be24", 1, taskNumber, "", "", "00000000-0000-0000-0000-000000000000", 0, 0, 0, 0, strIdCostCenter, taskNumber, "", DateTime.Now.Date, "", "", null, "", "", "", "", "", "", "", "", "", "", false);
                            // A result of "-1" from the create call leaves `strCode` empty, so no
                            // movement is made and the reading's state is not changed.
                            if (strR != "-1")
                            {
                                strCode = taskNumber;
                            }
                        }

                    }

                    if (strCode != "")
                    {
                        bool blnS = _logic.Core.NewMoviment(strIdDevices, 0, date, Convert.ToInt32(dtE.Rows[0]["number"]), 0, false, strCode, false, -1, dtE.Rows[0]["idEmployees"].ToString(), dtE.Rows[0]["name"].ToString(),
                           null, null);
                        if (blnS)
                        {
                            _logic.DbMethods.UpdateTaskManagementMoviments(idTaskManagementMoviments, 1);
                        }
                    }
                }
                else
                {
                    _logic.DbMethods.UpdateTaskManagementMoviments(idTaskManagementMoviments, 2);
                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "", ex);
            }
        }
        /// <summary>
        /// When the rejected-movement option is on, this adds the schedule movement that a rejected
        /// out-of-schedule movement left missing, but only if no movement already exists in the
        /// relevant tolerance window. It first resolves the option, then places the schedule's
        /// entry and exit times inside the day window that contains the movement, and then compares
        /// the movement against the entry, exit or break tolerance windows.
        /// </summary>
        public void CheckRejectedMovementsOutsideScheduleCreateMovementOnSchedule(string idEmployees, string idMoviments, System.Data.DataTable dtMovements)
        {
            try
            {
                bool blnRejectedMovementsOutsideScheduleCreateMovementOnSchedule = _logic.Parameters.ParametersDto.RejectedMovementsOutsideScheduleCreateMovementOnSchedule;
                DataTable dtE = _logic.DbMethods.getEmployee(idEmployees, false);
                if (dtE != null && dtE.Rows.Count > 0)
                {
                    // Employees flagged with `differentParameters` can override the global option.
                    // If several parameter rows share the name, the last one read wins.
                    if (Convert.ToBoolean(dtE.Rows[0]["differentParameters"]))
                    {
                        DataTable dtP = _logic.DbMethods.GetEmployeesParameters(idEmployees);
                        if (dtP != null && dtP.Rows.Count > 0)
                        {
                            for (int p = 0; p < dtP.Rows.Count; p++)
                            {
                                if (dtP.Rows[p]["name"].ToString() == "rejectedMovementsOutsideScheduleCreateMovementOnSchedule")
                                {
                                    blnRejectedMovementsOutsideScheduleCreateMovementOnSchedule = global::SharedUtils.GetBool(dtP.Rows[p]["value"], false);
                                }
                            }
                        }
                    }
                }
                if (blnRejectedMovementsOutsideScheduleCreateMovementOnSchedule)
                {
                    // The movement is looked up in the caller's table rather than in the database;
                    // if it is not there, nothing happens.
                    DataRow[] selRowsM = dtMovements.Select($"idMoviments = '{idMoviments}'");
                    if (selRowsM.Length > 0)
                    {
                        DateTime dt = Convert.ToDateTime(selRowsM[0]["date"]);
                        string strM = selRowsM[0]["movimentType"].ToString();
                        DataTable dtS;
                        bool blnWorkSchedule;
                        bool blnWorkingDay;
                        if (_logic.Core.HasEmployeeSchedule(idEmployees, dt, out dtS, out blnWorkSchedule, out blnWorkingDay))
                        {
                            // An employee with no schedule, or with the one excluded schedule id,
                            // gets no movement.
                            if (dtS != null && dtS.Rows.Count > 0 && dtS.Rows[0]["idSchedules"].ToString() != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af")
                            {
                                Schedules schedules = new Schedules(_logic, dtS.Rows[0]["idSchedules"].ToString());
                                DateTime scheduleInitDate = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
                                scheduleInitDate = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
                                // The schedule day starts at the movement date's midnight plus
                                // `HourToChangeDay` (hours and minutes only), one day earlier if
                                // `StartPreviousDay` is set. It ends one second before 24 hours
                                // later. For example, with a change hour of 06:00 and the 10th,
                                // the window runs from the 10th 06:00 to the 11th 05:59:59.
                                scheduleInitDate = scheduleInitDate.AddHours(schedules.SchedulesDto.HourToChangeDay.Hour).AddMinutes(schedules.SchedulesDto.HourToChangeDay.Minute);
                                if (schedules.SchedulesDto.StartPreviousDay)
                                {
                                    scheduleInitDate = scheduleInitDate.AddDays(-1);
                                }
                                DateTime scheduleFinnalDate = scheduleInitDate.AddDays(1).AddSeconds(-1);
                                // The entry time is first put on the movement's calendar date and
                                // then moved one day forward or back to fall inside that window.
                                // With the window above, an entry of 02:00 becomes the 11th at
                                // 02:00.
                                DateTime dteh = new DateTime(dt.Year, dt.Month, dt.Day, schedules.SchedulesDto.EntryHour.Hour, schedules.SchedulesDto.EntryHour.Minute, schedules.SchedulesDto.EntryHour.Second);
                                if (dteh < scheduleInitDate)
                                {
                                    dteh = dteh.AddDays(1);
                                }
                                if (dteh > scheduleFinnalDate)
                                {
                                    dteh = dteh.AddDays(-1);
                                }
                                // The entry tolerance runs from the entry time minus
                                // `StartEntryHour` to the entry time plus `StopEntryHour`. For
                                // example, entry 09:00 with 01:00 and 00:30 gives 08:00 to 09:30.
                                // The exit tolerance below is built the same way from the exit
                                // settings.
                                DateTime dtsehc = dteh.AddHours(-schedules.SchedulesDto.StartEntryHour.Hour).AddMinutes(-schedules.SchedulesDto.StartEntryHour.Minute).AddSeconds(-schedules.SchedulesDto.StartEntryHour.Second);
                                DateTime dteehc = dteh.AddHours(schedules.SchedulesDto.StopEntryHour.Hour).AddMinutes(schedules.SchedulesDto.StopEntryHour.Minute).AddSeconds(schedules.SchedulesDto.StopEntryHour.Second);

                                DateTime dtxh = new DateTime(dt.Year, dt.Month, dt.Day, schedules.SchedulesDto.ExitHour.Hour, schedules.SchedulesDto.ExitHour.Minute, schedules.SchedulesDto.ExitHour.Second);
                                if (dtxh < scheduleInitDate)
                                {
                                    dtxh = dtxh.AddDays(1);
                                }
                                if (dtxh > scheduleFinnalDate)
                                {
                                    dtxh = dtxh.AddDays(-1);
                                }
                                DateTime dtsxhc = dtxh.AddHours(-schedules.SchedulesDto.StartExitHour.Hour).AddMinutes(-schedules.SchedulesDto.StartExitHour.Minute).AddSeconds(-schedules.SchedulesDto.StartExitHour.Second);
                                DateTime dtexhc = dtxh.AddHours(schedules.SchedulesDto.StopExitHour.Hour).AddMinutes(schedules.SchedulesDto.StopExitHour.Minute).AddSeconds(schedules.SchedulesDto.StopExitHour.Second);
                                // A movement earlier than the entry tolerance leads to an entry
                                // movement at the scheduled entry time. This happens only when the
                                // lookup returns an empty table; a null result adds nothing.
                                if (dt < dtsehc)
                                {
                                    DataTable dtTM = _logic.DbMethods.GetAllEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, dtsehc, dteehc, false);
                                    if (dtTM != null && dtTM.Rows.Count == 0)
                                    {
                                        _logic.DbMethods.addMoviment(dteh, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", "1b427d1e-48e0-43b4-b960-30020af78eaa", "", _logic.EmployeeDetails.User.IdUsers.ToString(), "Movimento criado com a rejeição de um movimento fora do horário", "0", "", "", true, true, false, true, 0, false, "");
                                    }
                                }
                                else if (dt > dtexhc)
                                {
                                    DataTable dtTM = _logic.DbMethods.GetAllEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, dtsxhc, dtexhc, false);
                                    if (dtTM != null && dtTM.Rows.Count == 0)
                                    {
                                        _logic.DbMethods.addMoviment(dtxh, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", "1b427d1e-48e0-43b4-b960-30020af78eaa", "", _logic.EmployeeDetails.User.IdUsers.ToString(), "Movimento criado com a rejeição de um movimento fora do horário", "0", "", "", true, true, false, true, 0, false, "");
                                    }
                                }
                                else if (strM == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" || strM == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                                {
                                    // Break times are loaded for the same schedule day window, so
                                    // each break's dates line up with the entry and exit times
                                    // computed above.
                                    schedules.LoadScheduleBreaks(scheduleInitDate, scheduleFinnalDate);
                                    foreach (BreakDto breakP in schedules.SchedulesDto.BreaksList)
                                    {
                                        // For each break, a movement before its entry tolerance
                                        // adds the break's entry movement, and one after its exit
                                        // tolerance adds the break's exit movement, each only if
                                        // that tolerance window holds no movement. Several breaks
                                        // can each add one.
                                        if (dt < breakP.StartEntryHourDate)
                                        {
                                            DataTable dtTM = _logic.DbMethods.GetAllEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, breakP.StartEntryHourDate, breakP.StopEntryHourDate, false);
                                            if (dtTM != null && dtTM.Rows.Count == 0)
                                            {
                                                _logic.DbMethods.addMoviment(breakP.EntryHourDate, idEmployees, "0570cc01-35b1-4060-a64b-dc047fcb5276", "1b427d1e-48e0-43b4-b960-30020af78eaa", "", _logic.EmployeeDetails.User.IdUsers.ToString(), "Movimento criado com a rejeição de um movimento fora do horário", "0", "", "", true, true, false, true, 0, false, "");
                                            }
                                        }
                                        else if (dt > breakP.StopExitHourDate)
                                        {
                                            DataTable dtTM = _logic.DbMethods.GetAllEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, breakP.StartExitHourDate, breakP.StopExitHourDate, false);
                                            if (dtTM != null && dtTM.Rows.Count == 0)
                                            {
                                                _logic.DbMethods.addMoviment(breakP.ExitHourDate, idEmployees, "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", "1b427d1e-48e0-43b4-b960-30020af78eaa", "", _logic.EmployeeDetails.User.IdUsers.ToString(), "Movimento criado com a rejeição de um movimento fora do horário", "0", "", "", true, true, false, true, 0, false, "");
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // A failure is only logged, so any movement added before the failure remains in
                // place.
                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "", ex);
            }
        }

    }
}
