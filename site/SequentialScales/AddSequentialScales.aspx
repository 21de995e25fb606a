<%@ Page Language="C#" AutoEventWireup="true" Inherits="SequentialScales_AddSequentialScales" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="Button1_Click" />
    <dx:ASPxButton ID="ASPxButtonSave" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxLabel ID="ASPxLabelBreakEnd" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxBreakEnd" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelBreakStart" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxBreakStart" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelTolerance" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditNumberDays" runat="server" AutoPostBack="true" OnValueChanged="ASPxSpinEditNumberDays_ValueChanged" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAtive" runat="server" />
    <dx:ASPxGridView ID="ASPxGridViewSequentialScales" runat="server" KeyFieldName="id" OnRowUpdating="ASPxGridViewSequentialScales_RowUpdating" OnRowDeleting="ASPxGridViewSequentialScales_RowDeleting" OnRowInserting="ASPxGridViewSequentialScales_RowInserting"><Columns><dx:GridViewCommandColumn ShowEditButton="true" /><dx:GridViewDataTextColumn FieldName="id" /><dx:GridViewDataComboBoxColumn FieldName="idSchedule" Name="schedule" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="minWorkHours" Name="minWorkHours" /><dx:GridViewDataTextColumn FieldName="entryHour" Caption="<%$ Resx:EntryHour %>" /><dx:GridViewDataTextColumn FieldName="exitHour" Caption="<%$ Resx:ExitHour %>" /></Columns></dx:ASPxGridView>
    <dx:ASPxButton ID="ASPxButtonDeleteBreak" runat="server" OnClick="ButtonDelete_Click" />
</asp:Content>
