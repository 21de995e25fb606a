public partial class WorkFlow_FormNewAbsences {
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::DevExpress.Web.ASPxImage PageHeaderImage;
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton ButtonBack;
    protected global::DevExpress.Web.ASPxButton ButtonSave;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelDep;
    protected global::SelectionTree SelectionTree;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel2;
    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxMotivo;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel5;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel1;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit2;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelBreakStart;
    protected global::DevExpress.Web.ASPxTimeEdit ASPxTimeEditStart;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelBreakEnd;
    protected global::DevExpress.Web.ASPxTimeEdit ASPxTimeEditEnd;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel4;
    protected global::DevExpress.Web.ASPxMemo ASPxMemoObservacoes;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel7;
    protected global::DevExpress.Web.ASPxMemo ASPxMemoJustificacao;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel3;
    protected global::DevExpress.Web.ASPxTextBox ASPxLabelNumberDay;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected global::DevExpress.Web.GridViewCommandColumnCustomButton deleteButton;
    protected global::DevExpress.Web.ASPxUploadControl UploadControl;
}
