/*
 * User control that holds an UpdateProgress field; its load handler does nothing.
 */
using static time.track.utils.Shared;

public class Common_Loading : System.Web.UI.UserControl
{
    protected System.Web.UI.UpdateProgress UpdateProgressPage;

    protected void Page_Load(object sender, System.EventArgs e)
    {

    }

}
