using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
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
    /// Página de exportação de movimentos para a plataforma Talentia via API.
    /// Permite consultar as entradas e saídas no período e enviá-las para o sistema externo.
    /// </summary>
    public partial class TalentiaApiExportMovements : BasePageExtended
    {
        /// <summary>
        /// Obtém ou define a tabela com os movimentos preparados para exportação para a Talentia.
        /// </summary>
        public DataTable TalentiaApiExportMovementsList { get { return (DataTable)Session["TalentiaApiExportMovementsList"]; } set { Session.Add("TalentiaApiExportMovementsList", value); } }

        /// <summary>
        /// Carrega a página:
        /// valida acesso do utilizador,
        /// carrega recursos de idioma,
        /// regista auditoria,
        /// inicializa intervalo de datas
        /// e mostra os dados previamente consultados.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(null, TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModuleExportation == true))
                return;

            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                // Auditoria
                string message_pt = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("TalentiaApiExportMovements", "PT"));
                string message_en = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("TalentiaApiExportMovements", "EN"));
                string message_fr = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("TalentiaApiExportMovements", "FR"));
                string message_es = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("TalentiaApiExportMovements", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", message_pt, message_en, message_fr, message_es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
            }
            else
            {
                // Rebinds the table stored in session on every postback or callback, so grid
                // paging and sorting keep their data.
                if (TalentiaApiExportMovementsList != null)
                {
                    ASPxGridView1.DataSource = TalentiaApiExportMovementsList;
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
            SetActiveMenuItems("ParentImportExport", "uManExport");
            ButtonImport.Text = Resources.Localization.Resx.Consult;
            ButtonCreate.Text = Resources.Localization.Resx.Export;

            ConfigureGridResources(ASPxGridView1);
        }

        /// <summary>
        /// Consulta os movimentos do intervalo selecionado para os colaboradores escolhidos,
        /// agrupando-os em pares de entrada/saída e preparando a tabela para exportação.
        /// </summary>
        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // Only the end date is compared before the start date; times of day are also part of
            // the comparison.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                ShowAlertBox(Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }

            if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
            {
                ShowAlertBox(Resources.Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                return;
            }

            // Every consult replaces the session table, so export always sends the pairs from the
            // latest consult.
            TalentiaApiExportMovementsList = new DataTable();
            TalentiaApiExportMovementsList.Columns.Add("idMovimentsEntry");
            TalentiaApiExportMovementsList.Columns.Add("idMovimentsExit");
            TalentiaApiExportMovementsList.Columns.Add("number");
            TalentiaApiExportMovementsList.Columns.Add("name");
            TalentiaApiExportMovementsList.Columns.Add("department");
            TalentiaApiExportMovementsList.Columns.Add("entry");
            TalentiaApiExportMovementsList.Columns.Add("exit");

            foreach (EmployeeReportDto emp in SelectionTree.GetSelectedNodesReport())
            {
                AddEmployeeEntryExitPairs(emp.IdEmployees.ToString());
            }

            ASPxGridView1.DataSource = TalentiaApiExportMovementsList;
            ASPxGridView1.DataBind();
        }

        /// <summary>
        /// Processa os movimentos de um colaborador e agrupa entradas e saídas em registos únicos para exportação.
        /// </summary>
        private void AddEmployeeEntryExitPairs(string idEmployee)
        {
            // The interval runs from the start date at 00:00:00 to the end date at 23:59:59, so
            // both selected days are included. Pairing assumes the rows come in chronological
            // order.
            DataTable dtMov = TimeTrackLogic.Logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), false);
            if (dtMov != null && dtMov.Rows.Count > 0)
            {
                // The work summary supplies each HR day's startOfDay and endOfDay limits, so
                // punches after midnight can belong to the previous day.
                DataTable dtDays = TimeTrackLogic.Logic.DbMethods.GetWorkResume(ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1), idEmployee, "", false, false, false, false, false, false);

                DateTime lastDayRH = new DateTime();
                DateTime lastEntryDate = new DateTime();
                string lastIdMoviments = "";
                foreach (DataRow row in dtMov.Rows)
                {
                    DateTime date = Convert.ToDateTime(row["date"]);
                    string tipoMov = row["movimentType"].ToString();

                    DateTime realDayRH = date.Date;

                    // Compares the punch, as yyyy-MM-dd HH:mm:ss text, strictly between startOfDay
                    // and endOfDay. A punch exactly on a boundary keeps its calendar date.
                    DataRow[] result = dtDays.Select(string.Format("'{0:yyyy-MM-dd HH:mm:ss}' > startOfDay AND '{0:yyyy-MM-dd HH:mm:ss}' < endOfDay", date, date));
                    if (result != null && result.Length > 0)
                    {
                        realDayRH = Convert.ToDateTime(result[0]["date"]);
                    }

                    // The first entry of a new HR day opens a pair; an exit with no open pair is
                    // skipped.
                    if (lastDayRH != realDayRH)
                    {
                        if (!SharedUtils.IsEntryMovement(tipoMov, false))
                            continue;

                        lastEntryDate = date;

                        lastDayRH = realDayRH;
                        lastIdMoviments = row["idMoviments"].ToString();
                    }
                    else
                    {
                        // Another entry on the same day replaces the pending one, so only the last
                        // entry before an exit is paired.
                        if (SharedUtils.IsEntryMovement(tipoMov, false))
                        {
                            lastEntryDate = date;
                            lastDayRH = realDayRH;
                            lastIdMoviments = row["idMoviments"].ToString();
                        }
                        else
                        {
                            // An exit closes the pair and resets the state. A second exit that
                            // follows is then skipped, because the reset day differs from
                            // every real day.
                            TalentiaApiExportMovementsList.Rows.Add(lastIdMoviments, row["idMoviments"].ToString(), row["number"].ToString(), row["name"].ToString(), row["depName"].ToString(), lastEntryDate.ToString("yyyy-MM-dd HH:mm:ss"), date.ToString("yyyy-MM-dd HH:mm:ss"));
                            lastEntryDate = new DateTime();
                            lastDayRH = new DateTime();
                            lastIdMoviments = "";
                        }
                    }
                }
            }
        }

        private async Task GetDataFromUManAsync()
        {
            // Forces TLS 1.2 for the whole process, not only for this request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            TalentiaApi api = new TalentiaApi(TimeTrackLogic.Logic, ASPxTextBoxWS.Text, ASPxTextBoxLogin.Text, ASPxTextBoxPassword.Text);
            api.Token = "";

            foreach (DataRow row in TalentiaApiExportMovementsList.Rows)
            {
                // Skips rows without an exit. Rows built by AddEmployeeEntryExitPairs always have one, so this
                // only matters for other data.
                if (row["exit"].ToString() != "")
                {
                    // Movements are sent one at a time and awaited in order. An exception stops
                    // the rest and reaches ButtonCreate_Click.
                    await api.AddMovements(new TalentiaApi.Movements()
                    {
                        UserIdentifier = row["number"].ToString(),
                        Startdate = Convert.ToDateTime(row["entry"]).ToString("yyyy-MM-dd HH:mm:ss"),
                        Enddate = Convert.ToDateTime(row["exit"]).ToString("yyyy-MM-dd HH:mm:ss")
                    });
                }
            }
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            if (TalentiaApiExportMovementsList == null || TalentiaApiExportMovementsList.Rows.Count == 0)
            {
                ShowAlertBox(Resources.Localization.Resx.TheTableHasNoData, "Error");
                return;
            }

            if (string.IsNullOrEmpty(ASPxTextBoxWS.Text) || string.IsNullOrEmpty(ASPxTextBoxLogin.Text) || string.IsNullOrEmpty(ASPxTextBoxPassword.Text))
            {
                ShowAlertBox(Resources.Localization.Resx.YouMustFillAllFieldsWithValidValues, "Error");
                return;
            }

            // Runs the async call on the thread pool and blocks until it ends, so the success
            // alert only appears after every send. A failure surfaces as an AggregateException.
            Task.Run(() => GetDataFromUManAsync()).Wait();

            ShowAlertBox(Resources.Localization.Resx.ProcessImportCompleted, "Success");
        }
    }
}
