<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" Inherits="Schedules_AddSchedules" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web" TagPrefix="dx" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h1><%= Resx.Schedules %></h1>
    <table>
            <tr><td><%= Resx.Name %></td><td><dx:ASPxTextBox ID="ASPxTextBoxName" runat="server" /> <dx:ASPxLabel ID="ASPxLabelErroNome" runat="server" Text="*" ForeColor="Red" Visible="false" /></td></tr>
            <tr><td><%= Resx.Code %></td><td><dx:ASPxTextBox ID="ASPxTextBoxCode" runat="server" /></td></tr>
            <tr><td><%= Resx.Abbreviation %></td><td><dx:ASPxTextBox ID="ASPxTextBoxAbrev" runat="server" /></td></tr>
            <tr><td><%= Resx.EntryHour %></td><td><dx:ASPxTextBox ID="ASPxTexTBoxEntryHour" runat="server" /></td></tr>
            <tr><td><%= Resx.ExitHour %></td><td><dx:ASPxTextBox ID="ASPxTextBoxOutHour" runat="server" /></td></tr>
            <tr><td><%= Resx.WorkHours %></td><td><dx:ASPxTextBox ID="ASPxTextBoxWorkHours" runat="server" /></td></tr>
            <tr><td><%= Resx.TheDayShiftTime %></td><td><dx:ASPxTextBox ID="ASPxTextBoxHourChangeDay" runat="server" /></td></tr>
            <tr><td><%= Resx.Daybefore %></td><td><dx:ASPxCheckBox ID="ASPxCheckBoxPreviousDay" runat="server" /></td></tr>
            <tr><td><%= Resx.ToleranceBeforeIn %></td><td><dx:ASPxTextBox ID="ASPxTextBoxTolBeforeEntry" runat="server" /></td></tr>
            <tr><td><%= Resx.ToleranceAfterIn %></td><td><dx:ASPxTextBox ID="ASPxTextBoxTolAfterEntry" runat="server" /></td></tr>
            <tr><td><%= Resx.ToleranceBeforeOut %></td><td><dx:ASPxTextBox ID="ASPxTextBoxTolBeforeOut" runat="server" /></td></tr>
            <tr><td><%= Resx.ToleranceAfterOut %></td><td><dx:ASPxTextBox ID="ASPxTextBoxAfterOut" runat="server" /></td></tr>
            <tr><td><%= Resx.ExemptOfSchedule %></td><td><dx:ASPxCheckBox ID="ASPxCheckBoxWithoutH" runat="server" /></td></tr>
            <tr><td><%= Resx.PauseIsentTime %></td><td><dx:ASPxTimeEdit ID="ASPxTimeEditPauseTime" runat="server" /></td></tr>
            <tr><td><%= Resx.IgnoreBreakHours %></td><td><dx:ASPxCheckBox ID="ASPxCheckBoxIgnorePause" runat="server" /></td></tr>
            <tr><td><%= Resx.NotDiscount %></td><td><dx:ASPxTextBox ID="ASPxTextBoxNotDiscount" runat="server" /></td></tr>
            <tr><td><%= Resx.ExemptOfWeeklySchedule %></td><td><dx:ASPxCheckBox ID="ASPxCheckBoxIsentWeek" runat="server" /></td></tr>
            <tr><td><%= Resx.WeeklyWorkingHours %></td><td><dx:ASPxSpinEdit ID="ASPxSpinEditWeekWorkHours" runat="server" /></td></tr>
            <tr><td><%= Resx.ToleranceWeekIsento %></td><td><dx:ASPxTimeEdit ID="ASPxTimeEditToleranceWeekIsento" runat="server" /></td></tr>
            <tr><td><%= Resx.MonthIsento %></td><td><dx:ASPxCheckBox ID="ASPxCheckBoxMonthIsento" runat="server" /></td></tr>
            <tr><td><%= Resx.MinMonthWorkHours %></td><td><dx:ASPxSpinEdit ID="ASPxSpinEditMinMonthWorkHours" runat="server" /></td></tr>
            <tr><td><%= Resx.ToleranceMonthIsento %></td><td><dx:ASPxTimeEdit ID="ASPxTimeEditToleranceMonthIsento" runat="server" /></td></tr>
            <tr><td><%= Resx.FixPeriod %></td><td><dx:ASPxCheckBox ID="ASPxCheckBoxFirstPeriod" runat="server" /> <dx:ASPxTimeEdit ID="ASPxTimeEditFirstDateFixed" runat="server" /> - <dx:ASPxTimeEdit ID="ASPxTimeEditSecondDateFixed" runat="server" /></td></tr>
            <tr><td><%= Resx.FixPeriod2 %></td><td><dx:ASPxCheckBox ID="ASPxCheckBoxSecondPeriod" runat="server" /> <dx:ASPxTimeEdit ID="ASPxTimeEditSecondDateInitFixed" runat="server" /> - <dx:ASPxTimeEdit ID="ASPxTimeEditSecondDateEndFixed" runat="server" /></td></tr>
            <tr><td><%= Resx.MinimumOfEmployees %></td><td><dx:ASPxTextBox ID="ASPxTextBoxMinFunc" runat="server" /></td></tr>
            <tr><td><%= Resx.MaximumOfEmployees %></td><td><dx:ASPxTextBox ID="ASPxTextBoxMaxFunc" runat="server" /></td></tr>
            <tr><td><%= Resx.TimeColor %></td><td><dx:ASPxComboBox ID="ASPxComboBoxColor" runat="server" /></td></tr>
            <tr><td><%= Resx.TextColor %></td><td><dx:ASPxComboBox ID="ASPxComboBoxTextColor" runat="server" /></td></tr>
            <tr><td><%= Resx.RestWeek %></td><td><dx:ASPxCheckBox ID="ASPxCheckBoxRestWeek" runat="server" /></td></tr>
            <tr><td><%= Resx.RestRequired %></td><td><dx:ASPxCheckBox ID="ASPxCheckBoxRestRequired" runat="server" /></td></tr>
            <tr><td><%= Resx.CountAsNightHours %></td><td><dx:ASPxCheckBox ID="ASPxCheckBoxCountAsNightHours" runat="server" /></td></tr>
            <tr><td><%= Resx.ActiveM %></td><td><dx:ASPxCheckBox ID="ASPxCheckBoxAtive" runat="server" /></td></tr>
            <tr><td><%= Resx.availableToAllDepartments %></td><td><dx:ASPxCheckBox ID="ASPxCheckBoxAvailableToAll" runat="server" /></td></tr>
            <tr><td><%= Resx.Departments %></td><td><asp:CheckBoxList ID="CheckBoxListDepartments" runat="server" DataTextField="name" DataValueField="idDepartments" /></td></tr>
    </table>
    <h2><%= Resx.Breaks %></h2>
    <asp:GridView ID="GridViewBreaks" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridViewBreaks_RowDeleting">
        <Columns>
            <asp:BoundField DataField="breakType" />
            <asp:BoundField DataField="exitHour" DataFormatString="{0:HH:mm}" />
            <asp:BoundField DataField="entryHour" DataFormatString="{0:HH:mm}" />
            <asp:BoundField DataField="duration" DataFormatString="{0:HH:mm}" />
            <asp:BoundField DataField="tolerance" DataFormatString="{0:HH:mm}" />
            <asp:CheckBoxField DataField="countToRemoveLunchHour" />
            <asp:CheckBoxField DataField="proccessTimeAndMovs" />
            <asp:CommandField ShowDeleteButton="true" />
        </Columns>
    </asp:GridView>
    <table>
            <tr><td><%= Resx.BreakType %></td><td><dx:ASPxTextBox ID="ASPxTextBoxBreakType" runat="server" /></td></tr>
            <tr><td><%= Resx.ExitHour %></td><td><dx:ASPxTimeEdit ID="ASPxTimeEditBreakExit" runat="server" /></td></tr>
            <tr><td><%= Resx.EntryHour %></td><td><dx:ASPxTimeEdit ID="ASPxTimeEditBreakEntry" runat="server" /></td></tr>
            <tr><td><%= Resx.Duration %></td><td><dx:ASPxTimeEdit ID="ASPxTimeEditBreakDuration" runat="server" /></td></tr>
            <tr><td><%= Resx.Tolerance %></td><td><dx:ASPxTimeEdit ID="ASPxTimeEditBreakTolerance" runat="server" /></td></tr>
            <tr><td><%= Resx.CountToRemoveLunchHour %></td><td><dx:ASPxCheckBox ID="ASPxCheckBoxBreakCountToRemoveLunchHour" runat="server" /></td></tr>
            <tr><td><%= Resx.ProccessTimeAndMovs %></td><td><dx:ASPxCheckBox ID="ASPxCheckBoxBreakProccessTimeAndMovs" runat="server" /></td></tr>
    </table>
    <p><dx:ASPxButton ID="ButtonAddBreak" runat="server" OnClick="ButtonAddBreak_Click" /></p>
    <p><dx:ASPxButton ID="Button2" runat="server" OnClick="Button2_Click" /> <a href="WebShowSchedules.aspx"><%= Resx.Return %></a></p>
</asp:Content>
