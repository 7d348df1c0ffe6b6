<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" Inherits="Schedules_WebShowSchedules" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h1><%= Resx.Schedules %></h1>
    <p><a href="AddSchedules.aspx"><%= Resx.NewDailyPlan %></a></p>
    <asp:GridView ID="GridViewSchedules" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:HyperLinkField DataTextField="name" DataNavigateUrlFields="idSchedules" DataNavigateUrlFormatString="AddSchedules.aspx?idSchedule={0}" />
            <asp:BoundField DataField="code" />
            <asp:BoundField DataField="entryHour" DataFormatString="{0:HH:mm}" />
            <asp:BoundField DataField="exitHour" DataFormatString="{0:HH:mm}" />
        </Columns>
    </asp:GridView>
</asp:Content>
