/*
 * Lists sectors in a DevExpress grid once the task-management licence check passes. It links to a
 * details page for adding sectors and switches a sector's active flag on or off. On the first
 * request Page_Load audits the view and builds dtSectors through LoadInitData. Postbacks and
 * callbacks rebind the existing dtSectors instead of querying again. Grid delete, enable and
 * disable all call UpdateSectorsActiveState and reload the table when the status is non-negative.
 * Enable and disable also write a system audit entry in four languages.
 */
using DevExpress.Web;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using time.track.logic.Resources.Localization;
using DevExpress.XtraReports.UI;
using DevExpress.Data;
using System.Data.SqlClient;
using DevExpress.XtraPrinting;

public partial class TaskManagement_Sectors : BasePageExtended
{
	/// <summary>
	/// Public; loadLanguageResources refills these on every request with the delete-confirmation
	/// question and its confirm and cancel captions.
	/// </summary>
	public string delete;
	public string yes;
	public string no;

	protected void Page_Load(object sender, EventArgs e)
	{
		try
		{
			//Validação de permissão 
			bool? TaskManagementExtension = TimeTrackLogic.fLicence?.ModuleTaskManagement;
			// A missing licence object makes the `?.` pass null as the module flag; a failed check
			// returns before any resources or data are loaded.
			if (!ValidateUserAccess(null, TaskManagementExtension))
				return;

			loadLanguageResources();

			// Rebinds the previously built table rather than querying the database; if dtSectors
			// is null the grid is left unbound.
			if (IsCallback || IsPostBack) // refresh datasource if if filter data
			{
				if (dtSectors != null)
				{
					ASPxGridView1.DataSource = dtSectors;
					ASPxGridView1.DataBind();
				}
			}
			else
			{
				AddViewPageAudit("Sectors");
				// Only the first request records the page view and queries the sectors.
				LoadInitData();
			}

			// Set the redirect URL after about to ADD or EDIT SECTOR
			ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "SectorsDetails.aspx?idSectors=";
		}
		catch (Exception ex)
		{
			// Any exception is only logged, so the page still renders with whatever was set before
			// the failure.
			Shared.Log.Error(ex.Message, ex);
		}
	}

	private void loadLanguageResources()
	{
		UpdateBreadcrumbText(Resx.TaskManagement, Resx.Sectors);
		SetActiveMenuItems("ParentTaskManagement", "Sectors");
		ConfigureGridResources(ASPxGridView1, null, null, null, null);
		PageHeaderLabel.Text = Resx.Sectors;
		ButtonNew.Text = Resx.New;

		delete = Resx.DeleteQuestion;
		yes = Resx.Confirm;
		no = Resx.Cancel;
	}

	private void LoadInitData()
	{
		dtSectors = TimeTrackLogic.Logic.DbMethods.GetSectors("", -1);
		// Adds a display column next to the boolean active column; for example, a row whose active
		// is true gets "Sim".
		dtSectors.Columns.Add("activeText", typeof(string));
		for (int i = 0; i < dtSectors.Rows.Count; i++)
		{
			// A boolean true prints as "True", so any other value, including DBNull (which prints
			// empty), gets "Não".
			if (dtSectors.Rows[i]["active"].ToString() == "True")
			{
				dtSectors.Rows[i]["activeText"] = "Sim";
			}
			else{

				dtSectors.Rows[i]["activeText"] = "Não";
			}
		}

		// Takes the number of the last row in the order GetSectors returns, not necessarily the
		// largest; an empty table gives 0.
		lastNumber = dtSectors.Rows.Count > 0 ? Convert.ToInt32(dtSectors.Rows[dtSectors.Rows.Count - 1]["number"]) : 0;
		ASPxGridView1.DataSource = dtSectors;
		ASPxGridView1.DataBind();
	}

	protected void ButtonNew_Click(object sender, EventArgs e)
	{
		Response.Redirect("~/TaskManagement/SectorsDetails.aspx");
	}

