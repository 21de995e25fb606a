<%@ Page Language="C#" AutoEventWireup="true" Inherits="SchedulesChangesList" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel000" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelFilter" runat="server" Text="<%$ Resx:Filter %>" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList" runat="server" SelectedIndex="0"><Items><dx:ListEditItem Value="0" Text="<%$ Resx:Pending %>" /><dx:ListEditItem Value="1" Text="<%$ Resx:Approved %>" /><dx:ListEditItem Value="2" Text="<%$ Resx:Rejected %>" /></Items></dx:ASPxRadioButtonList>
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="idSchedulesChange" OnHtmlRowCreated="ASPxGridView1_HtmlRowCreated"><Columns><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="date" Name="date" /><dx:GridViewDataTextColumn FieldName="scheduleBefore" Caption="<%$ Resx:OldDailyPlan %>" /><dx:GridViewDataTextColumn FieldName="scheduleAfter" Caption="<%$ Resx:NewDailyPlan %>" /><dx:GridViewDataTextColumn FieldName="alterarEstado" Name="alterarEstado"><DataItemTemplate><asp:ImageButton ID="ButtonAprovar" runat="server" AlternateText='<%# Resx.Approve %>' OnCommand="ButtonAprovar_Command" CommandArgument='<%# Eval("idSchedulesChange") %>' /><asp:ImageButton ID="ButtonRecusar" runat="server" AlternateText='<%# Resx.Reject %>' OnCommand="ButtonRecusar_Command" CommandArgument='<%# Eval("idSchedulesChange") %>' /><asp:ImageButton ID="ImageButtonDisapprove" runat="server" AlternateText='<%# Resx.Cancel %>' OnCommand="ImageButtonDisapprove_Command" CommandArgument='<%# Eval("idSchedulesChange") %>' /><asp:Image ID="ImageApproved" runat="server" AlternateText='<%# Resx.Approved %>' /><asp:Image ID="ImageNotApproved" runat="server" AlternateText='<%# Resx.Rejected %>' /><asp:Image ID="ImagePending" runat="server" AlternateText='<%# Resx.Pending %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
