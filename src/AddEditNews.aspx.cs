/*
 * Serves one form that both creates and edits a news item. An idNews query value selects edit
 * mode; otherwise the sentinel "-1" means a new item. On first load the page checks the create or
 * update permission that matches the mode, fills the type combo, sets both dates to today and,
 * when editing, loads the stored row into the controls. Saving repeats the permission check,
 * validates name and type, then inserts or updates the item. A four-language system audit is
 * written only after a successful database call, and edit audits list each changed field with its
 * old and new value.
 */
using System;
using System.Data;

public partial class News_AddEditNews : BasePageExtended
{
    /// <summary>
    /// Holds the news key as text. "-1" is the new-item sentinel, and any other value puts the page
    /// in edit mode. Both Page_Load and ButtonAdd_Click branch on this comparison.
    /// </summary>
    public String idNews = "-1";

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // ValidateUserAccess is called here without a function id, so the create or update
            // permission for the current mode is checked further down.
            if (!ValidateUserAccess())
                return;

            try
            {
                // If the idNews key is missing, the sentinel stays in place and the page opens as
                // a blank new-item form.
                if ((Request.QueryString["idNews"] != null))
                {
                    this.idNews = Request.QueryString["idNews"];
                }
            }
            catch (Exception exc)
            {
                time.track.utils.Shared.Log.Error("Error getting idNews to add data to form: ", exc);
                // If reading the query string fails, the page falls back to the new-item sentinel.
                this.idNews = "-1";
            }

            // Runs on every request, before the first-load check, so labels, breadcrumb and menu
            // state are also set on postbacks and callbacks.
            this.loadLanguageResources();

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("News");

                // The edit branch of ButtonAdd_Click also reads this type table to find the
                // display name of the previous type.
                this.dtNewsType = TimeTrackLogic.Logic.DbMethods.getNewsType();
                this.ASPxComboBoxType.DataSource = this.dtNewsType;
                // The combo's value is the idNewsType key and its visible text is the name column.
                // BindDetails and the save code both rely on Value being that key.
                this.ASPxComboBoxType.ValueField = "idNewsType";
                this.ASPxComboBoxType.TextField = "name";
                this.ASPxComboBoxType.DataBind();

                // Both dates default to today. For an edit, BindDetails overwrites them with the
                // stored values.
                this.ASPxDateEditStart.Date = DateTime.Now;
                this.ASPxDateEditStop.Date = DateTime.Now;

