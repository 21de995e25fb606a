/*
 * Runs a first-time setup page that collects SQL Server connection details, checks them, and
 * creates or upgrades the target database before handing off to the login page. On the first GET,
 * Page_Load fills the type and server lists, seeds defaults and sets Portuguese as the UI culture,
 * and every request reapplies localized captions. cmdLogin_Click validates the fields, tests the
 * server connection, then for the SQL type either upgrades an existing database or creates a
 * missing one after a second click, or for the Cloud type checks that client data can be read. On
 * success it writes an encoded connection record to AppDatabase.txt under the site root and
 * redirects to FormLogin.aspx.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Web;
using System.IO;
using time.track.logic;
using static time.track.utils.Shared;
using time.track.utils;
using Resources = time.track.logic.Resources;

public class FormDatabase : BasePageExtended
{
    protected DevExpress.Web.ASPxLabel ASPxLabel1;
    protected DevExpress.Web.ASPxLabel ASPxLabelName;
    protected DevExpress.Web.ASPxComboBox ASPxComboBoxDatabase;
    protected DevExpress.Web.ASPxComboBox ASPxComboBoxServers;
    protected DevExpress.Web.ASPxTextBox ASPxTextBoxServer;
    protected DevExpress.Web.ASPxTextBox ASPxTextBoxLogin;
    protected DevExpress.Web.ASPxTextBox ASPxTextBoxPassword;
    protected DevExpress.Web.ASPxImage imageClient;
    protected DevExpress.Web.ASPxTextBox ASPxTextBoxDatabase;
    protected DevExpress.Web.ASPxButton ButtonOk;
    protected System.Web.UI.WebControls.LinkButton LinkButtonPT;
    protected System.Web.UI.WebControls.LinkButton LinkButtonEN;
    protected System.Web.UI.WebControls.LinkButton LinkButtonFR;
    protected System.Web.UI.WebControls.LinkButton LinkButtonES;
    protected System.Web.UI.WebControls.Label LabelCopyright;

    /// <summary>
    /// Set to false on the first GET in Page_Load and not read anywhere on this page; the getter
    /// unboxes the session value, so it relies on that seeding having happened.
    /// </summary>
    public bool confirmCreateDatabase
    {
        get { return (bool)Session["confirmCreateDatabase"]; }
        set { Session.Add("confirmCreateDatabase", value); }
    }

    /// <summary>
    /// Holds the database name from the last click that found no such database, so that a second
    /// click with the same name confirms creation; reset to empty on the first GET.
    /// </summary>
    public string lastDatabaseName
    {
        get { return (string)Session["lastDatabaseName"]; }
        set { Session.Add("lastDatabaseName", value); }
    }

    #region Logic

    /// <summary>
    /// Setup and culture run only on the initial GET (not on postbacks or callbacks), but captions
    /// are reloaded on every request because the DevExpress controls' NullText and button text come
    /// from the resource class for the current UI culture. Any exception is logged and the page
    /// still renders.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!IsCallback && !IsPostBack)
            {
                // Changes the process-wide current directory to the site's bin folder, which
                // affects relative file paths for every request in the application domain, not
                // just this page.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory + "\\bin";

                InitData();

                confirmCreateDatabase = false;
                lastDatabaseName = "";

                // Portuguese is the starting language; the link buttons below switch culture and
                // languageSession together.
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("pt-PT");
                languageSession = "PT";
            }

            loadLanguageResources();
        }
        catch (Exception ex)
        {
            Log.Error("", ex);
        }
    }

    private void loadLanguageResources()
    {
        LabelCopyright.Text = DateTime.Now.Year.ToString() + " Copyright © " + TimeTrackLogic.TitleApplication;

        ButtonOk.Text = Resources.Localization.Resx.Enter;
        ASPxComboBoxDatabase.NullText = Resources.Localization.Resx.Type;
        ASPxComboBoxServers.NullText = Resources.Localization.Resx.Servers;
        ASPxTextBoxServer.NullText = Resources.Localization.Resx.Server;
        ASPxTextBoxLogin.NullText = Resources.Localization.Resx.Login;
        ASPxTextBoxPassword.NullText = Resources.Localization.Resx.Password;
        ASPxTextBoxDatabase.NullText = Resources.Localization.Resx.Database;
    }

    /// <summary>
    /// Builds the two drop-down lists and default field values; called once per session start from
    /// Page_Load.
    /// </summary>
    private void InitData()
    {
        //TYPE
        DataTable dtType = new DataTable();
        dtType.Columns.Add("id", typeof(string));
        dtType.Columns.Add("name", typeof(string));
        // The id column ("SQL" or "Cloud") is what cmdLogin_Click compares against
        // ASPxComboBoxDatabase.Value to choose its branch, so these ids and those string
        // comparisons must stay in step.
        dtType.Rows.Add("SQL", "SQL Server");
        dtType.Rows.Add("Cloud", "Cloud");
        ASPxComboBoxDatabase.Items.Clear();
        ASPxComboBoxDatabase.DataSource = dtType;
        ASPxComboBoxDatabase.ValueField = "id";
        ASPxComboBoxDatabase.TextField = "name";
        ASPxComboBoxDatabase.DataBind();
        ASPxComboBoxDatabase.SelectedIndex = 0;

        //SERVERS
        DataTable dtServers = new DataTable();
        dtServers.Columns.Add("name", typeof(string));
        dtServers.Columns.Add("version", typeof(string));
        // SqlDataSourceEnumerator discovers SQL Server instances visible on the network, so this
        // call can be slow and may return an incomplete list; the combo box is only a helper for
        // filling the server text box.
        foreach (DataRow instance in System.Data.Sql.SqlDataSourceEnumerator.Instance.GetDataSources().Rows)
        {
            // A default instance has an empty InstanceName and is listed by server name alone; a
            // named one becomes "SERVER\INSTANCE", e.g. ServerName "DB01" with InstanceName
            // "SQLEXPRESS" gives "DB01\SQLEXPRESS".
            dtServers.Rows.Add(instance["InstanceName"].ToString() == "" ? instance["ServerName"].ToString() : instance["ServerName"].ToString() + "\\" + instance["InstanceName"].ToString(), instance["Version"].ToString());
        }
        DataView dv = dtServers.DefaultView;
        dv.Sort = "name";
        // DataView.ToTable copies the rows in the view's sort order, giving an alphabetically
        // ordered list to bind.
        dtServers = dv.ToTable();
        ASPxComboBoxServers.Items.Clear();
        ASPxComboBoxServers.DataSource = dtServers;
        ASPxComboBoxServers.ValueField = "name";
        ASPxComboBoxServers.TextField = "name";
        ASPxComboBoxServers.DataBind();

        //DEFAULT
        ASPxTextBoxLogin.Text = "sa";

        //PATH
        string filePath_ = Server.MapPath("~");
        // Ensures a trailing backslash so the file name can be appended directly.
        if (!filePath_.EndsWith("\\"))
            filePath_ = filePath_ + "\\";
        // The presence of this marker file in the site root selects which default database name is
        // pre-filled.
        if (File.Exists(filePath_ + "DordeBex.txt"))
            ASPxTextBoxDatabase.Text = "TalriNexDB_v6";
        else
            ASPxTextBoxDatabase.Text = "timetrackDB_v6";
    }

    #endregion

    /// <summary>
    /// Each language handler sets the UI culture for the current request thread, records the choice
    /// in languageSession and reloads the captions; failures are silently ignored.
    /// </summary>
    protected void LinkButtonPT_Click(object sender, EventArgs e)
    {
        try
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("pt-PT");
            languageSession = "PT";
            loadLanguageResources();
        }
        catch { }
    }
    protected void LinkButtonEN_Click(object sender, EventArgs e)
    {
        try
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            languageSession = "EN";
            loadLanguageResources();
        }
        catch { }
    }
    protected void LinkButtonFR_Click(object sender, EventArgs e)
    {
        try
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("fr-FR");
            languageSession = "FR";
            loadLanguageResources();
        }
        catch { }
    }
    protected void LinkButtonES_Click(object sender, EventArgs e)
    {
        try
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("es-ES");
            languageSession = "ES";
            loadLanguageResources();
        }
        catch { }
    }

    /// <summary>
    /// Fields are checked in order (server, login, password, database) and the first empty one
    /// stops processing with a warning; all alert texts here are fixed Portuguese strings
    /// regardless of the selected language.
    /// </summary>
    protected void cmdLogin_Click(object sender, EventArgs e)
    {
        try
        {
            if (ASPxTextBoxServer.Text == "")
            {
                ShowAlertBox("Tem de preencher o campo servidor!", "warning", "");
                return;
            }

            if (ASPxTextBoxLogin.Text == "")
            {
                ShowAlertBox("Tem de preencher o campo login!", "warning", "");
                return;
            }

            if (ASPxTextBoxPassword.Text == "")
            {
                ShowAlertBox("Tem de preencher o campo password!", "warning", "");
                return;
            }

            if (ASPxTextBoxDatabase.Text == "")
            {
                ShowAlertBox("Tem de preencher o campo base de dados!", "warning", "");
                return;
            }

            // This variant has no InitialCatalog, so the connection test and the existence check
            // can run before the target database exists; the second one targets the named database
            // and is used for scripts, version reads and the saved record.
            string connectionStringNoDB = new SqlConnectionStringBuilder { DataSource = ASPxTextBoxServer.Text, UserID = ASPxTextBoxLogin.Text, Password = ASPxTextBoxPassword.Text }.ConnectionString;
            string sqlConnection = new SqlConnectionStringBuilder { DataSource = ASPxTextBoxServer.Text, InitialCatalog = ASPxTextBoxDatabase.Text, UserID = ASPxTextBoxLogin.Text, Password = ASPxTextBoxPassword.Text }.ConnectionString;

            //TEST CONNECTION
            if (!UtilsDatabase.TestSqlConnection(connectionStringNoDB))
            {
                ShowAlertBox("Não foi possível obter ligação ao servidor! Verique os dados introduzidos!", "error", "");
                return;
            }

            bool cloud = false;
            // The site root serves both as the folder passed to RunScripts and, after the type
            // branch succeeds, as the place where the record False|connection|cloud|path|PT is
            // encoded with Globals.Encode (path as its second argument), written to
            // AppDatabase.txt and followed by a redirect that does not end the response.
            string path = Server.MapPath("~");
            try
            {
                // Value is read from the combo box set up in InitData; a type other than "SQL" or
                // "Cloud" skips both branches and goes straight to saving the record.
                if (ASPxComboBoxDatabase.Value.ToString() == "SQL")
                {
                    //SQL
                    Log.Debug("CheckDatabaseVersion ");
                    var databaseExists = UtilsDatabase.CheckDatabaseExists(connectionStringNoDB, ASPxTextBoxDatabase.Text);
                    Log.Debug("databaseExists: " + databaseExists.ToString());
                    // The running assembly's version is both the upgrade threshold and the value
                    // stamped into the database after a successful create or upgrade.
                    var currentVerion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    Log.Debug("currentVerion: " + currentVerion);

                    if (databaseExists)
                    {
                        var databaseVersion = UtilsDatabase.GetDatabaseVersion(sqlConnection);
                        Log.Debug("databaseVersion: " + databaseVersion);
                        bool needToUpdate = false;
                        // A stored version of "VERSION_NUMBER" or an empty string forces an
                        // upgrade without comparing numbers.
                        if (databaseVersion == "VERSION_NUMBER" || databaseVersion == "")
                            //update without checking versions or database with no version in database
                            needToUpdate = true;
                        else if (currentVerion != "-1")
                        {
                            try
                            {
                                //check if current version is greater than database version
                                string[] split1 = currentVerion.Split(new char[] { '.' });
                                // Only the first three version parts are compared, folded into one
                                // number: "6.2.15" gives 6*10000000 + 2*10000 + 15 = 60020015. If
                                // either string has fewer than three numeric parts, the parse
                                // throws, the catch logs it and no upgrade runs.
                                long currentVerionDecimal = (int.Parse(split1[0]) * 10000000) + (int.Parse(split1[1]) * 10000) + int.Parse(split1[2]);

                                string[] split2 = databaseVersion.Split(new char[] { '.' });
                                long databaseVersionDecimal = (int.Parse(split2[0]) * 10000000) + (int.Parse(split2[1]) * 10000) + int.Parse(split2[2]);

                                // Only a strictly newer application version triggers an upgrade;
                                // equal or older leaves the database untouched.
                                if (currentVerionDecimal > databaseVersionDecimal)
                                    needToUpdate = true;
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex.Message, ex);
                            }
                        }

                        if (needToUpdate == true)
                        {
                            Log.Debug("needToUpdate");
                            //UPDATE DATABASE
                            if (UtilsDatabase.RunScripts(sqlConnection, 3, path, "PT", ASPxTextBoxDatabase.Text) >= 0)
                            {
                                // Script set 5 runs only when set 3 returned a non-negative
                                // result, and its own result is not checked before the version is
                                // stamped.
                                UtilsDatabase.RunScripts(sqlConnection, 5, path, "PT", ASPxTextBoxDatabase.Text);
                                Log.Debug("success run update script");
                                UtilsDatabase.UpdateDatabaseVersion(sqlConnection, currentVerion);
                            }
                            else
                            {
                                Log.Error("error updating database");
                                ShowAlertBox("Erro ao atualizar a base de dados!", "error", "");
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Creation takes two clicks: the first click for a missing name stores it
                        // and asks for confirmation, and a second click with the identical name
                        // performs creation. Changing the name in between restarts the
                        // confirmation.
                        if (lastDatabaseName == ASPxTextBoxDatabase.Text)
                        {
                            //CREATE DATABASE
                            if (UtilsDatabase.CreateDatabase(connectionStringNoDB, ASPxTextBoxDatabase.Text) >= 0)
                            {
                                Log.Debug("success CreateDatabase");
                                // Script sets 0, 1 and 2 run in sequence, each only if the
                                // previous step returned a non-negative result; the first failure
                                // shows its own alert and returns without saving the record or
                                // stamping a version.
                                if (UtilsDatabase.RunScripts(sqlConnection, 0, path, "PT", ASPxTextBoxDatabase.Text) >= 0)
                                {
                                    Log.Debug("success create tables");
                                    if (UtilsDatabase.RunScripts(sqlConnection, 1, path, "PT", ASPxTextBoxDatabase.Text) >= 0)
                                    {
                                        Log.Debug("success insert data");
                                        if (UtilsDatabase.RunScripts(sqlConnection, 2, path, "PT", ASPxTextBoxDatabase.Text) >= 0)
                                        {
                                            // Set 4's result is not checked before the version is
                                            // stamped.
                                            UtilsDatabase.RunScripts(sqlConnection, 4, path, "PT", ASPxTextBoxDatabase.Text);
                                            Log.Debug("success insert country data");
                                            UtilsDatabase.UpdateDatabaseVersion(sqlConnection, currentVerion);
                                        }
                                        else
                                        {
                                            Log.Error("error run language data");
                                            ShowAlertBox("Erro ao introduzir dados de língua na base de dados!", "error", "");
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        Log.Error("error run data");
                                        ShowAlertBox("Erro ao introduzir dados na base de dados!", "error", "");
                                        return;
                                    }
                                }
                                else
                                {
                                    Log.Error("error run sql");
                                    ShowAlertBox("Erro ao criar tabelas de base de dados!", "error", "");
                                    return;
                                }
                            }
                            else
                            {
                                Log.Error("error create database");
                                ShowAlertBox("Erro ao criar base de dados!", "error", "");
                                return;
                            }
                        }
                        else
                        {
                            lastDatabaseName = ASPxTextBoxDatabase.Text;
                            ShowAlertBox("Não foi encontrada uma base de dados com esse nome! Pretende que seja criada? Clique novamente no botão de confirmar para fazer a criação", "info", "");
                            return;
                        }
                    }
                }
                else if (ASPxComboBoxDatabase.Value.ToString() == "Cloud")
                {
                    //CLOUD
                    cloud = true;
                    // The Cloud type skips existence and version checks; a negative result from
                    // GetCloudClients is the only failure signal, and cloud=true is carried into
                    // the saved record.
                    if (UtilsDatabase.GetCloudClients(sqlConnection) < 0)
                    {
                        ShowAlertBox("Não foi possível comunicar com a base de dados da cloud, verifique os dados introduzidos!", "error", "");
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during database setup ends the request with a generic alert, so no
                // record is written and no redirect happens.
                Log.Error("", ex);
                ShowAlertBox("Erro ao configurar a base de dados!", "error", "");
                return;
            }

            //ENCODE
            string output = Globals.Encode(false.ToString() + "|" + sqlConnection + "|" + cloud.ToString() + "|" + path + "|PT", path);
            
            //SAVE
            File.WriteAllText(path + "\\AppDatabase.txt", output);

            //REDIRECT
            Page.Response.Redirect("FormLogin.aspx", false);
        }
        catch (Exception ex)
        {
            // Exceptions from building the connection strings, writing the file or redirecting are
            // only logged, leaving the user on this page with no alert.
            Log.Error("cmdLogin_Click: ", ex);
        }
    }

    /// <summary>
    /// The password, login and server handlers switch the text box CSS class between an empty and a
    /// filled style according to whether the text is empty.
    /// </summary>
    protected void TextBoxPassword_TextChanged(object sender, EventArgs e)
    {
        if (ASPxTextBoxPassword.Text == "")
            ASPxTextBoxPassword.CssClass = "defTitle login_password_text";
        else
            ASPxTextBoxPassword.CssClass = "defTitle login_password_text_default";
    }

    protected void TextBoxLogin_TextChanged(object sender, EventArgs e)
    {
        if (ASPxTextBoxLogin.Text == "")
            ASPxTextBoxLogin.CssClass = "defTitle login_utilizador_text";
        else
            ASPxTextBoxLogin.CssClass = "defTitle login_utilizador_text_default";
    }

    protected void ASPxTextBoxServer_TextChanged(object sender, EventArgs e)
    {
        if (ASPxTextBoxServer.Text == "")
            ASPxTextBoxServer.CssClass = "defTitle login_utilizador_text";
        else
            ASPxTextBoxServer.CssClass = "defTitle login_utilizador_text_default";
    }

    /// <summary>
    /// Copies the chosen instance name into the free-text server field, which is the value
    /// cmdLogin_Click actually uses.
    /// </summary>
    protected void ASPxComboBoxServers_ValueChanged(object sender, EventArgs e)
    {
        ASPxTextBoxServer.Text = ASPxComboBoxServers.Value.ToString();
    }
}
