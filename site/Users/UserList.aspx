<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserList" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdUsers" OnRowDeleting="ASPxGridView1_RowDeleting" OnRowUpdating="ASPxGridView1_RowUpdating" OnRowValidating="ASPxGridView1_RowValidating"><Columns><dx:GridViewCommandColumn Name="buttons" ShowEditButton="true" ShowDeleteButton="true"><CustomButtons><dx:GridViewCommandColumnCustomButton ID="seeButton" /><dx:GridViewCommandColumnCustomButton ID="gridEditButton" /><dx:GridViewCommandColumnCustomButton ID="deleteButton" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataComboBoxColumn FieldName="IdRoles"><PropertiesComboBox TextField="Name" ValueField="IdRoles" ValueType="System.Guid" /></dx:GridViewDataComboBoxColumn><dx:GridViewDataTextColumn FieldName="Username" /><dx:GridViewDataTextColumn FieldName="UsernameAD" /><dx:GridViewDataTextColumn FieldName="Active" /><dx:GridViewDataTextColumn FieldName="AutomaticApproval" /><dx:GridViewDataTextColumn FieldName="AdminApproval" /><dx:GridViewDataTextColumn FieldName="ChangePasswordNextLogin" /><dx:GridViewDataTextColumn FieldName="Need2FA" /><dx:GridViewDataTextColumn FieldName="AllReasonsAvailable" /><dx:GridViewDataTextColumn FieldName="AllScalesAvailable" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
