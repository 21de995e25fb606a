<%@ Page Language="C#" AutoEventWireup="true" Inherits="AddAlarm" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelName" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxName" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelTime" runat="server" />
    <dx:ASPxTimeEdit ID="ASPxTimeEditTime" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel6" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditDate" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxRepeat" runat="server" OnCheckedChanged="ASPxCheckBoxRepeat_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelDaysToRepeat" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditDaysToRepeat" runat="server"><DropDownWindowTemplate><dx:ASPxListBox ID="listBoxDaysToRepeat" runat="server" SelectionMode="CheckColumn" OnSelectedIndexChanged="listBoxDaysToRepeat_SelectedIndexChanged" AutoPostBack="true" /></DropDownWindowTemplate></dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabelDevices" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAllDevices" runat="server" Text="<%$ Resx:AllM %>" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEdit1" runat="server"><DropDownWindowTemplate><dx:ASPxListBox ID="listBox" runat="server" SelectionMode="CheckColumn" /></DropDownWindowTemplate></dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabelRelay" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditRelay" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelSecondsToPlay" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditSecondsToPlay" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxEnable" runat="server" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonAdd_Click" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
</asp:Content>
