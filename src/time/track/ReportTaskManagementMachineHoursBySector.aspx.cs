/*
 * Shows machine hours and cost per sector in a grid for a date range and a set of chosen machines,
 * closing with a total row. Page_Load checks access against the task management licence and sets
 * localized captions on every request. On the first request it also fills the dates from the
 * shared EmployeeDetails filters and loads the machine list. The report button writes the dates
 * back to those filters, turns the selected machines into a quoted id list, queries
 * GetMachinesSector, appends the totals and binds the grid.
 */
using DevExpress.Web;
using System;
using System.Data;
using time.track.logic;
using Resources = time.track.logic.Resources;

namespace time.track
{
    public partial class ReportTaskManagementMachineHoursBySector : BasePageExtended
    {
        /// <summary>
        /// When ValidateUserAccess refuses, Page_Load returns before any caption or data is set.
        /// The licence flag comes through null-conditional access, so a missing TimeTrackLogic or
        /// fLicence passes null instead of throwing.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            var validateLicenceBool = TimeTrackLogic?.fLicence?.ModuleTaskManagement;
            if (!ValidateUserAccess(null, validateLicenceBool))
            {
                return;
            }

            loadLanguageResources();
            // Captions are set above on every request, and this branch only decides the data.
            // Postbacks and callbacks rebind the grid to whatever resultMachinesBySectors
            // currently holds, so the grid has a data source when it renders.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("MachineHoursBySector");
                ASPxDateEdit1.Date = TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters;
                ASPxDateEdit2.Date = TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters;
                
