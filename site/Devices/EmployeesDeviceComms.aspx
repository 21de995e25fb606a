<%@ Page Language="C#" AutoEventWireup="true" Inherits="EmployeesDeviceComms" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonImport" runat="server" OnClick="ButtonImport_Click" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEdit1" runat="server">
        <DropDownWindowTemplate>
            <dx:ASPxListBox ID="listBox" runat="server" SelectionMode="CheckColumn" />
        </DropDownWindowTemplate>
    </dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabel5" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList" runat="server" Value="5">
        <Items>
            <dx:ListEditItem Value="5" />
            <dx:ListEditItem Value="4" />
            <dx:ListEditItem Value="7" />
        </Items>
    </dx:ASPxRadioButtonList>
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="idCommandsDevices">
        <Columns>
            <dx:GridViewCommandColumn ShowSelectCheckbox="true" />
            <dx:GridViewDataTextColumn FieldName="device" Name="device" />
            <dx:GridViewDataTextColumn FieldName="description" Name="description" />
            <dx:GridViewDataDateColumn FieldName="createdAt" Name="requestDate" />
            <dx:GridViewDataCheckColumn FieldName="done" Name="hasDone" />
        </Columns>
    </dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
    <dx:ASPxButton ID="ASPxButtonDeleteSelected" runat="server" OnClick="ASPxButtonDeleteSelected_Click" />
</asp:Content>
