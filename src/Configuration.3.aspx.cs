/*
 * Handles the server events of a configuration page: a company photo upload, the two-factor and
 * approval-by-levels option toggles, an SMTP test email, a grid that edits vacation-configuration
 * rows, and filling the day-of-week list boxes. The photo path runs in two steps. The upload
 * handler saves the image and records `photoFileName` and `sessionPhotoPath`, and a later panel
 * callback reads `sessionPhotoPath` to show the image. Each grid handler writes to the database,
 * applies the same change to `VacationConfigurationList`, cancels the grid's own data operation
 * and rebinds through `BindGridView`.
 */
using DevExpress.Utils.Controls;
using DevExpress.Web;
using System.Data;
using System.IO;
using System.Linq;
using System;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class Configuration : BasePageExtended
{
    /// <summary>
    /// Leaves the page for the dashboard without reading or saving any of the form's values.
    /// </summary>
    protected void ButtonBack_Click(object sender, EventArgs e)
    {
        Page.Response.Redirect("~/Common/DashboardStack.aspx");
    }
    /// <summary>
    /// The string from SavePostedFile goes back to the client as callback data. It is the new photo
    /// URL on success, or an empty string when the upload failed validation.
    /// </summary>
    protected void UploadControl_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
    {
        e.CallbackData = SavePostedFile(e.UploadedFile);
    }
    /// <summary>
    /// The image is looked up through the panel passed as sender because it sits inside the panel.
    /// It shows `sessionPhotoPath`, which SavePostedFile set during the earlier upload, so the new
    /// photo appears without a full postback.
    /// </summary>
    protected void ASPxCallbackPanel1_Callback(object sender, CallbackEventArgsBase e)
    {
        ASPxImage companyPhoto = (ASPxImage)((ASPxCallbackPanel)sender).FindControl("ASPxImagePhoto");
        companyPhoto.ImageUrl = sessionPhotoPath;
    }
    /// <summary>
    /// Checks the upload, saves the decoded image under the pictures folder with the client's file
    /// name, records that name, and lets LoadImage reload, save again and bind it. Returns the
    /// photo URL that LoadImage built.
    /// </summary>
    string SavePostedFile(UploadedFile uploadedFile)
    {
        if (!uploadedFile.IsValid)
        {
            return string.Empty;
        }
        // GetFileName drops any directory part sent by the client, so "C:\x\logo.png" becomes
        // "logo.png". An upload with the same name overwrites the earlier file.
        string fileName = Path.GetFileName(uploadedFile.FileName);
        string filePath = Path.Combine(TimeTrackLogic.PicturesPath, fileName);
        // Decoding happens here, outside LoadImage's try blocks, so a stream that is not a valid
        // image throws from this method instead of reaching the alert.
        System.Drawing.Image companyPhoto = System.Drawing.Image.FromStream(uploadedFile.FileContent);
        companyPhoto.Save(filePath);
        // Must be set before LoadImage, because LoadImage builds both the file path and the URL
        // from `photoFileName`, not from its argument.
        photoFileName = fileName;
        LoadImage(filePath);
        return sessionPhotoPath;
    }
    private void LoadImage(string fileName)
    {
        try
        {
            // Assigns the page-level `companyPhoto`. If the loaded image is not a Bitmap, `as`
            // yields null, Save then throws inside the inner try, and the error is logged instead
            // of alerted.
            companyPhoto = ImageHelper.LoadImageFromFileEx(fileName) as System.Drawing.Bitmap;
            try
            {
                string filePath = Path.Combine(TimeTrackLogic.PicturesPath, photoFileName);
                // The URL is `PicturesUrl` followed directly by the file name, so `PicturesUrl`
                // has to carry its own trailing separator.
                sessionPhotoPath = TimeTrackLogic.PicturesUrl + photoFileName;
                companyPhoto.Save(filePath);
                ASPxImagePhoto.ImageUrl = sessionPhotoPath;
                ASPxImagePhoto.DataBind();
            }
            catch (Exception ex)
            {
                // Failures while saving or binding are only logged, and the user gets no message.
                // Only a failure while loading the image reaches the outer catch and its alert.
                Log.Error("Error creating pictures directory or save file!", ex);
            }
        }
        catch (Exception)
        {
            ShowAlertBox(Resx.ErrorSelectTheImage, "Error", "");
        }
    }
    /// <summary>
    /// Sets the same enabled states as the two-factor CheckedChanged handler, but can be called
    /// outside an event. Unchecking disables all three controls whatever the licence allows.
    /// </summary>
    protected void EnableDisable2FA()
    {
        if (ASPxCheckBoxNeedTwoFactors.Checked)
        {
            ASPxSpinEditMaxMinutes.Enabled = true;
            ASPxCheckBoxCodeAuth.Enabled = true;
            // Without the SMS module the SMS box is never enabled here, so it keeps whatever
            // enabled state it already had.
            if (TimeTrackLogic.fLicence.ModuleSMS)
            { ASPxCheckBoxCodeAuthSms.Enabled = true; }
        }
        else
        {
            ASPxSpinEditMaxMinutes.Enabled = false;
            ASPxCheckBoxCodeAuth.Enabled = false;
            ASPxCheckBoxCodeAuthSms.Enabled = false;
        }
    }
    protected void ASPxCheckBoxNeedTwoFactors_CheckedChanged(object sender, EventArgs e)
    {
        if (ASPxCheckBoxNeedTwoFactors.Checked)
        {
            ASPxSpinEditMaxMinutes.Enabled = true;
            ASPxCheckBoxCodeAuth.Enabled = true;
            if (TimeTrackLogic.fLicence.ModuleSMS)
            { ASPxCheckBoxCodeAuthSms.Enabled = true; }
        }
        else
        {
            ASPxSpinEditMaxMinutes.Enabled = false;
            ASPxCheckBoxCodeAuth.Enabled = false;
            ASPxCheckBoxCodeAuthSms.Enabled = false;
        }
    }
    #region approvalByLevels
    /// <summary>
    /// Approval by levels and a required number of approvals cannot both be on, because checking
    /// either one unchecks the other. Turning levels off clears the four per-type boxes, but the
    /// level-up box is only disabled and keeps its checked state.
    /// </summary>
    protected void ASPxCheckBoxApprovalByLevels_CheckedChanged(object sender, EventArgs e)
    {
        ASPxCheckBoxApprovalLevelUp.Enabled = ASPxCheckBoxApprovalByLevels.Checked;
        ASPxCheckBoxApprovalByLevelsVacations.Enabled = ASPxCheckBoxApprovalByLevels.Checked;
        ASPxCheckBoxApprovalByLevelsAbsences.Enabled = ASPxCheckBoxApprovalByLevels.Checked;
        ASPxCheckBoxApprovalByLevelsMoviments.Enabled = ASPxCheckBoxApprovalByLevels.Checked;
        ASPxCheckBoxApprovalByLevelsExtraHours.Enabled = ASPxCheckBoxApprovalByLevels.Checked;
        if (ASPxCheckBoxApprovalByLevels.Checked)
        {
            // Checked is true inside this branch, so this line always unchecks the
            // required-approvals box.
            ASPxCheckBoxRequiredNumberOfApprovals.Checked = !ASPxCheckBoxApprovalByLevels.Checked;
        }
        else
        {
            ASPxCheckBoxApprovalByLevelsVacations.Checked = false;
            ASPxCheckBoxApprovalByLevelsAbsences.Checked = false;
            ASPxCheckBoxApprovalByLevelsMoviments.Checked = false;
            ASPxCheckBoxApprovalByLevelsExtraHours.Checked = false;
        }
    }
    protected void ASPxCheckBoxApprovalLevelUp_CheckedChanged(object sender, EventArgs e)
    {
        // The days-to-level-up value can be edited only while level-up approval is checked.
        ASPxSpinEditNumberDaysToLevelUpApproval.Enabled = ASPxCheckBoxApprovalLevelUp.Checked;
    }
    protected void ASPxCheckBoxRequiredNumberOfApprovals_CheckedChanged(object sender, EventArgs e)
    {
        ASPxSpinEditNumberRequiredApprovals.Enabled = ASPxCheckBoxRequiredNumberOfApprovals.Checked;
        if (ASPxCheckBoxRequiredNumberOfApprovals.Checked)
        {
            // Mirrors the approval-by-levels handler: checking this box always unchecks approval
            // by levels.
            ASPxCheckBoxApprovalByLevels.Checked = !ASPxCheckBoxRequiredNumberOfApprovals.Checked;
        }
    }
    #endregion approvalByLevels
    protected void ASPxButtonTestSendEmail_Click(object sender, EventArgs e)
    {
        // Only an exactly empty box is rejected. Text that is only spaces is still passed to
        // SendEmail.
        if (ASPxTextBoxEmailTest.Text != "")
        {
            // SendEmail reports success as a bool, and the alert chosen depends only on that
            // result.
            if (Utils.SendEmail(TimeTrackLogic.Logic, Resx.SendingTest, Resx.EmailSentToTestSmtpSettings, ASPxTextBoxEmailTest.Text, ""))
            {
                ShowAlertBox(Resx.EmailSuccessfullySent, "Success", "");
            }
            else
            {
                ShowAlertBox(Resx.ErrorSendingEmailCheckTheDataEntered, "Error", "");
            }
        }
        else
        {
            ShowAlertBox(Resx.YouMustCompleteAllTheData, "Info", "");
        }
    }
    #region vacationsConfiguration
    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        VacationConfigurationDto vacationConfiguration;

        // Each value goes through ToString and then Convert, so a null field would throw.
        // RowValidating rejects nulls before this runs. The boolean fields must read as "True" or
        // "False", or Convert.ToBoolean throws a FormatException.
        vacationConfiguration = new VacationConfigurationDto() { FirstYear = Convert.ToInt32(e.NewValues["FirstYear"].ToString()), LastYear = Convert.ToInt32(e.NewValues["LastYear"].ToString()), NumberDaysToAdd = Convert.ToInt32(e.NewValues["NumberDaysToAdd"].ToString()), TwoDayForEachMonthOfWork = Convert.ToBoolean(e.NewValues["TwoDayForEachMonthOfWork"].ToString()), OneDayForEachMonthOfWork = Convert.ToBoolean(e.NewValues["OneDayForEachMonthOfWork"].ToString()) };
        // The row is saved to the database first and then added to the in-memory list that the
        // grid binds to.
        TimeTrackLogic.Logic.Database.AddVacationConfigurationDto(vacationConfiguration);

        VacationConfigurationList.Add(vacationConfiguration);
        // Cancelling stops the grid from running its own insert, since the row has already been
        // saved above. CancelEdit then closes the edit form.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // The grid key is cast straight to Guid, so the key field must hold Guid values.
        var idToDelete = (Guid)e.Keys["IdVacationsConfiguration"];
        var toRemove = VacationConfigurationList.FirstOrDefault(x => x.IdVacationsConfiguration == idToDelete);

        // The database row is deleted only when the id is also in the in-memory list. A row
        // missing from the list stays in the database.
        if (toRemove != null)
        {
            TimeTrackLogic.Logic.Database.DeleteVacationConfigurationDto(idToDelete);
            VacationConfigurationList.Remove(toRemove);
        }

        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        var idToUpdate = (Guid)e.Keys["IdVacationsConfiguration"];
        var toUpdate = VacationConfigurationList.FirstOrDefault(x => x.IdVacationsConfiguration == idToUpdate);

        // The list item is changed in place, so it is not added again, and the same object is then
        // written to the database.
        if (toUpdate != null)
        {
            toUpdate.FirstYear = Convert.ToInt32(e.NewValues["FirstYear"].ToString());
            toUpdate.LastYear = Convert.ToInt32(e.NewValues["LastYear"].ToString());
            toUpdate.NumberDaysToAdd = Convert.ToInt32(e.NewValues["NumberDaysToAdd"].ToString());
            toUpdate.TwoDayForEachMonthOfWork = Convert.ToBoolean(e.NewValues["TwoDayForEachMonthOfWork"].ToString());
            toUpdate.OneDayForEachMonthOfWork = Convert.ToBoolean(e.NewValues["OneDayForEachMonthOfWork"].ToString());

            TimeTrackLogic.Logic.Database.UpdateVacationConfigurationDto(toUpdate);
        }

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    /// <summary>
    /// Runs before the insert and update handlers and checks only for null. For each missing field
    /// it marks the cell with a fixed message and adds a sentence naming the column caption to the
    /// row error. Range and order checks between fields are not made here.
    /// </summary>
    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        if (e.NewValues["FirstYear"] == null)
        {
            e.Errors[ASPxGridView1.Columns["FirstYear"]] = "Campo obrigatório";
            e.RowError += "O campo '" + ASPxGridView1.Columns["FirstYear"].Caption + "' é obrigatório. ";
        }
        if (e.NewValues["LastYear"] == null)
        {
            e.Errors[ASPxGridView1.Columns["LastYear"]] = "Campo obrigatório";
            e.RowError += "O campo '" + ASPxGridView1.Columns["LastYear"].Caption + "' é obrigatório. ";
        }
        if (e.NewValues["NumberDaysToAdd"] == null)
        {
            e.Errors[ASPxGridView1.Columns["NumberDaysToAdd"]] = "Campo obrigatório";
            e.RowError += "O campo '" + ASPxGridView1.Columns["NumberDaysToAdd"].Caption + "' é obrigatório. ";
        }
        if (e.NewValues["TwoDayForEachMonthOfWork"] == null)
        {
            e.Errors[ASPxGridView1.Columns["TwoDayForEachMonthOfWork"]] = "Campo obrigatório";
            e.RowError += "O campo '" + ASPxGridView1.Columns["TwoDayForEachMonthOfWork"].Caption + "' é obrigatório. ";
        }
        if (e.NewValues["OneDayForEachMonthOfWork"] == null)
        {
            e.Errors[ASPxGridView1.Columns["OneDayForEachMonthOfWork"]] = "Campo obrigatório";
            e.RowError += "O campo '" + ASPxGridView1.Columns["OneDayForEachMonthOfWork"].Caption + "' é obrigatório. ";
        }
    }

    protected void ASPxButtonDeleteVacations_Click(object sender, EventArgs e)
    {
        try
        {
            // Returns the key values of all rows selected in the grid, whether or not they are on
            // the current page.
            var keyList = ASPxGridView1.GetSelectedFieldValues("IdVacationsConfiguration");
            if (keyList.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning", "");
                return;
            }

            foreach (var key in keyList)
            {
                // Keys are parsed from their string form, so a value that is not a Guid throws and
                // is caught below.
                var idToDelete = Guid.Parse(key.ToString());

                var toRemove = VacationConfigurationList.FirstOrDefault(x => x.IdVacationsConfiguration == idToDelete);
                if (toRemove != null)
                {
                    TimeTrackLogic.Logic.Database.DeleteVacationConfigurationDto(idToDelete);
                    VacationConfigurationList.Remove(toRemove);
                }
            }

            // The success alert appears even when no selected id matched an entry in the list. An
            // exception is only logged, and the user sees no alert.
            ShowAlertBox(Resx.SuccessfullyDeleted, "Success", "");
            BindGridView();
        }
        catch (Exception ex)
        {
            Log.Error("Error delete! ", ex);
        }
    }
    #endregion vacationsConfiguration

    /// <summary>
    /// Fills the rounding combo with 15, 30 and 60. It also fills three day-selection lists with
    /// ids 1–7 for Sunday to Saturday and 8 for holiday, all selected, and sets each drop-down's
    /// text to match that full selection.
    /// </summary>
    private void buildListBox()
    {
        dtRoundMinutes = new DataTable();
        dtRoundMinutes.Columns.Add("id", typeof(string));
        dtRoundMinutes.Columns.Add("name", typeof(string));
        // The id column is typed string, so the int 15 is stored as "15" and the combo's values
        // are strings.
        dtRoundMinutes.Rows.Add(15, "15");
        dtRoundMinutes.Rows.Add(30, "30");
        dtRoundMinutes.Rows.Add(60, "60");
        ASPxComboBoxRoundMinutes.ValueField = "id";
        ASPxComboBoxRoundMinutes.TextField = "name";
        ASPxComboBoxRoundMinutes.DataSource = dtRoundMinutes;
        ASPxComboBoxRoundMinutes.DataBind();

        // FindControl returns null when the drop-down has no control with this id, and the block
        // is then skipped.
        ASPxListBox ALC = (ASPxListBox)ASPxDropDownEdit1.FindControl("listBox");
        // A list that already has at least 7 items is left as it is. An empty or partly filled
        // list is cleared and rebuilt with all eight entries.
        if (ALC != null && ALC.Items.Count < 7)
        {
            ALC.Items.Clear();
            DataTable dtRedudants = new DataTable();
            dtRedudants.Columns.Add("id", typeof(string));
            dtRedudants.Columns.Add("name", typeof(string));
            dtRedudants.Rows.Add(1, Resx.Sunday);
            dtRedudants.Rows.Add(2, Resx.Monday);
            dtRedudants.Rows.Add(3, Resx.Tuesday);
            dtRedudants.Rows.Add(4, Resx.Wednesday);
            dtRedudants.Rows.Add(5, Resx.Thursday);
            dtRedudants.Rows.Add(6, Resx.Friday);
            dtRedudants.Rows.Add(7, Resx.Saturday);
            dtRedudants.Rows.Add(8, Resx.Holiday);
            ALC.DataSource = dtRedudants;
            ALC.ValueField = "id";
            ALC.TextField = "name";
            ALC.DataBind();
            ALC.SelectAll();
        }

        ASPxListBox listDaysToUsePackageHoursNegative = (ASPxListBox)ASPxDropDownEditDaysToUsePackageHoursNegative.FindControl("listBoxDaysToUsePackageHoursNegative");
        if (listDaysToUsePackageHoursNegative != null && listDaysToUsePackageHoursNegative.Items.Count < 7)
        {
            listDaysToUsePackageHoursNegative.Items.Clear();
            DataTable dtRedudants = new DataTable();
            dtRedudants.Columns.Add("id", typeof(string));
            dtRedudants.Columns.Add("name", typeof(string));
            dtRedudants.Rows.Add(1, Resx.Sunday);
            dtRedudants.Rows.Add(2, Resx.Monday);
            dtRedudants.Rows.Add(3, Resx.Tuesday);
            dtRedudants.Rows.Add(4, Resx.Wednesday);
            dtRedudants.Rows.Add(5, Resx.Thursday);
            dtRedudants.Rows.Add(6, Resx.Friday);
            dtRedudants.Rows.Add(7, Resx.Saturday);
            dtRedudants.Rows.Add(8, Resx.Holiday);
            listDaysToUsePackageHoursNegative.DataSource = dtRedudants;
            listDaysToUsePackageHoursNegative.ValueField = "id";
            listDaysToUsePackageHoursNegative.TextField = "name";
            listDaysToUsePackageHoursNegative.DataBind();
            listDaysToUsePackageHoursNegative.SelectAll();
        }

        ASPxListBox listHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours = (ASPxListBox)ASPxDropDownEditHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours.FindControl("listBoxHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours");
        if (listHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours != null && listHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours.Items.Count < 7)
        {
            listHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours.Items.Clear();
            DataTable dtRedudants = new DataTable();
            dtRedudants.Columns.Add("id", typeof(string));
            dtRedudants.Columns.Add("name", typeof(string));
            dtRedudants.Rows.Add(1, Resx.Sunday);
            dtRedudants.Rows.Add(2, Resx.Monday);
            dtRedudants.Rows.Add(3, Resx.Tuesday);
            dtRedudants.Rows.Add(4, Resx.Wednesday);
            dtRedudants.Rows.Add(5, Resx.Thursday);
            dtRedudants.Rows.Add(6, Resx.Friday);
            dtRedudants.Rows.Add(7, Resx.Saturday);
            dtRedudants.Rows.Add(8, Resx.Holiday);
            listHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours.DataSource = dtRedudants;
            listHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours.ValueField = "id";
            listHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours.TextField = "name";
            listHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours.DataBind();
            listHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours.SelectAll();
        }

        // Each text is set every time this method runs, even when its list was not rebuilt. Names
        // are joined by ";" with a trailing ";", such as "Sunday;Monday;…;Holiday;" when the
        // resources are English.
        ASPxDropDownEdit1.Text = Resx.Sunday + ";" + Resx.Monday + ";" + Resx.Tuesday + ";" + Resx.Wednesday + ";" + Resx.Thursday + ";" + Resx.Friday + ";" + Resx.Saturday + ";" + Resx.Holiday + ";";
        ASPxDropDownEditDaysToUsePackageHoursNegative.Text = Resx.Sunday + ";" + Resx.Monday + ";" + Resx.Tuesday + ";" + Resx.Wednesday + ";" + Resx.Thursday + ";" + Resx.Friday + ";" + Resx.Saturday + ";" + Resx.Holiday + ";";
        ASPxDropDownEditHourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours.Text = Resx.Sunday + ";" + Resx.Monday + ";" + Resx.Tuesday + ";" + Resx.Wednesday + ";" + Resx.Thursday + ";" + Resx.Friday + ";" + Resx.Saturday + ";" + Resx.Holiday + ";";

    }}
