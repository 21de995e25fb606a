<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskManagement_TaskManagementList" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">

</asp:Content>
