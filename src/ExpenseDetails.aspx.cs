/*
 * Code-behind for a page that creates or edits one expense and its file attachments. The
 * query-string id decides the mode: absent means a new expense, present must parse as a Guid and
 * is loaded by BindDetails. Attachments live in a session-held list across postbacks and upload
 * callbacks; uploads append entries flagged IsNew, deletions only set IsDeleted, and the grid
 * shows just the non-deleted ones. Nothing reaches the database until save, which writes the
 * expense first and then inserts or deletes attachments from those flags. Download writes an
 * attachment's bytes under the downloads path and opens its URL in a new window.
 */
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class ExpenseDetails : BasePageExtended
{
    #region Session Data Constants
    /// <summary>
    /// The session key is fixed, so every request of this page within one session reads and writes
    /// the same list.
    /// </summary>
    public List<ExpenseAttachmentDto> ExpenseAttachmentList
    {
        get { return (List<ExpenseAttachmentDto>)Session["ExpenseAttachmentList"]; }
        // Session.Add replaces any value already stored under the key.
        set { Session.Add("ExpenseAttachmentList", value); }
    }
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess())
        {
            return;
        }
        
        // The reset and load run only on the first request, so postbacks and upload callbacks keep
        // the session list built so far.
        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("Expenses");

            // A present but malformed id counts as an existing expense here and is then rejected
            // by Guid.TryParse below.
            var new_order = Request.QueryString["id"] == null;

            //Loads language resources
            loadLanguageResources();

            //Loads inital data
            loadInitialData();

            // If it's not a new expense
            if (!new_order)
            {
                // Validate request id
                if (Guid.TryParse(Request.QueryString["id"], out var id))
                {
                    // Fill page with details
                    BindDetails(id);
                }
                else 
                {
                    // Returns before BindGridView, so an invalid id leaves the grid unbound.
                    ShowAlertBox("O id não é válido!", "Warning", "ExpenseList.aspx");
                    return;
                }
            }
        }

        // Runs on every request that passes the access check, because the grid's data source is
        // not kept between requests and is rebuilt from the session list.
        BindGridView();
    }

    #region Data Preparation
    /// <summary>
    /// Called before BindDetails, so the session list is first emptied and then, for an existing
    /// expense, replaced with its stored attachments.
    /// </summary>
    private void loadInitialData()
    {
        // Update temp path
        UpdateTempPath();

        // Clean session
        ExpenseAttachmentList = new List<ExpenseAttachmentDto>();

        // Load Combos and initial values
        ASPxDateEditRequestDate.Date = DateTime.Now.Date;
        // Clearing first stops a second bind from adding duplicate entries to the items already
        // there.
        ASPxComboBoxExpenseTypes.Items.Clear();
        ASPxComboBoxExpenseTypes.DataSource = TimeTrackLogic.Logic.AuxiliarTables.ExpenseTypes;
        ASPxComboBoxExpenseTypes.DataBind();

        // Starts at 0, which the save handler rejects, so a positive amount must be entered.
        ASPxSpinEditRequestedValue.Value = 0;

        // Get Current Role details
        if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
        {
            // With this role the employee picker is hidden and the save handler uses the logged-in
            // employee instead.
            ASPxLabelEmployee.Visible = false;
            SelectionTree.DdNodes.Visible = false;
            SelectionTree.TreeDeps.Visible = false;
        }
    }

    private void BindGridView()
    {
        // Soft-deleted entries stay in the session list so the save handler can still delete their
        // stored rows.
        ASPxGridViewExpenseAttachments.DataSource = ExpenseAttachmentList.Where(x => x.IsDeleted == false).ToList();
        ASPxGridViewExpenseAttachments.DataBind();
    }
    #endregion

    #region Resources
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Employees, "Despesas");

        SetActiveMenuItems("ParentEmployees", "Expenses");
        PageHeaderLabel.Text = "Despesas";

        // The leading asterisk marks the field as required.
        ASPxLabelEmployee.Text = "*" + Resx.Employee + ":";
        ButtonSave.Text = Resx.Save;
        ButtonBack.Text = Resx.Back;
        LabelFiles.Text = Resx.File;
        ASPxLabelDescription.Text = Resx.Description + ":";

        // Grid column headers and tooltips
        ConfigureGridResources(ASPxGridViewExpenseAttachments,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCitiesUpdate,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCitiesDelete,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCitiesCreate);
    }
    #endregion

    #region Fill controls
    /// <summary>
    /// Load Expense details
    /// </summary>
    private void BindDetails(Guid id)
    {
        // Locate the Expense to be edited
        var expense = TimeTrackLogic.Logic.Database.GetExpenseDto(id);
        // An unknown id leaves the defaults from loadInitialData and the empty attachment list.
        if (expense == null) { return; }

        ASPxMemoDescription.Text = expense.Description;
        ASPxDateEditRequestDate.Date = expense.RequestDate;

        // The tree is focused only when the employee is in the loaded list; otherwise the
        // selection stays empty.
        var employee = TimeTrackLogic.Logic.EmployeeDetails.EmployeeList.FirstOrDefault(x => x.IdEmployees == expense.IdEmployees);
        if (employee != null)
        {
            SelectionTree.SetFocusedNode(expense.IdEmployees, employee.Name);
        }

        ASPxSpinEditRequestedValue.Value = expense.RequestedValue;
        ASPxComboBoxExpenseTypes.Value = expense.IdExpenseTypes;

        ExpenseAttachmentList = TimeTrackLogic.Logic.Database.GetExpenseAttachmentListDtoByExpense(id);

        BindGridView();
    }
    #endregion

    #region Gravar Dados
    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        try
        {
            // Checks run in order (type, parseable amount, positive amount, employee), and the
            // first failure shows an alert and stops.
            if (ASPxComboBoxExpenseTypes.SelectedItem == null)
            {
                ShowAlertBox("Tem de escolher um tipo!", "Error", "");
                return;
            }

            if (!decimal.TryParse(ASPxSpinEditRequestedValue.Value.ToString(), out decimal t)) 
            {
                ShowAlertBox("Tem de colocar um valor válido", "Error", "");
                return;
            }

            // Zero and negative amounts are rejected; 0.01 passes.
            if (t <= 0)
            {
                ShowAlertBox("Term de colocar um valor válido", "Error", "");
                return;
            }

            Guid idEmployees;
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                idEmployees = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees;
            }
            else
            {
                var selectedNode = SelectionTree.GetFocusedNode();
                if (selectedNode == null)
                {
                    ShowAlertBox(Resx.YouMustSelectTheEmployeeYouWantToLook, "Error", "");
                    return;
                }
                idEmployees = selectedNode.Id;
            }
            

            // Get Expense
            var new_ = Request.QueryString["id"] == null;
            // An existing expense is reloaded from the database and its editable fields are
            // overwritten, so fields not set below keep their stored values.
            var expense = new_ ? new ExpenseDto() : TimeTrackLogic.Logic.Database.GetExpenseDto(Guid.Parse(Request.QueryString["id"]));

            expense.IdEmployees = idEmployees;
            expense.Description = ASPxMemoDescription.Text;
            expense.RequestDate = ASPxDateEditRequestDate.Date.Date;
            expense.RequestedValue = Convert.ToDecimal(ASPxSpinEditRequestedValue.Value);

            if (new_)
            {
                // Only a new expense gets ApprovedValue copied from RequestedValue: a new request
                // of 50 is approved at 50, while editing it to 80 leaves the stored approved value
                // alone.
                expense.ApprovedValue = expense.RequestedValue;
            }

            expense.IdExpenseTypes = Guid.Parse(ASPxComboBoxExpenseTypes.Value.ToString());

            bool success;
            if (new_)
            {
                // The alert call that follows passes expense.Id and ApprovalLevel as they stand
                // after AddExpenseDto.
                success = TimeTrackLogic.Logic.Database.AddExpenseDto(expense);

                // Enviar alerta aos recursos
                TimeTrackLogic.Logic.Core.needToSendAlert(idEmployees.ToString(), "08d8268f-7d1f-4cc5-9380-0238302a9f47", DateTime.Now, "", "", "", "", "", expense.Id.ToString(), "", "", "", TimeTrackLogic.PortalUrl, "", "", expense.ApprovalLevel);
            }
            else
            {
                success = TimeTrackLogic.Logic.Database.UpdateExpenseDto(expense);
            }

            // Attachments are written only after the expense itself saved, so new ones can take
            // its Id.
            if (success)
            {
                // Save Attachments
                foreach (var expenseAttachment in ExpenseAttachmentList)
                {
                    // Of the four flag combinations, new and kept is inserted, stored and deleted
                    // is removed, new and deleted was never stored and is skipped, and stored and
                    // kept is left unchanged.
                    if (expenseAttachment.IsNew && !expenseAttachment.IsDeleted)
                    {
                        expenseAttachment.IdExpenses = expense.Id;

                        TimeTrackLogic.Logic.Database.AddExpenseAttachmentDto(expenseAttachment);
                    }
                    else if (expenseAttachment.IsDeleted && !expenseAttachment.IsNew)
                    {
                        TimeTrackLogic.Logic.Database.DeleteExpenseAttachmentDto(expenseAttachment.Id);
                    }
                    
                }
                ShowAlertBox("Despesa gravada com sucesso!", "Success", "ExpenseList.aspx");
            }
            else
            {
                ShowAlertBox("Erro ao gravar a despesa!", "Error", "");
            }
        }
        catch (Exception ex)
        {
            // Any exception is logged and shown as a generic error, with no redirect.
            Log.Error("Error add expense", ex);
            ShowAlertBox(Resx.ErrorProcessingOrder, "Error", "");
        }
    }
    #endregion

    #region Cancelar
    protected void ButtonCancel_Click(object sender, EventArgs e)
    {
        // Leaves without saving; pending attachment changes in the session list are not written.
        this.Page.Response.Redirect("ExpenseList.aspx");
    }
    #endregion

    #region File Downloads
    
    protected void ImageButtonDownload_Command(object sender, CommandEventArgs e)
    {
        try
        {
            // Get attachment from session
            var expenseAttachment = ExpenseAttachmentList.FirstOrDefault(x => x.Id == Guid.Parse(e.CommandArgument.ToString()));
            if (expenseAttachment != null)
            {
                // Path.GetFileName strips any directory part of the stored name, and the
                // attachment Id adds a folder per attachment, giving DownloadsPath/Id/name.
                var path = Path.Combine(TimeTrackLogic.DownloadsPath, expenseAttachment.Id.ToString(), Path.GetFileName(expenseAttachment.FileName));
                time.track.logic.Utils.EnsureDirectoryExists(path);

                // FileMode.Create overwrites a file left by an earlier download of the same
                // attachment.
                var file = new FileStream(path, FileMode.Create);
                file.Write(expenseAttachment.FileBytes, 0, expenseAttachment.FileBytes.Length);
                file.Close();

                var info = new FileInfo(path);
                if (info.Exists)
                {
                    // The URL mirrors the folder layout on disk: DownloadsUrl + Id + "/" + name.
                    var absolutePath = TimeTrackLogic.DownloadsUrl + expenseAttachment.Id.ToString() + "/" + info.Name;
                    // JavaScriptStringEncode escapes quotes so the path cannot end the script's
                    // string literal early.
                    ScriptManager.RegisterStartupScript(Page, GetType(), "OpenWindow", "window.open('" + System.Web.HttpUtility.JavaScriptStringEncode(absolutePath) + "','_blank');", true);
                }
            }
        }
        catch (Exception ex)
        {
            // Failures are only logged; the user gets no message.
            Log.Error("Error download file from server: " + ex.Message, ex);
        }
    }

    protected void ImageButtonDelete_Command(object sender, CommandEventArgs e)
    {
        var expenseAttachment = ExpenseAttachmentList.FirstOrDefault(x => x.Id == Guid.Parse(e.CommandArgument.ToString()));
        if (expenseAttachment != null)
        {
            // Only flags the entry; the stored row is deleted when the expense is saved.
            expenseAttachment.IsDeleted = true;
            BindGridView();
        }
    }
    #endregion

    #region Upload to server
    protected void UploadFile(object sender, FileUploadCompleteEventArgs e)
    {
        // The value handed back to the client is the uploaded file's name, or an empty string when
        // the upload is invalid.
        e.CallbackData = SavePostedFile(e.UploadedFile);
    }

    private string SavePostedFile(UploadedFile uploadedFile)
    {
        // Invalid uploads add nothing to the list.
        if (!uploadedFile.IsValid)
            return string.Empty;

        // Create return filename
        string strReturnFileName = uploadedFile.FileName;

        // Save uploaded file to server temp path
        var fileName = Path.GetFileName(uploadedFile.FileName);
        string fullPath = tempPath + "\\" + fileName;
        // Overwrite is true, so a later upload with the same name replaces the earlier copy in the
        // temp folder.
        uploadedFile.SaveAs(fullPath, true);

        // Add file to list
        ExpenseAttachmentList.Add(new ExpenseAttachmentDto
        {
            FileName = uploadedFile.FileName,
            FileBytes = uploadedFile.FileBytes,
            IsNew = true
        });

        // Rebinds during the upload callback so the grid includes the new entry.
        BindGridView();

        return strReturnFileName;
    }
    #endregion
}
