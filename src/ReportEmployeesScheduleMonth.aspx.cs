/*
 * Builds a monthly schedule report for a set of employees and shows it in a web document viewer.
 * The first GET checks access, localizes the labels and fills the year and month combos. The
 * report button runs generateData, then GenerateReport. generateData fills the shared result,
 * schedulesDetails and dtReasonsDetails tables with one row per employee, three columns per day of
 * the month and legends of the schedules and reasons met. GenerateReport hands these tables to one
 * of two report classes, chosen by a checkbox.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using DevExpress.Web;
using DevExpress.Web.ASPxTreeList;
using DevExpress.XtraReports.Web;
using time.track;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using Shared = time.track.logic.Shared;

#endregion

/// <summary>
///     Assiduity Report Schedule
/// </summary>
public partial class ReportEmployeesScheduleMonth : BasePageExtended
{
	/// <summary>
	/// Scratch table for the employees being reported. It takes the employee table's schema, then
	/// the chosen rows, and is emptied again once result has been copied from it.
	/// </summary>
	private DataTable selectedEmployeesDetails;

	#region Private Functions

	/// <summary>
	///     Page loading events
	/// </summary>
	/// <param name="sender">Object triggering the event</param>
	/// <param name="e">Parameters</param>
	private void Page_Load(object sender, EventArgs e)
	{
		// On failed access the method returns before anything else, so the labels are not
		// localized and the combos are not filled.
		if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsMonthScale, TimeTrackLogic?.fLicence?.ModuleScales))
		{
			return;
		}

		loadLanguageResources();
		// The combos are filled only on the first GET. Postbacks keep the user's month and year
		// selection instead of resetting it.
		if (!IsCallback && !IsPostBack)
		{
			AddViewPageAudit("ReportMonthlyScale");
			InitData();
		}
	}

	/// <summary>
	///     Load labels to current language.
	/// </summary>
	private void loadLanguageResources()
	{
		UpdateBreadcrumbText(Resx.Schedules, Resx.ReportMonthlyScale);
		SetActiveMenuItems("ParentSchedules", "ReportMonthlyScale");

		PageHeaderLabel.Text = Resx.ReportMonthlyScale;
		ASPxLabel000.Text = Resx.Month + ":";
		ASPxLabel3.Text = Resx.Employees + ":";
		ASPxLabel4.Text = Resx.Year + ":";
		ASPxButtonReport.Text = Resx.SeeReport;
	}

	/// <summary>
	///     Print Report
	/// </summary>
	private void GenerateReport()
	{
		try
		{
			// Reached with no rows when generateData stopped early or selected nobody. The viewer
			// is hidden so a previous report is not left on screen.
			if (result == null || result.Rows.Count == 0)
			{
				ASPxWebDocumentViewer1.Visible = false;
				ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
			}
			else
			{
				// The month goes to the report as the selected item's display text, and the year
				// is parsed from the combo's text rather than from its index.
				var month = ASPxComboBoxMonth.SelectedItem.ToString();
				var year = Convert.ToInt32(ASPxComboBoxYear.Text);

				// The custom variant gets result sorted by profile, department and number. The
				// plain variant gets result in selection order.
				if (ASPxCheckBoxCustom.Checked)
				{
					EmployeesMonthlySchedulesWithDayOffVacationsXtraReport report = new(TimeTrackLogic.Logic);

					//get data schedules, employees, reasons....
					report.addData(schedulesDetails,
						Utils.OrderDataTable(result, "profile, department, number"),
						dtReasonsDetails,
						month, year, TimeTrackLogic.BrandConfig);

					ASPxWebDocumentViewer1.Visible = true;
					// The report is wrapped in a cached source before it is opened in the viewer;
					// both branches do the same.
					CachedReportSourceWeb reportSource = new(report);
					ASPxWebDocumentViewer1.OpenReport(reportSource);
				}
				else
				{
					EmployeesMonthlySchedulesXtraReport report = new(TimeTrackLogic.Logic);

					//get data schedules, employees, reasons....
					report.addData(schedulesDetails, result, dtReasonsDetails, month, year, TimeTrackLogic.BrandConfig);

					ASPxWebDocumentViewer1.Visible = true;
					CachedReportSourceWeb reportSource = new(report);
					ASPxWebDocumentViewer1.OpenReport(reportSource);
				}
			}
		}
		catch
		{
			// ignored
		}
	}

	#endregion

	#region Functions

	/// <summary>
	///     Fill content page
	/// </summary>
	private void InitData()
	{
		// Users whose role has OnlyIsDataBool set cannot choose employees, so the tree and its
		// label are hidden. generateData then uses the whole employee table for them.
		if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
		{
			SelectionTree.TreeDeps.Enabled = false;
			SelectionTree.TreeDeps.Visible = false;
			SelectionTree.DdNodes.Visible = false;
			ASPxLabel3.Visible = false;
		}

		LoadDataComboBoxYear();
		LoadComboMonth();
	}

	protected void ButtonGerar_Click(object sender, EventArgs e)
	{
		generateData();
		GenerateReport();
	}

	/// <summary>
	/// Returns one comma-joined string per vacation row, in this order: id, employee, start, end,
	/// day count, observations and approved flag. A null table gives an empty list.
	/// </summary>
	public ArrayList GetVacations(string idEmployee)
	{
		ArrayList vacationsArray = new();

		var vacationsDataTable = TimeTrackLogic.Logic.DbMethods.getEmployeeVacations(idEmployee, false);
		if (vacationsDataTable == null)
		{
			return vacationsArray;
		}


		foreach (DataRow row in vacationsDataTable.Rows)
		{
			var startDate = Convert.ToDateTime(row["startDate"]);
			var endDate = Convert.ToDateTime(row["endDate"]);
			var numberDays = Convert.ToInt32(row["numberDays"]);
			var observations = row["observations"].ToString();
			var approved = Convert.ToBoolean(row["approved"]);
			var id = row["idVacations"].ToString();
			vacationsArray.Add(id + "," + idEmployee + "," + startDate + "," +
			                   endDate + "," + numberDays + "," +
			                   observations + "," + approved);
		}

		return vacationsArray;
	}

	/// <summary>
	/// Returns one comma-joined string per absence in the period, in this order: id, start, end,
	/// reason, day count, hours and minutes. A null table gives an empty list.
	/// </summary>
	public ArrayList GetAbsencesArrayList(DateTime start, DateTime stop, string idEmployee)
	{
		ArrayList absencesArray = new();

		var auxDataTable = TimeTrackLogic.Logic.DbMethods.GetEmployeeDatePeriodAbsences(idEmployee, start, stop);
		if (auxDataTable == null)
		{
			return absencesArray;
		}

		foreach (DataRow row in auxDataTable.Rows)
		{
			var id = row["idAbsences"].ToString();
			var startDate = Convert.ToDateTime(row["startDate"]);
			var endDate = Convert.ToDateTime(row["endDate"]);
			var numberDays = Convert.ToInt32(row["numberDays"]);
			var idReason = row["idReason"].ToString();
			var hours = Convert.ToInt32(row["hours"]);
			var minutes = Convert.ToInt32(row["minutes"]);

			absencesArray.Add(id + "," + startDate + "," + endDate + "," + idReason + "," +
			                  numberDays + "," + hours + "," + minutes);
		}

		return absencesArray;
	}

	private void generateData()
	{
		string foreColor;
		string backColor;

		bool isHalfDay;

		var abbreviation = "";
		var reasonIsHoliday = false;


		try
		{
			// Index 0 of the month combo maps to month 1. The year formula matches
			// LoadDataComboBoxYear: in 2025, index 0 gives 2024 and index 1 gives 2025.
			var month = ASPxComboBoxMonth.SelectedIndex + 1;
			var year = ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 1);

			selectedEmployeesDetails = new DataTable();
			// Clone copies only the schema, so selected rows can be added to it with the same
			// columns.
			selectedEmployeesDetails = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Clone();

			schedulesDetails = new DataTable();
			schedulesDetails.Columns.Add("name", typeof(string));
			schedulesDetails.Columns.Add("abbreviation", typeof(string));
			schedulesDetails.Columns.Add("textColor", typeof(string));
			schedulesDetails.Columns.Add("color", typeof(string));
			schedulesDetails.Columns.Add("entry", typeof(string));
			schedulesDetails.Columns.Add("exit", typeof(string));

			dtReasonsDetails = new DataTable();
			dtReasonsDetails.Columns.Add("name", typeof(string));
			dtReasonsDetails.Columns.Add("abbreviation", typeof(string));
			dtReasonsDetails.Columns.Add("textColor", typeof(string));
			dtReasonsDetails.Columns.Add("color", typeof(string));

			if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
			{
				// Copy takes both schema and rows, so every employee in the table is reported.
				selectedEmployeesDetails = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Copy();
			}
			else
			{
				loadSelectedEmployees();
				if (selectedEmployeesDetails.Rows.Count == 0)
				{
					ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning");
					return;
				}
			}

			//result -> there are only the selected employees.
			result = selectedEmployeesDetails.Copy();

			// The day columns must exist before the loop writes to them. The extra summary columns
			// follow them.
			BuildTableRes(month, year);
			result.Columns.Add("weekInfo", typeof(object));
			result.Columns.Add("dep", typeof(string));
			result.Columns.Add("profile", typeof(string));
			result.Columns.Add("dayOff", typeof(string));
			result.Columns.Add("vacations", typeof(double));

			for (var j = 0; j < result.Rows.Count; j++)
			{
				var dayOff = 0;
				double vacations = 0;
				var employee = "";
				// The employee id column is named idEmployees when present, otherwise id.
				if (result.Columns.Contains("idEmployees"))
				{
					employee = result.Rows[j]["idEmployees"].ToString();
				}
				else
				{
					employee = result.Rows[j]["id"].ToString();
				}

				var number = Convert.ToInt32(result.Rows[j]["number"]);
				var name = result.Rows[j]["name"].ToString();
				var dep = result.Rows[j]["department"].ToString();


				var start = new DateTime(year, month, 1);
				// stop is the last day at 23:59:59 while start is midnight, so the loop below
				// visits every day of the month once. February 2024 gives 29 iterations.
				var stop = new DateTime(year, month, DateTime.DaysInMonth(year, month), 23, 59, 59);

				var weekInfo = new Hashtable();


				var vacationsLogic = new Vacations(TimeTrackLogic.Logic);
				var absences = new Absences(TimeTrackLogic.Logic);
				var vacationsArray = new ArrayList();
				vacationsArray = vacationsLogic.GetVacations(employee, false);

				var absencesArray = new ArrayList();
				// Both lists are fetched once per employee, then searched for each day.
				absencesArray = absences.GetAbsencesArrayList(start.Date, stop, employee, false);

				var profileAux = TimeTrackLogic.Logic.DbMethods.getEmployeeProfileByDate(employee, start);
				if (profileAux != null && profileAux.Rows.Count > 0)
				{
					result.Rows[j]["profile"] = profileAux.Rows[0]["name"].ToString();
				}

				while (start < stop)
				{
					var abbreviationReason = "";

					var schedulesLogic = new Schedules(TimeTrackLogic.Logic, employee, start.Date);
					// Precedence per day is vacation, then absence, then holiday, then weekend. A
					// day gets the first match's prefix and colors. weekInfo records 1, 2 or 0 for
					// the first three, while weekends and plain days get no entry.
					if (vacationsLogic.IsOnVacationForDate(vacationsArray, start.Date, false,
						    out _, out foreColor, out backColor, out isHalfDay))
					{
						result.Rows[j][$"gridColumnEmployeeDay{start.Day}"] = !isHalfDay ? "F- " : "F1/2- ";
						result.Rows[j][$"gridColumnEmployeeDay{start.Day}TextColor"] = foreColor;
						result.Rows[j][$"gridColumnEmployeeDay{start.Day}BackColor"] = backColor;
						weekInfo.Add(start.Date, 1);
						if (isHalfDay)
						{
							// Half-day vacations count 0.5, so two half days and one full day
							// total 2.
							vacations += 0.5;
						}
						else
						{
							vacations += 1;
						}
					}
					else if (absences.IsOnAbsenceForDay(absencesArray, start.Date, out abbreviationReason,
						         out foreColor,
						         out backColor, out abbreviation, out reasonIsHoliday))
					{
						result.Rows[j][$"gridColumnEmployeeDay{start.Day}"] =
							string.IsNullOrEmpty(abbreviation) ? "A- " : $"!{abbreviation}- ";
						result.Rows[j][$"gridColumnEmployeeDay{start.Day}TextColor"] = foreColor;
						result.Rows[j][$"gridColumnEmployeeDay{start.Day}BackColor"] = backColor;
						// The abbreviation's quotes are doubled to keep the Select filter valid.
						// Each abbreviation enters the reasons legend only once, with the first
						// reason's name and colors.
						if (dtReasonsDetails.Select("abbreviation = '" + abbreviation?.Replace("'", "''") + "'").Length == 0)
						{
							dtReasonsDetails.Rows.Add(abbreviationReason, abbreviation, foreColor, backColor);
						}

						weekInfo.Add(start.Date, 2);
						if (reasonIsHoliday)
						{
							// Absences whose reason is flagged as holiday count toward dayOff.
							dayOff++;
						}
					}
					else if (TimeTrackLogic.Logic.Core.VerifyHolidays(start.Date, employee))
					{
						result.Rows[j][$"gridColumnEmployeeDay{start.Day}"] = "H- ";
						result.Rows[j][$"gridColumnEmployeeDay{start.Day}TextColor"] =
							TimeTrackLogic.Logic.Parameters.ParametersDto.HolidaysTextColor;
						result.Rows[j][$"gridColumnEmployeeDay{start.Day}BackColor"] =
							TimeTrackLogic.Logic.Parameters.ParametersDto.HolidaysBackColor;
						weekInfo.Add(start.Date, 0);
					}
					else if (start.Date.DayOfWeek == DayOfWeek.Sunday ||
					         start.Date.DayOfWeek == DayOfWeek.Saturday)
					{
						result.Rows[j][$"gridColumnEmployeeDay{start.Day}TextColor"] =
							TimeTrackLogic.Logic.Parameters.ParametersDto.WeekendsTextColor;
						result.Rows[j][$"gridColumnEmployeeDay{start.Day}BackColor"] =
							TimeTrackLogic.Logic.Parameters.ParametersDto.WeekendsBackColor;
					}

					// Unless the checkbox is checked, vacation cells keep just their prefix. Every
					// other cell gets the day's schedule abbreviation appended to whatever prefix
					// it has, so a holiday cell becomes "H- " plus the abbreviation, and a plain
					// day shows only the abbreviation.
					if (!ASPxCheckBoxShowScheduleOnVacations.Checked &&
					    result.Rows[j]["gridColumnEmployeeDay" + start.Day].ToString().StartsWith("F- "))
					{
						result.Rows[j][$"gridColumnEmployeeDay{start.Day}"] = "F- ";
					}
					else if (!ASPxCheckBoxShowScheduleOnVacations.Checked &&
					         result.Rows[j]["gridColumnEmployeeDay" + start.Day].ToString().StartsWith("F1/2- "))
					{
						result.Rows[j][$"gridColumnEmployeeDay{start.Day}"] = "F1/2- ";
					}
					else
					{
						result.Rows[j][$"gridColumnEmployeeDay{start.Day}"] =
							$"{result.Rows[j]["gridColumnEmployeeDay" + start.Day]}{schedulesLogic.SchedulesDto.Abbreviation}";
					}

					// Schedules are added to the legend once per name, doubling quotes for the
					// filter. The schedule with the literal name shown is left out.
					if (schedulesDetails.Select("name = '" + schedulesLogic.SchedulesDto.Name?.Replace("'", "''") + "'").Length == 0 &&
					    schedulesLogic.SchedulesDto.Name != "Sem horário")
					{
						schedulesDetails.Rows.Add(schedulesLogic.SchedulesDto.Name, schedulesLogic.SchedulesDto.Abbreviation,
							schedulesLogic.SchedulesDto.TextColor
							, schedulesLogic.SchedulesDto.Color,
							schedulesLogic.SchedulesDto.EntryHour.ToString("HH:mm"),
							schedulesLogic.SchedulesDto.ExitHour.ToString("HH:mm"));
					}

					// Days on this one schedule id also add to dayOff, on top of any count from a
					// holiday-flagged absence on the same day.
					if (schedulesLogic.SchedulesDto.IdSchedules.ToString() == "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af")
					{
						dayOff++;
					}

					start = start.AddDays(1);
				}

				result.Rows[j]["weekInfo"] = weekInfo;
				result.Rows[j]["dayOff"] = dayOff.ToString();
				result.Rows[j]["vacations"] = vacations;

				if (dep.Length > 0)
				{
					// Only the first character of the department is stored in dep; an empty
					// department leaves it unset.
					result.Rows[j]["dep"] = dep.Substring(0, 1);
				}
			}

			// result was copied, so clearing these rows leaves the report data intact.
			selectedEmployeesDetails.Rows.Clear();
		}
		catch (Exception ex)
		{
			// Errors are logged and the tables keep whatever was filled so far. GenerateReport
			// then runs on that partial state.
			Shared.Log.Error(ex.Message, ex);
		}
	}

	private void loadSelectedEmployees()
	{
		foreach (TreeListNode employeesSelected in SelectionTree.TreeDeps.GetSelectedNodes())
		{
			// Each selected node's data item is read as a TreeDto, and its Id is matched against
			// idEmployees. The first match's values are added, and nodes without a match are
			// skipped.
			var employeesFound = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(
				$"idEmployees = '{((TreeDto)employeesSelected.DataItem).Id}'");
			if (employeesFound.Length != 0)
			{
				selectedEmployeesDetails.Rows.Add(employeesFound[0].ItemArray);
			}
		}
	}

	/// <summary>
	///     Build result datatable columns by day.
	/// </summary>
	/// <param name="month">month</param>
	/// <param name="year">year</param>
	private void BuildTableRes(int month, int year)
	{
		var start = new DateTime(year, month, 1);
		// Walks day by day until the month changes, adding the text, text color and back color
		// columns for each day. A 30-day month gives 90 columns.
		for (var current = new DateTime(start.Year, start.Month, start.Day); current.Month == start.Month;
		     current = current.AddDays(1))
		{
			result.Columns.Add($"gridColumnEmployeeDay{current.Day}", typeof(string));
			result.Columns.Add($"gridColumnEmployeeDay{current.Day}TextColor", typeof(string));
			result.Columns.Add($"gridColumnEmployeeDay{current.Day}BackColor", typeof(string));
		}
	}

	/// <summary>
	///     Load combo box "Month"
	/// </summary>
	private void LoadComboMonth()
	{
		// With no month names the combo is left unchanged, so generateData reads whatever index it
		// has.
		if (TimeTrackLogic.Logic.Parameters.Months.Count == 0)
		{
			return;
		}

		ASPxComboBoxMonth.Items.Clear();
		ASPxComboBoxMonth.Items.AddRange(TimeTrackLogic.Logic.Parameters.Months);
		// Assumes the months list starts at January so that the current month is preselected.
		ASPxComboBoxMonth.SelectedIndex = DateTime.Now.Month - 1;
	}

	/// <summary>
	///     Load combo box data year
	/// </summary>
	private void LoadDataComboBoxYear()
	{
		ASPxComboBoxYear.Items.Clear();
		ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year - 1), DateTime.Now.Year - 1);
		ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year), DateTime.Now.Year);
		ASPxComboBoxYear.Items.Add(Convert.ToString(DateTime.Now.Year + 1), DateTime.Now.Year + 1);
		// The order last year, this year, next year is what generateData relies on, and index 1
		// preselects the current year.
		ASPxComboBoxYear.SelectedIndex = 1;
	}

	#endregion
}
