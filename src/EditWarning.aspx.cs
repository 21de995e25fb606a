/*
 * Lists warnings in a DevExpress grid for editing and deletion, with each action gated by function
 * permissions. Page_Load checks read access and localizes the page on every request. It loads
 * warnings only on the first request; on postbacks or callbacks it rebinds the grid from
 * DtDefaultEmployeeWarningsEdit, which LoadWarnings fills. Edits go through a custom button
 * callback that sends a redirect URL back to the client, while deletes run against the database in
 * RowDeleting and then reload the list. When the corresponding parameter is on, both paths refuse
 * a non-admin who acts on a warning created by another employee.
 */
using System;
using System.Data;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class EditWarning : BasePageExtended
{
    /// <summary>
    /// Public fields filled at the end of loadLanguageResources with the delete question and the
    /// confirm and cancel labels.
    /// </summary>
    public string delete;
    public string yes;
    public string no;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Without read permission, localization, loading and binding are all skipped.
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalWarningsRead)) { return; }
        // Runs before the first-load branch, so captions and column visibility are reapplied on
        // every postback and callback too.
        loadLanguageResources();

        if (!(IsCallback || IsPostBack))
        {
            AddViewPageAudit("ListOfWarnings");
            InitData();

            // The New button is hidden, not disabled, when the create function is missing.
            if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalWarningsCreate))
            {
                ButtonNew.Visible = false;
            }
        }
        else
        {
            // Postbacks and callbacks do not query the database; they rebind from the table stored
            // by the last LoadWarnings, so row events resolve against the same rows.
            ASPxGridViewWarnings.DataSource = DtDefaultEmployeeWarningsEdit;
            ASPxGridViewWarnings.DataBind();
        }
        // Set on every request, callbacks included, so the client always has the edit page base
        // URL.
        ASPxGridViewWarnings.JSProperties["cpEditRedirectUrl"] = "AddWarning.aspx?idWarning=";
    }

    /// <summary>
    /// Carrega Resources consoante a linguagem selecionada pelo utilizador
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Messages, Resx.QuickAnnouncements);
        SetActiveMenuItems("ParentMessages", "QuickAnnouncements");

        PageHeaderLabel.Text = Resx.QuickAnnouncements;
        ButtonNew.Text = Resx.New;

        ASPxGridViewWarnings.SettingsText.EmptyDataRow = Resx.ThereAreNoWarnings;
        ASPxGridViewWarnings.SettingsPager.AllButton.Text = Resx.AllF;
        ASPxGridViewWarnings.SettingsPager.Summary.AllPagesText = Resx.Page02Records;
        ASPxGridViewWarnings.SettingsPager.Summary.Text = Resx.Page02Records;
        ASPxGridViewWarnings.SettingsPager.NextPageButton.Text = Resx.Next;
        ASPxGridViewWarnings.SettingsPager.PrevPageButton.Text = Resx.Previous;
        ASPxGridViewWarnings.Images.DetailCollapsedButton.AlternateText = Resx.SeeDetails;
        ASPxGridViewWarnings.SettingsPager.Summary.EmptyText = Resx.NoDataForPages;
        // Columns are matched first by runtime type name and then by Name; SeeWarning and
        // DeleteWarning are found as GridViewDataDateColumn, get captions, and are hidden when the
        // update or delete function is missing.
        for (int i = 0; i < ASPxGridViewWarnings.Columns.Count; i++)
        {
            if (ASPxGridViewWarnings.Columns[i].GetType().Name.Equals("GridViewDataTextColumn"))
            {
                if (((GridViewDataTextColumn)ASPxGridViewWarnings.Columns[i]).Name.Equals("title"))
                {
                    ASPxGridViewWarnings.Columns[i].Caption = Resx.Title;
                }
                if (((GridViewDataTextColumn)ASPxGridViewWarnings.Columns[i]).Name.Equals("description"))
                {
                    ASPxGridViewWarnings.Columns[i].Caption = Resx.MessageBody;
                }
                if (((GridViewDataTextColumn)ASPxGridViewWarnings.Columns[i]).Name.Equals("publishDate"))
                {
                    ASPxGridViewWarnings.Columns[i].Caption = Resx.Date;
                }
            }
            if (ASPxGridViewWarnings.Columns[i].GetType().Name.Equals("GridViewDataDateColumn"))
            {
                if (((GridViewDataDateColumn)ASPxGridViewWarnings.Columns[i]).Name.Equals("SeeWarning"))
                {
                    ASPxGridViewWarnings.Columns[i].Caption = Resx.Edit;
                    if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalWarningsUpdate))
                    {
                        ASPxGridViewWarnings.Columns[i].Visible = false;
                    }
                }
                if (((GridViewDataDateColumn)ASPxGridViewWarnings.Columns[i]).Name.Equals("DeleteWarning"))
                {
                    ASPxGridViewWarnings.Columns[i].Caption = Resx.Delete;
                    if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalWarningsDelete))
                    {
                        ASPxGridViewWarnings.Columns[i].Visible = false;
                    }
                }
            }
        }

        delete = Resx.DeleteQuestion;
        yes = Resx.Confirm;
        no = Resx.Cancel;
    }


    /// <summary>
    /// Carrega a lista de avisos
    /// </summary>
    private void InitData()
    {
        LoadWarnings();
    }

    private void LoadWarnings()
    {
        DataTable dt;
        // Non-admins see only warnings tied to themselves when this parameter is on; otherwise the
        // full list is fetched, both calls keyed by the current employee id.
        if (TimeTrackLogic.Logic.Parameters.ParametersDto.OnlyAppearWarningsCreatedAndSentToEmployee && !TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin)
        {
            dt = TimeTrackLogic.Logic.DbMethods.GetWarningsByEmployee(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
        }
        else
        {
            dt = TimeTrackLogic.Logic.DbMethods.GetAllWarnings(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
        }
        // On a null result the stored table and binding stay as they were, so the grid keeps its
        // previous rows.
        if (dt != null)
        {
            DtDefaultEmployeeWarningsEdit = dt;
            ASPxGridViewWarnings.DataSource = DtDefaultEmployeeWarningsEdit;
            ASPxGridViewWarnings.DataBind();
        }
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/Warnings/AddWarning.aspx");
    }

    protected void ASPxGridViewWarnings_CustomButtonCallback(object sender, DevExpress.Web.ASPxGridViewCustomButtonCallbackEventArgs e)
    {
        if (e.ButtonID == "processOnServerButtonEdit")
        {
            string idWarning = ASPxGridViewWarnings.GetRowValues(e.VisibleIndex, "idWarnings").ToString();
            string idEmployees = ASPxGridViewWarnings.GetRowValues(e.VisibleIndex, "idEmployees").ToString();

            // The creator id is compared as a string; with a row idEmployees of "12" and a current
            // employee 15, the alert properties are set and no redirect URL is returned.
            if (TimeTrackLogic.Logic.Parameters.ParametersDto.EmployeesOnlyEditWarningsCreatedByThem && !TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin)
            {
                if (idEmployees != TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString())
                {
                    ASPxGridViewWarnings.JSProperties["cpAlertMessage"] = "Não pode editar avisos que não foram criados por si!";
                    ASPxGridViewWarnings.JSProperties["cpAlertType"] = "Warning";
                    return;
                }
            }

            // Only reached when editing is allowed; the target warning id is appended to the URL
            // returned in cpRedirectUrl.
            ASPxGridViewWarnings.JSProperties["cpRedirectUrl"] = "AddWarning.aspx?idWarning=" + idWarning;
        }
    }

    protected void ASPxGridViewWarnings_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // Cancels the grid's own delete so the bound table is not altered; removal happens only
        // through DeleteWarnings and the reload below.
        e.Cancel = true;
        
        // Obter o ID do aviso a ser deletado
        string id = e.Keys["idWarnings"].ToString();
        string idEmployees = e.Values["idEmployees"].ToString();

        // Same creator rule as the edit callback, applied before any database call.
        if (TimeTrackLogic.Logic.Parameters.ParametersDto.EmployeesOnlyEditWarningsCreatedByThem && !TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin)
        {
            if (idEmployees != TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString())
            {
                ShowAlertBox("Não pode eliminar avisos que não foram criados por si!", "Warning");
                return;
            }
        }

        // An id of "0" returns silently without an alert.
        if (id == "0")
        {
            return;
        }
        // Delete permission is checked again on the server, independent of the hidden column.
        if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalWarningsDelete))
        {
            return;
        }
        int ret = TimeTrackLogic.Logic.DbMethods.DeleteWarnings(id);

        // Zero or more counts as success and the list is reloaded from the database; a negative
        // value shows an error and leaves the grid as it was.
        if (ret >= 0)
        {
            ShowAlertBox(Resx.WarningDeletedSuccessfully, "Success");
            LoadWarnings();
        }
        else
        {
            ShowAlertBox(Resx.ErrorDeletingWarning, "Error");
        }
    }
}
