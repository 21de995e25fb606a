/*
 * Produces the data strings for a proof-of-life dashboard. Page_Load reads optional startDate,
 * endDate and optionSelected from the request, defaulting to now, now and 0. updateGraphs then
 * queries by the user's department ids and fills four strings: table rows, pie slices counting
 * status 0 and status 1, a daily-total line series, and a per-year bar series.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using time.track.utils;
using logic = time.track.logic;

namespace time.track_portal.Temperature
{
    public partial class ProofOfLifeDashboardSource : BasePageExtended
    {
        protected string _result;
        protected string dataSourceProofOfLife;
        /// <summary>
        /// Each holds comma-joined object literals without surrounding brackets, for the page to
        /// wrap.
        /// </summary>
        protected string dataSourceProofOfLifePie, dataSourceProofOfLifeLine, dataSourceProofOfLifeBar;

        /// <summary>
        /// Filter option forwarded to the proof-of-life query. It is 0 unless the request supplies
        /// a value.
        /// </summary>
        int optionSelected;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                startDate = DateTime.Now;
                endDate = DateTime.Now;
                optionSelected = 0;

                // QueryString Parameters
                try
                {
                    if ((Request["startDate"] ?? "") != "")
                    {
                        // DateTime.Parse uses the server culture, so the accepted date text
                        // depends on it.
                        startDate = DateTime.Parse(Request["startDate"] ?? "");
                    }

                    if ((Request["endDate"] ?? "") != "")
                    {
                        endDate = DateTime.Parse(Request["endDate"] ?? "");
                    }

                    if ((Request["optionSelected"] ?? "") != "")
                    {
                        optionSelected = int.Parse(Request["optionSelected"] ?? "");
                    }

                }
                catch (Exception ex)
                {
                    Shared.Log.Error("PageLoad error: " + ex.Message, ex);
                }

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
            // Without user details, nothing is built and every data string keeps its previous
            // value, null on a fresh page.
            if (TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null)
            {
                return;
            }
            dataSourceProofOfLife = string.Empty;

            DataTable dtMovs = TimeTrackLogic.Logic
                .DbMethods
                .GetEmployeesProofOfLife(optionSelected, startDate, endDate, TimeTrackLogic.Logic.EmployeeDetails.DepartmentIds);

            if (dtMovs != null)
            {
                for (int i = 0; i < dtMovs.Rows.Count; i++)
                {
                    if (i != 0)
                    {
                        dataSourceProofOfLife += ", ";
                    }

                    string status;
                    string divclass;
                    // Status 0 gets the red icon and class. Any other value is shown as green.
                    if (Convert.ToInt32(dtMovs.Rows[i]["status"]) == 0)
                    {
                        // vermelho
                        status = "../images/Delete.png";
                        divclass = "proofOlLifeClassRed";
                    } else
                    {
                        // verde
                        status = "../images/validar.png";
                        divclass = "proofOlLifeClassGreen";
                    }

                    // Missing or unparseable dates are shown as "-".
                    string dateProofOfLife = "-";
                    DateTime dateTime;
                    if (DateTime.TryParse(dtMovs.Rows[i]["DateProofOfLife"].ToString(), out dateTime))
                    {
                        dateProofOfLife = dateTime.ToString("yyyy-MM-dd");
                    }

                    string dateNextProofOfLife = "-";
                    DateTime dateTime2;
                    if (DateTime.TryParse(dtMovs.Rows[i]["dateNextProofOfLife"].ToString(), out dateTime2))
                    {
                        dateNextProofOfLife = dateTime2.ToString("yyyy-MM-dd");
                    }

                    dataSourceProofOfLife += "{\"Number\": \"" + HttpUtility.JavaScriptStringEncode(dtMovs.Rows[i]["rhEmployeeNumber"].ToString()) + "\",\"Name\": \"" + HttpUtility.JavaScriptStringEncode(dtMovs.Rows[i]["name"].ToString()) + "\",\"Department\": \"" + HttpUtility.JavaScriptStringEncode(dtMovs.Rows[i]["department"].ToString()) + "\",\"DateProofOfLife\": \"" + dateProofOfLife + "\",\"DateNextProofOfLife\": \"" + dateNextProofOfLife + "\",\"Notes\": \"" + HttpUtility.JavaScriptStringEncode(dtMovs.Rows[i]["notes"].ToString()) + "\", \"Status\": \"" + status + "\", \"divClass\": \"" + divclass + "\" }";
                }


                // The pie slices count rows through DataTable.Select. Rows with a status other
                // than 0 or 1 appear in the table but in neither slice, and "percent" carries a
                // count, not a percentage.
                dataSourceProofOfLifePie = " { \"language\": \"" + logic.Resources.Localization.Resx.Suspended + "\", \"percent\": " + dtMovs.Select("status = 0").Length + ", \"color\": \"#E74E34\" }," +
                    " { \"language\": \"" + logic.Resources.Localization.Resx.Regular + "\", \"percent\": " + dtMovs.Select("status = 1").Length + ", \"color\": \"#93C949\" }";
            }

            dataSourceProofOfLifeLine = "";
            DataTable dtMovs2 = TimeTrackLogic.Logic
                .DbMethods
                .GetEmployeesProofOfLifeTotalByDay(startDate, endDate, TimeTrackLogic.Logic.EmployeeDetails.DepartmentIds);

            foreach (DataRow row in dtMovs2.Rows)
            {
                // A separator is added only once the string is non-empty, so the first item has no
                // leading comma.
                dataSourceProofOfLifeLine += dataSourceProofOfLifeLine == "" ? "" : ", ";
                // Keys are unquoted, so each item is a JavaScript object literal rather than
                // strict JSON.
                dataSourceProofOfLifeLine += string.Format("{{date: \"{0:yyyy-MM-dd}\", total: {1}}}", Convert.ToDateTime(row["date"]), Convert.ToInt32(row["total"].ToString()));
            }

            dataSourceProofOfLifeBar = "";
            DataTable dtMovs3 = TimeTrackLogic.Logic
                .DbMethods
                .GetEmployeesProofOfLifeByYear(TimeTrackLogic.Logic.EmployeeDetails.DepartmentIds);

            // With no yearly rows, the bar series stays an empty string.
            if (dtMovs3 != null && dtMovs3.Rows.Count > 0)
            {
                foreach (DataRow row in dtMovs3.Rows)
                {
                    dataSourceProofOfLifeBar += dataSourceProofOfLifeBar == "" ? "" : ", ";
                    dataSourceProofOfLifeBar += string.Format("{{year: \"{0}\", totalPendent: {1}, totalSuspended: {2}, totalSuccess: {3}}}", 
                        row["year"],
                        Convert.ToInt32(row["totalPendent"]),
                        Convert.ToInt32(row["totalSuspended"]),
                        Convert.ToInt32(row["totalSuccess"])
                        );
                }
            }

            Shared.Log.Debug("dataSourceProofOfLife: " + dataSourceProofOfLife);
        }
    }
}
