<%@ Page Language="C#" AutoEventWireup="true" Inherits="ContactsList" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdEmployees"><Columns><dx:GridViewDataTextColumn Name="number" FieldName="Number" /><dx:GridViewDataTextColumn Name="name" FieldName="Name" /><dx:GridViewDataTextColumn Name="department" FieldName="DepartmentName" /><dx:GridViewDataTextColumn Name="phone" FieldName="CompanyPhoneDecrypt" /><dx:GridViewDataTextColumn Name="mobile" FieldName="CompanyMobilePhoneDecrypt" /><dx:GridViewDataTextColumn Name="email" FieldName="CompanyEmailDecrypt" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
