/*
 * Shows holidays in an editable grid, filtered to the year picked in a combo box plus every fixed
 * holiday. The insert, update and delete handlers write to the database and then apply the same
 * change to the in-memory AuxiliarTables.Holidays list, which is the grid's data source, before
 * rebinding. Each of these grid handlers sets e.Cancel so the grid does not run its own data
 * operation. RowValidating rejects missing fields and impossible dates before an insert or update
 * runs, and a button deletes all selected rows at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;
using time.track.framework;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public class HolidayList : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxLabel ASPxLabel4;
    protected ASPxComboBox ASPxComboBoxYear;
    protected ASPxGridView ASPxGridView1;
    protected GridViewCommandColumnCustomButton deleteButton;
    protected GenericExport btnExport;
    protected ASPxButton ASPxButtonDelete;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsHolidaysRead))
            {
                return;
            }

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Holidays");

                loadLanguageResources();

                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsHolidaysDelete))
                {
                    ASPxButtonDelete.Visible = false;
                }

                // The combo is filled and preselected only on the first GET; BindGridView later
                // turns its SelectedIndex into a year.
                ASPxComboBoxYear.Items.Clear();
                ASPxComboBoxYear.Items.AddRange(TimeTrackLogic.Logic.Parameters.Years);


                // Picks the item whose text equals the current year; if none matches, the combo
                // keeps its default selection.
                for (int i = 0; i < ASPxComboBoxYear.Items.Count; i++)
                {
                    if (ASPxComboBoxYear.Items[i].Text.Equals(DateTime.Now.Year.ToString()))
                    {
                        ASPxComboBoxYear.SelectedIndex = ASPxComboBoxYear.Items[i].Index;
                    }
                }

            }

            BindGridView();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error(ex.Message, ex);
        }
    }
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.Holidays);
        SetActiveMenuItems("ParentSettings", "Holidays");
        PageHeaderLabel.Text = Resx.Holidays;

        ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsHolidaysUpdate, Oids.idFunctionstimetrackPortalConfigurationsHolidaysDelete, Oids.idFunctionstimetrackPortalConfigurationsHolidaysCreate);
    }
    private void BindGridView()
    {
        // The city column's lookup list is reassigned on every bind; the entry with id Oids.idCity
        // is shown under a fixed label instead of its own name, matching the default city given to
        // new rows.
        var cityColumn = ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>().FirstOrDefault(c => c.FieldName == "HolidayCity");
        if (cityColumn != null)
        {
            cityColumn.PropertiesComboBox.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Cities.Select(x => new
            {
                x.IdCity,
                Name = x.IdCity == time.track.logic.Oids.idCity ? "Todas" : x.Name
            });
        }

        // Assumes the combo lists consecutive years starting ten years before the current one:
        // index 0 gives the current year minus 10, and index 10 gives the current year. With no
        // selection the index is -1, giving the current year minus 11.
        int year = ASPxComboBoxYear.SelectedIndex + (DateTime.Now.Year - 10);
        // Fixed holidays appear whatever year is chosen; the others appear only when their Year
        // matches.
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Holidays.Where(x => x.Fixed == true || x.Year == year).ToList();
        ASPxGridView1.DataBind();
    }
    protected void ASPxComboBoxYear_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindGridView();
    }

    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        // Missing Day, Month or Year fall back to 1, 1 and 2000, and Fixed defaults to true. Name
        // is read with ToString and HolidayCity is unboxed directly, so both must be present; the
        // city relies on the default set in InitNewRow.
        HolidayDto newHoliday = new HolidayDto
        {
            Name = e.NewValues["Name"].ToString(),
            Description = e.NewValues["Description"] == null ? string.Empty : e.NewValues["Description"].ToString(),
            Day = SharedUtils.GetInt(e.NewValues["Day"], 1),
            Month = SharedUtils.GetInt(e.NewValues["Month"], 1),
            Year = SharedUtils.GetInt(e.NewValues["Year"], 2000),
            Fixed = SharedUtils.GetBool(e.NewValues["Fixed"], true),
            HolidayCity = (Guid)e.NewValues["HolidayCity"],
            HalfDay = SharedUtils.GetBool(e.NewValues["HalfDay"], false)
        };

        TimeTrackLogic.Logic.Database.AddHolidayDto(newHoliday);
        // Adding to the cached list after the database write keeps the grid in step without
        // reloading the table.
        TimeTrackLogic.Logic.AuxiliarTables.Holidays.Add(newHoliday);

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        Guid id = (Guid)e.Keys["IdHolidays"];
        // Only a holiday found in the cached list is deleted from the database; an unknown key
        // does nothing but rebind.
        var time = TimeTrackLogic.Logic.AuxiliarTables.Holidays.FirstOrDefault(x => x.IdHolidays == id);
        if (time != null)
        {
            TimeTrackLogic.Logic.Database.DeleteHolidayDto(id);
            TimeTrackLogic.Logic.AuxiliarTables.Holidays.Remove(time);
        }
        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        Guid id = (Guid)e.Keys["IdHolidays"];
        // A cleared city falls back to Oids.idCity, the same default that new rows get.
        Guid cityOfWork = e.NewValues["HolidayCity"] == null ? time.track.logic.Oids.idCity : (Guid)e.NewValues["HolidayCity"];
        var holiday = TimeTrackLogic.Logic.AuxiliarTables.Holidays.FirstOrDefault(x => x.IdHolidays == id);
        if (holiday != null)
        {
            holiday.Name = e.NewValues["Name"].ToString();
            holiday.Description = e.NewValues["Description"] == null ? string.Empty : e.NewValues["Description"].ToString();
            holiday.Day = SharedUtils.GetInt(e.NewValues["Day"], 1);
            holiday.Month = SharedUtils.GetInt(e.NewValues["Month"], 1);
            // A missing Year becomes 0 here, rather than the 2000 used on insert.
            holiday.Year = SharedUtils.GetInt(e.NewValues["Year"], 0);
            holiday.Fixed = SharedUtils.GetBool(e.NewValues["Fixed"], true);
            holiday.HolidayCity = cityOfWork;
            holiday.HalfDay = SharedUtils.GetBool(e.NewValues["HalfDay"], false);

            // The cached object is edited in place, so the list needs no replacement; it is then
            // written back with UpdateHolidayDto.
            TimeTrackLogic.Logic.Database.UpdateHolidayDto(holiday);
        }
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        ValidateRequiredFields((ASPxGridView)sender, e, new[] { "Name", "Day", "Month" }, "Campo obrigatório");

        string errorMessage = string.Empty;

        if (e.NewValues["Day"] != null && e.NewValues["Month"] != null)
        {
            int day = SharedUtils.GetInt(e.NewValues["Day"], 1);
            int month = SharedUtils.GetInt(e.NewValues["Month"], 1);
            // A fixed holiday is checked against 2000, a leap year, so 29 February is accepted; a
            // non-fixed row without Year gets 1 and fails the year check below.
            int year = SharedUtils.GetBool(e.NewValues["Fixed"], true) ? 2000 : SharedUtils.GetInt(e.NewValues["Year"], 1);

            // Example: Day 31 and Month 4 on a fixed holiday give 2000-04-31, which TryParse
            // rejects, so the error lands on the Year column.
            string dateString = string.Format("{0}-{1:D2}-{2:D2}", year, month, day);

            if (year < 2000)
            {
                e.Errors[ASPxGridView1.Columns["Year"]] = "O campo 'Ano' não é válido.";
                errorMessage += "O campo 'Ano' não é válido. ";
            }
            else
            {
                DateTime parsedDate;
                bool isValidDate = DateTime.TryParse(dateString, out parsedDate);

                if (!isValidDate)
                {
                    e.Errors[ASPxGridView1.Columns["Year"]] = "Data não é válida.";
                    errorMessage += "Data não é válida. ";
                }
            }
        }

        // e.Errors can also hold entries from ValidateRequiredFields, in which case RowError gets
        // whatever date messages were collected, possibly none.
        if (e.Errors.Count > 0)
        {
            e.RowError = errorMessage;
        }
    }

    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            // Ids come from the selected rows; with none selected a warning is shown and nothing
            // is deleted.
            List<object> selectedIds = ASPxGridView1.GetSelectedFieldValues("IdHolidays");
            if (selectedIds.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning");
                return;
            }

            foreach (object id in selectedIds)
            {
                // Each id is parsed from its string form and deleted only if it is present in the
                // cached list. An exception stops the loop partway, leaving earlier deletions in
                // place, and is only logged.
                Guid idToDelete = Guid.Parse(id.ToString());
                HolidayDto timeInstance = TimeTrackLogic.Logic.AuxiliarTables.Holidays.FirstOrDefault(x => x.IdHolidays == idToDelete);

                if (timeInstance != null)
                {
                    TimeTrackLogic.Logic.Database.DeleteHolidayDto(idToDelete);
                    TimeTrackLogic.Logic.AuxiliarTables.Holidays.Remove(timeInstance);
                }
            }

            ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.CityOfWork), "Success");
            BindGridView();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error delete! ", ex);
        }
    }

    protected void ASPxGridView1_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e)
    {
        // New rows start with Oids.idCity as their city, which RowInserting needs because it
        // unboxes HolidayCity without a null check.
        e.NewValues["HolidayCity"] = time.track.logic.Oids.idCity;
    }
}
