<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportSGACustomExcel" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">

</asp:Content>
