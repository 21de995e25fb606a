<%@ Page Language="C#" AutoEventWireup="true" Inherits="AccessScheduleConsult" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList" runat="server" Value="0" AutoPostBack="true" OnSelectedIndexChanged="ASPxRadioButtonList_SelectedIndexChanged">
        <Items>
            <dx:ListEditItem Text="Horários dos funcionários" Value="0" />
            <dx:ListEditItem Text="Funcionários sem horário" Value="1" />
            <dx:ListEditItem Text="Horários dos grupos" Value="4" />
            <dx:ListEditItem Text="Grupos sem horário" Value="5" />
        </Items>
    </dx:ASPxRadioButtonList>
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="Id"><Columns><dx:GridViewDataTextColumn FieldName="Code" Name="Code" /><dx:GridViewDataTextColumn FieldName="Name" Name="Name" /><dx:GridViewDataTextColumn FieldName="Device" Name="Device" /><dx:GridViewDataTextColumn FieldName="Schedule" Name="Schedule" /><dx:GridViewDataDateColumn FieldName="StartDate" Name="StartDate" /><dx:GridViewDataDateColumn FieldName="EndDate" Name="EndDate" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
