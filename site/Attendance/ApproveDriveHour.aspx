<%@ Page Language="C#" AutoEventWireup="true" Inherits="ApproveDriveHour" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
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
    <dx:ASPxLabel ID="ASPxLabelFilter" runat="server" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList" runat="server"><Items><dx:ListEditItem Value="0" /><dx:ListEditItem Value="1" /></Items></dx:ASPxRadioButtonList>
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowCreated="ASPxGridView1_HtmlRowCreated"><Columns><dx:GridViewDataTextColumn Name="number" FieldName="number" /><dx:GridViewDataTextColumn Name="name" FieldName="name" /><dx:GridViewDataDateColumn Name="date" FieldName="date" /><dx:GridViewDataTextColumn Name="alterarEstado"><DataItemTemplate><asp:ImageButton ID="ButtonAprovar" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Approve %>' OnCommand="ButtonAprovar_Command" CommandArgument='<%# Eval("idWorkResume") %>' /><asp:ImageButton ID="ButtonRecusar" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Reject %>' OnCommand="ButtonRecusar_Command" CommandArgument='<%# Eval("idWorkResume") %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
<script runat="server">
    // The filter's item texts: the Resx strings for the values the code compares against.
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        string[] texts = { time.track.logic.Resources.Localization.Resx.All, time.track.logic.Resources.Localization.Resx.ApproveDrivingTime };
        for (int i = 0; i < texts.Length; i++) ASPxRadioButtonList.Items[i].Text = texts[i];
        if (ASPxRadioButtonList.SelectedIndex < 0) ASPxRadioButtonList.SelectedIndex = 0;
    }
</script>
