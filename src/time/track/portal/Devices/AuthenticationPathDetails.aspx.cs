/*
 * Edits one authentication path record and the ordered device rows attached to it. The device rows
 * live in a working list in Session. The grid's insert, update and delete handlers change only
 * that list and cancel the grid's own data operation, so nothing reaches the database until
 * ButtonAdd_Click writes the header and then adds, updates or deletes rows. On the first request
 * LoadData resets both session lists before BindDetails may replace the device list with stored
 * rows. BindGridView runs on every request to rebuild display names and combo sources, and the
 * edit-template list boxes get their items on Init and their selection on DataBound.
 */
using Shared = time.track.logic.Shared;
namespace time.track.portal.Devices {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using DataLayer;
    using DevExpress.Web;
    using DevExpress.Web.Data;
    using time.track.logic;
    using time.track.logic.Dtos;
    using time.track.logic.Resources.Localization;
    using time.track.utils;
    using Shared = time.track.logic.Shared;

    public partial class AuthenticationPathDetails : BasePageExtended {
        
        protected UpdatePanel UpdatePanel1;
        protected ASPxImage PageHeaderImage;
        protected ASPxLabel PageHeaderLabel;
        protected ASPxButton ButtonBack;
        protected ASPxButton ButtonSave;
        protected ASPxLabel ASPxLabelName;
        protected ASPxTextBox ASPxTextBoxName;
        protected ASPxLabel ASPxLabelMovementsRules;
        protected ASPxComboBox ASPxComboBoxMovementsRules;
        protected ASPxCheckBox ASPxCheckBoxValidateEnable;
        protected ASPxCheckBox ASPxCheckBoxValidateAptitudeExams;
        protected ASPxCheckBox ASPxCheckBoxValidateIdentityTicketDate;
        protected ASPxCheckBox ASPxCheckBoxValidateA1;
        protected Label LabelDevices;
        protected ASPxGridView ASPxGridView1;
        protected GridViewCommandColumnCustomButton deleteDevice;
        protected ASPxButton ASPxButtonDelete;

        /// <summary>
        /// Working copy of the device rows, kept in Session so it survives postbacks and grid
        /// callbacks. It is null until LoadData assigns it. The key is fixed, so every instance of
        /// this page open in the same session reads and writes the same list.
        /// </summary>
        public List<AuthenticationPathDeviceDto> AuthenticationPathDeviceListDto {
            get { return (List<AuthenticationPathDeviceDto>)Session["AuthenticationPathDeviceListDto"]; }
            set { Session.Add("AuthenticationPathDeviceListDto", value); }
        }

        /// <summary>
        /// Ids of stored rows removed from the grid. Only rows whose IsNew is false are queued
        /// here, and the queue is read only when ButtonAdd_Click saves an existing path.
        /// </summary>
        public List<Guid> AuthenticationPathDeviceListToDelete {
            get { return (List<Guid>)Session["AuthenticationPathDeviceListToDelete"]; }
            set { Session.Add("AuthenticationPathDeviceListToDelete", value); }
        }

