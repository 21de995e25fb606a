/*
 * Holds one result table in a field for a single request.
 */
using System.Data;

public partial class ReportSystemAudit
{
    protected DataTable dtResult9;
}
