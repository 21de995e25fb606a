using DevExpress.Utils;
using DevExpress.Web;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using static time.track.utils.Shared;
using Resources = time.track.logic.Resources;

namespace time.track_portal.ImportExport
{
    /// <summary>
    /// Página de importação de férias a partir do SAP.
    /// </summary>
    public partial class SAPImportVacations : BasePageExtended
    {
        /// <summary>
        /// Obtém ou define a tabela com dados de férias exportados do SAP.
        /// A informação está armazenada em Session["dtExcel15"].
        /// </summary>
        public DataTable dtExcel15 { get { return (DataTable)Session["dtExcel15"]; } set { Session.Add("dtExcel15", value); } }

        /// <summary>
        /// Carrega a página:
        /// valida acesso do utilizador,
        /// ativa upload de ficheiro,
        /// carrega recursos de idioma,
        /// prepara pasta temporária e mostra dados previamente carregados.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(null, TimeTrackLogic?.IsCloud() == true || TimeTrackLogic?.fLicence?.ModuleExportation == true))
                return;

            FileUploadDocument.Attributes["onchange"] = "UploadFile(this)";

            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                LoadInitialData();

                // The system temp path lies outside the web root, where an uploaded page could be
                // served.
                string path = Path.GetTempPath();
                if (!path.EndsWith("\\"))
                    path += "\\";

