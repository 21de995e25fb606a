/*
 * Builds the page for creating or editing one material request and keeps its state in session
 * between requests. The request, its attached files and its messages live in three session-backed
 * properties. The first load fills them from the database, or starts a new request when there is
 * no valid id in the query string. Uploads and new messages are only staged in the session lists
 * with IsNew set. The save handler writes the request first and then stores every staged message
 * and file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic.Dtos;
using time.track.logic;
using time.track.utils;
using static time.track.utils.Shared;
using Page = System.Web.UI.Page;

namespace time.track
{
    public partial class MaterialRequestDetails : BasePageExtended
    {
        #region Propriedades

        /// <summary>
        /// Holds the raw query-string value for the current request. It falls back to "-1", which
        /// Page_Load treats as a new request just like an id that cannot be parsed.
        /// </summary>
        private string idMaterialRequest = "-1";

        /// <summary>
        /// Kept in session so the request being edited survives postbacks. The getter returns null
        /// until the property is first set.
        /// </summary>
        public MaterialRequestDto MaterialRequestDetailsDto
        {
            get => (MaterialRequestDto)Session["MaterialRequestDetailsDto"];
            set => Session.Add("MaterialRequestDetailsDto", value);
        }
        
        /// <summary>
        /// Files shown in the files grid, including uploads not yet saved. Each item flagged IsNew
        /// is inserted when the request is saved.
        /// </summary>
        public List<MaterialRequestFileDto> MaterialRequestFileListDto
        {
            get => (List<MaterialRequestFileDto>)Session["MaterialRequestFileListDto"];
            set => Session.Add("MaterialRequestFileListDto", value);
        }
        
        /// <summary>
        /// Messages shown in the messages grid. Ones added on this page carry IsNew and are only
        /// written to the database on save.
        /// </summary>
        public List<MaterialRequestMessageDto> MaterialRequestMessageListDto
        {
            get => (List<MaterialRequestMessageDto>)Session["MaterialRequestMessageListDto"];
            set => Session.Add("MaterialRequestMessageListDto", value);
        }

        #endregion
        
        
        /// <summary>
        /// The access check returns before anything else runs. Language resources load on every
        /// request because control texts are set in code, not kept across postbacks.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
                return;

            loadLanguageResources();

            // When the key is missing the value is "-1". Any other value that is not a GUID, for
            // example "abc", also fails the TryParse below and opens a blank new request.
            idMaterialRequest = Request.QueryString["idMaterialRequest"] != null ? Request.QueryString["idMaterialRequest"] : "-1";

            // On first load loadInitialData empties both session lists before BindDetails may
            // replace them. On any postback or callback the grids are only rebound from session,
            // so staged files and messages stay visible.
            if (!IsCallback && !this.IsPostBack)
            {
                AddViewPageAudit("MaterialRequest");
                loadInitialData();

                if (idMaterialRequest != "-1" && idMaterialRequest != null && Guid.TryParse(idMaterialRequest, out var result))
                {
                    BindDetails(result);
                }
                else
                {
                    // A new request gets a fresh DTO flagged IsNew, which makes the save handler
                    // call Add instead of Update.
                    MaterialRequestDetailsDto = new MaterialRequestDto();
                    MaterialRequestDetailsDto.IsNew = true;
                }
            }
            else
            {
                BindGridView();
            }
        }
        
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(logic.Resources.Localization.Resx.Employees, logic.Resources.Localization.Resx.MaterialRequest);

            SetActiveMenuItems("ParentEmployees", "MaterialRequest");

            ConfigureGridResources(ASPxGridViewMaterialRequestFiles);
            ConfigureGridResources(ASPxGridViewMaterialRequestMessages);

            //Texto do Title
            PageHeaderLabel.Text = logic.Resources.Localization.Resx.MaterialRequest;
            ASPxLabelDep.Text = "*" + logic.Resources.Localization.Resx.Department + "/" + logic.Resources.Localization.Resx.Employee + ":";
            ButtonSave.Text = logic.Resources.Localization.Resx.Save;
            ButtonBack.Text = logic.Resources.Localization.Resx.Back;
            LabelFiles.Text = logic.Resources.Localization.Resx.File;
            LabelMessages.Text = logic.Resources.Localization.Resx.Messages;
            ASPxLabelMessage.Text = logic.Resources.Localization.Resx.Message + ":";
            ASPxLabelDescription.Text = logic.Resources.Localization.Resx.Description + ":";
            ASPxButtonAddMessage.Text = logic.Resources.Localization.Resx.Add;
        }

        /// <summary>
        /// Rebinds both grids from the session lists and is called after every change to them. The
        /// employee table is attached to the messages grid's IdEmployees combo column, so each
        /// message's employee id has a list to resolve against.
        /// </summary>
        private void BindGridView()
        {
            var comboColumn = ASPxGridViewMaterialRequestMessages.Columns
                .OfType<DevExpress.Web.GridViewDataComboBoxColumn>()
                .FirstOrDefault(c => c.FieldName == "IdEmployees");

            if (comboColumn != null)
            {
                comboColumn.PropertiesComboBox.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Employees;
            }

            ASPxGridViewMaterialRequestFiles.DataSource = MaterialRequestFileListDto;
            ASPxGridViewMaterialRequestFiles.DataBind();

            ASPxGridViewMaterialRequestMessages.DataSource = MaterialRequestMessageListDto;
            ASPxGridViewMaterialRequestMessages.DataBind();
        }

        /// <summary>
        /// Loads the request and copies its fields into the editors. It then loads its files and
        /// messages into session and binds the grids. Finally it focuses the request's employee in
        /// the selection tree when that employee is in the user's employee list. A null result from
        /// the database leaves all editors untouched.
        /// </summary>
        private void BindDetails(Guid id)
        {
            MaterialRequestDetailsDto = TimeTrackLogic.Logic.Database.GetMaterialRequestDto(id);

            if (MaterialRequestDetailsDto != null)
            {
                ASPxMemoDescription.Text = MaterialRequestDetailsDto.Description;
                ASPxTextBoxSize.Text = MaterialRequestDetailsDto.Size;
                ASPxTextBoxQuantity.Text = MaterialRequestDetailsDto.Quantity;
                // The option combo is set only when the request has an option. Otherwise it keeps
                // the default from loadInitialData.
                if (MaterialRequestDetailsDto.IdMaterialRequestOptions != null)
                    ASPxComboBoxMaterialRequestOptions.Value =
                        MaterialRequestDetailsDto.IdMaterialRequestOptions.Value;


                MaterialRequestFileListDto =
                    TimeTrackLogic.Logic.Database.GetMaterialRequestFileListDtoByMaterialRequest(
                        MaterialRequestDetailsDto.IdMaterialRequest);

                MaterialRequestMessageListDto =
                    TimeTrackLogic.Logic.Database.GetMaterialRequestMessageListDtoByMaterialRequest(MaterialRequestDetailsDto.IdMaterialRequest);

                BindGridView();

                var nodeSelect = TimeTrackLogic.Logic.EmployeeDetails.EmployeeList.FirstOrDefault(x =>
                    x.IdEmployees == MaterialRequestDetailsDto.IdEmployees);

                if (nodeSelect != null)
                {
                    SelectionTree.SetFocusedNode(nodeSelect.IdEmployees, nodeSelect.Name);
                }
            }
        }

        /// <summary>
        /// Prepares a blank state: refreshes the temp upload path, resets both session lists, hides
        /// the employee picker for users whose role has OnlyIsDataBool, and fills the option combo.
        /// </summary>
        private void loadInitialData()
        {
            UpdateTempPath();

            MaterialRequestMessageListDto = new List<MaterialRequestMessageDto>();
            MaterialRequestFileListDto = new List<MaterialRequestFileDto>();

            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                ASPxLabelDep.Visible = false;
                SelectionTree.DdNodes.Visible = false; 
                SelectionTree.TreeDeps.Visible = false;
            }

            // Items are cleared before binding so the combo shows only the options bound here.
            ASPxComboBoxMaterialRequestOptions.Items.Clear();

            // Only options with Enable set are offered. A stored request whose option was later
            // disabled therefore finds no matching item in the combo.
            ASPxComboBoxMaterialRequestOptions.DataSource = TimeTrackLogic.Logic.AuxiliarTables.MaterialRequestOptions.Where(x =>  x.Enable).ToList();
            ASPxComboBoxMaterialRequestOptions.DataBind();

        }

        #region BtnClicks

        /// <summary>
        /// Saves the request. Every check returns before any database write, and each step runs in
        /// order: employee, required fields, copy editor values, add or update, then staged
        /// messages and files. An exception anywhere is logged and shown as a generic error.
        /// </summary>
        protected void ButtonNew_Click(object sender, EventArgs e)
        {
            try
            {
                // Users with OnlyIsDataBool cannot see the tree, so the request is always assigned
                // to the logged-in employee. Other users must have a node focused in the tree.
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                        MaterialRequestDetailsDto.IdEmployees = TimeTrackLogic.LoggedIdEmployees;
                }
                else
                {
                    var node = SelectionTree.GetFocusedNode();

                    if (node == null)
                    {
                        ShowAlertBox(logic.Resources.Localization.Resx.YouMustSelectTheEmployeeYouWantToLook, "Error","");
                        return;
                    }
                    else
                    {
                        MaterialRequestDetailsDto.IdEmployees = node.Id;
                    }
                }

                // Quantity and an option are required only when the RequiredMaterialRequestOptions
                // parameter is on. Otherwise the request can be saved with both empty.
                if (TimeTrackLogic.Logic.Parameters.ParametersDto.RequiredMaterialRequestOptions)
                {
                    if (String.IsNullOrEmpty(ASPxTextBoxQuantity.Text))
                    {
                        ShowAlertBox(logic.Resources.Localization.Resx.YouMustSelectQuantity, "Warning", "");
                        return;
                    }
                    
                    if (ASPxComboBoxMaterialRequestOptions.SelectedItem == null)
                    {
                        ShowAlertBox(logic.Resources.Localization.Resx.YouMustSelectMaterialRequestOption, "Warning", "");
                        return;
                    }
                }
                
                MaterialRequestDetailsDto.Description = ASPxMemoDescription.Text;
                MaterialRequestDetailsDto.Size = ASPxTextBoxSize.Text;
                MaterialRequestDetailsDto.Quantity = ASPxTextBoxQuantity.Text;

                // The option is overwritten only when the selected value parses as a GUID. With
                // nothing selected, the DTO keeps any option it already had.
                if (Guid.TryParse(ASPxComboBoxMaterialRequestOptions.SelectedItem?.Value?.ToString(), out var idOptionMaterial))
                {
                    MaterialRequestDetailsDto.IdMaterialRequestOptions = idOptionMaterial;
                }

                #region Request
                if (MaterialRequestDetailsDto.IsNew)
                {
                    // If the add or update fails, the handler returns before the loops below.
                    // Staged messages and files then stay in session with IsNew still set.
                    if (!TimeTrackLogic.Logic.Database.AddMaterialRequestDto(MaterialRequestDetailsDto))
                    {
                        ShowAlertBox(logic.Resources.Localization.Resx.ErrorProcessingOrder, "Error", "");
                        return;
                    }
                }
                else
                {
                    if (!TimeTrackLogic.Logic.Database.UpdateMaterialRequestDto(MaterialRequestDetailsDto))
                    {
                        ShowAlertBox(logic.Resources.Localization.Resx.ErrorProcessingOrder, "Error", "");
                        return;
                    }
                }
                #endregion
                #region Message

                // The result of each insert is not checked. Messages and files loaded from the
                // database have no IsNew flag and are skipped here.
                foreach (var message in MaterialRequestMessageListDto.Where(x => x.IsNew))
                {
                    TimeTrackLogic.Logic.Database.AddMaterialRequestMessageDto(message);
                }

                #endregion

                #region File

                foreach (var file in MaterialRequestFileListDto.Where(x => x.IsNew))
                {
                    TimeTrackLogic.Logic.Database.AddMaterialRequestFileDto(file);
                }

                #endregion
               
                // IsNew is read again to choose the success text. The list page is passed as the
                // alert's third argument, while error alerts pass an empty string.
                if (MaterialRequestDetailsDto.IsNew)
                {
                    ShowAlertBox(logic.Resources.Localization.Resx.OrderCreatedSuccessfully, "Success", "MaterialRequestList.aspx");
                }
                else
                {
                    ShowAlertBox(logic.Resources.Localization.Resx.RequestUpdatedSuccessfully, "Success", "MaterialRequestList.aspx");
                }
            }
            catch (Exception exc)
            {
                Log.Error($"Error add MaterialRequest", exc);
                ShowAlertBox(logic.Resources.Localization.Resx.ErrorProcessingOrder, "Error","");
            }
        }

        protected void ButtonCancel_Click(object sender, EventArgs e)
        {
            Page.Response.Redirect("MaterialRequestList.aspx");
        }

        /// <summary>
        /// The command argument is expected to be a file's GUID. A value that does not parse makes
        /// Guid.Parse throw, and that exception is caught and logged below.
        /// </summary>
        protected void ImageButtonDownload_Command(object sender, CommandEventArgs e)
        {

            try
            {
                var idMaterialRequestFiles = e.CommandArgument.ToString();

                var materialRequestTechnicalSupportFile =
                    MaterialRequestFileListDto.FirstOrDefault(x => x.IdMaterialRequestFiles == Guid.Parse(idMaterialRequestFiles));

                if (materialRequestTechnicalSupportFile != null)
                {

                    var fileBytes = materialRequestTechnicalSupportFile.FileBytes;

                    string path = Path.Combine(TimeTrackLogic.DownloadsPath, idMaterialRequestFiles, Path.GetFileName(materialRequestTechnicalSupportFile.FileName));
                    logic.Utils.EnsureDirectoryExists(path);

                    // FileMode.Create replaces an earlier copy written for the same id, so
                    // repeated downloads overwrite that copy instead of failing.
                    FileStream file = new FileStream(path, FileMode.Create);
                    file.Write(fileBytes, 0, fileBytes.Length);

                    file.Close();

                    var fi = new FileInfo(path);
                    if (fi.Exists)
                    {
                        // The URL mirrors the disk layout: DownloadsUrl + id + "/" + name. For id
                        // X and file a.pdf that is DownloadsUrl + "X/a.pdf".
                        // JavaScriptStringEncode escapes it before it goes into the window.open
                        // string literal.
                        string urlTemporary = TimeTrackLogic.DownloadsUrl + idMaterialRequestFiles +
                                              "/" + fi.Name;
                        ScriptManager.RegisterStartupScript(this, GetType(), "OpenWindow",
                            "window.open('" + System.Web.HttpUtility.JavaScriptStringEncode(urlTemporary) + "','_blank');", true);
                    }
                }
            }catch (Exception exc)
            {
                Log.Error($"Error download file from server: {exc.Message}", exc);
            }
            
        }
        /// <summary>
        /// Handles a finished upload. The file is written to the temp folder, overwriting a file of
        /// the same name. Its bytes are also kept in a new IsNew file DTO, which is inserted only
        /// when the request is saved.
        /// </summary>
        protected void UploadFile(object sender, DevExpress.Web.FileUploadCompleteEventArgs e)
        {
            if (e.IsValid)
            {
                string fileName = Path.GetFileName(e.UploadedFile.FileName);
                string path = tempPath + "\\" + fileName;
                e.UploadedFile.SaveAs(path, true);

                var materialRequestTechnicalSupportFileDto = new MaterialRequestFileDto();

                materialRequestTechnicalSupportFileDto.FileName = e.UploadedFile.FileName;
                materialRequestTechnicalSupportFileDto.FileBytes = e.UploadedFile.FileBytes;
                materialRequestTechnicalSupportFileDto.IdMaterialRequest = MaterialRequestDetailsDto.IdMaterialRequest;
                materialRequestTechnicalSupportFileDto.IsNew = true;

                MaterialRequestFileListDto.Add(materialRequestTechnicalSupportFileDto);
                BindGridView();

                // This is returned to the client-side upload callback as its result text.
                e.CallbackData = "Success";

            }
        }

        /// <summary>
        /// Stages a message in session only. Its author is always the logged-in employee, not the
        /// employee chosen in the tree, and it is stored only when the request is saved.
        /// </summary>
        protected void ASPxButtonAddMessage_Click(object sender, EventArgs e)
        {
            var materialRequestMessageDto = new MaterialRequestMessageDto();
            materialRequestMessageDto.IdMaterialRequest = MaterialRequestDetailsDto.IdMaterialRequest;
            materialRequestMessageDto.IdEmployees = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees;
            materialRequestMessageDto.Message = ASPxTexTBoxMessage.Text;
            materialRequestMessageDto.IsNew = true;
            
            MaterialRequestMessageListDto.Add(materialRequestMessageDto);
            BindGridView();
        }
        #endregion
    }
}
