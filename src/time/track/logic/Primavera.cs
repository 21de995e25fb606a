using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace time.track.logic
{
    /// <summary>
    /// Writes the Primavera (and Wintouch) integration file from the table the export pages build:
    /// HorasFaltas, Funcionario, Data, Codigo, Duracao, Horas, Subs.Alimentacao, Subs.Turno,
    /// ExcluiEstatisticas, ExcluiProcessamento.
    /// </summary>
    public class Primavera
    {
        /// <summary>
        /// One line per row, the fields in the table's order separated by ';', the date as
        /// dd-MM-yyyy. lateCode and oneOffExport are the export service's: a one-off export from a
        /// page passes no late code, so its lines are the table's rows as they are.
        /// </summary>
        public void generateFile(DataTable dt, string path, string lateCode = "", bool oneOffExport = false)
        {
            using (StreamWriter writer = new StreamWriter(path, false, Encoding.UTF8))
            {
                foreach (DataRow row in dt.Rows)
                {
                    writer.WriteLine(string.Join(";", dt.Columns.Cast<DataColumn>().Select(x => x.ColumnName == "Data" ? DateText(row[x]) : row[x].ToString())));
                }
            }
        }

        private static string DateText(object value)
        {
            DateTime date;
            if (value is DateTime)
                return ((DateTime)value).ToString("dd-MM-yyyy");
            // A text already in the file's layout stays as it is (read by the culture, 11-03 would turn into 3 November).
            if (DateTime.TryParseExact(value.ToString(), "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return value.ToString();
            if (DateTime.TryParse(value.ToString(), out date))
                return date.ToString("dd-MM-yyyy");
            return value.ToString();
        }
    }
}
