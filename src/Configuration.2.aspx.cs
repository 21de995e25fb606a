/*
 * Code-behind for a configuration page that gates access, loads localized resources and, on the
 * first non-callback request only, records a view audit and loads the page data. On every request
 * it then sets each color combo box's background to the color named by its selected item, and
 * rebinds two grids from lists held in session state. Any exception during load is logged and
 * swallowed, so the page still renders.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web.UI;
using DevExpress.Web;

using time.track.logic;
using time.track.logic.Dtos;

using static time.track.utils.Shared;
    
public partial class Configuration : BasePageExtended
{
    /// <summary>
    /// Lives in session so the grid can be rebound on every postback or callback without reloading;
    /// it is null until something assigns it, and assigning replaces the previous list under the
    /// same key.
    /// </summary>
    public List<VacationConfigurationDto> VacationConfigurationList
    {
        get { return (List<VacationConfigurationDto>)Session["VacationConfigurationList"]; }
        set { Session.Add("VacationConfigurationList", value); }
    }
    /// <summary>
    /// Session-backed like the vacation list above, feeding the reasons grid in the same way.
    /// </summary>
    public List<HourPackageReasonConfigurationDto> HourPackageReasonConfigurationList
    {
        get { return (List<HourPackageReasonConfigurationDto>)Session["HourPackageReasonConfigurationList"]; }
        set { Session.Add("HourPackageReasonConfigurationList", value); }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Stops all further loading when the user lacks this function's permission.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsParameters)) return;

            ScriptManager.RegisterStartupScript(this, GetType(), "showPanelInfo", "showPanelInfo();", true);

            loadLanguageResources();
            // True only on the initial GET, since DevExpress callbacks and postbacks both skip
            // this block; the audit entry is written once per page visit.
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Parameters");
                buildListBox();
                loadData();
            }

            // Repeated on every request so each box's background keeps matching its current
            // selection after a postback.
            ASPxComboBoxColor.BackColor = GetColorFromComboBox(ASPxComboBoxColor, "White");
            ASPxComboBoxTextColor.BackColor = GetColorFromComboBox(ASPxComboBoxTextColor, "White");
            ASPxComboBoxCorFeriados.BackColor = GetColorFromComboBox(ASPxComboBoxCorFeriados, "White");
            ASPxComboBoxTextoFeriados.BackColor = GetColorFromComboBox(ASPxComboBoxTextoFeriados, "White");

            ASPxComboBoxExceptionsBackColor.BackColor = GetColorFromComboBox(ASPxComboBoxExceptionsBackColor, "White");
            ASPxComboBoxExceptionsTextColor.BackColor = GetColorFromComboBox(ASPxComboBoxExceptionsTextColor, "White");

            ASPxComboBoxApprovalsBackColor.BackColor = GetColorFromComboBox(ASPxComboBoxApprovalsBackColor, "White");
            ASPxComboBoxApprovalsTextColor.BackColor = GetColorFromComboBox(ASPxComboBoxApprovalsTextColor, "White");


            ASPxComboBoxColorVacations.BackColor = GetColorFromComboBox(ASPxComboBoxColorVacations, "White");
            ASPxComboBoxTextColorVacations.BackColor = GetColorFromComboBox(ASPxComboBoxTextColorVacations, "White");
            ASPxComboBoxColorVacationsWhenMovements.BackColor = GetColorFromComboBox(ASPxComboBoxColorVacationsWhenMovements, "White");
            ASPxComboBoxTextColorVacationsWhenMovements.BackColor = GetColorFromComboBox(ASPxComboBoxTextColorVacationsWhenMovements, "White");

            BindGridView();

        }
        catch (Exception ex)
        {
            Log.Error("Page Load configuration: " + ex.Message, ex);
        }
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = VacationConfigurationList;
        ASPxGridView1.DataBind();

        var reasonColumn = ASPxGridViewReasons.Columns.OfType<GridViewDataComboBoxColumn>()
                       .FirstOrDefault(c => c.FieldName == "IdReasons");

        if (reasonColumn != null)
        {
            var list = TimeTrackLogic.Logic.EmployeeDetails.ReasonList.ToList();

            // ToList copies the shared reason list, so this extra row does not alter the source
            // list; the Guid.Empty row at index 0 gives rows whose IdReasons is empty a readable
            // label.
            list.Insert(0, new ReasonDto {IdReasons=Guid.Empty, Name ="("+time.track.logic.Resources.Localization.Resx.System +") - "+ time.track.logic.Resources.Localization.Resx.Vacations });

            reasonColumn.PropertiesComboBox.DataSource = list;
        }
           // Bound after the combo column's data source is set, so the reason names can be
           // resolved for the grid rows.
           ASPxGridViewReasons.DataSource = HourPackageReasonConfigurationList;
        ASPxGridViewReasons.DataBind();
       
    }

    /// <summary>
    /// Maps the selected item's text to a named color, falling back to defaultColor when nothing is
    /// selected or the text is empty; "Red" gives Color.Red, and no selection gives White.
    /// </summary>
    private Color GetColorFromComboBox(ASPxComboBox comboBox, string defaultColor = "White")
    {
        var colorName = comboBox.SelectedItem?.Text;
        if (string.IsNullOrEmpty(colorName))
            return Color.FromName(defaultColor);

        return Color.FromName(colorName);
    }
}
