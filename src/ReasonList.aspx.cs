/*
 * Lists absence reasons in a grid bound straight to the cached EmployeeDetails.ReasonList, with a
 * New button, edit and delete commands, and a color preview column. The grid is rebound from that
 * cache on every request, with no session copy. A delete is written to the database and then
 * removed from both in-memory reason caches, so the list updates without a reload. Each preview
 * cell is painted from its reason's colors, abbreviation and name.
 */
using System;
using System.Web.UI;
using DevExpress.Web;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils;
using System.Drawing;
using Shared = time.track.logic.Shared;


public class ReasonList : BasePageExtended
{
    protected UpdatePanel UpdatePanel1;
    protected ASPxImage PageHeaderImage;
    protected ASPxLabel PageHeaderLabel;
    protected ASPxButton ButtonNew;
    protected ASPxGridView ASPxGridView1;
    protected GridViewCommandColumnCustomButton editButton;
    protected GridViewCommandColumnCustomButton deleteButton;
    protected GenericExport btnExport;

    private void Page_Load(object sender, EventArgs e)
    {
        if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsReasonList))
        {
            return;
        }

        // Checked on every request, so the New button stays hidden after postbacks too.
        if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsReasonListNew))
        {
            this.ButtonNew.Visible = false;
        }

        // Texts and the view audit are applied only on the first GET. Together with the branch
        // below, the grid is bound on every request.
        if (!IsCallback && !IsPostBack)
        {

            loadLanguageResources();
            AddViewPageAudit("ReasonList");
            GetData();
        }

        if (IsCallback || IsPostBack)
        {
            GetData();
        }

        ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "ReasonDetails.aspx?idReasons=";
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.Settings, Resx.ReasonsForAbsence);
        SetActiveMenuItems("ParentSettings", "ReasonList");
        PageHeaderLabel.Text = Resx.ReasonsForAbsence;
        this.ButtonNew.Text = Resx.New;
        ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsReasonListUpdate, 
            Oids.idFunctionstimetrackPortalConfigurationsReasonListDelete);
    }

    void GetData()
    {
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.EmployeeDetails.ReasonList;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // Cancelled first, so the grid never runs its own delete, whether or not the code below
        // succeeds.
        e.Cancel = true;

        string idReasons = e.Keys["IdReasons"].ToString();
        try
        {
            Guid id = Guid.Parse(idReasons);

            TimeTrackLogic.Logic.Database.DeleteReasonDto(id);

            // Both caches are pruned only after the database call returns. If DeleteReasonDto or
            // the Guid parse throws, neither cache changes and an error alert is shown.
            TimeTrackLogic.Logic.EmployeeDetails.ReasonList.RemoveAll(x => x.IdReasons == id);
            TimeTrackLogic.Logic.AuxiliarTables.Reasons.RemoveAll(x => x.IdReasons == id);

            ShowAlertBox(Resx.SuccessfullyDeleted, "Success");
            GetData();
        }
        catch (Exception ex)
        {
            Shared.Log.Error("Error delete: " + ex.Message, ex);
            ShowAlertBox(Resx.ErrorDeleting, "Error");
        }
    }

    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/Configurations/ReasonDetails.aspx");
    }

    protected void ASPxGridViewRules_HtmlDataCellPrepared(object sender, ASPxGridViewTableDataCellEventArgs e)
    {
        if (e.VisibleIndex >= 0)
        {
            if (e.DataColumn.Name == "colorPreview")
            {
                try
                {
                    // Looks up the cached reason by the row's key, so sorting, filtering and paging
                    // do not affect which reason is shown.
                    Guid rowId = Guid.Parse(e.KeyValue.ToString());
                    var rowData = TimeTrackLogic.Logic.EmployeeDetails.ReasonList.Find(x => x.IdReasons == rowId);

                    if (rowData != null)
                    {
                        e.Cell.BackColor = rowData.BackColorAsColor;
                        e.Cell.ForeColor = rowData.TextColorAsColor;

                        string previewText = "";

                        // With both parts set, Abbreviation "VAC" and Name "Vacation" give "VAC -
                        // Vacation". With only the abbreviation, the text is that abbreviation
                        // plus a trailing space. With only the name, it is the name. With neither,
                        // the cell text is empty.
                        if (!string.IsNullOrEmpty(rowData.Abbreviation) && !string.IsNullOrEmpty(rowData.Name))
                        {
                            previewText = rowData.Abbreviation + " - " + rowData.Name;
                        }
                        else if (!string.IsNullOrEmpty(rowData.Abbreviation))
                        {
                            previewText = rowData.Abbreviation + " ";
                        }
                        else if (!string.IsNullOrEmpty(rowData.Name))
                        {
                            previewText = rowData.Name ?? "";
                        }

                        // Encoding is needed because cell text is rendered as raw HTML, so markup
                        // in a name is shown as text.
                        e.Cell.Text = System.Web.HttpUtility.HtmlEncode(previewText);
                    }
                }
                catch (Exception ex)
                {
                    // A failure, such as a key that does not parse as a Guid, gives only this cell
                    // a white background and fixed error text, so the rest of the grid still
                    // renders.
                    Shared.Log.Error("Error in ASPxGridViewRules_HtmlDataCellPrepared: " + ex.Message, ex);

                    e.Cell.BackColor = Color.White;
                    e.Cell.ForeColor = Color.Black;
                    e.Cell.Text = "Erro ao carregar preview";
                }
            }
        }
    }
}
