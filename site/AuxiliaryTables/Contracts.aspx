<%@ Page Language="C#" AutoEventWireup="true" Inherits="AuxiliaryTables_Contracts" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">

</asp:Content>
