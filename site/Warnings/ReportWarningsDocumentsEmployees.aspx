<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportWarningsDocumentsEmployees" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonReport" runat="server" OnClick="ButtonGenerateReport_Click" />
    <dx:ASPxLabel ID="ASPxLabelDep" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEdit1" runat="server"><DropDownWindowTemplate><dx:ASPxListBox ID="listBox" runat="server" SelectionMode="CheckColumn" /></DropDownWindowTemplate></dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" Text="<%$ Resx:Employees %>" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" Text="<%$ Resx:StartDate %>" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" Text="<%$ Resx:EndDate %>" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="id" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared"><Columns><dx:GridViewDataTextColumn FieldName="number" Name="number" Caption="<%$ Resx:Number %>" /><dx:GridViewDataTextColumn FieldName="name" Name="name" Caption="<%$ Resx:Name %>" /><dx:GridViewDataTextColumn FieldName="title" Caption="<%$ Resx:Title %>" /><dx:GridViewDataTextColumn FieldName="documentName" Caption="<%$ Resx:File %>" /><dx:GridViewDataTextColumn FieldName="download" Name="download" Caption="<%$ Resx:Download %>"><DataItemTemplate><asp:Image ID="ImageHasDownload" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Yes %>' /><asp:Image ID="ImageNotHasDownload" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.No %>' /></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn FieldName="readed" Name="readed" Caption="<%$ Resx:Readed %>"><DataItemTemplate><asp:Image ID="ImageHasReaded" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Yes %>' /><asp:Image ID="ImageNotHasReaded" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.No %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
