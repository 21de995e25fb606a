using System;
using System.Collections;
using System.Data;

public partial class Telework_ListPicturesTelework
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel1;
    protected global::DevExpress.Web.ASPxRadioButtonList ASPxRadioButtonList1;
    protected global::DevExpress.Web.ASPxGridView gridList;
    protected DataTable dtTeleworkPictures
    {
        get { return (DataTable)Session["dtTeleworkPictures"]; }
        set { Session["dtTeleworkPictures"] = value; }
    }
    protected string idMovementTelework
    {
        get { return (string)Session["idMovementTelework"]; }
        set { Session["idMovementTelework"] = value; }
    }
}
