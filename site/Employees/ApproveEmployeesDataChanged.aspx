<%@ Page Language="C#" AutoEventWireup="true" Inherits="ApproveEmployeesDataChanged" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <asp:LinkButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click"><%= time.track.logic.Resources.Localization.Resx.Consult %></asp:LinkButton>
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdEmployeesDataChanged"><Columns><dx:GridViewDataTextColumn FieldName="Number" /><dx:GridViewDataTextColumn FieldName="Name" /><dx:GridViewDataTextColumn FieldName="DepartmentName" /><dx:GridViewDataTextColumn FieldName="NameType"><DataItemTemplate><%# GetNameTypeText(Eval("NameType")) %></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn FieldName="OldValue" /><dx:GridViewDataTextColumn FieldName="Value" /><dx:GridViewDataTextColumn><DataItemTemplate><asp:ImageButton ID="ButtonAprovar" runat="server" OnCommand="ButtonAprovar_Command" CommandArgument='<%# Eval("IdEmployeesDataChanged") %>' /><asp:ImageButton ID="ButtonRecusar" runat="server" OnCommand="ButtonRecusar_Command" CommandArgument='<%# Eval("IdEmployeesDataChanged") %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
