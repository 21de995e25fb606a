/*
 * Fills the title, message, button text and return link of the 404 page through four public
 * properties.
 */
using System;
using static time.track.utils.Shared;
using time.track.logic;
using time.track.logic.Resources.Localization;

public class Page404 : BasePageExtended
{
    public string ErrorTitle { get; set; }
    public string ErrorMessage { get; set; }
    public string ButtonText { get; set; }
    public string ReturnUrl { get; set; }

    private void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!IsCallback && !IsPostBack)
            {
                // These Portuguese defaults are overwritten by loadLanguageResources just below;
                // they remain only if a resource lookup there throws on the first request.
                ErrorTitle = "404";
                ErrorMessage = "Página não encontrada";
                ButtonText = "Voltar ao início";
                ReturnUrl = "/";
            }

            loadLanguageResources();

        }
        catch (Exception ex)
        {
            Shared.Log.Error("", ex);
        }
    }
    /// <summary>
    /// Sets all UI labels and button texts based on the active language
    /// </summary>
    private void loadLanguageResources()
    {
        try
        {
            ErrorTitle = "404";
            ErrorMessage = Resx.PageNotFound;
            ButtonText = Resx.BackToHome;
            // Falls back to the site root when the logic, employee details or their HomeUrl is
            // null.
            ReturnUrl = TimeTrackLogic?.Logic?.EmployeeDetails?.HomeUrl ?? "/";
        }
        catch (Exception ex)
        {
            Shared.Log.Error("Error loading language resources", ex);
        }
    }
}
