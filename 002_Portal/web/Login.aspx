<%@ Page Language="C#" AutoEventWireup="true" Inherits="Login" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>time.track</title></head>
<body>
    <form id="form1" runat="server">
        <h1><asp:Label ID="LabelTitle" runat="server" /></h1>
        <p><asp:Label ID="LabelUsername" runat="server" AssociatedControlID="TextBoxUsername" /><br />
           <asp:TextBox ID="TextBoxUsername" runat="server" /></p>
        <p><asp:Label ID="LabelPassword" runat="server" AssociatedControlID="TextBoxPassword" /><br />
           <asp:TextBox ID="TextBoxPassword" runat="server" TextMode="Password" /></p>
        <p><asp:Button ID="ButtonLogin" runat="server" OnClick="ButtonLogin_Click" /></p>
        <p><asp:Label ID="LabelMessage" runat="server" ForeColor="Red" /></p>
    </form>
</body>
</html>
