namespace time.track
{
    public partial class MaterialRequestDetails
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::DevExpress.Web.ASPxImage PageHeaderImage;
        protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
        protected global::DevExpress.Web.ASPxButton ButtonBack;
        protected global::DevExpress.Web.ASPxButton ButtonSave;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelDep;
        protected global::SelectionTree SelectionTree;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelSize;
        protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxSize;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelMaterialRequestOptions;
        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxMaterialRequestOptions;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelQuantity;
        protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxQuantity;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelDescription;
        protected global::DevExpress.Web.ASPxMemo ASPxMemoDescription;
        protected global::System.Web.UI.WebControls.Label LabelMessages;
        protected global::DevExpress.Web.ASPxLabel ASPxLabelMessage;
        protected global::DevExpress.Web.ASPxTextBox ASPxTexTBoxMessage;
        protected global::DevExpress.Web.ASPxButton ASPxButtonAddMessage;
        protected global::DevExpress.Web.ASPxGridView ASPxGridViewMaterialRequestMessages;
        protected global::System.Web.UI.WebControls.Label LabelFiles;
        protected global::DevExpress.Web.ASPxGridView ASPxGridViewMaterialRequestFiles;
        protected global::DevExpress.Web.ASPxUploadControl UploadControl;
    }
}
