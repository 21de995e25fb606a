using System;
using System.Data;
#pragma warning disable 1591

public partial class Schedules_ShowExceptions {
    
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
    /// Controlo ASPxButtonConsult.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;
    
    /// <summary>
    /// Controlo ASPxLabel1.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxLabel ASPxLabel1;
    
    /// <summary>
    /// Controlo SelectionTree.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::SelectionTree SelectionTree;
    
    /// <summary>
    /// Controlo ASPxLabel3.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxLabel ASPxLabel3;
    
    /// <summary>
    /// Controlo ASPxDateEdit1.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
    
    /// <summary>
    /// Controlo ASPxLabel2.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxLabel ASPxLabel2;
    
    /// <summary>
    /// Controlo ASPxDateEdit2.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit2;
    
    /// <summary>
    /// Controlo gridExceptionList.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::DevExpress.Web.ASPxGridView gridExceptionList;
    
    /// <summary>
    /// Controlo btnExport.
    /// </summary>
    /// <remarks>
    /// Campo gerado automaticamente.
    /// Para alterar, mova a declaração de campo do ficheiro de designer para o ficheiro de código subjacente.
    /// </remarks>
    protected global::GenericExport btnExport;
    protected bool EditTask;
    protected DataTable sessionDtNotTrated
    {
        get { return (DataTable)Session["sessionDtNotTrated"]; }
        set { Session["sessionDtNotTrated"] = value; }
    }
    protected DateTime dateEmployeeEdit
    {
        get { return (DateTime?)Session["dateEmployeeEdit"] ?? DateTime.MinValue; }
        set { Session["dateEmployeeEdit"] = value; }
    }
    protected string idEmployeeEdit
    {
        get { return (string)Session["idEmployeeEdit"]; }
        set { Session["idEmployeeEdit"] = value; }
    }
    protected string idExceptionTrated
    {
        get { return (string)Session["idExceptionTrated"]; }
        set { Session["idExceptionTrated"] = value; }
    }
}