        protected void Page_Load(object sender, EventArgs e) {
            try {
                // When access is refused the method returns before binding anything, so the grid
                // stays empty.
                if (!this.ValidateUserAccess(Oids.idFunctionsPortalAccessAuthenticationPath)) {
                    return;
                }

                // Runs on the first plain request only. LoadData must come before BindDetails
                // because it resets the session lists that BindDetails then fills.
                if (!this.IsCallback && !this.IsPostBack) {
                    this.AddViewPageAudit("AuthenticationProcess");
                    // No id in the query string means a new path is being created.
                    bool newDevice = this.Request.QueryString["id"] == null;
                    this.LoadLanguageResources();
                    this.LoadData();

                    if (!newDevice) {
                        // A malformed id shows an alert that redirects to the list and returns
                        // before BindGridView.
                        if (Guid.TryParse(this.Request.QueryString["id"], out Guid idAuthenticationPath)) {
                            this.BindDetails(idAuthenticationPath);
                        } else {
                            this.ShowAlertBox("O id não é válido!", "Warning", "AuthenticationPathList.aspx");
                            return;
                        }
                    }
                }
                // Runs on every request, callbacks included, because the grid's DataSource is not
                // kept between requests.
                this.BindGridView();
            } catch (Exception ex) {
                // Errors are logged and swallowed, so the page renders with whatever state it
                // reached.
                Shared.Log.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// Builds a device id to name map (GroupBy keeps the first name when DeviceList repeats an
        /// id, so ToDictionary cannot hit a duplicate key), refreshes the display columns and combo
        /// sources, and then binds the grid to the session list.
        /// </summary>
        private void BindGridView() {
            // Dicionário deviceId → deviceName
            Dictionary<Guid, string> deviceNameById = TimeTrackLogic.Logic.EmployeeDetails.DeviceList
                .GroupBy(d => d.IdDevices)
                .ToDictionary(g => g.Key, g => g.First().Name);
 
            // Ao carregar, substituir IDs por nomes para exibir como tags
            if (AuthenticationPathDeviceListDto != null) {
                // The names are recomputed from the id strings on each bind, so edits to
                // IdDevicesPair or IdDevicesExit show up after the next rebind.
                foreach (AuthenticationPathDeviceDto dto in AuthenticationPathDeviceListDto) {
                    dto.DevicesPair   = BuildNamesFromIdList(dto.IdDevicesPair, deviceNameById);
                    dto.DevicesExit   = BuildNamesFromIdList(dto.IdDevicesExit, deviceNameById);
                }
            }
 
            // Each combo column is looked up by FieldName and skipped if it is absent. The device
            // columns use DeviceList and DeviceType uses the type list.
            GridViewDataComboBoxColumn comboBoxColumn = this.ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>()
                .FirstOrDefault(c => c.FieldName == "IdDevices");
            if (comboBoxColumn != null) {
                comboBoxColumn.PropertiesComboBox.DataSource = TimeTrackLogic.Logic.EmployeeDetails.DeviceList;
            }
            GridViewDataComboBoxColumn comboBoxColumn1 = this.ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>()
                .FirstOrDefault(c => c.FieldName == "DeviceType");
            if (comboBoxColumn1 != null) {
                comboBoxColumn1.PropertiesComboBox.DataSource = AuthenticationPathDeviceTypeDto.GetData();
            }
            GridViewDataComboBoxColumn comboBoxColumn2 = this.ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>()
                .FirstOrDefault(c => c.FieldName == "IdDevicesGranted");
            if (comboBoxColumn2 != null) {
                comboBoxColumn2.PropertiesComboBox.DataSource = TimeTrackLogic.Logic.EmployeeDetails.DeviceList;
            }
            GridViewDataComboBoxColumn comboBoxColumn3 = this.ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>()
                .FirstOrDefault(c => c.FieldName == "IdDevicesDenied");
            if (comboBoxColumn3 != null) {
                comboBoxColumn3.PropertiesComboBox.DataSource = TimeTrackLogic.Logic.EmployeeDetails.DeviceList;
            }
            GridViewDataComboBoxColumn comboBoxColumn4 = this.ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>()
                .FirstOrDefault(c => c.FieldName == "IdDevicesPair");
            if (comboBoxColumn4 != null) {
                comboBoxColumn4.PropertiesComboBox.DataSource = TimeTrackLogic.Logic.EmployeeDetails.DeviceList;
            }
 
            // The grid is bound to the session list instance itself, so RowUpdating changes the
            // same objects the grid displays.
            this.ASPxGridView1.DataSource = this.AuthenticationPathDeviceListDto;
            this.ASPxGridView1.DataBind();
        }
        /// <summary>
        /// Converts "id1;id2" into "name1;name2". A token is dropped if it does not parse, is not
        /// in the map, or has a blank name. Order and duplicates are kept. Example: "A;junk;B",
        /// where A maps to "Gate" and B is unknown, gives "Gate".
        /// </summary>
        private static string BuildNamesFromIdList(string idsSeparatedBySemicolon,
                                                    IDictionary<Guid, string> deviceNameById) {
            // Null, empty or whitespace input yields an empty string without splitting.
            if (string.IsNullOrWhiteSpace(idsSeparatedBySemicolon))
                return string.Empty;
 
            var names = new List<string>();
            foreach (string token in idsSeparatedBySemicolon.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
                if (Guid.TryParse(token, out Guid id) &&
                    deviceNameById.TryGetValue(id, out string deviceName) &&
                    !string.IsNullOrWhiteSpace(deviceName))
                    names.Add(deviceName);
            }
 
            return string.Join(";", names);
        }
        /// <summary>
        /// Fills the movement rule combo and starts both session lists empty, so edits left over
        /// from an earlier visit in the same session are discarded.
        /// </summary>
        private void LoadData() {
            this.ASPxComboBoxMovementsRules.Items.Clear();
            this.ASPxComboBoxMovementsRules.DataSource = AuthenticationPathRuleDto.GetData();
            this.ASPxComboBoxMovementsRules.DataBind();

            this.AuthenticationPathDeviceListDto = new List<AuthenticationPathDeviceDto>();
            this.AuthenticationPathDeviceListToDelete = new List<Guid>();
        }

        /// <summary>
        /// Copies a stored path into the form. If the lookup returns null, the fields stay blank
        /// and the device list stays empty from LoadData.
        /// </summary>
        private void BindDetails(Guid id) {
            AuthenticationPathDto authenticationPath = TimeTrackLogic.Logic.Database.GetAuthenticationPathDto(id);
            if (authenticationPath != null) {
                this.ASPxTextBoxName.Text = authenticationPath.Name;
                // If no combo item has the stored value, nothing is selected, and saving then
                // fails the required-rule check.
                this.ASPxComboBoxMovementsRules.SelectedItem = this.ASPxComboBoxMovementsRules.Items.FindByValue(authenticationPath.MovementsRules);
                // Flags are stored as ints, and only the exact value 1 checks a box.
                this.ASPxCheckBoxValidateA1.Checked = authenticationPath.ValidateA1 == 1;
                this.ASPxCheckBoxValidateAptitudeExams.Checked = authenticationPath.ValidateAptitudeExams == 1;
                this.ASPxCheckBoxValidateEnable.Checked = authenticationPath.ValidateEnable == 1;
                this.ASPxCheckBoxValidateIdentityTicketDate.Checked = authenticationPath.ValidateIdentityTicketDate == 1;
                // Replaces the empty working list with the stored rows, which ButtonAdd_Click
                // later updates or adds depending on each row's IsNew.
                this.AuthenticationPathDeviceListDto = TimeTrackLogic.Logic.Database.GetAuthenticationPathDeviceListDtoByAuthenticationPath(id);
            }
        }

        private void LoadLanguageResources() {
            this.UpdateBreadcrumbText(Resx.Devices, Resx.Devices);
            this.SetActiveMenuItems("ParentDevices", "AuthenticationPath");

            this.PageHeaderLabel.Text = Resx.Devices;
            this.ButtonSave.Text = Resx.Save;
            // The asterisk marks the name as required, which ButtonAdd_Click enforces.
            this.ASPxLabelName.Text = "*" + Resx.Name + ":";
            this.ButtonBack.Text = Resx.Back;
        }

        /// <summary>
        /// Saves the path header first and then the device rows. Whether it creates or updates is
        /// decided again from the query string, not from state kept since the first load.
        /// </summary>
        protected void ButtonAdd_Click(object sender, EventArgs e) {
            // Validation requires name
            if (this.ASPxTextBoxName.Text.CompareTo("") == 0) {
                this.ShowAlertBox(Resx.PleaseFillOutTheFieldOfAssignmentName, "Warning", "");
                return;
            }

            // Validation requires a movement rule
            if (this.ASPxComboBoxMovementsRules.Value == null) {
                this.ShowAlertBox("O campo regras de movimentos é obrigatório.", "Warning", "");
                return;
            }

            // Check if is to create or update
            bool newRegister = this.Request.QueryString["id"] == null;

            // If new then create a new object, otherwise load from database
            AuthenticationPathDto authenticationPath = newRegister ? new AuthenticationPathDto() : TimeTrackLogic.Logic.Database.GetAuthenticationPathDto(Guid.Parse(this.Request.QueryString["id"].ToString()));
            // In update mode the values are copied onto the freshly loaded record, so any fields
            // not set here keep their stored values.
            authenticationPath.Name = this.ASPxTextBoxName.Text;
            // The unboxing cast requires the combo item values to be ints.
            authenticationPath.MovementsRules = ((int)this.ASPxComboBoxMovementsRules.Value);
            // Checkboxes are stored as 1 or 0, which mirrors the test in BindDetails.
            authenticationPath.ValidateA1 = this.ASPxCheckBoxValidateA1.Checked ? 1 : 0;
            authenticationPath.ValidateAptitudeExams = this.ASPxCheckBoxValidateAptitudeExams.Checked ? 1 : 0;
            authenticationPath.ValidateEnable = this.ASPxCheckBoxValidateEnable.Checked ? 1 : 0;
            authenticationPath.ValidateIdentityTicketDate = this.ASPxCheckBoxValidateIdentityTicketDate.Checked ? 1 : 0;

            if (newRegister) {
                // The loop below copies authenticationPath.IdAuthenticationPath onto each row
                // after this call returns, so the rows get whatever id the record holds at that
                // point.
                if (TimeTrackLogic.Logic.Database.AddAuthenticationPathDto(authenticationPath)) {
                    this.ASPxTextBoxName.Text = "";

                    this.ShowAlertBox(Resx.DeviceSuccessfullyAdded, "Success", "AuthenticationPathList.aspx");

                    // In create mode every working row is added regardless of IsNew, and the
                    // delete queue is not read.
                    foreach (AuthenticationPathDeviceDto authenticationPathDevice in this.AuthenticationPathDeviceListDto) {
                        authenticationPathDevice.IdAuthenticationPath = authenticationPath.IdAuthenticationPath;
                        TimeTrackLogic.Logic.Database.AddAuthenticationPathDeviceDto(authenticationPathDevice);
                    }
                } else {
                    // When the header add fails, no device rows are written.
                    this.ShowAlertBox(Resx.ErrorAddingDevice, "Error", "");
                    return;
                }
            } else {
                // On update, rows flagged IsNew are added and the rest are updated. After that,
                // queued ids are deleted. A queued id has already been removed from the working
                // list, so no row is both updated and deleted.
                if (TimeTrackLogic.Logic.Database.UpdateAuthenticationPathDto(authenticationPath)) {
                    foreach (AuthenticationPathDeviceDto entity in this.AuthenticationPathDeviceListDto) {
                        if (entity.IsNew) {
                            entity.IdAuthenticationPath = authenticationPath.IdAuthenticationPath;
                            TimeTrackLogic.Logic.Database.AddAuthenticationPathDeviceDto(entity);
                        } else {
                            TimeTrackLogic.Logic.Database.UpdateAuthenticationPathDeviceDto(entity);
                        }
                    }

                    foreach (Guid idToDelete in this.AuthenticationPathDeviceListToDelete) {
                        TimeTrackLogic.Logic.Database.DeleteAuthenticationPathDeviceDto(idToDelete);
                    }

                    this.ShowAlertBox(Resx.SuccessfullyModifiedDevice, "Success", "AuthenticationPathList.aspx");
                } else {
                    // When the header update fails, no device rows are touched.
                    this.ShowAlertBox(Resx.ErrorModifiedDevice, "Error", "");
                }
            }
        }

        protected void ButtonBack_Click(object sender, EventArgs e) {
            this.Page.Response.Redirect("~/Devices/AuthenticationPathList.aspx");
        }
 
 
        // ─────────────────────────────────────────────────────────────────────────
        // Extrai os IDs do ASPxListBox que está dentro do EditItemTemplate
        // e serializa para a string que vai para IdDevicesPair / IdDevicesExit
        // ─────────────────────────────────────────────────────────────────────────
        private string GetDevicesSelected(object sender, string columnName, string listBoxName) {
            // Reads the selection from a list box in the edit template and serializes it as
            // semicolon-joined Guids. It returns an empty string when the column or list box is
            // not found. The Cast requires every selected value to be a Guid.
            ASPxGridView grid = (ASPxGridView)sender;
 
            // Localiza a coluna pelo FieldName
            GridViewDataColumn column = grid.Columns[columnName] as GridViewDataColumn;
            if (column == null) return string.Empty;
 
            // Localiza o ASPxListBox dentro do EditItemTemplate
            ASPxListBox listBox = grid.FindEditRowCellTemplateControl(column, listBoxName) as ASPxListBox;
            if (listBox == null) return string.Empty;
 
            // Extrai os IDs selecionados → "id1;id2;id3"
            List<Guid> selectedIds = listBox.SelectedValues.Cast<Guid>().ToList();
            // Guids join in their default hyphenated form, which ParseSemicolonSeparatedGuids and
            // BuildNamesFromIdList read back. Example: two selections give "id1;id2".
            return string.Join(";", selectedIds);
        }
 
        /// <summary>
        /// Builds a new row from the edit form values. Missing numbers fall back to 0 and missing
        /// granted or denied devices to null, and IsNew marks the row to be added on save.
        /// </summary>
        protected void ASPxGridView1_RowInserting(object sender, ASPxDataInsertingEventArgs e) {
            AuthenticationPathDeviceDto newEntity = new AuthenticationPathDeviceDto {
                IdDevices = SharedUtils.GetGuid(e.NewValues["IdDevices"].ToString(), null),
                DeviceType = SharedUtils.GetInt(e.NewValues["DeviceType"], 0),
                OrderPath = SharedUtils.GetInt(e.NewValues["OrderPath"], 0),
                IdDevicesGranted = SharedUtils.GetGuid(e.NewValues["IdDevicesGranted"]?.ToString(), null),
                RelayGranted = SharedUtils.GetInt(e.NewValues["RelayGranted"], 0),
                RelayGrantedExit = SharedUtils.GetInt(e.NewValues["RelayGrantedExit"], 0),
                IdDevicesDenied = SharedUtils.GetGuid(e.NewValues["IdDevicesDenied"]?.ToString(), null),
                RelayDenied = SharedUtils.GetInt(e.NewValues["RelayDenied"], 0),
                IdDevicesPair = GetDevicesSelected(sender, "DevicesPair", "ASPxListBoxDevicesPair"),
                IdDevicesExit = GetDevicesSelected(sender, "DevicesExit", "ASPxListBoxDevicesExit"),
                IsNew = true
            };
            // The row is appended only to the session list. Cancelling stops the grid from writing
            // to its data source, CancelEdit closes the edit form, and the rebind shows the new
            // row.
            this.AuthenticationPathDeviceListDto.Add(newEntity);
            e.Cancel = true;
            this.ASPxGridView1.CancelEdit();
            BindGridView();
        }
 
        /// <summary>
        /// A row that was never stored is simply dropped. A stored row is also queued for deletion,
        /// and the queue is skipped if it is null.
        /// </summary>
        protected void ASPxGridView1_RowDeleting(object sender, ASPxDataDeletingEventArgs e) {
            Guid idToDelete = (Guid)e.Keys["IdAuthenticationPathDevices"];
            if (this.AuthenticationPathDeviceListDto.Any(x => x.IdAuthenticationPathDevices == idToDelete && !x.IsNew))
                this.AuthenticationPathDeviceListToDelete?.Add(idToDelete);
            // RemoveAll removes every row carrying this key, not just the first.
            this.AuthenticationPathDeviceListDto.RemoveAll(x => x.IdAuthenticationPathDevices == idToDelete);
            e.Cancel = true;
            BindGridView();
        }
 
        /// <summary>
        /// Overwrites the matching row in place and leaves IsNew unchanged, so a stored row is
        /// saved as an update. If no row matches, nothing changes but the edit still closes.
        /// </summary>
        protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e) {
            Guid id = (Guid)e.Keys["IdAuthenticationPathDevices"];
            AuthenticationPathDeviceDto entity = this.AuthenticationPathDeviceListDto.FirstOrDefault(x => x.IdAuthenticationPathDevices == id);
            if (entity != null) {
                entity.IdDevices = SharedUtils.GetGuid(e.NewValues["IdDevices"].ToString(), null);
                entity.DeviceType = SharedUtils.GetInt(e.NewValues["DeviceType"], 0);
                entity.OrderPath = SharedUtils.GetInt(e.NewValues["OrderPath"], 0);
                entity.IdDevicesGranted = SharedUtils.GetGuid(e.NewValues["IdDevicesGranted"]?.ToString(), null);
                entity.RelayGranted = SharedUtils.GetInt(e.NewValues["RelayGranted"], 0);
                entity.RelayGrantedExit = SharedUtils.GetInt(e.NewValues["RelayGrantedExit"], 0);
                entity.IdDevicesDenied = SharedUtils.GetGuid(e.NewValues["IdDevicesDenied"]?.ToString(), null);
                entity.RelayDenied = SharedUtils.GetInt(e.NewValues["RelayDenied"], 0);
                entity.IdDevicesPair = GetDevicesSelected(sender, "DevicesPair", "ASPxListBoxDevicesPair");
                entity.IdDevicesExit = GetDevicesSelected(sender, "DevicesExit", "ASPxListBoxDevicesExit");
            }
            // As with inserting, the grid's own update is cancelled and the grid is rebound from
            // the session list.
            e.Cancel = true;
            this.ASPxGridView1.CancelEdit();
            BindGridView();
        }
 
        /// <summary>
        /// Only IdDevices and DeviceType are required. Each error marks its cell and also appends
        /// to the row-level message, so both messages can show together.
        /// </summary>
        protected void ASPxGridView1_RowValidating(object sender, ASPxDataValidationEventArgs e) {
            if (e.NewValues["IdDevices"] == null) {
                e.Errors[this.ASPxGridView1.Columns["IdDevices"]] = "Campo obrigatório";
                e.RowError += "O campo '" + this.ASPxGridView1.Columns["IdDevices"].Caption + "' é obrigatório. ";
            }
            if (e.NewValues["DeviceType"] == null) {
                e.Errors[this.ASPxGridView1.Columns["DeviceType"]] = "Campo obrigatório";
                e.RowError += "O campo '" + this.ASPxGridView1.Columns["DeviceType"].Caption + "' é obrigatório. ";
            }
        }
 
        /// <summary>
        /// The list box needs its items before DataBound can preselect entries from the row's
        /// stored ids.
        /// </summary>
        protected void ASPxListBoxDevicesPair_Init(object sender, EventArgs e) {
            ASPxListBox listBox = (ASPxListBox)sender;
            listBox.DataSource = TimeTrackLogic.Logic.EmployeeDetails.DeviceList;
            listBox.DataBind();
        }
 
        /// <summary>
        /// Deletes every selected grid row, applying the same queue rule as RowDeleting to each
        /// key.
        /// </summary>
        protected void ASPxButtonDelete_Click(object sender, EventArgs e) {
            try {
                List<object> selectedIds = this.ASPxGridView1.GetSelectedFieldValues("IdAuthenticationPathDevices");
                // With no rows selected, nothing is removed and a warning is shown.
                if (selectedIds.Count == 0) {
                    this.ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning", "");
                    return;
                }
                foreach (object idObj in selectedIds) {
                    // Selected key values are parsed from their string form into Guids.
                    Guid idToDelete = Guid.Parse(idObj.ToString());
                    if (this.AuthenticationPathDeviceListDto.Any(x => x.IdAuthenticationPathDevices == idToDelete && !x.IsNew))
                        this.AuthenticationPathDeviceListToDelete?.Add(idToDelete);
                    this.AuthenticationPathDeviceListDto.RemoveAll(x => x.IdAuthenticationPathDevices == idToDelete);
                }
                // The success alert is shown once, after all selected rows are processed.
                this.ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.Device), "Success", "");
                BindGridView();
            } catch (Exception err) {
                // Errors are logged and swallowed, so rows removed before the failure stay
                // removed.
                Shared.Log.Error("Error delete EmployeeAutomaticInOut! ", err);
            }
        }
 
