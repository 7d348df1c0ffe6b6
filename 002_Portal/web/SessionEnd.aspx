<%@ Page Language="C#" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>time.track</title></head>
<body>
    <p><%= Resx.SessionEnded %></p>
    <p><a href="<%= ResolveUrl("~/Login.aspx") %>"><%= Resx.Enter %></a></p>
</body>
</html>
