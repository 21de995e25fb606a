using System;
using System.Data;
using System.IO;
using System.Linq;
using time.track.logic.Dtos;

namespace time.track.logic
{
    /// <summary>
    /// Integration with GIAF. The employee file GIAF exports is a text file with one employee per
    /// line, fields separated by ';': number; name; admission date; exit date (empty when the
    /// employee is still in the company). Lines whose first field is not a number (the header) are
    /// skipped.
    /// </summary>
    public partial class GIAF
    {
        private readonly Logic _logic;

        public GIAF(Logic logic)
        {
            _logic = logic;
        }

        /// <summary>
        /// Reads the employee file into the table shown before the import. A line with fewer than
        /// four fields or a date that does not parse makes the file incoherent and throws.
        /// </summary>
        public DataTable ImportFileEmployees(string fileName)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("number", typeof(int));
            dt.Columns.Add("name", typeof(string));
            dt.Columns.Add("admissionDate", typeof(DateTime));
            dt.Columns.Add("exitDate", typeof(DateTime));

            foreach (string line in File.ReadAllLines(fileName))
            {
                string[] fields = line.Split(';');
                if (!int.TryParse(fields[0].Trim(), out int number))
                    continue;

                DateTime exitDate = fields[3].Trim() == "" ? new DateTime(2100, 12, 31) : Convert.ToDateTime(fields[3].Trim());
                dt.Rows.Add(number, fields[1].Trim(), Convert.ToDateTime(fields[2].Trim()), exitDate);
            }
            return dt;
        }

        /// <summary>
        /// Adds the employees whose number is new and updates name and dates of the others; an
        /// employee whose exit date has passed is saved disabled. Returns how many were saved.
        /// </summary>
        public int ImportDataTableEmployees(DataTable dt)
        {
            int count = 0;
            foreach (DataRow row in dt.Rows)
            {
                int number = Convert.ToInt32(row["number"]);
                DateTime exitDate = Convert.ToDateTime(row["exitDate"]);

                EmployeeDto employee = _logic.AuxiliarTables.Employees.FirstOrDefault(x => x.Number == number);
                bool isNew = employee == null;
                if (isNew)
                    employee = new EmployeeDto { Number = number };

                employee.Name = row["name"].ToString();
                employee.JoinDateDecrypt = Convert.ToDateTime(row["admissionDate"]);
                employee.ExitDateDecrypt = exitDate;
                employee.Enable = exitDate >= DateTime.Now;

                if (isNew ? _logic.Database.AddEmployeeDto(employee) : _logic.Database.UpdateEmployeeDto(employee))
                {
                    if (isNew)
                        _logic.AuxiliarTables.Employees.Add(employee);
                    count++;
                }
            }
            return count;
        }
    }
}
