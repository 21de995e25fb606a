<%@ Page Language="C#" AutoEventWireup="true" Inherits="SchedulesChangesRequestsList" MasterPageFile="~/MasterPages/Site.Master" %>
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
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="id" OnHtmlRowCreated="ASPxGridView1_HtmlRowCreated"><Columns><dx:GridViewDataTextColumn FieldName="date" Name="date" /><dx:GridViewDataTextColumn FieldName="nameRequest" Name="nameEmployeesWhoMadeTheRequest" /><dx:GridViewDataTextColumn FieldName="name1" Name="employeeName" /><dx:GridViewDataTextColumn FieldName="schedule1" Name="schedule" /><dx:GridViewDataTextColumn FieldName="name2" Name="employeeName" /><dx:GridViewDataTextColumn FieldName="schedule2" Name="schedule" /><dx:GridViewDataTextColumn FieldName="aceitar" Name="aceitar" Caption="<%$ Resx:ApproveReject %>"><DataItemTemplate><asp:ImageButton ID="ButtonAprovar" runat="server" AlternateText='<%# Resx.Approve %>' OnCommand="ButtonAprovar_Command" CommandArgument='<%# Eval("id") %>' /><asp:ImageButton ID="ButtonRecusar" runat="server" AlternateText='<%# Resx.Reject %>' OnCommand="ButtonRecusar_Command" CommandArgument='<%# Eval("id") %>' /><asp:ImageButton ID="ImageButtonDisapprove" runat="server" AlternateText='<%# Resx.Cancel %>' OnCommand="ImageButtonDisapprove_Command" CommandArgument='<%# Eval("id") %>' /><asp:Image ID="ImageApproved" runat="server" AlternateText='<%# Resx.Approved %>' /><asp:Image ID="ImageNotApproved" runat="server" /><asp:Image ID="ImagePending" runat="server" AlternateText='<%# Resx.Pending %>' /></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn FieldName="aprovar" Name="aprovar" Caption="<%$ Resx:Approvals %>"><DataItemTemplate><asp:ImageButton ID="ButtonAprovarSuperior" runat="server" AlternateText='<%# Resx.Approve %>' OnCommand="ButtonAprovarSuperior_Command" CommandArgument='<%# Eval("id") %>' /><asp:ImageButton ID="ButtonRecusarSuperior" runat="server" AlternateText='<%# Resx.Reject %>' OnCommand="ButtonRecusarSuperior_Command" CommandArgument='<%# Eval("id") %>' /><asp:ImageButton ID="ImageButtonDisapproveSuperior" runat="server" AlternateText='<%# Resx.Cancel %>' OnCommand="ImageButtonDisapproveSuperior_Command" CommandArgument='<%# Eval("id") %>' /><asp:Image ID="ImageApprovedSuperior" runat="server" AlternateText='<%# Resx.Approved %>' /><asp:Image ID="ImageNotApprovedSuperior" runat="server" /><asp:Image ID="ImagePendingSuperior" runat="server" AlternateText='<%# Resx.Pending %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
