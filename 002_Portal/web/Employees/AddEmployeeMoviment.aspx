<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.Employees.AddEmployeeMoviment" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web" TagPrefix="dx" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" />
    <title>time.track</title>
    <meta name="viewport" content="width=device-width, initial-scale=1" />
</head>
<body>
    <form id="form1" runat="server">
        <asp:Panel ID="MainPanel" runat="server">
            <p><%= stringActualPosition %>: <span id="position">-</span></p>
            <p id="drag" style="display: none">
                <input id="Hidden1" type="hidden" runat="server" /><input id="Hidden2" type="hidden" runat="server" />
                <input id="Hidden3" type="hidden" runat="server" /><input id="Hidden4" type="hidden" runat="server" />
                <input id="latitude" type="number" step="any" onchange="setPosition(this.value, longitudeBox.value)" />
                <input id="longitude" type="number" step="any" onchange="setPosition(latitudeBox.value, this.value)" />
            </p>
            <p><dx:ASPxCheckBox ID="ASPxCheckBoxSendPosition" runat="server" />
               <asp:Button ID="ButtonRefresh" runat="server" OnClientClick="locate(); return false;" /></p>
            <p><dx:ASPxLabel ID="ASPxLabelWorkCode" runat="server" /> <dx:ASPxComboBox ID="ASPxComboBoxWorkCode" runat="server" /></p>
            <asp:Panel ID="Panel1" runat="server">
                <asp:Button ID="Button1" runat="server" OnClientClick="addMoviment('EntryWork'); return false;" />
                <asp:Button ID="Button2" runat="server" OnClientClick="addMoviment('ExitWork'); return false;" />
                <asp:Button ID="Button3" runat="server" OnClientClick="addMoviment('BreakEntry'); return false;" />
                <asp:Button ID="Button4" runat="server" OnClientClick="addMoviment('BreakExit'); return false;" />
            </asp:Panel>
            <p id="result"></p>
        </asp:Panel>
    </form>
    <script>
        var texts = {
            SuccessAddMoviment: "<%= stringSuccessAddMoviment %>", ErrorAddMoviment: "<%= stringErrorAddMoviment %>",
            NotInZone: "<%= stringNotInZone %>", AlreadyHaveMovimentInTolerance: "<%= stringAlreadyHaveMovimentInTolerance %>",
            NotAllowPortalMovement: "<%= stringNotAllowPortalMovement %>", TaskNotInZone: "<%= stringTaskNotInZone %>",
            ErrorLimitMovements: "<%= stringErrorLimitMovements %>"
        };
        var allowDrag = <%= allowDrag %>;
        var latitudeBox = document.getElementById("latitude"), longitudeBox = document.getElementById("longitude");

        // the position sent with a movement: the browser's, which the employee may move when allowDrag
        function setPosition(latitude, longitude) {
            document.getElementById("Hidden1").value = latitude;
            document.getElementById("Hidden2").value = longitude;
            latitudeBox.value = latitude;
            longitudeBox.value = longitude;
            document.getElementById("position").textContent = latitude + ", " + longitude;
        }

        function locate() {
            if (navigator.geolocation)
                navigator.geolocation.getCurrentPosition(function (p) { setPosition(p.coords.latitude, p.coords.longitude); });
        }

        // calls the page method and shows the text of the code it answers
        function addMoviment(method) {
            var request = new XMLHttpRequest();
            request.open("POST", "AddEmployeeMoviment.aspx/" + method);
            request.setRequestHeader("Content-Type", "application/json; charset=utf-8");
            request.onload = function () {
                var code = request.status == 200 ? JSON.parse(request.responseText).d : "ErrorAddMoviment";
                document.getElementById("result").textContent = texts[code] || code;
            };
            request.send(JSON.stringify({
                latitude: document.getElementById("Hidden1").value, longitude: document.getElementById("Hidden2").value,
                checkedValue: String(document.getElementById("ASPxCheckBoxSendPosition").checked),
                workCodeIndex: document.getElementById("ASPxComboBoxWorkCode").value
            }));
        }

        if (allowDrag) document.getElementById("drag").style.display = "";
        locate();
    </script>
</body>
</html>
