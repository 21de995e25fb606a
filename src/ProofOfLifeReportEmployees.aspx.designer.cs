using System;
using System.Collections;
using System.Data;

public partial class ProofOfLifeReportEmployees
{
    private DataTable dtProofOfLifeReportEmployees;
}
