<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" Inherits="Zones_ConsultZones" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web" TagPrefix="dx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:Panel ID="MainPanel" runat="server">
    <h1><asp:Image ID="ImageTitle" runat="server" Visible="false" /><asp:Label ID="Label28" runat="server" /></h1>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <svg id="zonesMap" width="600" height="400" style="border: 1px solid #999"></svg>
            <ul id="zonesList"></ul>
            <dx:ASPxButton ID="ButtonBack" runat="server" Text="&lt;" OnClick="ButtonBack_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<script>
    // each zone a circle of its radius (metres) around "lat, lon", on a plane around the first zone, fitted to the drawing
    (function () {
        var coordinates = "<%= coordinatesList %>", radius = "<%= radiusList %>", names = "<%= nameList %>";
        if (coordinates === "") return;
        var zones = coordinates.split(";").map(function (c, i) {
            var p = c.split(",");
            return { lat: parseFloat(p[0]), lon: parseFloat(p[1]), r: parseFloat(radius.split(";")[i]), name: names.split(";")[i] };
        });
        var lat0 = zones[0].lat, lon0 = zones[0].lon, metres = 111320;
        zones.forEach(function (z) { z.x = (z.lon - lon0) * metres * Math.cos(lat0 * Math.PI / 180); z.y = (lat0 - z.lat) * metres; });
        var minX = Math.min.apply(null, zones.map(function (z) { return z.x - z.r; })), maxX = Math.max.apply(null, zones.map(function (z) { return z.x + z.r; }));
        var minY = Math.min.apply(null, zones.map(function (z) { return z.y - z.r; })), maxY = Math.max.apply(null, zones.map(function (z) { return z.y + z.r; }));
        var scale = Math.min(560 / (maxX - minX), 360 / (maxY - minY)), svg = document.getElementById("zonesMap"), ns = "http://www.w3.org/2000/svg";
        zones.forEach(function (z) {
            var circle = document.createElementNS(ns, "circle"), label = document.createElementNS(ns, "text");
            circle.setAttribute("cx", 20 + (z.x - minX) * scale); circle.setAttribute("cy", 20 + (z.y - minY) * scale);
            circle.setAttribute("r", z.r * scale); circle.setAttribute("fill", "rgba(0,120,215,0.3)"); circle.setAttribute("stroke", "#0078d7");
            label.setAttribute("x", 20 + (z.x - minX) * scale); label.setAttribute("y", 20 + (z.y - minY) * scale); label.setAttribute("text-anchor", "middle");
            label.textContent = z.name;
            svg.appendChild(circle); svg.appendChild(label);
            var item = document.createElement("li");
            item.textContent = z.name + ": " + z.lat + ", " + z.lon + " (" + z.r + " m)";
            document.getElementById("zonesList").appendChild(item);
        });
    })();
</script>
</asp:Content>
