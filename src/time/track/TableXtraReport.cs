using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.XtraReports.UI;
using time.track.logic;

namespace time.track
{
    /// <summary>
    /// The layout the report classes share: a report header with the title and the lines the page
    /// hands over (period, company, totals, one line per row of a side table), the column names of
    /// the data, and a detail band with one label per column bound to it.
    /// </summary>
    public abstract class TableXtraReport : XtraReport
    {
        protected readonly Logic _logic;
        private readonly string defaultTitle;

        protected TableXtraReport(Logic logic, string title)
        {
            _logic = logic;
            defaultTitle = title;
        }

        /// <summary>
        /// An empty title keeps the report's own. A header item that is a DataTable gives its column
        /// names and then one line per row; a dictionary gives one line of its values by key.
        /// </summary>
        protected void Layout(string title, DataTable data, params object[] header)
        {
            ReportHeaderBand reportHeader = new ReportHeaderBand();
            reportHeader.Controls.Add(new XRLabel { Text = string.IsNullOrEmpty(title) ? defaultTitle : title });
            foreach (object item in header)
            {
                if (item is DataTable table)
                {
                    reportHeader.Controls.Add(new XRLabel { Text = Line(table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)) });
                    foreach (DataRow row in table.Rows)
                    {
                        reportHeader.Controls.Add(new XRLabel { Text = Line(row.ItemArray) });
                    }
                }
                else if (item is IDictionary dictionary)
                {
                    // Days of the week are keyed by DayOfWeek: they go Monday first, as the week's columns do.
                    reportHeader.Controls.Add(new XRLabel { Text = Line(dictionary.Keys.Cast<object>().OrderBy(k => k is DayOfWeek day ? (object)(((int)day + 6) % 7) : k).Select(k => dictionary[k])) });
                }
                else if (item != null && item.ToString() != "")
                {
                    reportHeader.Controls.Add(new XRLabel { Text = item.ToString() });
                }
            }

            DetailBand detail = new DetailBand();
            if (data != null)
            {
                // A column of type object holds the page's own lookup (a week's day codes), not a value to print.
                var columns = data.Columns.Cast<DataColumn>().Where(c => c.DataType != typeof(object)).ToList();
                reportHeader.Controls.Add(new XRLabel { Text = Line(columns.Select(c => c.ColumnName)) });
                foreach (DataColumn column in columns)
                {
                    XRLabel label = new XRLabel();
                    label.DataBindings.Add("Text", null, column.ColumnName);
                    detail.Controls.Add(label);
                }
            }
            Bands.Add(reportHeader);
            Bands.Add(detail);
            DataSource = data;
        }

        protected static string Period(DateTime start, DateTime stop)
        {
            return start.ToString("dd-MM-yyyy") + " - " + stop.ToString("dd-MM-yyyy");
        }

        /// <summary>
        /// One column per public property of T, one row per item.
        /// </summary>
        protected static DataTable ToTable<T>(IEnumerable<T> items)
        {
            DataTable table = new DataTable();
            var properties = typeof(T).GetProperties();
            foreach (var property in properties)
            {
                table.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            }
            foreach (T item in items ?? Enumerable.Empty<T>())
            {
                table.Rows.Add(properties.Select(p => p.GetValue(item) ?? DBNull.Value).ToArray());
            }
            return table;
        }

        private static string Line(IEnumerable values)
        {
            return string.Join(" | ", values.Cast<object>());
        }
    }
}
