<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_DashTelework" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditDatedashboard" runat="server" OnDateChanged="ASPxDateEditDateDashTelework_DateChanged" AutoPostBack="true" />
    <div id="divOnlineTelework" runat="server"></div>
    <ul id="teleworkMovements"><li><%: textLoading %></li></ul>
    <%-- Only once the page has passed its module check (its header is set after it). --%>
    <% if (PageHeaderLabel.Text != "") { %>
    <script>
        // The telework movements (DashTeleworkSource), one line each.
        fetch('DashTeleworkSource.aspx', { credentials: 'same-origin' }).then(function (r) { return r.json(); }).then(function (items) {
            var ul = document.getElementById('teleworkMovements');
            ul.innerHTML = '';
            if (items.length === 0) items = [{ Name: '<%= HttpUtility.JavaScriptStringEncode(textNoData) %>' }];
            items.forEach(function (m) {
                var li = document.createElement('li');
                li.textContent = m.ID ? [m.Name, m.MovimentDate + ' ' + m.MovimentHour, m.MovimentType, m.Device, m.Coordinates, m.TitleTotalImages + ' ' + m.TotalImages].join(' | ') : m.Name;
                ul.appendChild(li);
            });
        });
    </script>
    <% } %>
</asp:Content>
