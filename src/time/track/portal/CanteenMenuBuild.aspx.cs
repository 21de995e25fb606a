/*
 * Lets a user pick a canteen menu, a year, a month, a week and a weekday, attach plates chosen in
 * a selection tree to that day, and see the menu's plates for the chosen week in a grid. The first
 * request fills the combo boxes and computes the month's Monday-based weeks. The weeks list and
 * the week combo box are filled in the same order, so the week combo's selected index picks the
 * Week used both for queries and for inserts. Add and Edit turn the tree selection into plate ids,
 * write them through DbMethods and rerun the week query, whose result dtCanteenMenuBuild is bound
 * to the grid again on later postbacks and callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using DevExpress.Web;

using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

namespace time.track.portal {
    public partial class CanteenMenuBuild : BasePageExtended {

        #region Page events
        /// <summary>
        /// Access is checked first; when it fails the handler returns before loading texts or data.
        /// Any exception is logged and not rethrown, so the page still renders.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            try {
                if (!ValidateUserAccess())
                {
                    return;
                }

                // Runs on every request, so the breadcrumb, the active menu items and the grid
                // texts are set again on each postback too.
                loadLanguageResources();
                if (!IsCallback && !IsPostBack) {
                    AddViewPageAudit("CanteenMenuBuild");
                    // Resets any earlier week query result, so a fresh visit shows an empty grid
                    // until Consult is pressed.
                    dtCanteenMenuBuild = null;

                    LoadInitData();
                }

                // On postbacks and callbacks the grid gets the last query result again, so grid
                // commands such as row delete work against the rows shown. Before any Consult the
                // value is null and the grid stays unbound.
                if (IsCallback || IsPostBack) {
                    if (dtCanteenMenuBuild != null) {
                        ASPxGridView1.DataSource = dtCanteenMenuBuild;
                        ASPxGridView1.DataBind();
                    }
                }
            }
            catch (Exception ex) {
                Log.Error(ex.Message, ex);
            }
        }

        private void loadLanguageResources() {
            this.UpdateBreadcrumbText(Resx.Canteen, "Construir menu");
            SetActiveMenuItems("ParentCanteen", "CanteenMenuBuild");
            this.ConfigureGridResources(ASPxGridView1);
            PageHeaderLabel.Text = "Construir menu";
        }
        #endregion

        #region Load components
        /// <summary>
        /// Order matters: the year and month combos must have a selection before
        /// LoadWeekArrayListData reads them, and dtWeeks must exist before that method clears and
        /// refills it.
        /// </summary>
        private void LoadInitData() {
            // Starts with no plate ids for ASPxButtonEditMenu_Click to delete.
            idsCanteenMenuPlates = "";
            // the plates the tree offers: ASPxButtonAddMenu_Click keeps only the selected nodes found here
            dtCanteenPlates = TimeTrackLogic.Logic.DbMethods.GetCanteenPlates();
            DataTable dt = TimeTrackLogic.Logic.DbMethods.GetCanteenMenu("");
            ASPxComboBoxMenu.ValueField = "id";
            ASPxComboBoxMenu.TextField = "name";
            ASPxComboBoxMenu.DataSource = dt;
            ASPxComboBoxMenu.DataBind();

            LoadDataComboBoxYear();
            LoadComboMonth();

            dtWeeks = new DataTable();
            dtWeeks.Columns.Add("id", typeof(int));
            dtWeeks.Columns.Add("name", typeof(string));

            LoadWeekArrayListData();

            DataTable dtDate = new DataTable();
            dtDate.Columns.Add("id", typeof(int));
            dtDate.Columns.Add("name", typeof(string));
            // The ids 0 to 6 are day offsets from Monday. Add and Edit add the chosen id to the
            // week's StartWeek, so Wednesday (2) gives that Monday plus two days.
            dtDate.Rows.Add(0, Resx.Monday);
            dtDate.Rows.Add(1, Resx.Tuesday);
            dtDate.Rows.Add(2, Resx.Wednesday);
            dtDate.Rows.Add(3, Resx.Thursday);
            dtDate.Rows.Add(4, Resx.Friday);
            dtDate.Rows.Add(5, Resx.Saturday);
            dtDate.Rows.Add(6, Resx.Sunday);

            ASPxComboBoxDate.ValueField = "id";
            ASPxComboBoxDate.TextField = "name";
            ASPxComboBoxDate.DataSource = dtDate;
            ASPxComboBoxDate.DataBind();

            ASPxComboBoxDate.SelectedIndex = 0;
        }
        #endregion

        #region New
        protected void ButtonNew_Click(object sender, EventArgs e) {
            Page.Response.Redirect("~/Canteen/CanteenMenuCreateEdit.aspx");
        }
        #endregion

        #region Consult
        protected void ASPxButtonConsult_Click(object sender, EventArgs e) {
            RefreshData();
        }

        /// <summary>
        /// Queries the plates of the chosen menu between the selected week's StartWeek and StopWeek
        /// and shows them. Without a menu it warns and leaves the grid as it was.
        /// </summary>
        private void RefreshData() {
            if (ASPxComboBoxMenu.SelectedItem == null) {
                ShowAlertBox("Tem de escolher um menu!", "Warning");
                return;
            }

            // The week combo's SelectedIndex is used as an index into weeks, which stays valid
            // because LoadWeekArrayListData adds the combo rows in the same order as the Week
            // objects.
            Week week = (Week)weeks[Convert.ToInt32(ASPxComboBoxWeek.SelectedIndex)];
            dtCanteenMenuBuild = TimeTrackLogic.Logic.DbMethods.GetCanteenMenuPlates(ASPxComboBoxMenu.Value.ToString(), week.StartWeek, week.StopWeek);

            ASPxGridView1.DataSource = dtCanteenMenuBuild;
            ASPxGridView1.DataBind();
        }
        #endregion       
       
        #region Year Month Week Day
        /// <summary>
        /// Changing the month recomputes the weeks and refills the week combo, which then
        /// preselects the current week or the first one.
        /// </summary>
        protected void ASPxComboBoxMonth_SelectedIndexChanged(object sender, EventArgs e) {
            LoadWeekArrayListData();
        }

        private void LoadComboMonth() {
            if (TimeTrackLogic.Logic.Parameters.Months.Count != 0) {
                ASPxComboBoxMonth.Items.Clear();
                ASPxComboBoxMonth.Items.AddRange(TimeTrackLogic.Logic.Parameters.Months);
                // Months are taken to be in calendar order, so index Month - 1 selects the current
                // month.
                ASPxComboBoxMonth.SelectedIndex = DateTime.Now.Month - 1;
            }
        }

        private void LoadWeekArrayListData() {
            dtWeeks.Rows.Clear();
            int iMonth = ASPxComboBoxMonth.SelectedIndex + 1;
            // The year combo holds last, current and next year, so index 0, 1 and 2 map to
            // Now.Year - 1, Now.Year and Now.Year + 1.
            int iYear = ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 1);

            weeks = GetWeeks(new DateTime(iYear, iMonth, 1), DayOfWeek.Monday);

            int selectedWeek = 0;

            for (int i = 0; i < weeks.Count; i++) {
                // The id stored for row i is the week of the year of day 7i+1 of the month,
                // clamped to the month's last day. In a 31-day month, row 5 would ask for day 36
                // and uses day 31 instead.
                DateTime dtResult = new DateTime(iYear, iMonth, Math.Min((i * 7) + 1, DateTime.DaysInMonth(iYear, iMonth)));

                int weekNumber = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(dtResult, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
                Week week = (Week)weeks[i];

                dtWeeks.Rows.Add(weekNumber, week.WeekIntervalText);

                // Keeps the last week whose StartWeek to StopWeek range holds the current time;
                // when none does, the first week stays selected.
                if (DateTime.Now >= week.StartWeek && DateTime.Now <= week.StopWeek) {
                    selectedWeek = i;
                }
            }

            ASPxComboBoxWeek.DataSource = dtWeeks;
            ASPxComboBoxWeek.ValueField = "id";
            ASPxComboBoxWeek.TextField = "name";
            ASPxComboBoxWeek.DataBind();
            ASPxComboBoxWeek.SelectedIndex = selectedWeek;
        }

        /// <summary>
        /// Returns consecutive seven-day Week objects, starting on the startOfWeek day on or before
        /// the first of the month, until the month's last day is covered. The correction is taken
        /// from month's own weekday, so month is expected to be the first of a month, as
        /// LoadWeekArrayListData passes it.
        /// </summary>
        public ArrayList GetWeeks(DateTime month, DayOfWeek startOfWeek) {
            DateTime firstDate = new DateTime(month.Year, month.Month, 1);
            // The C# remainder keeps the sign of the dividend, so the offset is always between -6
            // and 0. With Monday as the start and the month's first day a Wednesday: 1 - 3 - 7 =
            // -9, and -9 % 7 = -2, which steps back two days to Monday. A first day that is a
            // Monday gives -7 % 7 = 0.
            int correction = ((int)startOfWeek) - ((int)month.DayOfWeek) - 7;
            correction %= 7;   // if on Sunday then gives -6 i.e. the Monday before
            DateTime start = firstDate.AddDays(correction);

            ArrayList weeks = new ArrayList();
            DateTime weekStart = start;
            // Counts the whole weeks from start to the month's last day, plus one. For a 31-day
            // month starting on a Wednesday, start is two days before the first, the span is 32
            // days, 32 / 7 = 4, and 4 + 1 gives 5 weeks.
            int numWeeks = ((firstDate.AddMonths(1).AddDays(-1) - start).Days / 7) + 1;

            for (int i = 0; i < numWeeks; i++) {
                if (i > 0) {
                    weekStart = weekStart.AddDays(7);
                }

                DateTime weekEnd = weekStart.AddDays(6);

                // Each Week ends six days after it starts, so consecutive weeks touch without
                // overlapping.
                weeks.Add(new Week(TimeTrackLogic.Logic, weekStart, weekEnd));
            }

            return weeks;
        }

        /// <summary>
        /// Counts the days 1, 8, 15, 22 and 29 that fall inside the month: a 28-day month gives 4,
        /// and a 30- or 31-day month gives 5.
        /// </summary>
        private int GetNrWeeksInMonth(int iYear, int iMonth) {
            DateTime pDate = new DateTime(iYear, iMonth, 1);
            int nrWeeks = 0;
            while (pDate.Month == iMonth) {
                nrWeeks++;
                pDate = pDate.AddDays(7);
            }
            return nrWeeks;
        }

        private void LoadDataComboBoxYear() {
            ASPxComboBoxYear.Items.Clear();
            ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year - 1), (DateTime.Now.Year - 1));
            ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year), DateTime.Now.Year);
            ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year + 1), (DateTime.Now.Year + 1));
            // Index 1 is the current year, matching the year arithmetic in LoadWeekArrayListData.
            ASPxComboBoxYear.SelectedIndex = 1;
        }
        #endregion

        #region Button Add Menu
        /// <summary>
        /// Writes the plates selected in the tree to the chosen menu for one day of the selected
        /// week, with the submenu number from the spin edit, then clears the tree and reloads the
        /// week.
        /// </summary>
        protected void ASPxButtonAddMenu_Click(object sender, EventArgs e) {
            if (ASPxComboBoxMenu.SelectedItem == null) {
                ShowAlertBox("Tem de escolher um menu!", "Warning");
                return;
            }

            // Todos os pratos selecionados na árvore
            List<string> plates = new List<string>();

            // Só serão adicionados pratos ao menu se estiverem selecionados na árvore e se a DataTable SELECT verificar existencia
            foreach (DevExpress.Web.ASPxTreeList.TreeListNode node in this.SelectionTree.TreeDeps.GetSelectedNodes()) {
                time.track.logic.Dtos.TreeDto tree = (time.track.logic.Dtos.TreeDto)node.DataItem;

                // Only ids present in dtCanteenPlates are kept, so selected tree nodes that are
                // not plates are dropped. If none remain, the user is warned and nothing is
                // written.
                if (this.dtCanteenPlates.Select("id = '" + tree.Id.ToString() + "'").Length > 0) {
                    plates.Add(tree.Id.ToString());
                }
            }

            if (plates.Count == 0) {
                ShowAlertBox("Tem de escolher pelo menos um prato!", "Warning");
                return;
            }

            Week week = (Week)weeks[Convert.ToInt32(ASPxComboBoxWeek.SelectedIndex)];
            // The weekday combo's value is the day offset from the week's Monday.
            DateTime selectedDay = week.StartWeek.AddDays(Convert.ToInt32(ASPxComboBoxDate.Value));

            TimeTrackLogic.Logic.DbMethods.AddCanteenMenuPlates(ASPxComboBoxMenu.Value.ToString(), plates, selectedDay, Convert.ToInt32(ASPxSpinEditSubmenuNumber.Value));

            // Depois de acrescentar os pratos ao menu elimino o seguinte:
            this.SelectionTree.TreeDeps.UnselectAll();         // desmarco tudo na árvore
            this.SelectionTree.DdNodes.Text = "";
            // Requeries the week, so the grid shows the plates just added.
            this.RefreshData();
        }
        #endregion

        #region Button Edit Menu
        /// <summary>
        /// Same flow as adding, except that the rows named by idsCanteenMenuPlates are deleted
        /// first, so the tree selection replaces them instead of adding to them.
        /// </summary>
        protected void ASPxButtonEditMenu_Click(object sender, EventArgs e) {
            // The edit button is disabled at once, even when a check below ends the handler.
            this.ASPxButtonEditMenu.Enabled = false;
            if (ASPxComboBoxMenu.SelectedItem == null) {
                ShowAlertBox("Tem de escolher um menu!", "Warning");
                return;
            }

            // Todos os pratos selecionados na árvore
            List<string> plates = new List<string>();

            // Só serão adicionados pratos ao menu se estiverem selecionados na árvore e se a DataTable SELECT verificar existencia
            foreach (DevExpress.Web.ASPxTreeList.TreeListNode node in this.SelectionTree.TreeDeps.GetSelectedNodes()) {
                time.track.logic.Dtos.TreeDto tree = (time.track.logic.Dtos.TreeDto)node.DataItem;

                if (this.dtCanteenPlates.Select("id = '" + tree.Id.ToString() + "'").Length > 0) {
                    plates.Add(tree.Id.ToString());
                }
            }

            if (plates.Count == 0) {
                ShowAlertBox("Tem de escolher pelo menos um prato!", "Warning");
                return;
            }

            Week week = (Week)weeks[Convert.ToInt32(ASPxComboBoxWeek.SelectedIndex)];
            DateTime selectedDay = week.StartWeek.AddDays(Convert.ToInt32(ASPxComboBoxDate.Value));

            // Delete runs before add, so the new rows are not removed with the old ones.
            TimeTrackLogic.Logic.DbMethods.DeleteCanteenMenuPlates(this.idsCanteenMenuPlates);
            TimeTrackLogic.Logic.DbMethods.AddCanteenMenuPlates(ASPxComboBoxMenu.Value.ToString(), plates, selectedDay, Convert.ToInt32(ASPxSpinEditSubmenuNumber.Value));

            // Depois de acrescentar os pratos ao menu elimino o seguinte:
            this.SelectionTree.TreeDeps.UnselectAll();         // desmarco tudo na árvore
            this.SelectionTree.DdNodes.Text = "";
            this.RefreshData();
        }
        #endregion

        #region Button Clear Plates
        /// <summary>
        /// Leaves edit mode: disables Edit, clears the tree and its text, and forgets the plate ids
        /// an Edit would have replaced.
        /// </summary>
        protected void ASPxButtonClear_Click(object sender, EventArgs e) {
            this.ASPxButtonEditMenu.Enabled = false;
            this.SelectionTree.TreeDeps.UnselectAll();         // desmarco tudo na árvore
            this.SelectionTree.DdNodes.Text = "";

            this.idsCanteenMenuPlates = "";
        }
        #endregion

        #region deletes
        protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e) {
            // Cancelling stops the grid from deleting from its DataTable source itself. The row is
            // deleted in the database by its id, and the grid is reloaded from a new query.
            e.Cancel = true;
            string id = e.Keys["id"].ToString();
            try {
                // A return of zero or more counts as success; a negative value or an exception
                // shows the error alert instead.
                if (TimeTrackLogic.Logic.DbMethods.DeleteCanteenMenuPlates(id) >= 0) {
                    ShowAlertBox("Menu eliminado com sucesso!", "Success");
                    RefreshData();
                }
                else {
                    ShowAlertBox("Erro ao eliminar menu!", "Error");
                }
            }
            catch (Exception ex) {
                Log.Error("Error delete menu: " + ex.Message, ex);
                ShowAlertBox("Erro ao eliminar menu!", "Error");
            }
        }



        #endregion      
    }
}
