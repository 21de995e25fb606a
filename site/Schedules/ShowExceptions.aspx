<%@ Page Language="C#" AutoEventWireup="true" Inherits="Schedules_ShowExceptions" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ButtonRefreshData_Click" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <dx:ASPxGridView ID="gridExceptionList" runat="server" KeyFieldName="idException"><Columns><dx:GridViewDataTextColumn FieldName="number" Name="number" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataDateColumn FieldName="date" Name="date" /><dx:GridViewDataTextColumn FieldName="nameException" Name="nameException" /><dx:GridViewDataTextColumn FieldName="comments" Name="comments" /><dx:GridViewDataTextColumn Name="edit"><DataItemTemplate><asp:ImageButton ID="ImageButtonEditPanel" runat="server" OnCommand="ImageButtonEditPanel_Command" CommandArgument='<%# Eval("date") + ";" + Eval("idEmployee") + ";" + Eval("idException") %>' AlternateText='<%# Resx.Edit %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
    <%-- The panel the code opens with showPanel(): its page, in a frame, on the session keys set just before. --%>
    <div id="panel" style="display:none">
        <a href="#" onclick="document.getElementById('panel').style.display = 'none'; location.href = location.href; return false;"><%: Resx.Back %></a>
        <iframe id="panelFrame" style="width:100%; height:600px"></iframe>
    </div>
    <script>function showPanel() { document.getElementById('panelFrame').src = 'PanelEditAbsences.aspx'; document.getElementById('panel').style.display = 'block'; }</script>
</asp:Content>
