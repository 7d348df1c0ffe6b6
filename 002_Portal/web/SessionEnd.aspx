<%@ Page Language="C#" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<!DOCTYPE html>
<html>
<head><title>time.track</title></head>
<body>
    <p><%= Resx.SessionEnded %></p>
    <p><a href="<%= ResolveUrl("~/Login.aspx") %>"><%= Resx.Enter %></a></p>
</body>
</html>
