/*
 * Lets a user load an employee spreadsheet, pick rows in a grid, and create or update employees
 * from them, and also download employee data as Excel. The upload handler saves the file under the
 * temp path and keeps that path in session. ASPxButtonConsult_Click reads the first sheet into the
 * session table dtTOConline, gives each row a random "id" key and binds the grid. Page_Load
 * rebinds that table on every postback, so ButtonImport_Click can read selected rows by visible
 * index, check license limits and call AddOrUpdateEmployee as the two checkboxes allow. The two
 * export handlers fill a 44-column table for DownloadExcelFile.
 */
using ClosedXML.Excel;
using DevExpress.Web;
using ExcelDataReader;
using DevExpress.Utils;
using System;
using System.Data;
using System.IO;
using System.Threading;
using time.track.logic;
using time.track.utils;
using time.track.logic.Resources.Localization;

namespace time.track_portal.ImportExport
{
    public partial class IntegrationTOConlineImport : BasePageExtended
    {
        /// <summary>
        /// Sheet loaded by ASPxButtonConsult_Click, kept in Session so it survives postbacks and
        /// callbacks. It stays null until a sheet with at least one table has been read. Page_Load
        /// rebinds it and ButtonImport_Click reads it. It is keyed per session, so every page
        /// instance in the same session sees the same table.
        /// </summary>
        public DataTable dtTOConline { get { return (DataTable)Session["IntegrationTOConlineImport_dtTOConline"]; } set { Session.Add("IntegrationTOConlineImport_dtTOConline", value); } }

        /// <summary>
        /// Full server path of the last uploaded file, stored in Session by
        /// UploadControl_FileUploadComplete and read by ASPxButtonConsult_Click.
        /// </summary>
        public string IntegrationTOConlineImportFileName
        {
            get
            {
                // Null if nothing has been uploaded in this session; the cast gives null rather
                // than throwing.
                return (string)Session["IntegrationTOConlineImportFileName"];
            }
            set
            {
                Session.Add("IntegrationTOConlineImportFileName", value);
            }
        }

        /// <summary>
        /// Runs before any button handler on each request, which is why the grid rebinding below
        /// must happen here and not in the handlers.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The module flag is only consulted outside the cloud. When IsCloud() is true the
            // check receives true. Otherwise it receives fLicence.ModuleExportation, and false
            // when TimeTrackLogic or fLicence is null: a null IsCloud() result is "!= true", so it
            // falls to the licence branch, which then yields false.
            if (!ValidateUserAccess(null, TimeTrackLogic?.IsCloud() != true ? TimeTrackLogic?.fLicence?.ModuleExportation ?? false : true))
            {
                // Leaving here skips both the first-load setup and the grid rebinding, so no data
                // is bound for the rest of this request.
                return;
            }
            // Initial GET only: label texts, one page-view audit entry and the temp path used by
            // the upload handler.
            if (!IsCallback && !IsPostBack)
            {
                loadLanguageResources();

                AddViewPageAudit("TOConline");
                UpdateTempPath();
            }
            else
            {
                // Label and breadcrumb texts are set again on every postback, so they always
                // reflect the resources of the current request.
                loadLanguageResources();
                // The grid keeps no data source between requests. Rebinding from the session table
                // here, before click events run, is what lets ButtonImport_Click call Selection
                // and GetDataRow on the selected rows. Without a consulted sheet nothing is bound.
                if (dtTOConline != null)
                {
                    // Must match the hidden "id" column added in ASPxButtonConsult_Click; the grid
                    // tracks row selection by this key across postbacks.
                    ASPxGridView1.KeyFieldName = "id";
                    ASPxGridView1.Visible = true;
                    ASPxGridView1.DataSource = dtTOConline;
                    ASPxGridView1.DataBind();
                }
            }
        }

        /// <summary>
        /// Sets the breadcrumb, the active menu entries, the page header and the import button
        /// caption. Both branches of Page_Load call it.
        /// </summary>
        private void loadLanguageResources()
        {
            this.UpdateBreadcrumbText(time.track.logic.Resources.Localization.Resx.ImportExport, "TOConline");
            SetActiveMenuItems("ParentImportExport", "TOConlineImport");
            PageHeaderLabel.Text = "TOConline";
            ButtonImport.Text = time.track.logic.Resources.Localization.Resx.Import;
        }

