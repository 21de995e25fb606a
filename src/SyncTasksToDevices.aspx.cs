/*
 * Lets a user pick devices and tasks, then either push the tasks' work codes to each chosen device
 * or delete them from it. Page_Load checks access, sets localized texts, fills the device list and
 * the task table on the first request only, and binds the grid on every request. ButtonSync_Click
 * walks each selected device and each selected task key and looks the task up in DtTasks. For each
 * match it writes a four-language system audit and calls the add or delete work-code method for
 * the task and for each of its child tasks. A success alert is shown at the end even when
 * everything was skipped.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using DevExpress.Web;
using DataLayer;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

public partial class SyncTasksToDevices : BasePageExtended  {
    private void Page_Load(object sender, EventArgs e) {
        // When the access check fails the method returns at once, so no texts are set, no data is
        // loaded and the grid is not bound.
        if (!ValidateUserAccess(time.track.logic.Oids.idFunctionstimetrackPortalDevicesSync, TimeTrackLogic.fLicence.ModuleTaskManagement))
            return;
        loadLanguageResources();
        // Initial data is loaded only on the first plain request; callbacks and postbacks keep
        // using DtTasks as it is.
        if (!IsCallback && !IsPostBack) {
            AddViewPageAudit("DeviceSynchronization");
            loadInitialData();
        }

        // The grid is rebound on every request, including postbacks, so it has its rows when
        // ButtonSync_Click reads the selected idTaskManagement values.
        ASPxGridView1.KeyFieldName = "idTaskManagement";
        ASPxGridView1.DataSource = DtTasks;
        ASPxGridView1.DataBind();
    }

    private void loadLanguageResources() {
        UpdateBreadcrumbText(Resx.TaskManagement, Resx.Devices);
        SetActiveMenuItems("ParentTaskManagement", "SyncTasksToDevices");
        ConfigureGridResources(ASPxGridView1);
        PageHeaderLabel.Text = Resx.Devices;
        Button1.Text = Resx.Synchronize;
        ASPxLabel1.Text = Resx.Devices + ":";
        ASPxCheckBoxDelete.Text = Resx.Delete;
        ASPxButtonClear.Text = Resx.ClearAllTasksFromDevice;
    }

    private void loadInitialData() {
        // The list box sits inside the drop-down's template, so it is found by ID rather than
        // through a designer field.
        ASPxListBox listBox = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        listBox.Items.Clear();

        listBox.DataSource = EmployeeDetails.DeviceEnabledWithoutSystemList;
        // Each item's value is the IdDevices that ButtonSync_Click later passes to getDevicesById.
        listBox.ValueField = "IdDevices";
        listBox.TextField = "name";
        listBox.DataBind();
        // The task table for the current user becomes the lookup source that the sync handler
        // searches by idTaskManagement.
        DtTasks = DbMethods.getAllTaskManagement("", false, EmployeeDetails.User.IdUsers.ToString(), true, false, false);
    }

    protected void ButtonSync_Click(object sender, System.EventArgs e) {
        ASPxListBox listBox = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        // Both selection checks return before any device is touched or any audit is written.
        if (listBox.SelectedItems.Count == 0) {
            ShowAlertBox(Resx.YouMustSelectADevice, "Warning");
            return;
        }

        var keyValues = ASPxGridView1.GetSelectedFieldValues("idTaskManagement");
        if (keyValues.Count == 0) {
            ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
            return;
        }

        // Devices form the outer loop and tasks the inner one. For example, 2 devices and 3 tasks
        // give 6 audits and 6 add or delete calls, plus one more call per child task per device.
        foreach (ListEditItem item in listBox.SelectedItems) {
            string selectedValue = item.Value.ToString();
            DataTable dtDevices = DbMethods.getDevicesById(selectedValue);
            // Only the first device row is used. A device with no row, or with isAdms false, is
            // skipped without any message.
            if (dtDevices != null && dtDevices.Rows.Count > 0) {
                if (Convert.ToBoolean(dtDevices.Rows[0]["isAdms"])) {
                    foreach (var keyValue in keyValues) {
                        string idTaskManagement = keyValue.ToString();
                        // DataTable.Select takes a filter expression, so single quotes are doubled
                        // to keep a key from ending the literal early: a'b becomes 'a''b'. Keys
                        // with no match in DtTasks are skipped.
                        DataRow[] rowExpense = DtTasks.Select("idTaskManagement = '" + idTaskManagement.Replace("'", "''") + "'");
                        if (rowExpense.Length > 0) {
                            // One checkbox value decides between delete and add for the whole run.
                            if (ASPxCheckBoxDelete.Checked) {
                                string code = rowExpense.First()["code"].ToString();
                                string taskName = rowExpense.First()["name"].ToString().Trim();

                                string userCode = code;
                                // The audit text carries the task name, the device Name column and
                                // the localized word for Delete, in each of the four languages.
                                string msg_pt = string.Format(Shared.Rm_GetString("SyncTasksDevicesChecked", "PT"), taskName, dtDevices.Rows[0]["Name"].ToString(), Shared.Rm_GetString("Delete", "PT"));
                                string msg_en = string.Format(Shared.Rm_GetString("SyncTasksDevicesChecked", "EN"), taskName, dtDevices.Rows[0]["Name"].ToString(), Shared.Rm_GetString("Delete", "EN"));
                                string msg_fr = string.Format(Shared.Rm_GetString("SyncTasksDevicesChecked", "FR"), taskName, dtDevices.Rows[0]["Name"].ToString(), Shared.Rm_GetString("Delete", "FR"));
                                string msg_es = string.Format(Shared.Rm_GetString("SyncTasksDevicesChecked", "ES"), taskName, dtDevices.Rows[0]["Name"].ToString(), Shared.Rm_GetString("Delete", "ES"));

                                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", msg_pt, msg_en, msg_fr, msg_es, EmployeeDetails.User.IdUsers.ToString(), "Portal");
                                // The parent's code is deleted first. Child codes are then deleted
                                // without audits of their own.
                                TimeTrackLogic.Logic.DbMethods.DeleteWorkCodeFromDevice(userCode, dtDevices.Rows[0]["serialNumber"].ToString(), selectedValue, EmployeeDetails.User.IdUsers.ToString());

                                // Only the rows that getTaskManagementChildrens returns are
                                // handled here; no deeper levels are walked in this method.
                                DataTable childTasks = DbMethods.getTaskManagementChildrens(rowExpense.First()["idTaskManagement"].ToString());
                                if (childTasks != null) {
                                    if (childTasks.Rows.Count > 0) {
                                        for (int y = 0; y < childTasks.Rows.Count; y++) {
                                            string userCode2 = childTasks.Rows[y]["code"].ToString();
                                            TimeTrackLogic.Logic.DbMethods.DeleteWorkCodeFromDevice(userCode2, dtDevices.Rows[0]["serialNumber"].ToString(), selectedValue, EmployeeDetails.User.IdUsers.ToString());
                                        }
                                    }
                                }
                            }
                            else {
                                string code = rowExpense.First()["code"].ToString();
                                string taskName = rowExpense.First()["name"].ToString().Trim();
                                // A non-blank nameDevice replaces the task name both in the audit
                                // and on the device. For example, name "Cleaning" with nameDevice
                                // "CLN" sends "CLN". The delete branch always audits with name.
                                string nameDevice = rowExpense.First()["nameDevice"].ToString().Trim();

                                if(nameDevice != "") {
                                    taskName = nameDevice;
                                }

                                string userCode = code;
                                string msg_pt = string.Format(Shared.Rm_GetString("SyncTasksDevices", "PT"), taskName, dtDevices.Rows[0]["Name"].ToString());
                                string msg_en = string.Format(Shared.Rm_GetString("SyncTasksDevices", "EN"), taskName, dtDevices.Rows[0]["Name"].ToString());
                                string msg_fr = string.Format(Shared.Rm_GetString("SyncTasksDevices", "FR"), taskName, dtDevices.Rows[0]["Name"].ToString());
                                string msg_es = string.Format(Shared.Rm_GetString("SyncTasksDevices", "ES"), taskName, dtDevices.Rows[0]["Name"].ToString());

                                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", msg_pt, msg_en, msg_fr, msg_es, EmployeeDetails.User.IdUsers.ToString(), "Portal");
                                TimeTrackLogic.Logic.DbMethods.AddWorkCodeToDevice(userCode, taskName, dtDevices.Rows[0]["serialNumber"].ToString(), selectedValue, EmployeeDetails.User.IdUsers.ToString());


                                DataTable childTasks = DbMethods.getTaskManagementChildrens(rowExpense.First()["idTaskManagement"].ToString());
                                if (childTasks != null) {
                                    if (childTasks.Rows.Count > 0) {
                                        for (int y = 0; y < childTasks.Rows.Count; y++) {
                                            string userCode2 = childTasks.Rows[y]["code"].ToString();
                                            // A child's name is used untrimmed unless its trimmed
                                            // nameDevice is non-blank, in which case that replaces
                                            // it.
                                            string taskName2  = childTasks.Rows[y]["name"].ToString();
                                            string nameDevice2 = childTasks.Rows[y]["nameDevice"].ToString().Trim();

                                            if (nameDevice2 != "") {
                                                taskName2 = nameDevice2;
                                            }
                                            TimeTrackLogic.Logic.DbMethods.AddWorkCodeToDevice(userCode2, taskName2, dtDevices.Rows[0]["serialNumber"].ToString(), selectedValue, EmployeeDetails.User.IdUsers.ToString());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Reached whether or not any device or task was actually processed.
        ShowAlertBox(Resx.ProcessFinished, "Success");
    }

    protected void ASPxButtonClear_Click(object sender, EventArgs e) {
    }
}
