<%@ Page Language="C#" %>
<% Response.Redirect("~/Common/Dashboard.aspx"); %>
