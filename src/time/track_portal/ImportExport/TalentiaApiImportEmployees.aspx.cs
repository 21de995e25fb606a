/*
 * Pulls employees from the Talentia API into a preview grid and then creates or updates them as
 * local employees. ButtonImport_Click replaces the session table with seven empty columns and
 * blocks on GetDataFromUManAsync. That method needs the web service, login and password fields,
 * reads the JSON reply and adds one row per person that has a company-relationship list. On every
 * later postback, Page_Load rebinds the grid from that session table, so the preview lasts between
 * requests. ButtonCreate_Click needs that table: it matches rows to cached employees by HR number,
 * updates the matches, adds the rest, then reloads the cache and the employee and department data.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Net;
using System.Web.UI;
using time.track.framework;
using time.track.logic;
using static time.track.utils.Shared;
using System.Reflection.Emit;
using DevExpress.Utils;
using Newtonsoft.Json;
using System.Threading.Tasks;
using DevExpress.Web;

namespace time.track_portal.ImportExport
{
    using Resources = time.track.logic.Resources;

    /// <summary>
    /// Página de importação de colaboradores vindos da plataforma Talentia por API.
    /// Permite consultar os dados, mostrar o preview e criar/atualizar colaboradores no Time.Track.
    /// </summary>
    public partial class TalentiaApiImportEmployees : BasePageExtended
    {
        /// <summary>
        /// Obtém ou define a tabela com os colaboradores importados da Talentia, guardada em sessão.
        /// </summary>
        public DataTable TalentiaApiImportEmployeesList { get { return (DataTable)Session["TalentiaApiImportEmployeesList"]; } set { Session.Add("TalentiaApiImportEmployeesList", value); } }

        /// <summary>
        /// Carrega a página:
        /// valida acesso do utilizador,
        /// carrega recursos de idioma,
        /// regista auditoria,
        /// e mostra a lista previamente importada.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Access is granted when the installation is cloud or the licence has the exportation
            // module; a null TimeTrackLogic makes both tests false, and a failed check stops the
            // whole page load here.
            if (!ValidateUserAccess(null, TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModuleExportation == true))
                return;

            // Runs on every request, postbacks included, so texts and grid settings are applied
            // each time and not only on the first load.
            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                // Auditoria
                string message_pt = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("TalentiaApiImportEmployees", "PT"));
                string message_en = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("TalentiaApiImportEmployees", "EN"));
                string message_fr = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("TalentiaApiImportEmployees", "FR"));
                string message_es = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("TalentiaApiImportEmployees", "ES"));
                // The first GET only writes a page-view audit entry with the message in four
                // languages, the current user's id and "Portal" as its source.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", message_pt, message_en, message_fr, message_es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            }
            else
            {
                // The session table is null until the first consult; after that, each postback
                // binds it again so the grid keeps its rows.
                if (TalentiaApiImportEmployeesList != null)
                {
                    ASPxGridView1.DataSource = TalentiaApiImportEmployeesList;
                    ASPxGridView1.DataBind();
                }
            }
        }

        /// <summary>
        /// Carrega os textos traduzidos da página e configura a grelha.
        /// </summary>
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resources.Localization.Resx.ImportExport, "uMan");
            SetActiveMenuItems("ParentImportExport", "uManImport");
            ButtonImport.Text = Resources.Localization.Resx.Consult;
            ButtonCreate.Text = Resources.Localization.Resx.Import;

            ConfigureGridResources(ASPxGridView1);
        }

        /// <summary>
        /// Consulta os colaboradores disponíveis na API Talentia e mostra-os na grelha.
        /// </summary>
        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // A new table replaces any earlier preview in the session; the order of these columns
            // must match the values passed to Rows.Add in GetDataFromUManAsync.
            TalentiaApiImportEmployeesList = new DataTable();
            TalentiaApiImportEmployeesList.Columns.Add("id");
            TalentiaApiImportEmployeesList.Columns.Add("number");
            TalentiaApiImportEmployeesList.Columns.Add("name");
            TalentiaApiImportEmployeesList.Columns.Add("gender");
            TalentiaApiImportEmployeesList.Columns.Add("birthdate");
            TalentiaApiImportEmployeesList.Columns.Add("admissionDate");
            TalentiaApiImportEmployeesList.Columns.Add("lastDate");

            // The page waits synchronously for the API call; an exception inside it reaches this
            // line wrapped in an AggregateException from Wait.
            Task.Run(() => GetDataFromUManAsync()).Wait();
            ASPxGridView1.DataSource = TalentiaApiImportEmployeesList;
            ASPxGridView1.DataBind();
        }

        /// <summary>
        /// Liga-se à API Talentia, lê a folha de colaboradores e prepara a tabela de preview
        /// com número, nome, estado e datas associadas.
        /// </summary>
        private async Task GetDataFromUManAsync()
        {
            // If any of the three fields is empty, an alert is shown and the method returns,
            // leaving the grid bound to the empty table built by the caller.
            if (string.IsNullOrEmpty(ASPxTextBoxWS.Text) || string.IsNullOrEmpty(ASPxTextBoxLogin.Text) || string.IsNullOrEmpty(ASPxTextBoxPassword.Text))
            {
                ShowAlertBox(Resources.Localization.Resx.YouMustFillAllFieldsWithValidValues, "Error");
                return;
            }

            // This setting is process-wide, so it applies to every outgoing ServicePointManager
            // connection, not only this API.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            TalentiaApi api = new TalentiaApi(TimeTrackLogic.Logic, ASPxTextBoxWS.Text, ASPxTextBoxLogin.Text, ASPxTextBoxPassword.Text);
            api.Token = "";
            // GetEmployees returns the raw JSON text, which is mapped to TalentiaApi.Root; the
            // people are then read from data.PERSON.
            string result = await api.GetEmployees();
            var person = JsonConvert.DeserializeObject<TalentiaApi.Root>(result);

            foreach (TalentiaApi.PERSON item in person.data.PERSON)
            {
                // Both dates start at 2000-01-01 and only rise, so each ends as the latest value
                // over all relationships; for inactivation dates 2019-03-31 and 2022-06-30
                // lastDate becomes 2022-06-30, and earlier or missing dates leave the floor.
                DateTime lastDate = new DateTime(2000, 1, 1);
                DateTime admissionDate = new DateTime(2000, 1, 1);

                // A person whose relationship list is null gets no row at all, while an empty list
                // still adds a row carrying both 2000-01-01 dates.
                if (item._COMPANYRELATIONSHIP != null)
                {
                    foreach (TalentiaApi.COMPANYRELATIONSHIP rel in item._COMPANYRELATIONSHIP)
                    {
                        if (rel.DataDeInativacao > lastDate)
                        {
                            lastDate = rel.DataDeInativacao;
                        }
                        if (rel.DataDeAdimissao > admissionDate)
                        {
                            admissionDate = rel.DataDeAdimissao;
                        }
                    }

                    // Values go in column order: id, number, name, gender, birthdate,
                    // admissionDate, lastDate.
                    TalentiaApiImportEmployeesList.Rows.Add(item.PERSON_ID, item.NumeroDeFuncionario, item.NomeDeColaborador, item.Genero, item.DataDeNascimento, admissionDate, lastDate);
                }
            }
        }

        /// <summary>
        /// Executa a atualização ou criação dos colaboradores importados da Talentia,
        /// usando o número de colaborador como chave de correspondência.
        /// </summary>
        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // Covers both a page that was never consulted and a consult that returned no people.
            if (TalentiaApiImportEmployeesList == null || TalentiaApiImportEmployeesList.Rows.Count == 0)
            {
                ShowAlertBox(Resources.Localization.Resx.TheTableHasNoData, "Error");
                return;
            }

            // Set only by the catch below, so the final completion alert is skipped after an
            // error.
            bool failed = false;
            try
            {
                int count = 0;
                // Maps HR number to idEmployees from the cached employee table; when two cached
                // employees share an HR number, the first one wins because of the ContainsKey
                // check.
                Hashtable allEmployees = new Hashtable();
                if (TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees != null && TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Rows.Count > 0)
                {
                    for (int i = 0; i < TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Rows.Count; i++)
                    {
                        string idEmployees = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Rows[i]["idEmployees"].ToString();
                        string rhEmployeeNumber = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Rows[i]["rhEmployeeNumber"].ToString();

                        if (!allEmployees.ContainsKey(rhEmployeeNumber))
                            allEmployees.Add(rhEmployeeNumber, idEmployees);
                    }
                }

                // Rows are saved one by one, so an exception in a later row leaves the earlier
                // rows already written.
                for (int i = 0; i < TalentiaApiImportEmployeesList.Rows.Count; i++)
                {
                    DataRow row = TalentiaApiImportEmployeesList.Rows[i];

                    // A number that is not an integer throws here and the outer catch ends the
                    // whole loop.
                    int number = Convert.ToInt32(row["number"]);
                    string name = row["name"].ToString().Trim();
                    string id = row["id"].ToString().Trim();

                    string pathImage = "Imagem_default.svg";
                    int gender = 0;
                    // Any gender text containing an uppercase "F" gives gender 1 and the women's
                    // default image; every other value keeps gender 0 and the generic image.
                    if (row["gender"].ToString().Contains("F"))
                    {
                        gender = 1;
                        pathImage = "defaultWomen.gif";
                    }

                    // If the text can't be converted, the date stays at DateTime.MinValue, and
                    // that value is what gets saved.
                    DateTime birthdate = new DateTime();
                    try
                    {
                        birthdate = Convert.ToDateTime(row["birthdate"]);
                    }
                    catch (Exception) { }
                    // Same fallback as birthdate: a lastDate that can't be converted stays at
                    // DateTime.MinValue, which later counts as a past date.
                    DateTime lastTransferDateTmp = new DateTime();
                    try
                    {
                        lastTransferDateTmp = Convert.ToDateTime(row["lastDate"]);
                    }
                    catch (Exception) { }
                    // An admission date that can't be converted also stays at DateTime.MinValue
                    // and is passed on only when a new employee is created.
                    DateTime admissionDate = new DateTime();
                    try
                    {
                        admissionDate = Convert.ToDateTime(row["admissionDate"]);
                    }
                    catch (Exception) { }

                    // Saved as the employee's enable flag: true only while the inactivation date is
                    // after the current time, so a past (or missing) one disables the employee.
                    bool outOfCompany = lastTransferDateTmp > DateTime.Now;

                    // "0" means no match. The lookup uses the parsed integer, so an API number
                    // "00123" becomes "123" and matches a cached "123" but not a cached "00123".
                    string idEmployee = "0";
                    if (allEmployees.ContainsKey(number.ToString()))
                        idEmployee = allEmployees[number.ToString()].ToString();

                    if (idEmployee != "0") //já existe
                    {
                        // An existing employee gets only number, name, birthdate, enable flag,
                        // Talentia id and gender updated; any return of zero or more counts as
                        // success.
                        if (TimeTrackLogic.Logic.DbMethods.UpdateEmployee(
                            idEmployee,
                            number,
                            name,
                            birthdate,
                            outOfCompany,
                            id,
                            gender
                            ) >= 0)
                        {
                            count++;
                        }
                    }
                    else //novo
                    {
                        // A new employee is added with idEmployee "0", the row's number, name,
                        // gender, birthdate, admission date, image, enable flag and Talentia id,
                        // and fixed values in every other argument.
                        string resultsaveEdit = TimeTrackLogic.Logic.DbMethods.AddOrUpdateEmployee(
                            number,
                            name,
                            gender,
                            0,
                            birthdate,
                            "623e6c22-5f51-469d-851e-818b95d5bf33",
                            "",
                            "",
                            DateTime.Now,
                            "34e64f4f-07a3-4723-a660-27a1eef32f0d",
                            "0",
                            "45eebe60-f844-40e1-92d5-c1cc1527b450",
                            admissionDate,
                            "56a231af-85fe-4511-aca6-8a823a0ee22a",
                            "",
                            "",
                            string.Empty,
                            "34e64f4f-07a3-4723-a660-27a1eef32f0d",
                            "45eebe60-f844-40e1-92d5-c1cc1527b450",
                            "",
                            "",
                            "",
                            string.Empty,
                            string.Empty,
                            "0",
                            pathImage,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            outOfCompany,
                            string.Empty,
                            idEmployee,
                            true,
                            "88ef540a-3a00-4187-9cd8-89bd5877e692",
                            "",
                            "b556dbb3-1c92-41e6-a8b6-3b2ae5a4bc5c",
                            "Full-Time",
                            name,
                            1,
                            string.Empty,
                            id,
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
                            true,
                            "",
                            true,
                            true);

                        // The codes "-1" to "-7" count as failure; any other returned string
                        // counts as a saved employee.
                        if (resultsaveEdit != "-1" && resultsaveEdit != "-2" && resultsaveEdit != "-3" && resultsaveEdit != "-4" && resultsaveEdit != "-5" && resultsaveEdit != "-6" && resultsaveEdit != "-7")
                        {
                            count++;
                        }
                    }
                }

                // Reloads the cached employee table so a second import in the same session finds
                // the employees just added and updates them instead of adding them again.
                TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees = TimeTrackLogic.Logic.DbMethods.getAllEmployeesDetails(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), false, false);

                // Reports how many rows were updated or added, not how many rows the table held.
                ShowAlertBox(Resources.Localization.Resx.Synchronized + " " + count.ToString() + " " + Resources.Localization.Resx.Employees + "!", "Success");
            }
            catch (Exception exc)
            {
                // On an error the count alert is replaced by a generic error alert, and the
                // employees already saved stay saved.
                Log.Error("", exc);
                failed = true;
                ShowAlertBox(Resources.Localization.Resx.ErrorProcessingInformation, "Error");
            }

            // Runs even after an error. The completion alert is given only when no error
            // occurred; ShowAlertBox then keeps the count alert registered before it.
            RefreshEmployeesDepartmentsData(true, true);

            if (!failed)
                ShowAlertBox(Resources.Localization.Resx.ProcessImportCompleted, "Success");
        }
    }
}
