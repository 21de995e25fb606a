/*
 * Keeps the report table and the table to export in session under their own keys, so both outlive
 * the request. Each getter returns null until set.
 */
using System.Data;

public partial class ReportSGACustomExcel
{
    protected DataTable DtReportSGACustomExcel
    {
        get { return (DataTable)Session["DtReportSGACustomExcel"]; }
        set { Session["DtReportSGACustomExcel"] = value; }
    }

    protected DataTable DtToExportReportSGACustomExcel
    {
        get { return (DataTable)Session["DtToExportReportSGACustomExcel"]; }
        set { Session["DtToExportReportSGACustomExcel"] = value; }
    }
}
