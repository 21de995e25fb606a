/*
 * Lets a user upload a fixed-width text export of employees, preview the parsed rows in a grid,
 * and then write them into the employee store. UploadFile saves the upload in the temp folder that
 * Page_Load creates, parses it with importFile and keeps the table in session through dtExcel10.
 * Later postbacks rebind the grid from that table, and ButtonImport_Click passes it to
 * importDataTable. importDataTable matches each row by its number against the cached employee
 * list. It updates known employees from their stored details plus the file's name and email,
 * inserts the rest with fixed defaults, and then resets each one's superior link.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using time.track.logic;
using static time.track.utils.Shared;
using Resources = time.track.logic.Resources;

namespace time.track_portal.ImportExport
{
    public partial class SAPImportEmployees : BasePageExtended
    {
        /// <summary>
        /// Session-backed holder for the parsed upload. UploadFile writes it, and postbacks in
        /// Page_Load and ButtonImport_Click read it. It stays null until a file parses, and
        /// UploadFile sets it back to null when parsing fails. The key belongs to this page only,
        /// so the departments page's table is kept apart.
        /// </summary>
        public DataTable dtExcel10
        {
            get
            {
                return ((DataTable) Session["dtExcel10"]);
            }
            set
            {
                // Session.Add overwrites any table left from an earlier upload under the same key.
                Session.Add("dtExcel10", value);
            }
        }

        /// <summary>
        /// Runs on every request. It checks access, wires the client-side upload trigger and sets
        /// texts, then either prepares a temp folder (first GET) or rebinds the grid from session
        /// (postbacks and callbacks). Access is granted when the installation is cloud or the
        /// licence has the exportation module; a null TimeTrackLogic or licence counts as false.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            /* verify if user was authenticated; aswell as check for module access*/
            if (!ValidateUserAccess(null, (TimeTrackLogic?.IsCloud() ?? false) || TimeTrackLogic?.fLicence?.ModuleExportation == true))
                return;

            // Picking a file runs the client-side script UploadFile(this).
            FileUploadDocument.Attributes["onchange"] = "UploadFile(this)";

            loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {

                LoadInitialData();

                string appPath = Server.MapPath("~");
                // The trailing backslash keeps the concatenation below well formed, e.g. C:\site
                // becomes C:\site\temp\ followed by 8 random characters.
                if (!appPath.EndsWith("\\"))
                    appPath += "\\";
                // tempPath is assigned only on this first request, and UploadFile builds its save
                // path from it, so each page visit gets its own random folder.
                tempPath = appPath + "temp\\" + Utils.RandomString(8);

                try
                {
                    System.IO.Directory.CreateDirectory(tempPath);
                }
                catch (Exception ex)
                {
                    // A failed folder creation is only logged, so the page still loads.
                    Shared.Log.Error("", ex);
                }
            }
            else
            {
                 // On postbacks the grid keeps showing the last parsed upload held in session.
                 if (dtExcel10 != null)
                {
                    ASPxGridView1.Visible = true;
                    ASPxGridView1.DataSource = dtExcel10;
                    ASPxGridView1.DataBind();
                }
            }
        }

        private void loadLanguageResources()
        {
            UpdateBreadcrumbText(Resources.Localization.Resx.ImportExport, "");
            SetActiveMenuItems("ParentImportExport", "");
            
            PageHeaderLabel.Text = Resources.Localization.Resx.SAPImportEmployees;
            ButtonUploadDocument.Text = Resources.Localization.Resx.Load;
            ButtonImport.Text = Resources.Localization.Resx.Import;

            ConfigureGridResources(ASPxGridView1, null, null, null, null);
        }

        private void LoadInitialData()
        {
        }

        /// <summary>
        /// Writes every parsed row to the employee store and returns how many were saved. For each
        /// row it either updates the matched employee, keeping stored details and taking name and
        /// email from the file, or inserts a new one with defaults. In both cases it then replaces
        /// the superior link. A failing update is logged and skipped. An exception outside that
        /// try, such as a non-numeric number, ends the loop and reaches the caller, and rows
        /// already saved stay saved.
        /// </summary>
        public int importDataTable(DataTable dtResult)
        {
            // Maps rhEmployeeNumber to idEmployees from the cached list; when two cached employees
            // share a number, the first one wins. The map is built once, so employees inserted by
            // this loop are not added to it, and a number repeated in the file takes the insert
            // path again.
            Hashtable htEmployees = new Hashtable();
            if (TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees != null && TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Rows.Count > 0)
            {
                for (int i = 0; i < TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Rows.Count; i++)
                {
                    string idEmployee = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Rows[i]["idEmployees"].ToString();
                    string rhEmpNumber = TimeTrackLogic.Logic.Parameters.AllAuxTab.Employees.Rows[i]["rhEmployeeNumber"].ToString();
                    if (!htEmployees.ContainsKey(rhEmpNumber))
                    {
                        htEmployees.Add(rhEmpNumber, idEmployee);
                    }
                }
            }
               
          int c = 0;
           for (int i = 0; i < dtResult.Rows.Count; i++)
           {
               // The number is parsed as an integer for the insert path, e.g. "00001234" gives
               // 1234, and a non-numeric value throws here and stops the import. The string form
               // on the next line is what gets looked up, so the stored rhEmployeeNumber must
               // match those exact characters, leading zeros included.
               int p_numMecanografico = Convert.ToInt32(dtResult.Rows[i]["number"]);
               string p_numRHMecanografico = dtResult.Rows[i]["number"].ToString();
               string p_numRHMecanograficoSuperior = dtResult.Rows[i]["numberSuperior"].ToString();
                // Single quotes are stripped from the name and email, e.g. O'Neil becomes ONeil.
                string p_Name = dtResult.Rows[i]["name"].ToString().Replace("'", "");
                string p_Email = dtResult.Rows[i]["email"].ToString().Replace("'", "");
                // Only number, name, email and superior come from the file. The other fields start
                // at these sentinels ("", 0, default DateTime, "-1"). On the update path each
                // check below finds its sentinel and copies the stored value; on the insert path
                // they are written as these defaults.
                string p_address = "";
                string p_postalCode = "";
                int p_dependenceNumber = 0; 
                DateTime p_dateBirth = new DateTime();
                DateTime p_joinDate = new DateTime();
                string p_Photo = "Imagem_default.svg";
                int p_Gender = 0;
                int p_Deficiency = 0;
                String p_IdentityNumber = "-1";
                DateTime p_IdentityEmissionDate = new DateTime();
                String p_Nif = "-1";
                String p_SocialSecurity = "";
                string p_HousePhone = "";
                string p_MobilePhone = "";
                string p_deviceName = "";
                string idEmployee = "0";
                // Both flags start from the global parameters; on the update path a stored
                // per-employee value can override them.
                bool ignoreHolidays = TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreHolidays;
                bool ignoreExtraHours = TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreExtraHours;
                
                if (htEmployees.ContainsKey(p_numRHMecanografico))
                {
                    idEmployee = htEmployees[p_numRHMecanografico].ToString();
                }
                
                // An id other than "0" means the number matched an existing employee, so that
                // employee is updated; otherwise a new one is inserted.
                if (idEmployee != "0")
                {
                    // If getEmployee returns no row, the matched employee is neither updated nor
                    // counted.
                    DataTable dtEmp = TimeTrackLogic.Logic.DbMethods.getEmployee(idEmployee, true);
                    if (dtEmp != null && dtEmp.Rows.Count > 0)
                    {
                        try
                        {
                            string sDepartment = dtEmp.Rows[0]["idDepartment"].ToString();
                            
                            if (p_address == "")
                            {
                                p_address = dtEmp.Rows[0]["address"].ToString();
                            }

                            if (p_postalCode == "")
                            {
                                p_postalCode = dtEmp.Rows[0]["postalCode"].ToString();
                            }

                            if (p_dependenceNumber == 0)
                            {
                                p_dependenceNumber = Convert.ToInt32(dtEmp.Rows[0]["dependenceNumber"]);
                            }

                            if (p_dateBirth == new DateTime())
                            {
                                p_dateBirth = Convert.ToDateTime(dtEmp.Rows[0]["dateBirth"]);
                            }
                            
                            if (p_joinDate == new DateTime())
                            {
                                p_joinDate = Convert.ToDateTime(dtEmp.Rows[0]["joinDate"]);
                            }
                            
                            if (p_Gender == 0)
                            {
                                p_Gender = Convert.ToInt32(dtEmp.Rows[0]["gender"]);
                            }
                            
                            if (p_Deficiency == 0)
                            {
                                p_Deficiency = Convert.ToInt32(dtEmp.Rows[0]["deficiency"]);
                            }

                            if (p_IdentityNumber == "-1")
                            {
                                p_IdentityNumber = dtEmp.Rows[0]["identityTicket"].ToString();
                            }

                            if (p_IdentityEmissionDate == new DateTime())
                            {
                                p_IdentityEmissionDate = Convert.ToDateTime(dtEmp.Rows[0]["identityTicketDate"]);
                            }
                            
                            if (p_Nif == "-1")
                            {
                                p_Nif = dtEmp.Rows[0]["fiscalNumber"].ToString();
                            }

                            if (p_SocialSecurity == "")
                            {
                                p_SocialSecurity = dtEmp.Rows[0]["socialSecurity"].ToString();
                            }
                            
                            if (p_HousePhone == "")
                            {
                                p_HousePhone = dtEmp.Rows[0]["personalHousePhone"].ToString();
                            }

                            if (p_MobilePhone == "")
                            {
                                p_MobilePhone = dtEmp.Rows[0]["personalMobilePhone"].ToString();
                            }

                            if (p_deviceName == "")
                            {
                                p_deviceName = dtEmp.Rows[0]["deviceName"].ToString();
                            }

                            try
                            {
                                // Only a non-empty stored value overrides the global default; a
                                // DBNull gives an empty string and keeps the default. A value
                                // Convert.ToBoolean cannot parse is reset to the default in the
                                // catch.
                                if (dtEmp.Rows[0]["ignoreHolidays"] != null && dtEmp.Rows[0]["ignoreHolidays"].ToString() != "")
                                {
                                    ignoreHolidays = Convert.ToBoolean(dtEmp.Rows[0]["ignoreHolidays"]);
                                }
                            }
                            catch
                            {
                                ignoreHolidays = TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreHolidays;
                            }
                            try
                            {
                                if (dtEmp.Rows[0]["ignoreExtraHours"] != null && dtEmp.Rows[0]["ignoreExtraHours"].ToString() != "")
                                {
                                    ignoreExtraHours = Convert.ToBoolean(dtEmp.Rows[0]["ignoreExtraHours"]);
                                }
                            }
                            catch
                            {
                                ignoreExtraHours = TimeTrackLogic.Logic.Parameters.ParametersDto.IgnoreExtraHours;
                            }

                            // Resaves the existing employee under its id, taking every argument
                            // not set above from the stored row. A result of "-1" is treated as
                            // failure and the row is not counted. The numeric number comes from
                            // the stored row, while the file's number is passed as the rh number.
                            // A conversion error on a stored value, such as a null date, throws
                            // into the catch below and skips the row.
                            if (TimeTrackLogic.Logic.DbMethods.AddOrUpdateEmployee(Convert.ToInt32(dtEmp.Rows[0]["number"]), p_Name,
                            p_Gender, p_Deficiency, p_dateBirth, dtEmp.Rows[0]["idDepartment"].ToString(), p_Nif,
                            p_IdentityNumber, p_IdentityEmissionDate, dtEmp.Rows[0]["identityTicketCity"].ToString(),
                            dtEmp.Rows[0]["passportNumber"].ToString(), dtEmp.Rows[0]["passportCountry"].ToString(),
                            p_joinDate,
                            dtEmp.Rows[0]["nationality"].ToString(), p_address, p_postalCode,
                            dtEmp.Rows[0]["companyMobilePhone"].ToString(),
                            dtEmp.Rows[0]["city"].ToString(),
                            dtEmp.Rows[0]["country"].ToString(), p_HousePhone, p_MobilePhone,
                            p_Email, dtEmp.Rows[0]["companyPhone"].ToString(), p_Email,
                            dtEmp.Rows[0]["password"].ToString(), dtEmp.Rows[0]["photo"].ToString(),
                            dtEmp.Rows[0]["emergencyName1"].ToString(),
                            dtEmp.Rows[0]["emergencyPhone1"].ToString(), dtEmp.Rows[0]["emergencyName2"].ToString(), dtEmp.Rows[0]["emergencyPhone2"].ToString(),
                            dtEmp.Rows[0]["bloodType"].ToString(), true, dtEmp.Rows[0]["notes"].ToString(), idEmployee, false,
                            dtEmp.Rows[0]["idProfile"].ToString(), p_SocialSecurity, dtEmp.Rows[0]["idAcademicDegree"].ToString(),
                            dtEmp.Rows[0]["workType"].ToString(), p_deviceName, Convert.ToInt32(dtEmp.Rows[0]["devicePrivilege"]),
                            dtEmp.Rows[0]["minWeekHours"].ToString(), p_numRHMecanografico, dtEmp.Rows[0]["activeDirName"].ToString(),
                            Convert.ToInt32(dtEmp.Rows[0]["hoursPackage"]), Convert.ToInt32(dtEmp.Rows[0]["maritalStatus"]),
                            dtEmp.Rows[0]["vigilantNumber"].ToString(), dtEmp.Rows[0]["nib"].ToString(),
                            Convert.ToInt32(dtEmp.Rows[0]["typeID1"]), Convert.ToInt32(dtEmp.Rows[0]["typeID2"]), p_dependenceNumber,
                            dtEmp.Rows[0]["initials"].ToString(),0,"1",0, dtEmp.Rows[0]["nib2"].ToString(), dtEmp.Rows[0]["nib3"].ToString(), dtEmp.Rows[0]["nib4"].ToString(),
                            dtEmp.Rows[0]["workCity"].ToString(),ignoreHolidays, Convert.ToDateTime(dtEmp.Rows[0]["publicFunctionJoinDate"].ToString()),
                            dtEmp.Rows[0]["professionalSituation"].ToString(), dtEmp.Rows[0]["numberProfessionalSituation"].ToString(), ignoreExtraHours,
                            false,0,0,0, false,false,"",true,true, dtEmp.Rows[0]["companyNumber"].ToString(), "623e6c22-5f51-469d-851e-818b95d5bf32", dtEmp.Rows[0]["pharmaceuticalAssociationRegistrationNumber"].ToString(),
                            dtEmp.Rows[0]["pharmaceuticalAssociationProfessionalCard"].ToString(), dtEmp.Rows[0]["insuranceType"].ToString(), dtEmp.Rows[0]["insuranceCompany"].ToString(),
                            dtEmp.Rows[0]["insurancePolicy"].ToString(), 
                            Convert.ToDateTime(dtEmp.Rows[0]["insuranceStartDate"]), Convert.ToDateTime(dtEmp.Rows[0]["insuranceEndDate"]), 
                            Convert.ToDateTime(dtEmp.Rows[0]["exitDate"]), Convert.ToDateTime(dtEmp.Rows[0]["a1"]),
                            Convert.ToBoolean(dtEmp.Rows[0]["differentTypeExtraHours"]),Convert.ToBoolean(dtEmp.Rows[0]["dislocated"]),
                            dtEmp.Rows[0]["measure"].ToString(), dtEmp.Rows[0]["measureDescription"].ToString(), 
                            dtEmp.Rows[0]["humanResourcesArea"].ToString(), dtEmp.Rows[0]["humanResourcesAreaDescription"].ToString(),
                            dtEmp.Rows[0]["humanResourcesSubarea"].ToString(), dtEmp.Rows[0]["humanResourcesSubareaDescription"].ToString(),
                            dtEmp.Rows[0]["employeeGroup"].ToString(), dtEmp.Rows[0]["employeeGroupDescription"].ToString(),
                            dtEmp.Rows[0]["employeeSubgroup"].ToString(), dtEmp.Rows[0]["employeeSubgroupDescription"].ToString(),
                            dtEmp.Rows[0]["processingArea"].ToString(), dtEmp.Rows[0]["processingAreaDescription"].ToString(),
                            dtEmp.Rows[0]["position"].ToString(), dtEmp.Rows[0]["positionDescription"].ToString(),
                            dtEmp.Rows[0]["profession"].ToString(), dtEmp.Rows[0]["professionDescription"].ToString(),
                            Convert.ToBoolean(dtEmp.Rows[0]["isPensioner"]), Convert.ToBoolean(dtEmp.Rows[0]["isDeceased"]),
                            true,"",true,true) != "-1")
                            {
                                //atualizar super
                                TimeTrackLogic.Logic.DbMethods.DeleteEmployeeSuperior(idEmployee);
                                // The old superior links were just removed, so a blank or unknown
                                // superior number leaves the employee with none. Otherwise the
                                // employee found by that rh number is linked as superior.
                                if (p_numRHMecanograficoSuperior != "")
                                {
                                    DataTable dtEmpSuper = TimeTrackLogic.Logic.DbMethods.GetEmployeeFromRHNumber(p_numRHMecanograficoSuperior, false);
                                    if (dtEmpSuper != null && dtEmpSuper.Rows.Count > 0)
                                    {
                                        string id_super = dtEmpSuper.Rows[0]["idEmployees"].ToString();
                                        TimeTrackLogic.Logic.DbMethods.addEmployeeSuperior(idEmployee, id_super, 1, "0;1;2");
                                    }
                                }
                                // Counted once the save succeeded, whether or not a superior was
                                // linked.
                                c++;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure for one existing employee is logged, and the loop
                            // continues with the next row.
                            Shared.Log.Error("PHC Employees, import button click ", ex);
                        }
                    }


                }
                else
                {
                    //insert employee
                    // tipo de funcionario= fulltime

                    string notupdatearr = TimeTrackLogic.Logic.DbMethods.AddOrUpdateEmployee(p_numMecanografico, p_Name,
                                    p_Gender, p_Deficiency,
                                    p_dateBirth, "623e6c22-5f51-469d-851e-818b95d5bf33", p_Nif, p_IdentityNumber,
                                    p_IdentityEmissionDate,
                                    "34e64f4f-07a3-4723-a660-27a1eef32f0d", "0", "45eebe60-f844-40e1-92d5-c1cc1527b450",
                                    p_joinDate, "56a231af-85fe-4511-aca6-8a823a0ee22a",
                                    p_address, p_postalCode, string.Empty, "34e64f4f-07a3-4723-a660-27a1eef32f0d",
                                    "45eebe60-f844-40e1-92d5-c1cc1527b450", p_HousePhone, p_MobilePhone,
                                    p_Email, string.Empty, p_Email, "0", p_Photo, string.Empty,
                                    string.Empty, string.Empty, string.Empty,
                                    string.Empty, true, string.Empty, idEmployee, true, "88ef540a-3a00-4187-9cd8-89bd5877e692",
                                    p_SocialSecurity, "b556dbb3-1c92-41e6-a8b6-3b2ae5a4bc5c",
                                    "Full-Time", p_deviceName, 1, string.Empty, p_numRHMecanografico,
                                    string.Empty, Convert.ToInt32(TimeTrackLogic.Logic.Parameters.ParametersDto.UseHourPackage),
                                    0, "0", "", 0, 4, p_dependenceNumber,
                                    string.Empty,0, "1",0, "", "", "", "34e64f4f-07a3-4723-a660-27a1eef32f0d", ignoreHolidays, new DateTime(1900, 1, 1), "", "",
                                    ignoreExtraHours,
                                    false,
                                    0,0,0, false,false,"",true,true,
                                    "", "623e6c22-5f51-469d-851e-818b95d5bf32", "", "", "", "", "",
                                    new DateTime(1900,1,1), new DateTime(1900,1,1), new DateTime(2100,12,31), new DateTime(2100,12,31),
                                    false, false, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",
                                    false, false, true,"",true,true);
                    
                    // On insert, the returned value serves as the new employee's id for the
                    // superior link; "-1" means nothing was saved and the row is not counted.
                    if (notupdatearr != "-1")
                    {
                        TimeTrackLogic.Logic.DbMethods.DeleteEmployeeSuperior(notupdatearr);
                        if (p_numRHMecanograficoSuperior != "")
                        {
                            DataTable dtEmpSuper = TimeTrackLogic.Logic.DbMethods.GetEmployeeFromRHNumber(p_numRHMecanograficoSuperior, false);
                            if (dtEmpSuper != null && dtEmpSuper.Rows.Count > 0)
                            {
                                string id_super = dtEmpSuper.Rows[0]["idEmployees"].ToString();
                                TimeTrackLogic.Logic.DbMethods.addEmployeeSuperior(notupdatearr, id_super, 1, "0,1,2");
                            }
                        }
                        c++; //count success inserted

                    }
                }
                
            }
           // Reached only when the loop finishes without an exception, and it runs once for the
           // whole batch rather than per row.
           RefreshEmployeesDepartmentsData(true, false);
           return c;
        }



        /// <summary>
        /// Does nothing when no file has been parsed (null session table), and shows an error for
        /// an empty table. Any exception from importDataTable is logged and shown as a generic
        /// import error, with no count reported.
        /// </summary>
        protected void ButtonImport_Click(object sender, EventArgs e)
        {
            try
            {
               if (dtExcel10 != null)
                {
                    if (dtExcel10.Rows.Count == 0)
                    {
                        ShowAlertBox(Resources.Localization.Resx.ThereArentEmployeesToSynchronizeUseTheRefreshButton, "Error", "");
                        return;
                    }
                    int res= importDataTable(dtExcel10);
                    if (res != -1)
                    {
                        // With 12 saved rows the message reads Synchronized 12 Employees! using
                        // the localized words.
                        ShowAlertBox(Resources.Localization.Resx.Synchronized + " " + res.ToString() + " " + Resources.Localization.Resx.Employees + "!", "Success", "");
                    }
                }                
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error import employees from SAP!", ex);
                ShowAlertBox(Resources.Localization.Resx.ErrorImportingFile, "Error", "");
            }
        }

        /// <summary>
        /// Saves the upload in tempPath under a fresh 32-hex-digit name with no extension. It then
        /// parses the file into the session table and shows it in the grid.
        /// </summary>
        protected void UploadFile(object sender, EventArgs e)
        {
            string fileName = Guid.NewGuid().ToString("N");
            string fileNamePath = tempPath + "\\" + fileName;
            FileUploadDocument.SaveAs(fileNamePath);
            Label1.Visible = true;
            // The Import button is enabled here. If parsing fails, it is disabled again and the
            // session table is cleared.
            ButtonImport.Enabled = true;

            try
            {
                // importFile throws on any non-empty line shorter than 260 characters, so one
                // short line rejects the whole file and the catch clears the table.
                dtExcel10 = importFile(fileNamePath);
                ASPxGridView1.DataSource = dtExcel10;
                ASPxGridView1.DataBind();

            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error import employees from SAP: " + ex.Message,ex);
                dtExcel10 = null;
                ButtonImport.Enabled = false;
                ShowAlertBox(Resources.Localization.Resx.ErrorImportingFile, "Error", "");
            }

        }

        /// <summary>
        /// Parses a fixed-width text file into a table of string columns number, name, email and
        /// numberSuperior, with one row per non-empty line. Fields are cut at characters 1-8, 9-88,
        /// 211-260 and 493-500.
        /// </summary>
        public DataTable importFile(string path)
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("number", typeof(string));
            dtResult.Columns.Add("name", typeof(string));
            dtResult.Columns.Add("email", typeof(string));
            dtResult.Columns.Add("numberSuperior", typeof(string));

            if (dtResult!=null)
                dtResult.Rows.Clear();

            // In ISO-8859-1 each byte is one character, so the character offsets below match byte
            // positions in the file.
            using (StreamReader str = new StreamReader(path, Encoding.GetEncoding("iso-8859-1")))
            {
                string s;
                while ((s = str.ReadLine()) != null)
                {
                    //vector transformation 
                    if (s.Length > 0)
                    {
                        //numero - 1-8
                        string numero = s.Substring(0, 8);

                        //nome - 9 - 88
                        string nome = s.Substring(8, 80);

                        //email - 211 - 260
                        string email = s.Substring(210, 50);

                        //numero superior - 493-500
                        string numsuper = "";
                        // The superior field is optional. A line shorter than 500 characters, e.g.
                        // 300, makes Substring throw here and leaves it empty, while the earlier
                        // fields still need at least 260 characters.
                        try
                        {
                            numsuper = s.Substring(492, 8);
                        }
                        catch
                        {
                            numsuper = "";
                        }

                        
                        //save on dtResult
                        dtResult.Rows.Add(new object[] { });
                        // The number is stored untrimmed, and importDataTable looks up that exact
                        // string; name, email and superior lose their padding.
                        dtResult.Rows[dtResult.Rows.Count - 1]["number"] = numero;
                        dtResult.Rows[dtResult.Rows.Count - 1]["name"] = nome.Trim();
                        dtResult.Rows[dtResult.Rows.Count - 1]["email"] = email.Trim();
                        dtResult.Rows[dtResult.Rows.Count - 1]["numberSuperior"] = numsuper.Trim();
                    }
                }
            }
            return dtResult;
        }

    }
}
