using System;
using System.Collections;
using System.Data;

public partial class Common_DashTemperature
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxLabel ASPxLabel1;
    protected global::DevExpress.Web.ASPxRadioButtonList ASPxRadioButtonList;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divOnlineTemperatureNormal;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divOnlineTemperatureElevated;
    protected int radioButtonTemperatureFilterSelected
    {
        get { return (int?)Session["radioButtonTemperatureFilterSelected"] ?? 0; }
        set { Session["radioButtonTemperatureFilterSelected"] = value; }
    }
}
