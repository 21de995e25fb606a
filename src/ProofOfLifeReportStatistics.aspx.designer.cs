using System;
using System.Collections;
using System.Data;

public partial class ProofOfLifeReportStatistics
{
    private DataTable dtProofOfLifeReportStatistics;
}
