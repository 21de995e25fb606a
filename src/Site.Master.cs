/*
 * Builds the shared page frame from the per-user TimeTrack object kept in session under
 * "timeTrackLogic": breadcrumb, user photo, side menu HTML, localized dialog texts, brand logo and
 * logout link, chat and movements panels, and footer. Page_Load stops early when that object or
 * its employee details are missing. On a first GET it builds the menu and calls InitializePage; on
 * postbacks only the breadcrumb, photo, name and brand flag are set again. Event handlers change
 * session state (brand flag, culture, reloaded employee data), and the brand and language handlers
 * then redirect so the next GET rebuilds the frame. A static web method lets client script poll
 * the unread chat count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net.Mail;
using System.Threading;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using time.track.logic;
using TimeLogic;
using Resources = time.track.logic.Resources;

public partial class Site : System.Web.UI.MasterPage
{    
    /// <summary>
    /// ASP.NET binds these fields to the server controls with matching IDs in the master markup, so
    /// renaming an ID on one side leaves the field null here.
    /// </summary>
    protected SeoMeta SeoMeta;
    protected Literal litApproveQuestion;
    protected Literal litDeleteQuestion;
    protected Literal litRefuseQuestion;
    protected Literal litYes;
    protected Literal litNo;
    protected Literal litConfirm;
    protected Literal litCancel;
    protected Literal litAboutTitle;
    protected Literal LiteralBrandAccess;
    protected Literal LiteralBrandNexus;
    protected Literal litUnreadMessagesCount;
    protected Literal litUnreadChatMessagesCount;
    protected Literal litEmployeesJson;
    protected Literal litCurrentEmployeeId;
    protected Literal litCurrentClientId;
    protected Literal litUserPhotoUrl;
    protected Literal litChatEnabled;
    protected Literal litExtSignalRUrl;
    protected Literal litSignalRScripts;
    protected Literal litIsAccessBrand;
    protected Literal litSwitchButtonClientID;
    protected ContentPlaceHolder HeadContent;
    protected HtmlForm form1;
    protected ScriptManager ScriptManager1;
    protected Literal litMenu;
    protected LinkButton LinkButtonPT;
    protected LinkButton LinkButtonEN;
    protected LinkButton LinkButtonES;
    protected LinkButton LinkButtonFR;
    protected Panel panelClientId;
    protected Literal litClientId;
    protected DevExpress.Web.ASPxLabel ASPxLabelSobre;
    protected HtmlImage imgCompanyLogo;
    protected DevExpress.Web.ASPxLabel ASPxLabelCopyright;
    protected HtmlGenericControl breadcrumbHome;
    protected HtmlAnchor breadcrumbHomeUrl;
    protected HtmlGenericControl breadcrumbParent;
    protected HtmlGenericControl breadcrumbChild;
    protected HtmlGenericControl chat_div;
    protected HtmlGenericControl chat_separator;
    protected HtmlGenericControl chat_ia_div;
    protected HtmlGenericControl chat_ia_separator;
    protected HtmlGenericControl movements_div;
    protected HtmlGenericControl movements_separator;
    protected LinkButton LinkButtonReloadData;
    protected HtmlAnchor logoutLink;
    protected ContentPlaceHolder MainContent;
    /// <summary>
    /// These properties read the resource class on each call, so they follow the thread's current
    /// UI culture, which ChangeLanguage sets for its request.
    /// </summary>
    public string ApproveQuestion
    {
        get { return Resources.Localization.Resx.WantApproveSelectedRecords; }
    }

    public string DeleteQuestion
    {
        get { return Resources.Localization.Resx.WantDeleteSelectedRecords; }
    }

    public string RefuseQuestion
    {
        get { return Resources.Localization.Resx.YouWillFailTheRequestForMissingIntendsToContinue; }
    }

    public string Yes
    {
        get { return Resources.Localization.Resx.Yes; }
    }

    public string No
    {
        get { return Resources.Localization.Resx.No; }
    }

    public string Confirm
    {
        get { return Resources.Localization.Resx.Confirm; }
    }

    public string Cancel
    {
        get { return Resources.Localization.Resx.Cancel; }
    }

    /// <summary>
    /// Set on every Page_Load, but copied into litUserPhotoUrl only by InitializePage, so only
    /// first GETs write it to the client.
    /// </summary>
    protected string UserPhotoDataUrl { get; set; }
    protected string EmployeeName { get; set; }
    public string MenuHtml { get; set; }
    public string TextMail
    {
        get { return Resources.Localization.Resx.MailBox;  }
    }
    public string TextChangePassword
    {
        get { return Resources.Localization.Resx.ChangePassword; }
    }
    public string TextAbout
    {
        get { return Resources.Localization.Resx.About; }
    }
    public string TitleAddMovements
    {
        get { return Resources.Localization.Resx.AddMovement; }
    }

    public string TextRefresh
    {
        get { return Resources.Localization.Resx.Refresh; }
    }

    /// <summary>
    /// Only InitializePage sets this. A new master instance is created for each request, so on
    /// postbacks it keeps its default of false.
    /// </summary>
    public bool ChatFunctionExists { get; private set; }

    /// <summary>
    /// Reads and writes the span's InnerText directly, so a value set during the request appears in
    /// the rendered breadcrumb.
    /// </summary>
    public string BreadcrumbParent
    {
        get { return breadcrumbParent.InnerText; }
        set { breadcrumbParent.InnerText = value; }
    }

    public string BreadcrumbChild
    {
        get { return breadcrumbChild.InnerText; }
        set { breadcrumbChild.InnerText = value; }
    }    

    /// <summary>
    /// Returns null when the session entry is missing; a different type stored under the key makes
    /// the cast throw.
    /// </summary>
    public TimeTrack TimeTrackLogic
    {
        get { return (TimeTrack)Session["timeTrackLogic"]; }
    }

    #region EVENTOS
    protected void Page_Load(object sender, EventArgs e)
    {
        // With no session object nothing is filled in and the frame renders with its markup
        // defaults.
        if (Session["timeTrackLogic"] == null)
        {
            return;
        }

        try
        {
            TimeTrack timeTrackLogic = (TimeTrack)Session["timeTrackLogic"];

            // Any missing link in this chain ends loading silently, leaving the controls as
            // declared in markup.
            if (timeTrackLogic == null ||
                timeTrackLogic.Logic == null ||
                timeTrackLogic.Logic.EmployeeDetails == null ||
                timeTrackLogic.Logic.EmployeeDetails.HeaderName == null ||
                timeTrackLogic.FooterApplication == null)
            {
                return;
            }

            breadcrumbHomeUrl.HRef = timeTrackLogic.Logic.EmployeeDetails.HomeUrl;
            breadcrumbHomeUrl.InnerText = Resources.Localization.Resx.Home;
                        
            // Embedding the bytes as a base64 data URL needs no separate image request; the
            // declared MIME type is JPEG whatever the bytes hold.
            if (timeTrackLogic.Logic.EmployeeDetails.EmployeePicture != null && timeTrackLogic.Logic.EmployeeDetails.EmployeePicture.ImageBytes != null)
            {
                UserPhotoDataUrl = "data:image/jpeg;base64," + Convert.ToBase64String(timeTrackLogic.Logic.EmployeeDetails.EmployeePicture.ImageBytes);
            }
            else
            {
                UserPhotoDataUrl = ResolveUrl("~/Content/images/svg/Imagem_default.svg"); 
            }

            EmployeeName = timeTrackLogic.Logic.EmployeeDetails.HeaderName;

            // Written as lowercase text so client script can compare it with "true".
            litIsAccessBrand.Text = timeTrackLogic.AccessBrand ? "true" : "false";

            // The menu and the rest of the frame are built only on a first GET, which is why the
            // brand and language handlers redirect instead of relying on the postback.
            if (!IsPostBack)
            {
                // Example: with AccessBrand true the menu comes from MenuItemsAccess; otherwise it
                // comes from MenuItems.
                var menuItemsSource = timeTrackLogic.AccessBrand ? timeTrackLogic.Logic.EmployeeDetails.MenuItemsAccess
                                                                 : timeTrackLogic.Logic.EmployeeDetails.MenuItems;
                litMenu.Text = BuildMenuHtml(menuItemsSource, timeTrackLogic);

                InitializePage(timeTrackLogic);              
            }
        }
        catch (Exception ex)
        {
            // Any exception is logged and swallowed, so the page still renders with whatever was
            // set before the failure.
            time.track.utils.Shared.Log.Error("Erro ao carregar a MasterPage", ex);
        }   
    }

    private void InitializePage(TimeTrack timeTrackLogic)
    {
        litApproveQuestion.Text = ApproveQuestion;
        litDeleteQuestion.Text = DeleteQuestion;
        litRefuseQuestion.Text = RefuseQuestion;
        litYes.Text = Yes;
        litNo.Text = No;
        litConfirm.Text = Confirm;
        litCancel.Text = Cancel;
        litAboutTitle.Text = TextAbout;

        // A null mailbox table counts as 0 unread messages; otherwise the row count is shown.
        this.litUnreadMessagesCount.Text = (timeTrackLogic.Logic.DbMethods.GetMailBox(timeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString(), false)?.Rows.Count ?? 0).ToString();

        // Employee Id (for chat JS)
        this.litCurrentEmployeeId.Text = timeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
        // Exposed to client script along with the employee ID above.
        this.litCurrentClientId.Text = timeTrackLogic.Logic.ClientId;

        // AccessBrand / NexusBrand     
        if (timeTrackLogic.AccessBrand)
        {
            // Relative path with a brand query so the logout page knows which brand was active.
            logoutLink.HRef = "../Common/Logout.aspx?brand=access";
            imgCompanyLogo.Src = ResolveUrl("~/Content/Images/svg/logo_company_access.svg");
            // Inside this branch the flag is always true, so the Access brand literal is always
            // made visible here; the same holds for Nexus below.
            LiteralBrandAccess.Visible = timeTrackLogic.AccessBrand;
        }

        if (timeTrackLogic.NexusBrand)
        {
            LiteralBrandNexus.Visible = timeTrackLogic.NexusBrand;
        }

        // Chat
        ChatFunctionExists = timeTrackLogic.Logic.FunctionExists("6ed1555a-481d-41e7-aee1-a5eea3c4b904");
        // Client script reads this text to decide whether to start chat.
        this.litChatEnabled.Text = ChatFunctionExists ? "true" : "false";

        if (ChatFunctionExists == true)
        {
            // Total unread count
            Guid employeeId = timeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees;
            // Seeds the badge on first render; GetTotalUnreadChatMessages gives later values.
            this.litUnreadChatMessagesCount.Text = timeTrackLogic.Logic.Database.GetTotalUnreadMessagesCount(employeeId).ToString();

            // SignalR hub URL
            string signalRUrl = System.Configuration.ConfigurationManager.AppSettings["SignalRExtUrl"] ?? "https://test.api.example/pushsignalhub";
            // The URL comes from the SignalRExtUrl app setting, falling back to a fixed address
            // only when the key is absent.
            this.litExtSignalRUrl.Text = signalRUrl;

            // Show chat UI elements + load SignalR scripts
            chat_div.Visible = true;
            // The SignalR script literal renders only when chat is on, so pages without chat load
            // no hub scripts.
            litSignalRScripts.Visible = true;

            // Any failure while building the colleague list falls back to an empty JSON array
            // rather than breaking the page.
            try
            {
                var enabledEmployeesList = timeTrackLogic.Logic.EmployeeDetails.EmployeeEnabledList;
                // Drops the logged-in employee and sorts by name. Example: enabled employees Rui,
                // Ana and the current user give [Ana, Rui].
                var employees = enabledEmployeesList
                        .Where(x => x.IdEmployees != timeTrackLogic.LoggedIdEmployees)
                        .Select(e => new
                        {
                            id = e.IdEmployees,
                            name = e.Name,
                            photoUrl = e.PhotoUrl,
                            department = e.DepartmentName
                        })
                        .OrderBy(x => x.name)
                        .ToList();
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(employees);
                // JavaScriptStringEncode escapes quotes and backslashes so the JSON can sit inside
                // a JavaScript string literal in markup; client code then has to parse that
                // string.
                this.litEmployeesJson.Text = HttpUtility.JavaScriptStringEncode(json); // protect quotes
            }
            catch
            {
                this.litEmployeesJson.Text = "[]";
            }
        }
        else
        {
            // Hide chat UI elements
            chat_div.Visible = false;
            // Hides the divider next to the chat entry as well, so no empty separator is left
            // behind.
            chat_separator.Visible = false;

            // Explicitly reset badge + employees
            this.litUnreadChatMessagesCount.Text = "0";
            // Sets explicit values so client script never sees unset literals when chat is off.
            this.litEmployeesJson.Text = "[]";
        }


        // Chat IA & Movements
        if (timeTrackLogic.Logic.FunctionExists("6ed1555a-481d-41e7-aee1-a5eea3c4b906") == false || timeTrackLogic.AccessBrand || timeTrackLogic.NexusBrand)
        {
            // The AI chat entry shows only when its function exists and neither brand is active.
            chat_ia_div.Visible = false;
            chat_ia_separator.Visible = false;
        }

        // Movements are hidden when the function is missing or the Access brand is on; the Nexus
        // brand does not hide them.
        if (timeTrackLogic.Logic.FunctionExists("6ed1555a-481d-41e7-aee1-a5eea3c4b132") == false || timeTrackLogic.AccessBrand)
        {
            movements_div.Visible = false;
            movements_separator.Visible = false;
        }

        // Footer
        ASPxLabelSobre.Text = Resources.Localization.Resx.About;
        // The year comes from the server clock at render time.
        ASPxLabelCopyright.Text = DateTime.Now.Year.ToString() + " Copyright © " + timeTrackLogic.TitleApplication + " ";

        litUserPhotoUrl.Text = UserPhotoDataUrl;

        var clientId = timeTrackLogic.Logic.ClientId;
        // A null or empty client ID hides the whole panel rather than showing an empty label.
        if (!string.IsNullOrEmpty(clientId))
        {
            litClientId.Text = clientId;
            panelClientId.Visible = true;
        }
        else
        {
            panelClientId.Visible = false;
        }

    }

    /// <summary>
    /// Flips the brand flag on the shared session object, so every later request renders the other
    /// brand.
    /// </summary>
    protected void LinkButtonSwitchBrand_Click(object sender, EventArgs e)
    {
        TimeTrack timeTrackLogic = (TimeTrack)Session["timeTrackLogic"];

        if (timeTrackLogic == null ||
            timeTrackLogic.Logic == null ||
            timeTrackLogic.Logic.EmployeeDetails == null)
        {
            return;
        }

        timeTrackLogic.AccessBrand = !timeTrackLogic.AccessBrand;
        // Redirects to the home page of the newly chosen brand. Passing false avoids a thread
        // abort, and CompleteRequest skips the remaining pipeline events.
        Response.Redirect(timeTrackLogic.AccessBrand ? timeTrackLogic.Logic.EmployeeDetails.HomeUrlAccess : timeTrackLogic.Logic.EmployeeDetails.HomeUrl, false);
        Context?.ApplicationInstance?.CompleteRequest();
    }

    /// <summary>
    /// Builds the sidebar as an HTML string with two levels: top items and their SubItems. Active
    /// highlighting comes from the session keys ActiveParentMenuItemId and ActiveChildMenuItemId.
    /// </summary>
    private string BuildMenuHtml(List<time.track.logic.Dtos.MenuItem> items, TimeTrack timeTrackLogic)
    {
        var sb = new System.Text.StringBuilder();

        // Get the active menu item ID from session
        var activeParentId = Session["ActiveParentMenuItemId"] as string;
        var activeChildId = Session["ActiveChildMenuItemId"] as string;

        // Get PortalUrl from TimeTrack
        var portalUrl = timeTrackLogic?.PortalUrl ?? string.Empty;
        if (portalUrl.EndsWith("/"))
        {
            portalUrl = portalUrl.TrimEnd('/');
        }

        foreach (var item in items)
        {
            // Separators render their text as a labelled divider and carry no link or icon.
            if (item.IsSeparator)
            {
                // Add separator element with visible text
                sb.Append("<div class='menu-separator'><span>" + item.Text + "</span></div>");
                continue;
            }

            // Icon HTML (both versions if available)
            string iconHtml = !string.IsNullOrEmpty(item.Icon) ?
                $"<img src='{item.Icon}' alt='' class='menu-icon menu-icon-unselected'>" : "";

            // Both icon variants are emitted when present; CSS classes decide which one shows for
            // the selected state.
            iconHtml += !string.IsNullOrEmpty(item.IconSelected) ?
                $"<img src='{item.IconSelected}' alt='' class='menu-icon menu-icon-selected'>" : "";

            // Check if this item is active
            string activeClass = (item.Id == activeParentId) ? "active" : "";
            // The active parent gets "show" so its dropdown renders expanded.
            string showClass = (item.Id == activeParentId) ? "show" : "";

            // URL handling
            string menuItemLink = !string.IsNullOrEmpty(item.Url) ?
                (item.Url.StartsWith("http") || item.Url.StartsWith("//") ?
                    item.Url : portalUrl + (item.Url.StartsWith("/") ? item.Url : "/" + item.Url))
                : string.Empty;

            // SubItems must be non-null. Items with children become a dropdown, and a parent
            // without a URL gets the no-url class and no href.
            if (item.SubItems.Count > 0)
            {
                // Parent menu item with dropdown
                sb.Append("<div class='dashboard-nav-dropdown " + showClass + "' id='" + item.Id + "'>");

                sb.Append("<a " +
                    (string.IsNullOrEmpty(menuItemLink) ? "class='dashboard-nav-item dashboard-nav-dropdown-toggle no-url " + activeClass + "'"
                                                        : "href='" + menuItemLink + "' class='dashboard-nav-item dashboard-nav-dropdown-toggle " + activeClass + "'") + ">");
                sb.Append(iconHtml + "<span class='menu-text'>" + item.Text + "</span></a>");
                sb.Append("<div class='dashboard-nav-dropdown-menu'>");

                foreach (var subItem in item.SubItems)
                {
                    if (subItem.IsSeparator)
                    {
                        // Add separator element with visible text
                        sb.Append("<div class='menu-separator'><span>" + subItem.Text + "</span></div>");
                        continue;
                    }

                    string subIconHtml = !string.IsNullOrEmpty(subItem.Icon) ?
                        $"<img src='{subItem.Icon}' alt='' class='menu-icon menu-icon-unselected'>" : "";

                    subIconHtml += !string.IsNullOrEmpty(subItem.IconSelected) ?
                        $"<img src='{subItem.IconSelected}' alt='' class='menu-icon menu-icon-selected'>" : "";

                    // Same rule as the parent link: values starting with "http" (this also matches
                    // "https") or "//" are kept; others are rooted at portalUrl, with "x.aspx" and
                    // "/x.aspx" both giving portalUrl + "/x.aspx"; no URL gives an empty href.
                    string subMenuItemLink = !string.IsNullOrEmpty(subItem.Url) ?
                        (subItem.Url.StartsWith("http") || subItem.Url.StartsWith("//") ?
                            subItem.Url : portalUrl + (subItem.Url.StartsWith("/") ? subItem.Url : "/" + subItem.Url))
                        : string.Empty;

                    // A child is active only when its parent is the active parent too, so the same
                    // child ID under another parent is not highlighted.
                    string subActiveClass = (item.Id == activeParentId && subItem.Id == activeChildId) ? "active" : "";

                    // Add scroll class if the weighted label length exceeds 30
                    int visibleLengthsub = (int)(subItem.Text.Count(c => "ilI".Contains(c)) * 0.5 + subItem.Text.Count(c => !"ilI".Contains(c)));
                    // "i", "l" and "I" count as half a character. Example: "Illinois" has five
                    // narrow letters and three others, so 2.5 + 3 = 5.5, truncated to 5. Only
                    // labels scoring above 30 get scroll_text.
                    string subshouldScrollClass = visibleLengthsub > 30 ? "scroll_text" : "";

                    sb.Append("<a href='" + subMenuItemLink + "' class='dashboard-nav-dropdown-item " + subActiveClass + " " + subshouldScrollClass + "' id='" + subItem.Id + "'>");
                    sb.Append(subIconHtml + "<span>" + subItem.Text + "</span></a>");
                }

                // Closes the dropdown menu first, then the dropdown wrapper.
                sb.Append("</div></div>");
            }
            else
            {
                // Simple menu item without submenu
                sb.Append("<a href='" + menuItemLink + "' class='dashboard-nav-item " + activeClass + "' id='" + item.Id + "'>");
                // Top-level items keep the menu-text class on their label; sub-item labels are
                // plain spans.
                sb.Append(iconHtml + "<span class='menu-text'>" + item.Text + "</span></a>");
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Sets the UI culture for this request's thread and stores the short code in session. It then
    /// reloads auxiliary parameters and regenerates the menu under the new culture. Requires the
    /// session object to be present.
    /// </summary>
    protected void ChangeLanguage(string cultureCode, string sessionLanguageCode)
    {
        Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureCode);
        Session["languageSession"] = sessionLanguageCode;
        TimeTrack timeTrackLogic = (TimeTrack)Session["timeTrackLogic"];
        timeTrackLogic.Logic.Parameters.LoadAuxiliarParameters();
        timeTrackLogic.Logic.GenerateMenuFromXml(timeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin, timeTrackLogic.Logic.EmployeeDetails.FunctionList, timeTrackLogic.fLicence.GetModuleDictionary());
        // Redirecting to the same URL turns the postback into a GET, so Page_Load rebuilds the
        // menu and texts in the new language.
        Response.Redirect(Request.RawUrl);
    }

    protected void LinkButtonPT_Click(object sender, EventArgs e)
    {
        // Each language button pairs a full culture name with the short code stored in session.
        ChangeLanguage("pt-PT", "PT");
    }

    protected void LinkButtonEN_Click(object sender, EventArgs e)
    {
        ChangeLanguage("en-US", "EN");
    }

    protected void LinkButtonFR_Click(object sender, EventArgs e)
    {
        ChangeLanguage("fr-FR", "FR");
    }

    protected void LinkButtonES_Click(object sender, EventArgs e)
    {
        ChangeLanguage("es-ES", "ES");
    }

    /// <summary>
    /// Static page method for client polling. It reads the session through HttpContext and returns
    /// 0 both when no employee is loaded and on error, so callers cannot tell those cases from a
    /// true zero.
    /// </summary>
    [WebMethod]
    public static int GetTotalUnreadChatMessages()
    {
        try
        {
            var timeTrackLogic = (TimeTrack)System.Web.HttpContext.Current.Session["timeTrackLogic"];
            if (timeTrackLogic?.Logic?.EmployeeDetails?.Employee != null)
            {
                Guid employeeId = timeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees;
                return timeTrackLogic.Logic.Database.GetTotalUnreadMessagesCount(employeeId);
            }
            return 0;
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Erro ao obter total de mensagens não lidas do chat", ex);
            return 0;
        }
    }

    /// <summary>
    /// Page_Load runs before this click handler, so the frame rendered on this postback still
    /// reflects the data held before the reload.
    /// </summary>
    protected void ReloadData_Click(object sender, EventArgs e)
    {
        if (Session["timeTrackLogic"] == null)
        {
            return;
        }

        try
        {
            TimeTrack timeTrackLogic = (TimeTrack)Session["timeTrackLogic"];
            // Reloads employee details for the "Portal" context using the current user, then
            // reloads parameters with the flag set to true.
            timeTrackLogic.Logic.LoadEmployeeDetails("Portal", timeTrackLogic.Logic.EmployeeDetails.User);
            timeTrackLogic.LoadParameters(true);
        }
        catch (Exception ex)
        {
            // Logs with the same message as Page_Load and swallows the error.
            time.track.utils.Shared.Log.Error("Erro ao carregar a MasterPage", ex);
        }
    }

    #endregion
}
