/*
 * Shows which employees are assigned to a chosen daily plan on a chosen date. The selected plan
 * id, the date and the last query result are kept in session under page-prefixed keys. Changing
 * the combo, changing the date or pressing the consult button all end in loadEmployees. The first
 * two store the new selection first; the button also writes a system audit entry in four
 * languages. On postbacks and callbacks the grid is rebound from the cached result rather than
 * queried again.
 */
namespace time.track.portal.Schedules
{
    using DevExpress.Web;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using time.track.logic;
    using time.track.logic.Resources.Localization;

    public class Schedules_ShowSchedulesEmployes : BasePageExtended
    {
        /// <summary>
        /// Returns DateTime.MinValue until set. Session.Add overwrites any existing value under the
        /// key.
        /// </summary>
        public DateTime sessionSelDate { get { return Session["ShowSchedulesEmployes_sessionSelDate"] == null ? DateTime.MinValue : (DateTime)Session["ShowSchedulesEmployes_sessionSelDate"]; } set { Session.Add("ShowSchedulesEmployes_sessionSelDate", value); } }
        /// <summary>
        /// Null until a plan is picked; loadEmployees treats null as "show an empty grid".
        /// </summary>
        public string sessionSelIdSchedule { get { return (string)Session["ShowSchedulesEmployes_sessionSelIdSchedule"]; } set { Session.Add("ShowSchedulesEmployes_sessionSelIdSchedule", value); } }
        /// <summary>
        /// Last non-null query result, used to rebind the grid on postbacks and callbacks. It is
        /// null before the first query.
        /// </summary>
        public DataTable sessionSchedulesDataTable { get { return (DataTable)Session["ShowSchedulesEmployes_sessionSchedulesDataTable"]; } set { Session.Add("ShowSchedulesEmployes_sessionSchedulesDataTable", value); } }

        private static readonly Guid _idFunction = Oids.idFunctionstimetrackPortalSchedulesEmployees;

        protected UpdatePanel UpdatePanel1;
        protected ASPxImage PageHeaderImage;
        protected ASPxLabel PageHeaderLabel;
        protected ASPxLabel ASPxLabelSchedule;
        protected ASPxComboBox ASPxComboBoxSchedules;
        protected ASPxLabel ASPxLabelDate;
        protected ASPxDateEdit ASPxDateEdit;
        protected ASPxButton ASPxButtonConsult;
        protected ASPxGridView ASPxGridView1;
        protected GenericExport btnExport;

        protected void Page_Load(object sender, EventArgs e)
        {

            if (!ValidateUserAccess(_idFunction))
            {
                return;
            }

            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("SearchDailyPlan");
                LoadInitialData();
            }
            else
            {
                // Rebinds from the cached table instead of requerying. Before any query this binds
                // null.
                ASPxGridView1.DataSource = sessionSchedulesDataTable;
                ASPxGridView1.DataBind();
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Schedules, Resx.ConsultPlanDaily);
            SetActiveMenuItems("ParentSchedules", "ConsultPlanDaily");
            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = Resx.ConsultPlanDaily;
            ASPxLabelSchedule.Text = Resx.DailyPlan + ":";
            ASPxLabelDate.Text = Resx.Date + ":";
            ASPxButtonConsult.Text = Resx.Consult;
        }

        private void LoadInitialData()
        {

            // Control and session date both start at DateTime.Now, time of day included. A query
            // made without touching the date therefore uses today.
            ASPxDateEdit.Date = DateTime.Now;
            sessionSelDate = DateTime.Now;

            ASPxComboBoxSchedules.Items.Clear();
            ASPxComboBoxSchedules.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ScheduleEnabledList;
            ASPxComboBoxSchedules.ValueField = "IdSchedules";
            ASPxComboBoxSchedules.TextField = "Name";
            ASPxComboBoxSchedules.DataBind();



        }

        protected void ASPxComboBoxSchedules_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stored as a string because GetEmployeesOnScheduleOnDate takes the id in that form.
            sessionSelIdSchedule = ASPxComboBoxSchedules.SelectedItem.Value.ToString();
            loadEmployees();
        }

        private void loadEmployees()
        {
            // Two cases fall back to an empty grid: no plan chosen, or a null result. The empty
            // table is not cached, so a later postback rebinds the previous cached result.
            if (sessionSelIdSchedule != null)
            {
                var employees = TimeTrackLogic.Logic.DbMethods.GetEmployeesOnScheduleOnDate(sessionSelDate, sessionSelIdSchedule);
                if (employees != null)
                {
                    sessionSchedulesDataTable = employees;
                    ASPxGridView1.DataSource = employees;
                    ASPxGridView1.DataBind();
                    return;
                }
            }
            ASPxGridView1.DataSource = new DataTable();
            ASPxGridView1.DataBind();


        }

        protected void ASPxDateEdit_DateChanged(object sender, EventArgs e)
        {
            // The date is saved before querying so loadEmployees reads the new value from session.
            sessionSelDate = ASPxDateEdit.Date;
            loadEmployees();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // The audit is written only when a plan is selected; the employee list is reloaded
            // either way.
            if (ASPxComboBoxSchedules.SelectedItem != null)
            {
                // Each language's ConsultDailyPlan template is filled with three values: that
                // language's SearchDailyPlan text, the plan name and the date as shown in the
                // editor.
                var pt = string.Format(Shared.Rm_GetString("ConsultDailyPlan", "PT"), Shared.Rm_GetString("SearchDailyPlan", "PT"), ASPxComboBoxSchedules.SelectedItem.Text, ASPxDateEdit.Text);
                var en = string.Format(Shared.Rm_GetString("ConsultDailyPlan", "EN"), Shared.Rm_GetString("SearchDailyPlan", "EN"), ASPxComboBoxSchedules.SelectedItem.Text, ASPxDateEdit.Text);
                var fr = string.Format(Shared.Rm_GetString("ConsultDailyPlan", "FR"), Shared.Rm_GetString("SearchDailyPlan", "FR"), ASPxComboBoxSchedules.SelectedItem.Text, ASPxDateEdit.Text);
                var es = string.Format(Shared.Rm_GetString("ConsultDailyPlan", "ES"), Shared.Rm_GetString("SearchDailyPlan", "ES"), ASPxComboBoxSchedules.SelectedItem.Text, ASPxDateEdit.Text);
                // Passes the four localized texts, the current user id as a string and "Portal" to
                // addSystemAudit under a fixed audit id.
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", pt, en, fr, es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            }
            loadEmployees();
        }
    }
}