        /// <summary>
        /// Works in two passes over the selected rows. The first counts how many would be new
        /// employees for the licence checks. The second creates or updates each valid row. Any
        /// exception aborts the rest of the loop, but rows already saved stay saved.
        /// </summary>
        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            // A sheet with only one row is treated like no sheet and ends in the
            // NoUsersToImportPlease alert.
            if (dtTOConline != null && dtTOConline.Rows.Count > 1)
            {
                try
                {
                    // arr holds the visible indices of the selected rows, in grid order.
                    // selectedRows is the next free slot. Example: rows 0, 2 and 5 selected gives
                    // arr = {0, 2, 5}.
                    int[] arr = new int[ASPxGridView1.Selection.Count];
                    int selectedRows = 0;
                    for (int i = 0; i < ASPxGridView1.VisibleRowCount; i++)
                        if (ASPxGridView1.Selection.IsRowSelected(i))
                        {
                            arr[selectedRows] = i;
                            selectedRows++;
                        }
                    // Number of selected rows whose employee number is not yet in dtLicenseUsers,
                    // used only for the limit checks below.
                    int numberOfAddedUsers = 0;
                    if (arr.Length > 0)
                    {
                        // Employee list the first pass looks numbers up in. It is read once before
                        // the loop rather than per row.
                        DataTable dtLicenseUsers = TimeTrackLogic.Logic.DbMethods.getAllEmployeesDetails("4a4ba34f-3395-4544-843c-db227dd9c1fb", true, false);
                        time.track.utils.Shared.Log.Debug("Check employees limit");
                        foreach (var i in arr)
                        {
                            DataRow r = ASPxGridView1.GetDataRow(i);
                            int number = -1;
                            // A row counts only when column 0 parses as an int and column 1 (the
                            // name) is non-empty. The second pass applies the same test, so header
                            // or blank rows are skipped in both passes.
                            if (int.TryParse(r[0].ToString(), out number) && r[1].ToString() != "")
                            {
                                // DataTable.Select filter on the number column. Example: row "123"
                                // with name "X" and no stored 123 adds one to numberOfAddedUsers;
                                // an existing 123 adds nothing, because that row would update
                                // instead of insert.
                                if (dtLicenseUsers.Select(string.Format("number = '{0}'", number)).Length == 0)
                                {
                                    numberOfAddedUsers++;
                                }
                            }
                        }
                    }
                    // Strict comparison: with UsersLimit 50 and 47 current employees, 3 new rows
                    // pass (50 is not > 50) but 4 are refused. The whole import stops before any
                    // row is written.
                    if (TimeTrackLogic.Logic.DbMethods.getEmployeesCount() + numberOfAddedUsers > TimeTrackLogic.fLicence.UsersLimit)
                    {
                        // The message is formatted with the application version name and the
                        // limit, and the alert is given "IntegrationExcel.aspx" as its page
                        // argument.
                        this.ShowAlertBox(String.Format(time.track.logic.Resources.Localization.Resx.YouAreTryingToImportNewEmployeesThatExceedTheLicenseLimitEliminateTheseFileEmployeesOrContactTheSupplier, TimeTrackLogic.Logic.Parameters.TimeTrackPermitions.AppVersionName, TimeTrackLogic.fLicence.UsersLimit), "Warning", "IntegrationExcel.aspx");
                        return;
                    }

                    // Cloud installations also check the count from GetNumberOfUsersCloud against
                    // UsersLimitCloud, after the check above has passed.
                    if(TimeTrackLogic.IsCloud())
                    {
                        int numberOfEmployees = TimeTrackLogic.Logic.DbMethods.GetNumberOfUsersCloud();
                        // Uses >=, so reaching the limit already blocks. With 47 users and
                        // UsersLimitCloud 50, importing 3 new rows stops here, while 2 pass.
                        if (numberOfEmployees + numberOfAddedUsers >= TimeTrackLogic.fLicence.UsersLimitCloud)
                        {
                            // Logs the counts that caused the refusal before the user sees the
                            // alert.
                            time.track.utils.Shared.Log.Debug(string.Format("Current users in all database: {0}. Licence limit: {1}", numberOfEmployees, TimeTrackLogic.fLicence.UsersLimitCloud));
                            this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.YouAreTryingToImportNewEmployeesThatExceedTheLicenseLimitEliminateTheseFileEmployeesOrContactTheSupplier, "Error", "IntegrationExcel.aspx");
                            return;
                        }
                    }

                    // Empty selection skips the import and falls to the
                    // SelectAtLeastOneUserToImport alert below. The limit checks above still ran,
                    // with zero added users.
                    if (arr.Length > 0)
                    {
                        time.track.utils.Shared.Log.Debug("Proccess TOConline file");
                        foreach (var i in arr)
                        {
                            // Reads the row through the grid by visible index, which depends on
                            // Page_Load having bound dtTOConline in this request.
                            DataRow dr = ASPxGridView1.GetDataRow(i);
                            int number = -1;
                            if (int.TryParse(dr[0].ToString(), out number) && dr[1].ToString() != "")
                            {
                                // now is captured once per row on purpose. birth (now minus one
                                // year) and joinDate (now) act as "not supplied" markers that the
                                // update branch compares by exact value, so both must come from
                                // the same instant.
                                DateTime now = DateTime.Now;
                                time.track.utils.Shared.Log.Debug("Process number: " + number.ToString());
                                string name = dr[1].ToString();
                                DateTime birth = now.AddYears(-1);
                                DateTime joinDate = now;
                                int gender = 0;
                                string department = "623e6c22-5f51-469d-851e-818b95d5bf33"; //Undefined
                                string ticket = "";
                                string fiscalNumber = "";
                                string socStc = "";
                                string address = "";
                                string postalCode = "";
                                string city = "34e64f4f-07a3-4723-a660-27a1eef32f0d"; //Undefined
                                string phone = "";
                                string mobile = "";
                                string email = "";
                                bool enable = true;
                                // Starts equal to name. The update branch replaces it with the
                                // stored device name while it still equals name; the insert branch
                                // shortens it to 10 characters.
                                string deviceName = name;
                                string normalCardNumber = "";

                                // Fixed column positions: 2 social security, 3 fiscal number, 4
                                // join date, 8 birth date, 9 identity ticket, 10 gender, 16
                                // address, 17 postal code, 18 city, 20 email, 21 phone, 22 mobile,
                                // 34 department, 35 QR code, 36 card. Each read is guarded by
                                // Columns.Count, so narrower sheets keep the defaults.
                                socStc = (dtTOConline.Columns.Count > 2) ? dr[2].ToString() : socStc;
                                fiscalNumber = (dtTOConline.Columns.Count > 3) ? dr[3].ToString() : fiscalNumber;
                                // An unparsable date is swallowed and joinDate keeps the now
                                // marker, so the update branch will then fall back to the stored
                                // join date.
                                if (dtTOConline.Columns.Count > 4 && dr[4].ToString() != "")
                                    try { joinDate = Convert.ToDateTime(dr[4]); }
                                    catch { }
                                // Same pattern as the join date: a bad or missing value leaves the
                                // now-minus-one-year marker in place.
                                if (dtTOConline.Columns.Count > 8 && dr[8].ToString() != "")
                                    try { birth = Convert.ToDateTime(dr[8]); }
                                    catch { }
                                if (dtTOConline.Columns.Count > 9 && dr[9].ToString() != "")
                                    ticket = dr[9].ToString();
                                if (dtTOConline.Columns.Count > 10 && dr[10].ToString() != "")
                                {
                                    int gender_aux = -1;
                                    // Numeric gender: 0 and 1 are taken as given, and values above
                                    // 1 become 0, so "2" ends up as 0.
                                    if (int.TryParse(dr[10].ToString(), out gender_aux))
                                    {
                                        gender = gender_aux;
                                        if (gender > 1)
                                            gender = 0;
                                    }
                                    else
                                    {
                                        // Text gender is matched case-insensitively against the
                                        // listed masculine and feminine forms. Any other text
                                        // leaves gender at 0.
                                        if (dr[10].ToString().Equals("masculino", StringComparison.OrdinalIgnoreCase) ||
                                            dr[10].ToString().Equals("m.", StringComparison.OrdinalIgnoreCase) ||
                                            dr[10].ToString().Equals("masc.", StringComparison.OrdinalIgnoreCase) ||
                                            dr[10].ToString().Equals("m", StringComparison.OrdinalIgnoreCase) ||
                                            dr[10].ToString().Equals("masc", StringComparison.OrdinalIgnoreCase))
                                            gender = 0;
                                        else if (dr[10].ToString().Equals("feminino", StringComparison.OrdinalIgnoreCase) ||
                                                 dr[10].ToString().Equals("f.", StringComparison.OrdinalIgnoreCase) ||
                                                 dr[10].ToString().Equals("fem.", StringComparison.OrdinalIgnoreCase) ||
                                                 dr[10].ToString().Equals("f", StringComparison.OrdinalIgnoreCase) ||
                                                 dr[10].ToString().Equals("fem", StringComparison.OrdinalIgnoreCase))
                                            gender = 1;
                                    }
                                }
                                address = (dtTOConline.Columns.Count > 16) ? dr[16].ToString() : address;
                                postalCode = (dtTOConline.Columns.Count > 17) ? dr[17].ToString() : postalCode;
                                // City column: a GUID is taken as the city id directly, otherwise
                                // the text is looked up by name. No match keeps the default id,
                                // which the update branch then replaces with the stored city.
                                if (dtTOConline.Columns.Count > 18 && dr[18].ToString() != "")
                                {
                                    Guid aux;
                                    if (Guid.TryParse(dr[18].ToString(), out aux))
                                        city = aux.ToString();
                                    else
                                    {
                                        // When several cities share the name, the first returned
                                        // row wins. Unlike the department lookup, the name is not
                                        // trimmed.
                                        DataTable dtCities = TimeTrackLogic.Logic.DbMethods.getCitiesByName(dr[18].ToString());
                                        if (dtCities != null && dtCities.Rows.Count > 0)
                                        {
                                            city = dtCities.Rows[0]["idCity"].ToString();
                                        }
                                    }
                                }
                                email = (dtTOConline.Columns.Count > 20) ? dr[20].ToString() : email;
                                phone = (dtTOConline.Columns.Count > 21) ? dr[21].ToString() : phone;
                                mobile = (dtTOConline.Columns.Count > 22) ? dr[22].ToString() : mobile;
                                // Department column, resolved like the city: GUID text is used as
                                // is, otherwise a trimmed name lookup takes the first match's
                                // idDepartment. Without a match the default department id remains.
                                if (dtTOConline.Columns.Count > 34 && dr[34].ToString() != "")
                                {
                                    Guid aux;
                                    if (Guid.TryParse(dr[34].ToString(), out aux))
                                    {
                                        department = aux.ToString();
                                    }
                                    else
                                    {
                                        DataTable dtDepartment = TimeTrackLogic.Logic.DbMethods.GetDepartmentDataTableByName(dr[34].ToString().Trim());
                                        if (dtDepartment != null && dtDepartment.Rows.Count > 0)
                                        {
                                            department = dtDepartment.Rows[0]["idDepartment"].ToString();
                                        }
                                    }
                                }
                                string qrCode = "";
                                // QR code and card number are copied as text when present. In both
                                // branches they overwrite what is stored, even with an empty
                                // string when the sheet cell is blank.
                                if (dtTOConline.Columns.Count > 35 && dr[35] != null && dr[35].ToString() != "")
                                {
                                    qrCode = dr[35].ToString();
                                }
                                if (dtTOConline.Columns.Count > 36 && dr[36] != null && dr[36].ToString() != "")
                                {
                                    normalCardNumber = dr[36].ToString();
                                }

                                // Looks up an existing employee by number. A hit goes to the
                                // update branch, guarded by ASPxCheckBoxUpdateEmployees; a miss
                                // goes to the insert branch, guarded by ASPxCheckBoxAddEmployee.
                                // Unchecked boxes only log.
                                DataTable dtDup = TimeTrackLogic.Logic.DbMethods.GetEmployeeFromNumber(number, true, false);
                                if (dtDup != null && dtDup.Rows.Count > 0)
                                {
                                    if (!ASPxCheckBoxUpdateEmployees.Checked)
                                    {
                                        time.track.utils.Shared.Log.Debug("Number exists, ignore update");
                                    }
                                    else
                                    {
                                        time.track.utils.Shared.Log.Debug("Number exists, Update employee");
                                        // Stored dependence number, kept at 0 if it is empty or
                                        // will not convert.
                                        int dependenceNumber = 0;
                                        try
                                        {
                                            if (dtDup.Rows[0]["dependenceNumber"] != null && dtDup.Rows[0]["dependenceNumber"].ToString() != "")
                                                dependenceNumber = Convert.ToInt32(dtDup.Rows[0]["dependenceNumber"]);
                                        }
                                        catch { }
                                        // The markers from the row start mean "sheet gave no
                                        // date". Example: a sheet without column 8 leaves birth
                                        // equal to now minus one year, so the stored dateBirth is
                                        // used instead.
                                        if (birth == now.AddYears(-1) && dtDup.Rows[0]["dateBirth"].ToString() != "")
                                            birth = Convert.ToDateTime(dtDup.Rows[0]["dateBirth"]);
                                        if (joinDate == now && dtDup.Rows[0]["joinDate"].ToString() != "")
                                            joinDate = Convert.ToDateTime(dtDup.Rows[0]["joinDate"]);
                                        // 0 is read as "no gender given", so a sheet value of 0 or
                                        // a masculine text form is replaced by the stored gender.
                                        // Example: stored 1 with sheet "M" stays 1.
                                        if (gender == 0)
                                            gender = Convert.ToInt32(dtDup.Rows[0]["gender"]);
                                        int deficiency = 0;
                                        try
                                        {
                                            if (dtDup.Rows[0]["deficiency"] != null && dtDup.Rows[0]["deficiency"].ToString() != "")
                                                deficiency = Convert.ToInt32(dtDup.Rows[0]["deficiency"]);
                                        }
                                        catch { }
                                        // "-1" and empty both mean missing for ticket and fiscal
                                        // number. Other text fields below fall back only when
                                        // empty.
                                        if (ticket == "-1" || ticket == "")
                                            ticket = dtDup.Rows[0]["identityTicket"].ToString();
                                        if (fiscalNumber == "-1" || fiscalNumber == "")
                                            fiscalNumber = dtDup.Rows[0]["fiscalNumber"].ToString();
                                        if (socStc == "")
                                            socStc = dtDup.Rows[0]["socialSecurity"].ToString();
                                        if (address == "")
                                            address = dtDup.Rows[0]["address"].ToString();
                                        if (postalCode == "")
                                            postalCode = dtDup.Rows[0]["postalCode"].ToString();
                                        // The default city id from the row start marks "city not
                                        // resolved", so the stored city is kept.
                                        if (city == "34e64f4f-07a3-4723-a660-27a1eef32f0d")
                                            city = dtDup.Rows[0]["city"].ToString();
                                        if (phone == "")
                                            phone = dtDup.Rows[0]["personalHousePhone"].ToString();
                                        if (mobile == "")
                                            mobile = dtDup.Rows[0]["personalMobilePhone"].ToString();
                                        if (email == "")
                                            email = dtDup.Rows[0]["personalEmail"].ToString();
                                        // deviceName has not changed since the row start, so in an
                                        // update this always restores the stored device name.
                                        if (deviceName == "" || deviceName == name)
                                            deviceName = dtDup.Rows[0]["deviceName"].ToString();
                                        // Each flag starts from the global parameter and is
                                        // overridden by the stored employee value. A conversion
                                        // error resets it to the global parameter.
                                        bool ignoreHolidays = TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreHolidays;
                                        try
                                        {
                                            if (dtDup.Rows[0]["ignoreHolidays"] != null && dtDup.Rows[0]["ignoreHolidays"].ToString() != "")
                                                ignoreHolidays = Convert.ToBoolean(dtDup.Rows[0]["ignoreHolidays"]);
                                        }
                                        catch { ignoreHolidays = TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreHolidays; }
                                        bool ignoreExtraHours = TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreExtraHours;
                                        try
                                        {
                                            if (dtDup.Rows[0]["ignoreExtraHours"] != null && dtDup.Rows[0]["ignoreExtraHours"].ToString() != "")
                                                ignoreExtraHours = Convert.ToBoolean(dtDup.Rows[0]["ignoreExtraHours"]);
                                        }
                                        catch { ignoreExtraHours = TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreExtraHours; }
                                        // Writes the employee using the stored idEmployees. Fields
                                        // the sheet does not carry are copied from the stored row
                                        // so that the update does not clear them. The direct
                                        // Convert calls on stored columns throw on values that do
                                        // not convert, which the outer catch turns into the
                                        // generic error and ends the loop.
                                        TimeTrackLogic.Logic.DbMethods.AddOrUpdateEmployee(number, name, gender, deficiency,
                                            birth,
                                            department,
                                            fiscalNumber,
                                            ticket,
                                            Convert.ToDateTime(dtDup.Rows[0]["identityTicketDate"]),
                                            dtDup.Rows[0]["identityTicketCity"].ToString(),
                                            dtDup.Rows[0]["passportNumber"].ToString(),
                                            dtDup.Rows[0]["passportCountry"].ToString(),
                                            joinDate,
                                            dtDup.Rows[0]["nationality"].ToString(),
                                            address,
                                            postalCode,
                                            dtDup.Rows[0]["companyMobilePhone"].ToString(),
                                            city,
                                            dtDup.Rows[0]["country"].ToString(),
                                            phone,
                                            mobile,
                                            email,
                                            dtDup.Rows[0]["companyPhone"].ToString(),
                                            dtDup.Rows[0]["companyEmail"].ToString(),
                                            dtDup.Rows[0]["password"].ToString(),
                                            dtDup.Rows[0]["photo"].ToString(),
                                            dtDup.Rows[0]["emergencyName1"].ToString(),
                                            dtDup.Rows[0]["emergencyPhone1"].ToString(),
                                            dtDup.Rows[0]["emergencyName2"].ToString(),
                                            dtDup.Rows[0]["emergencyPhone2"].ToString(),
                                            dtDup.Rows[0]["bloodType"].ToString(),
                                            enable,
                                            dtDup.Rows[0]["notes"].ToString(),
                                            dtDup.Rows[0]["idEmployees"].ToString(),
                                            false,
                                            dtDup.Rows[0]["idProfile"].ToString(),
                                            socStc,
                                            dtDup.Rows[0]["idAcademicDegree"].ToString(),
                                            dtDup.Rows[0]["workType"].ToString(),
                                            deviceName,
                                            Convert.ToInt32(dtDup.Rows[0]["devicePrivilege"]),
                                            dtDup.Rows[0]["minWeekHours"].ToString(),
                                            dtDup.Rows[0]["rhEmployeeNumber"].ToString(),
                                            dtDup.Rows[0]["activeDirName"].ToString(),
                                            Convert.ToInt32(dtDup.Rows[0]["hoursPackage"]),
                                            Convert.ToInt32(dtDup.Rows[0]["maritalStatus"]),
                                            dtDup.Rows[0]["vigilantNumber"].ToString(),
                                            dtDup.Rows[0]["nib"].ToString(),
                                            Convert.ToInt32(dtDup.Rows[0]["typeID1"]),
                                            Convert.ToInt32(dtDup.Rows[0]["typeID2"]),
                                            dependenceNumber,
                                            dtDup.Rows[0]["initials"].ToString(),
                                            Convert.ToInt32(dtDup.Rows[0]["removeLunchHour"]),
                                            dtDup.Rows[0]["price"].ToString(),
                                            Convert.ToInt32(dtDup.Rows[0]["removeLunchHourWithoutMoviments"]),
                                            dtDup.Rows[0]["nib2"].ToString(),
                                            dtDup.Rows[0]["nib3"].ToString(),
                                            dtDup.Rows[0]["nib4"].ToString(),
                                            dtDup.Rows[0]["workCity"].ToString(),
                                            ignoreHolidays,
                                            Convert.ToDateTime(dtDup.Rows[0]["publicFunctionJoinDate"]),
                                            dtDup.Rows[0]["professionalSituation"].ToString(),
                                            dtDup.Rows[0]["numberProfessionalSituation"].ToString(),
                                            ignoreExtraHours,
                                            false, 0, 0, 0,
                                            false, false, "",
                                            true, true, dtDup.Rows[0]["companyNumber"].ToString(), dtDup.Rows[0]["idCostCenter"].ToString(), 
                                            dtDup.Rows[0]["pharmaceuticalAssociationRegistrationNumber"].ToString(),
                                            dtDup.Rows[0]["pharmaceuticalAssociationProfessionalCard"].ToString(),
                                            dtDup.Rows[0]["insuranceType"].ToString(),
                                            qrCode, normalCardNumber,
                                            Convert.ToDateTime(dtDup.Rows[0]["insuranceStartDate"]),
                                            Convert.ToDateTime(dtDup.Rows[0]["insuranceEndDate"]),
                                            Convert.ToDateTime(dtDup.Rows[0]["exitDate"]),
                                            Convert.ToDateTime(dtDup.Rows[0]["a1"]),
                                            Convert.ToBoolean(dtDup.Rows[0]["differentTypeExtraHours"]),
                                            Convert.ToBoolean(dtDup.Rows[0]["dislocated"]),
                                            dtDup.Rows[0]["measure"].ToString(),
                                            dtDup.Rows[0]["measureDescription"].ToString(),
                                            dtDup.Rows[0]["humanResourcesArea"].ToString(),
                                            dtDup.Rows[0]["humanResourcesAreaDescription"].ToString(),
                                            dtDup.Rows[0]["humanResourcesSubarea"].ToString(),
                                            dtDup.Rows[0]["humanResourcesSubareaDescription"].ToString(),
                                            dtDup.Rows[0]["employeeGroup"].ToString(),
                                            dtDup.Rows[0]["employeeGroupDescription"].ToString(),
                                            dtDup.Rows[0]["employeeSubgroup"].ToString(),
                                            dtDup.Rows[0]["employeeSubgroupDescription"].ToString(),
                                            dtDup.Rows[0]["processingArea"].ToString(),
                                            dtDup.Rows[0]["processingAreaDescription"].ToString(),
                                            dtDup.Rows[0]["position"].ToString(),
                                            dtDup.Rows[0]["positionDescription"].ToString(),
                                            dtDup.Rows[0]["profession"].ToString(),
                                            dtDup.Rows[0]["professionDescription"].ToString(),
                                            Convert.ToBoolean(dtDup.Rows[0]["isPensioner"]),
                                            Convert.ToBoolean(dtDup.Rows[0]["isDeceased"]),
                                            true, "", true, true
                                        );
                                    }
                                }
                                else
                                {
                                    // No employee has this number. Without ASPxCheckBoxAddEmployee
                                    // the row is only logged and skipped.
                                    if(!ASPxCheckBoxAddEmployee.Checked)
                                    {
                                        time.track.utils.Shared.Log.Debug("Number does no exists, ignore insert");
                                    }
                                    else
                                    {
                                        // The device name is cut to 10 characters for new
                                        // employees. Example: a 14-character name keeps its first
                                        // 10.
                                        if (deviceName.Length > 10)
                                            deviceName = deviceName.Substring(0, 10);

                                        time.track.utils.Shared.Log.Debug("Number does not exists, insert employee");
                                        // Creates the employee with "-1" where the update passes
                                        // the stored idEmployees, and fixed defaults for every
                                        // field the sheet does not supply. 31/12/2100 is passed in
                                        // the positions where the update passes exitDate and a1.
                                        // The export below shows that exit date as empty.
                                        TimeTrackLogic.Logic.DbMethods.AddOrUpdateEmployee(number, name, gender, 0,
                                            birth,
                                            department,
                                            fiscalNumber, 
                                            ticket,
                                            DateTime.Now,
                                            "34e64f4f-07a3-4723-a660-27a1eef32f0d",
                                            "",
                                            "45eebe60-f844-40e1-92d5-c1cc1527b450",
                                            joinDate,
                                            "56a231af-85fe-4511-aca6-8a823a0ee22a",
                                            address,
                                            postalCode,
                                            "",
                                            city,
                                            "45eebe60-f844-40e1-92d5-c1cc1527b450",
                                            phone,
                                            mobile,
                                            email,
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            enable,
                                            "",
                                            "-1",
                                            true,
                                            "88ef540a-3a00-4187-9cd8-89bd5877e692",
                                            socStc,
                                            "b556dbb3-1c92-41e6-a8b6-3b2ae5a4bc5c",
                                            "",
                                            deviceName,
                                            0, 
                                            "", "", "", 0, 
                                            0, "", "", 0, 0, 0, "", 0, "0", 0, "", "", "", "34e64f4f-07a3-4723-a660-27a1eef32f0d", 
                                            TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreHolidays,
                                            DateTime.Now, "", "",
                                            TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreExtraHours, 
                                            false, 0, 0, 0,
                                            false, false, "",
                                            true, true, "", "623e6c22-5f51-469d-851e-818b95d5bf32", "", "", "", qrCode, normalCardNumber, DateTime.Now, DateTime.Now,
                                            new DateTime(2100, 12, 31),
                                            new DateTime(2100, 12, 31),
                                            false, false, "", "", "", "", "", "", "",
                                            "", "", "", "", "", "", "", "", "", false, false,
                                            true, "", true, true
                                        );
                                    }
                                }
                            }
                        }
                        // Runs once after the loop, even if every row was skipped. It refreshes
                        // cached employee and department data, writes one system audit entry with
                        // the message in four languages, and shows the success alert.
                        RefreshEmployeesDepartmentsData(true, false);
                        // Each language string is formatted with "TOConline" as its placeholder
                        // value.
                        string message = String.Format(time.track.logic.Shared.Rm_GetString("ImportEmployeesIntegration", "PT"), "TOConline");
                        string message1 = String.Format(time.track.logic.Shared.Rm_GetString("ImportEmployeesIntegration", "EN"), "TOConline");
                        string message2 = String.Format(time.track.logic.Shared.Rm_GetString("ImportEmployeesIntegration", "FR"), "TOConline");
                        string message3 = String.Format(time.track.logic.Shared.Rm_GetString("ImportEmployeesIntegration", "ES"), "TOConline");
                        TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", message, message1, message2, message3, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
                        this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.ProcessImportCompleted, "Success", "");
                    }
                    else
                    {
                        // Reached when arr is empty, that is, when no grid row was selected.
                        this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.SelectAtLeastOneUserToImport, "Warning", "");
                    }
                }
                catch (Exception ex)
                {
                    // Any failure ends the import here. Rows processed before it are already
                    // stored, and later ones are not attempted. There is no success audit.
                    time.track.utils.Shared.Log.Error("Error import users from TOConline", ex);
                    this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.AnErrorOccurredImportProcessMakeSure, "Error", "");
                }
            }
            else
                this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.NoUsersToImportPlease, "Error", "");

        }

        /// <summary>
        /// Builds a header-only table with 44 localized or fixed column names and sends it for
        /// download as a template.
        /// </summary>
        protected void ASPxButtonExportTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = new DataTable();
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Number, typeof(int));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Name, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.DateBirth, typeof(DateTime));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.AdmissionDate, typeof(DateTime));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Gender, typeof(int));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.MaritalStatus, typeof(int));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Department, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.IdentityCard, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.ExpirationDate, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.FiscalNumber, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.SocialSecurity, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Passport, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.ErpCode, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.NIB, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Address, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.PostalCode, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.City, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Nationality, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Phone, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.MobilePhone, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Email, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.CompanyPhone, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.CompanyMobilePhone, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.CompanyEmail, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Enable, typeof(int));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.DeviceName, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.DatePublicServiceEntry, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.ProfessionalSituation, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.NumberProfessionalSituation, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Card, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.CityOfWork, typeof(string));
                dt.Columns.Add("QRCode", typeof(string));
                dt.Columns.Add("Login", typeof(string));
                dt.Columns.Add("Password", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.CompanyName, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.TypeOfInsurance, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.InsuranceCompany, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.PolicyNo, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.InsuranceStartDate, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.InsuranceEndDate, typeof(string));
                dt.Columns.Add("Ficha/Exame de aptidão", typeof(string));
                dt.Columns.Add("Data da realização Ficha/Exame de aptidão", typeof(string));
                dt.Columns.Add("Data de validade Ficha/Exame de aptidão", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.ExitDate, typeof(string));


                // DownloadExcelFile receives the localized file name and the table, and writes the
                // response.
                DownloadExcelFile(time.track.logic.Resources.Localization.Resx.ExcelFile, dt);
            }
            catch (Exception ex)
            {
                // Failures are only logged with an empty message; the user gets no alert.
                time.track.utils.Shared.Log.Error("", ex);
            }
        }

        /// <summary>
        /// Exports the current employees with the same 44-column layout as the template,
        /// normalising "no value" markers to empty cells.
        /// </summary>
        protected void ASPxButtonExportCurrentExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // The current user's id is passed to select the employees to export.
                DataTable dtTable = TimeTrackLogic.Logic.DbMethods.GetAllEmployeesToExport(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), true);
                // With no employees returned, no file is produced and nothing is shown.
                if (dtTable != null && dtTable.Rows.Count > 0)
                {

                    // Column order here must match the argument order of dt.Rows.Add below, since
                    // rows are added positionally.
                    DataTable dt = new DataTable();
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Number, typeof(int));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Name, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.DateBirth, typeof(DateTime));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.AdmissionDate, typeof(DateTime));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Gender, typeof(int));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.MaritalStatus, typeof(int));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Department, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.IdentityCard, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.ExpirationDate, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.FiscalNumber, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.SocialSecurity, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Passport, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.ErpCode, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.NIB, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Address, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.PostalCode, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.City, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Nationality, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Phone, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.MobilePhone, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Email, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.CompanyPhone, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.CompanyMobilePhone, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.CompanyEmail, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Enable, typeof(int));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.DeviceName, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.DatePublicServiceEntry, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.ProfessionalSituation, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.NumberProfessionalSituation, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Card, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.CityOfWork, typeof(string));
                    dt.Columns.Add("QRCode", typeof(string));
                    dt.Columns.Add("Login", typeof(string));
                    dt.Columns.Add("Password", typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.CompanyName, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.TypeOfInsurance, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.InsuranceCompany, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.PolicyNo, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.InsuranceStartDate, typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.InsuranceEndDate, typeof(string));
                    dt.Columns.Add("Ficha/Exame de aptidão", typeof(string));
                    dt.Columns.Add("Data da realização Ficha/Exame de aptidão", typeof(string));
                    dt.Columns.Add("Data de validade Ficha/Exame de aptidão", typeof(string));
                    dt.Columns.Add(time.track.logic.Resources.Localization.Resx.ExitDate, typeof(string));


                    for (int i = 0; i < dtTable.Rows.Count; i++)
                    {

                        string identityTicketDate = "";
                        // Convert.ToDateTime throws on a value it cannot convert, which aborts the
                        // whole export through the catch. Only years after 2000 are written:
                        // 2000-03-05 gives an empty cell, 2001-03-05 gives "2001-03-05".
                        DateTime date = Convert.ToDateTime(dtTable.Rows[i]["identityTicketDate"]);
                        if(date.Year > 2000)
                            identityTicketDate = date.ToString("yyyy-MM-dd");

                        // A stored "0" card or QR code is exported as an empty cell.
                        string card2 = dtTable.Rows[i]["card"].ToString();
                        if (card2 == "0")
                            card2 = "";

                        string qrCode = dtTable.Rows[i]["qrcode"].ToString();
                        if (qrCode == "0")
                            qrCode = "";

                        string publicFunctionJoinDate = dtTable.Rows[i]["publicFunctionJoinDate"].ToString();
                        // The public service entry date is shown only if it parses and its year is
                        // after 1900, as yyyy-MM-dd. For example 1900-01-01 gives an empty cell.
                        if (publicFunctionJoinDate != "" && DateTime.TryParse(publicFunctionJoinDate, out date))
                        {
                            if (date.Year > 1900)
                            {
                                publicFunctionJoinDate = date.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                publicFunctionJoinDate = "";
                            }
                        }
                        else
                        {
                            publicFunctionJoinDate = "";
                        }

                        string insuranceStartDate = dtTable.Rows[i]["insuranceStartDate"].ToString();
                        // 01/01/2000 means "not set" for the insurance, exam and expiration dates.
                        // It and unparsable values become empty cells, and any other date becomes
                        // yyyy-MM-dd.
                        if (insuranceStartDate != "" && DateTime.TryParse(insuranceStartDate, out date))
                        {
                            if (!(date.Day == 1 && date.Month == 1 && date.Year == 2000))
                            {
                                insuranceStartDate = date.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                insuranceStartDate = "";
                            }
                        }
                        else
                        {
                            insuranceStartDate = "";
                        }

                        string insuranceEndDate = dtTable.Rows[i]["insuranceEndDate"].ToString();
                        if (insuranceEndDate != "" && DateTime.TryParse(insuranceEndDate, out date))
                        {
                            if (!(date.Day == 1 && date.Month == 1 && date.Year == 2000))
                            {
                                insuranceEndDate = date.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                insuranceEndDate = "";
                            }
                        }
                        else
                        {
                            insuranceEndDate = "";
                        }

                        string exameDate = dtTable.Rows[i]["exameDate"].ToString();
                        if (exameDate != "" && DateTime.TryParse(exameDate, out date))
                        {
                            if (!(date.Day == 1 && date.Month == 1 && date.Year == 2000))
                            {
                                exameDate = date.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                exameDate = "";
                            }
                        }
                        else
                        {
                            exameDate = "";
                        }

                        string expirationDate = dtTable.Rows[i]["expirationDate"].ToString();
                        if (expirationDate != "" && DateTime.TryParse(expirationDate, out date))
                        {
                            if (!(date.Day == 1 && date.Month == 1 && date.Year == 2000))
                            {
                                expirationDate = date.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                expirationDate = "";
                            }
                        }
                        else
                        {
                            expirationDate = "";
                        }

                        string exitDate = dtTable.Rows[i]["exitDate"].ToString();
                        // 31/12/2100, the value the insert branch writes, means "no exit date" and
                        // becomes an empty cell.
                        if (exitDate != "" && DateTime.TryParse(exitDate, out date))
                        {
                            if (!(date.Day == 31 && date.Month == 12 && date.Year == 2100))
                            {
                                exitDate = date.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                exitDate = "";
                            }
                        }
                        else
                        {
                            exitDate = "";
                        }
                        // Values are given in column order. Birth and join dates are converted
                        // directly, so a stored value that will not convert aborts the export
                        // through the catch.
                        dt.Rows.Add(
                            Convert.ToInt32(dtTable.Rows[i]["number"]),
                            dtTable.Rows[i]["name"].ToString(),
                            Convert.ToDateTime(dtTable.Rows[i]["dateBirth"]).ToString("yyyy-MM-dd"),
                            Convert.ToDateTime(dtTable.Rows[i]["joinDate"]).ToString("yyyy-MM-dd"),
                            Convert.ToInt32(dtTable.Rows[i]["gender"]),
                            Convert.ToInt32(dtTable.Rows[i]["maritalStatus"]),
                            dtTable.Rows[i]["department"].ToString(),
                            dtTable.Rows[i]["identityTicket"].ToString(),
                            identityTicketDate,
                            dtTable.Rows[i]["fiscalNumber"].ToString(),
                            dtTable.Rows[i]["socialSecurity"].ToString(),
                            dtTable.Rows[i]["passportNumber"].ToString(),
                            dtTable.Rows[i]["rhEmployeeNumber"].ToString(),
                            dtTable.Rows[i]["nib"].ToString(),
                            dtTable.Rows[i]["address"].ToString(),
                            dtTable.Rows[i]["postalCode"].ToString(),
                            dtTable.Rows[i]["city"].ToString(),
                            dtTable.Rows[i]["nationality"].ToString(),
                            dtTable.Rows[i]["personalHousePhone"].ToString(),
                            dtTable.Rows[i]["personalMobilePhone"].ToString(),
                            dtTable.Rows[i]["personalEmail"].ToString(),
                            dtTable.Rows[i]["companyPhone"].ToString(),
                            dtTable.Rows[i]["companyMobilePhone"].ToString(),
                            dtTable.Rows[i]["companyEmail"].ToString(),
                            Convert.ToInt32(dtTable.Rows[i]["enable"]),
                            dtTable.Rows[i]["deviceName"].ToString(),
                            publicFunctionJoinDate,
                            dtTable.Rows[i]["professionalSituation"].ToString(),
                            dtTable.Rows[i]["numberProfessionalSituation"].ToString(),
                            card2,
                            dtTable.Rows[i]["workCity"].ToString(),
                            qrCode,
                            dtTable.Rows[i]["username"].ToString(),
                            dtTable.Rows[i]["password"].ToString(),
                            dtTable.Rows[i]["companyName"].ToString(),
                            dtTable.Rows[i]["insuranceType"].ToString(),
                            dtTable.Rows[i]["insuranceCompany"].ToString(),
                            dtTable.Rows[i]["insurancePolicy"].ToString(),
                            insuranceStartDate,
                            insuranceEndDate,
                            dtTable.Rows[i]["aptitudeExam"].ToString(),
                            exameDate,
                            expirationDate,
                            exitDate
                            );
                    }

                    // The file is sent only after every row has been added.
                    DownloadExcelFile(time.track.logic.Resources.Localization.Resx.ExcelFile, dt);
                }
            }
            catch (Exception ex)
            {
                time.track.utils.Shared.Log.Error("", ex);
            }
        }

        /// <summary>
        /// Keeps only the file name part of the client's path, saves the file under tempPath, and
        /// remembers the full server path in session for ASPxButtonConsult_Click.
        /// </summary>
        protected void UploadControl_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
        {
            IntegrationTOConlineImportFileName = tempPath + "\\" + Path.GetFileName(e.UploadedFile.FileName);
            e.UploadedFile.SaveAs(IntegrationTOConlineImportFileName);
        }

        /// <summary>
        /// Reads the uploaded file into dtTOConline and rebuilds the grid columns for it.
        /// </summary>
        protected void ASPxButtonConsult_Click(object sender, EventArgs e)
        {
            try
            {
                // The import button is enabled before the file is read, so it stays enabled even
                // if reading fails.
                ButtonImport.Enabled = true;
                time.track.utils.Shared.Log.Debug("Process file: " + IntegrationTOConlineImportFileName);
                // A substring test: ".xls" also matches ".xlsx" names. Any other file is ignored
                // without a message.
                if (IntegrationTOConlineImportFileName.Contains(".xls"))
                {
                    // ExcelReaderFactory.CreateReader picks the reader from the stream's format.
                    // AsDataSet without configuration names the columns Column0, Column1 and so
                    // on, and treats the first sheet row as data rather than as headers.
                    using (var stream = File.Open(IntegrationTOConlineImportFileName, FileMode.Open, FileAccess.ReadWrite))
                    {
                        using (var reader = ExcelReaderFactory.CreateReader(stream))
                        {
                            var result = reader.AsDataSet();
                            if (result.Tables.Count > 0)
                            {
                                // Only the first sheet is used, and assigning it stores it in
                                // session.
                                dtTOConline = result.Tables[0];

                                // Columns are rebuilt on each consult. The command column has
                                // select checkboxes with select-all across all pages, so import
                                // selection is not limited to the visible page.
                                ASPxGridView1.Columns.Clear();
                                GridViewCommandColumn command = new GridViewCommandColumn();
                                command.Caption = time.track.logic.Resources.Localization.Resx.Select;
                                command.Visible = true;
                                command.ShowSelectCheckbox = true;
                                command.ShowClearFilterButton = true;
                                command.SelectAllCheckboxMode = GridViewSelectAllCheckBoxMode.AllPages;
                                ASPxGridView1.Columns.Add(command);
                                for (int i = 0; i < dtTOConline.Columns.Count; i++)
                                {
                                    GridViewDataColumn dc = new GridViewDataColumn();
                                    // FieldName must match ExcelDataReader's default column names;
                                    // the caption is only the displayed label.
                                    dc.Caption = "Coluna " + i.ToString();
                                    dc.FieldName = "Column" + i.ToString();
                                    dc.Visible = true;
                                    ASPxGridView1.Columns.Add(dc);

                                }
                                // The key column is added after the data columns were created from
                                // the original column count, so it gets its own hidden grid column
                                // instead of a visible one.
                                dtTOConline.Columns.Add("id");
                                foreach(DataRow r in dtTOConline.Rows)
                                {
                                    // A 100-character random string per row serves as the grid
                                    // key. The 1 ms pause per row means a 500-row sheet waits at
                                    // least half a second.
                                    r["id"] = time.track.logic.Utils.RandomString(100);
                                    Thread.Sleep(1);
                                }

                                GridViewDataColumn dc2 = new GridViewDataColumn();
                                dc2.Caption = "id";
                                dc2.FieldName = "id";
                                dc2.Visible = false;
                                ASPxGridView1.Columns.Add(dc2);

                                ASPxGridView1.Visible = true;
                                // Key and data are set together so that selection from here on
                                // refers to the random ids.
                                ASPxGridView1.KeyFieldName = "id";
                                ASPxGridView1.DataSource = dtTOConline;
                                ASPxGridView1.DataBind();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Read errors are only logged. The grid keeps whatever it showed before, and the
                // user sees no alert.
                time.track.utils.Shared.Log.Error("Error open: " + ex.Message, ex);
            }
        }
    }
}
