/*
 * Shows one sector's edit form and saves it together with the machines linked to it and the
 * sectors it depends on. Page_Load reads the sector id from the query string into idSectors. On a
 * first request it either fills the form and ticks existing links through BindDetails, or, for a
 * new sector (id -1), proposes the next number and fills the lists through LoadCheckList.
 * ButtonAdd_Click runs after Page_Load on the postback, so it sees the same idSectors. It checks
 * that the number is free, saves the sector row, rewrites its links and writes a system audit
 * entry.
 */
using DevExpress.Web;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources;
using time.track.utils;
using static time.track.utils.Shared;
using Localization = time.track.logic.Resources.Localization;
using Shared = time.track.logic.Shared;

namespace time.track.portal
{
    public partial class TaskManagement_SectorsDetails : BasePageExtended
    {
        /// <summary>
        /// Sector being edited, kept as a string, with -1 meaning a new sector. It starts at -1 on
        /// every request and is set again from the query string in Page_Load, so the save handler
        /// works with whatever id the query string carries on the postback.
        /// </summary>
        public string idSectors = "-1";
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // When access is refused, the whole load stops and no form data or lists are
                // loaded.
                if (!ValidateUserAccess(null, TimeTrackLogic?.fLicence?.ModuleTaskManagement))
                    return;

                try
                {
                    // A missing parameter leaves -1 (add mode), and any failure while reading it
                    // also falls back to -1 in the catch below.
                    if (Request.QueryString["idSectors"] != null) idSectors = Request.QueryString["idSectors"].ToString();
                }
                catch (Exception ex)
                {
                    Log.Error("Error getting idSectors to add data to form: ", ex);
                    idSectors = "-1";
                }

                // Captions are set on every request, postbacks included, because this call sits
                // outside the first-load check.
                loadLanguageResources();

