<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.EmployeeList" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelDepartment" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDisable" runat="server" OnCheckedChanged="ASPxCheckBoxDisable_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared" OnCustomButtonInitialize="ASPxGridView1_CustomButtonInitialize" OnCustomButtonCallback="ASPxGridView1_CustomButtonCallback"><Columns><dx:GridViewDataTextColumn><DataItemTemplate><asp:ImageButton ID="ImageButtonEnable" runat="server" /><asp:ImageButton ID="ImageButtonDisable" runat="server" /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
