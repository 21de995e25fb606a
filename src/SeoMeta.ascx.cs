/*
 * Writes the head metadata for a page: charset and compatibility tags, title, description,
 * keywords, robots, canonical link, OpenGraph and Twitter card tags, a brand favicon and a sitemap
 * link. Page_Load runs only on a non-postback request and only when the time-track object is in
 * session. Each value is taken from its explicit property if set, then from the page, then from a
 * generated fallback. The tags are then emitted in order as literal markup into the placeholder
 * phMeta. The name, property, http-equiv and link helpers attribute-encode their values and skip
 * blank content, so an empty value simply drops its tag.
 */
using System;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;

public partial class SeoMeta : System.Web.UI.UserControl
{
    // Properties
    public string MetaTitle { get; set; }
    public string MetaDescription { get; set; }
    public string MetaKeywords { get; set; }
    public string CanonicalUrl { get; set; }
    public string OgImage { get; set; }
    public string Robots { get; set; } = "index,follow";
    /// <summary>
    /// A blank value suppresses the twitter:site tag, because AddMetaName skips blank content.
    /// </summary>
    public string TwitterHandle { get; set; } = "@dalbevia";

    // Helper to access TimeTrack logic from session
    private TimeLogic.TimeTrack TimeTrackLogic
    {
        get
        {
            // Reads the session object stored under the key timeTrackLogic. A missing page, a
            // missing entry or a failed cast gives null rather than an exception.
            try { return (TimeLogic.TimeTrack)Page?.Session["timeTrackLogic"]; }
            catch { return null; }
        }
    }

    /// <summary>
    /// When the session object is present, its AccessBrand decides. Otherwise the request is
    /// checked in this order: a brand=access query value in any case, a host containing access,
    /// then a path containing DashboardAccess.aspx. A missing request or any exception gives false.
    /// </summary>
    private bool IsAccessBrand()
    {
        try
        {
            // Primary: server object
            if (TimeTrackLogic != null)
            {
                return TimeTrackLogic.AccessBrand;
            }

            // Secondary: request-based detection
            var req = System.Web.HttpContext.Current?.Request;
            if (req == null) return false;

            // 1) Query string explicit param
            var brandParam = req.QueryString["brand"];
            if (!string.IsNullOrEmpty(brandParam) && brandParam.Equals("access", StringComparison.OrdinalIgnoreCase))
                return true;

            // 2) Host contains access
            var host = req.Url?.Host ?? string.Empty;
            if (host.IndexOf("access", StringComparison.OrdinalIgnoreCase) >= 0)
                return true;

            // 3) Specific access page (DashboardAccess)
            var path = req.Url?.AbsolutePath ?? string.Empty;
            if (path.IndexOf("DashboardAccess.aspx", StringComparison.OrdinalIgnoreCase) >= 0)
                return true;
        }
        catch { }
        return false;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Do not register metadata again on PostBack
        if (IsPostBack) return;

        // Do not render if TimeTrackLogic is not available in session
        if (TimeTrackLogic == null) return;

        // Determine brand in a robust way (session/request/host)
        var isAccess = IsAccessBrand();

        // 1. Base fields
        string siteTitle = isAccess ? "Portal access.track" : ("Portal " + TimeTrackLogic.TitleApplication);
        // The title comes from MetaTitle first, then the page's own title, then the brand site
        // title. Whitespace-only values count as absent.
        string title = !string.IsNullOrWhiteSpace(MetaTitle) ? MetaTitle :
                       !string.IsNullOrWhiteSpace(Page.Title) ? Page.Title :
                       siteTitle;

        string description = !string.IsNullOrWhiteSpace(MetaDescription) ? MetaDescription :
                             GenerateFallbackDescription();

        string keywords = !string.IsNullOrWhiteSpace(MetaKeywords) ? MetaKeywords :
                          GenerateFallbackKeywords();

        // The canonical URL is computed once and reused for the canonical link, og:url and the
        // sitemap base.
        string canonicalUrl = BuildCanonicalUrl();

        string ogImage = ResolveOgImage();

        // 2. Inject tags into PlaceHolder
        // Charset (should come first)
        AddMetaCharset();

        // X-UA-Compatible
        AddMetaHttpEquiv("X-UA-Compatible", "IE=edge");

        // Viewport
        AddMetaName("viewport", "width=device-width, initial-scale=1.0");

        // Apple Mobile Web App Capable
        AddMetaName("apple-mobile-web-app-capable", "yes");

        // Mobile Web App Capable
        AddMetaName("mobile-web-app-capable", "yes");

        // Basic SEO
        AddMetaTag("title", title);
        AddMetaName("description", description);
        AddMetaName("keywords", keywords);
        // A whitespace Robots set by a caller falls back to index,follow here.
        AddMetaName("robots", string.IsNullOrWhiteSpace(Robots) ? "index,follow" : Robots);
        AddLinkRel("canonical", canonicalUrl);

        // OpenGraph
        AddMetaProperty("og:title", title);
        AddMetaProperty("og:description", description);
        AddMetaProperty("og:type", "website");
        AddMetaProperty("og:url", canonicalUrl);
        // Both image tags appear only when ResolveOgImage returned a value. It returns null if
        // building the URL throws.
        if (!string.IsNullOrWhiteSpace(ogImage))
            AddMetaProperty("og:image", ogImage);

        // Twitter Card
        AddMetaName("twitter:card", "summary_large_image");
        AddMetaName("twitter:site", TwitterHandle);
        AddMetaName("twitter:title", title);
        AddMetaName("twitter:description", description);
        if (!string.IsNullOrWhiteSpace(ogImage))
            AddMetaName("twitter:image", ogImage);

        // Brand favicon (access vs default)
        var faviconHref = ResolveBrandFavicon(isAccess);
        // Add multiple rel variants pointing to the same icon
        AddLinkRelWithType("icon", faviconHref, "image/x-icon");
        AddLinkRelWithType("shortcut icon", faviconHref, "image/x-icon");

        // Sitemap
        var sitemapUrl = new Uri(new Uri(canonicalUrl), "/sitemap.xml").ToString();
        // The root-relative /sitemap.xml replaces the whole canonical path. A canonical URL ending
        // in /Users/Profile.aspx yields the same scheme and authority with the path /sitemap.xml.
        AddLinkRelWithType("sitemap", sitemapUrl, "application/xml");
    }

