/*
 * Sets up a read-only dashboard page. After the access check, each request points the dashboard
 * control at a per-client folder of dashboard XML files. That folder is seeded from generic
 * templates the first time it is created. The request then registers a fixed set of SQL data
 * sources, each selecting every column of one table. All of these data sources name the connection
 * "timeConnectionString", which CustomConnectionStringsProvider resolves by splitting the
 * application's own connection string into server, database and credentials. Breadcrumb and menu
 * setup runs only on the first load, while dashboard configuration runs on every request,
 * callbacks included.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using DevExpress.DashboardWeb;
using DevExpress.DashboardCommon;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.DataAccess.Sql;
using DevExpress.DataAccess.Web;
using System.IO;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Security.Policy;

namespace time.track.portal
{
    public partial class DashboardBI : BasePageExtended
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            // Returning here skips all dashboard configuration, so a request that fails the check
            // never gets storage or data sources attached.
            if (!ValidateUserAccess())
            {
                return; //For Not Logged Users
            }

            // Breadcrumb and menu state are set only on the first GET; dashboard callbacks and
            // postbacks skip this step.
            if (!IsCallback && !IsPostBack)
            {
                loadLanguageResources();
            }

            // Runs on every request, callbacks included, because storage, connection provider and
            // data-source storage are set on this request's control instance, and a callback from
            // the dashboard needs them again.
            ConfigureDashboard();
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText("Dashboard avançado", "");
            SetActiveMenuItems("DashboardBI", "DashboardBI");
        }

        /// <summary>
        /// Copies each *.xml file from GenericTemplates into the given folder, overwriting files
        /// with the same name; files with other extensions are not copied. It is called only right
        /// after the folder has been created.
        /// </summary>
        private void CopyGenericTemplatesToClientFolder(string clientTemplatePath)
        {
            string[] files = Directory.GetFiles(Server.MapPath("~/DashboardBI/GenericTemplates/"), "*.xml");
            foreach (string filePath in files)
            {
                string destFilePath = Path.Combine(clientTemplatePath, Path.GetFileName(filePath));
                File.Copy(filePath, destFilePath, true);
            }
        }

        private void ConfigureDashboard()
        {
            // Specify the location where Dashboard Designer stores dashboards.
            // Note that the dashboard storage folder must allow modification.
            string clientTemplatePath;
            // A null or empty ClientId uses the shared ClientTemplates root; otherwise each client
            // gets its own subfolder, e.g. ClientId "A1" maps to
            // ~/DashboardBI/ClientTemplates/A1/.
            if (string.IsNullOrEmpty(TimeTrackLogic.Logic.ClientId))
            {
                clientTemplatePath = Server.MapPath("~/DashboardBI/ClientTemplates/");

            }
            else
            {
                clientTemplatePath = Server.MapPath("~/DashboardBI/ClientTemplates/" + TimeTrackLogic.Logic.ClientId + "/");
            }
            // Seeding happens only when the folder is missing. An existing folder keeps its files
            // even if the generic templates change later, and a template deleted from it is not
            // restored. If copying fails after the directory is created, later requests find the
            // folder and do not retry.
            if (!Directory.Exists(clientTemplatePath))
            {
                Directory.CreateDirectory(clientTemplatePath);
                this.CopyGenericTemplatesToClientFolder(clientTemplatePath);
            }
            // The file storage serves dashboards from the chosen folder, so each client sees only
            // the XML files in its own folder.
            var dashboardFileStorage = new DevExpress.DashboardWeb.DashboardFileStorage(clientTemplatePath);
            ASPxDashboard1.SetDashboardStorage(dashboardFileStorage);

            // Custom SQL is disabled here, and Viewer mode below removes the designer, so users
            // can only open the stored dashboards against the queries defined in this method.
            ASPxDashboard1.AllowExecutingCustomSql = false;

            ASPxDashboard1.EnableCustomSql = false;

            ASPxDashboard1.WorkingMode = DevExpress.DashboardWeb.WorkingMode.Viewer;


            // Register the connection string for the Dashboard Designer's data wizard.
            ASPxDashboard1.SetConnectionStringsProvider(new CustomConnectionStringsProvider(TimeTrackLogic.Logic.Database.ConnectionString));
            // A storage that holds predefined queries for all the dashboard data sources.
            var dataSourceInMemoryStorage = new DataSourceInMemoryStorage();
            // The first argument is the display name; the second is a connection name that must
            // match the key offered by CustomConnectionStringsProvider, or
            // GetDataConnectionParameters throws when the connection is resolved.
            var dashboardMovementsSqlDataSource = new DashboardSqlDataSource("Movimentos", "timeConnectionString");
            // Selects all columns of DashboardMovements, newest Date first; the query is given the
            // same name as its data source.
            SelectQuery dashboardMovementsQuery =
                    SelectQueryFluentBuilder.
                        AddTable("DashboardMovements").
                        SelectAllColumnsFromTable().
                        SortBy("Date", ListSortDirection.Descending).
                        Build("Movimentos");

            dashboardMovementsSqlDataSource.Queries.Add(dashboardMovementsQuery);

            // The data source is serialized to XML and stored under the key
            // "sqlDashboardMovements"; each data source gets its own key.
            dataSourceInMemoryStorage.RegisterDataSource("sqlDashboardMovements", dashboardMovementsSqlDataSource.SaveToXml());

            // The remaining data sources follow the same pattern: one table, all columns, no sort
            // order.
            var dashboardZoneMovementsSqlDataSource = new DashboardSqlDataSource("Zona dos movimentos", "timeConnectionString");
            SelectQuery dashboardZoneMovementsQuery =
                    SelectQueryFluentBuilder.
                        AddTable("DashboardZoneMovements").
                        SelectAllColumnsFromTable().
                        Build("Zona dos movimentos");
            dashboardZoneMovementsSqlDataSource.Queries.Add(dashboardZoneMovementsQuery);
            dataSourceInMemoryStorage.RegisterDataSource("sqlDashboardZoneMovements", dashboardZoneMovementsSqlDataSource.SaveToXml());

            var dashboardStatisticsSqlDataSource = new DashboardSqlDataSource("Estatísticas", "timeConnectionString");
            SelectQuery dashboardDataStatisticsQuery =
                    SelectQueryFluentBuilder.
                        AddTable("DashboardStatistics").
                        SelectAllColumnsFromTable().
                        Build("Estatísticas");
            dashboardStatisticsSqlDataSource.Queries.Add(dashboardDataStatisticsQuery);
            dataSourceInMemoryStorage.RegisterDataSource("sqlDashboardStatistics", dashboardStatisticsSqlDataSource.SaveToXml());

            var dashboardWarningsSqlDataSource = new DashboardSqlDataSource("Avisos", "timeConnectionString");
            SelectQuery dashboardWarningsQuery =
                    SelectQueryFluentBuilder.
                        AddTable("DashboardWarnings").
                        SelectAllColumnsFromTable().
                        Build("Avisos");
            dashboardWarningsSqlDataSource.Queries.Add(dashboardWarningsQuery);
            dataSourceInMemoryStorage.RegisterDataSource("sqlDashboardWarnings", dashboardWarningsSqlDataSource.SaveToXml());

            var dashboardCommunicationsSqlDataSource = new DashboardSqlDataSource("Comunicações", "timeConnectionString");
            SelectQuery dashboardCommunicationsQuery =
                    SelectQueryFluentBuilder.
                        AddTable("DashboardCommunications").
                        SelectAllColumnsFromTable().
                        Build("Comunicações");
            dashboardCommunicationsSqlDataSource.Queries.Add(dashboardCommunicationsQuery);
            dataSourceInMemoryStorage.RegisterDataSource("sqlDashboardCommunications", dashboardCommunicationsSqlDataSource.SaveToXml());

            var dashboardDevicesSqlDataSource = new DashboardSqlDataSource("Terminais", "timeConnectionString");
            SelectQuery dashboardDevicesQuery =
                    SelectQueryFluentBuilder.
                        AddTable("Devices").
                        SelectAllColumnsFromTable().
                        Build("Terminais");
            dashboardDevicesSqlDataSource.Queries.Add(dashboardDevicesQuery);
            dataSourceInMemoryStorage.RegisterDataSource("sqlDashboardDevices", dashboardDevicesSqlDataSource.SaveToXml());

            var dashboardOccupationDeviceSqlDataSource = new DashboardSqlDataSource("Ocupação Terminais", "timeConnectionString");
            SelectQuery dashboardOccupationDeviceQuery =
                    SelectQueryFluentBuilder.
                        AddTable("DashboardOccupationDevice").
                        SelectAllColumnsFromTable().
                        Build("Ocupação Terminais");
            dashboardOccupationDeviceSqlDataSource.Queries.Add(dashboardOccupationDeviceQuery);
            dataSourceInMemoryStorage.RegisterDataSource("sqlDashboardOccupationDevice", dashboardOccupationDeviceSqlDataSource.SaveToXml());

            var dashboardOccupationZoneSqlDataSource = new DashboardSqlDataSource("Ocupação Zonas", "timeConnectionString");
            SelectQuery dashboardOccupationZoneQuery =
                    SelectQueryFluentBuilder.
                        AddTable("DashboardOccupationZone").
                        SelectAllColumnsFromTable().
                        Build("Ocupação Zonas");
            dashboardOccupationZoneSqlDataSource.Queries.Add(dashboardOccupationZoneQuery);
            dataSourceInMemoryStorage.RegisterDataSource("sqlDashboardOccupationZone", dashboardOccupationZoneSqlDataSource.SaveToXml());

            // This source has no queries and carries only the connection.
            var sqlDataSource = new DashboardSqlDataSource("Base de dados", "timeConnectionString");
            dataSourceInMemoryStorage.RegisterDataSource("sqlDataSource", sqlDataSource.SaveToXml());

            // Register the data source storage.
            ASPxDashboard1.SetDataSourceStorage(dataSourceInMemoryStorage);

        }



    }

    /// <summary>
    /// Supplies the dashboard's data source wizard with a single named connection built from the
    /// connection string passed to the constructor.
    /// </summary>
    public class CustomConnectionStringsProvider : IDataSourceWizardConnectionStringsProvider
    {
        /// <summary>
        /// Full SQL Server connection string; it is parsed only when the "timeConnectionString"
        /// name is requested.
        /// </summary>
        private readonly string _connectionString;

        public CustomConnectionStringsProvider(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Only this one name is offered to the wizard, with a Portuguese caption.
        /// </summary>
        public Dictionary<string, string> GetConnectionDescriptions() => new Dictionary<string, string> {
        { "timeConnectionString", "Ligação base de dados" }
    };

        public DataConnectionParametersBase GetDataConnectionParameters(string name)
        {
            if (name == "timeConnectionString")
            {
                var builder = new SqlConnectionStringBuilder(_connectionString);
                // Only server, database, user ID and password are taken from the parsed string,
                // and SQL Server authentication is always used, whatever other options the
                // connection string holds.
                return new MsSqlConnectionParameters(builder.DataSource, builder.InitialCatalog, builder.UserID, builder.Password, MsSqlAuthorizationType.SqlServer);
            }
            // Any name other than "timeConnectionString" raises an exception instead of returning
            // null.
            throw new Exception("Connection string não encontrada.");
        }
    }
}