                InitData();
            }
            else
            {
                this.ASPxGridView1.DataSource = this.resultMachinesBySectors;
                this.ASPxGridView1.DataBind();
            }
        }

        /// <summary>
        /// Columns are matched by exact, case-sensitive Name, and columns with other names keep
        /// their markup caption. Every grid column is cast to GridViewDataTextColumn, so a column
        /// of another type makes the cast throw.
        /// </summary>
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resources.Localization.Resx.TaskManagement, Resources.Localization.Resx.MachineHoursBySector);
            SetActiveMenuItems("ParentTaskManagement", "MachineHoursBySector");
            PageHeaderLabel.Text = Resources.Localization.Resx.MachineHoursBySector;
            ASPxLabel3.Text = Resources.Localization.Resx.StartDate + ":";
            ASPxLabelDep.Text = Resources.Localization.Resx.Machines + ":";
            ASPxLabel2.Text = Resources.Localization.Resx.EndDate + ":";
            ASPxButtonReport.Text = Resources.Localization.Resx.Consult;

            for (int i = 0; i < this.ASPxGridView1.Columns.Count; i++)
            {
                if (((GridViewDataTextColumn)this.ASPxGridView1.Columns[i]).Name.Equals("task"))
                {
                    ASPxGridView1.Columns[i].Caption = Resources.Localization.Resx.Task;
                }
                if (((GridViewDataTextColumn)this.ASPxGridView1.Columns[i]).Name.Equals("sector"))
                {
                    ASPxGridView1.Columns[i].Caption = Resources.Localization.Resx.Sector;
                }
                if (((GridViewDataTextColumn)this.ASPxGridView1.Columns[i]).Name.Equals("machine"))
                {
                    ASPxGridView1.Columns[i].Caption = Resources.Localization.Resx.Machine;
                }
                if (((GridViewDataTextColumn)this.ASPxGridView1.Columns[i]).Name.Equals("totalMinutes"))
                {
                    ASPxGridView1.Columns[i].Caption = Resources.Localization.Resx.TotalMinutes;
                }
                if (((GridViewDataTextColumn)this.ASPxGridView1.Columns[i]).Name.Equals("cost"))
                {
                    ASPxGridView1.Columns[i].Caption = Resources.Localization.Resx.Value;
                }
                if (((GridViewDataTextColumn)this.ASPxGridView1.Columns[i]).Name.Equals("employeeFinished"))
                {
                    ASPxGridView1.Columns[i].Caption = Resources.Localization.Resx.WhoFinished;
                }
                if (((GridViewDataTextColumn)this.ASPxGridView1.Columns[i]).Name.Equals("employeestarted"))
                {
                    ASPxGridView1.Columns[i].Caption = Resources.Localization.Resx.WhoStarted;
                }
                
            }

        }
        /// <summary>
        /// Binds an empty table first so the grid renders with no rows until a report is run. It
        /// then fills the listBox inside the drop-down from the machine table, using idMachines as
        /// the value and name as the text.
        /// </summary>
        private void InitData()
        {
          

            //ListBox
            resultMachinesBySectors = new DataTable();
            this.ASPxGridView1.DataSource = this.resultMachinesBySectors;
            ASPxGridView1.DataBind();

            ASPxListBox ListBox = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");

            GetMachines();
            ListBox.Items.Clear();
            ListBox.DataSource = _dtMachines;

            ListBox.ValueField = "idMachines";
            ListBox.TextField = "name";

            ListBox.DataBind();
        }

        /// <summary>
        /// Clone copies only the schema, so the extra entry can be inserted at index 0 and stay
        /// first, ahead of the enabled machines copied in by ItemArray. Its cells are set by
        /// position, so this relies on columns 0 and 2 of getAllMachinesEnabled being the id and
        /// the displayed name.
        /// </summary>
        private void GetMachines()
        {
            DataTable dtdata = TimeTrackLogic.Logic.DbMethods.getAllMachinesEnabled();
            _dtMachines = dtdata.Clone();

            DataRow drow = _dtMachines.NewRow();
            drow[0] = "00000000-0000-0000-0000-000000000000";
            drow[2] = Resources.Localization.Resx.AllM;
            _dtMachines.Rows.InsertAt(drow, 0);
            
            for (int i = 0; i < dtdata.Rows.Count; i++)
            {
                _dtMachines.Rows.Add(dtdata.Rows[i].ItemArray);
            }
        }

        protected void ButtonGenerateReport_Click(object sender, EventArgs e)
        {
            try
            {
                // The order check comes before the filters are saved, so an inverted range is
                // never stored in EmployeeDetails, whose dates the next first load shows.
                if (ASPxDateEdit1.Date > ASPxDateEdit2.Date)
                {
                    ShowAlertBox(Resources.Localization.Resx.TheStartDateMayNotExceedTheEndDate, "Error", "");
                    return;
                }
                TimeTrackLogic.Logic.EmployeeDetails.StartDateFilters = ASPxDateEdit1.Date;
                TimeTrackLogic.Logic.EmployeeDetails.EndDateFilters = ASPxDateEdit2.Date;

                string idMachine = "";
                ASPxListBox ListBox = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
                if (ListBox.SelectedItems.Count == 0)
                {
                    ShowAlertBox(Resources.Localization.Resx.PleaseSelectAMachine, "Warning", "");
                    return;
                }
                else
                {
                    // Builds a list for the query with each value quoted and inner single quotes
                    // doubled, so selected values a and b'c give 'a', 'b''c'.
                    foreach (var item in ListBox.SelectedItems)
                    {
                        if (idMachine == "")
                        {
                            idMachine += string.Format("'{0}'", item.Value.ToString().Replace("'", "''"));

                        }
                        else
                        {
                            idMachine += string.Format(", '{0}'", item.Value.ToString().Replace("'", "''"));
                        }
                    }
                }

                // Both ends are cut to midnight, and the end moves to the next midnight minus one
                // second. An end date at any time becomes 23:59:59 of that day, so the whole end
                // day is included.
                DateTime startDate = ASPxDateEdit1.Date;
                startDate = startDate.Date;
                DateTime endDate = ASPxDateEdit2.Date;
                endDate = endDate.Date;
                endDate = endDate.AddDays(1);


                resultMachinesBySectors = TimeTrackLogic.Logic.DbMethods.GetMachinesSector(idMachine, startDate, endDate.AddSeconds(-1));
                int totalMinutes = 0;
                double cost = 0;
                // Sums every returned row, so rows with 30 and 45 minutes give 75. A cost that
                // GetDouble cannot read counts as 0. A totalMinutes that Convert.ToInt32 cannot
                // convert throws into the catch, leaving the grid as it was.
                foreach (DataRow itemRow in resultMachinesBySectors.Rows)
                {
                    totalMinutes = totalMinutes + Convert.ToInt32(itemRow["totalMinutes"]);
                    cost = cost + (SharedUtils.GetDouble(itemRow["cost"], 0));
                }
                // The total row fills only task, totalMinutes and cost, leaving the other columns
                // empty. It is added after summing, so it is not counted in itself.
                DataRow total = resultMachinesBySectors.NewRow();
                total["task"] = Resources.Localization.Resx.Total;
                total["totalMinutes"] = totalMinutes;
                total["cost"] = cost;
                
                resultMachinesBySectors.Rows.Add(total);

                this.ASPxGridView1.DataSource = this.resultMachinesBySectors;
                ASPxGridView1.DataBind();
            }
            catch (Exception ex)
            {
                // Failures are only logged, and the user gets no alert.
                time.track.utils.Shared.Log.Error("",ex);
            }
        }
    }
}
