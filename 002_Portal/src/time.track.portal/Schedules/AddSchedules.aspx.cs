/*
 * Saves a daily schedule plan from the form on this page. It either updates the plan named by
 * idSchedule or creates a new one, and writes an audit entry in four languages. The click handler
 * first checks the name and the page's ValidateFields result. It then turns each time box into a
 * DateTime by appending ":00", falling back to defaults where parsing fails, and packs the weekly
 * and monthly hour totals into the day and hour of a January 2001 date. On edit it compares the
 * form with the first row of dtTemp before saving; on create it joins every value into one audit
 * line. After a successful save it rewrites breaks from sessionDataTableBreaks, unless the
 * without-hours box is checked, and then calls saveSchedulesDepartments.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using time.track.logic.Resources.Localization;
using DevExpress.Web;
using TimeTrackLogic.Logic;
using time.track.logic;
using static time.track.logic.Shared;

public partial class Schedules_AddSchedules : BasePage {
    /// <summary>
    /// Runs when the save button is clicked. It leaves early in four cases: an empty name, a false
    /// ValidateFields with the without-hours box clear, an entry or exit hour that cannot be
    /// parsed, and a failed break insert. Only the entry/exit case leaves with no alert. Every
    /// other path that returns normally ends in exactly one ShowAlertBox call, either a success
    /// alert or an error alert.
    /// </summary>
    protected void Button2_Click(object sender, EventArgs e) {
        // The test is exact: a name made only of spaces is not equal to String.Empty, so it passes
        // and is saved as typed.
        if (String.Compare(ASPxTextBoxName.Text, String.Empty) == 0) {
            ShowAlertBox(Resx.PleaseEnterTheNameOfThePlanTime, "Error", "");
            // The same label is shown again at the end when ValidateFields fails, so its
            // visibility does not by itself mean the name was the problem.
            ASPxLabelErroNome.Visible = true;
            return;
        } else {
            // Hidden once a name is present, so the label stays visible after this point only if
            // the final else branch turns it back on.
            ASPxLabelErroNome.Visible = false;
        }

        // ValidateFields is evaluated first on every click because it is the left operand. The
        // without-hours box only matters when ValidateFields returns false: a checked box lets an
        // exempt plan through even when its time fields would fail that check.
        if (ValidateFields() || ASPxCheckBoxWithoutH.Checked) {
            // withoutH is captured once here. Later it decides whether the four tolerance boxes
            // are parsed and whether breaks are deleted and rewritten after the save.
            Boolean withoutH = ASPxCheckBoxWithoutH.Checked;
            String name = ASPxTextBoxName.Text.ToString();
            // aux stays a zero TimeSpan when the box text cannot be parsed. The catch is empty, so
            // the daily hours become 00:00 and the save continues instead of stopping.
            TimeSpan aux = new TimeSpan();
            try {
                // The box is expected to hold hours and minutes only. For example, "07:30" becomes
                // "07:30:00" and parses to 7 hours 30 minutes.
                aux = TimeSpan.Parse(ASPxTextBoxWorkHours.Text.ToString() + ":00");
            } catch (Exception) {
            }

            // Only the Hours, Minutes and Seconds of aux are carried onto the fixed date
            // 0001-01-01, so 07:30 gives dayHours 0001-01-01 07:30:00. Any whole-day part of aux
            // is dropped here.
            DateTime dayHours = new DateTime(1, 1, 1, aux.Hours, aux.Minutes, aux.Seconds);


            // Both start at DateTime.MinValue and are overwritten only after both parses succeed.
            // If the exit parse fails, neither is assigned, though that no longer matters because
            // the method returns.
            DateTime input = default(DateTime);
            DateTime output = default(DateTime);

            try {
                // Convert.ToDateTime on a time-only string yields that time on the current date.
                // So "08:00" becomes today at 08:00:00, and input and output both carry today's
                // date into the save call.
                DateTime entryHour = Convert.ToDateTime(ASPxTexTBoxEntryHour.Text.ToString() + ":00");
                DateTime exitHour = Convert.ToDateTime(ASPxTextBoxOutHour.Text.ToString() + ":00");
                input = entryHour;
                output = exitHour;
            } catch (Exception) {
                // Unlike the other parses, a bad entry or exit hour ends the click silently. There
                // is no alert, no audit entry and no save, and the page just posts back unchanged.
                return;
            }



            // hourToChangeday is always assigned by one of the two branches below before use, so
            // it needs no initial value.
            DateTime hourToChangeday;
            try {
                // Parsed like the entry hour: a box holding "06:00" yields today at 06:00:00.
                hourToChangeday = Convert.ToDateTime(ASPxTextBoxHourChangeDay.Text.ToString() + ":00");
            } catch (Exception) {
                // The fallback is midnight of today, the same date a successful parse would carry.
                // Only the time part differs from a parsed value, and an empty or malformed box
                // saves 00:00.
                hourToChangeday = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            }

            int dayWeek;
            int hourWeek;
            // This default survives only if the code in the try below throws. It is today's date
            // at 00:00, which is not in 2001, so it differs from any value the loop builds.
            DateTime weekTimeToWork = DateTime.Now.Date;
            try {
                dayWeek = 1;
                // Convert.ToInt32 returns 0 for a null Value, giving 2001-01-01 00:00. A value
                // that cannot be converted throws, and the catch keeps today's date.
                hourWeek = Convert.ToInt32(ASPxSpinEditWeekWorkHours.Value);
                // Whole days go into the day-of-month, one more than the number of full days,
                // leaving an hour below 24. For 40 hours there is one pass: dayWeek 2 and hourWeek
                // 16, so the result is 2001-01-02 16:00. A total under 24 skips the loop and keeps
                // day 1.
                while (hourWeek >= 24) {
                    dayWeek++;
                    hourWeek -= 24;
                }
                // January has 31 days, so totals up to 743 hours fit: 30 passes give 2001-01-31
                // 23:00. A total of 744 or more, or a negative total, makes the DateTime
                // constructor throw, and weekTimeToWork keeps today's date.
                weekTimeToWork = new DateTime(2001, 1, dayWeek, hourWeek, 0, 0);
            } catch (Exception) {
                
            }


            // The monthly minimum uses the same encoding as the weekly one. For example, 160 hours
            // takes six passes, leaving dayMonth 7 and hourMonth 16, which gives 2001-01-07 16:00.
            int dayMonth;
            int hourMonth;
            DateTime monthTimeToWork = DateTime.Now.Date;
            try {
                dayMonth = 1;
                hourMonth = Convert.ToInt32(ASPxSpinEditMinMonthWorkHours.Value);
                while (hourMonth >= 24) {
                    dayMonth++;
                    hourMonth -= 24;
                }
                // The same 743-hour ceiling applies. Beyond it, or for a negative value,
                // monthTimeToWork keeps today's date and that value is saved as it is.
                monthTimeToWork = new DateTime(2001, 1, dayMonth, hourMonth, 0, 0);
            } catch (Exception) {

            }

            //Tolerâncias
            DateTime tolBeforeEntry = new DateTime();
            DateTime tolAfterEntry = new DateTime();
            DateTime tolBeforeOut = new DateTime();
            DateTime tolAfterOut = new DateTime();


            // All four tolerances stay DateTime.MinValue (0001-01-01 00:00) when the plan is
            // without hours. That value is what the save call receives for them.
            if (!withoutH) {
                try {
                    // Each tolerance box is parsed on its own. A bad box leaves only that value at
                    // MinValue, while the boxes that parse carry today's date, like the entry and
                    // exit hours.
                    tolBeforeEntry = Convert.ToDateTime(ASPxTextBoxTolBeforeEntry.Text.ToString() + ":00");
                } catch (Exception) {
                }
                try {
                    tolAfterEntry = Convert.ToDateTime(ASPxTextBoxTolAfterEntry.Text.ToString() + ":00");
                } catch (Exception) {
                }


                // The exit-side tolerances follow the same pattern. A failure in one does not stop
                // the other from being parsed.
                try {
                    tolBeforeOut = Convert.ToDateTime(ASPxTextBoxTolBeforeOut.Text.ToString() + ":00");
                } catch (Exception) {
                }
                try {
                    tolAfterOut = Convert.ToDateTime(ASPxTextBoxAfterOut.Text.ToString() + ":00");
                } catch (Exception) {
                }
            }

            // Both "0" and "-1" mean there is no existing plan, so they lead to the create branch.
            // Any other id is treated as an edit of that plan.
            if (idSchedule != "0" && idSchedule != "-1") {
                // Each list starts empty and grows by one ChangedField line for every field that
                // differs. If nothing differs, the audit text is just the DailyPlanChanged heading
                // followed by a space.
                string oldValPT;
                string oldValES;
                string oldValFR;
                string oldValEN;

                String estringPT = null;
                String estringEN = null;
                String estringFR = null;
                String estringES = null;

                oldValPT = "";
                oldValEN = "";
                oldValFR = "";
                oldValES = "";

                // culture selects the language in which Rm_GetString returns both the ChangedField
                // template and the field label. The block below runs once more for each of EN, FR
                // and ES, changing only this variable and the target string.
                String culture = "PT";
                // Every comparison reads the first row of dtTemp as the stored plan being edited.
                // On an empty table, Rows[0] throws before anything is written. ChangedField is
                // filled as {0} field label, {1} stored value, {2} form value.
                if (!dtTemp.Rows[0]["name"].ToString().Equals(name))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("Name", culture), dtTemp.Rows[0]["name"].ToString(), name));
                // Code and abbreviation are compared as exact, case-sensitive strings, so a change
                // in letter case alone is recorded.
                if (!dtTemp.Rows[0]["code"].ToString().Equals(ASPxTextBoxCode.Text))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("Code", culture), dtTemp.Rows[0]["code"].ToString(), ASPxTextBoxCode.Text));
                if (!dtTemp.Rows[0]["abbreviation"].ToString().Equals(ASPxTextBoxAbrev.Text))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("Abbreviation", culture), dtTemp.Rows[0]["abbreviation"].ToString(), ASPxTextBoxAbrev.Text));
                // Times are compared as text: the stored value is formatted "HH:mm" and matched
                // exactly against the box text. A box holding 8:00 therefore counts as a change
                // from a stored 08:00.
                if (!(Convert.ToDateTime(dtTemp.Rows[0]["hourToChangeDay"]).ToString("HH:mm") == ASPxTextBoxHourChangeDay.Text))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("TheDayShiftTime", culture), Convert.ToDateTime(dtTemp.Rows[0]["hourToChangeDay"]).ToString("HH:mm"), ASPxTextBoxHourChangeDay.Text));
                // The work-hours box is compared as typed. This is not the dayHours value built
                // above, so a box that failed to parse still shows its text in the audit.
                if (!(Convert.ToDateTime(dtTemp.Rows[0]["minWorkHours"]).ToString("HH:mm") == ASPxTextBoxWorkHours.Text))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("WorkHours", culture), Convert.ToDateTime(dtTemp.Rows[0]["minWorkHours"]).ToString("HH:mm"), ASPxTextBoxWorkHours.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["entryHour"]).ToString("HH:mm").Equals(ASPxTexTBoxEntryHour.Text))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("EntryHour", culture), Convert.ToDateTime(dtTemp.Rows[0]["entryHour"]).ToString("HH:mm"), ASPxTexTBoxEntryHour.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["exitHour"]).ToString("HH:mm").Equals(ASPxTextBoxOutHour.Text))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ExitHour", culture), Convert.ToDateTime(dtTemp.Rows[0]["exitHour"]).ToString("HH:mm"), ASPxTextBoxOutHour.Text));
                // The four tolerance checks run even when the plan is without hours. The form text
                // is compared even though MinValue is what gets saved in that case.
                if (!Convert.ToDateTime(dtTemp.Rows[0]["startEntryHour"]).ToString("HH:mm").Equals(ASPxTextBoxTolBeforeEntry.Text))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceBeforeIn", culture), Convert.ToDateTime(dtTemp.Rows[0]["startEntryHour"]).ToString("HH:mm"), ASPxTextBoxTolBeforeEntry.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["stopEntryHour"]).ToString("HH:mm").Equals(ASPxTextBoxTolAfterEntry.Text))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceAfterIn", culture), Convert.ToDateTime(dtTemp.Rows[0]["stopEntryHour"]).ToString("HH:mm"), ASPxTextBoxTolAfterEntry.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["startExitHour"]).ToString("HH:mm").Equals(ASPxTextBoxTolBeforeOut.Text))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceBeforeOut", culture), Convert.ToDateTime(dtTemp.Rows[0]["startExitHour"]).ToString("HH:mm"), ASPxTextBoxTolBeforeOut.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["stopExitHour"]).ToString("HH:mm").Equals(ASPxTextBoxAfterOut.Text))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceAfterOut", culture), Convert.ToDateTime(dtTemp.Rows[0]["stopExitHour"]).ToString("HH:mm"), ASPxTextBoxAfterOut.Text));
                // Employee counts are compared as strings: the stored number's ToString against
                // the box text. A leading zero or a space counts as a change.
                if (dtTemp.Rows[0]["minEmpQuant"].ToString() != ASPxTextBoxMinFunc.Text)
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("MinimumOfEmployees", culture), dtTemp.Rows[0]["minEmpQuant"].ToString(), ASPxTextBoxMinFunc.Text));
                if (dtTemp.Rows[0]["maxEmpQuant"].ToString() != ASPxTextBoxMaxFunc.Text)
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("MaximumOfEmployees", culture), dtTemp.Rows[0]["maxEmpQuant"].ToString(), ASPxTextBoxMaxFunc.Text));
                // Checkbox states are compared as booleans but printed through String.Format, so
                // they appear as True or False in every language's audit text.
                if (ASPxCheckBoxWithoutH.Checked != Convert.ToBoolean(dtTemp.Rows[0]["isento"]))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ExemptOfSchedule", culture), Convert.ToBoolean(dtTemp.Rows[0]["isento"]), ASPxCheckBoxWithoutH.Checked));
                // Colors compare the display text of the selected item. If SelectedItem is null,
                // reading its Text throws, and the whole click fails before any audit entry is
                // written.
                if (ASPxComboBoxColor.SelectedItem.Text != dtTemp.Rows[0]["color"].ToString())
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("TimeColor", culture), dtTemp.Rows[0]["color"].ToString(), ASPxComboBoxColor.SelectedItem.Text));
                if (ASPxComboBoxTextColor.SelectedItem.Text != dtTemp.Rows[0]["textColor"].ToString())
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("TextColor", culture), dtTemp.Rows[0]["textColor"].ToString(), ASPxComboBoxTextColor.SelectedItem.Text));
                // Convert.ToBoolean on these columns accepts stored booleans. A DBNull in any of
                // them throws InvalidCastException here.
                if (ASPxCheckBoxAtive.Checked != Convert.ToBoolean(dtTemp.Rows[0]["enabled"]))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ActiveM", culture), Convert.ToBoolean(dtTemp.Rows[0]["enabled"]), ASPxCheckBoxAtive.Checked));
                if (ASPxCheckBoxAvailableToAll.Checked != Convert.ToBoolean(dtTemp.Rows[0]["availableToAllDepartments"]))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("availableToAllDepartments", culture), Convert.ToBoolean(dtTemp.Rows[0]["availableToAllDepartments"]), ASPxCheckBoxAvailableToAll.Checked));
                if (ASPxCheckBoxIsentWeek.Checked != Convert.ToBoolean(dtTemp.Rows[0]["weekSchedule"]))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ExemptOfWeeklySchedule", culture), Convert.ToBoolean(dtTemp.Rows[0]["weekSchedule"]), ASPxCheckBoxIsentWeek.Checked));
                if (ASPxCheckBoxPreviousDay.Checked != Convert.ToBoolean(dtTemp.Rows[0]["startPreviousDay"]))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("Daybefore", culture), Convert.ToBoolean(dtTemp.Rows[0]["startPreviousDay"]), ASPxCheckBoxPreviousDay.Checked));
                if (ASPxCheckBoxIgnorePause.Checked != Convert.ToBoolean(dtTemp.Rows[0]["ignoreBreakHours"]))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("IgnoreBreakHours", culture), Convert.ToBoolean(dtTemp.Rows[0]["ignoreBreakHours"]), ASPxCheckBoxIgnorePause.Checked));
                // Weekly hours compare the packed 2001 DateTime built above with the stored
                // DateTime. Both must use the same day-plus-hour encoding to count as unchanged,
                // and the audit prints both in DateTime's default format.
                if (weekTimeToWork != Convert.ToDateTime(dtTemp.Rows[0]["minWeekWorkHours"]))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("WeeklyWorkingHours", culture), Convert.ToDateTime(dtTemp.Rows[0]["minWeekWorkHours"]), weekTimeToWork ));
                // For the time-edit controls, the Text is matched against "HH:mm", but the value
                // saved later is the control's DateTime property, not its Text.
                if (ASPxTimeEditPauseTime.Text != Convert.ToDateTime(dtTemp.Rows[0]["isentoBreakTime"]).ToString("HH:mm"))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("PauseIsentTime", culture), Convert.ToDateTime(dtTemp.Rows[0]["isentoBreakTime"]).ToString("HH:mm"), ASPxTimeEditPauseTime.Text));
                if (ASPxTimeEditToleranceWeekIsento.Text != Convert.ToDateTime(dtTemp.Rows[0]["toleranceWeekIsento"]).ToString("HH:mm"))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceWeekIsento", culture), Convert.ToDateTime(dtTemp.Rows[0]["toleranceWeekIsento"]).ToString("HH:mm"), ASPxTimeEditToleranceWeekIsento.Text));
                // The two fixed-period flags and their four start and stop times are each compared
                // on their own. A period's times are logged even when its flag is off.
                if (ASPxCheckBoxFirstPeriod.Checked != Convert.ToBoolean(dtTemp.Rows[0]["fixed1"]))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriod", culture), Convert.ToBoolean(dtTemp.Rows[0]["fixed1"]), ASPxCheckBoxFirstPeriod.Checked));
                if (ASPxCheckBoxSecondPeriod.Checked != Convert.ToBoolean(dtTemp.Rows[0]["fixed2"]))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriod2", culture), Convert.ToBoolean(dtTemp.Rows[0]["fixed2"]), ASPxCheckBoxSecondPeriod.Checked));
                if (ASPxTimeEditFirstDateFixed.Text != Convert.ToDateTime(dtTemp.Rows[0]["fixedStart1"]).ToString("HH:mm"))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriodBegin", culture), Convert.ToDateTime(dtTemp.Rows[0]["fixedStart1"]).ToString("HH:mm"), ASPxTimeEditFirstDateFixed.Text));
                if (ASPxTimeEditSecondDateFixed.Text != Convert.ToDateTime(dtTemp.Rows[0]["fixedStop1"]).ToString("HH:mm"))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriodEnd", culture), Convert.ToDateTime(dtTemp.Rows[0]["fixedStop1"]).ToString("HH:mm"), ASPxTimeEditSecondDateFixed.Text));
                if (ASPxTimeEditSecondDateInitFixed.Text != Convert.ToDateTime(dtTemp.Rows[0]["fixedStart2"]).ToString("HH:mm"))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriod2Begin", culture), Convert.ToDateTime(dtTemp.Rows[0]["fixedStart2"]).ToString("HH:mm"), ASPxTimeEditSecondDateInitFixed.Text));
                if (ASPxTimeEditSecondDateEndFixed.Text != Convert.ToDateTime(dtTemp.Rows[0]["fixedStop2"]).ToString("HH:mm"))
                    oldValPT += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriod2End", culture), Convert.ToDateTime(dtTemp.Rows[0]["fixedStop2"]).ToString("HH:mm"), ASPxTimeEditSecondDateEndFixed.Text));
                // The PT audit text is complete at this point. Fields that are saved but have no
                // comparison here, such as the monthly settings, rest flags, night-hours flag and
                // the ASPxTextBoxNotDiscount value, never show up in any of the four texts.
                estringPT = string.Format(Rm_GetString("DailyPlanChanged", culture) + " " + oldValPT);
                // EN ------------------------------------------------------------------------------------------------------------
                culture = "EN";
                // Same checks in the same order as the PT block, so the four audit texts list the
                // same fields. A new compared field has to be added to all four blocks.
                if (!dtTemp.Rows[0]["name"].ToString().Equals(name))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("Name", culture), dtTemp.Rows[0]["name"].ToString(), name));
                if (!dtTemp.Rows[0]["code"].ToString().Equals(ASPxTextBoxCode.Text))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("Code", culture), dtTemp.Rows[0]["code"].ToString(), ASPxTextBoxCode.Text));
                if (!dtTemp.Rows[0]["abbreviation"].ToString().Equals(ASPxTextBoxAbrev.Text))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("Abbreviation", culture), dtTemp.Rows[0]["abbreviation"].ToString(), ASPxTextBoxAbrev.Text));
                if (!(Convert.ToDateTime(dtTemp.Rows[0]["hourToChangeDay"]).ToString("HH:mm") == ASPxTextBoxHourChangeDay.Text))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("TheDayShiftTime", culture), Convert.ToDateTime(dtTemp.Rows[0]["hourToChangeDay"]).ToString("HH:mm"), ASPxTextBoxHourChangeDay.Text));
                if (!(Convert.ToDateTime(dtTemp.Rows[0]["minWorkHours"]).ToString("HH:mm") == ASPxTextBoxWorkHours.Text))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("WorkHours", culture), Convert.ToDateTime(dtTemp.Rows[0]["minWorkHours"]).ToString("HH:mm"), ASPxTextBoxWorkHours.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["entryHour"]).ToString("HH:mm").Equals(ASPxTexTBoxEntryHour.Text))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("EntryHour", culture), Convert.ToDateTime(dtTemp.Rows[0]["entryHour"]).ToString("HH:mm"), ASPxTexTBoxEntryHour.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["exitHour"]).ToString("HH:mm").Equals(ASPxTextBoxOutHour.Text))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ExitHour", culture), Convert.ToDateTime(dtTemp.Rows[0]["exitHour"]).ToString("HH:mm"), ASPxTextBoxOutHour.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["startEntryHour"]).ToString("HH:mm").Equals(ASPxTextBoxTolBeforeEntry.Text))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceBeforeIn", culture), Convert.ToDateTime(dtTemp.Rows[0]["startEntryHour"]).ToString("HH:mm"), ASPxTextBoxTolBeforeEntry.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["stopEntryHour"]).ToString("HH:mm").Equals(ASPxTextBoxTolAfterEntry.Text))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceAfterIn", culture), Convert.ToDateTime(dtTemp.Rows[0]["stopEntryHour"]).ToString("HH:mm"), ASPxTextBoxTolAfterEntry.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["startExitHour"]).ToString("HH:mm").Equals(ASPxTextBoxTolBeforeOut.Text))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceBeforeOut", culture), Convert.ToDateTime(dtTemp.Rows[0]["startExitHour"]).ToString("HH:mm"), ASPxTextBoxTolBeforeOut.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["stopExitHour"]).ToString("HH:mm").Equals(ASPxTextBoxAfterOut.Text))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceAfterOut", culture), Convert.ToDateTime(dtTemp.Rows[0]["stopExitHour"]).ToString("HH:mm"), ASPxTextBoxAfterOut.Text));
                if (dtTemp.Rows[0]["minEmpQuant"].ToString() != ASPxTextBoxMinFunc.Text)
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("MinimumOfEmployees", culture), dtTemp.Rows[0]["minEmpQuant"].ToString(), ASPxTextBoxMinFunc.Text));
                if (dtTemp.Rows[0]["maxEmpQuant"].ToString() != ASPxTextBoxMaxFunc.Text)
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("MaximumOfEmployees", culture), dtTemp.Rows[0]["maxEmpQuant"].ToString(), ASPxTextBoxMaxFunc.Text));
                if (ASPxCheckBoxWithoutH.Checked != Convert.ToBoolean(dtTemp.Rows[0]["isento"]))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ExemptOfSchedule", culture), Convert.ToBoolean(dtTemp.Rows[0]["isento"]), ASPxCheckBoxWithoutH.Checked));
                if (ASPxComboBoxColor.SelectedItem.Text != dtTemp.Rows[0]["color"].ToString())
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("TimeColor", culture), dtTemp.Rows[0]["color"].ToString(), ASPxComboBoxColor.SelectedItem.Text));
                if (ASPxComboBoxTextColor.SelectedItem.Text != dtTemp.Rows[0]["textColor"].ToString())
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("TextColor", culture), dtTemp.Rows[0]["textColor"].ToString(), ASPxComboBoxTextColor.SelectedItem.Text));
                if (ASPxCheckBoxAtive.Checked != Convert.ToBoolean(dtTemp.Rows[0]["enabled"]))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ActiveM", culture), Convert.ToBoolean(dtTemp.Rows[0]["enabled"]), ASPxCheckBoxAtive.Checked));
                if (ASPxCheckBoxAvailableToAll.Checked != Convert.ToBoolean(dtTemp.Rows[0]["availableToAllDepartments"]))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("availableToAllDepartments", culture), Convert.ToBoolean(dtTemp.Rows[0]["availableToAllDepartments"]), ASPxCheckBoxAvailableToAll.Checked));
                if (ASPxCheckBoxIsentWeek.Checked != Convert.ToBoolean(dtTemp.Rows[0]["weekSchedule"]))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ExemptOfWeeklySchedule", culture), Convert.ToBoolean(dtTemp.Rows[0]["weekSchedule"]), ASPxCheckBoxIsentWeek.Checked));
                if (ASPxCheckBoxPreviousDay.Checked != Convert.ToBoolean(dtTemp.Rows[0]["startPreviousDay"]))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("Daybefore", culture), Convert.ToBoolean(dtTemp.Rows[0]["startPreviousDay"]), ASPxCheckBoxPreviousDay.Checked));
                if (ASPxCheckBoxIgnorePause.Checked != Convert.ToBoolean(dtTemp.Rows[0]["ignoreBreakHours"]))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("IgnoreBreakHours", culture), Convert.ToBoolean(dtTemp.Rows[0]["ignoreBreakHours"]), ASPxCheckBoxIgnorePause.Checked));
                // weekTimeToWork here is the value rebuilt from the spin edit, so its printed form
                // follows DateTime's default format rather than the HH:mm used for the other
                // times.
                if (weekTimeToWork != Convert.ToDateTime(dtTemp.Rows[0]["minWeekWorkHours"]))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("WeeklyWorkingHours", culture), Convert.ToDateTime(dtTemp.Rows[0]["minWeekWorkHours"]), weekTimeToWork ));
                if (ASPxTimeEditPauseTime.Text != Convert.ToDateTime(dtTemp.Rows[0]["isentoBreakTime"]).ToString("HH:mm"))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("PauseIsentTime", culture), Convert.ToDateTime(dtTemp.Rows[0]["isentoBreakTime"]).ToString("HH:mm"), ASPxTimeEditPauseTime.Text));
                if (ASPxTimeEditToleranceWeekIsento.Text != Convert.ToDateTime(dtTemp.Rows[0]["toleranceWeekIsento"]).ToString("HH:mm"))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceWeekIsento", culture), Convert.ToDateTime(dtTemp.Rows[0]["toleranceWeekIsento"]).ToString("HH:mm"), ASPxTimeEditToleranceWeekIsento.Text));
                if (ASPxCheckBoxFirstPeriod.Checked != Convert.ToBoolean(dtTemp.Rows[0]["fixed1"]))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriod", culture), Convert.ToBoolean(dtTemp.Rows[0]["fixed1"]), ASPxCheckBoxFirstPeriod.Checked));
                if (ASPxCheckBoxSecondPeriod.Checked != Convert.ToBoolean(dtTemp.Rows[0]["fixed2"]))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriod2", culture), Convert.ToBoolean(dtTemp.Rows[0]["fixed2"]), ASPxCheckBoxSecondPeriod.Checked));
                if (ASPxTimeEditFirstDateFixed.Text != Convert.ToDateTime(dtTemp.Rows[0]["fixedStart1"]).ToString("HH:mm"))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriodBegin", culture), Convert.ToDateTime(dtTemp.Rows[0]["fixedStart1"]).ToString("HH:mm"), ASPxTimeEditFirstDateFixed.Text));
                if (ASPxTimeEditSecondDateFixed.Text != Convert.ToDateTime(dtTemp.Rows[0]["fixedStop1"]).ToString("HH:mm"))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriodEnd", culture), Convert.ToDateTime(dtTemp.Rows[0]["fixedStop1"]).ToString("HH:mm"), ASPxTimeEditSecondDateFixed.Text));
                if (ASPxTimeEditSecondDateInitFixed.Text != Convert.ToDateTime(dtTemp.Rows[0]["fixedStart2"]).ToString("HH:mm"))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriod2Begin", culture), Convert.ToDateTime(dtTemp.Rows[0]["fixedStart2"]).ToString("HH:mm"), ASPxTimeEditSecondDateInitFixed.Text));
                if (ASPxTimeEditSecondDateEndFixed.Text != Convert.ToDateTime(dtTemp.Rows[0]["fixedStop2"]).ToString("HH:mm"))
                    oldValEN += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriod2End", culture), Convert.ToDateTime(dtTemp.Rows[0]["fixedStop2"]).ToString("HH:mm"), ASPxTimeEditSecondDateEndFixed.Text));
                // Only the language of the heading, template and labels differs from estringPT;
                // the old and new values are the same strings.
                estringEN = string.Format(Rm_GetString("DailyPlanChanged", culture) + " " + oldValEN);
                // FR ------------------------------------------------------------------------------------------------------------
                culture = "FR";
                // The French pass reads dtTemp and the controls again instead of reusing the
                // earlier results. All four passes see the same values because nothing changes
                // between them.
                if (!dtTemp.Rows[0]["name"].ToString().Equals(name))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("Name", culture), dtTemp.Rows[0]["name"].ToString(), name));
                if (!dtTemp.Rows[0]["code"].ToString().Equals(ASPxTextBoxCode.Text))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("Code", culture), dtTemp.Rows[0]["code"].ToString(), ASPxTextBoxCode.Text));
                if (!dtTemp.Rows[0]["abbreviation"].ToString().Equals(ASPxTextBoxAbrev.Text))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("Abbreviation", culture), dtTemp.Rows[0]["abbreviation"].ToString(), ASPxTextBoxAbrev.Text));
                if (!(Convert.ToDateTime(dtTemp.Rows[0]["hourToChangeDay"]).ToString("HH:mm") == ASPxTextBoxHourChangeDay.Text))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("TheDayShiftTime", culture), Convert.ToDateTime(dtTemp.Rows[0]["hourToChangeDay"]).ToString("HH:mm"), ASPxTextBoxHourChangeDay.Text));
                if (!(Convert.ToDateTime(dtTemp.Rows[0]["minWorkHours"]).ToString("HH:mm") == ASPxTextBoxWorkHours.Text))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("WorkHours", culture), Convert.ToDateTime(dtTemp.Rows[0]["minWorkHours"]).ToString("HH:mm"), ASPxTextBoxWorkHours.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["entryHour"]).ToString("HH:mm").Equals(ASPxTexTBoxEntryHour.Text))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("EntryHour", culture), Convert.ToDateTime(dtTemp.Rows[0]["entryHour"]).ToString("HH:mm"), ASPxTexTBoxEntryHour.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["exitHour"]).ToString("HH:mm").Equals(ASPxTextBoxOutHour.Text))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ExitHour", culture), Convert.ToDateTime(dtTemp.Rows[0]["exitHour"]).ToString("HH:mm"), ASPxTextBoxOutHour.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["startEntryHour"]).ToString("HH:mm").Equals(ASPxTextBoxTolBeforeEntry.Text))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceBeforeIn", culture), Convert.ToDateTime(dtTemp.Rows[0]["startEntryHour"]).ToString("HH:mm"), ASPxTextBoxTolBeforeEntry.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["stopEntryHour"]).ToString("HH:mm").Equals(ASPxTextBoxTolAfterEntry.Text))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceAfterIn", culture), Convert.ToDateTime(dtTemp.Rows[0]["stopEntryHour"]).ToString("HH:mm"), ASPxTextBoxTolAfterEntry.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["startExitHour"]).ToString("HH:mm").Equals(ASPxTextBoxTolBeforeOut.Text))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceBeforeOut", culture), Convert.ToDateTime(dtTemp.Rows[0]["startExitHour"]).ToString("HH:mm"), ASPxTextBoxTolBeforeOut.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["stopExitHour"]).ToString("HH:mm").Equals(ASPxTextBoxAfterOut.Text))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceAfterOut", culture), Convert.ToDateTime(dtTemp.Rows[0]["stopExitHour"]).ToString("HH:mm"), ASPxTextBoxAfterOut.Text));
                if (dtTemp.Rows[0]["minEmpQuant"].ToString() != ASPxTextBoxMinFunc.Text)
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("MinimumOfEmployees", culture), dtTemp.Rows[0]["minEmpQuant"].ToString(), ASPxTextBoxMinFunc.Text));
                if (dtTemp.Rows[0]["maxEmpQuant"].ToString() != ASPxTextBoxMaxFunc.Text)
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("MaximumOfEmployees", culture), dtTemp.Rows[0]["maxEmpQuant"].ToString(), ASPxTextBoxMaxFunc.Text));
                if (ASPxCheckBoxWithoutH.Checked != Convert.ToBoolean(dtTemp.Rows[0]["isento"]))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ExemptOfSchedule", culture), Convert.ToBoolean(dtTemp.Rows[0]["isento"]), ASPxCheckBoxWithoutH.Checked));
                if (ASPxComboBoxColor.SelectedItem.Text != dtTemp.Rows[0]["color"].ToString())
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("TimeColor", culture), dtTemp.Rows[0]["color"].ToString(), ASPxComboBoxColor.SelectedItem.Text));
                if (ASPxComboBoxTextColor.SelectedItem.Text != dtTemp.Rows[0]["textColor"].ToString())
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("TextColor", culture), dtTemp.Rows[0]["textColor"].ToString(), ASPxComboBoxTextColor.SelectedItem.Text));
                if (ASPxCheckBoxAtive.Checked != Convert.ToBoolean(dtTemp.Rows[0]["enabled"]))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ActiveM", culture), Convert.ToBoolean(dtTemp.Rows[0]["enabled"]), ASPxCheckBoxAtive.Checked));
                if (ASPxCheckBoxAvailableToAll.Checked != Convert.ToBoolean(dtTemp.Rows[0]["availableToAllDepartments"]))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("availableToAllDepartments", culture), Convert.ToBoolean(dtTemp.Rows[0]["availableToAllDepartments"]), ASPxCheckBoxAvailableToAll.Checked));
                if (ASPxCheckBoxIsentWeek.Checked != Convert.ToBoolean(dtTemp.Rows[0]["weekSchedule"]))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ExemptOfWeeklySchedule", culture), Convert.ToBoolean(dtTemp.Rows[0]["weekSchedule"]), ASPxCheckBoxIsentWeek.Checked));
                if (ASPxCheckBoxPreviousDay.Checked != Convert.ToBoolean(dtTemp.Rows[0]["startPreviousDay"]))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("Daybefore", culture), Convert.ToBoolean(dtTemp.Rows[0]["startPreviousDay"]), ASPxCheckBoxPreviousDay.Checked));
                if (ASPxCheckBoxIgnorePause.Checked != Convert.ToBoolean(dtTemp.Rows[0]["ignoreBreakHours"]))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("IgnoreBreakHours", culture), Convert.ToBoolean(dtTemp.Rows[0]["ignoreBreakHours"]), ASPxCheckBoxIgnorePause.Checked));
                if (weekTimeToWork != Convert.ToDateTime(dtTemp.Rows[0]["minWeekWorkHours"]))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("WeeklyWorkingHours", culture), Convert.ToDateTime(dtTemp.Rows[0]["minWeekWorkHours"]), weekTimeToWork ));
                if (ASPxTimeEditPauseTime.Text != Convert.ToDateTime(dtTemp.Rows[0]["isentoBreakTime"]).ToString("HH:mm"))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("PauseIsentTime", culture), Convert.ToDateTime(dtTemp.Rows[0]["isentoBreakTime"]).ToString("HH:mm"), ASPxTimeEditPauseTime.Text));
                if (ASPxTimeEditToleranceWeekIsento.Text != Convert.ToDateTime(dtTemp.Rows[0]["toleranceWeekIsento"]).ToString("HH:mm"))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceWeekIsento", culture), Convert.ToDateTime(dtTemp.Rows[0]["toleranceWeekIsento"]).ToString("HH:mm"), ASPxTimeEditToleranceWeekIsento.Text));
                if (ASPxCheckBoxFirstPeriod.Checked != Convert.ToBoolean(dtTemp.Rows[0]["fixed1"]))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriod", culture), Convert.ToBoolean(dtTemp.Rows[0]["fixed1"]), ASPxCheckBoxFirstPeriod.Checked));
                if (ASPxCheckBoxSecondPeriod.Checked != Convert.ToBoolean(dtTemp.Rows[0]["fixed2"]))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriod2", culture), Convert.ToBoolean(dtTemp.Rows[0]["fixed2"]), ASPxCheckBoxSecondPeriod.Checked));
                if (ASPxTimeEditFirstDateFixed.Text != Convert.ToDateTime(dtTemp.Rows[0]["fixedStart1"]).ToString("HH:mm"))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriodBegin", culture), Convert.ToDateTime(dtTemp.Rows[0]["fixedStart1"]).ToString("HH:mm"), ASPxTimeEditFirstDateFixed.Text));
                if (ASPxTimeEditSecondDateFixed.Text != Convert.ToDateTime(dtTemp.Rows[0]["fixedStop1"]).ToString("HH:mm"))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriodEnd", culture), Convert.ToDateTime(dtTemp.Rows[0]["fixedStop1"]).ToString("HH:mm"), ASPxTimeEditSecondDateFixed.Text));
                if (ASPxTimeEditSecondDateInitFixed.Text != Convert.ToDateTime(dtTemp.Rows[0]["fixedStart2"]).ToString("HH:mm"))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriod2Begin", culture), Convert.ToDateTime(dtTemp.Rows[0]["fixedStart2"]).ToString("HH:mm"), ASPxTimeEditSecondDateInitFixed.Text));
                if (ASPxTimeEditSecondDateEndFixed.Text != Convert.ToDateTime(dtTemp.Rows[0]["fixedStop2"]).ToString("HH:mm"))
                    oldValFR += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriod2End", culture), Convert.ToDateTime(dtTemp.Rows[0]["fixedStop2"]).ToString("HH:mm"), ASPxTimeEditSecondDateEndFixed.Text));
              // Built like the other languages. The field lines are joined with no separator
              // beyond whatever the ChangedField template itself contains.
              estringFR = string.Format(Rm_GetString("DailyPlanChanged", culture) + " " + oldValFR); 
                //ES -------------------------------------------------------------------------------------------------------
                culture = "ES";
                // Last of the four passes. After it, every audit string has been built and nothing
                // has been stored yet.
                if (!dtTemp.Rows[0]["name"].ToString().Equals(name))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("Name", culture), dtTemp.Rows[0]["name"].ToString(), name));
                if (!dtTemp.Rows[0]["code"].ToString().Equals(ASPxTextBoxCode.Text))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("Code", culture), dtTemp.Rows[0]["code"].ToString(), ASPxTextBoxCode.Text));
                if (!dtTemp.Rows[0]["abbreviation"].ToString().Equals(ASPxTextBoxAbrev.Text))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("Abbreviation", culture), dtTemp.Rows[0]["abbreviation"].ToString(), ASPxTextBoxAbrev.Text));
                if (!(Convert.ToDateTime(dtTemp.Rows[0]["hourToChangeDay"]).ToString("HH:mm") == ASPxTextBoxHourChangeDay.Text))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("TheDayShiftTime", culture), Convert.ToDateTime(dtTemp.Rows[0]["hourToChangeDay"]).ToString("HH:mm"), ASPxTextBoxHourChangeDay.Text));
                if (!(Convert.ToDateTime(dtTemp.Rows[0]["minWorkHours"]).ToString("HH:mm") == ASPxTextBoxWorkHours.Text))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("WorkHours", culture), Convert.ToDateTime(dtTemp.Rows[0]["minWorkHours"]).ToString("HH:mm"), ASPxTextBoxWorkHours.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["entryHour"]).ToString("HH:mm").Equals(ASPxTexTBoxEntryHour.Text))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("EntryHour", culture), Convert.ToDateTime(dtTemp.Rows[0]["entryHour"]).ToString("HH:mm"), ASPxTexTBoxEntryHour.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["exitHour"]).ToString("HH:mm").Equals(ASPxTextBoxOutHour.Text))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ExitHour", culture), Convert.ToDateTime(dtTemp.Rows[0]["exitHour"]).ToString("HH:mm"), ASPxTextBoxOutHour.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["startEntryHour"]).ToString("HH:mm").Equals(ASPxTextBoxTolBeforeEntry.Text))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceBeforeIn", culture), Convert.ToDateTime(dtTemp.Rows[0]["startEntryHour"]).ToString("HH:mm"), ASPxTextBoxTolBeforeEntry.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["stopEntryHour"]).ToString("HH:mm").Equals(ASPxTextBoxTolAfterEntry.Text))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceAfterIn", culture), Convert.ToDateTime(dtTemp.Rows[0]["stopEntryHour"]).ToString("HH:mm"), ASPxTextBoxTolAfterEntry.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["startExitHour"]).ToString("HH:mm").Equals(ASPxTextBoxTolBeforeOut.Text))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceBeforeOut", culture), Convert.ToDateTime(dtTemp.Rows[0]["startExitHour"]).ToString("HH:mm"), ASPxTextBoxTolBeforeOut.Text));
                if (!Convert.ToDateTime(dtTemp.Rows[0]["stopExitHour"]).ToString("HH:mm").Equals(ASPxTextBoxAfterOut.Text))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceAfterOut", culture), Convert.ToDateTime(dtTemp.Rows[0]["stopExitHour"]).ToString("HH:mm"), ASPxTextBoxAfterOut.Text));
                if (dtTemp.Rows[0]["minEmpQuant"].ToString() != ASPxTextBoxMinFunc.Text)
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("MinimumOfEmployees", culture), dtTemp.Rows[0]["minEmpQuant"].ToString(), ASPxTextBoxMinFunc.Text));
                if (dtTemp.Rows[0]["maxEmpQuant"].ToString() != ASPxTextBoxMaxFunc.Text)
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("MaximumOfEmployees", culture), dtTemp.Rows[0]["maxEmpQuant"].ToString(), ASPxTextBoxMaxFunc.Text));
                if (ASPxCheckBoxWithoutH.Checked != Convert.ToBoolean(dtTemp.Rows[0]["isento"]))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ExemptOfSchedule", culture), Convert.ToBoolean(dtTemp.Rows[0]["isento"]), ASPxCheckBoxWithoutH.Checked));
                if (ASPxComboBoxColor.SelectedItem.Text != dtTemp.Rows[0]["color"].ToString())
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("TimeColor", culture), dtTemp.Rows[0]["color"].ToString(), ASPxComboBoxColor.SelectedItem.Text));
                if (ASPxComboBoxTextColor.SelectedItem.Text != dtTemp.Rows[0]["textColor"].ToString())
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("TextColor", culture), dtTemp.Rows[0]["textColor"].ToString(), ASPxComboBoxTextColor.SelectedItem.Text));
                if (ASPxCheckBoxAtive.Checked != Convert.ToBoolean(dtTemp.Rows[0]["enabled"]))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ActiveM", culture), Convert.ToBoolean(dtTemp.Rows[0]["enabled"]), ASPxCheckBoxAtive.Checked));
                if (ASPxCheckBoxAvailableToAll.Checked != Convert.ToBoolean(dtTemp.Rows[0]["availableToAllDepartments"]))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("availableToAllDepartments", culture), Convert.ToBoolean(dtTemp.Rows[0]["availableToAllDepartments"]), ASPxCheckBoxAvailableToAll.Checked));
                if (ASPxCheckBoxIsentWeek.Checked != Convert.ToBoolean(dtTemp.Rows[0]["weekSchedule"]))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ExemptOfWeeklySchedule", culture), Convert.ToBoolean(dtTemp.Rows[0]["weekSchedule"]), ASPxCheckBoxIsentWeek.Checked));
                if (ASPxCheckBoxPreviousDay.Checked != Convert.ToBoolean(dtTemp.Rows[0]["startPreviousDay"]))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("Daybefore", culture), Convert.ToBoolean(dtTemp.Rows[0]["startPreviousDay"]), ASPxCheckBoxPreviousDay.Checked));
                if (ASPxCheckBoxIgnorePause.Checked != Convert.ToBoolean(dtTemp.Rows[0]["ignoreBreakHours"]))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("IgnoreBreakHours", culture), Convert.ToBoolean(dtTemp.Rows[0]["ignoreBreakHours"]), ASPxCheckBoxIgnorePause.Checked));
                if (weekTimeToWork != Convert.ToDateTime(dtTemp.Rows[0]["minWeekWorkHours"]))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("WeeklyWorkingHours", culture), Convert.ToDateTime(dtTemp.Rows[0]["minWeekWorkHours"]), weekTimeToWork ));
                if (ASPxTimeEditPauseTime.Text != Convert.ToDateTime(dtTemp.Rows[0]["isentoBreakTime"]).ToString("HH:mm"))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("PauseIsentTime", culture), Convert.ToDateTime(dtTemp.Rows[0]["isentoBreakTime"]).ToString("HH:mm"), ASPxTimeEditPauseTime.Text));
                if (ASPxTimeEditToleranceWeekIsento.Text != Convert.ToDateTime(dtTemp.Rows[0]["toleranceWeekIsento"]).ToString("HH:mm"))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("ToleranceWeekIsento", culture), Convert.ToDateTime(dtTemp.Rows[0]["toleranceWeekIsento"]).ToString("HH:mm"), ASPxTimeEditToleranceWeekIsento.Text));
                if (ASPxCheckBoxFirstPeriod.Checked != Convert.ToBoolean(dtTemp.Rows[0]["fixed1"]))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriod", culture), Convert.ToBoolean(dtTemp.Rows[0]["fixed1"]), ASPxCheckBoxFirstPeriod.Checked));
                if (ASPxCheckBoxSecondPeriod.Checked != Convert.ToBoolean(dtTemp.Rows[0]["fixed2"]))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriod2", culture), Convert.ToBoolean(dtTemp.Rows[0]["fixed2"]), ASPxCheckBoxSecondPeriod.Checked));
                if (ASPxTimeEditFirstDateFixed.Text != Convert.ToDateTime(dtTemp.Rows[0]["fixedStart1"]).ToString("HH:mm"))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriodBegin", culture), Convert.ToDateTime(dtTemp.Rows[0]["fixedStart1"]).ToString("HH:mm"), ASPxTimeEditFirstDateFixed.Text));
                if (ASPxTimeEditSecondDateFixed.Text != Convert.ToDateTime(dtTemp.Rows[0]["fixedStop1"]).ToString("HH:mm"))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriodEnd", culture), Convert.ToDateTime(dtTemp.Rows[0]["fixedStop1"]).ToString("HH:mm"), ASPxTimeEditSecondDateFixed.Text));
                if (ASPxTimeEditSecondDateInitFixed.Text != Convert.ToDateTime(dtTemp.Rows[0]["fixedStart2"]).ToString("HH:mm"))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriod2Begin", culture), Convert.ToDateTime(dtTemp.Rows[0]["fixedStart2"]).ToString("HH:mm"), ASPxTimeEditSecondDateInitFixed.Text));
                if (ASPxTimeEditSecondDateEndFixed.Text != Convert.ToDateTime(dtTemp.Rows[0]["fixedStop2"]).ToString("HH:mm"))
                    oldValES += (string.Format(Rm_GetString("ChangedField", culture), Rm_GetString("FixPeriod2End", culture), Convert.ToDateTime(dtTemp.Rows[0]["fixedStop2"]).ToString("HH:mm"), ASPxTimeEditSecondDateEndFixed.Text));
                // All four texts are complete, but no database call has happened yet.
                estringES = string.Format(Rm_GetString("DailyPlanChanged", culture) + " " + oldValES);

                // The audit is written before UpdateSchedules runs, so it is recorded even if the
                // update returns -1 or an argument conversion throws. Note the argument order: PT,
                // EN, ES, then FR, with loggedIdUser and "Portal" as the source.
                TimeTrackLogic.Logic.Core.addSystemAudit(time.track.logic.Oids.oidSystemAuditTypeUpdate, estringPT, estringEN, estringES, estringFR, loggedIdUser, "Portal");

                // Any result other than -1 counts as success. The Convert.ToInt32 calls on the
                // employee counts and the Convert.ToDateTime on the ASPxTextBoxNotDiscount text
                // are outside any try, so bad text throws out of the handler. The argument list
                // matches addSchedules below except for the leading idSchedule.
                if (TimeTrackLogic.Logic.DbMethods.UpdateSchedules(idSchedule, name, dayHours, input, output, tolBeforeEntry, tolAfterEntry,
                    tolBeforeOut, tolAfterOut, withoutH, ASPxComboBoxColor.SelectedItem.Text.ToString(), Convert.ToInt32(ASPxTextBoxMinFunc.Text.ToString()), Convert.ToInt32(ASPxTextBoxMaxFunc.Text.ToString()),
                    ASPxTextBoxAbrev.Text, ASPxComboBoxTextColor.SelectedItem.Text.ToString(), ASPxCheckBoxIgnorePause.Checked, ASPxCheckBoxIsentWeek.Checked, weekTimeToWork, hourToChangeday, ASPxCheckBoxPreviousDay.Checked,
                    ASPxTextBoxCode.Text, ASPxTimeEditPauseTime.DateTime, ASPxCheckBoxFirstPeriod.Checked, ASPxTimeEditFirstDateFixed.DateTime, ASPxTimeEditSecondDateFixed.DateTime,
                    ASPxCheckBoxSecondPeriod.Checked, ASPxTimeEditSecondDateInitFixed.DateTime, ASPxTimeEditSecondDateEndFixed.DateTime,
                    Convert.ToDateTime(ASPxTextBoxNotDiscount.Text), ASPxCheckBoxAvailableToAll.Checked, ASPxCheckBoxAtive.Checked, ASPxCheckBoxRestWeek.Checked, ASPxCheckBoxRestRequired.Checked, ASPxTimeEditToleranceWeekIsento.DateTime, ASPxCheckBoxMonthIsento.Checked,
                    monthTimeToWork ,ASPxTimeEditToleranceMonthIsento.DateTime, ASPxCheckBoxCountAsNightHours.Checked) != -1) {

                    // When the plan is without hours, breaks are neither deleted nor re-added, so
                    // any breaks stored earlier for this plan stay as they were.
                    if (!withoutH) {
                        // Breaks are replaced as a whole: the stored ones are deleted first, then
                        // every row of sessionDataTableBreaks is inserted. The session table must
                        // therefore hold the full list. The delete call's result is not checked.
                        TimeTrackLogic.Logic.DbMethods.DelSchedulesBreaks(idSchedule);

                        // An empty sessionDataTableBreaks leaves the edited plan with no breaks,
                        // because the delete above has already run.
                        for (int i = 0; i < sessionDataTableBreaks.Rows.Count; i++) {
                            // The single "tolerance" column feeds all four tolerance parameters of
                            // each break. A "-1" result means the insert failed, and DBNull in a
                            // time or flag column makes the Convert calls throw.
                            if (TimeTrackLogic.Logic.DbMethods.addSchedulesBreaks(idSchedule, sessionDataTableBreaks.Rows[i]["breakType"].ToString(), Convert.ToDateTime(sessionDataTableBreaks.Rows[i]["duration"]),
                                Convert.ToDateTime(sessionDataTableBreaks.Rows[i]["exitHour"]), Convert.ToDateTime(sessionDataTableBreaks.Rows[i]["entryHour"]), Convert.ToDateTime(sessionDataTableBreaks.Rows[i]["tolerance"]),
                                Convert.ToDateTime(sessionDataTableBreaks.Rows[i]["tolerance"]), Convert.ToDateTime(sessionDataTableBreaks.Rows[i]["tolerance"]), Convert.ToDateTime(sessionDataTableBreaks.Rows[i]["tolerance"]),
                                Convert.ToBoolean(sessionDataTableBreaks.Rows[i]["countToRemoveLunchHour"]), Convert.ToBoolean(sessionDataTableBreaks.Rows[i]["proccessTimeAndMovs"])) == "-1"){

                                // Stopping at the first failed break leaves the plan updated and
                                // the earlier breaks inserted. The remaining rows are not added
                                // and departments are not saved.
                                ShowAlertBox(Resx.ErrorAddingBreak, "Error", "");

                                return;
                            }
                        }
                    }

                    // Departments are saved only after every break insert has succeeded, using the
                    // same string id as the update.
                    saveSchedulesDepartments(idSchedule);

                    // Only the success alerts pass the listing page as the third argument; the
                    // error alerts pass an empty string.
                    ShowAlertBox(Resx.DailyPlanChangedSuccessfully, "Success", "WebShowSchedules.aspx");
                } else {
                    // Reached when UpdateSchedules returns -1. Breaks and departments are left
                    // untouched, but the change audit has already been written.
                    ShowAlertBox(Resx.ErrorChangingPlanDiary, "Error", "");
                }
            } else {

                // Create branch: each text is a DailyPlanCreated heading followed by every form
                // value, not a comparison, because no stored row exists yet.
                String estringPT = null;
                String estringEN = null;
                String estringFR = null;
                String estringES = null;

                // The values are joined with " ; " in a fixed order: name, code, abbreviation,
                // day-change hour, work hours, entry, exit, the four tolerances, min and max
                // employees, then the flags, colors, weekly hours, pause time, fixed periods and
                // weekly tolerance. Box texts appear as typed and booleans as True or False.
                estringPT = string.Format(Rm_GetString("DailyPlanCreated", "PT") + " "
                    + name + " ; " + ASPxTextBoxCode.Text + " ; " + ASPxTextBoxAbrev.Text + " ; " + ASPxTextBoxHourChangeDay.Text + " ; " + ASPxTextBoxWorkHours.Text + " ; " + ASPxTexTBoxEntryHour.Text
                    + " ; " + ASPxTextBoxOutHour.Text + " ; " + ASPxTextBoxTolBeforeEntry.Text + " ; " + ASPxTextBoxTolAfterEntry.Text + " ; " + ASPxTextBoxTolBeforeOut.Text + " ; " + ASPxTextBoxAfterOut.Text + " ; " +
                    ASPxTextBoxMinFunc.Text + " ; " + ASPxTextBoxMaxFunc.Text + " ; " + ASPxCheckBoxWithoutH.Checked + " ; " + ASPxComboBoxColor.SelectedItem.Text + " ; " + ASPxComboBoxTextColor.SelectedItem.Text + " ; "
                    + ASPxCheckBoxAtive.Checked + " ; " + ASPxCheckBoxAvailableToAll.Checked + " ; " + ASPxCheckBoxIsentWeek.Checked + " ; " + ASPxCheckBoxPreviousDay.Checked + " ; " + ASPxCheckBoxIgnorePause.Checked + " ; " + weekTimeToWork +
                    " ; " + ASPxTimeEditPauseTime.Text + " ; " + ASPxCheckBoxFirstPeriod.Checked + " ; " + ASPxCheckBoxSecondPeriod.Checked + " ; " + ASPxTimeEditFirstDateFixed.Text + " ; " + ASPxTimeEditSecondDateFixed.Text + " ; " +
                    ASPxTimeEditSecondDateInitFixed.Text + " ; " + ASPxTimeEditSecondDateEndFixed.Text + " ; " + ASPxTimeEditToleranceWeekIsento.Text);

                // Only the heading's language changes; the value list is identical to the PT one,
                // field for field.
                estringEN = string.Format(Rm_GetString("DailyPlanCreated", "EN") + " "
                + name + " ; " + ASPxTextBoxCode.Text + " ; " + ASPxTextBoxAbrev.Text + " ; " + ASPxTextBoxHourChangeDay.Text + " ; " + ASPxTextBoxWorkHours.Text + " ; " + ASPxTexTBoxEntryHour.Text
                    + " ; " + ASPxTextBoxOutHour.Text + " ; " + ASPxTextBoxTolBeforeEntry.Text + " ; " + ASPxTextBoxTolAfterEntry.Text + " ; " + ASPxTextBoxTolBeforeOut.Text + " ; " + ASPxTextBoxAfterOut.Text + " ; " +
                        ASPxTextBoxMinFunc.Text + " ; " + ASPxTextBoxMaxFunc.Text + " ; " + ASPxCheckBoxWithoutH.Checked + " ; " + ASPxComboBoxColor.SelectedItem.Text + " ; " + ASPxComboBoxTextColor.SelectedItem.Text + " ; "
                    + ASPxCheckBoxAtive.Checked + " ; " + ASPxCheckBoxAvailableToAll.Checked + " ; " + ASPxCheckBoxIsentWeek.Checked + " ; " + ASPxCheckBoxPreviousDay.Checked + " ; " + ASPxCheckBoxIgnorePause.Checked + " ; " + weekTimeToWork +
                    " ; " + ASPxTimeEditPauseTime.Text + " ; " + ASPxCheckBoxFirstPeriod.Checked + " ; " + ASPxCheckBoxSecondPeriod.Checked + " ; " + ASPxTimeEditFirstDateFixed.Text + " ; " + ASPxTimeEditSecondDateFixed.Text + " ; " +
                    ASPxTimeEditSecondDateInitFixed.Text + " ; " + ASPxTimeEditSecondDateEndFixed.Text + " ; " + ASPxTimeEditToleranceWeekIsento.Text);

                // French text, assembled from the same controls in the same order.
                estringFR = string.Format(Rm_GetString("DailyPlanCreated", "FR") + " "
                    + name + " ; " + ASPxTextBoxCode.Text + " ; " + ASPxTextBoxAbrev.Text + " ; " + ASPxTextBoxHourChangeDay.Text + " ; " + ASPxTextBoxWorkHours.Text + " ; " + ASPxTexTBoxEntryHour.Text
                    + " ; " + ASPxTextBoxOutHour.Text + " ; " + ASPxTextBoxTolBeforeEntry.Text + " ; " + ASPxTextBoxTolAfterEntry.Text + " ; " + ASPxTextBoxTolBeforeOut.Text + " ; " + ASPxTextBoxAfterOut.Text + " ; " +
                        ASPxTextBoxMinFunc.Text + " ; " + ASPxTextBoxMaxFunc.Text + " ; " + ASPxCheckBoxWithoutH.Checked + " ; " + ASPxComboBoxColor.SelectedItem.Text + " ; " + ASPxComboBoxTextColor.SelectedItem.Text + " ; "
                    + ASPxCheckBoxAtive.Checked + " ; " + ASPxCheckBoxAvailableToAll.Checked + " ; " + ASPxCheckBoxIsentWeek.Checked + " ; " + ASPxCheckBoxPreviousDay.Checked + " ; " + ASPxCheckBoxIgnorePause.Checked + " ; " + weekTimeToWork +
                    " ; " + ASPxTimeEditPauseTime.Text + " ; " + ASPxCheckBoxFirstPeriod.Checked + " ; " + ASPxCheckBoxSecondPeriod.Checked + " ; " + ASPxTimeEditFirstDateFixed.Text + " ; " + ASPxTimeEditSecondDateFixed.Text + " ; " +
                    ASPxTimeEditSecondDateInitFixed.Text + " ; " + ASPxTimeEditSecondDateEndFixed.Text + " ; " + ASPxTimeEditToleranceWeekIsento.Text);

                // Spanish text. Like the others, it lists the box text for times even where a
                // parse failed, while the save receives the fallback values.
                estringES = string.Format(Rm_GetString("DailyPlanCreated", "ES") + " "
                    + name + " ; " + ASPxTextBoxCode.Text + " ; " + ASPxTextBoxAbrev.Text + " ; " + ASPxTextBoxHourChangeDay.Text + " ; " + ASPxTextBoxWorkHours.Text + " ; " + ASPxTexTBoxEntryHour.Text
                    + " ; " + ASPxTextBoxOutHour.Text + " ; " + ASPxTextBoxTolBeforeEntry.Text + " ; " + ASPxTextBoxTolAfterEntry.Text + " ; " + ASPxTextBoxTolBeforeOut.Text + " ; " + ASPxTextBoxAfterOut.Text + " ; " +
                        ASPxTextBoxMinFunc.Text + " ; " + ASPxTextBoxMaxFunc.Text + " ; " + ASPxCheckBoxWithoutH.Checked + " ; " + ASPxComboBoxColor.SelectedItem.Text + " ; " + ASPxComboBoxTextColor.SelectedItem.Text + " ; "
                    + ASPxCheckBoxAtive.Checked + " ; " + ASPxCheckBoxAvailableToAll.Checked + " ; " + ASPxCheckBoxIsentWeek.Checked + " ; " + ASPxCheckBoxPreviousDay.Checked + " ; " + ASPxCheckBoxIgnorePause.Checked + " ; " + weekTimeToWork +
                    " ; " + ASPxTimeEditPauseTime.Text + " ; " + ASPxCheckBoxFirstPeriod.Checked + " ; " + ASPxCheckBoxSecondPeriod.Checked + " ; " + ASPxTimeEditFirstDateFixed.Text + " ; " + ASPxTimeEditSecondDateFixed.Text + " ; " +
                    ASPxTimeEditSecondDateInitFixed.Text + " ; " + ASPxTimeEditSecondDateEndFixed.Text + " ; " + ASPxTimeEditToleranceWeekIsento.Text);


                // As with the edit branch, the creation audit is written before addSchedules runs,
                // so it exists even when the insert fails.
                TimeTrackLogic.Logic.Core.addSystemAudit(time.track.logic.Oids.oidSystemAuditTypeCreate, estringPT, estringEN, estringES, estringFR, loggedIdUser, "Portal");


                // addSchedules returns the new plan's id as a string, or "-1" on failure. That id
                // is then used for the breaks and departments. Unlike UpdateSchedules, the result
                // is compared as a string.
                string inserted = TimeTrackLogic.Logic.DbMethods.addSchedules(name, dayHours, input, output, tolBeforeEntry, tolAfterEntry,
                tolBeforeOut, tolAfterOut, withoutH, ASPxComboBoxColor.SelectedItem.Text.ToString(), Convert.ToInt32(ASPxTextBoxMinFunc.Text.ToString()), Convert.ToInt32(ASPxTextBoxMaxFunc.Text.ToString()),
                    ASPxTextBoxAbrev.Text, ASPxComboBoxTextColor.SelectedItem.Text.ToString(), ASPxCheckBoxIgnorePause.Checked, ASPxCheckBoxIsentWeek.Checked, weekTimeToWork, hourToChangeday, ASPxCheckBoxPreviousDay.Checked,
                    ASPxTextBoxCode.Text, ASPxTimeEditPauseTime.DateTime, ASPxCheckBoxFirstPeriod.Checked, ASPxTimeEditFirstDateFixed.DateTime, ASPxTimeEditSecondDateFixed.DateTime,
                    ASPxCheckBoxSecondPeriod.Checked, ASPxTimeEditSecondDateInitFixed.DateTime, ASPxTimeEditSecondDateEndFixed.DateTime,
                    Convert.ToDateTime(ASPxTextBoxNotDiscount.Text), ASPxCheckBoxAvailableToAll.Checked, ASPxCheckBoxAtive.Checked, ASPxCheckBoxRestWeek.Checked,
                    ASPxCheckBoxRestRequired.Checked, ASPxTimeEditToleranceWeekIsento.DateTime, ASPxCheckBoxMonthIsento.Checked, monthTimeToWork, ASPxTimeEditToleranceMonthIsento.DateTime,
                    ASPxCheckBoxCountAsNightHours.Checked);

                // Only a returned id other than "-1" leads to writing breaks and departments.
                if (inserted != "-1") {

                    // A new plan without hours gets no breaks, even if sessionDataTableBreaks
                    // holds rows.
                    if (!withoutH) {
                        for (int i = 0; i < sessionDataTableBreaks.Rows.Count; i++) {
                            // No delete is needed for a new plan. Each row is inserted with the
                            // new id, and one "tolerance" column again fills all four tolerance
                            // parameters.
                            if (TimeTrackLogic.Logic.DbMethods.addSchedulesBreaks(inserted, sessionDataTableBreaks.Rows[i]["breakType"].ToString(), Convert.ToDateTime(sessionDataTableBreaks.Rows[i]["duration"]),
                                Convert.ToDateTime(sessionDataTableBreaks.Rows[i]["exitHour"]), Convert.ToDateTime(sessionDataTableBreaks.Rows[i]["entryHour"]), Convert.ToDateTime(sessionDataTableBreaks.Rows[i]["tolerance"]),
                                Convert.ToDateTime(sessionDataTableBreaks.Rows[i]["tolerance"]), Convert.ToDateTime(sessionDataTableBreaks.Rows[i]["tolerance"]), Convert.ToDateTime(sessionDataTableBreaks.Rows[i]["tolerance"]),
                                Convert.ToBoolean(sessionDataTableBreaks.Rows[i]["countToRemoveLunchHour"]), Convert.ToBoolean(sessionDataTableBreaks.Rows[i]["proccessTimeAndMovs"])) == "-1") {

                                // The plan already exists at this point, together with any breaks
                                // inserted before the failure. Its departments are not saved.
                                ShowAlertBox(Resx.ErrorAddingBreak, "Error", "");

                                return;
                            }
                        }
                    }

                    // Departments are linked to the new id only after all breaks have gone in.
                    saveSchedulesDepartments(inserted);

                    // The success alert passes the listing page, as in the edit branch.
                    ShowAlertBox(Resx.DailyPlanSuccessfullyAdded, "Success", "WebShowSchedules.aspx");
                } else {
                    // Reached when addSchedules returns "-1". The creation audit entry was still
                    // written above.
                    ShowAlertBox(Resx.ErrorAddingPlanDiary, "Error", "");
                }
            }
        } else {
            // Shown whenever ValidateFields returns false and the without-hours box is clear. The
            // alert text concerns a range whose start equals its end, whatever ValidateFields
            // actually rejected.
            ShowAlertBox(Resx.TheRangeStartTimeCanNotBeEqualToTheEndTime, "Error", "");
            // Reuses the name error label, so the same marker appears for both the empty name and
            // this validation failure.
            ASPxLabelErroNome.Visible = true;
        }


    }
}
