using DevExpress.Web;
using DevExpress.Web.Data;
using System;
using System.Linq;
using time.track.framework;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.utils;
using Resources = time.track.logic.Resources;
using Shared = time.track.logic.Shared;

public partial class AuxiliaryTables_Contingents : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            //Validar se o utilizador tem acesso à página
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContingents))
            {
                return;
            }

            // Audit, resources and button visibility are set only on the first GET; later
            // callbacks keep them from view state.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Contingents");
                loadLanguageResources();

                //Remover botão Eliminar caso utilizador não tenha a função de eliminar
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContingentsDelete)) { ASPxButtonDelete.Visible = false; }
            }

            // Rebinding runs on every request, postbacks and callbacks included, so the grid
            // always reads the current in-memory list, which the edit and delete handlers change.
            BindGridView();
        }
        catch (Exception ex)
        {
            // Any failure, including the access check, is only logged; the page still renders.
            Shared.Log.Error(ex.Message, ex);
        }
    }

    /// <summary>
    /// Carrega as traduções no Page_Load
    /// </summary>
    private void loadLanguageResources()
    {
        //Titulo na página
        UpdateBreadcrumbText(Resources.Localization.Resx.AuxiliaryTables, Resources.Localization.Resx.Contingents);
        SetActiveMenuItems("ParentAuxiliaryTables", "Contingents");
        PageHeaderLabel.Text = Resources.Localization.Resx.Contingents;
        ConfigureGridResources(this.ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContingentsUpdate, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContingentsDelete, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContingentsCreate);
    }

    /// <summary>
    /// Metodo que carrega a source na grid view
    /// </summary>
    private void BindGridView()
    {
        //DataColumn
        var colCalcValues = ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>().FirstOrDefault(c => c.FieldName == "CalcValues");
        if (colCalcValues != null)
        {
            // Clearing first keeps fixed items and bound items from piling up, because this method
            // runs on every request.
            colCalcValues.PropertiesComboBox.Items.Clear(); // Limpa os itens antes de atribuir uma nova source
            //Preencher as propriedades
            colCalcValues.PropertiesComboBox.DataSource = ContingentCalcValuesDto.GetData();
            colCalcValues.PropertiesComboBox.ValueField = "CalcValues";
            colCalcValues.PropertiesComboBox.TextField = "Name";
        }

        var colPeriod = ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>().FirstOrDefault(c => c.FieldName == "Period");
        if (colPeriod != null)
        {
            colPeriod.PropertiesComboBox.Items.Clear(); // Limpa os itens antes de atribuir uma nova source
            //Preencher as propriedades
            colPeriod.PropertiesComboBox.DataSource = ContingentPeriodDto.GetData();
            colPeriod.PropertiesComboBox.ValueField = "Period";
            colPeriod.PropertiesComboBox.TextField = "Name";
        }

        var colDaysOrHours = ASPxGridView1.Columns.OfType<GridViewDataComboBoxColumn>().FirstOrDefault(c => c.FieldName == "DaysOrHours");
        if (colDaysOrHours != null)
        {
            colDaysOrHours.PropertiesComboBox.Items.Clear(); // Limpa os itens antes de atribuir uma nova source
            //Preencher as propriedades
            colDaysOrHours.PropertiesComboBox.DataSource = ContingentDaysOrHoursDto.GetData();
            colDaysOrHours.PropertiesComboBox.ValueField = "DaysOrHours";
            colDaysOrHours.PropertiesComboBox.TextField = "Name";
        }

        //Imformação da GridView
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Contingents;
        ASPxGridView1.DataBind();
    }

    /// <summary>
    /// Metodo que é chamado antes do registo seja criado na grid view
    /// </summary>
    protected void ASPxGridView1_RowInserting(object sender, ASPxDataInsertingEventArgs e)
    {
        //Variaveis
        ContingentDto contingentDto = new ContingentDto()
        {
            Name = e.NewValues["Name"].ToString(),
            FixedValue = e.NewValues["FixedValue"] == null ? 0 : Convert.ToDouble(e.NewValues["FixedValue"]),
            CalcValues = e.NewValues["CalcValues"] == null ? 0 : Convert.ToInt32(e.NewValues["CalcValues"]),
            Code = e.NewValues["Code"] == null ? string.Empty : e.NewValues["Code"].ToString(),
            DaysOrHours = e.NewValues["DaysOrHours"] == null ? 0 : Convert.ToInt32(e.NewValues["DaysOrHours"]),
            Description = e.NewValues["Description"] == null ? string.Empty : e.NewValues["Description"].ToString(),
            Period = e.NewValues["Period"] == null ? 0 : Convert.ToInt32(e.NewValues["Period"]),
        };


        // The row is written to the database first and then added to the shared in-memory list; if
        // the write throws, the list is left unchanged.
        TimeTrackLogic.Logic.Database.AddContingentDto(contingentDto);
        TimeTrackLogic.Logic.AuxiliarTables.Contingents.Add(contingentDto);

        // Cancelling stops the grid from trying to insert into its own data source, since the row
        // was already stored by hand above; CancelEdit closes the edit form.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    /// <summary>
    /// Metodo que é chamado antes do registo seja eliminado na grid view
    /// </summary>
    protected void ASPxGridView1_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
    {
        //1 - Ir buscar o id do registo
        Guid id = (Guid)e.Keys["IdContingent"];

        //2 - Verificar se esse registo existe na lista
        ContingentDto contingentDto = TimeTrackLogic.Logic.AuxiliarTables.Contingents.FirstOrDefault(x => x.IdContingent == id);
        // A key that is no longer in the list, for example one removed in another session, is
        // skipped without any message.
        if (contingentDto != null)
        {
            //3 - Apagar o registo na BD
            TimeTrackLogic.Logic.Database.DeleteContingentDto(id);

            //4 - Apagar o registo em memoria
            TimeTrackLogic.Logic.AuxiliarTables.Contingents.Remove(contingentDto);
        }

        // The delete is cancelled on the grid itself because the list was already changed above.
        e.Cancel = true;
        BindGridView();
    }

    /// <summary>
    /// Metodo que é chamado antes do registo seja atualizado na grid view
    /// </summary>
    protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {
        //1 - Ir buscar o id do registo
        Guid id = (Guid)e.Keys["IdContingent"];

        //2 - Verificar se esse registo existe na lista
        ContingentDto contingentDto = TimeTrackLogic.Logic.AuxiliarTables.Contingents.FirstOrDefault(x => x.IdContingent == id);
        if (contingentDto != null)
        {
            //3 - Atualizar o registo na BD
            contingentDto.Name = e.NewValues["Name"].ToString();
            // Unlike insert, a null here becomes 0 through Convert; RowValidating requires these
            // fields, so null should not reach this point.
            contingentDto.CalcValues = Convert.ToInt32(e.NewValues["CalcValues"]);
            contingentDto.FixedValue = Convert.ToDouble(e.NewValues["FixedValue"]);
            contingentDto.DaysOrHours = Convert.ToInt32(e.NewValues["DaysOrHours"]);
            contingentDto.Code = e.NewValues["Code"] == null ? string.Empty : e.NewValues["Code"].ToString();
            contingentDto.Description = e.NewValues["Description"] == null ? string.Empty : e.NewValues["Description"].ToString();
            contingentDto.Period = Convert.ToInt32(e.NewValues["Period"]);

            // The DTO is the shared in-memory instance changed in place, so memory is already
            // updated before the database call; if the call fails, the two differ.
            TimeTrackLogic.Logic.Database.UpdateContingentDto(contingentDto);
        }

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    /// <summary>
    /// Metodo que valida a linha na grid view antes do registo ser submetido!
    /// </summary>
    protected void ASPxGridView1_RowValidating(object sender, ASPxDataValidationEventArgs e)
    {
        string[] requiredFields = {
            "Name",
            "FixedValue",
            "CalcValues",
            "DaysOrHours",
            "Period"
        };

        // These names must match the grid's FieldName values; FixedValue is required here even
        // though insert treats a null as 0.
        ValidateRequiredFields((ASPxGridView)sender, e, requiredFields);
    }

    /// <summary>
    /// Metodo que é chamado quando o botao delete é clicado
    /// </summary>
    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            //1 - Preciso de saber quais os registos selecionados e guarda-los numa variaval
            var selectedKeys = ASPxGridView1.GetSelectedFieldValues("IdContingent"); // Obtém todos os IDs selecionados

            //2 - Verifica se há algum selecionado 
            if (selectedKeys.Count == 0)
            {
                ShowAlertBox(Resources.Localization.Resx.YouHaveToChooseALineToDelete, "Warning");
                return;
            }

            //3 - Percorre os itens selecionados e faz a função pretendida
            foreach (var id in selectedKeys)
            {
                // Parsing through ToString accepts a Guid or its string form, whichever the grid
                // returns.
                Guid idToDelete = Guid.Parse(id.ToString());

                ContingentDto contingentDto = TimeTrackLogic.Logic.AuxiliarTables.Contingents.FirstOrDefault(x => x.IdContingent == idToDelete);
                if (contingentDto != null)
                {
                    TimeTrackLogic.Logic.Database.DeleteContingentDto(idToDelete);
                    TimeTrackLogic.Logic.AuxiliarTables.Contingents.Remove(contingentDto);
                }
            }

            // The success message is shown even when some keys were not found and nothing was
            // deleted.
            ShowAlertBox(string.Format(Resources.Localization.Resx.DeletedSuccessfullyPersonalized, Resources.Localization.Resx.Contingents), "Success");

            BindGridView();
        }
        catch (Exception ex)
        {
            // A failure partway through leaves the earlier deletions committed, and no alert is
            // shown.
            Shared.Log.Error("Error delete! ", ex);
        }
    }
}
