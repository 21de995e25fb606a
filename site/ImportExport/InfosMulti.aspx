<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.ImportExport.InfosMulti" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="SelectionTree" Src="~/UserControls/SelectionTree.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonImport" runat="server" OnClick="ButtonImport_Click" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel5" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel4" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBox1" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server"><Columns><dx:GridViewDataTextColumn FieldName="numberEmp" /><dx:GridViewDataTextColumn FieldName="deviceName" /><dx:GridViewDataTextColumn FieldName="movName" /><dx:GridViewDataTextColumn FieldName="date" /></Columns></dx:ASPxGridView>
    <dx:ASPxButton ID="ButtonCreate" runat="server" OnClick="ButtonCreate_Click" />
</asp:Content>
