/*
 * Shows one employee's vacations and supports new, edit and delete. Ids and field values pass
 * between this page and others through session keys. On the first load, LoadInitData uses
 * idEmployeeEdit and, unless idExceptionTrated is "-1", the period of the matching
 * dtResultTreatment row. The result is stored in session and rebound on postbacks. New and edit
 * only stage values in session and run the client showPanel script. Delete removes the vacation,
 * subtracts its days from the year's used total, checks tracking requests and reloads.
 */
using DevExpress.Web;
using time.track.logic.Resources.Localization;
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class PanelEditVacations : BasePageExtended
{
    public DataTable sessionDataTableVacations { get { return (DataTable)Session["sessionDataTableVacations"]; } set { Session.Add("sessionDataTableVacations", value); } }
    public string idEmployeeEdit { get { return (string)Session["idEmployeeEdit"]; } set { Session.Add("idEmployeeEdit", value); } }
    public string idExceptionTrated { get { return (string)Session["idExceptionTrated"]; } set { Session.Add("idExceptionTrated", value); } }
    public DataTable dtResultTreatment { get { return (DataTable)Session["dtResultTreatment"]; } set { Session.Add("dtResultTreatment", value); } }
    /// <summary>
    /// The session key is "idEmployeesAux", spelled differently from this property, so code reading
    /// the key directly must use that spelling.
    /// </summary>
    public string idEmployeeAux { get { return (string)Session["idEmployeesAux"]; } set { Session.Add("idEmployeesAux", value); } }
    public string idVacationsTreatment { get { return (string)Session["idVacationsTreatment"]; } set { Session.Add("idVacationsTreatment", value); } }
    public string startDateVacations { get { return (string)Session["startDateVacations"]; } set { Session.Add("startDateVacations", value); } }
    public string endDateVacations { get { return (string)Session["endDateVacations"]; } set { Session.Add("endDateVacations", value); } }
    public string numberDays { get { return (string)Session["numberDays"]; } set { Session.Add("numberDays", value); } }
    public string comments { get { return (string)Session["comments"]; } set { Session.Add("comments", value); } }

    #region Declarations

    /// <summary>
    /// These texts are reset from resources on every load, so they follow the current language.
    /// </summary>
    public string delete;
    protected string textMoviments = "Férias";
    public string yes, no;

    #endregion


    #region EventHandlers

    #region Page_Load

    protected void Page_Load(object sender, EventArgs e)
    {
        // Any error during loading is logged, and the page renders without rethrowing.
        try
        {
            #region Page validations

            //access validation
            if (!ValidateUserAccess())
            {
                return;
            }

            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {               
                AddViewPageAudit("Vacations");
                LoadInitData();
            }

            //Data postback
            if (IsCallback || IsPostBack)
            {
                // On postbacks the grid is rebound only when a vacations table was already stored.
                if (sessionDataTableVacations != null)
                {
                    ASPxGridView1.DataSource = sessionDataTableVacations;
                    ASPxGridView1.DataBind();
                }
            }

            #endregion
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error(ex.Message, ex);
        }
    }

    #endregion

    #region loadLanguageResources
    void loadLanguageResources()
    {
        //Configura o grid vm resources (sem avançar, atualizar, grid settings)
        ConfigureGridResources(ASPxGridView1);
        ButtonNew.Text = Resx.New;

        delete = Resx.DeleteQuestion;

        yes = Resx.Confirm;
        no = Resx.Cancel;
    }
    #endregion

    #region InitData
    /// <summary>
    /// Carrega os dados iniciais para as datatables
    /// </summary>
    void LoadInitData()
    {
        // If idExceptionTrated is "-1" or no row matches, both bounds stay at DateTime.MinValue
        // and are passed on as such.
        DateTime startDate = new DateTime();
        DateTime endDate = new DateTime();

        if (idExceptionTrated != "-1")
        {
            DataRow[] selectedExceptions = dtResultTreatment.Select(string.Format("idWorkResume = '{0}'", idExceptionTrated));
            if (selectedExceptions != null && selectedExceptions.Length > 0)
            {
                startDate = Convert.ToDateTime(selectedExceptions[0]["startOfDay"]);
                endDate = Convert.ToDateTime(selectedExceptions[0]["endOfDay"]);
            }
        }
       
        DataTable dt = TimeTrackLogic.Logic.DbMethods.getEmployeeVacationsByPeriod(idEmployeeEdit, startDate, endDate);
        // A null result leaves the stored table and the grid as they were.
        if (dt != null)
        {
            sessionDataTableVacations = dt;
            ASPxGridView1.DataSource = sessionDataTableVacations;
            ASPxGridView1.DataBind();
        }               
    }
    #endregion

    #endregion

    #region Events

    #region ASPxButtonNew_Click

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        // "-1" stages a new vacation for the panel, for the employee being edited.
        idVacationsTreatment = "-1";
        idEmployeeAux = idEmployeeEdit;
        ScriptManager.RegisterStartupScript(this, GetType(), "showPanel", "showPanel();", true);
    }

    #endregion

    #region ImageEditProfile_Command

    protected void ImageEditProfile_Command(object sender, CommandEventArgs e)
    {
        // The argument holds id, employee, start, end, days and comments, in that order. All six
        // parts must be present, because the split happens outside any try and a missing part
        // throws.
        string[] values = e.CommandArgument.ToString().Split(';');

        idVacationsTreatment = values[0];
        idEmployeeAux = values[1];
        startDateVacations = values[2];
        endDateVacations = values[3];
        numberDays = values[4];
        comments = values[5];

        ScriptManager.RegisterStartupScript(this, GetType(), "showPanel", "showPanel();", true);
    }

    #endregion

    #region ImageDeletePlane_Command

    protected void ImageDeletePlane_Command(object sender, CommandEventArgs e)
    {
        // The split sits before the try so the catch can log values[0]. This argument's order
        // differs from the edit command's: id, employee, days, start date, code.
        string[] values = e.CommandArgument.ToString().Split(';');
        try
        {
            string idVacations = values[0];
            string idEmployee = values[1];
            double numberDays = SharedUtils.GetDouble(values[2]);
            string startDate = values[3];
            string code = values[4];

            System.Collections.ArrayList responses = new System.Collections.ArrayList();

            // Responses are collected so that a -1 from the delete can be detected below.
            responses.Add(TimeTrackLogic.Logic.DbMethods.delEmployeeVacations(idEmployee, idVacations));

            // The yearly summary is chosen by the year of the vacation's start date.
            DataTable dt = TimeTrackLogic.Logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, Convert.ToDateTime(startDate).Year);
            // The summary is updated only when it exists and the delete did not return -1. Its
            // used total drops by the vacation's days, for example 12 used minus 3 days gives 9.
            // The other fields are written back unchanged.
            if(dt != null && dt.Rows.Count > 0 && !responses.Contains(-1))
            {
                TimeTrackLogic.Logic.DbMethods.UpdateVacationsResume(
                    dt.Rows[0]["idVacationsResume"].ToString(), idEmployee, Convert.ToDateTime(startDate).Year,
                    SharedUtils.GetDouble(dt.Rows[0]["total"]), SharedUtils.GetDouble(dt.Rows[0]["used"]) - numberDays, SharedUtils.GetDouble(dt.Rows[0]["older"]),
                    dt.Rows[0]["code"].ToString(), dt.Rows[0]["notes"].ToString());
            }

            // Runs whether or not the delete succeeded.
            TimeTrackLogic.Logic.Core.CheckTrackingRequests(idVacations, "vacations", idEmployee, true, true);                      

            if (responses.Contains(-1))
            {
                ShowAlertBox(Resx.ErrorDeletingVacation, "Error");
            }
            else
            {
                ShowAlertBox(Resx.TheVacationWereSuccessfullyEliminated, "Success");
            }
            // Reloads with the same period rules as the first load, so the deleted row disappears.
            LoadInitData();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error delete scale: " + values[0], ex);
        }

    }

    #endregion

    #region ASPxButtonProfile_Click

    protected void ASPxButtonRefreshProfile_Click(object sender, EventArgs e)
    {
        // Re-reads the vacations from the database with the period staged in session.
        LoadInitData();
    }

    #endregion     

    #endregion

}
