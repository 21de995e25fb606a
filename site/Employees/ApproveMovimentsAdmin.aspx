<%@ Page Language="C#" AutoEventWireup="true" Inherits="ApproveMovimentsAdmin" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonNew" runat="server" Text="<%$ Resx:New %>" OnClick="ASPxButtonNew_Click" />
    <dx:ASPxButton ID="ASPxButton2" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelDepartamento" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared"><Columns><dx:GridViewCommandColumn ShowSelectCheckbox="true" /><dx:GridViewDataTextColumn Name="number" FieldName="number" /><dx:GridViewDataTextColumn Name="name" FieldName="name" /><dx:GridViewDataDateColumn Name="date" FieldName="date" /><dx:GridViewDataTextColumn Name="mtName" FieldName="mtName" /><dx:GridViewDataTextColumn Name="alterarEstado"><DataItemTemplate><asp:ImageButton ID="ButtonAprovar" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Approve %>' OnCommand="ButtonAprovar_Command" CommandArgument='<%# Eval("idMoviments") + ";" + Eval("idEmployees") + ";" + Eval("name") + ";" + Eval("date") %>' /><asp:ImageButton ID="ButtonRecusar" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Reject %>' OnCommand="ButtonRecusar_Command" CommandArgument='<%# Eval("idMoviments") + ";" + Eval("idEmployees") + ";" + Eval("name") + ";" + Eval("date") %>' /></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn Name="approved"><DataItemTemplate><asp:Image ID="ImageNotApproved" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Pending %>' /><asp:Image ID="ImageApproved" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Approved %>' /><asp:Image ID="ImageAlreadyApproved" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Approved %>' /></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn Name="edit"><DataItemTemplate><asp:ImageButton ID="ImageButtonEditPanel" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Edit %>' OnCommand="ImageButtonEditPanel_Command" CommandArgument='<%# Eval("idMoviments") %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
    <dx:ASPxButton ID="ASPxButtonApproveSelected" runat="server" OnClick="ASPxButtonApproveSelected_Click" />
    <dx:ASPxButton ID="ASPxButtonDeleteSelected" runat="server" OnClick="ASPxButtonDeleteSelected_Click" />
    <div id="panelPopup" hidden><button type="button" onclick="this.parentNode.hidden = true">&times;</button><br /><iframe id="panelFrame" style="width:100%;height:500px"></iframe></div>
    <script>
        function openPanel(url) { document.getElementById('panelFrame').src = url; document.getElementById('panelPopup').hidden = false; }
        function showPanelAddMovements() { openPanel('PanelAddMovimentsMultipleEmployees.aspx'); }
        function showPanelNew() { openPanel('PanelEditMoviments.aspx'); }
    </script>
</asp:Content>
