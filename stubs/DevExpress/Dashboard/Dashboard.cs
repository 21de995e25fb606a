// Stand-in for DevExpress Dashboard and Data Access (DevExpress.DashboardWeb, DevExpress.DashboardCommon,
// DevExpress.DataAccess.*) and DevExpress.Utils.Controls.ImageHelper.
// The SQL data sources describe their queries as XML; the dashboard control lists the dashboards
// of its storage and the data sources registered for it (it has no designer or viewer of its own).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.DataAccess.Sql;
using DevExpress.DataAccess.Web;

namespace DevExpress.DataAccess.Sql
{
    public class SelectQuery
    {
        public string Name { get; set; } = "";
        public string TableName { get; internal set; } = "";
        internal List<KeyValuePair<string, ListSortDirection>> Sorting = new List<KeyValuePair<string, ListSortDirection>>();

        internal XElement ToXml() =>
            new XElement("Query", new XAttribute("Type", "SelectQuery"), new XAttribute("Name", Name),
                new XElement("Tables", new XElement("Table", new XAttribute("Name", TableName))),
                new XElement("Columns", new XElement("AllColumns", new XAttribute("Table", TableName))),
                new XElement("Sorting", Sorting.Select(s => new XElement("Column", new XAttribute("Table", TableName), new XAttribute("Name", s.Key), new XAttribute("Descending", s.Value == ListSortDirection.Descending)))));
    }

    // Builds a query over one table: all its columns, optionally sorted.
    public class SelectQueryFluentBuilder
    {
        private readonly SelectQuery query = new SelectQuery();

        public static SelectQueryFluentBuilder AddTable(string tableName) { var b = new SelectQueryFluentBuilder(); b.query.TableName = tableName; return b; }
        public SelectQueryFluentBuilder SelectAllColumnsFromTable() => this;
        public SelectQueryFluentBuilder SortBy(string columnName, ListSortDirection direction) { query.Sorting.Add(new KeyValuePair<string, ListSortDirection>(columnName, direction)); return this; }
        public SelectQuery Build(string queryName) { query.Name = queryName; return query; }
    }
}

namespace DevExpress.DataAccess.ConnectionParameters
{
    public enum MsSqlAuthorizationType { Windows, SqlServer }

    public abstract class DataConnectionParametersBase { }

    public class MsSqlConnectionParameters : DataConnectionParametersBase
    {
        public MsSqlConnectionParameters(string serverName, string databaseName, string userName, string password, MsSqlAuthorizationType authorizationType)
        {
            ServerName = serverName;
            DatabaseName = databaseName;
            UserName = userName;
            Password = password;
            AuthorizationType = authorizationType;
        }

        public string ServerName { get; }
        public string DatabaseName { get; }
        public string UserName { get; }
        public string Password { get; }
        public MsSqlAuthorizationType AuthorizationType { get; }
    }
}

namespace DevExpress.DataAccess.Web
{
    public interface IDataSourceWizardConnectionStringsProvider
    {
        Dictionary<string, string> GetConnectionDescriptions();
        DataConnectionParametersBase GetDataConnectionParameters(string name);
    }
}

namespace DevExpress.DashboardCommon
{
    public class DashboardSqlDataSource
    {
        public DashboardSqlDataSource(string name, string connectionName) { Name = name; ConnectionName = connectionName; }

        public string Name { get; }
        public string ConnectionName { get; }
        public List<SelectQuery> Queries { get; } = new List<SelectQuery>();

        public XElement SaveToXml() =>
            new XElement("SqlDataSource", new XAttribute("Name", Name),
                new XElement("Connection", new XAttribute("Name", ConnectionName)),
                Queries.Select(q => q.ToXml()));
    }
}

namespace DevExpress.DashboardWeb
{
    public enum WorkingMode { Designer, Viewer, ViewerOnly }

    public class DashboardFileStorage
    {
        public DashboardFileStorage(string workingDirectory) { WorkingDirectory = workingDirectory; }
        public string WorkingDirectory { get; }
        internal IEnumerable<string> DashboardIds => Directory.Exists(WorkingDirectory) ? Directory.GetFiles(WorkingDirectory, "*.xml").Select(Path.GetFileNameWithoutExtension) : Enumerable.Empty<string>();
    }

    public class DataSourceInMemoryStorage
    {
        internal readonly Dictionary<string, XElement> DataSources = new Dictionary<string, XElement>();
        public void RegisterDataSource(string dataSourceId, XElement dataSourceXml) => DataSources[dataSourceId] = dataSourceXml;
    }

    // Lists the dashboards in its storage and the registered data sources with their tables.
    public class ASPxDashboard : DevExpress.Web.ASPxWebControl
    {
        private DashboardFileStorage dashboardStorage;
        private DataSourceInMemoryStorage dataSourceStorage;
        private IDataSourceWizardConnectionStringsProvider connectionStringsProvider;

        public ASPxDashboard() : base(HtmlTextWriterTag.Div) { }

        /// <summary>
        /// These flags are only stored here; in DevExpress they decide whether the dashboard lets
        /// users write and run custom SQL queries.
        /// </summary>
        public bool AllowExecutingCustomSql { get; set; }
        public bool EnableCustomSql { get; set; }
        public WorkingMode WorkingMode { get; set; } = WorkingMode.Designer;

        public void SetDashboardStorage(DashboardFileStorage storage) => dashboardStorage = storage;
        public void SetDataSourceStorage(DataSourceInMemoryStorage storage) => dataSourceStorage = storage;
        public void SetConnectionStringsProvider(IDataSourceWizardConnectionStringsProvider provider) => connectionStringsProvider = provider;

        /// <summary>
        /// Renders two plain lists, one of dashboard ids and one of data sources with their tables.
        /// This is unlike DevExpress, whose ASPxDashboard renders the interactive dashboard
        /// designer or viewer chosen by WorkingMode.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (var id in dashboardStorage?.DashboardIds ?? Enumerable.Empty<string>())
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                writer.Write(Encode(id));
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (var source in dataSourceStorage?.DataSources ?? new Dictionary<string, XElement>())
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                writer.Write(Encode((string)source.Value.Attribute("Name") + ": " + string.Join(", ", source.Value.Descendants("Table").Select(t => (string)t.Attribute("Name")))));
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }
}

namespace DevExpress.Utils.Controls
{
    public static class ImageHelper
    {
        // Loads the image into memory, so the file is not kept open.
        public static Image LoadImageFromFileEx(string fileName)
        {
            using (var stream = new MemoryStream(File.ReadAllBytes(fileName)))
            using (var image = Image.FromStream(stream))
                return new Bitmap(image);
        }
    }
}
