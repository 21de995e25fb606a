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
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditMonday" runat="server">
        <DropDownWindowTemplate>
            <dx:ASPxListBox ID="listBoxMonday" runat="server" SelectionMode="CheckColumn" ValueField="IdAccessSchedules" TextField="Name" ValueType="System.Guid" />
        </DropDownWindowTemplate>
    </dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabelTuesday" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditTuesday" runat="server">
        <DropDownWindowTemplate>
            <dx:ASPxListBox ID="listBoxTuesday" runat="server" SelectionMode="CheckColumn" ValueField="IdAccessSchedules" TextField="Name" ValueType="System.Guid" />
        </DropDownWindowTemplate>
    </dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabelWednesday" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditWednesday" runat="server">
        <DropDownWindowTemplate>
            <dx:ASPxListBox ID="listBoxWednesday" runat="server" SelectionMode="CheckColumn" ValueField="IdAccessSchedules" TextField="Name" ValueType="System.Guid" />
        </DropDownWindowTemplate>
    </dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabelThursday" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditThursday" runat="server">
        <DropDownWindowTemplate>
            <dx:ASPxListBox ID="listBoxThursday" runat="server" SelectionMode="CheckColumn" ValueField="IdAccessSchedules" TextField="Name" ValueType="System.Guid" />
        </DropDownWindowTemplate>
    </dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabelFriday" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditFriday" runat="server">
        <DropDownWindowTemplate>
            <dx:ASPxListBox ID="listBoxFriday" runat="server" SelectionMode="CheckColumn" ValueField="IdAccessSchedules" TextField="Name" ValueType="System.Guid" />
        </DropDownWindowTemplate>
    </dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabelSaturday" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditSaturday" runat="server">
        <DropDownWindowTemplate>
            <dx:ASPxListBox ID="listBoxSaturday" runat="server" SelectionMode="CheckColumn" ValueField="IdAccessSchedules" TextField="Name" ValueType="System.Guid" />
        </DropDownWindowTemplate>
    </dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabelSunday" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditSunday" runat="server">
        <DropDownWindowTemplate>
            <dx:ASPxListBox ID="listBoxSunday" runat="server" SelectionMode="CheckColumn" ValueField="IdAccessSchedules" TextField="Name" ValueType="System.Guid" />
        </DropDownWindowTemplate>
    </dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabelHoliday" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditHoliday" runat="server">
        <DropDownWindowTemplate>
            <dx:ASPxListBox ID="listBoxHoliday" runat="server" SelectionMode="CheckColumn" ValueField="IdAccessSchedules" TextField="Name" ValueType="System.Guid" />
        </DropDownWindowTemplate>
    </dx:ASPxDropDownEdit>
</asp:Content>
