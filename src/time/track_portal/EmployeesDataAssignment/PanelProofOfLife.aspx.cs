using System;
using time.track.logic;
using time.track.logic.Dtos;
using Localization = time.track.logic.Resources.Localization.Resx;

namespace time.track_portal.EmployeesDataAssignment
{
    public partial class PanelProofOfLife : BasePageExtended
    {
        /// <summary>
        /// Records a proof of life on one date for the selected employees. Behind the proof of life
        /// module, as its report pages are. A first load records a view audit and defaults the date
        /// to today.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ValidateUserAccess(null, TimeTrackLogic.fLicence.ModuleProofOfLife))
                return;

            loadLanguageResources();

            if (!this.IsCallback && !this.IsPostBack)
            {
                AddViewPageAudit("ProofOfLife");
                ASPxDateEdit1.Date = DateTime.Now;
            }
        }

        private void loadLanguageResources()
        {
            ASPxLabel1.Text = Localization.DateOfProofOfLife + ":";
            ButtonSave.Text = Localization.Confirm;
        }

        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            if (ASPxDateEdit1.Date == DateTime.MinValue)
            {
                ShowAlertBox(Localization.YouMustCompleteAllTheData, AlertBoxTypes.Warning, "");
                return;
            }

            bool saved = true;
            foreach (string idEmployees in idsValues)
                saved &= TimeTrackLogic.Logic.Database.AddEmployeeProofOfLifeDto(new EmployeeProofOfLifeDto { IdEmployees = Guid.Parse(idEmployees), Date = ASPxDateEdit1.Date });

            if (saved)
                ShowAlertBox(Localization.ChangeWasSuccessful, AlertBoxTypes.Info, "");
            else
                ShowAlertBox(Localization.ErrorMakeTheChange, AlertBoxTypes.Error, "");
        }
    }
}
