<%@ Page Language="C#" AutoEventWireup="true" Inherits="MailBox" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <dx:ASPxCheckBox ID="ASPxCheckBoxShowReaded" runat="server" AutoPostBack="true" OnCheckedChanged="ASPxCheckBoxShowReaded_CheckedChanged" />
            <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="idMailBox" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared">
                <Columns>
                    <dx:GridViewDataDateColumn FieldName="occurrenceDate" Name="date" />
                    <dx:GridViewDataTextColumn FieldName="message" Name="description" />
                    <dx:GridViewDataColumn FieldName="readed" Name="readed" Caption="<%$ Resx:Readed %>">
                        <DataItemTemplate>
                            <asp:ImageButton ID="ButtonReaded" runat="server" AlternateText='<%# time.track.logic.Resources.Localization.Resx.ConfirmReading %>' CommandArgument='<%# Eval("idMailBox") %>' OnCommand="ButtonReaded_Command" />
                        </DataItemTemplate>
                    </dx:GridViewDataColumn>
                </Columns>
            </dx:ASPxGridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
