/*
 * Shows every machine in a grid and handles its row commands (delete, enable and disable), plus
 * navigation to the detail page for new or edited machines. The machine table is read on first
 * load into sessionDataTableMachines and rebound from there on postbacks and callbacks. It is
 * re-read after each successful delete, enable or disable. Enable and disable write a
 * four-language audit entry; delete only shows an alert.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;
using time.track.logic;
using Resources = time.track.logic.Resources;
public partial class TaskManagement_MachinesList : BasePageExtended
{
    /// <summary>
    /// Localized texts filled on every request by loadLanguageResources; they are public fields, so
    /// the page markup can reach them.
    /// </summary>
    public string delete;
    public string yes;
    public string no;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            bool? allowAccess = TimeTrackLogic?.fLicence?.ModuleTaskManagement;
            if (!base.ValidateUserAccess(null, allowAccess)) return;

            this.loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
            {
                base.AddViewPageAudit("Machines");
                this.LoadInitData();
            }
            else
            {
                // On postbacks and callbacks the grid is rebound from the stored table rather than
                // the database, so its rows stay as LoadInitData last loaded them.
                if (this.sessionDataTableMachines != null)
                {
                    this.ASPxGridView1.DataSource = this.sessionDataTableMachines;
                    this.ASPxGridView1.DataBind();
                }
            }
            // Sent to the client as a grid property. The value ends with the query key, so
            // appending a machine id yields a detail-page URL such as
            // MachinesDetails.aspx?idMachines=12.
            this.ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "MachinesDetails.aspx?idMachines=";
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        base.UpdateBreadcrumbText(Resources.Localization.Resx.TaskManagement, Resources.Localization.Resx.Machine);

        base.SetActiveMenuItems("ParentTaskManagement", "Machines");
        base.ConfigureGridResources(this.ASPxGridView1);
        this.PageHeaderLabel.Text = Resources.Localization.Resx.Machines;
        this.ButtonNew.Text = Resources.Localization.Resx.New;
        this.delete = Resources.Localization.Resx.DeleteQuestion;
        this.yes = Resources.Localization.Resx.Confirm;
        this.no = Resources.Localization.Resx.Cancel;
    }

    private void LoadInitData()
    {
        this.sessionDataTableMachines = TimeTrackLogic.Logic.DbMethods.getAllMachines();

        // Adds a display column: an active value whose text is "1" maps to "Sim", and anything
        // else maps to "Não".
        sessionDataTableMachines.Columns.Add("activeText", typeof(string));
        for (int i = 0; i < sessionDataTableMachines.Rows.Count; i++)
        {
            if (sessionDataTableMachines.Rows[i]["active"].ToString() == "1")
            {
                sessionDataTableMachines.Rows[i]["activeText"] = "Sim";
            }
            else
            {
                sessionDataTableMachines.Rows[i]["activeText"] = "Não";
            }
        }

        this.ASPxGridView1.DataSource = this.sessionDataTableMachines;
        this.ASPxGridView1.DataBind();
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        this.Page.Response.Redirect("~/TaskManagement/MachinesDetails.aspx");
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // Cancelling stops the grid from deleting the row itself. The delete goes to
        // deleteMachine, where a result of 0 counts as success, and only then is the table
        // reloaded.
        e.Cancel = true;
        string idMachine = e.Keys["idMachines"].ToString();
        try
        {
            int flagDeleted = TimeTrackLogic.Logic.DbMethods.deleteMachine(idMachine, 0);
            if (flagDeleted == 0)
            {
                base.ShowAlertBox(Resources.Localization.Resx.MachineDeletedSuccessfully, "Success", "");
                LoadInitData();
            }
            else
            {
                base.ShowAlertBox(Resources.Localization.Resx.ErrorDeletingTask, "Error", "");
            }
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error delete machine: " + idMachine, ex);
            base.ShowAlertBox(Resources.Localization.Resx.ErrorDeleting, "Error", "");
        }
    }

    protected void ImageButtonEnable_Command(object sender, CommandEventArgs e)
    {

        // The command argument is "id;code"; for example, "12;M01" gives id 12 and code M01. The
        // split sits outside the try, so an argument without a semicolon throws out of the
        // handler.
        string[] cmdArgs = e.CommandArgument.ToString().Split(';');
        string idMachines = cmdArgs[0];
        string codeMachine = cmdArgs[1];

        try
        {
            // Calls deleteMachine with flagDeleted 1 to enable. Any result of 0 or more counts as
            // success and reloads the grid before the audit is written.
            int Done = TimeTrackLogic.Logic.DbMethods.deleteMachine(idMachines, flagDeleted: 1);
            if (Done >= 0)
            {
                this.LoadInitData();

                #region "SYSTEM AUDIT"

                // The audit text per language is the Machine resource, the machine code and the
                // ActiveF resource.
                string PT = string.Format(Shared.Rm_GetString("Machine", "PT") + " {0} {1}", cmdArgs[1], Shared.Rm_GetString("ActiveF", "PT"));
                string EN = string.Format(Shared.Rm_GetString("Machine", "EN") + " {0} {1}", cmdArgs[1], Shared.Rm_GetString("ActiveF", "EN"));
                string FR = string.Format(Shared.Rm_GetString("Machine", "FR") + " {0} {1}", cmdArgs[1], Shared.Rm_GetString("ActiveF", "FR"));
                string ES = string.Format(Shared.Rm_GetString("Machine", "ES") + " {0} {1}", cmdArgs[1], Shared.Rm_GetString("ActiveF", "ES"));

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", PT, EN, FR, ES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                #endregion
            }
            else
            {
                // A negative result is only logged; the user sees no alert.
                time.track.utils.Shared.Log.Error("Error enable Machine " + Done.ToString());
            }
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error enable Machine: " + codeMachine, ex);
        }
    }

    protected void ImageButtonDisable_Command(object sender, CommandEventArgs e)
    {

        string[] cmdArgs = e.CommandArgument.ToString().Split(';');
        string idMachines = cmdArgs[0];
        string codeMachine = cmdArgs[1];

        try
        {
            // Passes flagDeleted 0 and uses the same success rule as enable: 0 or more reloads the
            // grid and audits.
            int Done = TimeTrackLogic.Logic.DbMethods.deleteMachine(idMachines, flagDeleted: 0);
            if (Done >= 0)
            {

                this.LoadInitData();


                #region "SYSTEM AUDIT"

                // The audit text per language is the Machine resource, the machine code and the
                // DisableF resource.
                string PT = string.Format(Shared.Rm_GetString("Machine", "PT") + " {0} {1}", cmdArgs[1], Shared.Rm_GetString("DisableF", "PT"));
                string EN = string.Format(Shared.Rm_GetString("Machine", "EN") + " {0} {1}", cmdArgs[1], Shared.Rm_GetString("DisableF", "EN"));
                string FR = string.Format(Shared.Rm_GetString("Machine", "FR") + " {0} {1}", cmdArgs[1], Shared.Rm_GetString("DisableF", "FR"));
                string ES = string.Format(Shared.Rm_GetString("Machine", "ES") + " {0} {1}", cmdArgs[1], Shared.Rm_GetString("DisableF", "ES"));

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", PT, EN, FR, ES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                #endregion
            }
            else
            {
                time.track.utils.Shared.Log.Error("Error disable Machine " + Done.ToString());
            }
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error disable Machine: " + codeMachine, ex);
        }
    }
}
