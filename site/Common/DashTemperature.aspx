<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_DashTemperature" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditDateDashTemperature" runat="server" OnDateChanged="ASPxDateEditDateDashTemperature_DateChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList" runat="server" OnSelectedIndexChanged="ASPxRadioButtonList_SelectedIndexChanged" AutoPostBack="true"><Items><dx:ListEditItem Value="0" /><dx:ListEditItem Value="1" /><dx:ListEditItem Value="2" /></Items></dx:ASPxRadioButtonList>
    <div id="divOnlineTemperatureNormal" runat="server"></div>
    <div id="divOnlineTemperatureElevated" runat="server"></div>
    <ul id="temperatureRecords"><li><%: textLoading %></li></ul>
    <%-- Only once the page has passed its module check (its header is set after it). --%>
    <% if (PageHeaderLabel.Text != "") { %>
    <script>
        // The client function the page registers after the filter changes: today's readings (DashTemperatureSource, which reads the
        // saved filter), one line each.
        function LoadDataUpdateCharts() {
            fetch('../Temperature/DashTemperatureSource.aspx', { credentials: 'same-origin' }).then(function (r) { return r.json(); }).then(function (items) {
                var ul = document.getElementById('temperatureRecords');
                ul.innerHTML = '';
                if (items.length === 0) items = [{ Device: '<%= HttpUtility.JavaScriptStringEncode(textNoData) %>' }];
                items.forEach(function (t) {
                    var li = document.createElement('li');
                    li.textContent = t.ID ? [t.MovimentDate + ' ' + t.MovimentHour, t.Temperature, t.Device].join(' | ') : t.Device;
                    ul.appendChild(li);
                });
            });
        }
        window.addEventListener('load', LoadDataUpdateCharts);
    </script>
    <% } %>
</asp:Content>
