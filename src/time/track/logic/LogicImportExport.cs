using ClosedXML.Excel;
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace time.track.logic
{
    /// <summary>
    /// The rows the PowerGest and CentralGest export pages show and the files they write: per
    /// employee and day, the late time, the extra hours by type and the absences by reason, each
    /// with its code.
    /// </summary>
    public class LogicImportExport
    {
        readonly Logic _logic;

        public LogicImportExport(Logic logic)
        {
            _logic = logic;
        }

        /// <summary>
        /// Rows number, name, date, code, description, hours; the three flags choose the late days
        /// (work resume), the extra hours and the approved absences of the period.
        /// </summary>
        public DataTable GetData(string idEmployee, DateTime startDate, DateTime endDate, bool late, bool extraHours, bool absences)
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("number", typeof(string));
            dtResult.Columns.Add("name", typeof(string));
            dtResult.Columns.Add("date", typeof(DateTime));
            dtResult.Columns.Add("code", typeof(string));
            dtResult.Columns.Add("description", typeof(string));
            dtResult.Columns.Add("hours", typeof(double));

            if (late)
            {
                DataTable dt = _logic.DbMethods.GetWorkResume(startDate, endDate, idEmployee);
                foreach (DataRow row in dt.Rows)
                {
                    if (!Convert.ToBoolean(row["late"]) || row["lateTime"] == DBNull.Value)
                        continue;
                    double hours = Convert.ToDateTime(row["lateTime"]).TimeOfDay.TotalHours;
                    if (hours > 0)
                        dtResult.Rows.Add(EmployeeNumber(row), row["name"].ToString(), Convert.ToDateTime(row["date"]).Date, "", "", Math.Round(hours, 2));
                }
            }
            if (extraHours)
            {
                DataTable dt = _logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployee, startDate, endDate);
                foreach (DataRow row in dt.Rows)
                {
                    dtResult.Rows.Add(EmployeeNumber(row), row["emplName"].ToString(), Convert.ToDateTime(row["date"]).Date, row["code"].ToString(), row["description"].ToString(), Convert.ToDouble(row["quantity"]));
                }
            }
            if (absences)
            {
                DataTable dt = _logic.DbMethods.GetEmployeeDatePeriodAbsencesAll(idEmployee, startDate, endDate, true);
                foreach (DataRow row in dt.Rows)
                {
                    double hours = Convert.ToInt32(row["hours"]) + Convert.ToInt32(row["minutes"]) / 60.0;
                    dtResult.Rows.Add(EmployeeNumber(row), row["name"].ToString(), Convert.ToDateTime(row["startDate"]).Date, row["code"].ToString(), row["reasonName"].ToString(), Math.Round(hours, 2));
                }
            }
            return dtResult;
        }

        /// <summary>PowerGest text file: one line per row, fields separated by ';', date dd-MM-yyyy, hours with two decimals.</summary>
        public void GenerateFilePowerGest(string path, DataTable dt)
        {
            using (StreamWriter writer = new StreamWriter(path, false, Encoding.UTF8))
            {
                foreach (DataRow row in dt.Rows)
                {
                    writer.WriteLine(string.Join(";", row.ItemArray.Select(ValueToText)));
                }
            }
        }

        /// <summary>CentralGest workbook: the table as one sheet, the column names in the first row.</summary>
        public void GenerateFileCentralGest(string path, DataTable dt)
        {
            using (XLWorkbook workbook = new XLWorkbook())
            {
                workbook.Worksheets.Add(dt, "CentralGest");
                workbook.Worksheet(1).Columns().AdjustToContents();
                workbook.SaveAs(path);
            }
        }

        private static string EmployeeNumber(DataRow row)
        {
            // The payroll number is preferred; the internal number stands in when it is blank.
            string number = row["rhEmployeeNumber"].ToString().Trim();
            return number != "" ? number : row["number"].ToString();
        }

        private static string ValueToText(object value)
        {
            if (value is DateTime)
                return ((DateTime)value).ToString("dd-MM-yyyy");
            if (value is double)
                return ((double)value).ToString("0.00", CultureInfo.InvariantCulture);
            return Convert.ToString(value);
        }
    }
}
