/*
 * Exports the visible rows of a DevExpress grid found near this control as a PDF or Excel
 * download. Each button handler builds a DataTable from the grid and names the file after the page
 * title. It then passes both to the hosting page's download methods, and logs any exception
 * instead of rethrowing it. The table is built in two passes over the same visible, non-ignored
 * columns. Both passes must name columns the same way so that cell values land in the columns
 * created in the first pass. A separate helper copies a table into all-string columns under
 * localized headers and drops id-like columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public class GenericExport : System.Web.UI.UserControl
{
    protected System.Web.UI.WebControls.ImageButton ImageButtonPDF;
    protected System.Web.UI.WebControls.ImageButton ImageButtonXLS;

    /// <summary>
    /// Grid columns whose Name appears here are left out of exports; TranslateColumns also checks
    /// table column names against this list.
    /// </summary>
    private static readonly List<string> IgnoredColumns = new List<string>
        {
            "delete"
        };

    // Mapeamento de tipos de coluna para tipos específicos
    private static readonly Dictionary<string, Type> ColumnTypeMappings = new()
        {
            { "number", typeof(int) },
            { "date", typeof(DateTime) },
            { "hour", typeof(TimeSpan) }
        };

    // Dicionário de traduções de colunas utilizando Lazy<Dictionary<string, string>>
    private static readonly Lazy<Dictionary<string, string>> LazyColumnTranslations = new(() =>
        new Dictionary<string, string>
        {
            { "number", Resx.Number },
            { "name", Resx.Name },
            { "date", Resx.Date },
            { "hour", Resx.Hour },
            { "mtName", Resx.Type },
            { "justification", Resx.Observations },
            { "deviceName", Resx.Device },
            { "coordinates", Resx.Coordinates },
        });

    /// <summary>
    /// Reading this forces the lazy dictionary, so the Resx strings are read once, under whatever
    /// culture is current at first access, and the same values are returned afterwards.
    /// </summary>
    private static Dictionary<string, string> ColumnTranslations => LazyColumnTranslations.Value;


    protected void Page_Load(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Maps a type tag to a column type, and any other tag gives string. For example, "datetime"
    /// gives DateTime, but "Date" gives string because the comparison is case-sensitive.
    /// </summary>
    private static Type GetColumnType(string typeInfo)
    {
        if (typeInfo == "int") return typeof(int);
        if (typeInfo == "decimal") return typeof(decimal);
        if (typeInfo == "datetime") return typeof(DateTime);
        if (typeInfo == "timespan") return typeof(TimeSpan);
        return typeof(string);
    }

    /// <summary>
    /// Returns a table with one column per visible data column not in IgnoredColumns and one row
    /// per visible grid row, or an empty table when no grid is found.
    /// </summary>
    private DataTable GetVisibleDataFromGrid()
    {
        var result = new DataTable();

        // Looks first for a control with this ID directly in the parent's naming container, then
        // falls back to the first grid of any ID anywhere under the parent.
        if (Parent.FindControl("ASPxGridView1") is not ASPxGridView gridView)
        {
            // Se o componente não estiver no sub controle .ASCX, tentamos no NamingContainer de maneira recursiva
            gridView = FindControlRecursive(Parent, typeof(ASPxGridView)) as ASPxGridView;
        }

        if (gridView != null)
        {
            // Counts how often each header name has been used so that repeats get a numeric
            // suffix: captions Hours, Hours, Hours become Hours, Hours2, Hours3.
            var usedColumnNames = new Dictionary<string, int>();

            foreach (var col in gridView.Columns)
            {
                if (col is GridViewDataColumn dataColumn && dataColumn.Visible && !IgnoredColumns.Contains(dataColumn.Name))
                {
                    // Caption wins over FieldName; an empty caption falls back to the bound field.
                    string columnName = !string.IsNullOrEmpty(dataColumn.Caption) ? dataColumn.Caption : dataColumn.FieldName;

                    if (usedColumnNames.ContainsKey(columnName))
                    {
                        usedColumnNames[columnName]++;
                        columnName += usedColumnNames[columnName].ToString();
                    }
                    else
                    {
                        usedColumnNames[columnName] = 1;
                    }

                    // The column's edit-form caption is read as the type tag for GetColumnType;
                    // without one, the column is typed as string.
                    string typeInfo = dataColumn.EditFormSettings.Caption ?? "string";
                    result.Columns.Add(columnName, GetColumnType(typeInfo));
                }
            }

            // Row indices are the grid's visible indices, so rows removed by the grid's filter are
            // not exported.
            for (int m = 0; m < gridView.VisibleRowCount; m++)
            {
                var row = result.NewRow();
                // Resetting the counter replays the naming from the first pass, so each value
                // lands in the column created for it.
                usedColumnNames.Clear();

                foreach (var col in gridView.Columns)
                {
                    if (col is GridViewDataColumn dataColumn && dataColumn.Visible && !IgnoredColumns.Contains(dataColumn.Name))
                    {
                        string columnName = !string.IsNullOrEmpty(dataColumn.Caption) ? dataColumn.Caption : dataColumn.FieldName;

                        if (usedColumnNames.ContainsKey(columnName))
                        {
                            usedColumnNames[columnName]++;
                            columnName += usedColumnNames[columnName].ToString();
                        }
                        else
                        {
                            usedColumnNames[columnName] = 1;
                        }

                        // Values are read by FieldName, so two columns bound to the same field
                        // receive the same value.
                        var cellValue = gridView.GetRowValues(m, dataColumn.FieldName);
                        if (cellValue != null && result.Columns.Contains(columnName))
                        {
                            Type columnType = result.Columns[columnName].DataType;
                            // Converts to the column's declared type; a value that cannot be
                            // converted throws, which aborts the whole export in the click
                            // handlers.
                            cellValue = Convert.ChangeType(cellValue, columnType);
                        }
                        // Null grid values are stored as DBNull, since a DataRow cannot hold a CLR
                        // null.
                        row[columnName] = cellValue ?? DBNull.Value;
                    }
                }
                result.Rows.Add(row);
            }
        }

        return result;
    }

    /// <summary>
    /// Método recursivo para procurar o controle `ASPxGridView` no e dentro dos controles filhos do controle pai.
    /// </summary>
    private Control FindControlRecursive(Control parent, Type controlType)
    {
        // Depth-first, pre-order search: a child is tested before its descendants and before later
        // siblings, and the first match wins. IsAssignableFrom also accepts subclasses, and the
        // method returns null when nothing matches.
        foreach (Control child in parent.Controls)
        {
            if (controlType.IsAssignableFrom(child.GetType()))
            {
                return child;
            }
            var found = FindControlRecursive(child, controlType);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Método para obter o valor do título comúm aos dois tipos de exportação.
    /// </summary>
    protected string GetTitle()
    {
        // Order of precedence: non-blank title label text, then the page title, then the localized
        // default. Both texts are trimmed.
        if (Parent.FindControl("ASPxLabelTitle") is Label titleLabel && !string.IsNullOrWhiteSpace(titleLabel.Text))
        {
            return titleLabel.Text.Trim();
        }

        if (!string.IsNullOrWhiteSpace(Page.Title))
        {
            return Page.Title.Trim();
        }

        return Resx.File;
    }

    protected void ImageButtonPDF_Click1(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        try
        {
            var dataTable = GetVisibleDataFromGrid();
            // An empty grid produces no download and no message.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                // The title is used as-is for the file name, with only the extension appended.
                string fileName = GetTitle() + ".pdf";
                ((BasePageExtended)Page).DownloadPdfFile(fileName, dataTable);
            }
        }
        catch (Exception exception)
        {
            // Any failure is logged and the request continues without a file. This includes a
            // conversion error or a host page that is not a BasePageExtended.
            Log.Error("Error exporting Excel file.", exception);
        }
    }


    protected void ImageButtonXLS_Click1(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        try
        {
            var dataTable = GetVisibleDataFromGrid();
            // Same flow as the PDF handler, ending in the Excel download.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                string fileName = GetTitle() + ".xlsx";
                ((BasePageExtended)Page).DownloadExcelFile(fileName, dataTable);
            }
        }
        catch (Exception exception)
        {
            Log.Error("Error exporting Excel file.", exception);
        }
    }

    /// <summary>
    /// Returns a copy of originalTable with every column typed string and headers renamed through
    /// ColumnTranslations. For example, mtName becomes the localized Type text.
    /// </summary>
    private DataTable TranslateColumns(DataTable originalTable)
    {
        var translatedTable = new DataTable();

        // Translate column names dynamically
        foreach (DataColumn column in originalTable.Columns)
        {
            // Skip ignored columns and internal IDs
            if (IgnoredColumns.Contains(column.ColumnName) || column.ColumnName.StartsWith("id", StringComparison.OrdinalIgnoreCase))
            {
                // Names starting with id in any case are dropped, such as idUsers or IDEmployee.
                continue;
            }

            // Translate column name if translation exists; otherwise, use the original name
            string translatedColumnName = ColumnTranslations.ContainsKey(column.ColumnName)
                ? ColumnTranslations[column.ColumnName]
                : column.ColumnName;

            // A translated name equal to another column's name makes Columns.Add throw a
            // DuplicateNameException.
            translatedTable.Columns.Add(translatedColumnName, typeof(string));
        }

        // Copy rows from the original table to the translated table
        foreach (DataRow row in originalTable.Rows)
        {
            DataRow newRow = translatedTable.NewRow();
            // The filter and translation repeat those of the header pass, so each value goes into
            // the column created for it.
            foreach (DataColumn column in originalTable.Columns)
            {
                // Skip ignored columns and internal IDs
                if (IgnoredColumns.Contains(column.ColumnName) || column.ColumnName.StartsWith("id", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // Translate column name for the new row
                string translatedColumnName = ColumnTranslations.ContainsKey(column.ColumnName)
                    ? ColumnTranslations[column.ColumnName]
                    : column.ColumnName;

                newRow[translatedColumnName] = row[column.ColumnName];
            }
            translatedTable.Rows.Add(newRow);
        }

        return translatedTable;
    }


}
