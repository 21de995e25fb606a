namespace time.track.portal {

    public partial class CanteenMenuBuild {

        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::DevExpress.Web.ASPxImage PageHeaderImage;

        protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;

        protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;

        protected global::DevExpress.Web.ASPxLabel ASPxLabelMenu;

        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxMenu;

        protected global::DevExpress.Web.ASPxLabel ASPxLabel000;

        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxMonth;

        protected global::DevExpress.Web.ASPxLabel ASPxLabel4;

        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxYear;

        protected global::DevExpress.Web.ASPxLabel ASPxLabel1;

        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxWeek;

        protected global::System.Web.UI.WebControls.Label LabelContact;

        protected global::DevExpress.Web.ASPxLabel ASPxLabelDate;

        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxDate;

        protected global::DevExpress.Web.ASPxLabel ASPxLabelSubmenuNumber;

        protected global::DevExpress.Web.ASPxSpinEdit ASPxSpinEditSubmenuNumber;

        protected global::DevExpress.Web.ASPxLabel ASPxLabelPlates;

        protected SelectionTree SelectionTree;

        protected global::DevExpress.Web.ASPxButton ASPxButtonAddMenu;

        protected global::DevExpress.Web.ASPxButton ASPxButtonEditMenu;

        protected global::DevExpress.Web.ASPxButton ASPxButtonClear;

        protected global::DevExpress.Web.ASPxGridView ASPxGridView1;

        protected global::DevExpress.Web.GridViewCommandColumnCustomButton editButton;

        protected global::DevExpress.Web.GridViewCommandColumnCustomButton deleteButton;

        protected GenericExport btnExport;
    }
}
