/*
 * Shows a grid of changes made to employee data, with readable labels and values. On the first
 * request Page_Load writes a page-view audit in four languages and calls GetTable. On every
 * request it then binds the grid to dtEmployeesDataChanged. GetTable loads the change rows,
 * narrows them to the user's own employee when the role requires it, and adds three text columns.
 * It then walks each row, setting a localized field label and, for fields that hold an id,
 * replacing the id with the matching record's name. The grid is keyed by idEmployeesDataChanged.
 */
using System;
using DevExpress.Web;
using log4net;
using time.track.logic.Resources.Localization;
using time.track.utils;

namespace time.track
{
    public partial class ReportEmployeesDataChangedHistoric : BasePageExtended
    {
        /// <summary>
        /// This page uses the argument-less access check, unlike the report pages that pass a
        /// function id.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess())
            {
                return;
            }
            //Load language resources into variables
            loadLanguageResources();

            /* Caso seja primeira vez que esta página carrega */
            if (!IsCallback && !IsPostBack)
            {
                // Each audit string formats the ViewPage template with the ChangeHistory label in
                // that language.
                String opPortuguese = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "PT"), time.track.logic.Shared.Rm_GetString("ChangeHistory", "PT"));
                String opEnglish = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "EN"), time.track.logic.Shared.Rm_GetString("ChangeHistory", "EN"));
                String opFrench = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "FR"), time.track.logic.Shared.Rm_GetString("ChangeHistory", "FR"));
                String opSpanish = String.Format(time.track.logic.Shared.Rm_GetString("ViewPage", "ES"), time.track.logic.Shared.Rm_GetString("ChangeHistory", "ES"));
                TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", opPortuguese, opEnglish, opFrench, opSpanish, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                // Clears the table before GetTable rebuilds it, so only the first load queries the
                // database.
                dtEmployeesDataChanged = null;
                GetTable();
                
            }
            // Binds on every request, the first one included, so the grid is bound again right
            // after GetTable bound it.
            ASPxGridView1.KeyFieldName = "idEmployeesDataChanged";
            ASPxGridView1.DataSource = dtEmployeesDataChanged;
            ASPxGridView1.DataBind();           
        }

        /// <summary>
        /// Runs on every request so the breadcrumb, menu, grid footer texts and header follow the
        /// current language.
        /// </summary>
        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resx.Employees, Resx.ChangeHistory);

            // Setar a página atual com o item de menu ativo :
            SetActiveMenuItems("ParentEmployees", "EmployeesDataChangedHistoric");

            // Configurar rapidamente o grid com os textos de rodapé e no-data-to-display:
            ConfigureGridResources(ASPxGridView1);

            //Atualizar página conforme linguagem:
            PageHeaderLabel.Text = Resx.ChangeHistory;
        }

        protected void ASPxCheckBoxFilter_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Replaces dtEmployeesDataChanged with freshly loaded and labelled rows and binds the
        /// grid. Setting the table to null first and rebuilding it means the three added columns
        /// are always new, so Columns.Add does not meet a duplicate name.
        /// </summary>
        public void GetTable()
        {

            dtEmployeesDataChanged = null;

            try
            {

                

                    // Loads every change row. The FilterTable step below is what narrows the rows
                    // for restricted roles.
                    dtEmployeesDataChanged = TimeTrackLogic.Logic.DbMethods.getEmployeesDataChanged(true, true, "DESC");
                    
                    if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                    {
                        // The own employee id is wrapped in single quotes before it is handed to
                        // FilterTable.
                        dtEmployeesDataChanged = time.track.logic.Utils.FilterTable(dtEmployeesDataChanged,
                        "'" + TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString() + "'");
                    }

                    // nameType holds the label for the grid, and valueText and oldValueText hold
                    // the values to display.
                    dtEmployeesDataChanged.Columns.Add("nameType", typeof(string));
                    dtEmployeesDataChanged.Columns.Add("valueText", typeof(string));
                    dtEmployeesDataChanged.Columns.Add("oldValueText", typeof(string));

                    for (int i = 0; i < dtEmployeesDataChanged.Rows.Count; i++)
                    {
                       // Both text columns start as copies of the raw values. Any field without a
                       // lookup, or whose lookup finds nothing, keeps showing the raw value.
                       dtEmployeesDataChanged.Rows[i]["valueText"] = dtEmployeesDataChanged.Rows[i]["value"];
                       dtEmployeesDataChanged.Rows[i]["oldValueText"] = dtEmployeesDataChanged.Rows[i]["oldValue"];
                       // The name column decides the label. A name that no case matches leaves
                       // nameType empty for that row.
                       switch (dtEmployeesDataChanged.Rows[i]["name"].ToString())
                       {
                           case "idDepartment":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.Department;
                               // Department ids are resolved one at a time. For example, a row
                               // with value 7 calls getDepartmentsDetails("7"), and if a row comes
                               // back, valueText becomes that row's name column. Otherwise
                               // valueText stays 7.
                               var tableAux = TimeTrackLogic.Logic.DbMethods.getDepartmentsDetails(dtEmployeesDataChanged.Rows[i]["value"].ToString());
                               if (tableAux != null && tableAux.Rows.Count > 0)
                               {
                                   dtEmployeesDataChanged.Rows[i]["valueText"] = tableAux.Rows[0]["name"].ToString();
                               }
                                // The old value is resolved the same way with a second query, so
                                // each department row costs two database calls.
                                tableAux = TimeTrackLogic.Logic.DbMethods.getDepartmentsDetails(dtEmployeesDataChanged.Rows[i]["oldValue"].ToString());
                               if (tableAux != null && tableAux.Rows.Count > 0)
                               {
                                   dtEmployeesDataChanged.Rows[i]["oldValueText"] = tableAux.Rows[0]["name"].ToString();
                               }
                               break;
                           case "dateBirth":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.Birthdate;
                               break;
                           case "gender":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.Gender;
                               break;
                           case "maritalStatus":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.MaritalStatus;
                               break;
                           case "identityTicket":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.IdentityTicket;
                               break;
                           case "identityTicketDate":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.DateOfIssue;
                               break;
                           case "identityTicketCity":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.LocalEmission;
                               // The identity-document city and the home city further down both
                               // resolve through getCitiesById.
                               var tableAux2 = TimeTrackLogic.Logic.DbMethods.getCitiesById(dtEmployeesDataChanged.Rows[i]["value"].ToString());
                               if (tableAux2 != null && tableAux2.Rows.Count > 0)
                               {
                                   dtEmployeesDataChanged.Rows[i]["valueText"] = tableAux2.Rows[0]["name"].ToString();
                               }
                                tableAux2 = TimeTrackLogic.Logic.DbMethods.getCitiesById(dtEmployeesDataChanged.Rows[i]["oldValue"].ToString());
                               if (tableAux2 != null && tableAux2.Rows.Count > 0)
                               {
                                   dtEmployeesDataChanged.Rows[i]["oldValueText"] = tableAux2.Rows[0]["name"].ToString();
                               }
                               break;
                           case "fiscalNumber":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.FiscalNumber;
                               break;
                           case "socialSecurity":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.SocialSecurity;
                               break;
                           case "passportNumber":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.Passport;
                               break;
                           case "dependenceNumber":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.DependenceNumber;
                               break;
                           case "numberOfChilds":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.NumberOfChildren;
                               break;
                           case "nationality":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.Nationality;
                               // Nationality ids are looked up for both the new and the old value,
                               // and the first row's name is used when one is found.
                               var tableAux3 = TimeTrackLogic.Logic.DbMethods.getNationalitiesById(dtEmployeesDataChanged.Rows[i]["value"].ToString());
                               if (tableAux3 != null && tableAux3.Rows.Count > 0)
                               {
                                   dtEmployeesDataChanged.Rows[i]["valueText"] = tableAux3.Rows[0]["name"].ToString();
                               }
                                tableAux3 = TimeTrackLogic.Logic.DbMethods.getNationalitiesById(dtEmployeesDataChanged.Rows[i]["oldValue"].ToString());
                               if (tableAux3 != null && tableAux3.Rows.Count > 0)
                               {
                                   dtEmployeesDataChanged.Rows[i]["oldValueText"] = tableAux3.Rows[0]["name"].ToString();
                               }
                               break;
                           case "idAcademicDegree":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.LiteraryAbilities;
                               // The academic degree id is resolved to a name, which is shown
                               // under the LiteraryAbilities label.
                               var tableAux4 = TimeTrackLogic.Logic.DbMethods.getAcademicDegreeById(dtEmployeesDataChanged.Rows[i]["value"].ToString());
                               if (tableAux4 != null && tableAux4.Rows.Count > 0)
                               {
                                   dtEmployeesDataChanged.Rows[i]["valueText"] = tableAux4.Rows[0]["name"].ToString();
                               }
                                tableAux4 = TimeTrackLogic.Logic.DbMethods.getAcademicDegreeById(dtEmployeesDataChanged.Rows[i]["oldValue"].ToString());
                               if (tableAux4 != null && tableAux4.Rows.Count > 0)
                               {
                                   dtEmployeesDataChanged.Rows[i]["oldValueText"] = tableAux4.Rows[0]["name"].ToString();
                               }
                               break;
                           case "nib":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.NIB;
                               break;
                           case "nib2":
                               // The extra NIB fields reuse one label with a numeric suffix, so
                               // nib2 is shown as the NIB label followed by " 2".
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.NIB+" 2";
                               break;
                           case "nib3":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.NIB + " 3";
                               break;
                           case "nib4":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.NIB + " 4";
                               break;
                           case "address":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.Address;
                               break;
                           case "postalCode":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.PostalCode;
                               break;
                           case "city":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.City;
                               // Same two-lookup pattern as identityTicketCity, but shown under
                               // the City label.
                               var tableAux5 = TimeTrackLogic.Logic.DbMethods.getCitiesById(dtEmployeesDataChanged.Rows[i]["value"].ToString());
                               if (tableAux5 != null && tableAux5.Rows.Count > 0)
                               {
                                   dtEmployeesDataChanged.Rows[i]["valueText"] = tableAux5.Rows[0]["name"].ToString();
                               }
                               tableAux5 = TimeTrackLogic.Logic.DbMethods.getCitiesById(dtEmployeesDataChanged.Rows[i]["oldValue"].ToString());
                               if (tableAux5 != null && tableAux5.Rows.Count > 0)
                               {
                                   dtEmployeesDataChanged.Rows[i]["oldValueText"] = tableAux5.Rows[0]["name"].ToString();
                               }
                               break;
                           case "personalHousePhone":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.PersonalPhone;
                               break;
                           case "personalMobilePhone":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.PersonalMobilePhone;
                               break;
                           case "personalEmail":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.PersonalEmail;
                               break;
                           case "emergencyName1":
                               // The two emergency contacts share their labels and are told apart
                               // by the " 1" or " 2" suffix.
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.EmergencyContactName + " 1";
                               break;
                           case "emergencyPhone1":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.EmergencyContactNumber + " 1";
                               break;
                           case "emergencyName2":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.EmergencyContactName + " 2";
                               break;
                           case "emergencyPhone2":
                               dtEmployeesDataChanged.Rows[i]["nameType"] = Resx.EmergencyContactNumber + " 2";
                               break;
                       }
                   }
                   

                    // Binds inside the try block, so an error before this line leaves the grid
                    // unbound by this call.
                    ASPxGridView1.DataSource = dtEmployeesDataChanged;
                    ASPxGridView1.KeyFieldName = "idEmployeesDataChanged";
                    ASPxGridView1.DataBind();
                
            }
            catch (Exception ex)
            {
                // Errors are logged with the exception text and swallowed. dtEmployeesDataChanged
                // may then be null or only partly labelled when Page_Load binds it.
                time.track.utils.Shared.Log.Error("GetTable erro:" + ex);
            }
        }     
    }
}
