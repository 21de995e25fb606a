/*
 * Creates or edits one cost center: with no idCostCenter in the query string the page is in create
 * mode, otherwise it edits the record with that id. Page_Load checks access and the create or
 * update permission for that mode, fills the labels and, for an existing id, loads the form and
 * the parent tree through BindDetails. ButtonAdd_Click repeats the permission check, validates the
 * name and parent, and writes to the database. Only when that write succeeds does it mirror the
 * change into EmployeeDetails.CostCenterList and AuxiliarTables.CostCenters and call
 * RefreshCostCenterTasksData. Records are looked up in EmployeeDetails.CostCenterList, while the
 * duplicate-name check reads AuxiliarTables.CostCenters.
 */
using DevExpress.Web;
using System;
using System.Linq;
using time.track.framework;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.utils;
using Resources = time.track.logic.Resources;
using Shared = time.track.logic.Shared;

public partial class AuxiliaryTables_CostCenterDetails : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Any exception here is logged and swallowed, so the page still renders with whatever was
        // set before the failure.
        try
        {
            //Validar se o utilizador tem acesso à página
            if (!ValidateUserAccess())
            {
                return;
            }

            if (!IsCallback && !IsPostBack)
            {
                // The permission needed depends on the mode: no idCostCenter means create and
                // needs the Create function, while a present idCostCenter means edit and needs the
                // Update function. If it is missing, an alert is shown with the home URL as its
                // redirect target.
                if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCostCenterCreate) && Request.QueryString["idCostCenter"] == null) || (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCostCenterUpdate) && Request.QueryString["idCostCenter"] != null))
                {
                    ShowAlertBox(Resources.Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                    return;
                }

                //Titulo na página
                loadLanguageResources();
                AddViewPageAudit("CostCenter");

                if (Request.QueryString["idCostCenter"] != null)
                {
                    Guid idCostCenter;
                    // An id that does not parse sends the user back to the list. A valid id that
                    // is not in CostCenterList yields null, which BindDetails ignores, so the form
                    // stays empty.
                    if (Guid.TryParse(Request.QueryString["idCostCenter"], out idCostCenter))
                    {
                        CostCenterDto costCenter = TimeTrackLogic.Logic.EmployeeDetails.CostCenterList.FirstOrDefault(x => x.IdCostCenter == idCostCenter);

                        //Fazer o bind dos Detalhes - Se os recebémos por parâmetro
                        BindDetails(costCenter);
                    }
                    else
                    {
                        ShowAlertBox("O id não é válido!", "Warning", "CostCenterList.aspx");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Shared.Log.Error(ex.Message, ex);
        }
    }

    /// <summary>
    /// Metodo para mostrar os detalhes do centro de custo
    /// </summary>
    private void BindDetails(CostCenterDto costCenter)
    {
        if (costCenter != null)
        {
            // This is the default parent label, kept when the parent is the root Oids.idCostCenter
            // or when the parent id is not found in the list.
            string parentName = Resources.Localization.Resx.AllM;

            ASPxTextBoxName.Text = costCenter.Name;

            ASPxTextBoxDescription.Text = costCenter.Description;

            ASPxTextBoxCode.Text = costCenter.Code;

            if (costCenter.IdParent != time.track.logic.Oids.idCostCenter)
            {
                CostCenterDto costCenterF = TimeTrackLogic.Logic.EmployeeDetails.CostCenterList.FirstOrDefault(x => x.IdCostCenter == costCenter.IdParent);
                if (costCenterF != null)
                {
                    parentName = costCenterF.Name;
                }
            }

            SelectionTree.SetFocusedNode((Guid)costCenter.IdParent, parentName);
        }
    }

    /// <summary>
    /// Carrega as traduções no Page_Load
    /// </summary>
    private void loadLanguageResources()
    {
        //Titulo na página
        UpdateBreadcrumbText(Resources.Localization.Resx.AuxiliaryTables, Resources.Localization.Resx.CostCenter);
        SetActiveMenuItems("ParentAuxiliaryTables", "CostCenter");
        PageHeaderLabel.Text = Resources.Localization.Resx.CostCenter;

        //Label
        ASPxLabelName.Text = "*" + Resources.Localization.Resx.Name + ":";
        ASPxLabelDescription.Text = Resources.Localization.Resx.Description + ":";
        ASPxLabelCode.Text = Resources.Localization.Resx.Code + ":";

        //Buttons
        ButtonSave.Text = Resources.Localization.Resx.Save;
        ASPxLabelCostCenter.Text = Resources.Localization.Resx.CostCenter + ":";
        ButtonBack.Text = Resources.Localization.Resx.Return;
    }

    /// <summary>
    /// Metodo a ser chamado quando é clicado no botão add 
    /// </summary>
    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        #region Validation

        // Only an exactly empty name is rejected, so a name made only of spaces passes this check.
        if (ASPxTextBoxName.Text.CompareTo(string.Empty) == 0)
        {
            ShowAlertBox(Resources.Localization.Resx.PleaseFillOutTheFieldOfAssignmentName, "Warning");
            return;
        }

        #endregion

        // The mode is read again from the query string on the postback, using the same rule as
        // Page_Load.
        bool Create = Request.QueryString["idCostCenter"] == null;

        if ((!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCostCenterCreate) && Create) || (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCostCenterUpdate) && !Create))
        {
            ShowAlertBox(Resources.Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
            return;
        }

        // In edit mode this is the object held in EmployeeDetails.CostCenterList, so the
        // assignments further down change that in-memory entry before the database result is
        // known.
        CostCenterDto costCenterDto = Create == true ? new CostCenterDto() : TimeTrackLogic.Logic.EmployeeDetails.CostCenterList.FirstOrDefault(x => x.IdCostCenter == Guid.Parse(Request.QueryString["idCostCenter"]));

        //Escolhe o centro de custo pai
        TreeDto treeDto = SelectionTree.GetFocusedNode();

        // If no tree node is focused, the cost center is placed under the root Oids.idCostCenter.
        var idParent = treeDto != null ? treeDto.Id : time.track.logic.Oids.idCostCenter;

        #region Validação
        // This rejects a record chosen as its own parent, for example editing center A and
        // focusing A in the tree.
        if (costCenterDto.IdCostCenter == idParent)
        {
            ShowAlertBox("Não é possível um centro de custo ser pai de ele próprio!", "Warning", "");
            return;
        }

        // Verifica se existe de facto alguma lista
        if (TimeTrackLogic.Logic.AuxiliarTables.CostCenters != null && TimeTrackLogic.Logic.AuxiliarTables.CostCenters.Count > 0)
        {
            // Verifica se a lista contém entidades que dão Match
            if (TimeTrackLogic.Logic.AuxiliarTables.CostCenters.Exists(x => x.Name == ASPxTextBoxName.Text && x.IdCostCenter != costCenterDto.IdCostCenter))
            {
                // Se existir, apresenta essa mensagem
                ShowAlertBox(Resources.Localization.Resx.TheNameForThisCostCenterAlreadyExists, "Warning");
                // The duplicate check ignores the record's own id, so re-saving an edited center
                // under its unchanged name is allowed.
                return;
            }
        }

        #endregion

        costCenterDto.Name = ASPxTextBoxName.Text;
        costCenterDto.Description = ASPxTextBoxDescription.Text;
        costCenterDto.Code = ASPxTextBoxCode.Text;
        costCenterDto.IdParent = idParent;

        if (Create)
        {
            // Both in-memory lists are updated only when the database add returns true, and they
            // receive the same DTO instance.
            if (TimeTrackLogic.Logic.Database.AddCostCenterDto(costCenterDto))
            {
                //Função em memória
                TimeTrackLogic.Logic.EmployeeDetails.CostCenterList.Add(costCenterDto);
                TimeTrackLogic.Logic.AuxiliarTables.CostCenters.Add(costCenterDto);
                RefreshCostCenterTasksData(false, true);

                ShowAlertBox(Resources.Localization.Resx.DataSavedSuccessfully, "Success");

                // The text boxes are cleared after a create so another center can be typed in; the
                // tree selection is left as it was.
                ASPxTextBoxName.Text = "";
                ASPxTextBoxDescription.Text = "";
                ASPxTextBoxCode.Text = "";
            }
            else
            {
                ShowAlertBox(Resources.Localization.Resx.ErrorAddingCostCenter, "Error");
            }
        }
        else
        {
            if (TimeTrackLogic.Logic.Database.UpdateCostCenterDto(costCenterDto))
            {
                // The entry in AuxiliarTables.CostCenters is found by id and its four fields are
                // copied over, so that list matches the saved values even if it holds a separate
                // object.
                CostCenterDto costCenter = TimeTrackLogic.Logic.AuxiliarTables.CostCenters.FirstOrDefault(x => x.IdCostCenter == costCenterDto.IdCostCenter);
                if (costCenter != null)
                {
                    costCenter.Name = costCenterDto.Name;
                    costCenter.Description = costCenterDto.Description;
                    costCenter.Code = costCenterDto.Code;
                    costCenter.IdParent = costCenterDto.IdParent;
                }

                RefreshCostCenterTasksData(false, true);

                // A successful update redirects back to the list, whereas a successful create
                // stays on this page.
                ShowAlertBox(Resources.Localization.Resx.CostCentersSuccessfullyChanged, "Success", "CostCenterList.aspx");
            }
            else
            {
                ShowAlertBox(Resources.Localization.Resx.ErrorChangingCostCenter, "Error");
            }
        }
    }

    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/AuxiliaryTables/CostCenterList.aspx");
    }
}
