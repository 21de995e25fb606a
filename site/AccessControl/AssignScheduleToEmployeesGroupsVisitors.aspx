<%@ Page Language="C#" AutoEventWireup="true" Inherits="AssignScheduleToEmployeesGroupsVisitors" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
    <dx:ASPxButton ID="ButtonSaveAndSync" runat="server" OnClick="ButtonSaveAndSync_Click" />
    <dx:ASPxLabel ID="ASPxLabelFilter" runat="server" Text="<%$ Resx:Filter %>" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList" runat="server" Value="0" AutoPostBack="true" OnSelectedIndexChanged="ASPxRadioButtonList_SelectedIndexChanged">
        <Items>
            <dx:ListEditItem Text="Funcionários" Value="0" />
            <dx:ListEditItem Text="Grupos" Value="1" />
            <dx:ListEditItem Text="Visitantes" Value="2" />
        </Items>
    </dx:ASPxRadioButtonList>
    <dx:ASPxLabel ID="ASPxLabelDepartments" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelSchedule" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxSchedule" runat="server" ValueField="IdTimeZones" TextField="Name" />
    <dx:ASPxLabel ID="ASPxLabelDevices" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEdit1" runat="server">
        <DropDownWindowTemplate>
            <dx:ASPxListBox ID="listBox" runat="server" SelectionMode="CheckColumn" ValueField="Id" TextField="DisplayName" />
        </DropDownWindowTemplate>
    </dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabelStartDate" runat="server" Text="<%$ Resx:StartDate %>" />
    <dx:ASPxDateEdit ID="ASPxDateEditStartDate" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEndDate" runat="server" Text="<%$ Resx:EndDate %>" />
    <dx:ASPxDateEdit ID="ASPxDateEditEndDate" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxWithoutEndDate" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="Id">
        <Columns>
            <dx:GridViewCommandColumn ShowSelectCheckbox="true" />
            <dx:GridViewDataTextColumn FieldName="Code" Name="Code" />
            <dx:GridViewDataTextColumn FieldName="Name" Name="Name" />
        </Columns>
    </dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
