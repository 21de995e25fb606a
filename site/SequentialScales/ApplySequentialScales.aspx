<%@ Page Language="C#" AutoEventWireup="true" Inherits="SequentialScales_ApplySequentialScales" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="Button2_Click" />
    <dx:ASPxButton ID="ASPxButtonClear" runat="server" OnClick="ASPxButtonClear_Click" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBox1" runat="server" OnSelectedIndexChanged="ASPxComboBox1_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelNumber" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxNumber" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDaysToUsePackageHours" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditDaysToRepeat" runat="server"><DropDownWindowTemplate><dx:ASPxListBox ID="listBoxDaysToRepeat" runat="server" SelectionMode="CheckColumn" /></DropDownWindowTemplate></dx:ASPxDropDownEdit>
    <dx:ASPxCheckBox ID="ASPxCheckBoxSequence" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelScale" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelErroNome" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxScale" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel5" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <dx:ASPxGridView ID="ASPxGridViewSequentialScales" runat="server"><Columns><dx:GridViewDataTextColumn FieldName="id" /><dx:GridViewDataTextColumn FieldName="idSchedule" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="minWorkHours" Name="minWorkHours" /><dx:GridViewDataTextColumn FieldName="entryHour" Caption="<%$ Resx:EntryHour %>" /><dx:GridViewDataTextColumn FieldName="exitHour" Caption="<%$ Resx:ExitHour %>" /></Columns></dx:ASPxGridView>
</asp:Content>
