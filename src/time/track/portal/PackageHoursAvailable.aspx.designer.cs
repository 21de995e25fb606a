using System.Data;
namespace time.track.portal
{
    public partial class PackageHoursAvailable
    {
        protected DataTable dtPackageHoursAvailable
        {
            get { return (DataTable)Session["dtPackageHoursAvailable"]; }
            set { Session["dtPackageHoursAvailable"] = value; }
        }
    }
}
