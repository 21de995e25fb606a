<%@ Page Language="C#" AutoEventWireup="true" Inherits="EmployeeWorkResumeNew" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ButtonRefreshData_Click" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowCreated="ASPxGridView1_HtmlRowCreated"><Columns><dx:GridViewDataTextColumn FieldName="number" Name="number" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="date" Name="date" /><dx:GridViewDataTextColumn FieldName="m1" /><dx:GridViewDataTextColumn FieldName="m2" /><dx:GridViewDataTimeEditColumn FieldName="efectiveWorkHours" Name="efectiveWorkHours" /><dx:GridViewDataTextColumn FieldName="extraHoursToDisplay" Name="extraHoursToDisplay" /><dx:GridViewDataTimeEditColumn FieldName="lateTime" Name="lateTime" /><dx:GridViewDataTextColumn Name="closed"><DataItemTemplate><asp:ImageButton ID="ImageButtonApp" runat="server" OnCommand="ImageButtonApp_Command" CommandArgument='<%# Eval("idWorkResume") + ";" + Eval("name") + ";" + Eval("date", "{0:d}") %>' AlternateText='<%# time.track.logic.Resources.Localization.Resx.Validate %>' /><asp:ImageButton ID="ImageButtonNotApp" runat="server" OnCommand="ImageButtonNotApp_Command" CommandArgument='<%# Eval("idWorkResume") + ";" + Eval("name") + ";" + Eval("date", "{0:d}") %>' AlternateText='<%# time.track.logic.Resources.Localization.Resx.Validated %>' /></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn Name="closedToEmployees"><DataItemTemplate><asp:ImageButton ID="ImageButtonclosedToEmployees" runat="server" OnCommand="ImageButtonclosedToEmployees_Command" CommandArgument='<%# Eval("idWorkResume") + ";" + Eval("name") + ";" + Eval("date", "{0:d}") %>' AlternateText='<%# time.track.logic.Resources.Localization.Resx.ValidatedForEmployees %>' /><asp:ImageButton ID="ImageButtonNotclosedToEmployees" runat="server" OnCommand="ImageButtonNotclosedToEmployees_Command" CommandArgument='<%# Eval("idWorkResume") + ";" + Eval("name") + ";" + Eval("date", "{0:d}") %>' AlternateText='<%# time.track.logic.Resources.Localization.Resx.ValidatedForEmployees %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
    <dx:ASPxButton ID="ASPxButtonRecalcData" runat="server" OnClick="ButtonRecalcData_Click" />
</asp:Content>
