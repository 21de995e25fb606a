/*
 * Lets a user review pending hour-package entries for chosen employees and approve or discard
 * them, one at a time or in bulk. A consult click runs GetTable, which loads entries for the
 * employees picked in SelectionTree, stores them in the session-held list and binds the grid.
 * Every later postback or callback rebinds from that list, so the grid keeps its rows. The approve
 * and discard buttons, the grid's delete command and an "approve:" callback all go through
 * ProcessHoursPackageResume. It looks the entry up in the session list, checks role and day locks
 * and saves the change, and GetTable then reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.utils.ViewModels;


namespace time.track.portal
{
    public class PackageHoursApprove : BasePageExtended
    {
        protected UpdatePanel UpdatePanel1;
        protected ASPxImage PageHeaderImage;
        protected ASPxLabel PageHeaderLabel;
        protected ASPxButton ASPxButton2;
        protected ASPxLabel ASPxLabelDepartamento;
        protected SelectionTree SelectionTree;
        protected ASPxCheckBox ASPxCheckBoxShowDeleted;
        protected ASPxGridView ASPxGridView1;
        protected GridViewCommandColumnCustomButton approveButton;
        protected GridViewCommandColumnCustomButton deleteButton;
        protected GenericExport btnExport;
        protected ASPxButton ASPxButtonApproveSelected;
        protected ASPxButton ASPxButtonDeleteSelected;

        /// <summary>
        /// Holds the loaded entries in session state under a fixed key so they survive postbacks
        /// and callbacks; ProcessHoursPackageResume can only act on ids present in this list, and
        /// GetTable replaces it on each consult.
        /// </summary>
        public List<PackageHoursApproveViewModel> PackageHoursApproveViewModel
        {
            get { return (List<PackageHoursApproveViewModel>)Session["PackageHoursApproveViewModel"]; }
            set { Session.Add("PackageHoursApproveViewModel", value); }
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Cloud installations get access without a licence check; otherwise the licence must
            // include the package-hours module, and a missing logic object or licence counts as
            // not licensed.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalPackageHoursApprove, TimeTrackLogic?.IsCloud() ?? false
                ? true
                : TimeTrackLogic?.fLicence?.ModulePackageHours ?? false))
            {
                return;
            }

            loadLanguageResources();

            // The first request only records the page-view audit and leaves the grid empty;
            // postbacks and callbacks rebind from the session list so selected keys, callbacks and
            // row commands work against the same rows.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ApprovePackageHours");
            }
            else
            {
                BindGridView();
            }
        }

        private void BindGridView()
        {
            ASPxGridView1.DataSource = PackageHoursApproveViewModel;
            ASPxGridView1.DataBind();
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Time, Resx.ApprovePackageHours);
            SetActiveMenuItems("ParentTime", "ApprovePackageHours");
            ConfigureGridResources(ASPxGridView1);

            PageHeaderLabel.Text = Resx.ApprovePackageHours;
            ASPxLabelDepartamento.Text = Resx.Employees + ":";
            ASPxButton2.Text = Resx.Consult;
            ASPxButtonApproveSelected.Text = Resx.ApproveSelected;
            ASPxButtonDeleteSelected.Text = Resx.DeleteSelected;
        }

        private void GetTable()
        {
            // Stops with a warning when no employee is selected, leaving the previous list and
            // grid as they were.
            if (SelectionTree.TreeDeps.GetSelectedNodes().Count == 0)
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }
            
            // Replaces the session list with entries for the selected employees, including deleted
            // ones when the check box is ticked, then fills in each row's employee display details
            // from the current user's employee list.
            PackageHoursApproveViewModel = ViewModelFactory.CreateMany(TimeTrackLogic.Logic.Database.GetHourPackageResumeListDtoToApproveByEmployees(SelectionTree.GetSelectedNodes(), ASPxCheckBoxShowDeleted.Checked));
            EmployeeInfoMerger.MergeEmployeeDisplayInfo(PackageHoursApproveViewModel, TimeTrackLogic.Logic.EmployeeDetails.EmployeeList);

            // An empty result is still bound, so the grid is cleared as well as the message shown.
            if (PackageHoursApproveViewModel.Count == 0)
            {
                ShowAlertBox(Resx.NoDataForEmployeesSelected, "Info", "");
            }

            BindGridView();
        }

        /// <summary>
        /// Approves (delete false) or discards (delete true) one entry. Both paths mark the entry
        /// approved, and only the real type differs: package-hours when approving, ignore when
        /// discarding. An id not found in the session list is skipped with no message.
        /// </summary>
        private void ProcessHoursPackageResume(Guid idHoursPackageResume, bool delete)
        {
            var item = PackageHoursApproveViewModel.FirstOrDefault(x => x.IdHoursPackageResume == idHoursPackageResume);

            if (item != null)
            {
                // Data-only roles may not approve or discard any entries, and users without
                // automatic approval may not approve or discard their own entries.
                // This returns with no message and matches the buttons hidden in
                // CustomButtonInitialize.
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool ||
                    !TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval && TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees == item.IdEmployee)
                {
                    return;
                }

                // Changes are refused when the day is locked for the employee, or when the entry
                // is the user's own and the day is locked to employees; for example, a user may
                // still change another employee's entry on a day that is only locked to employees.
                if (TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLocked(item.IdEmployee.ToString(), item.Date) ||
                    item.IdEmployee == TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees && TimeTrackLogic.Logic.DbMethods.CheckIfDayIsLockedToEmployees(item.IdEmployee.ToString(), item.Date))
                {
                    ShowAlertBox(Resx.ValidatedDayItIsNotPossibleToMakeChanges, "Warning", "");
                    return;
                }

                item.HourPackageResume.Approved = true;
                item.HourPackageResume.IdTypeHourPackageReal = delete ? Oids.idTypeHoursPackageRealIgnore : Oids.idTypeHoursPackageRealPackageHours;

                TimeTrackLogic.Logic.Database.UpdateHourPackageResumeDto(item.HourPackageResume);
            }
        }

        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {
            GetTable();
        }

        protected void ASPxButtonApproveSelected_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads the key of every selected row; the keys come back as objects and are
                // parsed as Guid in the loop.
                List<object> selectedValues = ASPxGridView1.GetSelectedFieldValues(new string[] { "IdHoursPackageResume" });

                if (selectedValues.Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                    return;
                }

                // Each entry is processed on its own, so a refused one (locked day, own entry)
                // does not stop the rest; a value that fails Guid.Parse throws into the catch,
                // leaving earlier entries already saved and skipping the reload.
                foreach (var itm in selectedValues)
                {
                    ProcessHoursPackageResume(Guid.Parse(itm.ToString()), delete: false);
                }

                // Reloads from the database so processed entries show their new state and the
                // session list matches it.
                GetTable();
            }
            catch (Exception ex)
            {
                utils.Shared.Log.Error("", ex);
            }
        }

        protected void ASPxButtonDeleteSelected_Click(object sender, EventArgs e)
        {
            try
            {
                List<object> selectedValues = ASPxGridView1.GetSelectedFieldValues(new string[] { "IdHoursPackageResume" });

                if (selectedValues.Count == 0)
                {
                    ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                    return;
                }

                foreach (var itm in selectedValues)
                {
                    // Same loop as approving, but each entry is saved with the ignore type.
                    ProcessHoursPackageResume(Guid.Parse(itm.ToString()), delete: true);
                }

                GetTable();
            }
            catch (Exception ex)
            {
                utils.Shared.Log.Error("", ex);
            }
        }

        /// <summary>
        /// Hides the per-row approve and discard buttons by the same rule ProcessHoursPackageResume
        /// enforces: hidden for data-only roles, and hidden on the user's own rows unless the user
        /// has automatic approval. Rows whose IdEmployee is missing or not a Guid keep the default
        /// visibility.
        /// </summary>
        protected void ASPxGridView1_CustomButtonInitialize(object sender, ASPxGridViewCustomButtonEventArgs e)
        {
            if (e.ButtonID == "approveButton" || e.ButtonID == "deleteButton")
            {
                var dataValue = (sender as ASPxGridView)
                    .GetRowValues(e.VisibleIndex, "IdEmployee");

                if (dataValue != null && Guid.TryParse(dataValue.ToString(), out Guid employeeId))
                {
                    bool visible = true;

                    if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                    {
                        visible = false;
                    }
                    else
                    {
                        if (!TimeTrackLogic.Logic.EmployeeDetails.User.AutomaticApproval && TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees == employeeId)
                        {
                            visible = false;
                        }
                    }

                    e.Visible = visible ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                }
            }
        }

        /// <summary>
        /// The grid's delete command discards the entry instead of removing it; setting Cancel
        /// stops the grid from deleting the row from its data source, because the reload already
        /// reflects the change.
        /// </summary>
        protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
        {
            ProcessHoursPackageResume(Guid.Parse(e.Keys["IdHoursPackageResume"].ToString()), delete: true);
            GetTable();
            e.Cancel = true;
        }

        protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
        {
            // Espera no formato: "approve:GUID"
            if (e.Parameters.StartsWith("approve:"))
            {
                // Only parameters of the form "approve:" followed by a Guid are acted on; anything
                // else, or a text that does not parse as a Guid, is ignored and the grid is not
                // reloaded.
                if (Guid.TryParse(e.Parameters.Substring("approve:".Length), out Guid idToApprove))
                {
                    ProcessHoursPackageResume(idToApprove, delete: false);
                    GetTable();
                }
            }
        }
    }
}