                tempPath = path + @"temp\" + Utils.RandomString(8);
                try { System.IO.Directory.CreateDirectory(tempPath); }
                catch (Exception ex) { Log.Error("", ex); }
            }
            else
            {
                if (dtExcel15 != null)
                {
                    ASPxGridView1.Visible = true;
                    ASPxGridView1.DataSource = dtExcel15;
                    ASPxGridView1.DataBind();
                }
            }
        }

        /// <summary>
        /// Carrega os textos traduzidos da página e configura a grelha de preview.
        /// </summary>
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resources.Localization.Resx.ImportExport, "");
            SetActiveMenuItems("ParentImportExport", "");
            PageHeaderLabel.Text = Resources.Localization.Resx.SAPImportVacations;
            ButtonUploadDocument.Text = Resources.Localization.Resx.Load;
            ButtonImport.Text = Resources.Localization.Resx.Import;

            ConfigureGridResources(ASPxGridView1);
        }

        /// <summary>
        /// Faz carregamentos iniciais adicionais da página.
        /// </summary>
        private void LoadInitialData()
        {
            // Carregamentos adicionais não necessários aqui
        }

        /// <summary>
        /// Importa a tabela resultante da leitura do ficheiro SAP.
        /// Para cada registo:
        /// identifica colaborador pelo número RH,
        /// percorre o intervalo de férias,
        /// verifica se já existem férias ou ausências,
        /// verifica saldo disponível
        /// cria o pedido de férias automaticamente aprovado.
        /// </summary>
        /// <param name="dtResult">Tabela com os campos number, beginDate e endDate.</param>
        /// <returns>Número de períodos/dias de férias importados.</returns>
        public int importDataTable(DataTable dtResult)
        {
            // Counts days booked, not file rows: a row spanning five free days with enough balance
            // adds 5.
            int count = 0;
            for (int i = 0; i < dtResult.Rows.Count; i++)
            {
                // Columns are the trimmed text from importFile, so beginDate and endDate must
                // still be yyyyMMdd digits. Anything shorter throws here and aborts the whole
                // import, along with rows not yet processed.
                string number = dtResult.Rows[i]["number"].ToString();
                string begin = dtResult.Rows[i]["beginDate"].ToString();
                string end = dtResult.Rows[i]["endDate"].ToString();

                // Example: "20240305" becomes 5 March 2024 at midnight. Substring(6, 2) needs at
                // least 8 characters.
                DateTime beginDate = new DateTime(Convert.ToInt32(begin.Substring(0, 4)), Convert.ToInt32(begin.Substring(4, 2)), Convert.ToInt32(begin.Substring(6, 2)), 0, 0, 0);
                DateTime endDate = new DateTime(Convert.ToInt32(end.Substring(0, 4)), Convert.ToInt32(end.Substring(4, 2)), Convert.ToInt32(end.Substring(6, 2)), 0, 0, 0);

                // Rows whose HR number matches no employee are skipped without any message.
                DataTable dtEmployee = TimeTrackLogic.Logic.DbMethods.GetEmployeeFromRHNumber(number, false);

                if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                {
                    string idEmployee = dtEmployee.Rows[0]["idEmployees"].ToString();

                    // Walks the period one calendar day at a time, inclusive of endDate. Weekends
                    // and holidays are not filtered here.
                    while (beginDate <= endDate)
                    {
                        // Last second of the current day, e.g. 05/03 00:00:00 gives 05/03
                        // 23:59:59. The booked vacation therefore covers exactly one day.
                        DateTime endTime = beginDate.AddDays(1).AddSeconds(-1);
                        // A day that already has a vacation is not booked again, so re-importing
                        // the same file adds nothing for days already booked.
                        DataTable dt = TimeTrackLogic.Logic.DbMethods.GetEmployeeVacationFromDate(idEmployee, beginDate);
                        if (dt == null || dt.Rows.Count == 0)
                        {
                            // Any absence returned for this day blocks the vacation booking for
                            // that day.
                            DataTable dtAbsences = TimeTrackLogic.Logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, beginDate, endDate, beginDate, false, false, true);
                            if (dtAbsences == null || dtAbsences.Rows.Count == 0)
                            {
                                // Each booked entry requests exactly one day, so the guard below
                                // always runs.
                                double totalPeriodRequested = 1;
                                if (totalPeriodRequested > 0)
                                {
                                    // The balance is read again for every day, so days booked
                                    // earlier in this loop already count as used.
                                    DataTable dtVacationsResume = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, beginDate.Year);
                                    // If the yearly summary does not exist yet, it is calculated
                                    // and read once more. The Rows[0] reads below assume that
                                    // second read returns a row.
                                    if (dtVacationsResume.Rows.Count < 1)
                                    {
                                        TimeTrackLogic.Logic.Core.CalcVacationsResume(idEmployee, beginDate.Year);
                                        dtVacationsResume = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, beginDate.Year);
                                    }
                                    double totalVacation = Convert.ToDouble(dtVacationsResume.Rows[0]["total"]);
                                    double totalOlder = Convert.ToDouble(dtVacationsResume.Rows[0]["older"]);
                                    // Days carried over from earlier years count toward the
                                    // balance only when olderApproved is true.
                                    if (!Convert.ToBoolean(dtVacationsResume.Rows[0]["olderApproved"]))
                                        totalOlder = 0;
                                    double used = Convert.ToDouble(dtVacationsResume.Rows[0]["used"]);
                                    // Example: total 22, older 3 (approved), used 24 gives balance
                                    // 1, so one more day fits and the next day is skipped.
                                    double balance = totalVacation + totalOlder - used;
                                    if (totalPeriodRequested > balance)
                                    {
                                        // A day with no balance left is skipped, but later days in
                                        // the period are still checked one by one.
                                        beginDate = beginDate.AddDays(1);
                                        continue;
                                    }
                                }

                                string result = null;
                                // A return of 0 means the vacation was created. The final true
                                // argument creates it already approved, as described in the
                                // summary.
                                if (TimeTrackLogic.Logic.DbMethods.addEmployeeVacations(idEmployee, beginDate, endTime, totalPeriodRequested, "", true, "146ed7d9-3108-4b71-a3e1-7cef7698e43a", ref result, true) == 0)
                                {
                                    count += 1;
                                    // Keeps the year's used days current for the next day's balance.
                                    TimeTrackLogic.Logic.Core.RefreshVacationsResume(idEmployee, beginDate.Year, "-1");
                                }
                            }
                        }

                        beginDate = beginDate.AddDays(1);
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Executa a importação propriamente dita dos dados carregados do ficheiro SAP.
        /// </summary>
        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            try
            {
                // With no file loaded, the button does nothing and shows no message.
                if (dtExcel15 != null)
                {
                    if (dtExcel15.Rows.Count == 0)
                    {
                        ShowAlertBox(Resources.Localization.Resx.ThereAreNoVacationsToSynchronizeUseTheRefreshButton, "Error");
                        return;
                    }

                    // A failure partway leaves the days already booked in place, and the catch
                    // shows only a generic error.
                    int result = importDataTable(dtExcel15);

                    ShowAlertBox(Resources.Localization.Resx.Synchronized + " " + result.ToString() + "!", "Success");
                }
            }
            catch (Exception exp)
            {
                Log.Error("Error import schedules from SAP!", exp);
                ShowAlertBox(Resources.Localization.Resx.ErrorImportingFile, "Error");
            }
        }

        /// <summary>
        /// Lê um ficheiro SAP de posição fixa e converte-o numa tabela com:
        /// número do colaborador,
        /// data de início de férias,
        /// data de fim de férias.
        /// </summary>
        /// <param name="path">Caminho completo do ficheiro carregado.</param>
        /// <returns>Tabela pronta a ser validada/importada.</returns>
        public DataTable importFile(string path)
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("number");
            dtResult.Columns.Add("beginDate");
            dtResult.Columns.Add("endDate");

            // The table was just created, so this clear has no effect.
            if (dtResult != null)
                dtResult.Rows.Clear();

            // The file is read as ISO-8859-1 (Latin-1), not UTF-8.
            using (StreamReader oReader = new StreamReader(path, Encoding.GetEncoding("iso-8859-1")))
            {
                string line;
                while ((line = oReader.ReadLine()) != null)
                {
                    // Empty lines are skipped. Any other line must be at least 24 characters, or
                    // Substring throws and the whole file fails.
                    if (line.Length > 0)
                    {
                        // Fixed layout: characters 0-7 are the employee number, 8-15 the begin
                        // date and 16-23 the end date.
                        string numberText = line.Substring(0, 8);
                        string beginText = line.Substring(8, 8);
                        string endText = line.Substring(16, 8);

                        dtResult.Rows.Add();
                        dtResult.Rows[dtResult.Rows.Count - 1]["number"] = numberText.Trim();
                        dtResult.Rows[dtResult.Rows.Count - 1]["beginDate"] = beginText.Trim();
                        dtResult.Rows[dtResult.Rows.Count - 1]["endDate"] = endText.Trim();
                    }
                }
            }

            return dtResult;
        }

        /// <summary>
        /// Guarda o ficheiro carregado no temp do servidor, processa-o e mostra o preview.
        /// </summary>
        protected void UploadFile(object sender, EventArgs e)
        {
            string FileName = Path.GetFileName(FileUploadDocument.FileName);
            // tempPath is only set on the first GET request. The uploaded file keeps its original
            // name and is deleted once read.
            string path = tempPath + "\\" + FileName;
            FileUploadDocument.SaveAs(path);

            // The import button is disabled again and dtExcel15 cleared when parsing fails.
            Label1.Visible = true;
            ButtonImport.Enabled = true;

            try
            {
                dtExcel15 = importFile(path);
                ASPxGridView1.DataSource = dtExcel15;
            }
            catch (Exception exp)
            {
                Log.Error("Error import employees from SAP: " + exp.Message, exp);
                dtExcel15 = null;
                ButtonImport.Enabled = false;
                ShowAlertBox(Resources.Localization.Resx.ErrorImportingFile, "Error");
            }
            finally
            {
                try { File.Delete(path); }
                catch (Exception ex) { Log.Error("", ex); }
            }
        }
    }
}
