<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportTaskManagementHoursPerSectors" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonReport" runat="server" OnClick="ButtonGenerateReport_Click" />
    <dx:ASPxLabel ID="ASPxLabelDep" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEdit1" runat="server"><DropDownWindowTemplate><dx:ASPxListBox ID="listBox" runat="server" /></DropDownWindowTemplate></dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared">
        <Columns>
            <dx:GridViewDataTextColumn FieldName="task" Caption="<%$ Resx:Task %>" Name="task" />
            <dx:GridViewDataTextColumn FieldName="numberOfTasks" Caption="<%$ Resx:Tasks %>" />
            <dx:GridViewDataTextColumn FieldName="totalMinutes" Caption="<%$ Resx:TotalMinutes %>" />
            <dx:GridViewDataTextColumn FieldName="done" Caption="<%$ Resx:Concluded %>">
                <DataItemTemplate>
                    <asp:Image ID="ImageHasDone" runat="server" />
                    <asp:Image ID="ImageNotHasDone" runat="server" />
                </DataItemTemplate>
            </dx:GridViewDataTextColumn>
        </Columns>
    </dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
