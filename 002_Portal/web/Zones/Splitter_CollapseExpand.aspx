<%@ Page Language="C#" AutoEventWireup="true" Inherits="Splitter_CollapseExpand" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>time.track</title></head>
<body>
    <h1><%= Resx.Splitter %></h1>
</body>
</html>
