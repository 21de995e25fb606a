<%@ Page Language="C#" AutoEventWireup="true" Inherits="AssignGroupToEmployeesVisitors" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
    <dx:ASPxLabel ID="ASPxLabelFilter" runat="server" Text="<%$ Resx:Filter %>" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList" runat="server" Value="0" AutoPostBack="true" OnSelectedIndexChanged="ASPxRadioButtonList_SelectedIndexChanged">
        <Items>
            <dx:ListEditItem Text="Funcionários" Value="0" />
            <dx:ListEditItem Text="Visitantes" Value="2" />
        </Items>
    </dx:ASPxRadioButtonList>
    <dx:ASPxLabel ID="ASPxLabelDepartments" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelGroup" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxGroup" runat="server" ValueField="IdGroups" TextField="Name" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="Id">
        <Columns>
            <dx:GridViewCommandColumn ShowSelectCheckbox="true" />
            <dx:GridViewDataTextColumn FieldName="Code" Name="Code" />
            <dx:GridViewDataTextColumn FieldName="Name" Name="Name" />
        </Columns>
    </dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
