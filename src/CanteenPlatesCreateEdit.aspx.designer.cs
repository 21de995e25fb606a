using System;
using System.Collections;
using System.Data;

public partial class CanteenPlatesCreateEdit
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton ButtonSave;
    protected global::DevExpress.Web.ASPxButton ButtonBack;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelName;
    protected global::DevExpress.Web.ASPxTextBox ASPxTextBoxName;
    protected global::SelectionTree SelectionTree;
    private DataTable dtCanteenPlatesCreateEdit;
}
