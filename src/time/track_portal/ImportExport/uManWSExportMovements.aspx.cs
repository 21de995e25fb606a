/*
 * Lets a user consult clock movements for the employees chosen in the selection tree over a date
 * range, then send them to the uMan web service. The consult button reads database rows into a
 * list of MovementUMan kept in session state. Every later postback or callback rebinds the grid
 * from that list, so the grid keeps its rows between requests. The export button takes that same
 * session list, checks the three connection fields and hands the list to a uManWS client, so a
 * consult must run before an export has anything to send.
 */
using DataLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.framework;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.logic.uManWS;
using time.track.utils;

namespace time.track_portal.ImportExport
{
    public partial class uManWSExportMovements : BasePageExtended
    {
        /// <summary>
        /// Kept in session so it survives from the consult request to the export request; it is
        /// null until the first consult in the session, and each consult replaces it rather than
        /// appending to it.
        /// </summary>
        public List<MovementUMan> uManWSExportMovementsList
        {
            get => (List<MovementUMan>)Session["uManWSExportMovementsList"];
            set => Session.Add("uManWSExportMovementsList", value);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // On-premise installs need the export module in the licence, while cloud installs pass
            // true for this argument; the rest of the page runs only when the check passes.
            if (ValidateUserAccess(null, !(TimeTrackLogic?.IsCloud() ?? false) ? TimeTrackLogic?.fLicence?.ModuleExportation == true : true))
            {
                loadLanguageResources();

                // Only on the first GET: writes a view audit entry with the page name in four
                // languages and seeds both date pickers from the user's saved filter dates.
                if (!IsCallback && !IsPostBack)
                {
                    string NameInt = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), time.track.logic.Shared.Rm_GetString("uManWSExportMovements", "PT"));
                    string NameUK = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), time.track.logic.Shared.Rm_GetString("uManWSExportMovements", "EN"));
                    string NameFR = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), time.track.logic.Shared.Rm_GetString("uManWSExportMovements", "FR"));
                    string NameSP = string.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), time.track.logic.Shared.Rm_GetString("uManWSExportMovements", "ES"));
                    TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", NameInt, NameUK, NameFR, NameSP, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                    ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                    ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
                }
                else
                {
                    // The grid's data source is not kept between requests, so it is rebound here
                    // from the session list; before any consult the grid stays unbound.
                    if (uManWSExportMovementsList != null)
                    {
                        ASPxGridView1.DataSource = uManWSExportMovementsList;
                        ASPxGridView1.DataBind();
                    }
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.ImportExport, "uMan");
            this.SetActiveMenuItems("ParentImportExport", "uManExport");
            ButtonImport.Text = Resx.Consult;
            ButtonCreate.Text = Resx.Export;
            ConfigureGridResources(ASPxGridView1);
        }

        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // An equal start and end date is accepted and gives a one-day range.
            if (ASPxDateEdit2.Date < ASPxDateEdit1.Date)
            {
                this.ShowAlertBox(Resx.TheStartDateMayNotExceedTheEndDate, "Error");
                return;
            }
            else
            {
                if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
                {
                    this.ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
                    return;
                }
                else
                {
                    // A fresh list is assigned before querying, so rows from an earlier consult
                    // never mix with this one.
                    uManWSExportMovementsList = new List<MovementUMan>();
                    string idEmployees = SelectionTree.GetSelectedIdEmployeesList();
                    // The end bound is the last second of the end day, so movements anywhere on
                    // that day are included: an end of 10 March becomes 10 March 00:00 plus one
                    // day minus one second, which is 10 March 23:59:59.
                    DataTable list = TimeTrackLogic.Logic.DbMethods.GetEmployeesMovimentsFromInterval(idEmployees, ASPxDateEdit1.Date.Date, ASPxDateEdit2.Date.Date.AddDays(1).AddSeconds(-1));
                    foreach (DataRow row in list.Rows)
                    {
                        uManWSExportMovementsList.Add(new MovementUMan 
                        { 
                            EmployeeId = row["rhEmployeeNumber"].ToString(),
                            Timestamp = Convert.ToDateTime(row["date"]),
                            TerminalId = row["code"].ToString(),
                            EmployeeCompany = row["CompanyNumber"].ToString()
                        });
                    }
                    ASPxGridView1.DataSource = uManWSExportMovementsList;
                    ASPxGridView1.DataBind();
                }
            }
        }

        /// <summary>
        /// Sends the consulted list; the caller has checked that every connection field is filled.
        /// </summary>
        private async Task GetDataFromUManAsync()
        {
            // Sets TLS 1.2 before the client is created; ServicePointManager settings apply to the
            // whole process, not just this request.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            uManWS uManWS = new uManWS(ASPxTextBoxWS.Text, ASPxTextBoxLogin.Text, ASPxTextBoxPassword.Text);
            await uManWS.SendMovementsAsync(uManWSExportMovementsList);
        }

        protected void ButtonCreate_Click(object sender, EventArgs e)
        {
            // An export needs a consulted list with at least one row, so a consult that found no
            // movements also stops here.
            if(uManWSExportMovementsList == null || uManWSExportMovementsList.Count == 0)
            {
                this.ShowAlertBox(Resx.TheTableHasNoData, "Error");
                return;
            }
            // The three connection values are only checked for being non-empty before they are
            // passed to the client.
            if (string.IsNullOrEmpty(ASPxTextBoxWS.Text) || string.IsNullOrEmpty(ASPxTextBoxLogin.Text) || string.IsNullOrEmpty(ASPxTextBoxPassword.Text))
            {
                this.ShowAlertBox(Resx.YouMustFillAllFieldsWithValidValues, "Error");
                return;
            }
            try
            {
                // Runs the send on a pool thread, so its awaits never wait for the request thread,
                // and blocks until it completes so any service error reaches the catch below.
                Task.Run(() => GetDataFromUManAsync()).GetAwaiter().GetResult();
                // Shown only when the send finished without throwing.
                this.ShowAlertBox(Resx.ProcessImportCompleted, "Success");
            }
            catch (Exception ex)
            {
                // The session list is left unchanged after a failure, so the user can correct the
                // connection fields and export again without a new consult.
                time.track.utils.Shared.Log.Error("Erro no envio para uMan", ex);
                this.ShowAlertBox("Erro ao enviar movimentos: " + ex.Message, "Error");
            }
        }
    }
}
