<%@ Control Language="C#" AutoEventWireup="true" Inherits="SeoMeta" %>
<asp:PlaceHolder ID="phMeta" runat="server" />
