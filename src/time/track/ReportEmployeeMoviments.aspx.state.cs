/*
 * Keeps an employee id as a plain field, which lasts one request only.
 */
namespace time.track
{
    public partial class ReportEmployeeMoviments
    {
        protected string idLastEmployee;
    }
}
