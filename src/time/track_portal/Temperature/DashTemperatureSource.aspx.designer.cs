using System;
using System.Collections;
using System.Data;

namespace time.track_portal.Temperature
{
    public partial class DashTemperatureSource
    {
        private DataTable sDtMovs;
        protected int radioButtonTemperatureFilterSelected
        {
            get { return (int?)Session["radioButtonTemperatureFilterSelected"] ?? 0; }
            set { Session["radioButtonTemperatureFilterSelected"] = value; }
        }
    }
}
