#pragma warning disable 1591

public partial class Schedules_ChangeWorkPlane {
    
    /// <summary>
    /// Controlo UpdatePanel1.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    
    /// <summary>
    /// Controlo PageHeaderImage.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxImage PageHeaderImage;
    
    /// <summary>
    /// Controlo PageHeaderLabel.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    
    /// <summary>
    /// Controlo ButtonBack.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxButton ButtonBack;
    
    /// <summary>
    /// Controlo ButtonSave.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxButton ButtonSave;
    
    /// <summary>
    /// Controlo ASPxButtonConsult.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;
    
    /// <summary>
    /// Controlo ASPxLabelEmployee.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxLabel ASPxLabelEmployee;
    
    /// <summary>
    /// Controlo SelectionTree.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::SelectionTree SelectionTree;
    
    /// <summary>
    /// Controlo ASPxLabelDate.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxLabel ASPxLabelDate;
    
    /// <summary>
    /// Controlo ASPxDateEdit1.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
    
    /// <summary>
    /// Controlo Label12.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label Label12;
    
    /// <summary>
    /// Controlo ASPxLabelOldSchedule.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxLabel ASPxLabelOldSchedule;
    
    /// <summary>
    /// Controlo ASPxTextBoxOldSchedule.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxOldSchedule;
    
    /// <summary>
    /// Controlo tbIdOldSchedule.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxTextBox tbIdOldSchedule;
    
    /// <summary>
    /// Controlo ASPxLabelNewSchedule.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxLabel ASPxLabelNewSchedule;
    
    /// <summary>
    /// Controlo ASPxComboBoxNewSchedule.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxNewSchedule;
}
