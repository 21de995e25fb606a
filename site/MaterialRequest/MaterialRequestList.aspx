<%@ Page Language="C#" AutoEventWireup="true" Inherits="MaterialRequestList" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonNew" runat="server" OnClick="ASPxButtonNew_Click" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel000" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelFilter" runat="server" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList" runat="server" SelectedIndex="0"><Items><dx:ListEditItem Value="0" /><dx:ListEditItem Value="1" /><dx:ListEditItem Value="2" /><dx:ListEditItem Value="3" /></Items></dx:ASPxRadioButtonList>
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowCreated="ASPxGridView1_HtmlRowCreated" KeyFieldName="IdMaterialRequest"><Columns><dx:GridViewCommandColumn Name="buttonsCustom"><CustomButtons><dx:GridViewCommandColumnCustomButton ID="editButton" Text="<%$ Resx:Edit %>" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataTextColumn FieldName="Number" Name="number" /><dx:GridViewDataTextColumn FieldName="Name" Name="name" /><dx:GridViewDataComboBoxColumn FieldName="IdMaterialRequestOptions" Name="type"><PropertiesComboBox TextField="Name" ValueField="Id" /></dx:GridViewDataComboBoxColumn><dx:GridViewDataTextColumn FieldName="Description" Name="description" /><dx:GridViewDataTextColumn FieldName="Size" Name="size" /><dx:GridViewDataTextColumn FieldName="Quantity" Name="quantity" /><dx:GridViewDataDateColumn FieldName="CreatedAt" Name="date" /><dx:GridViewDataTextColumn Name="approved"><DataItemTemplate><asp:Image ID="ImageNotApproved" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Rejected %>' /><asp:Image ID="ImageApproved" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Approved %>' /><asp:Image ID="ImagePending" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Pending %>' /></DataItemTemplate></dx:GridViewDataTextColumn><dx:GridViewDataTextColumn Name="alterarEstado"><DataItemTemplate><asp:ImageButton ID="ButtonAprovar" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Approve %>' OnCommand="ButtonAprovar_Command" CommandArgument='<%# Eval("IdMaterialRequest") %>' /><asp:ImageButton ID="ButtonRecusar" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Reject %>' OnCommand="ButtonRecusar_Command" CommandArgument='<%# Eval("IdMaterialRequest") %>' /><asp:ImageButton ID="ImageButtonDisapprove" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Cancel %>' OnCommand="ImageButtonDisapprove_Command" CommandArgument='<%# Eval("IdMaterialRequest") %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
