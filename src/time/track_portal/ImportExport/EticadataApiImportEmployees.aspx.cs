/*
 * Fetches an employee list from a remote HTTP API and writes it into the local database, creating
 * new employees or updating matching ones. The consult button posts credentials to a login URL and
 * replays the returned cookies on an open-company call and on a GET of the employee list. The
 * results go into a DataTable kept in Session, and the grid rebinds from it on later postbacks and
 * callbacks while it exists. The import button walks that same session table, matches each row to
 * a stored employee by HR number and exact name, then either updates that record or creates one
 * with defaults. Rows only exist after a consult in the same session, so the consult must run
 * before import has anything to write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using DevExpress.Web;
using RestSharp;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace time.track_portal.ImportExport
{
    public partial class EticadataApiImportEmployees : BasePageExtended
    {
        /// <summary>
        /// Keeps the consulted rows in Session under a page-specific key so they survive from the
        /// consult click to the import click. The getter returns null until BuildFinalTable has run
        /// in this session, and Session.Add replaces any earlier value under the same key.
        /// </summary>
        public DataTable finalresult { get { return (DataTable)Session["EticadataApiImportEmployees_finalresult"]; } set { Session.Add("EticadataApiImportEmployees_finalresult", value); } }
        /// <summary>
        /// Read-only alias used by the import loop. Each access reads Session again, so both names
        /// always refer to the same table.
        /// </summary>
        private DataTable result => finalresult;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The condition parses as (IsCloud ?? false) ? true : (ModuleExportation ?? false).
            // Cloud installs pass regardless of licence, and a null logic object or licence falls
            // through to false. When access is refused, no labels, data or grid binding are set up
            // here.
            if (ValidateUserAccess(null, TimeTrackLogic?.IsCloud() ?? false ? true : TimeTrackLogic?.fLicence?.ModuleExportation ?? false))
            {
                loadLanguageResources();

                // The first GET only creates the empty table. On postbacks and callbacks the grid
                // holds no data of its own, so it is rebound from the session table whenever one
                // exists.
                if (!IsCallback && !IsPostBack)
                {
                    LoadInitialData();
                }
                else if (finalresult != null)
                {
                    ASPxGridView1.DataSource = finalresult;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            // Breadcrumb and header combine a fixed API prefix with the localized Employees text,
            // reset on every request.
            UpdateBreadcrumbText(Resx.ImportExport, "Eticadata API - " + Resx.Employees);

            SetActiveMenuItems("ParentImportExport", "EticadataApiImportEmployees");

            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = "Eticadata API - " + Resx.Employees;
            // ButtonImport fetches from the API and is labelled Consult; ButtonCreate writes to
            // the database and is labelled Import.
            ButtonImport.Text = Resx.Consult;
            ButtonCreate.Text = Resx.Import;
        }

        private void LoadInitialData()
        {
            // Only creates the empty table, so the grid has a schema before any consult.
            BuildFinalTable();
        }

        private void BuildFinalTable()
        {
            // Replaces the session table with a new empty one, discarding rows from any earlier
            // consult.
            finalresult = new DataTable();

            // Column order must match the positional Rows.Add call in ButtonImport_Click, which
            // fills these nine columns by position.
            finalresult.Columns.Add("number", typeof(int));
            finalresult.Columns.Add("name", typeof(string));
            finalresult.Columns.Add("address", typeof(string));
            finalresult.Columns.Add("postalCode", typeof(string));
            finalresult.Columns.Add("city", typeof(string));
            finalresult.Columns.Add("phone", typeof(string));
            finalresult.Columns.Add("cellphone", typeof(string));
            finalresult.Columns.Add("email", typeof(string));
            // This column receives the remote bitInativo value; ButtonCreate_Click negates it
            // before writing.
            finalresult.Columns.Add("enable", typeof(bool));
        }

        /// <summary>
        /// Performs three requests in order: login, open, then employee list. All three share the
        /// login cookies, and the employees are copied into the session table and bound to the
        /// grid.
        /// </summary>
        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            try
            {
                // Resetting first means a request that fails part-way leaves only the rows added
                // so far, never rows from an earlier consult.
                BuildFinalTable();

                //Login
                var clientlogin = new RestClient(new RestClientOptions(ASPxTextBoxURLLogin.Text) { FollowRedirects = false });
                // Redirects are off so the cookies read below come from the login response itself
                // rather than from a redirect target.
                var requestlogin = new RestRequest { Method = Method.Post };

                requestlogin.AddHeader("content-type", "application/json; charset=UTF-8");

                // Language is fixed to pt-pt; the company and exercise values come from the server
                // and system text boxes respectively.
                requestlogin.AddJsonBody(new
                {
                    strLogin = ASPxTextBoxLogin.Text,
                    strPassword = ASPxTextBoxPassword.Text,
                    strLingua = "pt-pt",
                    strEmpresa = ASPxTextBoxServer.Text,
                    strExercicio = ASPxTextBoxSystem.Text
                });

                var responselogin = clientlogin.Execute(requestlogin);

                // JObject.Parse throws if the body is not a JSON object, for example an HTML error
                // page, which sends control to the catch block.
                dynamic resultlogin = JObject.Parse(responselogin.Content);

                // Cookies are captured once from the login response and replayed on both later
                // requests; cookies set by the open response are not added to this list.
                List<Cookie> cookies = responselogin.Cookies.Cast<Cookie>().ToList();

                //open
                clientlogin = new RestClient(new RestClientOptions(ASPxTextBoxURLOpen.Text) { FollowRedirects = false });
                requestlogin = new RestRequest { Method = Method.Post };

                requestlogin.AddHeader("content-type", "application/json; charset=UTF-8");

                foreach (Cookie cookie in cookies)
                {
                    // Each cookie is re-sent with path "/" and the domain it arrived with.
                    requestlogin.AddCookie(cookie.Name, cookie.Value, "/", cookie.Domain);
                }

                // All values in the open body are fixed literals, including the booleans, which
                // are sent as strings.
                requestlogin.AddJsonBody(new
                {
                    bitAbrirEmpresa = "true",
                    bitChkTabela = "false",
                    strISO = "EURO",
                    ExercicioNome = "EX 2021",
                    intExercicio = "1"
                });

                responselogin = clientlogin.Execute(requestlogin);

                resultlogin = JObject.Parse(responselogin.Content);

                //Employees
                var clientEmployees = new RestClient(ASPxTextBoxURLEmployees.Text);
                // Unlike the two POSTs, this client is built from a plain URL and keeps
                // RestSharp's default redirect handling.
                var requestEmployees = new RestRequest() { Method = Method.Get };

                requestEmployees.AddHeader("content-type", "application/json; charset=UTF-8");

                foreach (Cookie cookie in cookies)
                {
                    requestEmployees.AddCookie(cookie.Name, cookie.Value, "/", cookie.Domain);
                }

                var responseEmployees = clientEmployees.Execute(requestEmployees);

                // The body must be a JSON array. Newtonsoft turns each element into a JObject,
                // which is turned back to text and re-parsed as dynamic below.
                var employeesList = JsonConvert.DeserializeObject<List<object>>(responseEmployees.Content);

                for (int count = 0; count < employeesList.Count; count++)
                {
                    dynamic employee = JObject.Parse(employeesList[count].ToString());

                    // A code or inactive flag that cannot be converted throws and ends the whole
                    // consult in the catch block, leaving earlier rows in the session table.
                    int code = Convert.ToInt32(employee.intCodigo);
                    string name = employee.strNome;
                    string address = employee.strMorada1;
                    string postalCode = employee.strCodPostal;
                    string city = employee.strCidade;
                    string phone = employee.strTelefone;
                    string cellphone = employee.strTelemovel;
                    string email = employee.strEmail;
                    bool inactive = Convert.ToBoolean(employee.bitInativo);

                    // Values are added by position. For example, a remote employee with intCodigo
                    // 42 and bitInativo true becomes a row with number 42 and enable true.
                    finalresult.Rows.Add(code, name, address, postalCode, city, phone, cellphone, email, inactive);
                }

                ASPxGridView1.DataSource = finalresult;
                ASPxGridView1.DataBind();
            }
            catch (Exception ex)
            {
                Log.Error("", ex);
                // The same alert and an error log entry result from any failure in the three
                // requests, the parsing or the conversions.
                ShowAlertBox("Não foi possível obter um token válido!", "Error", "");
            }
        }

        /// <summary>
        /// Writes every session row to the database, then refreshes employee and department data
        /// once and shows a completion alert.
        /// </summary>
        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // Reads finalresult directly, so it relies on the table built on first load or by a
            // consult. An empty table stops here with an alert before any database work.
            if (finalresult.Rows.Count == 0)
            {
                ShowAlertBox(Resx.TheTableHasNoData, "Error", "");

                return;
            }

            int count = 0;

            // Maps HR number text to employee id for all stored employees. When HR numbers repeat,
            // only the first id is kept. The map serves only as an existence check; the id
            // actually used comes from the per-number lookup below.
            Hashtable hashtableEmployeesRHNumber = new Hashtable();

            DataTable allEmpsData = TimeTrackLogic.Logic.DbMethods.getAllEmployeesDetails(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), true, false);
            if (allEmpsData != null && allEmpsData.Rows.Count > 0)
            {
                for (int empIdx = 0; empIdx < allEmpsData.Rows.Count; empIdx++)
                {
                    string empID = allEmpsData.Rows[empIdx]["idEmployees"].ToString();
                    string empRHNumber = allEmpsData.Rows[empIdx]["rhEmployeeNumber"].ToString();

                    if (!hashtableEmployeesRHNumber.Contains(empRHNumber))
                        hashtableEmployeesRHNumber.Add(empRHNumber, empID);
                }
            }

            for (int i = 0; i < result.Rows.Count; i++)
            {
                // "0" means no match. It stays so unless a stored employee with the same number
                // and exactly the same name is found, and it is what the create call receives as
                // the id.
                string ID = "0";

                int rhNumber = Convert.ToInt32(result.Rows[i]["number"]);

                // The key must equal the stored rhEmployeeNumber text exactly: 42 becomes "42",
                // which would not match a stored "042".
                string number = rhNumber.ToString();

                string name = result.Rows[i]["name"].ToString();

                string address = result.Rows[i]["address"].ToString();

                string postalCode = result.Rows[i]["postalCode"].ToString();

                // Fallback city id used when the name lookup returns nothing. When several cities
                // share the name, the first row wins.
                string city = "34e64f4f-07a3-4723-a660-27a1eef32f0d";

                DataTable citieData = TimeTrackLogic.Logic.DbMethods.getCitiesByName(result.Rows[i]["city"].ToString());
                if (citieData != null && citieData.Rows.Count > 0)
                {
                    city = citieData.Rows[0]["idCity"].ToString();
                }

                string phone = result.Rows[i]["phone"].ToString();

                string cellphone = result.Rows[i]["cellphone"].ToString();

                string email = result.Rows[i]["email"].ToString();

                // The enable column holds the remote inactive flag, so it is inverted: inactive
                // true gives enable false.
                bool enable = !Convert.ToBoolean(result.Rows[i]["enable"]);

                // The short name keeps the first and last space-separated words. "Ana Maria Silva"
                // gives "Ana Silva" and a single word is kept whole. Consecutive or trailing
                // spaces produce empty entries, so "Ana Silva " gives "Ana ".
                var nameArray = name.Split(' ');
                string shorName;
                if (nameArray.Length > 1)
                {
                    shorName = nameArray[0] + " " + nameArray[nameArray.Length - 1];
                }
                else
                {
                    shorName = name;
                }

                // A known number alone is not enough. The id comes from the first employee
                // returned for that number whose stored name equals the remote name with a
                // case-sensitive match. Otherwise ID stays "0" and the create branch runs, even if
                // the number already exists.
                if (hashtableEmployeesRHNumber.ContainsKey(number))
                {
                    DataTable emplData = TimeTrackLogic.Logic.DbMethods.GetEmployeeFromNumber(rhNumber, false, true);
                    if (emplData != null && emplData.Rows.Count > 0)
                    {
                        for (int emIdx = 0; emIdx < emplData.Rows.Count; emIdx++)
                        {
                            if (emplData.Rows[emIdx]["name"].ToString() == name)
                            {
                                ID = emplData.Rows[emIdx]["idEmployees"].ToString();
                                break;
                            }
                        }
                    }
                }

                // The update path reloads the full stored record and passes its values back. Name,
                // HR number, short name, address, postal code, city, phone, cellphone, email and
                // enable come from the API row, and DateTime.Now and several literals fill other
                // positions.
                if (ID != "0")
                {
                    DataTable idEmpl = TimeTrackLogic.Logic.DbMethods.getEmployee(ID, true);
                    if (idEmpl != null && idEmpl.Rows.Count > 0)
                    {
                        // A conversion failure on any stored column, or an error in the write, is
                        // caught and logged for this row only, so the loop continues with the next
                        // row.
                        try
                        {
                            // AddOrUpdateEmployee returning "-1" is treated as failure; any other
                            // value counts as a successful write.
                            if (TimeTrackLogic.Logic.DbMethods.AddOrUpdateEmployee(
                            rhNumber,
                            name,
                            Convert.ToInt32(idEmpl.Rows[0]["gender"]),
                            Convert.ToInt32(idEmpl.Rows[0]["deficiency"]),
                            Convert.ToDateTime(idEmpl.Rows[0]["dateBirth"]),
                            idEmpl.Rows[0]["idDepartment"].ToString(),
                            idEmpl.Rows[0]["fiscalNumber"].ToString(),
                            idEmpl.Rows[0]["identityTicket"].ToString(),
                            Convert.ToDateTime(idEmpl.Rows[0]["identityTicketDate"]),
                            idEmpl.Rows[0]["identityTicketCity"].ToString(),
                            idEmpl.Rows[0]["passportNumber"].ToString(),
                            idEmpl.Rows[0]["passportCountry"].ToString(),
                            DateTime.Now,
                            idEmpl.Rows[0]["nationality"].ToString(),
                            address,
                            postalCode,
                            idEmpl.Rows[0]["companyMobilePhone"].ToString(),
                            city,
                            idEmpl.Rows[0]["country"].ToString(),
                            phone,
                            cellphone,
                            email,
                            idEmpl.Rows[0]["companyPhone"].ToString(),
                            idEmpl.Rows[0]["companyEmail"].ToString(),
                            idEmpl.Rows[0]["password"].ToString(),
                            idEmpl.Rows[0]["photo"].ToString(),
                            idEmpl.Rows[0]["emergencyName1"].ToString(),
                            idEmpl.Rows[0]["emergencyPhone1"].ToString(),
                            idEmpl.Rows[0]["emergencyName2"].ToString(),
                            idEmpl.Rows[0]["emergencyPhone2"].ToString(),
                            idEmpl.Rows[0]["bloodType"].ToString(),
                            enable,
                            idEmpl.Rows[0]["notes"].ToString(),
                            ID,
                            false,
                            idEmpl.Rows[0]["idProfile"].ToString(),
                            idEmpl.Rows[0]["socialSecurity"].ToString(),
                            idEmpl.Rows[0]["idAcademicDegree"].ToString(),
                            idEmpl.Rows[0]["workType"].ToString(),
                            shorName,
                            Convert.ToInt32(idEmpl.Rows[0]["devicePrivilege"]),
                            idEmpl.Rows[0]["minWeekHours"].ToString(),
                            rhNumber.ToString(),
                            idEmpl.Rows[0]["activeDirName"].ToString(),
                            Convert.ToInt32(idEmpl.Rows[0]["hoursPackage"]),
                            Convert.ToInt32(idEmpl.Rows[0]["maritalStatus"]),
                            idEmpl.Rows[0]["vigilantNumber"].ToString(),
                            idEmpl.Rows[0]["nib"].ToString(),
                            Convert.ToInt32(idEmpl.Rows[0]["typeID1"]),
                            Convert.ToInt32(idEmpl.Rows[0]["typeID2"]),
                            Convert.ToInt32(idEmpl.Rows[0]["dependenceNumber"]),
                            idEmpl.Rows[0]["initials"].ToString(),
                            Convert.ToInt32(idEmpl.Rows[0]["removeLunchHour"]),
                            idEmpl.Rows[0]["price"].ToString(),
                            Convert.ToInt32(idEmpl.Rows[0]["removeLunchHourWithoutMoviments"]),
                            idEmpl.Rows[0]["nib2"].ToString(),
                            idEmpl.Rows[0]["nib3"].ToString(),
                            idEmpl.Rows[0]["nib4"].ToString(),
                            idEmpl.Rows[0]["workCity"].ToString(),
                            Convert.ToBoolean(idEmpl.Rows[0]["ignoreHolidays"]),
                            Convert.ToDateTime(idEmpl.Rows[0]["publicFunctionJoinDate"]),
                            idEmpl.Rows[0]["professionalSituation"].ToString(),
                            idEmpl.Rows[0]["numberProfessionalSituation"].ToString(),
                            Convert.ToBoolean(idEmpl.Rows[0]["ignoreExtraHours"]),
                            false,
                            0,
                            0,
                            Convert.ToInt32(idEmpl.Rows[0]["typeOfApproval"]),
                            false,
                            false,
                            "",
                            true,
                            true,
                            idEmpl.Rows[0]["companyNumber"].ToString(),
                            idEmpl.Rows[0]["idCostCenter"].ToString(),
                            idEmpl.Rows[0]["pharmaceuticalAssociationRegistrationNumber"].ToString(),
                            idEmpl.Rows[0]["pharmaceuticalAssociationProfessionalCard"].ToString(),
                            idEmpl.Rows[0]["insuranceType"].ToString(),
                            idEmpl.Rows[0]["insuranceCompany"].ToString(),
                            idEmpl.Rows[0]["insurancePolicy"].ToString(),
                            Convert.ToDateTime(idEmpl.Rows[0]["insuranceStartDate"]),
                            Convert.ToDateTime(idEmpl.Rows[0]["insuranceEndDate"]),
                            Convert.ToDateTime(idEmpl.Rows[0]["exitDate"]),
                            Convert.ToDateTime(idEmpl.Rows[0]["a1"]),
                            Convert.ToBoolean(idEmpl.Rows[0]["differentTypeExtraHours"]),
                            Convert.ToBoolean(idEmpl.Rows[0]["dislocated"]),
                            idEmpl.Rows[0]["measure"].ToString(),
                            idEmpl.Rows[0]["measureDescription"].ToString(),
                            idEmpl.Rows[0]["humanResourcesArea"].ToString(),
                            idEmpl.Rows[0]["humanResourcesAreaDescription"].ToString(),
                            idEmpl.Rows[0]["humanResourcesSubarea"].ToString(),
                            idEmpl.Rows[0]["humanResourcesSubareaDescription"].ToString(),
                            idEmpl.Rows[0]["employeeGroup"].ToString(),
                            idEmpl.Rows[0]["employeeGroupDescription"].ToString(),
                            idEmpl.Rows[0]["employeeSubgroup"].ToString(),
                            idEmpl.Rows[0]["employeeSubgroupDescription"].ToString(),
                            idEmpl.Rows[0]["processingArea"].ToString(),
                            idEmpl.Rows[0]["processingAreaDescription"].ToString(),
                            idEmpl.Rows[0]["position"].ToString(),
                            idEmpl.Rows[0]["positionDescription"].ToString(),
                            idEmpl.Rows[0]["profession"].ToString(),
                            idEmpl.Rows[0]["professionDescription"].ToString(),
                            Convert.ToBoolean(idEmpl.Rows[0]["isPensioner"]),
                            Convert.ToBoolean(idEmpl.Rows[0]["isDeceased"]),
                            true,
                            "",
                            true,
                            true
                        ) != "-1")
                            {
                                count++;
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error("Eticadata Employees, import button click ", ex);
                        }
                    }
                }
                else
                {
                    // Creates the employee from mostly fixed defaults plus the hour-package,
                    // ignore-holidays and ignore-extra-hours parameters, with ID "0". This call is
                    // not in a try block, so an exception here ends the loop and skips the refresh
                    // and completion alert.
                    string returnValues = TimeTrackLogic.Logic.DbMethods.AddOrUpdateEmployee(
                        rhNumber,
                        name,
                        0,
                        0,
                        new DateTime(2000, 1, 1),
                        "623e6c22-5f51-469d-851e-818b95d5bf33",
                        "",
                        "",
                        DateTime.Now,
                        "34e64f4f-07a3-4723-a660-27a1eef32f0d",
                        "0",
                        "45eebe60-f844-40e1-92d5-c1cc1527b450",
                        DateTime.Now,
                        "56a231af-85fe-4511-aca6-8a823a0ee22a",
                        address,
                        postalCode,
                        string.Empty,
                        city,
                        "45eebe60-f844-40e1-92d5-c1cc1527b450",
                        phone,
                        cellphone,
                        email,
                        string.Empty,
                        string.Empty,
                        "0",
                        "Imagem_default.svg",
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        enable,
                        string.Empty,
                        ID,
                        true,
                        "88ef540a-3a00-4187-9cd8-89bd5877e692",
                        "",
                        "b556dbb3-1c92-41e6-a8b6-3b2ae5a4bc5c",
                        "Full-Time",
                        shorName,
                        1,
                        string.Empty,
                        rhNumber.ToString(),
                        string.Empty,
                        Convert.ToInt32(TimeTrackLogic.Logic.Parameters.ParametersDto.UseHourPackage),
                        0,
                        "0",
                        "",
                        0,
                        4,
                        0,
                        string.Empty,
                        0,
                        "1",
                        0,
                        "",
                        "",
                        "",
                        "34e64f4f-07a3-4723-a660-27a1eef32f0d",
                        TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreHolidays,
                        new DateTime(1900, 1, 1),
                        "",
                        "",
                        TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreExtraHours,
                        false,
                        0,
                        0,
                        0,
                        false,
                        false,
                        "",
                        true,
                        true,
                        "",
                        "623e6c22-5f51-469d-851e-818b95d5bf32",
                        "",
                        "",
                        "",
                        "",
                        "",
                        new DateTime(1900, 1, 1),
                        new DateTime(1900, 1, 1),
                        new DateTime(2100, 12, 31),
                        new DateTime(2100, 12, 31),
                        false,
                        false,
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        "",
                        false,
                        false,
                        true ,
                        "",
                        true,
                        true);

                    // On success the returned string is used as the new employee's id in the
                    // vacation calls below.
                    if (returnValues != "-1")
                    {
                        // Ensures the new employee has a current-year vacation summary. When none
                        // exists, one is calculated and re-read, then updated with the configured
                        // VacationsDays value and the calculated used, older, code and notes
                        // values. An existing summary is left untouched.
                        DataTable idEmpl = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(returnValues, DateTime.Now.Year);
                        if (idEmpl == null || idEmpl.Rows.Count == 0)
                        {
                            TimeTrackLogic.Logic.Core.CalcVacationsResume(returnValues, DateTime.Now.Year);

                            idEmpl = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(returnValues, DateTime.Now.Year);
                            if (idEmpl != null && idEmpl.Rows.Count > 0)
                            {
                                TimeTrackLogic.Logic.DbMethods.UpdateVacationsResume(idEmpl.Rows[0]["idVacationsResume"].ToString(), returnValues, DateTime.Now.Year, TimeTrackLogic.Logic.Parameters.ParametersDto.VacationsDays, Convert.ToDouble(idEmpl.Rows[0]["used"]), Convert.ToDouble(idEmpl.Rows[0]["older"]), idEmpl.Rows[0]["code"].ToString(), idEmpl.Rows[0]["notes"].ToString());
                            }
                        }

                        // Counted whether or not the vacation summary needed creating.
                        count++;
                    }
                }
            }

            // Runs once after all rows rather than per row.
            RefreshEmployeesDepartmentsData(true, false);

            // The success alert appears even when some rows failed to write, because those
            // failures are only logged.
            ShowAlertBox(Resx.ProcessImportCompleted, "Success", "");
        }
    }
}
