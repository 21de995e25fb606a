<%@ Page Language="C#" AutoEventWireup="true" Inherits="Employees_EmployeeOvertimeSummaryConsult" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">

</asp:Content>
