<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskManagement_TaskManagementSectorsMovementsSimple" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">

</asp:Content>
