<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_ProofOfLifeDashboard" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditDatedashboard" runat="server" OnDateChanged="ASPxDateEditDatedashboard_DateChanged" AutoPostBack="true" />
    <asp:ImageButton ID="ImageButton1" runat="server" OnClick="ImageButton1_Click" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelStartDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditStartDate" runat="server" EditFormatString="yyyy-MM-dd" />
    <dx:ASPxLabel ID="ASPxLabelEndDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditEndDate" runat="server" EditFormatString="yyyy-MM-dd" />
    <dx:ASPxLabel ID="ASPxLabelFilter" runat="server" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList" runat="server"><Items><dx:ListEditItem Value="0" /><dx:ListEditItem Value="1" /><dx:ListEditItem Value="2" /></Items></dx:ASPxRadioButtonList>
    <div id="divSideBar" runat="server"></div>
    <h3><%: titleProofOfLifeList %></h3>
    <ul id="proofOfLifeList"></ul>
    <h3><%: titleProofOfLifePie %></h3>
    <ul id="proofOfLifePie"></ul>
    <h3><%: titleProofOfLifeLine %></h3>
    <ul id="proofOfLifeLine"></ul>
    <h3><%: titleProofOfLifeBar %></h3>
    <ul id="proofOfLifeBar"></ul>
    <%-- Only once the page has passed its module check (its header is set after it). --%>
    <% if (PageHeaderLabel.Text != "") { %>
    <script>
        // The proof-of-life data (ProofOfLifeDashboardSource) of the period and filter chosen (the consult button posts them back).
        window.addEventListener('load', function () {
            function value(id) { var e = document.querySelector('[name$="' + id + '"]:not([type=radio]), [name$="' + id + '"]:checked'); return e ? e.value : ''; }
            function list(id, items, line) {
                var ul = document.getElementById(id);
                if (items.length === 0) items = [null];
                items.forEach(function (i) { var li = document.createElement('li'); li.textContent = i === null ? '<%= HttpUtility.JavaScriptStringEncode(textNoData) %>' : line(i); ul.appendChild(li); });
            }
            var query = 'startDate=' + encodeURIComponent(value('ASPxDateEditStartDate')) + '&endDate=' + encodeURIComponent(value('ASPxDateEditEndDate')) + '&optionSelected=' + (value('ASPxRadioButtonList') || '0');
            // The source writes its charts' series as script literals (unquoted keys), so it is read as script.
            fetch('../Temperature/ProofOfLifeDashboardSource.aspx?' + query, { credentials: 'same-origin' }).then(function (r) { return r.text(); }).then(function (text) {
                var d = Function('return ' + text)();
                list('proofOfLifeList', d.dataSourceProofOfLife, function (p) {
                    return ['<%= HttpUtility.JavaScriptStringEncode(textNumber) %>' + p.Number, '<%= HttpUtility.JavaScriptStringEncode(textName) %>' + p.Name, '<%= HttpUtility.JavaScriptStringEncode(textDepartment) %>' + p.Department,
                        '<%= HttpUtility.JavaScriptStringEncode(textDateProofOfLife) %>' + p.DateProofOfLife, '<%= HttpUtility.JavaScriptStringEncode(textDateNextProofOfLife) %>' + p.DateNextProofOfLife,
                        '<%= HttpUtility.JavaScriptStringEncode(textNotes) %>' + p.Notes].join(' | ');
                });
                list('proofOfLifePie', d.dataSourceProofOfLifePie, function (p) { return p.language + ': ' + p.percent; });
                list('proofOfLifeLine', d.dataSourceProofOfLifeLine, function (p) { return p.date + ': ' + p.total; });
                list('proofOfLifeBar', d.dataSourceProofOfLifeBar, function (p) {
                    return p.year + ' | <%= HttpUtility.JavaScriptStringEncode(textPendent) %>' + p.totalPendent + ' | <%= HttpUtility.JavaScriptStringEncode(textSuspended) %>' + p.totalSuspended + ' | <%= HttpUtility.JavaScriptStringEncode(textSuccess) %>' + p.totalSuccess;
                });
            });
        });
    </script>
    <% } %>
</asp:Content>