                // Data is loaded only on the first request. On postbacks the controls keep the
                // user's edits, so the save handler reads what was typed and ticked rather than
                // values reloaded from the database.
                if (!IsCallback && !IsPostBack)
                {
                    AddViewPageAudit("Sectors");

                    if (idSectors != "-1") BindDetails(idSectors);
                    else
                    {
                        // For a new sector the number defaults to one more than lastNumber, e.g. 7
                        // when lastNumber is 6. The user can still change it, and ButtonAdd_Click
                        // checks the chosen number for duplicates.
                        ASPxSpinEditNumber.Value = lastNumber + 1;
                        LoadCheckList();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure is logged and swallowed, so the page renders with whatever was
                // set before the failure.
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Fills both tick lists and leaves nothing ticked. Machines come from
        /// GetMachinesNotInSectors and sectors from GetSectorsNotDependent, both queried with the
        /// current idSectors (-1 for a new sector). BindDetails calls this first and ticks existing
        /// links afterwards, so the lists must be filled before any ticking.
        /// </summary>
        private void LoadCheckList()
        {
            ASPxCheckBoxListMachines.Items.Clear();
            var dtMachines = TimeTrackLogic.Logic.DbMethods.GetMachinesNotInSectors(idSectors);
            for (var i = 0; i < dtMachines.Rows.Count; i++)
            {
                // Each item shows the machine name and carries its idMachines as value;
                // ButtonAdd_Click saves these values as links.
                ASPxCheckBoxListMachines.Items.Add(dtMachines.Rows[i]["name"].ToString(),
                    dtMachines.Rows[i]["idMachines"].ToString());
            }

            ASPxCheckBoxListMachines.TextField = "name";
            ASPxCheckBoxListMachines.ValueField = "idMachines";
            ASPxCheckBoxListMachines.DataBind();

            ASPxCheckBoxListMachines.UnselectAll();


            ASPxCheckBoxSectorsDependent.Items.Clear();
            var dtDependentSectors = TimeTrackLogic.Logic.DbMethods.GetSectorsNotDependent(idSectors);
            for (var i = 0; i < dtDependentSectors.Rows.Count; i++)
            {
                // Leaves out the sector itself so it cannot be ticked as its own dependency. When
                // editing sector 5, a row with idSectors 5 is skipped.
                if (idSectors != dtDependentSectors.Rows[i]["idSectors"].ToString())
                    ASPxCheckBoxSectorsDependent.Items.Add(dtDependentSectors.Rows[i]["number"] + " - " + dtDependentSectors.Rows[i]["name"],
                        dtDependentSectors.Rows[i]["idSectors"].ToString());
            }

            ASPxCheckBoxSectorsDependent.TextField = "name";
            ASPxCheckBoxSectorsDependent.ValueField = "idSectors";
            ASPxCheckBoxSectorsDependent.DataBind();

            ASPxCheckBoxSectorsDependent.UnselectAll();
        }

        /// <summary>
        /// Loads one sector into the form. The sector row is fetched with the idMachines argument,
        /// which Page_Load passes as idSectors, while the two link queries read the field idSectors
        /// directly.
        /// </summary>
        private void BindDetails(string idMachines)
        {
            dtSector = TimeTrackLogic.Logic.DbMethods.GetSectors(idMachines, -1);

            LoadCheckList();

            // With no matching row the text fields stay empty, but the lists are still filled and
            // ticked below.
            if (dtSector != null && dtSector.Rows.Count > 0)
            {
                ASPxTextBoxName.Text = dtSector.Rows[0]["name"].ToString();
                // Convert.ToBoolean and Convert.ToInt32 throw on a DBNull value; such an exception
                // reaches the catch in Page_Load.
                ASPxCheckBoxActive.Checked = Convert.ToBoolean(dtSector.Rows[0]["active"]);
                ASPxSpinEditNumber.Value = Convert.ToInt32(dtSector.Rows[0]["number"]);
                ASPxCheckBoxLastSector.Checked = Convert.ToBoolean(dtSector.Rows[0]["lastSector"]);
                ASPxTextBoxCode.Text = dtSector.Rows[0]["codeEticadata"].ToString();
            }

            ASPxCheckBoxListMachines.UnselectAll();
            var dtSectorsMachines = TimeTrackLogic.Logic.DbMethods.GetSectorsMachines(idSectors);
            if (dtSectorsMachines != null && dtSectorsMachines.Rows.Count > 0)
            {
                for (var i = 0; i < dtSectorsMachines.Rows.Count; i++)
                {
                    // Linear search: each linked machine ticks the first list item with the same
                    // id and stops. A linked id that is not among the list items ticks nothing.
                    var idMachine = dtSectorsMachines.Rows[i]["idMachines"].ToString();
                    for (var p = 0; p < ASPxCheckBoxListMachines.Items.Count; p++)
                    {
                        if (ASPxCheckBoxListMachines.Items[p].Value.ToString() == idMachine)
                        {
                            ASPxCheckBoxListMachines.Items[p].Selected = true;
                            break;
                        }
                    }
                }
            }

            ASPxCheckBoxSectorsDependent.UnselectAll();
            var dtSectorsDependent = TimeTrackLogic.Logic.DbMethods.GetSectorsDependent(idSectors);
            if (dtSectorsDependent != null && dtSectorsDependent.Rows.Count > 0)
            {
                for (var i = 0; i < dtSectorsDependent.Rows.Count; i++)
                {
                    // Ticks the item whose value equals idSectorsMain of each dependency row. This
                    // pairs with ButtonAdd_Click, which passes the ticked id as the first argument
                    // of AddSectorsDependent.
                    var idMachineDependent = dtSectorsDependent.Rows[i]["idSectorsMain"].ToString();
                    for (var p = 0; p < ASPxCheckBoxSectorsDependent.Items.Count; p++)
                    {
                        if (ASPxCheckBoxSectorsDependent.Items[p].Value.ToString() == idMachineDependent)
                        {
                            ASPxCheckBoxSectorsDependent.Items[p].Selected = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the breadcrumb, the active menu item and every caption on the form from the
        /// localized resources.
        /// </summary>
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText($"{Localization.Resx.TaskManagement}", Localization.Resx.Sectors);
            SetActiveMenuItems("ParentTaskManagement", "Sectors");

            PageHeaderLabel.Text = Localization.Resx.Sectors;

            ButtonSave.Text = Localization.Resx.Save;
            ButtonBack.Text = Localization.Resx.Return;
            ASPxLabelName.Text = Localization.Resx.Name + ":";
            ASPxLabelNumber.Text = Localization.Resx.Number + ":";

            ASPxCheckBoxActive.Text = Localization.Resx.ActiveM;
            ASPxCheckBoxLastSector.Text = Localization.Resx.LastSector;
            ASPxLabelSectorsDependent.Text = Localization.Resx.DependentSectors + ":";
            ASPxLabelMachines.Text = Localization.Resx.Machines + ":";
            ASPxLabelCode.Text = Localization.Resx.Code + ":";
        }

        /// <summary>
        /// Saves a new sector or updates an existing one, then rewrites its machine and dependency
        /// links. An update deletes every existing link and re-adds the ticked ones. If the re-add
        /// fails part way, the sector is left with only some of its links and an error is shown.
        /// </summary>
        protected void ButtonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                var res = "-1";
                var Sector = ASPxTextBoxName.Text;
                // Convert.ToInt32 gives 0 when the spin editor value is null, so an empty number
                // is checked and saved as 0.
                var Number = Convert.ToInt32(ASPxSpinEditNumber.Value);
                var dtval = TimeTrackLogic.Logic.DbMethods.GetSectors("", Number);
                // Rejects a number already held by another sector, comparing only the first
                // returned row. Editing sector 5 with number 10 is refused if 10 belongs to sector
                // 7 and allowed if it belongs to sector 5. For a new sector (-1), any match is
                // refused.
                if (dtval != null && dtval.Rows.Count > 0 && dtval.Rows[0]["idSectors"].ToString() != idSectors)
                {
                    ShowAlertBox(Localization.Resx.TheChosenNumberIsAlreadyAssociatedWithAnotherSectorChooseAnotherOne, "Warning");
                    return;
                }

                // Captured before idSectors is replaced by the new id, so the later messages and
                // audit still know whether this was an add.
                var newMachine = idSectors == "-1";

                // For an add, the returned value becomes the new sector id. A result of -1 is
                // treated as failure further down.
                res = TimeTrackLogic.Logic.DbMethods.AddOrUpdateSectors(idSectors, Number, Sector, ASPxCheckBoxActive.Checked, ASPxCheckBoxLastSector.Checked, ASPxTextBoxCode.Text);
                if (idSectors == "-1")
                {
                    idSectors = res;
                }
                else
                {
                    // On an update both link sets are cleared here, whatever res holds, before the
                    // ticked items are added again.
                    TimeTrackLogic.Logic.DbMethods.DeleteSectorsMachines(idSectors);
                    TimeTrackLogic.Logic.DbMethods.DeleteSectorsDependent(idSectors);
                }

                // After a failed add idSectors is -1 again, so no links are written.
                if (idSectors != "-1")
                {
                    try
                    {
                        for (var i = 0; i < ASPxCheckBoxListMachines.SelectedItems.Count; i++)
                        {
                            TimeTrackLogic.Logic.DbMethods.AddSectorsMachines(idSectors, ASPxCheckBoxListMachines.SelectedItems[i].Value.ToString());
                        }

                        for (var i = 0; i < ASPxCheckBoxSectorsDependent.SelectedItems.Count; i++)
                        {
                            // The ticked sector id goes first and this sector second, matching how
                            // BindDetails reads idSectorsMain.
                            TimeTrackLogic.Logic.DbMethods.AddSectorsDependent(ASPxCheckBoxSectorsDependent.SelectedItems[i].Value.ToString(), idSectors);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("", ex);
                        if (newMachine) ShowAlertBox(Localization.Resx.ErrorAddingSector, "Error");
                        else ShowAlertBox(Localization.Resx.ErrorUpdatingSector, "Error");
                        // Returns before the audit, so a link failure writes no audit entry and
                        // shows no success message.
                        return;
                    }
                }

                if (res != "-1")
                {
                    if (newMachine)
                    {
                        // The audit text is built in four languages from the SectorArgs resource
                        // with the sector name. Adds and updates use different audit ids.
                        var x1 = string.Format(Shared.Rm_GetString("SectorArgs", "PT"), Sector);
                        var x2 = string.Format(Shared.Rm_GetString("SectorArgs", "EN"), Sector);
                        var x3 = string.Format(Shared.Rm_GetString("SectorArgs", "FR"), Sector);
                        var x4 = string.Format(Shared.Rm_GetString("SectorArgs", "ES"), Sector);

                        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", x1, x2, x3, x4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                        ShowAlertBox("Setor adicionado com sucesso!", "Success");
                    }
                    else
                    {
                        var x1 = string.Format(Shared.Rm_GetString("SectorArgs", "PT"), Sector);
                        var x2 = string.Format(Shared.Rm_GetString("SectorArgs", "EN"), Sector);
                        var x3 = string.Format(Shared.Rm_GetString("SectorArgs", "FR"), Sector);
                        var x4 = string.Format(Shared.Rm_GetString("SectorArgs", "ES"), Sector);

                        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", x1, x2, x3, x4, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                        ShowAlertBox("Setor atualizado com sucesso!", "Success");
                    }
                }
                else
                {
                    if (newMachine) ShowAlertBox(Localization.Resx.ErrorAddingSector, "Error");
                    else ShowAlertBox(Localization.Resx.ErrorUpdatingSector, "Error");
                }

            }
            catch (Exception ex)
            {
                // Errors reaching this catch, including a failed save call, are only logged and no
                // alert is shown.
                Log.Error("", ex);
            }
        }

        protected void ButtonBack_Click(object sender, EventArgs e)
        {
            // Goes back to the sector list without saving anything.
            Page.Response.Redirect("~/TaskManagement/Sectors.aspx");
        }
    }
}
