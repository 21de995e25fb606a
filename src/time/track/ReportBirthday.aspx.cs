/*
 * Builds a birthday report for the month picked in the date editor and shows it in the web
 * document viewer. Page_Load checks access, sets the localized texts and, on the first request
 * only, records a page-view audit and sets the date to today. The generate button writes an audit
 * entry in four languages, loads the month's rows into the shared result table and then calls
 * GenerateReport. GenerateReport reads result, so it must run after the click handler has filled
 * it.
 */
using System;
using DevExpress.XtraReports.Web;
using log4net;
using time.track.logic.Resources.Localization;
using time.track.utils;

namespace time.track
{
    public partial class ReportBirthdays : BasePageExtended
    {
        /// <summary>
        /// Access is checked before anything else, so a user without the reports function gets no
        /// texts, no audit and no default date.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            //Validações :
            if (!ValidateUserAccess(time.track.logic.Oids.idFunctionstimetrackPortalReportsMoviments))
            {
                return;
            }

            //Carregar conteúdos nas linguagens suportadas:
            loadLanguageResources();

            //If para validar se é uma recarga de páginda ou script
            if (!IsCallback && !IsPostBack)
            {
                
                // Runs only on a first plain load, so neither postbacks nor callbacks repeat the
                // audit or reset the date the user chose.
                AddViewPageAudit("Birthdays");
                ASPxDateEdit1.Date = DateTime.Now;
            }
        }

        private void loadLanguageResources()
        {
            // Runs on every request, postbacks included, so the breadcrumb, menu state and labels
            // follow the current language.
            UpdateBreadcrumbText(Resx.Employees, Resx.Birthdays);

            // Setar a página atual com o item de menu ativo :
            SetActiveMenuItems("ParentEmployees", "Birthdays");

            //Atualizar página conforme linguagem:
            PageHeaderLabel.Text = Resx.Birthdays;
            ASPxLabel3.Text = Resx.Month + ":";
            ASPxButtonReport.Text = Resx.GenerateReport;
        }

        /// <summary>
        /// Turns the result table into a report. A null or empty table hides the viewer and shows
        /// an info alert, so no blank report is opened.
        /// </summary>
        private void GenerateReport()
        {
            

            if (result == null || result.Rows.Count == 0)
            {
                ASPxWebDocumentViewer1.Visible = false;
                ShowAlertBox(Resx.ThereArentDataToGenerateTheReport, "Info");
                return;
            }

            XtraReportBirthdays report = new XtraReportBirthdays(TimeTrackLogic.Logic);
            // The full chosen date goes to the report, but the query used only its month.
            report.addData(result, ASPxDateEdit1.Date.Date, TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, "", TimeTrackLogic.BrandConfig);
            ASPxWebDocumentViewer1.Visible = true;
            // The report is wrapped in a cached source before the viewer opens it.
            CachedReportSourceWeb cachedReport = new CachedReportSourceWeb(report);
            ASPxWebDocumentViewer1.OpenReport(cachedReport);
            

        }

        /// <summary>
        /// Every audit text gets the Birthdays label, an empty string and the date text twice as
        /// format arguments.
        /// </summary>
        protected void ButtonGenerateReport_Click(object sender, EventArgs e)
        {
            String opPortuguese = String.Format(time.track.logic.Shared.Rm_GetString("ConsultReport", "PT"),
                time.track.logic.Shared.Rm_GetString("Birthdays", "PT"),
                "", ASPxDateEdit1.Text, ASPxDateEdit1.Text);
            String opEnglish = String.Format(time.track.logic.Shared.Rm_GetString("ConsultReport", "EN"),
                time.track.logic.Shared.Rm_GetString("Birthdays", "EN"),
                "", ASPxDateEdit1.Text, ASPxDateEdit1.Text);
            String opFrench = String.Format(time.track.logic.Shared.Rm_GetString("ConsultReport", "FR"),
                time.track.logic.Shared.Rm_GetString("Birthdays", "FR"),
                "", ASPxDateEdit1.Text, ASPxDateEdit1.Text);
            String opSpanish = String.Format(time.track.logic.Shared.Rm_GetString("ConsultReport", "ES"),
                time.track.logic.Shared.Rm_GetString("Birthdays", "ES"),
                "", ASPxDateEdit1.Text, ASPxDateEdit1.Text);
            // The audit is written before the query runs, so a failed query is still recorded.
            TimeTrackLogic.Logic.Core.addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b859", opPortuguese, opEnglish, opFrench, opSpanish, TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), "Portal");
            
            try
            {
                // Only the month goes to the query, so any day in March gives Month 3 and the same
                // rows whatever the year.
                result = TimeTrackLogic.Logic.DbMethods.GetBirthdaysOfMonth(TimeTrackLogic.Logic.EmployeeDetails.User.IdUsers.ToString(), ASPxDateEdit1.Date.Month);

                GenerateReport();
            }
            catch (Exception ex)
            {
                // Errors from the query or the report are logged and swallowed, and the user sees
                // no alert.
                time.track.utils.Shared.Log.Error("", ex);
            }
        }
    }
}
