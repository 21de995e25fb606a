/*
 * Lists the enabled non-system profiles in a grid and lets the user start creating, editing or
 * deleting one. New and edit store the target id in session under IdProfile and register the
 * client script showPanel(). Delete removes the profile from the database and from both cached
 * profile lists, then rebinds the grid.
 */
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class PanelEditMonthPlane : BasePageExtended
{
    /// <summary>
    /// Set to "-1" for a new profile, otherwise to the clicked row's command argument.
    /// </summary>
    public string IdProfile { get { return (string)Session["IdProfile"]; } set { Session.Add("IdProfile", value); } }

    protected string textMoviments = "Escalas Mensais";
    public string delete;
    public string yes;
    public string no;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalScalesRead))
            {
                return;
            }
            loadLanguageResources();
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("MonthlyPlan");
            }
            // Rebinds on every request that passes the access check, postbacks and callbacks
            // included, so the grid always has its data source. An exception anywhere in the load
            // is logged and not rethrown.
            BindGridView();
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        ConfigureGridResources(ASPxGridView1, edit : Oids.idFunctionstimetrackPortalScalesUpdate,
            delete: Oids.idFunctionstimetrackPortalScalesUpdate);
        ButtonNew.Text = Resx.New;
        delete = Resx.DeleteQuestion;
        yes = Resx.Confirm;
        no = Resx.Cancel;
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ProfileEnabledWithoutSystemList;
        ASPxGridView1.DataBind();
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        IdProfile = "-1";
        ScriptManager.RegisterStartupScript(this, GetType(), "showPanel", "showPanel();", true);
    }
    
    protected void ImageEditProfile_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        IdProfile = e.CommandArgument.ToString();
        ScriptManager.RegisterStartupScript(this, GetType(), "showPanel", "showPanel();", true);
    }
    
    protected void ImageDeletePlane_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        // Only the first ';'-separated part is used, as the profile Guid. A malformed value throws
        // and is logged below.
        string[] arg = e.CommandArgument.ToString().Split(';');
        try
        {
            Guid idProfile = new Guid(arg[0]);
            // An id that is not in the cached list does nothing and shows no message.
            ProfileDto profile = TimeTrackLogic.Logic.EmployeeDetails.ProfileList.FirstOrDefault(x => x.IdProfile == idProfile);

            if (profile != null)
            {
                // On success the profile is removed from both cached lists before rebinding,
                // because the grid binds to the cached list, not the database. A false result is
                // reported as the schedule being in use.
                if (TimeTrackLogic.Logic.Database.DeleteProfileDto(profile.IdProfile))
                {
                    TimeTrackLogic.Logic.EmployeeDetails.ProfileList.Remove(profile);
                    TimeTrackLogic.Logic.AuxiliarTables.Profiles.RemoveAll(x => x.IdProfile == profile.IdProfile);
                    BindGridView();
                }
                else
                {
                    ShowAlertBox(Resx.TheMonthlyWorkScheduleCannotBeEliminatedBecauseItIsBeingUsed, textTitle: "Error");
                }


            }
        }
        catch (Exception ex)
        {
            Log.Error("Error delete scale: " + arg[0], ex);
        }
    }

    protected void ASPxButtonRefreshProfile_Click(object sender, EventArgs e)
    {
        BindGridView();
    }
}
