<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.MaterialRequestDetails" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonCancel_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxLabel ID="ASPxLabelDep" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" AllowFocusedNode="true" />
    <dx:ASPxLabel ID="ASPxLabelSize" runat="server" Text="<%$ Resx:Size %>" />
    <dx:ASPxTextBox ID="ASPxTextBoxSize" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMaterialRequestOptions" runat="server" Text="<%$ Resx:Type %>" />
    <dx:ASPxComboBox ID="ASPxComboBoxMaterialRequestOptions" runat="server" TextField="Name" ValueField="Id" />
    <dx:ASPxLabel ID="ASPxLabelQuantity" runat="server" Text="<%$ Resx:Quantity %>" />
    <dx:ASPxTextBox ID="ASPxTextBoxQuantity" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDescription" runat="server" />
    <dx:ASPxMemo ID="ASPxMemoDescription" runat="server" />
    <asp:Label ID="LabelMessages" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMessage" runat="server" />
    <dx:ASPxTextBox ID="ASPxTexTBoxMessage" runat="server" />
    <dx:ASPxButton ID="ASPxButtonAddMessage" runat="server" OnClick="ASPxButtonAddMessage_Click" />
    <dx:ASPxGridView ID="ASPxGridViewMaterialRequestMessages" runat="server" KeyFieldName="IdMaterialRequestMessages"><Columns><dx:GridViewDataComboBoxColumn FieldName="IdEmployees" Name="name"><PropertiesComboBox TextField="Name" ValueField="IdEmployees" ValueType="System.Guid" /></dx:GridViewDataComboBoxColumn><dx:GridViewDataTextColumn FieldName="Message" Caption="<%$ Resx:Message %>" /><dx:GridViewDataDateColumn FieldName="CreatedAt" Name="date" /></Columns></dx:ASPxGridView>
    <asp:Label ID="LabelFiles" runat="server" />
    <dx:ASPxGridView ID="ASPxGridViewMaterialRequestFiles" runat="server" KeyFieldName="IdMaterialRequestFiles"><Columns><dx:GridViewDataTextColumn Name="download"><DataItemTemplate><asp:ImageButton ID="ImageButtonDownload" runat="server" OnCommand="ImageButtonDownload_Command" CommandArgument='<%# Eval("IdMaterialRequestFiles") %>' AlternateText='<%# time.track.logic.Resources.Localization.Resx.Download %>' /></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn FieldName="FileName" Name="file" /></Columns></dx:ASPxGridView>
    <dx:ASPxUploadControl ID="UploadControl" runat="server" OnFileUploadComplete="UploadFile" ShowUploadButton="true" />
</asp:Content>
