<%@ Page Language="C#" AutoEventWireup="true" Inherits="AddService" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelName" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxName" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxActive" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxRepeat" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDaysToRepeat" runat="server" />
    <dx:ASPxCheckBoxList ID="ASPxCheckBoxListDaysToRepeat" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxRepeatTime" runat="server" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
</asp:Content>
