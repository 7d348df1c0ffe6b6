<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" Inherits="Common_Dashboard" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h1><%= Resx.Dashboard %></h1>
    <ul>
        <li><a href="../Employees/AddEmployeeMoviment.aspx"><%= Resx.AddMovementPanel %></a></li>
        <li><a href="../Zones/ListZones.aspx"><%= Resx.Zones %></a></li>
        <li><a href="../Schedules/WebShowSchedules.aspx"><%= Resx.Schedules %></a></li>
        <li><a href="../Schedules/Default.aspx"><%= Resx.MonthlyScales %></a></li>
        <li><a href="../Configurations/Configuration.aspx"><%= Resx.Configurations %></a></li>
        <li><a href="../Zones/Splitter_CollapseExpand.aspx"><%= Resx.Splitter %></a></li>
    </ul>
</asp:Content>
