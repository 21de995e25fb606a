#pragma warning disable 1591

public partial class PanelEditMonthPlane {
    
    /// <summary>
    /// Controlo UpdatePanel1.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    
    /// <summary>
    /// Controlo ASPxButtonRefreshProfile.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxButton ASPxButtonRefreshProfile;
    
    /// <summary>
    /// Controlo ButtonNew.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxButton ButtonNew;
    
    /// <summary>
    /// Controlo ASPxGridView1.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
}
