<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_DashboardAccess" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <div id="dashboard" data-nodata="<%: textNoData %>" data-read="<%: textRead %>" data-forreading="<%: textForRading %>"
        data-readed="<%: time.track.logic.Resources.Localization.Resx.Readed %>" data-approve="<%: time.track.logic.Resources.Localization.Resx.Approve %>" data-approved="<%: time.track.logic.Resources.Localization.Resx.Approved %>">
        <select id="dashEmployee"><option value=""><%: textSelectEmployee %></option></select>
        <h3><%: titleMoviments %></h3>
        <table id="dashMoviments"><tr><th><%: textTitleName %></th><th><%: textDate %></th><th><%: textDescription %></th><th><%: textDevice %></th></tr></table>
        <h3><%: titleMonthlyResume %></h3>
        <input type="month" id="dashResumeMonth" /> <span id="dashResumeMonthLabel"></span>
        <table id="dashMonthlyResume"><tr><th><%: textDescription %></th><th><%: textHours %></th><th>%</th></tr></table>
        <h3><%: titleWeeklySchedule %></h3>
        <input type="week" id="dashWeek" />
        <ul id="dashWeeklyReport"></ul>
        <h3><%: titleVacation %></h3>
        <input type="number" id="dashVacationYear" /> <span id="dashVacationLabel"></span>
        <ul id="dashVacation"></ul>
        <h3><%: titleBithdays %></h3>
        <table id="dashBirthdays"><tr><th><%: textTitleName %></th><th><%: textBirthdate %></th><th><%: textAge %></th></tr></table>
        <h3><%: titleStatistics %></h3>
        <ul id="dashStatistics"></ul>
        <h3><%: titlePerformanceIndicators %></h3>
        <input type="month" id="dashPerformanceMonth" /> <span id="dashPerformanceLabel"></span>
        <ul id="dashPerformance"></ul>
        <input type="number" id="dashPerformanceYear" /> <span id="dashPerformanceChartLabel"></span>
        <ul id="dashPerformanceChart"></ul>
        <h3><%: titleAlerts %></h3>
        <table id="dashWarnings"><tr><th><%: textDate %></th><th></th><th><%: textTitleName %></th><th><%: textDescription %></th></tr></table>
        <h3 id="dashNews"><%: titleNews %></h3>
    </div>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <div id="newsDiv" runat="server"></div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div>
        <h3><%: titleMail %></h3>
        <span id="dashMailCount"></span>
        <table id="dashMail"><tr><th><%: textDate %></th><th><%: textDescription %></th></tr></table>
        <h3><%: titleComms %></h3>
        <table id="dashComms"><tr><th><%: textDevice %></th><th><%: textDescription %></th><th><%: textRequestDate %></th><th><%: textConclusionDate %></th></tr></table>
        <h3><%: titleDevices %></h3>
        <table id="dashDevices"><tr><th><%: textTitleName %></th><th><%: textLastCommunication %></th><th><%: textIPAddress %></th></tr></table>
        <h3><%: titleExceptions %></h3>
        <table id="dashExceptions"><tr><th><%: textTitleName %></th><th><%: textDate %></th><th><%: textDescription %></th></tr></table>
        <h3><%: titleOccupationDevice %></h3>
        <ul id="dashOccupationDevice"></ul>
        <h3><%: titleAudit %></h3>
        <table id="dashAudit"><tr><th><%: textDescription %></th><th><%: textDate %></th><th><%: textUser %></th><th><%: textApp %></th></tr></table>
        <h3><%: titleOccupationZones %></h3>
        <ul id="dashOccupationZones"></ul>
        <h3><%: titleContingents %></h3>
        <table id="dashContingents"><tr><th><%: textTitleName %></th><th><%: textTitleStartDate %></th><th><%: textTitleEndDate %></th><th><%: textTitleBalance %></th><th><%: textTitleBalanceUsed %></th></tr></table>
    </div>
    <script src="Dashboard.js"></script>
</asp:Content>