        /// <summary>
        /// Same population as the pair list box, using the same device source.
        /// </summary>
        protected void ASPxListBoxDevicesExit_Init(object sender, EventArgs e) {
            ASPxListBox listBox = (ASPxListBox)sender;
            listBox.DataSource = TimeTrackLogic.Logic.EmployeeDetails.DeviceList;
            listBox.DataBind();
        }

        /// <summary>
        /// Preselects the pair devices of the row being edited. The stored ids are read from the
        /// session row found by the grid key, not from the grid's own values.
        /// </summary>
        protected void ASPxListBoxDevicesPair_DataBound(object sender, EventArgs e) {
            ASPxListBox listBox = (ASPxListBox)sender;

            GridViewEditItemTemplateContainer container = listBox.NamingContainer as GridViewEditItemTemplateContainer;
            // Outside a grid edit template there is no row, so the list box is left as it is.
            if (container is null) return;

            object rawKey = container.Grid.GetRowValues(container.VisibleIndex, container.Grid.KeyFieldName);
            // A null or non-Guid key clears the selection so no devices appear preselected.
            if (rawKey is null) { listBox.UnselectAll(); return; }

            if (!Guid.TryParse(rawKey.ToString(), out Guid rowKey)) { listBox.UnselectAll(); return; }

            // A null session list is treated as empty, which leaves the list box unselected.
            AuthenticationPathDeviceDto dto =
                (this.AuthenticationPathDeviceListDto ?? new List<AuthenticationPathDeviceDto>())
                .FirstOrDefault(x => x.IdAuthenticationPathDevices == rowKey);

            // If the row is not found, dto is null and the empty string clears the selection.
            HashSet<Guid> selectedIds = ParseSemicolonSeparatedGuids(dto?.IdDevicesPair ?? string.Empty);

            SelectItems(listBox, selectedIds);
        }

