<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" Inherits="Configurations_Configuration" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h1><%= Resx.Configurations %></h1>
</asp:Content>
