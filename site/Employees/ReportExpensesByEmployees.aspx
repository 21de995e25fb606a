<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.ReportExpensesByEmployees" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonReport" runat="server" OnClick="ButtonGenerateReport_Click" />
    <dx:ASPxLabel ID="ASPxLabelEmployee" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabelStartDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditStartDate" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEndDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditEndDate" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelFilter" runat="server" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList" runat="server"><Items><dx:ListEditItem Value="0" /><dx:ListEditItem Value="1" /><dx:ListEditItem Value="2" /><dx:ListEditItem Value="3" /></Items></dx:ASPxRadioButtonList>
    <dx:ASPxWebDocumentViewer ID="ASPxWebDocumentViewer1" runat="server" />
</asp:Content>
<script runat="server">
    // The filter's item texts: the Resx strings for the values the code compares against.
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        string[] texts = { time.track.logic.Resources.Localization.Resx.All, time.track.logic.Resources.Localization.Resx.Pending, time.track.logic.Resources.Localization.Resx.Approved, time.track.logic.Resources.Localization.Resx.Rejected };
        for (int i = 0; i < texts.Length; i++) ASPxRadioButtonList.Items[i].Text = texts[i];
        if (ASPxRadioButtonList.SelectedIndex < 0) ASPxRadioButtonList.SelectedIndex = 0;
    }
</script>