        /// <summary>
        /// Same logic as the pair handler, but it reads IdDevicesExit.
        /// </summary>
        protected void ASPxListBoxDevicesExit_DataBound(object sender, EventArgs e) {
            ASPxListBox listBox = (ASPxListBox)sender;

            GridViewEditItemTemplateContainer container = listBox.NamingContainer as GridViewEditItemTemplateContainer;
            if (container is null) return;

            object rawKey = container.Grid.GetRowValues(container.VisibleIndex, container.Grid.KeyFieldName);
            if (rawKey is null) { listBox.UnselectAll(); return; }

            if (!Guid.TryParse(rawKey.ToString(), out Guid rowKey)) { listBox.UnselectAll(); return; }

            AuthenticationPathDeviceDto dto =
                (this.AuthenticationPathDeviceListDto ?? new List<AuthenticationPathDeviceDto>())
                .FirstOrDefault(x => x.IdAuthenticationPathDevices == rowKey);

            HashSet<Guid> selectedIds = ParseSemicolonSeparatedGuids(dto?.IdDevicesExit ?? string.Empty);

            SelectItems(listBox, selectedIds);
        }

        /// <summary>
        /// Parses semicolon-joined Guids into a set. Tokens are trimmed, and bad tokens and
        /// duplicates are ignored. Example: " A ; ;B;x;A" gives {A, B}.
        /// </summary>
        private static HashSet<Guid> ParseSemicolonSeparatedGuids(string idsSeparatedBySemicolon) {
            var result = new HashSet<Guid>();
            if (string.IsNullOrWhiteSpace(idsSeparatedBySemicolon)) return result;

            foreach (string token in idsSeparatedBySemicolon.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
                if (Guid.TryParse(token.Trim(), out Guid id))
                    result.Add(id);
            }
            return result;
        }

        /// <summary>
        /// Sets the selection of every item explicitly, so any earlier selection is replaced. Items
        /// whose values do not parse as Guids end up unselected.
        /// </summary>
        private static void SelectItems(ASPxListBox listBox, HashSet<Guid> selectedIds) {
            if (selectedIds.Count == 0) {
                listBox.UnselectAll();
                return;
            }

            foreach (ListEditItem item in listBox.Items) {
                string rawValue = Convert.ToString(item.Value);
                item.Selected = Guid.TryParse(rawValue, out Guid itemId)
                    && selectedIds.Contains(itemId);
            }
        }

        /// <summary>
        /// Defaults for a new row: the next order position, for example 4 when three rows exist,
        /// and relay 1 for the granted, granted-exit and denied relays.
        /// </summary>
        protected void ASPxGridView1_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e) {
            e.NewValues["OrderPath"] = AuthenticationPathDeviceListDto.Count + 1;
            e.NewValues["RelayGranted"] = 1;
            e.NewValues["RelayGrantedExit"] = 1;
            e.NewValues["RelayDenied"] = 1;
        }
    }
}
