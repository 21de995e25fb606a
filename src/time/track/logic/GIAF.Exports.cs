using System;
using System.Data;
using System.Globalization;

namespace time.track.logic
{
    /// <summary>
    /// The GIAF absences export: the rows use the Primavera layout the GIAF page builds
    /// (HorasFaltas, Funcionario, Data, Codigo, Duracao, Horas, Sub.Alimentacao, Sub.Turno,
    /// ExcluiEstatisticas, ExcluiProcessamento): "H" rows for extra hours by type, "F" rows for
    /// approved absences by reason, the duration in hours.
    /// </summary>
    public partial class GIAF
    {
        public DataTable GetAbsencesAndExtraHours(string idEmployee, DateTime startDate, DateTime endDate)
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("HorasFaltas", typeof(string));
            dtResult.Columns.Add("Funcionario", typeof(string));
            dtResult.Columns.Add("Data", typeof(string));
            dtResult.Columns.Add("Codigo", typeof(string));
            dtResult.Columns.Add("Duracao", typeof(string));
            dtResult.Columns.Add("Horas", typeof(string));
            dtResult.Columns.Add("Sub.Alimentacao", typeof(string));
            dtResult.Columns.Add("Sub.Turno", typeof(string));
            dtResult.Columns.Add("ExcluiEstatisticas", typeof(string));
            dtResult.Columns.Add("ExcluiProcessamento", typeof(string));

            DataTable dtExtraHours = _logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, startDate, endDate);
            foreach (DataRow row in dtExtraHours.Rows)
            {
                dtResult.Rows.Add("H", EmployeeNumber(row), Convert.ToDateTime(row["date"]).ToString("dd-MM-yyyy"), row["code"].ToString(),
                    Convert.ToDouble(row["quantity"]).ToString("0.00", CultureInfo.InvariantCulture), "1", "0", "0", "0", "0");
            }

            DataTable dtAbsences = _logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, startDate, endDate, true);
            foreach (DataRow row in dtAbsences.Rows)
            {
                double hours = Convert.ToInt32(row["hours"]) + Convert.ToInt32(row["minutes"]) / 60.0;
                dtResult.Rows.Add("F", EmployeeNumber(row), Convert.ToDateTime(row["startDate"]).ToString("dd-MM-yyyy"), row["code"].ToString(),
                    hours.ToString("0.00", CultureInfo.InvariantCulture), "1", "0", "0", "0", "0");
            }
            return dtResult;
        }

        /// <summary>The same file as the Primavera export: one line per row, fields separated by ';'.</summary>
        public void GenerateFileAbsencesAndExtraHours(string path, DataTable dt)
        {
            new Primavera().generateFile(dt, path);
        }

        private static string EmployeeNumber(DataRow row)
        {
            // The payroll number is preferred; the internal number stands in when it is blank.
            string number = row["rhEmployeeNumber"].ToString().Trim();
            return number != "" ? number : row["number"].ToString();
        }
    }
}
