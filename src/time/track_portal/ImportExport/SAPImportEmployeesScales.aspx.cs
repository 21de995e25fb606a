/*
 * Lets a user upload a spreadsheet of employee scales, parse it into a DataTable kept in session
 * state, view it in a grid and then send it to the SAP logic object for import. Page_Load checks
 * access and creates the SAP helper on every request. On the first request only, it also creates a
 * temp folder; on later requests it rebinds the grid from the session table. UploadFile saves the
 * file into that folder, parses it into the session entry and deletes the file. ButtonImport_Click
 * reads that same entry, so an upload must come first. importDataTable separately writes rows of
 * number, superior, name and email to employee records, creating or updating each one and
 * resetting its superior.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Configuration;
using System.Data;
using DevExpress.Web;
using time.track.logic;
using static time.track.utils.Shared;
using Resources = time.track.logic.Resources;

namespace time.track_portal.ImportExport
{
    public class SAPImportEmployeesScales : BasePageExtended
    {
        /// <summary>
        /// Built anew in Page_Load on every request, postbacks included, so the click and upload
        /// handlers, which run after Page_Load, always have an instance.
        /// </summary>
        private time.track.logic.SAP sap;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected DevExpress.Web.ASPxImage PageHeaderImage;
        protected DevExpress.Web.ASPxLabel PageHeaderLabel;
        protected DevExpress.Web.ASPxButton ButtonImport;
        protected System.Web.UI.WebControls.Button ButtonUploadDocument;
        protected System.Web.UI.WebControls.FileUpload FileUploadDocument;
        protected System.Web.UI.WebControls.Label Label1;
        protected DevExpress.Web.ASPxGridView ASPxGridView1;

        /// <summary>
        /// Holds the parsed upload between the upload request and the import request. The getter
        /// returns null until an upload parses, and Session.Add overwrites any earlier table. The
        /// key differs from those of the scales and schedules pages, so the three pages keep
        /// separate tables.
        /// </summary>
        public DataTable dtExcel12
        {
            get { return (DataTable) Session["dtExcel12"]; }
            set { Session.Add("dtExcel12",value); }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // In the cloud the exportation flag is always true. Otherwise it is the licence's
            // ModuleExportation value, or false if the logic object or licence is null. On failure
            // nothing else on the page is set up.
            if (!ValidateUserAccess(exportation: !(TimeTrackLogic?.IsCloud() ?? false) ? TimeTrackLogic?.fLicence?.ModuleExportation ?? false : true))
            {
                return;
            }

            // Hooks the file input's change event to a client-side UploadFile script, so choosing
            // a file can start the upload without a separate click.
            FileUploadDocument.Attributes["onchange"] = "UploadFile(this)";

            // Runs on every request, before the postback branch, so labels and grid texts are set
            // whether or not this is the first load.
            loadLanguageResources();

            sap = new time.track.logic.SAP(TimeTrackLogic.Logic);

            // Only the first plain GET sets up the temp folder. Postbacks and callbacks take the
            // else branch and reuse the session table.
            if (!IsCallback && !IsPostBack)
            {
                LoadInitialData();

                // The system temp path lies outside the web root. It may or may not end in a
                // backslash, so one is appended to avoid building paths like "Temptemp".
                string TempFolder = System.IO.Path.GetTempPath();
                if (!TempFolder.EndsWith("\\"))
                {
                    TempFolder = TempFolder + "\\";
                }

                // For example, a temp path of C:\Windows\Temp\ gives C:\Windows\Temp\temp\
                // followed by the value of RandomString(8). A new folder name is made on each
                // first load.
                this.tempPath = TempFolder + "temp\\" + time.track.logic.Utils.RandomString(8);

                try
                {
                    // CreateDirectory also creates the intermediate temp folder if it is absent. A
                    // failure is only logged, and the page still renders.
                    System.IO.Directory.CreateDirectory(this.tempPath);
                }
                catch (Exception ex)
                {
                    Shared.Log.Error("", ex);
                }
            }
            else
            {
                // DataSource set in code is not kept between requests, so the grid is rebound from
                // the session table on each postback and callback. The grid stays hidden until a
                // table exists.
                if (dtExcel12 != null)
                {
                    ASPxGridView1.Visible = true;
                    ASPxGridView1.DataSource = dtExcel12;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            // Breadcrumb text update:
            UpdateBreadcrumbText(Resources.Localization.Resx.ImportExport, "");

            // Right menu - Sub items highlight:
            SetActiveMenuItems("ParentImportExport", "");
            
            this.PageHeaderLabel.Text =  Resources.Localization.Resx.SAPImportEmployeesScales;
            ButtonUploadDocument.Text = Resources.Localization.Resx.Load;
            ButtonImport.Text = Resources.Localization.Resx.Import;

            ConfigureGridResources(this.ASPxGridView1);
        }
        
        private void LoadInitialData()
        {
        }

        /// <summary>
        /// For each input row, finds an employee by RH number. If one exists, it refreshes that
        /// record; otherwise it creates one with fixed defaults. It then replaces the employee's
        /// superior and returns how many rows were written without a "-1" result.
        /// </summary>
        public int importDataTable(DataTable dtResult)
        {
            // Maps RH employee number to idEmployees from the cached employee table. If two
            // employees share a number, the first one found wins because later duplicates are
            // skipped.
            System.Collections.Hashtable htCodes = new System.Collections.Hashtable();
            if (this.TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees != null && this.TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Rows.Count > 0)
            {
                for (int i = 0; i < this.TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Rows.Count; i++)
                {
                    string id = this.TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Rows[i]["idEmployees"].ToString();
                    string rhEmployeeNumber = this.TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Rows[i]["rhEmployeeNumber"].ToString();
                    if (!htCodes.ContainsKey(rhEmployeeNumber))
                    {
                        htCodes.Add(rhEmployeeNumber, id);
                    }
                }
            }
            // Set to true as soon as any input number matches an existing employee; the scan stops
            // at the first match.
            bool begin_transaction_update = false;
            for (int n = 0; n < dtResult.Rows.Count; n++)
            {
                string result1 = dtResult.Rows[n]["number"].ToString();
                if (htCodes.ContainsKey(result1))
                {
                    begin_transaction_update = true;
                    break;
                }
            }

            int total = 0;
            for (int i = 0; i < dtResult.Rows.Count; i++)
            {
                // Outside any try, so a non-numeric number throws out of the whole method.
                // Remaining rows are skipped, and the refresh at the end never runs.
                int number = Convert.ToInt32(dtResult.Rows[i]["number"]);
                string employeeCode = dtResult.Rows[i]["number"].ToString();
                string numberSuperior = dtResult.Rows[i]["numberSuperior"].ToString();
                // Single quotes are removed from name and email before they are stored. For
                // example, O'Neil becomes ONeil.
                string name = dtResult.Rows[i]["name"].ToString().Replace("'", "");

                string email = dtResult.Rows[i]["email"].ToString().Replace("'", "");
                // Placeholder values for fields the input does not carry. Empty, zero, "-1" and
                // default DateTime mean "not supplied" to the checks in the update branch.
                string morada = "";
                string codPostal = "";
                int dependentNumber = 0;
                DateTime dateBirth = new DateTime();
                DateTime joinDate = new DateTime();
                string avatarImage = "Imagem_default.svg";
                int genre = 0;
                int PWD = 0;
                string identityTicket = "-1";
                DateTime identityTicketDate = new DateTime();
                string fiscalNumber = "-1";
                string socialSecurityNumber = "";
                string homePhone = "";
                string mobilePhone = "";
                string deviceName = "";
                
                // "0" marks an RH number with no match and sends the row to the create branch.
                string id = "0";
                if (htCodes.ContainsKey(employeeCode))
                {
                    id = htCodes[employeeCode].ToString();
                }

                // Start from the global parameter values; an existing employee's own stored
                // settings can override them below.
                bool ignoreHolidays = this.TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreHolidays;
                bool ignoreExtraHours = this.TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreExtraHours;

                if (id != "0")
                {
                    //fetch existing employee data 
                    System.Data.DataTable dtEmployee = this.TimeTrackLogic.Logic.DbMethods.getEmployee(id, true);

                    // If the stored employee cannot be read, the row is skipped without being
                    // counted or logged.
                    if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                    {
                        try
                        {
                            string idDepartment = dtEmployee.Rows[0]["idDepartment"].ToString();

                            // The placeholders still hold their initial values here, so every one
                            // of these checks passes. Each field is taken from the stored record,
                            // and the stored address, phones, dates and similar details are kept.
                            if (morada == "")
                            {
                                morada = dtEmployee.Rows[0]["address"].ToString();
                            }

                            if (codPostal == "")
                            {
                                codPostal = dtEmployee.Rows[0]["postalCode"].ToString();
                            }

                            if (dependentNumber == 0)
                            {
                                // Convert.ToInt32 and Convert.ToDateTime throw on a DBNull column,
                                // and the catch at the end of this block handles that, skipping
                                // the row.
                                dependentNumber = Convert.ToInt32(dtEmployee.Rows[0]["dependenceNumber"]);
                            }

                            if (dateBirth == new DateTime())
                            {
                                dateBirth = Convert.ToDateTime(dtEmployee.Rows[0]["dateBirth"]);
                            }

                            if (joinDate == new DateTime())
                            {
                                joinDate = Convert.ToDateTime(dtEmployee.Rows[0]["joinDate"]);
                            }

                            if (genre == 0)
                            {
                                genre = Convert.ToInt32(dtEmployee.Rows[0]["gender"]);
                            }

                            if (PWD == 0)
                            {
                                PWD = Convert.ToInt32(dtEmployee.Rows[0]["deficiency"]);
                            }

                            //identityTicket - Identity ticket
                            if (identityTicket == "-1")
                            {
                                identityTicket = dtEmployee.Rows[0]["identityTicket"].ToString();
                            }

                            //identityTicketDate - The delivery date of the Identity ticket
                            if (identityTicketDate == new DateTime())
                            {
                                identityTicketDate = Convert.ToDateTime(dtEmployee.Rows[0]["identityTicketDate"]);
                            }

                            if (fiscalNumber == "-1")
                            {
                                fiscalNumber = dtEmployee.Rows[0]["fiscalNumber"].ToString();
                            }

                            //socialSecurityNumber	Social security number

                            if (socialSecurityNumber == "")
                            {
                                socialSecurityNumber = dtEmployee.Rows[0]["socialSecurity"].ToString();
                            }

                            //homePhone	Home telephone

                            if (homePhone == "")
                            {
                                homePhone = dtEmployee.Rows[0]["personalHousePhone"].ToString();
                            }

                            //mobilePhone	Telephone
                            if (mobilePhone == "")
                            {
                                mobilePhone = dtEmployee.Rows[0]["personalMobilePhone"].ToString();
                            }

                            //deviceName	Text to display on the device
                            if (deviceName == "")
                            {
                                deviceName = dtEmployee.Rows[0]["deviceName"].ToString();
                            }
                            try
                            {
                                // A DBNull column's ToString is empty, so a missing per-employee
                                // value leaves the global setting in place. An unparsable value
                                // falls back to the global setting in the catch.
                                if (dtEmployee.Rows[0]["ignoreHolidays"] != null && dtEmployee.Rows[0]["ignoreHolidays"].ToString() != "")
                                {
                                    ignoreHolidays = Convert.ToBoolean(dtEmployee.Rows[0]["ignoreHolidays"]);
                                }
                            }
                            catch
                            {
                                ignoreHolidays = this.TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreHolidays;
                            }
                            try
                            {
                                if (dtEmployee.Rows[0]["ignoreExtraHours"] != null && dtEmployee.Rows[0]["ignoreExtraHours"].ToString() != "")
                                {
                                    ignoreExtraHours = Convert.ToBoolean(dtEmployee.Rows[0]["ignoreExtraHours"]);
                                }
                            }
                            catch
                            {
                                ignoreExtraHours = this.TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreExtraHours;
                            }

                            // Updates the existing record. It keeps the stored number and other
                            // stored columns, but takes name and email from the file, passes email
                            // into two parameters, and writes the file's number as the RH employee
                            // number.
                            string result = this.TimeTrackLogic.Logic.DbMethods.AddOrUpdateEmployee(
                            Convert.ToInt32(dtEmployee.Rows[0]["number"]),
                            name,
                            genre,
                            PWD,
                            dateBirth,
                            dtEmployee.Rows[0]["idDepartment"].ToString(),
                            fiscalNumber, //fiscal number
                            identityTicket,
                            identityTicketDate,
                            dtEmployee.Rows[0]["identityTicketCity"].ToString(),
                            dtEmployee.Rows[0]["passportNumber"].ToString(),
                            dtEmployee.Rows[0]["passportCountry"].ToString(),
                            joinDate,
                            dtEmployee.Rows[0]["nationality"].ToString(),
                            morada,
                            codPostal,
                            dtEmployee.Rows[0]["companyMobilePhone"].ToString(),
                            dtEmployee.Rows[0]["city"].ToString(),
                            dtEmployee.Rows[0]["country"].ToString(),
                            homePhone,
                            mobilePhone,
                            email,
                            dtEmployee.Rows[0]["companyPhone"].ToString(),
                            email,
                            dtEmployee.Rows[0]["password"].ToString(),
                            dtEmployee.Rows[0]["photo"].ToString(),
                            dtEmployee.Rows[0]["emergencyName1"].ToString(),
                            dtEmployee.Rows[0]["emergencyPhone1"].ToString(),
                            dtEmployee.Rows[0]["emergencyName2"].ToString(),
                            dtEmployee.Rows[0]["emergencyPhone2"].ToString(),
                            dtEmployee.Rows[0]["bloodType"].ToString(),
                            true,
                            dtEmployee.Rows[0]["notes"].ToString(),
                            id,
                            false,
                            dtEmployee.Rows[0]["idProfile"].ToString(),
                            socialSecurityNumber,
                            dtEmployee.Rows[0]["idAcademicDegree"].ToString(),
                            dtEmployee.Rows[0]["workType"].ToString(),
                            deviceName,
                            Convert.ToInt32(dtEmployee.Rows[0]["devicePrivilege"]),
                            dtEmployee.Rows[0]["minWeekHours"].ToString(),
                            employeeCode, // RHEmployeeNumber
                            dtEmployee.Rows[0]["activeDirName"].ToString(),
                            Convert.ToInt32(dtEmployee.Rows[0]["hoursPackage"]),
                            Convert.ToInt32(dtEmployee.Rows[0]["maritalStatus"]),
                            dtEmployee.Rows[0]["vigilantNumber"].ToString(),
                            dtEmployee.Rows[0]["nib"].ToString(), //NIB>
                            Convert.ToInt32(dtEmployee.Rows[0]["typeID1"]), //TypeID1>
                            Convert.ToInt32(dtEmployee.Rows[0]["typeID2"]), //TypeID2>
                            dependentNumber, //DependentNumber">
                            dtEmployee.Rows[0]["initials"].ToString(), //Initials>
                            0, //Hours><
                            "1", //IsAssiduous>
                            0, //TypePayment>
                            dtEmployee.Rows[0]["nib2"].ToString(), //NIB2>
                            dtEmployee.Rows[0]["nib3"].ToString(), //NIB3>
                            dtEmployee.Rows[0]["nib4"].ToString(), //NIB4>
                            dtEmployee.Rows[0]["workCity"].ToString(), //WorkCity>
                            ignoreHolidays,
                            Convert.ToDateTime(dtEmployee.Rows[0]["publicFunctionJoinDate"].ToString()),
                            dtEmployee.Rows[0]["professionalSituation"].ToString(), //ProfessionSituation
                            dtEmployee.Rows[0]["numberProfessionalSituation"].ToString(), //NumberProfessionSituation
                            ignoreExtraHours,
                            false,
                            0,
                            0, 0, false, false, "", true, true, dtEmployee.Rows[0]["companyNumber"].ToString(), "623e6c22-5f51-469d-851e-818b95d5bf32",
                            dtEmployee.Rows[0]["pharmaceuticalAssociationRegistrationNumber"].ToString(),
                            dtEmployee.Rows[0]["pharmaceuticalAssociationProfessionalCard"].ToString(),
                            dtEmployee.Rows[0]["insuranceType"].ToString(),
                            dtEmployee.Rows[0]["insuranceCompany"].ToString(),
                            dtEmployee.Rows[0]["insurancePolicy"].ToString(),
                            Convert.ToDateTime(dtEmployee.Rows[0]["insuranceStartDate"]),
                            Convert.ToDateTime(dtEmployee.Rows[0]["insuranceEndDate"]),
                            Convert.ToDateTime(dtEmployee.Rows[0]["exitDate"]),
                            Convert.ToDateTime(dtEmployee.Rows[0]["a1"]),
                            Convert.ToBoolean(dtEmployee.Rows[0]["differentTypeExtraHours"]),
                            Convert.ToBoolean(dtEmployee.Rows[0]["dislocated"]),
                            dtEmployee.Rows[0]["measure"].ToString(),
                            dtEmployee.Rows[0]["measureDescription"].ToString(),
                            dtEmployee.Rows[0]["humanResourcesArea"].ToString(),
                            dtEmployee.Rows[0]["humanResourcesAreaDescription"].ToString(),
                            dtEmployee.Rows[0]["humanResourcesSubarea"].ToString(),
                            dtEmployee.Rows[0]["humanResourcesSubareaDescription"].ToString(),
                            dtEmployee.Rows[0]["employeeGroup"].ToString(),
                            dtEmployee.Rows[0]["employeeGroupDescription"].ToString(),
                            dtEmployee.Rows[0]["employeeSubgroup"].ToString(),
                            dtEmployee.Rows[0]["employeeSubgroupDescription"].ToString(),
                            dtEmployee.Rows[0]["processingArea"].ToString(),
                            dtEmployee.Rows[0]["processingAreaDescription"].ToString(),
                            dtEmployee.Rows[0]["position"].ToString(),
                            dtEmployee.Rows[0]["positionDescription"].ToString(),
                            dtEmployee.Rows[0]["profession"].ToString(),
                            dtEmployee.Rows[0]["professionDescription"].ToString(),
                            Convert.ToBoolean(dtEmployee.Rows[0]["isPensioner"]),
                            Convert.ToBoolean(dtEmployee.Rows[0]["isDeceased"]),
                            true,
                            "",
                            true,
                            true
                            );

                            // "-1" is the failure result. Any other value counts the row and
                            // triggers the superior reset.
                            if (result != "-1")
                            {
                                // The superior links are cleared before re-adding, so the link is
                                // replaced rather than appended. If numberSuperior is empty or
                                // matches no employee, the employee ends with no superior.
                                this.TimeTrackLogic.Logic.DbMethods.DeleteEmployeeSuperior(id);

                                //Adicionar superior
                                if (numberSuperior != "")
                                {
                                    System.Data.DataTable dtEmp = this.TimeTrackLogic.Logic.DbMethods.GetEmployeeFromRHNumber(numberSuperior, false);
                                    if (dtEmp != null && dtEmp.Rows.Count > 0)
                                    {
                                        string superiorIdEmployees = dtEmp.Rows[0]["idEmployees"].ToString();
                                        this.TimeTrackLogic.Logic.DbMethods.addEmployeeSuperior(id, superiorIdEmployees, 1, "0;1;2");
                                    }
                                }
                                // A row is counted even if no superior is found.
                                total++;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception for this row is logged, and the row is skipped without
                            // being counted. The loop continues with the next row.
                            Shared.Log.Error("PHC Employees, import button click ", ex);
                        }
                    }

                }
                else
                {
                    // Creates a new employee with the file's number, name and email. Every other
                    // field gets a fixed default or a placeholder. This call has no try, so an
                    // exception here ends the whole import.
                    string result = this.TimeTrackLogic.Logic.DbMethods.AddOrUpdateEmployee(
                        number,
                        name,
                        genre,
                        PWD,
                        dateBirth,
                        "623e6c22-5f51-469d-851e-818b95d5bf33", //idDepartment
                        fiscalNumber, //fiscal number
                        identityTicket,
                        identityTicketDate,
                        "34e64f4f-07a3-4723-a660-27a1eef32f0d",
                        "0",
                        "45eebe60-f844-40e1-92d5-c1cc1527b450",
                        joinDate,
                        "56a231af-85fe-4511-aca6-8a823a0ee22a",
                        morada,
                        codPostal,
                        "",
                        "34e64f4f-07a3-4723-a660-27a1eef32f0d",
                        "45eebe60-f844-40e1-92d5-c1cc1527b450",
                        homePhone,
                        mobilePhone,
                        email,
                        "",//workPhone
                        email,
                        "0",//password
                        avatarImage,//photo
                        "",//emergencyname1
                        "",//emergend phone 1
                        "",//emergency name 2
                        "",//emergency phone
                        "",//blood type
                        true,//is active
                        "",//notes
                        id,
                        true,
                        "88ef540a-3a00-4187-9cd8-89bd5877e692",
                        socialSecurityNumber,
                        "b556dbb3-1c92-41e6-a8b6-3b2ae5a4bc5c",
                        "Full-Time",//work type
                        deviceName,
                        1,
                        "",//min week hours
                        employeeCode,
                        "",//ad name
                        Convert.ToInt32(this.TimeTrackLogic.Logic.Parameters.ParametersDto.UseHourPackage),//hours package
                        0,//marital status
                        "0",
                        "",//nib1
                        0,//type ID 1
                        4,////type ID 2
                        dependentNumber,//dependentnumber
                        "",//initials
                        0,//hours
                        "1",//isasiduous
                        0,//type payment
                        "",//nib2
                        "",//nib3
                        "",//nib4
                        "34e64f4f-07a3-4723-a660-27a1eef32f0d",//work city
                        ignoreHolidays,
                        new DateTime(1900, 01, 01),//public function join date
                        "",//professional situation
                        "",//number professional situation
                        ignoreExtraHours,
                        false,
                        0,
                        0, 0, false, false, "", true, true, "", "623e6c22-5f51-469d-851e-818b95d5bf32", "", "", "", "", "", new DateTime(1900, 01, 01), new DateTime(1900, 01, 01), new DateTime(2100, 12, 31),
                        new DateTime(2100, 12, 31), false, false, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", false, false, true, "", true, true
                        );

                    // Here the returned value is used as the new employee's id for the superior
                    // calls, in place of the "0" id passed in.
                    if (result != "-1")
                    {
                        this.TimeTrackLogic.Logic.DbMethods.DeleteEmployeeSuperior(result);

                        //Adicionar superior
                        if (numberSuperior != "")
                        {
                            System.Data.DataTable dtEmp = this.TimeTrackLogic.Logic.DbMethods.GetEmployeeFromRHNumber(numberSuperior, false);
                            if (dtEmp != null && dtEmp.Rows.Count > 0)
                            {
                                string superiorIdEmployees = dtEmp.Rows[0]["idEmployees"].ToString();
                                this.TimeTrackLogic.Logic.DbMethods.addEmployeeSuperior(result, superiorIdEmployees, 1, "0,1,2");
                            }
                        }
                        total++;
                    }
                }
            }

            // Runs once after all rows, and only if no exception escaped the loop.
            RefreshEmployeesDepartmentsData(true, false);

            return total;
        }

        /// <summary>
        /// Counts and import logic live in the SAP helper. This handler only checks the session
        /// table and reports the returned count.
        /// </summary>
        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            try
            {
                // A null table, meaning no upload or a failed parse, leaves the click with no
                // effect and no message.
                if (dtExcel12 != null)
                {
                    if (dtExcel12.Rows.Count == 0)
                    {
                        ShowAlertBox(Resources.Localization.Resx.ThereAreNoEmployeeScalesToSynchronizeUseTheRefreshButton, "Error");
                        return;
                    }
                    int result = sap.importDataTableEmployeesScales(dtExcel12);

                    ShowAlertBox(Resources.Localization.Resx.Synchronized + " " + result.ToString() + "!", "Success");

                }
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error import schedules from SAP!", ex);
                ShowAlertBox(Resources.Localization.Resx.ErrorImportingFile, "Error");
            }

        }

        protected void UploadFile(object sender, EventArgs e)
        {
            // GetFileName drops any directory part of the client-supplied name. For example,
            // C:\docs\scales.xlsx becomes scales.xlsx.
            string fileName = System.IO.Path.GetFileName(this.FileUploadDocument.FileName);
            string fileLocation = this.tempPath + "\\" + fileName;

            // Trimming before appending one backslash gives exactly one trailing separator. For
            // example, C:\Temp\temp\abcd1234 becomes C:\Temp\temp\abcd1234\. The trailing
            // separator keeps a sibling folder such as abcd1234x from passing the prefix test.
            string basePath = System.IO.Path.GetFullPath(this.tempPath).TrimEnd('\\') + "\\";
            // If the resolved location is not inside the temp folder, the method returns without
            // saving, showing a message or changing the grid.
            if (!System.IO.Path.GetFullPath(fileLocation).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            this.FileUploadDocument.SaveAs(fileLocation);

            Label1.Visible = true;
            // The import button is enabled here. If parsing fails, it is disabled again and the
            // session table is cleared.
            this.ButtonImport.Enabled = true;

            try
            {
                // A successful parse replaces the session table and rebinds the grid, so a later
                // import uses this file's rows.
                this.dtExcel12 = sap.importFileEmployeesScales(fileLocation);

                ASPxGridView1.DataSource = dtExcel12;
                ASPxGridView1.DataBind();
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error import employees from SAP: " + ex.Message, ex);
                // Clearing the table and disabling the button keeps a failed upload from being
                // imported. A click then finds null and does nothing.
                this.dtExcel12 = null;
                this.ButtonImport.Enabled = false;
                ShowAlertBox(Resources.Localization.Resx.ErrorImportingFile, "Error");
            }
            finally
            {
                try
                {
                    // The file is deleted whether or not parsing succeeded, because only the
                    // parsed table in session is needed afterwards. A failed delete is logged and
                    // not rethrown.
                    System.IO.File.Delete(fileLocation);
                }
                catch (Exception ex)
                {
                    Shared.Log.Error("", ex);
                }
            }
        }
    }
}
