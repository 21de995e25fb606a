<%@ Page Language="C#" AutoEventWireup="true" Inherits="TimeZoneScheduleDetails" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
    <dx:ASPxLabel ID="ASPxLabelName" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxName" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxActive" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMonday" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditMonday" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelTuesday" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditTuesday" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelWednesday" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditWednesday" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelThursday" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditThursday" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelFriday" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditFriday" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelSaturday" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditSaturday" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelSunday" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditSunday" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHoliday" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditHoliday" runat="server" />
</asp:Content>
