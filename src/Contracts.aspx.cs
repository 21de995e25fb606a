using DevExpress.Web.ASPxTreeList;
using System;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.utils;
using DevExpress.Web;
using DevExpress.Web.Data;
using time.track.framework;
using Resources = time.track.logic.Resources;
using Shared = time.track.logic.Shared;

public partial class AuxiliaryTables_Contracts : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            //Validar se o utilizador tem acesso à página
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContracts))
            {
                return;
            }

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Contracts");
                loadLanguageResources();

                //Remover botão Eliminar caso utilizador não tenha a função de eliminar
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContractsDelete)) { ASPxButtonDelete.Visible = false; }
            }

            // Runs on every request so callbacks from the grid bind to the current in-memory list.
            BindGridView();
        }
        catch (Exception ex)
        {
            // Errors are only logged; the user gets no message.
            Shared.Log.Error(ex.Message, ex);
        }
    }

    /// <summary>
    /// Carrega as traduções no Page_Load
    /// </summary>
    private void loadLanguageResources()
    {
        //Titulo na página
        UpdateBreadcrumbText(Resources.Localization.Resx.AuxiliaryTables, Resources.Localization.Resx.Contracts);
        SetActiveMenuItems("ParentAuxiliaryTables", "Contracts");
        PageHeaderLabel.Text = Resources.Localization.Resx.Contracts;
        ConfigureGridResources(this.ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContractsUpdate, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContractsDelete, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContractsCreate);
    }

    /// <summary>
    /// Metodo que carrega a source na grid view
    /// </summary>
    private void BindGridView()
    {
        //Imformação da GridView
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Contracts;
        ASPxGridView1.DataBind();
    }

    /// <summary>
    /// Metodo que é chamado antes do registo seja criado na grid view
    /// </summary>
    protected void ASPxGridView1_RowInserting(object sender, ASPxDataInsertingEventArgs e)
    {
        //Variaveis
        ContractDto contractDto = new ContractDto()
        {
            Name = e.NewValues["Name"].ToString()
        };

        // Stored in the database before being added to the shared in-memory list, so a failed
        // insert leaves the list unchanged.
        TimeTrackLogic.Logic.Database.AddContractDto(contractDto);
        TimeTrackLogic.Logic.AuxiliarTables.Contracts.Add(contractDto);

        // The row was saved by hand, so the grid's own insert is cancelled and the edit form is
        // closed.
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
        Guid id = (Guid)e.Keys["IdContract"];

        //2 - Verificar se esse registo existe na lista
        ContractDto contractDto = TimeTrackLogic.Logic.AuxiliarTables.Contracts.FirstOrDefault(x => x.IdContract == id);
        // Keys missing from the list are ignored with no message.
        if (contractDto != null)
        {
            //3 - Apagar o registo na BD
            TimeTrackLogic.Logic.Database.DeleteContractDto(id);

            //4 - Apagar o registo em memoria
            TimeTrackLogic.Logic.AuxiliarTables.Contracts.Remove(contractDto);
        }

        // Cancelled because the database and list were already updated directly.
        e.Cancel = true;
        BindGridView();
    }

    /// <summary>
    /// Metodo que é chamado antes do registo seja atualizado na grid view
    /// </summary>
    protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {
        //1 - Ir buscar o id do registo
        Guid id = (Guid)e.Keys["IdContract"];

        //2 - Verificar se esse registo existe na lista
        ContractDto contractDto = TimeTrackLogic.Logic.AuxiliarTables.Contracts.FirstOrDefault(x => x.IdContract == id);
        if (contractDto != null)
        {
            //3 - Atualizar o registo na BD
            contractDto.Name = e.NewValues["Name"].ToString();


            // Name is changed on the shared instance before the database call, so memory shows the
            // new name even if the update fails.
            TimeTrackLogic.Logic.Database.UpdateContractDto(contractDto);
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
            "Name"
        };

        // Name is the only field ContractDto gets from the grid, so it is the only required field.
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
            var selectedKeys = ASPxGridView1.GetSelectedFieldValues("IdContract"); // Obtém todos os IDs selecionados

            //2 - Verifica se há algum selecionado 
            if (selectedKeys.Count == 0)
            {
                ShowAlertBox(Resources.Localization.Resx.YouHaveToChooseALineToDelete, "Warning");
                return;
            }

            //3 - Percorre os itens selecionados e faz a função pretendida
            foreach (var id in selectedKeys)
            {
                // Converts whatever value type the grid returns into a Guid.
                Guid idToDelete = Guid.Parse(id.ToString());

                ContractDto contractDto = TimeTrackLogic.Logic.AuxiliarTables.Contracts.FirstOrDefault(x => x.IdContract == idToDelete);
                if (contractDto != null)
                {
                    TimeTrackLogic.Logic.Database.DeleteContractDto(idToDelete);
                    TimeTrackLogic.Logic.AuxiliarTables.Contracts.Remove(contractDto);
                }
            }

            // Reports success even if no selected key matched the list.
            ShowAlertBox(string.Format(Resources.Localization.Resx.DeletedSuccessfullyPersonalized, Resources.Localization.Resx.Contracts), "Success");

            BindGridView();
        }
        catch (Exception ex)
        {
            // Only logged; deletions done before the exception stay committed.
            Shared.Log.Error("Error delete Contracts! ", ex);
        }
    }
}