    /// <summary>
    /// The access icon is used only when isAccess is true and favicon_access.ico exists on disk at
    /// the application root. A missing file or any mapping error falls back to favicon.ico.
    /// </summary>
    private string ResolveBrandFavicon(bool isAccess)
    {
        try
        {
            if (isAccess)
            {
                var relAccess = "~/favicon_access.ico";
                var physicalAccess = Server.MapPath(relAccess);
                if (System.IO.File.Exists(physicalAccess))
                    return ResolveUrl(relAccess);
            }
        }
        catch { }
        return ResolveUrl("~/favicon.ico");
    }

    private string GenerateFallbackDescription()
    {
        try
        {
            var page = Request.Url.AbsolutePath;
            var pageName = page.Substring(page.LastIndexOf('/') + 1).Replace(".aspx", "");
            if (string.IsNullOrWhiteSpace(pageName)) pageName = "Portal";
            return pageName + " - Time and attendance management portal.";
        }
        catch { return "Time and attendance management portal."; }
    }

    private string GenerateFallbackKeywords()
    {
        return "time track, attendance, schedules, vacations, absences, devices, reports, telework";
    }

    private string BuildCanonicalUrl()
    {
        // Try to build canonical: scheme + host + path (no query)
        try
        {
            // Because the query string is dropped, Profile.aspx?idRoles=… and
            // Profile.aspx?idCopy=… share one canonical URL.
            var url = Request.Url;
            var scheme = url.Scheme;
            var host = url.Authority; // host + optional port
            var path = url.AbsolutePath; // no query string

            return scheme + "://" + host + path;
        }
        catch
        {
            // If assembling the parts throws, the full absolute URI is used, query included.
            return Request.Url?.AbsoluteUri ?? string.Empty;
        }
    }

    private string ResolveOgImage()
    {
        try
        {
            // The app-relative image path is resolved against the application root and then made
            // absolute with the request's scheme and authority.
            var relative = ResolveUrl("~/Content/Images/svg/login/background_dashboard_timetrack.png");
            return Request.Url.Scheme + "://" + Request.Url.Authority + relative;
        }
        catch { return null; }
    }

