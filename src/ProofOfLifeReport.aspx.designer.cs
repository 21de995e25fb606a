using System;
using System.Collections;
using System.Data;

public partial class ProofOfLifeReport
{
    private DataTable dtProofOfLifeReport;
}
