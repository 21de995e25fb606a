<%@ Page Language="C#" AutoEventWireup="true" Inherits="WorkFlow_FormConsultAbsences" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonNew" runat="server" OnClick="ASPxButtonNew_Click" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelDep" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel5" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="idAbsences"><Columns><dx:GridViewDataTextColumn FieldName="number" Name="number" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="reasonName" Name="reason" /><dx:GridViewDataDateColumn FieldName="startDate" Name="startDate" /><dx:GridViewDataDateColumn FieldName="endDate" Name="endDate" /><dx:GridViewDataTextColumn Name="edit"><DataItemTemplate><asp:ImageButton ID="ImageButtonEdit" runat="server" OnCommand="ImageButtonEdit_Command" CommandArgument='<%# Eval("idAbsences") %>' AlternateText='<%# time.track.logic.Resources.Localization.Resx.Edit %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
</asp:Content>
