/*
 * The absenteeism table lives in session across postbacks, while the totals below are plain fields
 * that restart at zero each request.
 */
using System.Data;

public partial class ReportAbsenteeism
{
    protected DataTable dtReportAbsenteeism
    {
        get { return (DataTable)Session["dtReportAbsenteeism"]; }
        set { Session["dtReportAbsenteeism"] = value; }
    }

    protected double totalMinHoursDouble;
    protected double totalFault;
    protected double totalDelays;
    protected double totalAbs;
    protected double totalAbsences;
    protected double totalAbsenteeism;
    protected int totalAbsenteeismCount;
}