                // Picks the permission that matches the mode: create when idNews is "-1", update
                // otherwise. Without it, the user gets a warning that redirects to the home URL,
                // and the details are never loaded.
                if ((!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionstimetrackPortalNewsCreate) && (this.idNews == "-1")) ||
                (!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionstimetrackPortalNewsUpdate) && (this.idNews != "-1")))
                {
                    this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
                    return;
                }

                if (this.idNews != "-1")
                {
                    this.BindDetails(this.idNews);
                }
            }
        }
        catch (Exception ex)
        {
            // A failure while loading is only logged, and the page still renders with whatever the
            // controls hold.
            time.track.utils.Shared.Log.Error(ex.Message, ex);
        }
    }

    /// <summary>
    /// Loads one news row into the form and records an audit entry for viewing it. A null or empty
    /// result keeps the defaults from Page_Load and writes no audit. Only the first row is used.
    /// </summary>
    private void BindDetails(String idNews)
    {
        this.dtNewsDetails = TimeTrackLogic.Logic.DbMethods.getNewsDetails(idNews);
        if ((this.dtNewsDetails != null) && (this.dtNewsDetails.Rows.Count > 0))
        {
            // Each language's "News" resource string is used as a format, with the item name as
            // {0}, giving one audit text per language.
            string auditPT = string.Format(time.track.logic.Shared.Rm_GetString("News", "PT"), this.dtNewsDetails.Rows[0]["name"].ToString());
            string auditEN = string.Format(time.track.logic.Shared.Rm_GetString("News", "EN"), this.dtNewsDetails.Rows[0]["name"].ToString());
            string auditFR = string.Format(time.track.logic.Shared.Rm_GetString("News", "FR"), this.dtNewsDetails.Rows[0]["name"].ToString());
            string auditES = string.Format(time.track.logic.Shared.Rm_GetString("News", "ES"), this.dtNewsDetails.Rows[0]["name"].ToString());
            // The audit call takes a fixed id, the four language texts, the current user's id and
            // the source label "Portal". Create and change audits use the same shape with other
            // ids.
            TimeTrackLogic.Logic.Core.addSystemAudit(
                    "4a6e396f-1d89-4f5d-b315-097aa408b856",
                        auditPT,
                            auditEN,
                                auditFR,
                                    auditES,
                                        TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),
                                            "Portal"
                );

            this.ASPxTextBoxName.Text = this.dtNewsDetails.Rows[0]["name"].ToString();
            this.DemoHtmlEditor.Html = this.dtNewsDetails.Rows[0]["description"].ToString();
            this.ASPxDateEditStart.Date = Convert.ToDateTime(this.dtNewsDetails.Rows[0]["start"]);
            this.ASPxDateEditStop.Date = Convert.ToDateTime(this.dtNewsDetails.Rows[0]["stop"]);
            // The type is set by key, as a string, to match the combo's ValueField.
            this.ASPxComboBoxType.Value = this.dtNewsDetails.Rows[0]["idNewsType"].ToString();
        }
    }

    /// <summary>
    /// Sets the localized UI text. The name label gets a leading asterisk to mark it as required,
    /// which matches the empty-name check in ButtonAdd_Click.
    /// </summary>
    private void loadLanguageResources()
    {
        //Breadcrumb
        base.UpdateBreadcrumbText(new string[] { time.track.logic.Resources.Localization.Resx.Messages,
                                                 time.track.logic.Resources.Localization.Resx.News });
        //Sidebar Active menu item
        base.SetActiveMenuItems("ParentMessages", "News");

        this.PageHeaderLabel.Text = time.track.logic.Resources.Localization.Resx.News;
        this.ASPxLabel1.Text = "*" + time.track.logic.Resources.Localization.Resx.Name + ":";
        this.ASPxLabel3.Text = time.track.logic.Resources.Localization.Resx.StartDate + ":";
        this.ASPxLabelType.Text = time.track.logic.Resources.Localization.Resx.Type + ":";
        this.ASPxLabel4.Text = time.track.logic.Resources.Localization.Resx.EndDate + ":";
        this.ButtonSave.Text = time.track.logic.Resources.Localization.Resx.Save;
        this.ButtonBack.Text = time.track.logic.Resources.Localization.Resx.Back;
        this.ASPxLabelNewsBody.Text = time.track.logic.Resources.Localization.Resx.NewsBody + ":";
    }


    /// <summary>
    /// Saves the form. The permission check is repeated here because Page_Load checks it only on
    /// first load, so a postback reaches this handler without that check. Name and type are
    /// required; the dates are not validated here.
    /// </summary>
    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        if ((!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionstimetrackPortalNewsCreate) && (this.idNews == "-1")) ||
        (!TimeTrackLogic.Logic.FunctionExists(time.track.logic.Oids.idFunctionstimetrackPortalNewsUpdate) && (this.idNews != "-1")))
        {
            this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", TimeTrackLogic.Logic.EmployeeDetails.HomeUrl);
            return;
        }

        // Only an exactly empty name is refused; a name made of spaces passes.
        if (this.ASPxTextBoxName.Text.CompareTo(String.Empty) == 0)
        {
            this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.PleaseFillOutTheFieldOfAssignmentName, "Warning", "");
            return;
        }

        // A null combo value means no type was chosen. The code below calls Value.ToString() and
        // SelectedItem.Text, so it needs a selection.
        if (this.ASPxComboBoxType.Value == null)
        {
            this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.PleaseFillOutTheFieldOfAssignmentType, "Warning", "");
            return;
        }

        if (this.idNews == "-1")
        {
            // The start is cut to midnight, and the stop is moved to the last second of its day: a
            // stop on day D becomes D 23:59:59, so the stop day counts in full. addNews signals
            // failure by returning "-1".
            if (TimeTrackLogic.Logic.DbMethods.addNews(this.ASPxTextBoxName.Text, this.DemoHtmlEditor.Html, this.ASPxComboBoxType.Value.ToString(), this.ASPxDateEditStart.Date.Date, (this.ASPxDateEditStop.Date.Date).AddDays(1).AddSeconds(-1)) != "-1")
            {
                // The create audit joins the localized "NewsCreated" prefix with the name, the
                // HTML body, both dates as displayed and the type text, separated by " ; ". The
                // four blocks differ only in language code.
                string auditPT = string.Format("{0}", time.track.logic.Shared.Rm_GetString("NewsCreated", "PT") +
                                                       " " + this.ASPxTextBoxName.Text + " ; " + this.DemoHtmlEditor.Html + " ; " + this.ASPxDateEditStart.Text + " ; " +
                                                       this.ASPxDateEditStop.Text + " ; " + this.ASPxComboBoxType.SelectedItem.Text);
                string auditEN = string.Format("{0}", time.track.logic.Shared.Rm_GetString("NewsCreated", "EN") +
                                                       " " + this.ASPxTextBoxName.Text + " ; " + this.DemoHtmlEditor.Html + " ; " + this.ASPxDateEditStart.Text + " ; " +
                                                       this.ASPxDateEditStop.Text + " ; " + this.ASPxComboBoxType.SelectedItem.Text);
                string auditFR = string.Format("{0}", time.track.logic.Shared.Rm_GetString("NewsCreated", "FR") +
                                                       " " + this.ASPxTextBoxName.Text + " ; " + this.DemoHtmlEditor.Html + " ; " + this.ASPxDateEditStart.Text + " ; " +
                                                       this.ASPxDateEditStop.Text + " ; " + this.ASPxComboBoxType.SelectedItem.Text);
                string auditES = string.Format("{0}", time.track.logic.Shared.Rm_GetString("NewsCreated", "ES") +
                                                       " " + this.ASPxTextBoxName.Text + " ; " + this.DemoHtmlEditor.Html + " ; " + this.ASPxDateEditStart.Text + " ; " +
                                                       this.ASPxDateEditStop.Text + " ; " + this.ASPxComboBoxType.SelectedItem.Text);
                // Runs only after the insert succeeds, so a failed insert leaves no create audit.
                TimeTrackLogic.Logic.Core.addSystemAudit(
                                         "4a6e396f-1d89-4f5d-b315-097aa408b855",
                                             auditPT,
                                                 auditEN,
                                                     auditFR,
                                                         auditES,
                                                             TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),
                                                                 "Portal"
                                         );
                this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.NewsAddedSuccessfully, "Success", "");
                // Clears the name and body for another entry. Dates and type keep their values,
                // and idNews stays "-1", so the next save inserts again.
                this.ASPxTextBoxName.Text = "";
                this.DemoHtmlEditor.Html = "";
            }
            else
            {
                this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorAddingNews, "Error", "");
            }
        }
        else
        {
            // Edit branch: builds one change list per language by comparing the loaded row in
            // dtNewsDetails with the form. Each differing field appends that language's
            // "ChangedField" format, with {0} the field label, {1} the old value and {2} the new
            // one. The four language blocks repeat the same five checks, so adding or removing a
            // field means changing all four.
            string auditPT = "";
            string language = "PT";

            if (this.dtNewsDetails.Rows[0]["name"].ToString() != this.ASPxTextBoxName.Text)
            {
                auditPT = auditPT + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("Name", language), this.dtNewsDetails.Rows[0]["name"].ToString(), this.ASPxTextBoxName.Text);
            }

            if (this.dtNewsDetails.Rows[0]["description"].ToString() != this.DemoHtmlEditor.Html)
            {
                auditPT = auditPT + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("Description", language), this.dtNewsDetails.Rows[0]["description"].ToString(), this.DemoHtmlEditor.Html);
            }

            // Dates are compared as the stored value's ToString() against the editor's displayed
            // text, so a change is reported whenever these two strings differ.
            if (this.dtNewsDetails.Rows[0]["start"].ToString() != this.ASPxDateEditStart.Text)
            {
                auditPT = auditPT + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("StartDate", language), this.dtNewsDetails.Rows[0]["start"].ToString(), this.ASPxDateEditStart.Text);
            }

            if (this.dtNewsDetails.Rows[0]["stop"].ToString() != this.ASPxDateEditStop.Text)
            {
                auditPT = auditPT + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("EndDate", language), this.dtNewsDetails.Rows[0]["stop"].ToString(), this.ASPxDateEditStop.Text);
            }

            if (this.dtNewsDetails.Rows[0]["idNewsType"].ToString() != this.ASPxComboBoxType.Value.ToString())
            {
                // The old type's display name is found by filtering dtNewsType on the stored key.
                // The first match is taken, so the key must be present in that table.
                DataRow[] drTypeLang = this.dtNewsType.Select(String.Format("idNewsType = '{0}'", this.dtNewsDetails.Rows[0]["idNewsType"]));
                auditPT = auditPT + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("Type", language), drTypeLang[0]["name"].ToString(), this.ASPxComboBoxType.SelectedItem.Text);
            }

            // Puts the localized "NewsChanged" prefix in front of the collected changes. With no
            // changes, the text is just that prefix and a space.
            auditPT = string.Format("{0}", time.track.logic.Shared.Rm_GetString("NewsChanged", language) + " " + auditPT);

            string auditEN = "";
            // Same five checks as the PT block, using English resources.
            language = "EN";

            if (this.dtNewsDetails.Rows[0]["name"].ToString() != this.ASPxTextBoxName.Text)
            {
                auditEN = auditEN + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("Name", language), this.dtNewsDetails.Rows[0]["name"].ToString(), this.ASPxTextBoxName.Text);
            }

            if (this.dtNewsDetails.Rows[0]["description"].ToString() != this.DemoHtmlEditor.Html)
            {
                auditEN = auditEN + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("Description", language), this.dtNewsDetails.Rows[0]["description"].ToString(), this.DemoHtmlEditor.Html);
            }

            if (this.dtNewsDetails.Rows[0]["start"].ToString() != this.ASPxDateEditStart.Text)
            {
                auditEN = auditEN + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("StartDate", language), this.dtNewsDetails.Rows[0]["start"].ToString(), this.ASPxDateEditStart.Text);
            }

            if (this.dtNewsDetails.Rows[0]["stop"].ToString() != this.ASPxDateEditStop.Text)
            {
                auditEN = auditEN + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("EndDate", language), this.dtNewsDetails.Rows[0]["stop"].ToString(), this.ASPxDateEditStop.Text);
            }

            if (this.dtNewsDetails.Rows[0]["idNewsType"].ToString() != this.ASPxComboBoxType.Value.ToString())
            {
                DataRow[] drTypeLang = this.dtNewsType.Select(String.Format("idNewsType = '{0}'", this.dtNewsDetails.Rows[0]["idNewsType"]));
                auditEN = auditEN + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("Type", language), drTypeLang[0]["name"].ToString(), this.ASPxComboBoxType.SelectedItem.Text);
            }

            auditEN = string.Format("{0}", time.track.logic.Shared.Rm_GetString("NewsChanged", language) + " " + auditEN);

            string auditFR = "";
            // Same checks again, using French resources.
            language = "FR";

            if (this.dtNewsDetails.Rows[0]["name"].ToString() != this.ASPxTextBoxName.Text)
            {
                auditFR = auditFR + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("Name", language), this.dtNewsDetails.Rows[0]["name"].ToString(), this.ASPxTextBoxName.Text);
            }

            if (this.dtNewsDetails.Rows[0]["description"].ToString() != this.DemoHtmlEditor.Html)
            {
                auditFR = auditFR + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("Description", language), this.dtNewsDetails.Rows[0]["description"].ToString(), this.DemoHtmlEditor.Html);
            }

            if (this.dtNewsDetails.Rows[0]["start"].ToString() != this.ASPxDateEditStart.Text)
            {
                auditFR = auditFR + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("StartDate", language), this.dtNewsDetails.Rows[0]["start"].ToString(), this.ASPxDateEditStart.Text);
            }

            if (this.dtNewsDetails.Rows[0]["stop"].ToString() != this.ASPxDateEditStop.Text)
            {
                auditFR = auditFR + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("EndDate", language), this.dtNewsDetails.Rows[0]["stop"].ToString(), this.ASPxDateEditStop.Text);
            }

            if (this.dtNewsDetails.Rows[0]["idNewsType"].ToString() != this.ASPxComboBoxType.Value.ToString())
            {
                DataRow[] drTypeLang = this.dtNewsType.Select(String.Format("idNewsType = '{0}'", this.dtNewsDetails.Rows[0]["idNewsType"]));
                auditFR = auditFR + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("Type", language), drTypeLang[0]["name"].ToString(), this.ASPxComboBoxType.SelectedItem.Text);
            }

            auditFR = string.Format("{0}", time.track.logic.Shared.Rm_GetString("NewsChanged", language) + " " + auditFR);

            string auditES = "";
            // Same checks again, using Spanish resources.
            language = "ES";

            if (this.dtNewsDetails.Rows[0]["name"].ToString() != this.ASPxTextBoxName.Text)
            {
                auditES = auditES + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("Name", language), this.dtNewsDetails.Rows[0]["name"].ToString(), this.ASPxTextBoxName.Text);
            }

            if (this.dtNewsDetails.Rows[0]["description"].ToString() != this.DemoHtmlEditor.Html)
            {
                auditES = auditES + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("Description", language), this.dtNewsDetails.Rows[0]["description"].ToString(), this.DemoHtmlEditor.Html);
            }

            if (this.dtNewsDetails.Rows[0]["start"].ToString() != this.ASPxDateEditStart.Text)
            {
                auditES = auditES + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("StartDate", language), this.dtNewsDetails.Rows[0]["start"].ToString(), this.ASPxDateEditStart.Text);
            }

            if (this.dtNewsDetails.Rows[0]["stop"].ToString() != this.ASPxDateEditStop.Text)
            {
                auditES = auditES + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("EndDate", language), this.dtNewsDetails.Rows[0]["stop"].ToString(), this.ASPxDateEditStop.Text);
            }

            if (this.dtNewsDetails.Rows[0]["idNewsType"].ToString() != this.ASPxComboBoxType.Value.ToString())
            {
                DataRow[] drTypeLang = this.dtNewsType.Select(String.Format("idNewsType = '{0}'", this.dtNewsDetails.Rows[0]["idNewsType"]));
                auditES = auditES + string.Format(time.track.logic.Shared.Rm_GetString("ChangedField", language), time.track.logic.Shared.Rm_GetString("Type", language), drTypeLang[0]["name"].ToString(), this.ASPxComboBoxType.SelectedItem.Text);
            }

            auditES = string.Format("{0}", time.track.logic.Shared.Rm_GetString("NewsChanged", language) + " " + auditES);

            // Uses the same date handling as the insert; changeNews returns 0 on success. The
            // audit texts were built before this call, but they are written only when it succeeds.
            if (TimeTrackLogic.Logic.DbMethods.changeNews(this.idNews, this.ASPxTextBoxName.Text, this.DemoHtmlEditor.Html, this.ASPxComboBoxType.Value.ToString(), this.ASPxDateEditStart.Date.Date, (this.ASPxDateEditStop.Date.Date).AddDays(1).AddSeconds(-1)) == 0)
            {
                TimeTrackLogic.Logic.Core.addSystemAudit(
                                     "4a6e396f-1d89-4f5d-b315-097aa408b857",
                                         auditPT,
                                             auditEN,
                                                 auditFR,
                                                     auditES,
                                                         TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(),
                                                             "Portal"
                                     );
                // On success, the alert sends the user back to the news list.
                this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.NewsChangedSuccessfully, "Success", "ListNews.aspx");
            }
            else
            {
                this.ShowAlertBox(time.track.logic.Resources.Localization.Resx.ErrorWhileChangingNews, "Error", "");
            }
        }
    }

    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        // Leaves without saving, so any unsaved form values are discarded.
        this.Page.Response.Redirect("~/News/ListNews.aspx");
    }
}
