/*
 * Creates or edits a warning sent to chosen employees, with attached documents. Each request reads
 * idWarning from the query string into a field ("-1" means a new warning), and the first request
 * checks the create or update right and fills the form. Attachments are kept in a session
 * DataTable that feeds the grid, and their uploaded files sit in a temporary folder. Saving
 * validates the form, keeps only permitted employees, and writes an audit text in four languages.
 * It then updates or inserts the warning, optionally queues emails, and moves the temporary files
 * into the database through SaveFiles.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.UI;
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class Warnings_AddWarning : BasePageExtended
{
    /// <summary>
    /// Holds the warning id for this request only. Page_Load resets it on each request from the
    /// query string, so the click handlers see the same id. After an insert it holds the new id,
    /// which SaveFiles uses.
    /// </summary>
    private string idWarning;

    /// <summary>
    /// The attachment table lives in the session under a fixed key, so it survives postbacks and
    /// callbacks. Every page in the same session that uses that key shares one table.
    /// </summary>
    public DataTable dtWarningFiles
    {
        get { return (DataTable)Session["dtWarningFiles"]; }
        set { Session.Add("dtWarningFiles", value); }
    }

    /// <summary>
    /// Stops at once if ValidateUserAccess fails. Labels are localised on every request, but form
    /// data and the permission check run only on the first GET.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess())
        {
            return;
        }

        loadLanguageResources();
        
        idWarning = "-1";
        try
        {
            // A missing parameter leaves "-1", which marks the request as creating a new warning.
            if (Request.QueryString["idWarning"] != null)
            {
                idWarning = Request.QueryString["idWarning"];
            }
        }
        catch (Exception ex)
        {
            Log.Error("Error getting idWarning to add data to form: ", ex);
            idWarning = "-1";
        }

        if (!IsCallback && !IsPostBack)
        {
            AddViewPageAudit("AddWarning");

            InitData();
            // A new warning ("-1") needs the create right, and any other id needs the update
            // right. The user is sent to their home URL otherwise.
            if ((!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionsprinedexPortalWarningsCreate) && idWarning == "-1") || (!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionsprinedexPortalWarningsUpdate) && idWarning != "-1"))
            {
                ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                return;
            }

            // An edit loads the stored warning, its recipients and its documents. A new warning
            // only gets a document table for the grid to bind to.
            if (idWarning != "-1" && idWarning != null)
            {
                BindDetails(idWarning);
            }
            else
            {
                //Bind empty table
                dtWarningFiles = TimeTrackLogic.Logic.DbMethods.getWarningsDocumentsByWarning("00000000-0000-0000-0000-000000000000");
            }

            // Runs only on the first load, before any upload can use the temporary folder.
            UpdateTempPath();
        }

        // Rebinds on every request, callbacks included, so the grid always shows the current
        // session table after uploads and deletes.
        BindGridView();
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = dtWarningFiles;
        ASPxGridView1.DataBind();
    }

    /// <summary>
    /// Sets localised breadcrumb, menu, label and button texts, then renames three grid columns by
    /// their Name.
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Messages, Resx.QuickAnnouncements);
        
        SetActiveMenuItems("ParentMessages", "QuickAnnouncements");

        PageHeaderLabel.Text = Resx.QuickAnnouncements;
        ASPxLabel6.Text = Resx.Department + ":";
        ASPxLabel1.Text = "*" + Resx.Title + ":";
        ASPxLabel4.Text = "*" + Resx.PublicationDate + ":";
        ASPxLabel2.Text = Resx.MessageBody + ":";
        ButtonSave.Text = Resx.Save;
        ButtonBack.Text = Resx.Back;
        ASPxCheckBoxSendEmail.Text = Resx.SendEmail;

        // Each column is cast to GridViewDataTextColumn, so every column in the grid must be of
        // that type or the cast throws.
        for (int i = 0; i < ASPxGridView1.Columns.Count; i++)
        {
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("documentName"))
            {
                ((GridViewDataColumn)ASPxGridView1.Columns[i]).Caption = Resx.Name;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("Apagar"))
            {
                ((GridViewDataColumn)ASPxGridView1.Columns[i]).Caption = Resx.Delete;
            }
            if (((GridViewDataTextColumn)ASPxGridView1.Columns[i]).Name.Equals("Download"))
            {
                ((GridViewDataColumn)ASPxGridView1.Columns[i]).Caption = Resx.Download;
            }
        }
    }

    /// <summary>
    /// Loads one warning into the form and logs a view audit. It fills dtWarning, which the save
    /// handler later compares against to describe changes.
    /// </summary>
    private void BindDetails(string id)
    {
        dtWarning = TimeTrackLogic.Logic.DbMethods.GetWarningById(id);

        if (dtWarning != null && dtWarning.Rows.Count > 0)
        {
            // Each audit text is the localised "Warning" word followed by a space and the title.
            // For a title "Closure" it reads "<Warning in that language> Closure".
            string messagePT = String.Format(time.track.logic.Shared.Rm_GetString("Warning", "PT") + " {0}", dtWarning.Rows[0]["title"].ToString());
            string messageEN = String.Format(time.track.logic.Shared.Rm_GetString("Warning", "EN") + " {0}", dtWarning.Rows[0]["title"].ToString());
            string messageFR = String.Format(time.track.logic.Shared.Rm_GetString("Warning", "FR") + " {0}", dtWarning.Rows[0]["title"].ToString());
            string messageES = String.Format(time.track.logic.Shared.Rm_GetString("Warning", "ES") + " {0}", dtWarning.Rows[0]["title"].ToString());

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b856", messagePT, messageEN, messageFR, messageES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

            // Double and single quotes are stripped before display, matching the stripping done
            // when saving.
            ASPxTextBoxTitle.Text = dtWarning.Rows[0]["title"].ToString().Replace("\"", "").Replace("'", "");
            ASPxMemo1.Text = dtWarning.Rows[0]["description"].ToString().Replace("\"", "").Replace("'", "");
            // The stored date is parsed from its string form with the current culture.
            ASPxDateEditDatePublish.Date = Convert.ToDateTime(dtWarning.Rows[0]["publishDate"].ToString());

            DataTable dtTabWarningDepartmentsAndConfigEmployees = TimeTrackLogic.Logic.DbMethods.GetEmployeesByWarning(id);

            // The permitted employees are either the full employee list or a copy of the cached
            // auxiliary table, depending on AllowToSendWarningsToAll. The same rule is used when
            // saving.
            DataTable dtEmps = TimeTrackLogic.Logic.Parameters.ParametersDto.AllowToSendWarningsToAll
    ? TimeTrackLogic.Logic.DbMethods.getAllEmployeesDetails("4a4ba34f-3395-4544-843c-db227dd9c1fb", false, false)
    : TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Copy();

            List<TreeDto> selectedNodesEmp = new List<TreeDto>();

            if ((dtTabWarningDepartmentsAndConfigEmployees != null) && (dtTabWarningDepartmentsAndConfigEmployees.Rows.Count > 0))
            {

                // Maps employee id to name. ToDictionary throws if the permitted table holds the
                // same idEmployees twice.
                var dictEmps = dtEmps.AsEnumerable()
        .ToDictionary(row => row["idEmployees"].ToString(), row => row["name"].ToString());

                foreach (var row in dtTabWarningDepartmentsAndConfigEmployees.Rows)
                {
                    string idEmp = ((DataRow)row)["idEmployees"].ToString();
                    // Stored recipients missing from the permitted list are dropped from the
                    // preselection. Guid.Parse throws if a stored id is not a GUID.
                    if (dictEmps.TryGetValue(idEmp, out string empName))
                    {
                        selectedNodesEmp.Add(new TreeDto { Id = Guid.Parse(idEmp), Name = empName });
                    }
                }
            }

            SelectionTree.SetCustomSelection(selectedNodesEmp);

            dtWarningFiles = TimeTrackLogic.Logic.DbMethods.getWarningsDocumentsByWarning(id);
            BindGridView();
        }
    }

    private void InitData()
    {
        ASPxDateEditDatePublish.Date = DateTime.Now.Date;
    }

    /// <summary>
    /// Save handler. It repeats the permission check, validates the input, builds the recipient
    /// table, and then updates an existing warning or inserts a new one.
    /// </summary>
    protected void ButtonAddNewWarning_Click(object sender, EventArgs e)
    {
        if ((!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionsprinedexPortalWarningsCreate) && idWarning == "-1") || (!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionsprinedexPortalWarningsUpdate) && idWarning != "-1"))
        {
            ShowAlertBox(Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
            return;
        }

        // Only an exactly empty title is rejected, so a title of spaces passes. The body check
        // below works the same way.
        if (ASPxTextBoxTitle.Text.CompareTo(string.Empty) == 0)
        {
            ShowAlertBox(Resx.PleaseEnterATitleInTheNotice, "Info");
            return;
        }

        if (ASPxMemo1.Text.CompareTo(string.Empty) == 0)
        {
            ShowAlertBox(Resx.PleasePutABodyInTheMessage, "Info");
            return;
        }

        // At least one node must be selected in the tree, even if none of the selections turns out
        // to be permitted.
        if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
        {
            ShowAlertBox(Resx.ItIsNotPossibleToAddTheWarningBecauseNoServiceIsNotAssociatedWithTheCreatedWarning, "Warning");
            return;
        }

        DataTable permittedEmployees = TimeTrackLogic.Logic.Parameters.ParametersDto.AllowToSendWarningsToAll
    ? TimeTrackLogic.Logic.DbMethods.getAllEmployeesDetails("4a4ba34f-3395-4544-843c-db227dd9c1fb", false, false)
    : TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Copy();

        // This one-column table of employee ids is passed to the update or insert and to each
        // saved document.
        DataTable dtEmployees = new DataTable();
        dtEmployees.Columns.Add("idEmployees", typeof(string));

        foreach (TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
        {
            // A selected node is kept only if its GUID is found in the permitted table through a
            // DataTable.Select filter.
            if (permittedEmployees.Select(String.Format("idEmployees = '{0}'", ((TreeDto)node.DataItem).Id.ToString())).Length > 0)
            {
                dtEmployees.Rows.Add(((TreeDto)node.DataItem).Id.ToString());
            }
        }

        // "0" and "-1" both count as a new warning. Any other id takes the update path, which
        // reads the row BindDetails stored in dtWarning.
        if (idWarning != "0" && idWarning != "-1")
        {
            // Builds one change text per language. Each changed field appends ChangedField filled
            // with the field name, the old value and the new value. For example, a title changed
            // from "A" to "B" appends ChangedField(Title, "A", "B"). If nothing changed, only the
            // WarningChanged prefix remains.
            string languageMessagePT = "";
            string lang = "PT";

            if (dtWarning.Rows[0]["title"].ToString() != ASPxTextBoxTitle.Text)
            {
                languageMessagePT = languageMessagePT + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", lang), time.track.logic.Shared.Rm_GetString("Title", lang), dtWarning.Rows[0]["title"].ToString(), ASPxTextBoxTitle.Text);
            }
            if (dtWarning.Rows[0]["description"].ToString() != ASPxMemo1.Text)
            {
                languageMessagePT = languageMessagePT + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", lang), time.track.logic.Shared.Rm_GetString("MessageBody", lang), dtWarning.Rows[0]["description"].ToString(), ASPxMemo1.Text);
            }
            // Compares the stored date's string with the editor's text. The entry is added
            // whenever the two strings differ, including differences of format only.
            if (dtWarning.Rows[0]["publishDate"].ToString() != ASPxDateEditDatePublish.Text)
            {
                languageMessagePT = languageMessagePT + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", lang), time.track.logic.Shared.Rm_GetString("PublicationDate", lang), dtWarning.Rows[0]["publishDate"].ToString(), ASPxDateEditDatePublish.Text);
            }
            string messagePT = String.Format("{0} {1}", time.track.logic.Shared.Rm_GetString("WarningChanged", lang), languageMessagePT);

            string languageMessageEN = "";
            lang = "EN";
            if (dtWarning.Rows[0]["title"].ToString() != ASPxTextBoxTitle.Text)
            {
                languageMessageEN = languageMessageEN + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", lang), time.track.logic.Shared.Rm_GetString("Title", lang), dtWarning.Rows[0]["title"].ToString(), ASPxTextBoxTitle.Text);
            }
            if (dtWarning.Rows[0]["description"].ToString() != ASPxMemo1.Text)
            {
                languageMessageEN = languageMessageEN + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", lang), time.track.logic.Shared.Rm_GetString("MessageBody", lang), dtWarning.Rows[0]["description"].ToString(), ASPxMemo1.Text);
            }
            if (dtWarning.Rows[0]["publishDate"].ToString() != ASPxDateEditDatePublish.Text)
            {
                languageMessageEN = languageMessageEN + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", lang), time.track.logic.Shared.Rm_GetString("PublicationDate", lang), dtWarning.Rows[0]["publishDate"].ToString(), ASPxDateEditDatePublish.Text);
            }
            string messageEN = String.Format("{0} {1}", time.track.logic.Shared.Rm_GetString("WarningChanged", lang), languageMessageEN);

            string languageMessageFR = "";
            lang = "FR";
            if (dtWarning.Rows[0]["title"].ToString() != ASPxTextBoxTitle.Text)
            {
                languageMessageFR = languageMessageFR + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", lang), time.track.logic.Shared.Rm_GetString("Title", lang), dtWarning.Rows[0]["title"].ToString(), ASPxTextBoxTitle.Text);
            }
            if (dtWarning.Rows[0]["description"].ToString() != ASPxMemo1.Text)
            {
                languageMessageFR = languageMessageFR + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", lang), time.track.logic.Shared.Rm_GetString("MessageBody", lang), dtWarning.Rows[0]["description"].ToString(), ASPxMemo1.Text);
            }
            if (dtWarning.Rows[0]["publishDate"].ToString() != ASPxDateEditDatePublish.Text)
            {
                languageMessageFR = languageMessageFR + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", lang), time.track.logic.Shared.Rm_GetString("PublicationDate", lang), dtWarning.Rows[0]["publishDate"].ToString(), ASPxDateEditDatePublish.Text);
            }
            string messageFR = String.Format("{0} {1}", time.track.logic.Shared.Rm_GetString("WarningChanged", lang), languageMessageFR);

            string languageMessageES = "";
            lang = "ES";
            if (dtWarning.Rows[0]["title"].ToString() != ASPxTextBoxTitle.Text)
            {
                languageMessageES = languageMessageES + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", lang), time.track.logic.Shared.Rm_GetString("Title", lang), dtWarning.Rows[0]["title"].ToString(), ASPxTextBoxTitle.Text);
            }
            if (dtWarning.Rows[0]["description"].ToString() != ASPxMemo1.Text)
            {
                languageMessageES = languageMessageES + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", lang), time.track.logic.Shared.Rm_GetString("MessageBody", lang), dtWarning.Rows[0]["description"].ToString(), ASPxMemo1.Text);
            }
            if (dtWarning.Rows[0]["publishDate"].ToString() != ASPxDateEditDatePublish.Text)
            {
                languageMessageES = languageMessageES + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", lang), time.track.logic.Shared.Rm_GetString("PublicationDate", lang), dtWarning.Rows[0]["publishDate"].ToString(), ASPxDateEditDatePublish.Text);
            }
            string messageES = String.Format("{0} {1}", time.track.logic.Shared.Rm_GetString("WarningChanged", lang), languageMessageES);

            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", messagePT, messageEN, messageFR, messageES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            // A result of zero or more counts as success. Only then are the temporary files stored
            // and the user sent back to the list page.
            if (TimeTrackLogic.Logic.DbMethods.UpdateWarningDeps(idWarning, ASPxTextBoxTitle.Text.Replace("\"", "").Replace("'", ""), ASPxMemo1.Text.Replace("\"", "").Replace("'", ""), ASPxDateEditDatePublish.Date, dtEmployees) >= 0)
            {
                SaveFiles(dtEmployees);
                ShowAlertBox(Resx.DataUpdatedSuccessfully, "Success", "EditWarning.aspx");
                return;
            }
        }
        else if (dtEmployees != null)
        {
            // An empty recipient table means no selected node matched a permitted employee, so
            // nothing is inserted.
            if (dtEmployees.Rows.Count != 0)
            {
                DateTime dataInicio;

                try
                {
                    // Falls back to the current time if the editor's date cannot be read.
                    dataInicio = ASPxDateEditDatePublish.Date;
                }
                catch
                {
                    dataInicio = DateTime.Now;
                }

                // The creation audit joins the localised WarningCreated text, title, body and
                // date, separated by " ; ".
                string messagePT = String.Format("{0} {1} ; {2} ; {3}", time.track.logic.Shared.Rm_GetString("WarningCreated", "PT"), ASPxTextBoxTitle.Text, ASPxMemo1.Text, ASPxDateEditDatePublish.Date.ToString());
                string messageEN = String.Format("{0} {1} ; {2} ; {3}", time.track.logic.Shared.Rm_GetString("WarningCreated", "EN"), ASPxTextBoxTitle.Text, ASPxMemo1.Text, ASPxDateEditDatePublish.Date.ToString());
                string messageFR = String.Format("{0} {1} ; {2} ; {3}", time.track.logic.Shared.Rm_GetString("WarningCreated", "FR"), ASPxTextBoxTitle.Text, ASPxMemo1.Text, ASPxDateEditDatePublish.Date.ToString());
                string messageES = String.Format("{0} {1} ; {2} ; {3}", time.track.logic.Shared.Rm_GetString("WarningCreated", "ES"), ASPxTextBoxTitle.Text, ASPxMemo1.Text, ASPxDateEditDatePublish.Date.ToString());

                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", messagePT, messageEN, messageFR, messageES, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");

                // Returns the new warning id, or "-1" on failure. The publish date is stored
                // without its time of day.
                string dtResult = TimeTrackLogic.Logic.DbMethods.InsertWarningAndEmployeeDeps(ASPxTextBoxTitle.Text.Replace("\"", "").Replace("'", ""), ASPxMemo1.Text.Replace("\"", "").Replace("'", ""), dataInicio.Date, DateTime.Now, dtEmployees, TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString());
                if (dtResult != "-1")
                {
                    // The field is updated so that SaveFiles below attaches the documents to the
                    // new warning.
                    idWarning = dtResult;

                    if (ASPxCheckBoxSendEmail.Checked)
                    {
                        foreach (DataRow row in dtEmployees.Rows)
                        {
                            DataTable dtEmployee = TimeTrackLogic.Logic.DbMethods.getEmployee(row["idEmployees"].ToString(), false);
                            if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                            {
                                // Addresses are stored encrypted. The company address is used
                                // first, the personal address only when the company one decrypts
                                // to empty, and an employee with neither gets no email.
                                string toAddress = CryptorEngine.Decrypt(dtEmployee.Rows[0]["companyEmail"].ToString());
                                if (toAddress == "")
                                {
                                    toAddress = CryptorEngine.Decrypt(dtEmployee.Rows[0]["personalEmail"].ToString());
                                }

                                if (toAddress != "")
                                {
                                    TimeTrackLogic.Logic.DbMethods.AddAlertsEmail("00000000-0000-0000-0000-000000000000", toAddress, ASPxTextBoxTitle.Text.Replace("\"", "").Replace("'", ""), ASPxMemo1.Text.Replace("\"", "").Replace("'", ""), "", false, false, false);
                                }
                            }
                        }
                    }

                    SaveFiles(dtEmployees);

                    // The date shown is dataInicio.Date, so its time part always reads 00:00:00.
                    ShowAlertBox(Resx.NoticeWillComeIntoForceOnTheDay + " " + dataInicio.Date.ToString("yyyy-MM-dd HH:mm:ss") + "!", "Success");
                    // Clears the form so another warning can be entered. The recipient selection
                    // and the attachment table are left as they are.
                    ASPxDateEditDatePublish.Date = DateTime.Now;
                    ASPxTextBoxTitle.Text = "";
                    ASPxMemo1.Text = "";
                }
                else
                {
                    ShowAlertBox(Resx.ErrorAddingWarning, "Error");
                }
            }
            else
            {
                ShowAlertBox(Resx.UnableToAddTheWarningOnceForServicesThatWereNotSelectedIsNoOfficialAssociated, "Warning");
            }
        }
    }

    /// <summary>
    /// Moves every file in the temporary folder into the database for the current idWarning, along
    /// with the recipient table, and deletes each file once it is stored. Any exception ends the
    /// loop silently, and the files not yet handled stay in the folder.
    /// </summary>
    private void SaveFiles(DataTable dtEmployees)
    {
        try
        {
            string[] files = Directory.GetFiles(tempPath);

            for (int i = 0; i < files.Length; i++)
            {
                string file = files[i];

                if (File.Exists(file))
                {
                    FileStream fs = new FileStream(file, FileMode.Open);
                    byte[] bytes = new byte[fs.Length];
                    // The file is read in a single Read call sized to its length, which is cast to
                    // int.
                    fs.Read(bytes, 0, (int)fs.Length);
                    fs.Close();

                    TimeTrackLogic.Logic.DbMethods.addWarningsDocuments(Path.GetFileName(file), bytes, idWarning, dtEmployees);

                    File.Delete(files[i]);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Builds department tree nodes recursively from a flat table. Each child is a row whose
    /// idFather equals the parent's idDepartment. Every node is named by its department id and
    /// starts expanded. The table must hold no cycle of idFather links, or the recursion never
    /// ends.
    /// </summary>
    public void PopulateTree(DataRow dr, TreeViewNode pNode, DataTable loggedEmployeeDepartments)
    {
        foreach (DataRow row in loggedEmployeeDepartments.Select("idFather = '" + dr["idDepartment"].ToString() + "'"))
        {
            TreeViewNode node = new TreeViewNode(row["name"].ToString());
            node.Name = row["idDepartment"].ToString();
            node.Expanded = true;

            pNode.Nodes.Add(node);
            PopulateTree(row, node, loggedEmployeeDepartments);
        }
    }

    /// <summary>
    /// Returns to the warnings list without saving.
    /// </summary>
    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/Warnings/EditWarning.aspx");
    }

    /// <summary>
    /// The saved file name goes back to the client as callback data. An empty string means the file
    /// was rejected.
    /// </summary>
    protected void UploadControl_FileUploadComplete(object sender, DevExpress.Web.FileUploadCompleteEventArgs e)
    {
        e.CallbackData = SavePostedFile(e.UploadedFile);
    }

    /// <summary>
    /// Saves an upload into the temporary folder and adds it to the session table. That is how it
    /// shows in the grid before the warning is saved.
    /// </summary>
    private string SavePostedFile(UploadedFile uploadedFile)
    {
        if (!uploadedFile.IsValid)
        {
            return string.Empty;
        }

        // Path.GetFileName removes any directory part sent by the client.
        string fileName = Path.GetFileName(uploadedFile.FileName);
        string filePath = tempPath + "\\" + fileName;

        // Rejects empty names, "." and "..", and any name whose resolved directory is not the
        // temporary folder itself. The comparison ignores case and a trailing backslash.
        if (string.IsNullOrEmpty(fileName) || fileName == "." || fileName == ".." ||
            !string.Equals(Path.GetDirectoryName(Path.GetFullPath(filePath)), Path.GetFullPath(tempPath).TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
        {
            return string.Empty;
        }

        // An existing temporary file with the same name is overwritten.
        uploadedFile.SaveAs(filePath, true);
        if (dtWarningFiles != null)
        {
            // The new row has state Added, which the delete handler uses to tell unsaved uploads
            // from stored documents. The table column takes the client's full file name, not the
            // stripped name.
            dtWarningFiles.Rows.Add(Guid.NewGuid(), idWarning, uploadedFile.FileBytes, uploadedFile.FileName);
            BindGridView();
        }

        return fileName;
    }
    /// <summary>
    /// Deletes one document, identified by the grid row's command argument.
    /// </summary>
    protected void ImageButtonDelete_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        try
        {
            // This local holds a document id from the button and hides the field of the same name.
            // The field is left unchanged.
            string idWarning = e.CommandArgument.ToString();
            if (idWarning != "-1" && idWarning != "")
            {
                // The database delete runs first. The session row is removed only if a row with
                // that document id is found.
                TimeTrackLogic.Logic.DbMethods.deleteWarningsDocuments(idWarning);
                // The row leaves the grid; one uploaded on this page and not yet saved is only its temporary file, which goes too.
                DataRow row = dtWarningFiles.AsEnumerable().FirstOrDefault(r => r["idWarningsDocuments"].ToString() == idWarning);
                if (row != null)
                {
                    if (row.RowState == DataRowState.Added)
                        File.Delete(tempPath + "\\" + Path.GetFileName(row["documentName"].ToString()));
                    dtWarningFiles.Rows.Remove(row);
                    BindGridView();
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("Error delete Absence: " + ex.Message, ex);
        }
    }

    protected void ImageButtonDownload_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
    {
        try
        {
            string idWarning = e.CommandArgument.ToString();
            if (idWarning != "-1" && idWarning != "")
            {

                DataTable dtDoc = TimeTrackLogic.Logic.DbMethods.getWarningsDocumentsById(idWarning);

                if (dtDoc != null && dtDoc.Rows.Count > 0)
                {
                    DataRow drDoc = dtDoc.Rows[0];

                    byte[] fileBytes = (byte[])drDoc["documentBytes"];

                    // Each document id gets its own folder, so files with the same name from
                    // different documents do not clash.
                    var filename = Path.Combine(TimeTrackLogic.DownloadsPath, idWarning, drDoc["documentName"].ToString());

                    time.track.logic.Utils.EnsureDirectoryExists(filename);

                    // FileMode.Create replaces any earlier copy of the same document.
                    FileStream fs = new FileStream(filename, FileMode.Create);
                    fs.Write(fileBytes, 0, fileBytes.Length);
                    fs.Close();

                    var file = new FileInfo(filename);

                    if (file.Exists)
                    {
                        string virtualPath = TimeTrackLogic.DownloadsUrl + idWarning + "/" + file.Name;

                        // Opens the file through a startup script at DownloadsUrl, which must
                        // serve the folder that DownloadsPath points to.
                        System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + virtualPath + "','_blank');", true);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("Error download file from server: " + ex.Message, ex);
        }
    }
}
