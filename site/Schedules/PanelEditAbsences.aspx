<%@ Page Language="C#" AutoEventWireup="true" Inherits="PanelEditAbsences" MasterPageFile="~/MasterPages/Popups.master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared"><Columns><dx:GridViewCommandColumn ShowSelectCheckbox="true" /><dx:GridViewDataTextColumn FieldName="reasonName" Name="reason" /><dx:GridViewDataTextColumn FieldName="startDate" Name="startDate" /><dx:GridViewDataTextColumn FieldName="endDate" Name="endDate" /><dx:GridViewDataTextColumn FieldName="comments" Name="justification" /><dx:GridViewDataTextColumn FieldName="idAbsences"><DataItemTemplate><asp:ImageButton ID="ImageEditProfile" runat="server" AlternateText='<%# Resx.Edit %>' OnCommand="ImageEditProfile_Command" CommandArgument='<%# Eval("idAbsences") + ";" + Eval("idEmployees") + ";" + Eval("startDate") + ";" + Eval("endDate") + ";" + Eval("comments") + ";" + Eval("reason") + ";" + Eval("idReasons") %>' /><asp:ImageButton ID="ImageDeletePlane" runat="server" AlternateText='<%# Resx.Delete %>' OnCommand="ImageDeletePlane_Command" CommandArgument='<%# Eval("idAbsences") + ";" + Eval("idEmployees") + ";" + Eval("startDate") + ";" + Eval("endDate") + ";" + Eval("idReasons") %>' /></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn FieldName="alterarEstado" Name="alterarEstado"><DataItemTemplate><asp:ImageButton ID="ImageButtonDownload" runat="server" OnCommand="ImageButtonDownload_Command" CommandArgument='<%# Eval("idAbsences") %>' AlternateText='<%# Resx.Download %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <dx:ASPxButton ID="ASPxButtonRefreshProfile" runat="server" Text="<%$ Resx:Refresh %>" OnClick="ASPxButtonRefreshProfile_Click" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxButton ID="ASPxButtonJustify" runat="server" OnClick="ASPxButtonJustify_Click" />
    <%-- The panel the code opens with showPanel(): its page, in a frame, on the session keys set just before. --%>
    <div id="panel" style="display:none">
        <a href="#" onclick="document.getElementById('panel').style.display = 'none'; location.href = location.href; return false;"><%: Resx.Back %></a>
        <iframe id="panelFrame" style="width:100%; height:600px"></iframe>
    </div>
    <script>function showPanel() { document.getElementById('panelFrame').src = 'PanelAddAbsences.aspx'; document.getElementById('panel').style.display = 'block'; }</script>
</asp:Content>
