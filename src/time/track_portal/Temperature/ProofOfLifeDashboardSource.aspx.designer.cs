using System;
using System.Collections;
using System.Data;

namespace time.track_portal.Temperature
{
    public partial class ProofOfLifeDashboardSource
    {
        private DateTime startDate;
        private DateTime endDate;
    }
}
