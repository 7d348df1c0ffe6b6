<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" Inherits="Zones_ListZones" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h1><%= Resx.Zones %></h1>
    <p><a href="AddZones.aspx"><%= Resx.NewZone %></a> | <a href="ConsultZones.aspx"><%= Resx.Consult %></a></p>
    <asp:GridView ID="GridViewZones" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:HyperLinkField DataTextField="name" DataNavigateUrlFields="idZones" DataNavigateUrlFormatString="AddZones.aspx?idZones={0}" />
            <asp:BoundField DataField="coordinates" />
            <asp:BoundField DataField="radius" />
        </Columns>
    </asp:GridView>
</asp:Content>
