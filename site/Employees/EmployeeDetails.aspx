<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.EmployeeDetails" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelNumber" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxNumber" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelName" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxName" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDepartment" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxDepartment" runat="server" TextField="Name" ValueField="IdDepartment" />
    <dx:ASPxLabel ID="ASPxLabelRhEmployeeNumber" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxRhEmployeeNumber" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelCity" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxCity" runat="server" TextField="Name" ValueField="IdCity" />
    <dx:ASPxLabel ID="ASPxLabelProfile" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxProfile" runat="server" TextField="Name" ValueField="IdProfile" />
    <dx:ASPxLabel ID="ASPxLabelJoinDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditJoinDate" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxEnable" runat="server" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
</asp:Content>
