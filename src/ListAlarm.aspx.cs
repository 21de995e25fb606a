/*
 * Lists alarms in a grid backed by a session-held list read from the database, with a New button
 * and grid commands to see, edit and delete. The first GET loads and binds the list, and later
 * postbacks and callbacks rebind from the session copy. Client script receives the edit page URL
 * through the grid's JS properties. Deleting goes to the database and then reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using DevExpress.Web;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using Shared = time.track.logic.Shared;

public class ListAlarm : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ButtonNew;
    protected ASPxGridView ASPxGridView1;
    protected GridViewCommandColumnCustomButton seeButton;
    protected GridViewCommandColumnCustomButton gridEditButton;
    protected GridViewCommandColumnCustomButton deleteButton;
    protected GenericExport btnExport;

    /// <summary>
    /// Session copy lets postbacks rebind without a query; only LoadInitData refreshes it from the
    /// database.
    /// </summary>
    public List<AlarmDto> AlarmDtoList
    {
        get { return (List<AlarmDto>)Session["AlarmDtoList"]; }
        set { Session.Add("AlarmDtoList", value); }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsBuzzerRead))
            {
                return;
            }

            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Alarm");
                LoadInitData();

                // The create permission is checked only on the first load.
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsBuzzerCreate))
                {
                    this.ButtonNew.Visible = false;
                }
            }
            else
            {
                BindGridView();
            }

            // Set on every request so client script always has the edit URL; it ends in the
            // idAlarm query parameter, ready for a row id to be appended.
            ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "AddAlarm.aspx?idAlarm=";

        }
        catch(Exception ex)
        {
            Shared.Log.Error("", ex);
        }
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = AlarmDtoList;
        ASPxGridView1.DataBind();
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.Buzzer);
        SetActiveMenuItems("ParentSettings", "Buzzer");
        ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsBuzzerUpdate, 
            Oids.idFunctionstimetrackPortalConfigurationsBuzzerDelete);
        PageHeaderLabel.Text = Resx.Buzzer; 
        this.ButtonNew.Text = Resx.New;
    }

    private void LoadInitData()
    {
        AlarmDtoList = TimeTrackLogic.Logic.Database.GetAllAlarmDto();
        BindGridView();
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("~/Configurations/AddAlarm.aspx");
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // The grid's own delete is always cancelled. A key that does not parse as a Guid does
        // nothing and shows no message.
        e.Cancel = true;

        if (Guid.TryParse(e.Keys["IdAlarm"].ToString(), out Guid idAlarm))
        {
            if (TimeTrackLogic.Logic.Database.DeleteAlarmDto(idAlarm))
            {
                ShowAlertBox(Resx.AlarmSuccessfullyDeleted, "Success");
                // Reloading replaces the session list, so the deleted alarm disappears from the
                // grid.
                LoadInitData();
            }
            else
            {
                ShowAlertBox(Resx.ErrorDeletingAlarm, "Error");
            }
        }
    }
}