	#region daleted
	protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
	{
		// Cancelling stops the grid's own delete; the sector is only marked inactive below.
		e.Cancel = true; //Prevent deleting
		string idSector = e.Keys["idSectors"].ToString();

		try
		{
			int status = TimeTrackLogic.Logic.DbMethods.UpdateSectorsActiveState(idSector, false);
			// A non-negative status counts as success and reloads the grid; a negative one only
			// shows the error alert.
			if (status >= 0)
			{
				LoadInitData();
				ShowAlertBox(Resx.SuccessfullyDeleted, "Success");
			}
			else
			{
				ShowAlertBox(Resx.ErrorDeleting, "Error");
			}
		}
		catch (Exception ex)
		{
			Shared.Log.Error("Error delete sector: " + idSector, ex);
			ShowAlertBox(Resx.ErrorDeleting, "Error");
		}
	}
	#endregion

	#region Enable & DisableUser
	protected void ImageButtonEnable_Command(object sender, CommandEventArgs e)
	{
		// CommandArgument must hold the id and the name separated by a semicolon; a value without
		// one throws here, before the try block.
		string[] arguments = e.CommandArgument.ToString().Split(';');
		string idSector = arguments[0];
		string nameSector = arguments[1];

		try
		{
			int status = TimeTrackLogic.Logic.DbMethods.UpdateSectorsActiveState(idSector, true);
			if (status >= 0)
			{
				LoadInitData();
				var description_pt = string.Format(Shared.Rm_GetString("Sector", "PT") + " {0} {1}", arguments[1], Shared.Rm_GetString("ActiveM", "PT"));
				var description_en = string.Format(Shared.Rm_GetString("Sector", "EN") + " {0} {1}", arguments[1], Shared.Rm_GetString("ActiveM", "EN"));
				var description_fr = string.Format(Shared.Rm_GetString("Sector", "FR") + " {0} {1}", arguments[1], Shared.Rm_GetString("ActiveM", "FR"));
				var description_es = string.Format(Shared.Rm_GetString("Sector", "ES") + " {0} {1}", arguments[1], Shared.Rm_GetString("ActiveM", "ES"));
				// Audits under a fixed event id with the sector name in four languages, the
				// current user's id and "Portal" as origin.
				TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b857", description_pt, description_en, description_fr, description_es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
			}
			else
			{
				// Unlike the delete path, a negative status is only logged and the user gets no
				// alert.
				Shared.Log.Error("Error enable Sector " + status);
			}
		}
		catch (Exception ex)
		{
			Shared.Log.Error("Error enable Sector: " + nameSector, ex);
		}
	}

	/// <summary>
	/// Does the same database update as ASPxGridView1_RowDeleting but writes an audit instead of
	/// showing an alert.
	/// </summary>
	protected void ImageButtonDisable_Command(object sender, CommandEventArgs e)
	{
		string[] arguments = e.CommandArgument.ToString().Split(';');
		string idSector = arguments[0];
		string nameSector = arguments[1];

		try
		{
			int status = TimeTrackLogic.Logic.DbMethods.UpdateSectorsActiveState(idSector, false);
			if (status >= 0)
			{
				LoadInitData();
				var description_pt = string.Format(Shared.Rm_GetString("Sectors", "PT") + " {0}", nameSector);
				var description_en = string.Format(Shared.Rm_GetString("Sectors", "EN") + " {0}", nameSector);
				var description_fr = string.Format(Shared.Rm_GetString("Sectors", "FR") + " {0}", nameSector);
				var description_es = string.Format(Shared.Rm_GetString("Sectors", "ES") + " {0}", nameSector);
				// Uses a different event id from the enable handler so the two actions can be told
				// apart in the audit.
				TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b858", description_pt, description_en, description_fr, description_es, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
			}
			else
			{
				Shared.Log.Error("Error disable Sector " + status);
			}
		}
		catch (Exception ex)
		{
			Shared.Log.Error("Error disable Sector: " + nameSector, ex);
		}
	}
	#endregion

	protected void ASPxGridView1_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
	{

	}

}
