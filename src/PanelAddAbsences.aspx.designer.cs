public partial class PanelAddAbsences {
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelEmployees;
    protected global::SelectionTree SelectionTree;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelDateStart;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit1;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelStartHour;
    protected global::DevExpress.Web.ASPxTimeEdit ASPxTimeEditStartHour;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelReason;
    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxMotivo;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelDateEnd;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEdit2;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelEndHour;
    protected global::DevExpress.Web.ASPxTimeEdit ASPxTimeEditEndHour;
    protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxDaysFollow;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelDescription;
    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxDescription;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelFilePath;
    protected global::System.Web.UI.WebControls.Button ButtonUploadDocument;
    protected global::System.Web.UI.WebControls.FileUpload FileUploadDocument;
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxDocFile;
    protected global::DevExpress.Web.ASPxButton ButtonBack;
    protected global::DevExpress.Web.ASPxButton ButtonSave;
}
