/*
 * Edits the overtime types shown in a grid for the country picked in the combo box. The working
 * list is kept in session, so grid edits change only that copy until Save. When the selected
 * country equals Oids.idCountry, Save writes changed rows of the shared TypeExtraHours records;
 * for any other country it inserts or updates one per-country row for each listed type. Delete
 * removes the selected country's rows and reloads the starting state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Windows;
using DevExpress.Web;

using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using time.track.utils.Dtos.Helpers;
using Shared = time.track.logic.Shared;

public class EditTypeExtraHours : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButtonSave;
    protected ASPxLabel ASPxLabelCountry;
    protected ASPxComboBox ASPxComboBoxCountry;
    protected ASPxGridView ASPxGridView1;
    protected GenericExport btnExport;
    protected ASPxButton ASPxButtonDelete;

    /// <summary>
    /// Session-held working copy bound to the grid on every request, so edits survive postbacks and
    /// callbacks. It is null until LoadInitData or the country handler sets it.
    /// </summary>
    public List<TypeExtraHourDto> TypeExtraHourList {
        get
        {
            return (List<TypeExtraHourDto>)Session["TypeExtraHourList"];
        }
        set
        {
            Session.Add("TypeExtraHourList", value);
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsBreakTypeRead))
            {
                return;
            }

            loadLanguageResources();

            // Initial data is loaded only on the first GET, so a postback never replaces
            // in-progress edits with a fresh copy.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("OvertimesType");
                LoadInitData();
            }

            BindGridView();

        }
        catch (Exception ex)
        {
            Shared.Log.Error(ex.Message, ex);
        }
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = TypeExtraHourList;
        ASPxGridView1.DataBind();
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.OvertimesType);
        SetActiveMenuItems("ParentSettings", "OvertimesType");
        PageHeaderLabel.Text = Resx.OvertimesType;
        ASPxButtonSave.Text = Resx.Save;
        ConfigureGridResources(ASPxGridView1);
    }

    private void LoadInitData()
    {
        ASPxComboBoxCountry.Items.Clear();

        ASPxComboBoxCountry.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Countries;
        ASPxComboBoxCountry.ValueField = "IdCountry";
        ASPxComboBoxCountry.TextField = "Name";
        ASPxComboBoxCountry.DataBind();
        // Preselects a fixed country identifier. ASPxComboBoxCountry_ValueChanged compares against
        // the same literal to choose the base list.
        ASPxComboBoxCountry.Value = "45eebe60-f844-40e1-92d5-c1cc1527b450";

        // Deep clone so grid edits leave the cached originals untouched; Save compares against
        // those originals to find what changed.
        TypeExtraHourList = SharedUtils.DeepClone(TimeTrackLogic.Logic.AuxiliarTables.TypeExtraHours);
        BindGridView();
        ASPxButtonDelete.Enabled = false;
    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        // Unboxing casts need exact types: the key must be a Guid, Factor a decimal and
        // NumberHours an int, or an InvalidCastException is thrown. An id not in the list changes
        // nothing.
        var id = (Guid)e.Keys["IdTypeExtraHours"];

        var record = TypeExtraHourList.FirstOrDefault(x => x.IdTypeExtraHours == id);
        if (record != null)
        {
            record.Factor = (decimal)e.NewValues["Factor"];
            record.Code = e.NewValues["Code"].ToString();
            record.NumberHours = (int)e.NewValues["NumberHours"];
            record.UpdatedAt = DateTime.Now;
        }

        // Cancelling the built-in update stops the grid from writing to its data source, so the
        // change stays only in the session list.
        ASPxGridView1.CancelEdit();
        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxButtonSave_Click(object sender, EventArgs e)
    {
        var idCountry = Guid.Parse(ASPxComboBoxCountry.Value.ToString());
        // Each session record is matched by id to its cached original, and only records whose
        // Code, Factor or NumberHours differ are written. For example, Factor changed from 1.5 to
        // 2 triggers one update, while an unchanged record makes no call. The cache is then
        // patched so a second Save finds no difference.
        if (idCountry == Oids.idCountry)
        {
            foreach (var typeExtraHours in TypeExtraHourList)
            {
                var typeExtraHourSaved = TimeTrackLogic.Logic.AuxiliarTables.TypeExtraHours.FirstOrDefault(x => x.IdTypeExtraHours == typeExtraHours.IdTypeExtraHours);
                if (typeExtraHourSaved != null)
                {
                    if (typeExtraHourSaved.Code != typeExtraHours.Code || typeExtraHourSaved.Factor != typeExtraHours.Factor || typeExtraHourSaved.NumberHours != typeExtraHours.NumberHours)
                    {
                        TimeTrackLogic.Logic.Database.UpdateTypeExtraHourDto(typeExtraHours);
                        typeExtraHourSaved.Code = typeExtraHours.Code;
                        typeExtraHourSaved.Factor = typeExtraHours.Factor;
                        typeExtraHourSaved.NumberHours = typeExtraHours.NumberHours;
                    }
                }
            }
        }
        else
        {
            foreach (var typeExtraHoursList in TypeExtraHourList)
            {
                // A null IdTypeExtraHoursByCountry means the type has no row for this country yet,
                // so it is inserted. Every other entry is updated, so each Save writes one row per
                // listed type.
                if (typeExtraHoursList.IdTypeExtraHoursByCountry == null)
                {
                    // The new id is stored on the session record first, so a later Save on the
                    // same list updates that row instead of inserting it again.
                    typeExtraHoursList.IdTypeExtraHoursByCountry = Guid.NewGuid();
                    TimeTrackLogic.Logic.Database.AddTypeExtraHourByCountryDto(DtoMapper.ToTypeExtraHourByCountryDto(typeExtraHoursList, idCountry));
                }
                else
                {
                    TimeTrackLogic.Logic.Database.UpdateTypeExtraHourByCountryDto(DtoMapper.ToTypeExtraHourByCountryDto(typeExtraHoursList, idCountry));
                }

            }
        }

        BindGridView();
        ShowAlertBox(Resx.DataSavedSuccessfully, "Success");
    }

    protected void ASPxComboBoxCountry_ValueChanged(object sender, EventArgs e)
    {
        if (ASPxComboBoxCountry.Value.ToString() == "45eebe60-f844-40e1-92d5-c1cc1527b450")
        {
            TypeExtraHourList = SharedUtils.DeepClone(TimeTrackLogic.Logic.AuxiliarTables.TypeExtraHours);
            ASPxButtonDelete.Enabled = false;
        }
        else
        {
            var typeExtraHourByCountry = TimeTrackLogic.Logic.Database.GetTypeExtraHourByCountryListDto(Guid.Parse(ASPxComboBoxCountry.Value.ToString()));
            // A country with no saved rows starts from a clone of the base list. The Delete button
            // keeps whatever state it already had.
            if (typeExtraHourByCountry == null || typeExtraHourByCountry.Count == 0 )
            {
                TypeExtraHourList = SharedUtils.DeepClone(TimeTrackLogic.Logic.AuxiliarTables.TypeExtraHours);
            }
            else
            {
                TypeExtraHourList = DtoMapper.ToTypeExtraHourDtoList(typeExtraHourByCountry);
                ASPxButtonDelete.Enabled = true;
            }
        }
        
        BindGridView();
    }

    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        var rowsAffected = TimeTrackLogic.Logic.DbMethods.DeleteTypeExtraHoursByCountry(ASPxComboBoxCountry.Value.ToString());

        // A result of zero rows also counts as success. LoadInitData then resets the combo box to
        // the fixed country and disables Delete.
        if (rowsAffected >= 0)
        {
            ShowAlertBox(Resx.DataSuccessfullyDeleted, "Success");
            LoadInitData();
        }
        else
        {
            ShowAlertBox(Resx.ErrorToDeletData, "Error");
        }
    }
}
