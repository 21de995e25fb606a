/*
 * Shows each selected employee's hour-package balance for the current month, both in minutes and
 * as signed hours:minutes. The table is built on the first request and bound on every request in
 * which it exists. A consult click logs an audit entry and calls GetTable, which picks the
 * employee ids and hands them to consultData to fill the rows. When an employee has no record for
 * the current month, consultData computes one from the latest earlier balance and the month's
 * total, applies the configured caps and saves it, so viewing the page can create records. Users
 * with a data-only role see only their own balance and no employee picker.
 */
using System;
using System.Web.UI;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track.portal
{
    public partial class PackageHoursAvailable : BasePageExtended
    {
        protected UpdatePanel UpdatePanel1;
        protected ASPxImage PageHeaderImage;
        protected ASPxLabel PageHeaderLabel;
        protected ASPxButton ASPxButton2;
        protected ASPxLabel ASPxLabelDepartamento;
        protected SelectionTree SelectionTree;
        protected ASPxGridView ASPxGridView1;
        protected GenericExport btnExport;

        private void Page_Load(object sender, EventArgs e)
        {
            // Cloud installations get access without a licence check; otherwise the licence must
            // include the package-hours module, and a missing logic object or licence counts as
            // not licensed.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalPackageHoursAvailable, TimeTrackLogic?.IsCloud() ?? false
                ? true
                : TimeTrackLogic?.fLicence?.ModulePackageHours ?? false))
            {
                return;
            }

            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                // The view audit is written in Portuguese, English, French and Spanish, each built
                // from the same resource keys for that language.
                string message1 = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("PackageHoursTotal", "PT"));
                string message2 = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("PackageHoursTotal", "EN"));
                string message3 = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("PackageHoursTotal", "FR"));
                string message4 = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("PackageHoursTotal", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", message1, message2, message3, message4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // The columns match the row layout written by consultData: id, number, name,
                // balance in minutes and formatted hours.
                dtPackageHoursAvailable = new System.Data.DataTable();
                dtPackageHoursAvailable.Columns.Add("idEmployee", typeof(String));
                dtPackageHoursAvailable.Columns.Add("number", typeof(Int32));
                dtPackageHoursAvailable.Columns.Add("name", typeof(String));
                dtPackageHoursAvailable.Columns.Add("balance", typeof(Int32));
                dtPackageHoursAvailable.Columns.Add("balanceHours", typeof(String));

                //verifica se o user so tem permissao consultar dados
                //caso o utilizador e isdataBool o campo de defartamento desaparece
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    SelectionTree.DdNodes.Visible = false;
                    ASPxLabelDepartamento.Visible = false;
                }

            }

            // The table is created only on a first, non-callback request; binding whenever it
            // exists keeps the rows on later postbacks.
            if (dtPackageHoursAvailable != null)
            {
                ASPxGridView1.KeyFieldName = "idEmployee";
                ASPxGridView1.DataSource = dtPackageHoursAvailable;
                ASPxGridView1.DataBind();
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(logic.Resources.Localization.Resx.Time, logic.Resources.Localization.Resx.PackageHoursTotal);
            SetActiveMenuItems("ParentTime", "PackageHoursTotal");
            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = logic.Resources.Localization.Resx.PackageHoursTotal;
            ASPxLabelDepartamento.Text = logic.Resources.Localization.Resx.Employees + ":";
            ASPxButton2.Text = logic.Resources.Localization.Resx.Consult;

        }

        public void GetTable()
        {
            //clear items
            dtPackageHoursAvailable.Rows.Clear();

            string queryEmployees = "";

            //caso o utilizador e isdataBool a consulta de empragos e so do proprio empregado
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                // For a data-only role the list holds just the user's own id, quoted in the same
                // form as the selected-id list that consultData splits and unquotes.
                queryEmployees = $"'{TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString()}'";
            }
            else
            {
                //verifica se foi selecionado algum nodo
                if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
                {
                    ShowAlertBox(logic.Resources.Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                    return;
                }

                queryEmployees = SelectionTree.GetSelectedIdEmployeesList();
            }

            // Fills the cleared table with one row per found employee before the grid is rebound.
            consultData(queryEmployees);

            ASPxGridView1.DataSource = dtPackageHoursAvailable;
            ASPxGridView1.KeyFieldName = "idEmployee";
            ASPxGridView1.DataBind();
        }

        private void consultData(string queryEmployees)
        {
            // Expects a comma-separated list of ids that may be quoted: for example "'a1', 'b2'"
            // splits into "'a1'" and " 'b2'", and trimming and quote removal turn these into "a1"
            // and "b2"; blank pieces are skipped.
            string[] employees = queryEmployees.Split(',');
            foreach (string idemp in employees)
            {
                int balaceMinutes = 0;
                string idEmp = idemp.Trim().Replace("'", "");
                if (idEmp == "")
                {
                    continue;
                }

                System.Data.DataTable dtEmployee = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmp, false);
                // Employees not found are skipped and get no row.
                if (dtEmployee == null || dtEmployee.Rows.Count == 0)
                {
                    continue;
                }

                Int32 number = Convert.ToInt32(dtEmployee.Rows[0]["number"]);
                string name = dtEmployee.Rows[0]["name"].ToString();

                //Verifica se existem registos para este employee no mês atual
                System.Data.DataTable dtHoursPackage = TimeTrackLogic.Logic.DbMethods.GetAllHoursPackageFiltrerByIdEmployeeAndDate(idEmp, DateTime.Now.Month, DateTime.Now.Year);

                // With no record for the current month, a new balance is computed and inserted;
                // otherwise the stored balance is used as is.
                if (dtHoursPackage == null || dtHoursPackage.Rows.Count == 0)
                {
                    System.Data.DataTable dtLastHoursPackage = TimeTrackLogic.Logic.DbMethods.GetAllHoursPackageFiltrerByIdEmployeeAndBeforeDate(idEmp, DateTime.Now);
                    Int32 leftMinutesLast = 0;

                    //Se for o primeiro registo inserir na tabela o saldo da tabela packageHours
                    if (dtLastHoursPackage != null && dtLastHoursPackage.Rows.Count != 0)
                    {
                        leftMinutesLast = Convert.ToInt32(dtLastHoursPackage.Rows[0]["balance"]);
                        // Carry-over from the latest earlier record is capped by
                        // HourPackageMaxMonthPass when that parameter is positive, while zero or
                        // less means no cap; for example, a cap of 600 and a previous balance of
                        // 900 carry 600.
                        if (leftMinutesLast > TimeTrackLogic.Logic.Parameters.ParametersDto.HourPackageMaxMonthPass && TimeTrackLogic.Logic.Parameters.ParametersDto.HourPackageMaxMonthPass > 0)
                        {
                            leftMinutesLast = TimeTrackLogic.Logic.Parameters.ParametersDto.HourPackageMaxMonthPass;
                        }
                    }


                    //campos do montante do mês seguinte
                    System.Data.DataTable dtEmployeeData = TimeTrackLogic.Logic.DbMethods.GetTotalHoursPackageFromMonthOfEmployee(idEmp, DateTime.Now.Month, DateTime.Now.Year, -1);
                    if (dtEmployeeData != null && dtEmployeeData.Rows.Count > 0)
                    {
                        try
                        {
                            // A value that cannot be converted, such as a database null, counts as
                            // zero.
                            balaceMinutes = Convert.ToInt32(dtEmployeeData.Rows[0][0]);
                        }
                        catch
                        {
                            balaceMinutes = 0;
                        }
                    }

                    //Soma o saldo anterior
                    balaceMinutes = balaceMinutes + leftMinutesLast;

                    // The total is capped by HourPackageMaxMonthMinutes when that parameter is
                    // positive: continuing the example, 600 carried plus a month total of 300
                    // gives 900, which a cap of 800 cuts to 800.
                    if (balaceMinutes > TimeTrackLogic.Logic.Parameters.ParametersDto.HourPackageMaxMonthMinutes && TimeTrackLogic.Logic.Parameters.ParametersDto.HourPackageMaxMonthMinutes > 0)
                    {
                        balaceMinutes = TimeTrackLogic.Logic.Parameters.ParametersDto.HourPackageMaxMonthMinutes;
                    }

                    // Saves the computed balance dated now, so the next consult in the same month
                    // reads it through the else branch instead of computing it again.
                    TimeTrackLogic.Logic.DbMethods.InsertHoursPackage(idEmp, DateTime.Now, balaceMinutes);
                }
                else
                {
                    balaceMinutes = Convert.ToInt32(dtHoursPackage.Rows[0]["balance"]);
                }


                var timeSpan = TimeSpan.FromMinutes(balaceMinutes);
                // The hours part drops its sign and the sign is added back once below, because
                // truncating to int loses it for balances under an hour: -30 minutes gives
                // TotalHours -0.5, cast to 0 and shown as "-0:30"; -90 gives "-1:30" and 125 gives
                // "2:05".
                string balanceHours = $"{((int)timeSpan.TotalHours).ToString().Replace("-", "")}:{timeSpan:mm}";
                if (timeSpan.TotalMinutes < 0)
                {
                    balanceHours = "-" + balanceHours;
                }

                dtPackageHoursAvailable.Rows.Add(idEmp, number, name, balaceMinutes, balanceHours);
            }


        }


        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {
            // Logs the consult in all four languages, including the selection's displayed text,
            // before loading.
            string message1 = string.Format(Shared.Rm_GetString("ConsultContacts", "PT"), Shared.Rm_GetString("PackageHoursTotal", "PT"), SelectionTree.DdNodes.Text);
            string message2 = string.Format(Shared.Rm_GetString("ConsultContacts", "EN"), Shared.Rm_GetString("PackageHoursTotal", "EN"), SelectionTree.DdNodes.Text);
            string message3 = string.Format(Shared.Rm_GetString("ConsultContacts", "FR"), Shared.Rm_GetString("PackageHoursTotal", "FR"), SelectionTree.DdNodes.Text);
            string message4 = string.Format(Shared.Rm_GetString("ConsultContacts", "ES"), Shared.Rm_GetString("PackageHoursTotal", "ES"), SelectionTree.DdNodes.Text);
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", message1, message2, message3, message4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            GetTable();
        }

        /// <summary>
        /// Adjusts the display text by column name; values that match none of the cases keep the
        /// grid's default text.
        /// </summary>
        protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
        {
            if (e.Column.Name == "dateApprovedRejected" || e.Column.Name == "dateDeleted")
            {
                // A date of 1900-01-01 is shown as a blank.
                if (Convert.ToDateTime(e.Value).Equals(new DateTime(1900, 1, 1)))
                {
                    e.DisplayText = " ";
                }

            }

            if (e.Column.Name == "typeOfTracking")
            {
                // Tracking type codes are mapped to localized labels; an unknown code is shown as
                // stored.
                if (e.Value.ToString() == "vacations")
                {
                    e.DisplayText = logic.Resources.Localization.Resx.Vacations;
                }
                if (e.Value.ToString() == "absences")
                {
                    e.DisplayText = logic.Resources.Localization.Resx.Absences;
                }
                if (e.Value.ToString() == "moviments")
                {
                    e.DisplayText = logic.Resources.Localization.Resx.Movements;
                }
            }

            if (e.Column.Name == "approvedRejected" || e.Column.Name == "deleted")
            {
                // Boolean values are compared as text ignoring case, so both "True" and "true"
                // become the localized Yes.
                if (e.Value.ToString().Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    e.DisplayText = logic.Resources.Localization.Resx.Yes;
                }

                if (e.Value.ToString().Equals("false", StringComparison.OrdinalIgnoreCase))
                {
                    e.DisplayText = logic.Resources.Localization.Resx.No;

                }
            }
        }
    }
}