    // Helper Methods
    private void AddMetaTag(string tagName, string content)
    {
        // Only the title name is handled, and it sets Page.Title instead of adding a meta element.
        // Any other tag name does nothing.
        if (string.Equals(tagName, "title", StringComparison.OrdinalIgnoreCase))
        {
            // Page title
            Page.Title = content;
        }
    }

    private void AddMetaName(string name, string content)
    {
        // Blank content adds nothing. The name and content are attribute-encoded so that quotes in
        // a title or description cannot end the attribute early.
        if (string.IsNullOrWhiteSpace(content)) return;
        var meta = new LiteralControl($"<meta name=\"{System.Web.HttpUtility.HtmlAttributeEncode(name)}\" content=\"{System.Web.HttpUtility.HtmlAttributeEncode(content)}\" />\n");
        phMeta.Controls.Add(meta);
    }

    private void AddMetaHttpEquiv(string httpEquiv, string content)
    {
        if (string.IsNullOrWhiteSpace(content)) return;
        var meta = new LiteralControl($"<meta http-equiv=\"{System.Web.HttpUtility.HtmlAttributeEncode(httpEquiv)}\" content=\"{System.Web.HttpUtility.HtmlAttributeEncode(content)}\" />\n");
        phMeta.Controls.Add(meta);
    }

    private void AddMetaCharset()
    {
        // Charset must be first
        var meta = new LiteralControl("<meta charset=\"UTF-8\" />\n");
        // The value is fixed, so this helper skips both the blank check and the encoding.
        // Page_Load calls it before any other helper.
        phMeta.Controls.Add(meta);
    }

    private void AddMetaProperty(string property, string content)
    {
        if (string.IsNullOrWhiteSpace(content)) return;
        var meta = new LiteralControl($"<meta property=\"{System.Web.HttpUtility.HtmlAttributeEncode(property)}\" content=\"{System.Web.HttpUtility.HtmlAttributeEncode(content)}\" />\n");
        phMeta.Controls.Add(meta);
    }

    private void AddLinkRel(string rel, string href)
    {
        if (string.IsNullOrWhiteSpace(href)) return;
        var link = new LiteralControl($"<link rel=\"{System.Web.HttpUtility.HtmlAttributeEncode(rel)}\" href=\"{System.Web.HttpUtility.HtmlAttributeEncode(href)}\" />\n");
        phMeta.Controls.Add(link);
    }

    private void AddLinkRelWithType(string rel, string href, string type)
    {
        if (string.IsNullOrWhiteSpace(href)) return;
        var link = new LiteralControl($"<link rel=\"{System.Web.HttpUtility.HtmlAttributeEncode(rel)}\" href=\"{System.Web.HttpUtility.HtmlAttributeEncode(href)}\" type=\"{System.Web.HttpUtility.HtmlAttributeEncode(type)}\" />\n");
        phMeta.Controls.Add(link);
    }

    private void AddStylesheet(string href)
    {
        if (string.IsNullOrWhiteSpace(href)) return;
        // The href is resolved from app-relative form before encoding, while the link helpers
        // above use it as given.
        var resolved = ResolveUrl(href);
        var link = new LiteralControl($"<link rel=\"stylesheet\" href=\"{System.Web.HttpUtility.HtmlAttributeEncode(resolved)}\" />\n");
        phMeta.Controls.Add(link);
    }

    private void RegisterBrandCssClient(string href)
    {
        // Inject CSS at the end of the DOM via JS so it can override existing styles
        var resolved = ResolveUrl(href);
        var key = "brand_access_css";
        // The fixed key means the script is registered at most once per page, however often this
        // is called. The URL is JavaScript-string-encoded because it sits inside single quotes.
        if (!Page.ClientScript.IsStartupScriptRegistered(key))
        {
            string script = "(function(){var l=document.createElement('link');l.rel='stylesheet';l.href='" + System.Web.HttpUtility.JavaScriptStringEncode(resolved) + "';document.head.appendChild(l);})();";
            Page.ClientScript.RegisterStartupScript(GetType(), key, script, addScriptTags: true);
        }
    }
}
