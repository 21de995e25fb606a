<%@ Page Language="C#" AutoEventWireup="true" Inherits="ApproveEmployeesDataChanged" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <asp:LinkButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click"><%= time.track.logic.Resources.Localization.Resx.Consult %></asp:LinkButton>
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdEmployeesDataChanged"><Columns><dx:GridViewDataTextColumn FieldName="Number" Name="number" /><dx:GridViewDataTextColumn FieldName="Name" Name="name" /><dx:GridViewDataTextColumn FieldName="DepartmentName" Name="department" /><dx:GridViewDataTextColumn FieldName="NameType" Name="nameType"><DataItemTemplate><%# GetNameTypeText(Eval("NameType")) %></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn FieldName="OldValue" Name="oldValue" /><dx:GridViewDataTextColumn FieldName="Value" Name="value" /><dx:GridViewDataTextColumn Name="approveReject"><DataItemTemplate><asp:ImageButton ID="ButtonAprovar" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Approve %>' OnCommand="ButtonAprovar_Command" CommandArgument='<%# Eval("IdEmployeesDataChanged") %>' /><asp:ImageButton ID="ButtonRecusar" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Reject %>' OnCommand="ButtonRecusar_Command" CommandArgument='<%# Eval("IdEmployeesDataChanged") %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
