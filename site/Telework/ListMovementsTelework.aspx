<%@ Page Language="C#" AutoEventWireup="true" Inherits="Telework_ListMovementsTelework" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">

</asp:Content>
