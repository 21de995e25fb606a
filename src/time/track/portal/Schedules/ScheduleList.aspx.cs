/*
 * Lists schedules (daily plans) from the logged-in context's cached schedule list and lets the
 * user delete them from a DevExpress grid. Page_Load checks read access first and stops there on
 * failure. It rebinds the grid on every request, so grid events such as RowDeleting always have a
 * data source. A delete removes the schedule's breaks and then the schedule in the database,
 * prunes both in-memory schedule lists, and rebinds.
 */
namespace time.track.portal.Schedules
{
    using DevExpress.Web;
    using DevExpress.XtraPrinting;
    using log4net;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Web.UI;
    using time.track.logic;
    using time.track.logic.Dtos;
    using time.track.logic.Resources.Localization;
    using time.track.utils;
    using System.Web.UI.WebControls;


    public class ScheduleList : BasePageExtended
    {
        /// <summary>
        /// Read-permission function id; Page_Load checks it before any other work.
        /// </summary>
        Guid idFunction = Oids.idFunctionstimetrackPortalSchedulesRead;

        protected UpdatePanel UpdatePanel1;
        protected ASPxImage PageHeaderImage;
        protected ASPxLabel PageHeaderLabel;
        protected ASPxButton ButtonNew;
        protected ASPxGridView ASPxGridView1;
        protected GridViewCommandColumnCustomButton editButton;
        protected GridViewCommandColumnCustomButton deleteButton;
        protected GenericExport btnExport;

        private void Page_Load(object sender, EventArgs e)
        {

            // On failed access the page returns before labels, audit or grid binding are set up.
            if (!ValidateUserAccess(idFunction))
            {
                return;
            }

            loadLanguageResources();

            // Runs only on the first GET, so the view audit is written once per visit. The New
            // button is hidden when the create function is absent.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ConsultPlanDaily");

                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalSchedulesCreate))
                {
                    ButtonNew.Visible = false;
                }

            }

            // Bound outside the first-load branch so postbacks and callbacks, including deletes,
            // rebind the grid.
            BindGridView();

            // The URL ends at the query key with no value, so the schedule id has to be appended
            // before use.
            ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "ScheduleDetails.aspx?idSchedule=";
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Schedules, Resx.DailyPlans);
            SetActiveMenuItems("ParentSchedules", "DailyPlans");
            ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalSchedulesUpdate, Oids.idFunctionstimetrackPortalSchedulesDelete);

            PageHeaderLabel.Text = Resx.DailyPlans;
            ButtonNew.Text = Resx.New;
        }

        private void BindGridView()
        {
            // Excludes the schedule whose id equals Oids.idSchedules. ToList hands the grid a new
            // list rather than the cached one.
            ASPxGridView1.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ScheduleList.Where(x => x.IdSchedules != Oids.idSchedules).ToList();
            ASPxGridView1.DataBind();
        }

        protected void ASPxGridView1_HtmlRowCreated(object sender, DevExpress.Web.ASPxGridViewTableRowEventArgs e)
        {
            // Only data rows are styled, and nothing happens if any link of the logic chain is
            // null.
            if (e.RowType != GridViewRowType.Data || TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null) return;



            ASPxGridView gv = sender as ASPxGridView;
            System.Web.UI.WebControls.Image rCrossedImage = (System.Web.UI.WebControls.Image)gv.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageIsento");
            if (rCrossedImage != null)
            {
                // Hidden first and shown only when Isento reads true. GetBool falls back to false,
                // so a missing value keeps the image hidden.
                rCrossedImage.Visible = false;
                if (SharedUtils.GetBool(gv.GetRowValues(e.VisibleIndex, "Isento"), false))
                {
                    rCrossedImage.Visible = true;
                }
            }
        }

        protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
        {
            // Cancels the grid's built-in delete; removal and rebinding are done by hand below.
            e.Cancel = true;
            // Parsed outside the try, so a malformed key throws here instead of reaching the error
            // alert.
            Guid idSchedules = Guid.Parse(e.Keys["IdSchedules"].ToString());
            try
            {
                // The && short-circuits: the schedule row is deleted only if deleting its breaks
                // returned true. If either call returns false, the in-use alert is shown.
                if (TimeTrackLogic.Logic.Database.DeleteScheduleBreakDtoBySchedule(idSchedules) && TimeTrackLogic.Logic.Database.DeleteScheduleDto(idSchedules))
                {
                    // Both caches are pruned so the next BindGridView no longer returns the
                    // deleted row.
                    TimeTrackLogic.Logic.AuxiliarTables.Schedules.RemoveAll(x => x.IdSchedules == idSchedules);
                    TimeTrackLogic.Logic.EmployeeDetails.ScheduleList.RemoveAll(x => x.IdSchedules == idSchedules);
                    BindGridView();
                }
                else
                    ShowAlertBox(Resx.TheDailyPlanThatYouWantedToDeleteIsBeingUseAndThereforeCantBeDeleted, "Error", "");
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("Error delete schedule: " + idSchedules.ToString(), ex);
                ShowAlertBox(Resx.ErrorDeleting, "Error", "");
            }
        }

        protected void ASPxGridViewExporter1_RenderBrick(object sender, ASPxGridViewExportRenderingEventArgs e)
        {
            // Every exported cell gets a white background and 7pt Arial; header cells then switch
            // to a WhiteSmoke background with black text.
            e.BrickStyle.BackColor = Color.White;
            e.BrickStyle.Font = new Font("Arial", 7f);
            if (e.RowType == GridViewRowType.Header)
            {
                e.BrickStyle.BackColor = Color.WhiteSmoke;
                e.BrickStyle.ForeColor = Color.Black;
            }
        }

        protected void ButtonNew_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Schedules/ScheduleDetails.aspx");
        }
    }
}
