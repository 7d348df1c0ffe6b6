<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" Inherits="Zones_AddZones" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web" TagPrefix="dx" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxTreeList" TagPrefix="dx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:Panel ID="MainPanel" runat="server">
    <h1><asp:Image ID="ImageTitle" runat="server" Visible="false" /><asp:Label ID="Label28" runat="server" /></h1>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <p><dx:ASPxLabel ID="ASPxLabel1" runat="server" /> <dx:ASPxTextBox ID="ASPxTextBoxName" runat="server" /></p>
            <p><dx:ASPxLabel ID="ASPxLabel3" runat="server" /> <dx:ASPxTextBox ID="ASPxTextBoxCoordinates" runat="server" onchange="checkCoordinates(this)" placeholder="38.7223, -9.1393" /></p>
            <p><dx:ASPxLabel ID="ASPxLabel2" runat="server" /> <dx:ASPxSpinEdit ID="ASPxSpinRadius" runat="server" /></p>
            <div><dx:ASPxLabel ID="ASPxLabelDep" runat="server" />
                <dx:ASPxDropDownEdit ID="ddNodes" runat="server">
                    <DropDownWindowTemplate>
                        <dx:ASPxTreeList ID="TreeDeps" runat="server" KeyFieldName="id" ParentFieldName="idParent">
                            <Columns><dx:TreeListDataColumn FieldName="name" /></Columns>
                        </dx:ASPxTreeList>
                    </DropDownWindowTemplate>
                </dx:ASPxDropDownEdit></div>
            <div><dx:ASPxLabel ID="ASPxLabel6" runat="server" Text="Responsável:" />
                <dx:ASPxDropDownEdit ID="ddNodesEmployees" runat="server">
                    <DropDownWindowTemplate>
                        <dx:ASPxTreeList ID="TreeDepsEmployees" runat="server" KeyFieldName="id" ParentFieldName="idParent">
                            <Columns><dx:TreeListDataColumn FieldName="name" /></Columns>
                        </dx:ASPxTreeList>
                    </DropDownWindowTemplate>
                </dx:ASPxDropDownEdit></div>
            <p><dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonAdd_Click" />
               <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" /></p>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<script>
    function checkCoordinates(box) {
        var valid = /^[-+]?([1-8]?\d(\.\d+)?|90(\.0+)?),\s*[-+]?(180(\.0+)?|((1[0-7]\d)|([1-9]?\d))(\.\d+)?)$/;
        if (box.value !== "" && !valid.test(box.value)) alert("<%= textWarning %>");
    }
</script>
</asp:Content>
