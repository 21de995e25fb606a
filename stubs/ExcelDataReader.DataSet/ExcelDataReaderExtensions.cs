// Stands in for the ExcelDataReader.DataSet package (not served here): AsDataSet() reads every
// worksheet of an ExcelDataReader reader into a DataSet, one table per sheet named after it, with
// no header row: the columns are Column0, Column1, ... and every sheet row is a table row.
using System;
using System.Data;

namespace ExcelDataReader
{
    public static class ExcelDataReaderExtensions
    {
        public static DataSet AsDataSet(this IExcelDataReader reader)
        {
            DataSet dataSet = new DataSet();
            reader.Reset();
            do
            {
                DataTable table = new DataTable(reader.Name);
                while (reader.Read())
                {
                    while (table.Columns.Count < reader.FieldCount)
                        table.Columns.Add("Column" + table.Columns.Count, typeof(object));

                    object[] values = new object[table.Columns.Count];
                    for (int i = 0; i < reader.FieldCount; i++)
                        values[i] = reader.GetValue(i) ?? DBNull.Value;
                    for (int i = reader.FieldCount; i < values.Length; i++)
                        values[i] = DBNull.Value;
                    table.Rows.Add(values);
                }
                dataSet.Tables.Add(table);
            }
            while (reader.NextResult());
            return dataSet;
        }
    }
}
