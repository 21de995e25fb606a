<%@ Page Language="C#" AutoEventWireup="true" Inherits="EmployeesDeviceSync" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="Button1" runat="server" OnClick="ButtonSync_Click" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabel000" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEdit1" runat="server"><DropDownWindowTemplate><dx:ASPxListBox ID="listBox" runat="server" SelectionMode="CheckColumn" /></DropDownWindowTemplate></dx:ASPxDropDownEdit>
    <dx:ASPxCheckBox ID="ASPxCheckBoxDelete" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSendPassword" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSendCard" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSendFingerPrint" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSendFace" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSendVisibleLight" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSendBioPhoto" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSendPalm" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnRowUpdating="ASPxGridView1_RowUpdating"><Columns><dx:GridViewCommandColumn ShowSelectCheckbox="true" ShowEditButton="true" /><dx:GridViewDataTextColumn FieldName="number" Name="number" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="department" Name="department" /><dx:GridViewDataTextColumn FieldName="privilege" Name="privilege" /><dx:GridViewDataCheckColumn FieldName="password" Name="hasPassword" /><dx:GridViewDataCheckColumn FieldName="card" Name="hasCard" /><dx:GridViewDataCheckColumn FieldName="fingerPrint" Name="hasFingerprint" /><dx:GridViewDataCheckColumn FieldName="face" Name="hasFace" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
