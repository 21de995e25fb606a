<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.Schedules.Schedules_ShowSchedulesEmployes" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelSchedule" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxSchedules" runat="server" OnSelectedIndexChanged="ASPxComboBoxSchedules_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit" runat="server" OnDateChanged="ASPxDateEdit_DateChanged" AutoPostBack="true" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="Button1_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server"><Columns><dx:GridViewDataTextColumn FieldName="number" Name="number" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
