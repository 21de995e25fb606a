/*
 * Builds the object list for a temperature dashboard. GetTable loads temperature records according
 * to the user's role. buildDataSourceMoviments then turns each row into one object string with a
 * red or green icon chosen by the elevated flag, plus the date, hour, temperature and device. Any
 * building error leaves the result empty and is logged.
 */
using System;
using System.Data;
using System.Web.UI;
using time.track.utils;

namespace time.track_portal.Temperature
{
    public partial class DashTemperatureSource : BasePageExtended
    {
        protected string _result;
        /// <summary>
        /// Comma-joined object literals without surrounding brackets. The value is empty on no rows
        /// or on error.
        /// </summary>
        protected string dataSourceMoviments;
        /// <summary>
        /// Set per row, so after the loop it keeps the last row's class.
        /// </summary>
        protected string classDivMovimentType;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                loadLanguageResources();
                updateGraphs();
            }
            catch (Exception ex)
            {
                Shared.Log.Error("PageLoad error: " + ex.Message, ex);
            }
        }

        private void loadLanguageResources()
        {

        }

        public void updateGraphs()
        {
            try
            {
                buildDataSourceMoviments();
            }
            catch (Exception ex)
            {
                dataSourceMoviments = "";
                Shared.Log.Error("buildDataSourceMoviments error: " + ex.Message, ex);
            }

            Shared.Log.Debug("dataSourceMoviments: " + dataSourceMoviments);
        }

        public void buildDataSourceMoviments()
        {
            dataSourceMoviments = string.Empty;

            DataTable dt = GetTable();

            if (dt != null)
            {
                for (int i = 0; (i <= (dt.Rows.Count - 1)); i++)
                {
                    if (i != 0)
                    {
                        dataSourceMoviments += ", ";
                    }

                    string sEmployeeClass;
                    string sImageMovimentType;

                    // The elevated column must convert to a boolean. A DBNull value throws here,
                    // and updateGraphs then empties the whole result.
                    if (Convert.ToBoolean(dt.Rows[i]["elevated"]) == true)
                    {
                        // estado de alerta
                        sImageMovimentType = "../images/image_moviment_type_red_temperature.png";
                        classDivMovimentType = "divMovimentTypeRed";
                        sEmployeeClass = "red";
                    }
                    else
                    {
                        // normal
                        sImageMovimentType = "../images/image_moviment_type_green_temperature.png";
                        classDivMovimentType = "divMovimentType";
                        sEmployeeClass = "green";
                    }

                    DateTime date = Convert.ToDateTime(dt.Rows[i]["date"]);
                    string dateToLongDateStr = date.ToString("yyyy-MM-dd");
                    string dateToTimeStr = date.ToString("HH:mm");

                    // The temperature is written with the row value's ToString, so its decimal
                    // separator follows the server culture. No field here is JavaScript-encoded.
                    dataSourceMoviments += "{\"ID\": \"" + dt.Rows[i]["idTemperatureRecord"].ToString() + "\",\"divMovimentType\": \"" + classDivMovimentType + "\",\"EmployeeClass\": \"" + sEmployeeClass + "\", \"Temperature\": \"" + dt.Rows[i]["temperature"].ToString() + "\", \"ImageMovimentType\": \"" + sImageMovimentType + "\", \"MovimentDate\": \"" + dateToLongDateStr + "\", \"MovimentHour\": \"" + dateToTimeStr + "\", \"Device\": \"" + dt.Rows[i]["device"].ToString() + "\" }";
                }
            }
        }

        private DataTable GetTable()
        {
            // Each link of the chain is checked. When any is null, the method returns null and the
            // output stays empty.
            if (TimeTrackLogic != null && TimeTrackLogic.Logic != null && TimeTrackLogic.Logic.EmployeeDetails != null)
            {

                // Data-only roles query with option 0 and a fixed range whose start and end are
                // the same date. Other roles use the selected filter from midnight today until
                // now.
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    sDtMovs = TimeTrackLogic.Logic
                        .DbMethods
                        .GetTemperatureRecord(
                            0,
                            new DateTime(1999, 1, 1),
                            new DateTime(1999, 1, 1));
                    // The key is set only when rows exist. Setting it on idTemperatureRecord
                    // throws if two rows share an id.
                    if (sDtMovs.Rows.Count > 0)
                    {
                        sDtMovs.PrimaryKey = new DataColumn[] { sDtMovs.Columns["idTemperatureRecord"] };
                    }

                    return sDtMovs;
                }
                else
                {
                    sDtMovs = TimeTrackLogic.Logic.DbMethods.GetTemperatureRecord(radioButtonTemperatureFilterSelected, DateTime.Now.Date, DateTime.Now);
                    if (sDtMovs.Rows.Count > 0)
                    {
                        sDtMovs.PrimaryKey = new DataColumn[] { sDtMovs.Columns["idTemperatureRecord"] };
                    }

                    return sDtMovs;
                }
            }

            return null;
        }
    }
}
