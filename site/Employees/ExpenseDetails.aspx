<%@ Page Language="C#" AutoEventWireup="true" Inherits="ExpenseDetails" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonCancel_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxLabel ID="ASPxLabelEmployee" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" AllowFocusedNode="true" />
    <dx:ASPxLabel ID="ASPxLabelValue" runat="server" Text="<%$ Resx:RequestedValue %>" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditRequestedValue" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelExpenseTypes" runat="server" Text="<%$ Resx:Type %>" />
    <dx:ASPxComboBox ID="ASPxComboBoxExpenseTypes" runat="server" TextField="Name" ValueField="Id" />
    <dx:ASPxLabel ID="ASPxLabelRequestDate" runat="server" Text="<%$ Resx:RequisitionDate %>" />
    <dx:ASPxDateEdit ID="ASPxDateEditRequestDate" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDescription" runat="server" />
    <dx:ASPxMemo ID="ASPxMemoDescription" runat="server" />
    <asp:Label ID="LabelFiles" runat="server" />
    <dx:ASPxGridView ID="ASPxGridViewExpenseAttachments" runat="server"><Columns><dx:GridViewDataTextColumn><DataItemTemplate><asp:ImageButton ID="ImageButtonDownload" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Download %>' OnCommand="ImageButtonDownload_Command" CommandArgument='<%# Eval("Id") %>' /><asp:ImageButton ID="ImageButtonDelete" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Delete %>' OnCommand="ImageButtonDelete_Command" CommandArgument='<%# Eval("Id") %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <dx:ASPxUploadControl ID="UploadControl" runat="server" OnFileUploadComplete="UploadFile" />
</asp:Content>
