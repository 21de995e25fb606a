<%@ Page Language="C#" AutoEventWireup="true" Inherits="ApproveMoviments" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonNew" runat="server" OnClick="ASPxButtonNew_Click" />
    <dx:ASPxButton ID="ASPxButton2" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelDepartamento" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared"><Columns><dx:GridViewDataTextColumn Name="alterarEstado"><DataItemTemplate><asp:ImageButton ID="ButtonAprovar" runat="server" OnCommand="ButtonAprovar_Command" CommandArgument='<%# Eval("idMoviments") + ";" + Eval("idEmployees") + ";" + Eval("name") + ";" + Eval("date") %>' /><asp:ImageButton ID="ButtonRecusar" runat="server" OnCommand="ButtonRecusar_Command" CommandArgument='<%# Eval("idMoviments") + ";" + Eval("idEmployees") + ";" + Eval("name") + ";" + Eval("date") %>' /></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn><DataItemTemplate><asp:Image ID="ImageNotApproved" runat="server" /><asp:Image ID="ImageApproved" runat="server" /><asp:Image ID="ImageAlreadyApproved" runat="server" /></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn><DataItemTemplate><asp:ImageButton ID="ImageButtonEditPanel" runat="server" OnCommand="ImageButtonEditPanel_Command" CommandArgument='<%# Eval("idMoviments") %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
    <dx:ASPxButton ID="ASPxButtonApproveSelected" runat="server" OnClick="ASPxButtonApproveSelected_Click" />
    <dx:ASPxButton ID="ASPxButtonDeleteSelected" runat="server" OnClick="ASPxButtonDeleteSelected_Click" />
</asp:Content>
