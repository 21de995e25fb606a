/*
 * Builds a per-employee enrolment summary, showing which of password, card, fingerprint and face
 * each employee has, and renders it in the document viewer. Page_Load checks access and sets the
 * texts on every request. On the first GET only, it writes the audit entry and hides the selection
 * tree for roles limited to their own data. The click handler rebuilds the result field from
 * scratch, either from the logged-in employee's record or from the tree's selected nodes. It then
 * calls GenerateReport, which either opens the report or shows a no-data alert.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls.WebParts;
using time.track.logic;
using time.track.logic.Resources.Localization;
using time.track.logic.Dtos;
using static time.track.utils.Shared;
using DevExpress.XtraReports.Web;
using DevExpress.Web.ASPxTreeList;

namespace time.track
{
    public partial class ReportRegisterEmployees : BasePageExtended
    {
        /// <summary>
        /// Access is checked before anything else; on failure the page is left with no texts set
        /// and no audit entry written.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalReportsMoviments))
                return;

            loadLanguageResources();
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("EmployeeRegistration");

                InitData();
            }
        }

        /// <summary>
        /// Called from Page_Load outside the first-request guard, so these texts are reassigned on
        /// every postback and callback.
        /// </summary>
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Employees, Resx.EmployeeRegistration);
            SetActiveMenuItems("ParentEmployees", "EmployeeRegistration");
            PageHeaderLabel.Text = Resx.EmployeeRegistration;
            ASPxLabel1.Text = Resx.Employees + ":";
            ASPxButtonReport.Text = Resx.GenerateReport;
        }

        /// <summary>
        /// Runs only on the first GET; the hidden tree pairs with the own-data branch in the click
        /// handler, which reads EmployeeDetails instead of the tree selection.
        /// </summary>
        private void InitData()
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
            {
                SelectionTree.TreeDeps.Enabled = false;
                SelectionTree.TreeDeps.Visible = false;
                SelectionTree.DdNodes.Visible = false;
                ASPxLabel1.Visible = false;
            }
        }

        /// <summary>
        /// Reads the result field that the click handler has just rebuilt. A null or zero-row table
        /// hides the viewer and shows an info alert; otherwise the table and brand config go to
        /// EmplRegisterXtraReport, which is wrapped in a CachedReportSourceWeb and opened.
        /// </summary>
        private void GenerateReport()
        {
            //validate the result table
            if (result == null || result.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
                return;
            }

            EmplRegisterXtraReport report = new EmplRegisterXtraReport(TimeTrackLogic.Logic);
            report.addData(result, TimeTrackLogic.BrandConfig);

            ASPxWebDocumentViewer1.Visible = true;
            var cachedReport = new CachedReportSourceWeb(report);
            ASPxWebDocumentViewer1.OpenReport(cachedReport);
        }

        /// <summary>
        /// Unlike the other report pages there is no empty-selection warning here: selecting
        /// nothing leaves result with its 18 columns but no rows, and GenerateReport then shows the
        /// no-data alert.
        /// </summary>
        protected void ButtonGenerateReport_Click(object sender, EventArgs e)
        {
            // Column order must match both Rows.Add calls exactly, since values are positional;
            // fingerPrintsData and facesData hold whole DataTables per row.
            result = new DataTable();
            result.Columns.Add("id", typeof(int));
            result.Columns.Add("idDevice", typeof(string));
            result.Columns.Add("idEmployees", typeof(string));
            result.Columns.Add("number", typeof(int));
            result.Columns.Add("name", typeof(string));

            result.Columns.Add("idDepartment", typeof(string));
            result.Columns.Add("nameDepartment", typeof(string));
            result.Columns.Add("privilege", typeof(int));
            result.Columns.Add("passwordData", typeof(string));
            result.Columns.Add("cardData", typeof(int));
            result.Columns.Add("fingerPrintsData", typeof(DataTable));
            // The four bool columns password, card, fingerPrint and face are flags derived below
            // from the raw values in passwordData and cardData and from the two stored tables.
            result.Columns.Add("password", typeof(bool));
            result.Columns.Add("card", typeof(bool));
            result.Columns.Add("fingerPrint", typeof(bool));
            result.Columns.Add("enable", typeof(bool));
            result.Columns.Add("customID", typeof(int));
            result.Columns.Add("facesData", typeof(DataTable));
            result.Columns.Add("face", typeof(bool));

            // The try covers every database call and GenerateReport, so a failure in any lookup
            // leaves the rows built so far unrendered.
            try
            {
                if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                {
                    // The own-data branch takes number, name, ids and department from the
                    // session's EmployeeDetails, not from the cached employee table used in the
                    // tree branch.
                    Int32 intEnrollNumber = TimeTrackLogic.Logic.EmployeeDetails.Employee.Number;
                    string employeeName = TimeTrackLogic.Logic.EmployeeDetails.Employee.Name;

                    // These defaults survive into the row when no card row exists: for such an
                    // employee cardData is -1, customID 0 and card false.
                    string idEmployees = "0";
                    string idDepartmentEmployee = "0";
                    string nombreDepartment = string.Empty;
                    int privilege = 0;
                    string password = string.Empty;
                    int cardnumber = -1;
                    DataTable dtHuellaEmpleado = new DataTable();
                    bool passw = false;

                    bool tarjeta = false;
                    bool huella = false;
                    bool face = false;

                    bool enable = false;

                    passw = false;
                    tarjeta = false;
                    huella = false;
                    enable = false;


                    idEmployees = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
                    idDepartmentEmployee = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdDepartment.ToString();
                    nombreDepartment = TimeTrackLogic.Logic.EmployeeDetails.Department.Name;
                    // The raw password is also written to passwordData; for example "0" is stored
                    // as is but leaves the password flag false.
                    password = TimeTrackLogic.Logic.EmployeeDetails.Employee.Password;

                    // A blank password or "0" counts as not enrolled with a password.
                    if (password.Trim() != string.Empty && password.Trim() != "0")
                    {
                        passw = true;
                    }

                    int customId = 0;
                    // Only the first card row is used when an employee has several.
                    DataTable dtTarjetaEmp = TimeTrackLogic.Logic.DbMethods.GetAllEmployeeCardNumber(idEmployees);
                    if (dtTarjetaEmp != null && dtTarjetaEmp.Rows.Count != 0)
                    {
                        cardnumber = Convert.ToInt32(dtTarjetaEmp.Rows[0]["number"]);
                        // A null customID becomes 0.
                        if (dtTarjetaEmp.Rows[0]["customID"].Equals(DBNull.Value))
                            customId = 0;
                        else
                            customId = Convert.ToInt32(dtTarjetaEmp.Rows[0]["customID"]);

                        // Card numbers -1 (the default when no card row exists) and 0 mean no card
                        // enrolment.
                        if (cardnumber != -1 && cardnumber != 0)
                        {
                            // Example: a first card row with number 12345 and a null customID
                            // gives cardData 12345, customID 0 and card true; a number of 0 gives
                            // card false but still stores 0 in cardData.
                            tarjeta = true;
                        }
                    }

                    // Any fingerprint row marks the employee as fingerprint-enrolled; the table
                    // itself is also stored in the row.
                    dtHuellaEmpleado = TimeTrackLogic.Logic.DbMethods.GetEmployeeFingerPrint(idEmployees);
                    if (dtHuellaEmpleado != null && dtHuellaEmpleado.Rows.Count > 0)
                    {
                        huella = true;
                    }

                    // Face enrolment follows the fingerprint rule: any row sets face, and the
                    // whole table goes into facesData.
                    DataTable dtFaceEmployee = TimeTrackLogic.Logic.DbMethods.GetEmployeeFaces(idEmployees);
                    if (dtFaceEmployee != null && dtFaceEmployee.Rows.Count > 0)
                    {
                        face = true;
                    }

                    // enable is always true in the rows written here.
                    enable = true;

                    // The self-service row uses 0 for both id and idDevice, and privilege stays 0.
                    result.Rows.Add(0, 0, idEmployees, intEnrollNumber, employeeName, idDepartmentEmployee, nombreDepartment, privilege
                  , password, cardnumber, dtHuellaEmpleado, passw, tarjeta, huella, enable, customId, dtFaceEmployee, face);
                    
                }
                else
                {

                    // Declared outside the loop so numbering runs across all selected nodes; the
                    // own-data row uses 0 instead.
                    int consecutivo = 0;
                    // Reads nodes straight from the tree, not from GetSelectedNodesReport as the
                    // other pages do; nodes whose id is not in the cached employee table are
                    // skipped.
                    foreach (TreeListNode node in SelectionTree.TreeDeps.GetSelectedNodes())
                    {
                        // Each selected node's DataItem is read as a TreeDto, and its Id is
                        // matched as text against idEmployees in the in-memory AllAuxTab.Employees
                        // table. Number, name, department and password therefore come from that
                        // cache rather than a fresh query.
                        var dataRow = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Select(
                            string.Format("idEmployees = '{0}'", ((time.track.logic.Dtos.TreeDto)node.DataItem).Id.ToString())
                        );
                        if (dataRow.Length == 0) continue;

                        // Declared inside the loop, so each employee starts from cardData -1,
                        // customID 0 and all flags false, with nothing carried over from the
                        // previous node.
                        int cardnumber = -1;

                        Int32 number = 0;
                        bool password = false;
                        bool tarjeta = false;
                        bool huella = false;
                        bool face = false;

                        bool enable = false;

                        int customId = 0;
                        // The id is re-read from the node; it is the same value used in the Select
                        // filter above.
                        string idEmployee = ((time.track.logic.Dtos.TreeDto)node.DataItem).Id.ToString();

                        int enrollNumber = Convert.ToInt32(dataRow[0]["number"]);
                        string idDepartmentEmployee = dataRow[0]["idDepartment"].ToString();
                        string nombreDepartment = dataRow[0]["department"].ToString();
                        // passwordE holds the raw value for passwordData, while password here is
                        // the derived flag, the reverse of how the own-data branch names them.
                        string passwordE = dataRow[0]["password"].ToString();
                        if (passwordE.Trim() != string.Empty && passwordE.Trim() != "0")
                        {
                            password = true;
                        }

                        // Each matched employee costs three database calls, for cards,
                        // fingerprints and faces, so the click's run time grows with the size of
                        // the selection.
                        DataTable dtTarjetaEmp = TimeTrackLogic.Logic.DbMethods.GetAllEmployeeCardNumber(idEmployee);
                        if (dtTarjetaEmp != null && dtTarjetaEmp.Rows.Count != 0)
                        {
                            cardnumber = Convert.ToInt32(dtTarjetaEmp.Rows[0]["number"]);
                            if (dtTarjetaEmp.Rows[0]["customID"].Equals(DBNull.Value))
                                customId = 0;
                            else
                                customId = Convert.ToInt32(dtTarjetaEmp.Rows[0]["customID"]);
                            
                            if (cardnumber != -1 && cardnumber != 0)
                            {
                                tarjeta = true;
                            }
                        }

                        DataTable dtHuellaEmpleado = TimeTrackLogic.Logic.DbMethods.GetEmployeeFingerPrint(idEmployee);
                        if (dtHuellaEmpleado != null && dtHuellaEmpleado.Rows.Count > 0)
                        {
                            huella = true;
                        }

                        DataTable dtFaceEmployee = TimeTrackLogic.Logic.DbMethods.GetEmployeeFaces(idEmployee);
                        if (dtFaceEmployee != null && dtFaceEmployee.Rows.Count > 0)
                        {
                            face = true;
                        }

                        enable = true;
                        // Incremented only for rows actually added, so ids run 1, 2, 3 with no
                        // gaps from skipped nodes.
                        consecutivo++;
                        // number, always 0, fills the privilege column.
                        result.Rows.Add(consecutivo, 0, idEmployee, enrollNumber, dataRow[0]["name"].ToString(), idDepartmentEmployee, nombreDepartment, number
                      , passwordE, cardnumber, dtHuellaEmpleado, password, tarjeta, huella, enable, customId, dtFaceEmployee, face);
                    }
                }

                // Reached after either branch, including when the tree branch matched no node; a
                // zero-row table there ends in the no-data alert.
                GenerateReport();
            }
            catch (Exception ex)
            {
                // Failures are logged only; the viewer is left unchanged and no alert is shown.
                Log.Error("", ex);
            }
        }
    }
}
