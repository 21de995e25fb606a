<%@ Page Language="C#" AutoEventWireup="true" Inherits="PanelEditMonthPlane" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxButton ID="ASPxButtonRefreshProfile" runat="server" Text="<%$ Resx:Refresh %>" OnClick="ASPxButtonRefreshProfile_Click" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server"><Columns><dx:GridViewDataTextColumn FieldName="Name" Name="Name" /><dx:GridViewDataTextColumn FieldName="Description" Name="Description" /><dx:GridViewDataTextColumn FieldName="IdProfile"><DataItemTemplate><asp:ImageButton ID="ImageEditProfile" runat="server" AlternateText='<%# Resx.Edit %>' OnCommand="ImageEditProfile_Command" CommandArgument='<%# Eval("IdProfile") %>' /><asp:ImageButton ID="ImageDeletePlane" runat="server" AlternateText='<%# Resx.Delete %>' OnCommand="ImageDeletePlane_Command" CommandArgument='<%# Eval("IdProfile") %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <%-- The panel the code opens with showPanel(): its page, in a frame, on the session keys set just before. --%>
    <div id="panel" style="display:none">
        <a href="#" onclick="document.getElementById('panel').style.display = 'none'; location.href = location.href; return false;"><%: Resx.Back %></a>
        <iframe id="panelFrame" style="width:100%; height:600px"></iframe>
    </div>
    <script>function showPanel() { document.getElementById('panelFrame').src = 'PanelAddMonthScale.aspx'; document.getElementById('panel').style.display = 'block'; }</script>
</asp:Content>
