/*
 * Lets a user pick employees and view a table of their personal, contract and service details,
 * loaded through DbMethods.GetEmployeesCustomExport. Page_Load checks access and applies localized
 * texts. On the first request only, it writes a view audit and clears the stored results; on every
 * request it rebinds the grid to dtEmployeesCustomExport. The Consult click writes a second audit
 * entry and calls GetTable, which resolves employee ids, loads the rows, fills in computed age and
 * service years, and copies each row into dtToExport under localized column headers. Users whose
 * role has OnlyIsDataBool set query only their own record.
 */
using System;
using System.Data;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Resources.Localization;
using System.Web.UI.WebControls;
using DataLayer;

public partial class ReportEmployeesCustomExport : BasePageExtended
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ASPxButton2;
    protected ASPxLabel ASPxLabelDepartamento;
    protected SelectionTree SelectionTree;
    protected ASPxGridView ASPxGridView1;
    protected GenericExport btnExport;

    private void Page_Load(object sender, EventArgs e)
    {
        // When access validation fails, nothing else runs: no texts, no audit and no grid binding.
        if (!ValidateUserAccess())
        {
            return;
        }
        

        //Page Resources
        loadLanguageResources();

        //Page Init
        if (!IsCallback && !IsPostBack)
        {
            // Runs only on the first request, not on postbacks or callbacks, so the view is
            // audited once per visit. The same format and label keys are read in four languages,
            // and all four texts go into one audit call.
            string messagePT = string.Format(Shared.Rm_GetString("ViewPage", "PT"), Shared.Rm_GetString("Leadership", "PT"));
            string messageEN = string.Format(Shared.Rm_GetString("ViewPage", "EN"), Shared.Rm_GetString("Leadership", "EN"));
            string messageFR = string.Format(Shared.Rm_GetString("ViewPage", "FR"), Shared.Rm_GetString("Leadership", "FR"));
            string messageES = string.Format(Shared.Rm_GetString("ViewPage", "ES"), Shared.Rm_GetString("Leadership", "ES"));
            Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", messagePT, messageEN, messageFR, messageES, EmployeeDetails.User.IdUsers.ToString(), "Portal");

            // Starts the visit with no results, so the binding below gives an empty grid.
            dtEmployeesCustomExport = null;

            // Users restricted to their own data get no employee picker; GetTable uses their own
            // employee id instead.
            if (EmployeeDetails.Role.OnlyIsDataBool)
            {
                SelectionTree.DdNodes.Visible = false;
                ASPxLabelDepartamento.Visible = false;
            }
        }

        // Rebinds on every request, postbacks and callbacks included, so the grid always shows
        // whatever dtEmployeesCustomExport currently holds, keyed by the number column.
        ASPxGridView1.KeyFieldName = "number";
        ASPxGridView1.DataSource = dtEmployeesCustomExport;
        ASPxGridView1.DataBind();
        
    }

    /// <summary>
    /// Sets the breadcrumb, the active menu item, the grid texts, the header, the label and the
    /// button caption from Resx. Page_Load calls it on every request, before any first-load work.
    /// </summary>
    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Employees, Resx.CustomExport);
        SetActiveMenuItems("ParentEmployees", "CustomExport");
        ConfigureGridResources(ASPxGridView1);
        PageHeaderLabel.Text = Resx.CustomExport;
        ASPxLabelDepartamento.Text = Resx.Employees + ":";
        ASPxButton2.Text = Resx.Consult;
    }

    protected void ASPxCheckBoxFilter_CheckedChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Builds the result for the current selection and binds it. With no selection it warns and
    /// returns with the results already cleared. Any exception is logged and empties the grid. It
    /// ends with an info alert whenever nothing was loaded.
    /// </summary>
    public void GetTable()
    {
        dtEmployeesCustomExport = null;
        string ids = "";
        if (EmployeeDetails.Role.OnlyIsDataBool)
        {
            // Own-data users pass a single quoted id, so id 42 is sent as '42'.
            ids = string.Format("'{0}'", EmployeeDetails.Employee.IdEmployees.ToString());
        }
        else
        {
            // An empty string means nothing is selected in the tree. The grid is not rebound here,
            // but the cleared results make the next Page_Load bind it empty.
            ids = SelectionTree.GetSelectedIdEmployeesList();
            if (ids == "")
            {
                ShowAlertBox(Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }
        }


        try
        {
            if (ids != "")
            {
                dtEmployeesCustomExport = DbMethods.GetEmployeesCustomExport(ids, true);
            }

            if (dtEmployeesCustomExport != null)
            {
                // Column order must match the value order in Rows.Add below, because values are
                // placed by position; both have 27 entries. Headers come from Resx and follow the
                // current language, except the fixed "Nº CC" heading.
                dtToExport = new DataTable();
                dtToExport.Columns.Add(Resx.Number, typeof(int));
                dtToExport.Columns.Add(Resx.Name, typeof(string));
                dtToExport.Columns.Add(Resx.Gender, typeof(string));
                dtToExport.Columns.Add(Resx.MaritalStatus, typeof(string));
                dtToExport.Columns.Add(Resx.DateBirth, typeof(DateTime));
                dtToExport.Columns.Add(Resx.Age, typeof(int));
                dtToExport.Columns.Add(Resx.JoinDate, typeof(DateTime));
                dtToExport.Columns.Add(Resx.ServiceYears, typeof(int));
                dtToExport.Columns.Add(Resx.Department, typeof(string));
                dtToExport.Columns.Add("Nº CC", typeof(string));
                dtToExport.Columns.Add(Resx.ExpirationDate, typeof(DateTime));
                dtToExport.Columns.Add(Resx.FiscalNumber, typeof(string));
                dtToExport.Columns.Add(Resx.SocialSecurity, typeof(string));
                dtToExport.Columns.Add(Resx.Qualifications, typeof(string));
                dtToExport.Columns.Add(Resx.Nationality, typeof(string));
                dtToExport.Columns.Add(Resx.Address, typeof(string));
                dtToExport.Columns.Add(Resx.PostalCode, typeof(string));
                dtToExport.Columns.Add(Resx.Locality, typeof(string));
                dtToExport.Columns.Add(Resx.MobilePhone, typeof(string));
                dtToExport.Columns.Add(Resx.Email, typeof(string));
                dtToExport.Columns.Add(Resx.Vacations + " - " + Resx.Balance, typeof(string));
                dtToExport.Columns.Add(Resx.ValueInPackage, typeof(string));
                dtToExport.Columns.Add(Resx.Training + " - " + Resx.NumberOfHours, typeof(string));
                dtToExport.Columns.Add(Resx.Contract + " - " + Resx.Bond, typeof(string));
                dtToExport.Columns.Add(Resx.Contract + " - " + Resx.AdmissionDate, typeof(string));
                dtToExport.Columns.Add(Resx.ProfessionalCategory, typeof(string));
                dtToExport.Columns.Add(Resx.Salary, typeof(string));

                for (int i = 0; i < dtEmployeesCustomExport.Rows.Count; i++)
                {
                    // Age is the year count from birth to now, and service years the count from
                    // joinDate to exitDate. Both are written back into the source row so the grid
                    // shows them. Convert.ToDateTime throws on a DBNull date, which lands in the
                    // catch and empties the results.
                    dtEmployeesCustomExport.Rows[i]["age"] = Utils.CalculateYearsToDate(Convert.ToDateTime(dtEmployeesCustomExport.Rows[i]["dateBirth"]), DateTime.Now);
                    dtEmployeesCustomExport.Rows[i]["yearsService"] = Utils.CalculateYearsToDate(Convert.ToDateTime(dtEmployeesCustomExport.Rows[i]["joinDate"]), Convert.ToDateTime(dtEmployeesCustomExport.Rows[i]["exitDate"]));
                    // Dates are passed as text from Utils.DateTimeToStringOnlyDate and the
                    // remaining fields as ToString() output, so a DBNull field becomes an empty
                    // string.
                    dtToExport.Rows.Add(Convert.ToInt32(dtEmployeesCustomExport.Rows[i]["number"]),
                        dtEmployeesCustomExport.Rows[i]["name"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["gender"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["maritalStatus"].ToString(),
                        Utils.DateTimeToStringOnlyDate(Convert.ToDateTime(dtEmployeesCustomExport.Rows[i]["dateBirth"])),
                        Convert.ToInt32(dtEmployeesCustomExport.Rows[i]["age"]),
                        Utils.DateTimeToStringOnlyDate(Convert.ToDateTime(dtEmployeesCustomExport.Rows[i]["joinDate"])),
                        Convert.ToInt32(dtEmployeesCustomExport.Rows[i]["yearsService"]),
                        dtEmployeesCustomExport.Rows[i]["department"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["identityTicket"].ToString(),
                        Utils.DateTimeToStringOnlyDate(Convert.ToDateTime(dtEmployeesCustomExport.Rows[i]["identityTicketDate"])),
                        dtEmployeesCustomExport.Rows[i]["fiscalNumber"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["socialSecurity"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["academicDegreeName"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["nationalityName"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["address"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["postalCode"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["cityName"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["personalMobilePhone"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["personalEmail"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["vacations"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["hourspackage"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["training"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["contractName"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["contractDate"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["category"].ToString(),
                        dtEmployeesCustomExport.Rows[i]["salary"].ToString());
                }
            }

            // The grid shows the source table with its computed columns; dtToExport is only built
            // here.
            ASPxGridView1.DataSource = dtEmployeesCustomExport;
            ASPxGridView1.KeyFieldName = "number";
            ASPxGridView1.DataBind();
        }
        catch (Exception ex)
        {
            // Any failure in the query, the computed fields or the binding is logged and clears the
            // results. The "no data" alert below then shows, as nothing was loaded.
            time.track.utils.Shared.Log.Error("", ex);
            dtEmployeesCustomExport = null;
            ASPxGridView1.DataSource = dtEmployeesCustomExport;
            ASPxGridView1.DataBind();
        }
        // Reached after success or after the catch, so a query that returns no rows shows the same
        // message as a failure.
        if (dtEmployeesCustomExport == null || dtEmployeesCustomExport.Rows.Count == 0)
        {
            ShowAlertBox(Resx.DontExistDataForSelectedEmployeesAndInterval, "Info", "");
        }
    }

    /// <summary>
    /// Audits the consult in each language with the tree's displayed text, then loads the table.
    /// The audit entry is written even when no employee is selected.
    /// </summary>
    protected void ASPxButtonConsult_Click(object sender, EventArgs e)
    {
        string messagePT = string.Format(Shared.Rm_GetString("ConsultaContacts", "PT"), Shared.Rm_GetString("Leadership", "PT"), SelectionTree.DdNodes.Text);
        string messageEN = string.Format(Shared.Rm_GetString("ConsultaContacts", "EN"), Shared.Rm_GetString("Leadership", "EN"), SelectionTree.DdNodes.Text);
        string messageFR = string.Format(Shared.Rm_GetString("ConsultaContacts", "FR"), Shared.Rm_GetString("Leadership", "FR"), SelectionTree.DdNodes.Text);
        string messageES = string.Format(Shared.Rm_GetString("ConsultaContacts", "ES"), Shared.Rm_GetString("Leadership", "ES"), SelectionTree.DdNodes.Text);
        Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", messagePT, messageEN, messageFR, messageES, EmployeeDetails.User.IdUsers.ToString(), "Portal");

        GetTable();
    }
}
