/*
 * Builds and stores one employee's daily work summary for a date, then keeps that summary's
 * per-interval extra-hour detail rows in step with it. The method first turns the incoming
 * durations into DateTimes on a 1800-01-01 base and trims the extra hours under the tolerance,
 * discount and cap parameters. It writes absences for late entries, early exits, long breaks,
 * missed fixed periods and missing movements, adding each one's length to lateTimeWithoutTolerance
 * and its interval to dtLateTimeAbsencesApplied for the later fault step. Night work, compensatory
 * break, colours and absence text follow. Then the resume row is added, changed or deleted, and
 * the detail rows are matched, added or removed.
 */
using System;
using System.Data;
using time.track.utils;
using logic = time.track.logic;
using System.Diagnostics;
using System.Net.Http.Json;
using System.Drawing.Imaging;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Inputs are the day's precomputed figures plus the employee, schedule and movement
        /// tables. startDay and endDay bound the working day, and the code uses them throughout to
        /// move schedule times that fall outside them by one day. The code reads todayMoviments row
        /// order as time order: row 0 is the first movement and the last row is the final one.
        /// Returns true when the add call returns an id other than "-1", or when the change or
        /// delete call returns 0. Returns false for future dates and for a new id whose resume is
        /// not created.
        /// </summary>
        public bool saveWorkResume(
                    string idWorkResume,
                    DataTable dtWorkResume,
                    string idEmployee,
                    DateTime date,
                    string idSchedule,
                    bool onAbsences,
                    bool onVacancies,
                    bool changedSchedule,
                    bool isento,
                    TimeSpan expectedWorkHours,
                    TimeSpan effectiveWorkHours,
                    TimeSpan expectedBreaktime,
                    TimeSpan breakTime,
                    TimeSpan extraHours,
                    string comments,
                    string resumeInfo,
                    bool late,
                    bool fault,
                    DateTime lateTime,
                    bool existExceptions,
                    DataTable todayMoviments,
                    bool removeBreakHour,
                    bool weekIsento,
                    DateTime startDay,
                    DateTime endDay,
                    DataTable dtSchedule,
                    bool schoolSchedule,
                    TimeSpan tsFullEffectiveWorkHours,
                    DataTable dtEmployee,
                    TimeSpan discountFromCompensatoryBreakTime,
                    bool extraHoursManual,
                    DateTime extraHoursManualValue,
                    bool isHoliday,
                    bool halfHoliday,
                    DataTable dtScheduleBreaks,
                    Schedules todaySchedule)
        {
            // Dont save if  date > DateTime.Now
            if (date > DateTime.Now)
            {
                Shared.Log.Info("Save work resume skiped because date (" + date + ") > DateTime.Now (" + DateTime.Now + ")");
                // Future dates stop here before any database call, so no extra hours or absences
                // are deleted or written for them. Callers get the same false as for a failed
                // save.
                return false;
            }


            // Apaga as entradas de horas extras deste dia, antes de o utilizador sair do dia de trabalho.
            _logic.DbMethods.DelExtraHoursFromEmployeeOnDate(idEmployee, date, _logic.Parameters.TimeBeforeOrAfterScheduleAsDayOff);
            // Fim

            DateTime dtExpectedWorkHours = new DateTime(1800, 01, 01, expectedWorkHours.Hours, expectedWorkHours.Minutes, expectedWorkHours.Seconds);
            // Durations are stored as DateTimes on 1800-01-01 so they can be compared with each
            // other and passed to the DbMethods calls that take DateTime. Only the Hours, Minutes
            // and Seconds components are copied, so whole days in these TimeSpans are dropped: 25
            // hours of effective work becomes 01:00.
            DateTime dtEffectiveWorkHours = new DateTime(1800, 01, 01, effectiveWorkHours.Hours, effectiveWorkHours.Minutes, effectiveWorkHours.Seconds);

            // Expected and actual break time are converted the same way and are only saved at the
            // end; no step below changes them.
            DateTime dtExpectedBreaktime = new DateTime(1800, 01, 01, expectedBreaktime.Hours, expectedBreaktime.Minutes, expectedBreaktime.Seconds);
            DateTime dtBreakTime = new DateTime(1800, 01, 01, breakTime.Hours, breakTime.Minutes, breakTime.Seconds);
            // Extra hours keep their whole days by moving the day of the month, so 26 h 30 min
            // becomes 1800-01-02 02:30. The hours text built near the end turns this back with
            // (Day - 1) * 24 + Hour, giving 26:30. The caps below read only TimeOfDay, which is
            // the part inside the current day.
            DateTime dtExtraHours = new DateTime(1800, 01, 01 + extraHours.Days, extraHours.Hours, extraHours.Minutes, extraHours.Seconds);

            // Full effective time is kept apart from effective time. FullEffectiveHours later
            // copies it over dtEffectiveWorkHours, and the break-overrun step lowers it before the
            // resume is saved.
            DateTime dtFullEffectiveWorkHours = new DateTime(1800, 01, 01, tsFullEffectiveWorkHours.Hours, tsFullEffectiveWorkHours.Minutes, tsFullEffectiveWorkHours.Seconds);

            // Stays at 00:00 for the whole method and is written unchanged by both the add call
            // and the change call.
            DateTime dtExtraHoursUsed = new DateTime(1800, 01, 01, 0, 0, 0);

            /* Alterei aqui para no caso da configuração de não fazer obrigatoriamente movimentos
             * se o funcionário não fizer nenhuma picagem e não for ausente ou em férias o
             * resumo diario não for criado 
             */
            DateTime start = new DateTime(1800, 1, 1);
            // Decides at the end whether the resume is written. When it is false and a resume
            // already exists, that row is deleted instead; when it is false and no resume exists,
            // none is created.
            bool createRes = true;
            // Equality with 1800-01-01 00:00 means the duration is zero. Example: extra, full
            // effective and expected time all zero, no movements and none of the flags below set
            // gives createRes false, so the day leaves no resume row.
            if (dtExtraHours == start && dtFullEffectiveWorkHours == start && dtExpectedWorkHours == start)
            {
                // Any of these flags keeps the resume even with no hours and no movements, so
                // absence, vacation, isento, late and fault days still get a row.
                if (onAbsences || onVacancies || isento || late || fault)
                    createRes = true;
                else if (todayMoviments.Rows.Count > 0)
                    createRes = true;
                else createRes = false;
            }
            Schedules todayScheduleCopy = todaySchedule;
            // For school schedules the entry and exit hours on todayScheduleCopy are overwritten
            // from the first dtSchedule row. The Rows.Count check keeps an empty table from
            // throwing on Rows[0].
            if (schoolSchedule && dtSchedule != null && dtSchedule.Rows.Count > 0)
            {
                todayScheduleCopy.EntryHour = Convert.ToDateTime(dtSchedule.Rows[0]["entryHour"]); //Por cuasa dos horarios escolares buga as horas extraDevido ao entryHour ser diferente do que aparece no ficheiro original
                todayScheduleCopy.ExitHour = Convert.ToDateTime(dtSchedule.Rows[0]["exitHour"]); //Por cuasa dos horarios escolares buga as horas extraDevido ao entryHour ser diferente do que aparece no ficheiro original
            }

            // This block removes from the extra hours the minutes a movement falls early inside
            // the entry tolerance window or late inside the exit tolerance window. Time spent
            // inside a tolerance window is therefore not counted as extra.
            if (_logic.Parameters.ExtraHoursDiscountTolerancePeriod)
            {
                // Runs on normal days, on half holidays, and on holidays that
                // HolidayAsNormalDayIfEmployeeHasSchedule treats as normal when the employee has a
                // working schedule. The same holiday test is repeated before most of the absence
                // checks below.
                if (!isHoliday || (isHoliday & halfHoliday) || (isHoliday && _logic.Parameters.HolidayAsNormalDayIfEmployeeHasSchedule && idSchedule != Oids.oidSchedules))
                {
                    // Skipped when the day's schedule id is Oids.oidSchedules, the id that the
                    // not-work-day cap further down keys on.
                    if (idSchedule != Oids.oidSchedules)
                    {
                        // Works on a copy so that the day check after the loop can see whether the
                        // subtractions pushed the value below 1800-01-01 00:00. If they did, that
                        // check clamps the result to zero.
                        DateTime extraHoursDateTime = dtExtraHours;
                        // Only a non-zero time of day is discounted. Whole days in the encoding
                        // are not looked at here.
                        if (extraHoursDateTime.Hour > 0 || extraHoursDateTime.Minute > 0 || extraHoursDateTime.Second > 0)
                        {
                            try
                            {
                                DateTime firstDateMoviment = DateTime.Now;
                                for (int i = 0; i < todayMoviments.Rows.Count; i++)
                                {
                                    if (i == 0)
                                    {
                                        firstDateMoviment = Convert.ToDateTime(todayMoviments.Rows[i]["date"]);
                                        if (_logic.Parameters.IgnoreSecondsOfMovements)
                                            firstDateMoviment = firstDateMoviment.AddSeconds(-firstDateMoviment.Second);
                                    }

                                    // Every movement is tested against both windows, whatever its
                                    // movement type.
                                    DateTime dateMoviment = Convert.ToDateTime(todayMoviments.Rows[i]["date"]);
                                    if (_logic.Parameters.IgnoreSecondsOfMovements)
                                        dateMoviment = dateMoviment.AddSeconds(-dateMoviment.Second);

                                    // The entry window runs from EntryHour minus StartEntryHour to
                                    // EntryHour plus StopEntryHour, both built on the movement's
                                    // date. Example: EntryHour 09:00, StartEntryHour 00:30 and
                                    // StopEntryHour 00:15 give 08:30 to 09:15. The tolerance
                                    // values are applied as durations through their hour, minute
                                    // and second parts.
                                    DateTime entryInitWork = new DateTime(dateMoviment.Year, dateMoviment.Month, dateMoviment.Day, todaySchedule.EntryHour.Hour, todaySchedule.EntryHour.Minute, todaySchedule.EntryHour.Second);
                                    // The one-day shift keeps schedule times inside the startDay
                                    // to endDay workday. Example: for a workday starting at 22:00,
                                    // EntryHour 06:00 built on that start date falls before
                                    // startDay, so it moves to 06:00 the next morning.
                                    if (entryInitWork < startDay)
                                        entryInitWork = entryInitWork.AddDays(1);
                                    if (entryInitWork > endDay)
                                        entryInitWork = entryInitWork.AddDays(-1);

                                    entryInitWork = entryInitWork.AddHours(-todaySchedule.StartEntryHour.Hour);
                                    entryInitWork = entryInitWork.AddMinutes(-todaySchedule.StartEntryHour.Minute);
                                    entryInitWork = entryInitWork.AddSeconds(-todaySchedule.StartEntryHour.Second);

                                    // Both window bounds take the day shift before the tolerance
                                    // is applied, so a tolerance that crosses midnight is not
                                    // shifted back.
                                    DateTime entryEndWork = new DateTime(dateMoviment.Year, dateMoviment.Month, dateMoviment.Day, todaySchedule.EntryHour.Hour, todaySchedule.EntryHour.Minute, todaySchedule.EntryHour.Second);
                                    if (entryEndWork < startDay)
                                        entryEndWork = entryEndWork.AddDays(1);
                                    if (entryEndWork > endDay)
                                        entryEndWork = entryEndWork.AddDays(-1);

                                    entryEndWork = entryEndWork.AddHours(todaySchedule.StopEntryHour.Hour);
                                    entryEndWork = entryEndWork.AddMinutes(todaySchedule.StopEntryHour.Minute);
                                    entryEndWork = entryEndWork.AddSeconds(todaySchedule.StopEntryHour.Second);

                                    // Both bounds are strict, so a movement exactly on a window
                                    // edge changes nothing.
                                    if (dateMoviment > entryInitWork && dateMoviment < entryEndWork)
                                    {
                                        DateTime dtHelper = new DateTime(dateMoviment.Year, dateMoviment.Month, dateMoviment.Day, todaySchedule.EntryHour.Hour, todaySchedule.EntryHour.Minute, todaySchedule.EntryHour.Second);
                                        if (dtHelper < startDay)
                                            dtHelper = dtHelper.AddDays(1);
                                        if (entryEndWork > endDay)
                                            dtHelper = dtHelper.AddDays(-1);

                                        // Scheduled entry minus the movement is positive only for
                                        // an early arrival. Example: entry 09:00 and a movement at
                                        // 08:40, inside a window starting at 08:30, take 20
                                        // minutes off the extra hours. A late movement gives a
                                        // negative value and is ignored.
                                        TimeSpan extraTime = dtHelper - dateMoviment;
                                        double extraMinutesHigherThanTolerance = extraTime.TotalMinutes;

                                        if (extraMinutesHigherThanTolerance > 0)
                                        {
                                            // Subtracting more than remains moves the value before
                                            // 1800-01-01. Example: 00:10 minus 20 minutes gives
                                            // 23:50 on 1799-12-31, and the day check after the
                                            // loop turns that into zero.
                                            extraHoursDateTime = extraHoursDateTime.AddMinutes(-extraMinutesHigherThanTolerance);
                                        }
                                    }

                                    // The exit window mirrors the entry window: ExitHour minus
                                    // StartExitHour to ExitHour plus StopExitHour, with the same
                                    // day shift into startDay to endDay.
                                    DateTime exitInitWork = new DateTime(dateMoviment.Year, dateMoviment.Month, dateMoviment.Day, todaySchedule.ExitHour.Hour, todaySchedule.ExitHour.Minute, todaySchedule.ExitHour.Second);
                                    if (exitInitWork < startDay)
                                        exitInitWork = exitInitWork.AddDays(1);
                                    if (exitInitWork > endDay)
                                        exitInitWork = exitInitWork.AddDays(-1);

                                    exitInitWork = exitInitWork.AddHours(-todaySchedule.StartExitHour.Hour);
                                    exitInitWork = exitInitWork.AddMinutes(-todaySchedule.StartExitHour.Minute);
                                    exitInitWork = exitInitWork.AddSeconds(-todaySchedule.StartExitHour.Second);

                                    DateTime exitEndWork = new DateTime(dateMoviment.Year, dateMoviment.Month, dateMoviment.Day, todaySchedule.ExitHour.Hour, todaySchedule.ExitHour.Minute, todaySchedule.ExitHour.Second);
                                    if (exitEndWork < startDay)
                                        exitEndWork = exitEndWork.AddDays(1);
                                    if (exitEndWork > endDay)
                                        exitEndWork = exitEndWork.AddDays(-1);

                                    exitEndWork = exitEndWork.AddHours(todaySchedule.StopExitHour.Hour);
                                    exitEndWork = exitEndWork.AddMinutes(todaySchedule.StopExitHour.Minute);
                                    exitEndWork = exitEndWork.AddSeconds(todaySchedule.StopExitHour.Second);

                                    if (dateMoviment > exitInitWork && dateMoviment < exitEndWork)
                                    {
                                        DateTime dtHelper = new DateTime(dateMoviment.Year, dateMoviment.Month, dateMoviment.Day, todaySchedule.ExitHour.Hour, todaySchedule.ExitHour.Minute, todaySchedule.ExitHour.Second);
                                        if (dtHelper < startDay)
                                            dtHelper = dtHelper.AddDays(1);
                                        if (dtHelper > endDay)
                                            dtHelper = dtHelper.AddDays(-1);

                                        // Movement minus scheduled exit is positive only when the
                                        // employee leaves after the exit time. Example: exit 18:00
                                        // and leaving at 18:10, inside a window ending at 18:15,
                                        // remove 10 minutes.
                                        TimeSpan extraTime = dateMoviment - dtHelper;
                                        double extraMinutesHigherThanTolerance = extraTime.TotalMinutes;

                                        if (extraMinutesHigherThanTolerance > 0)
                                        {
                                            extraHoursDateTime = extraHoursDateTime.AddMinutes(-extraMinutesHigherThanTolerance);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure part-way through leaves extraHoursDateTime with the
                                // subtractions made so far, and the day check below still applies
                                // them.
                                Shared.Log.Error((_logic.DbMethods.AccountID != "" ? _logic.DbMethods.AccountID + " " : "") + "Error extraHoursDiscountTolerancePeriod, for employee(id):  " + idEmployee, ex);
                            }
                        }

                        // The discounted value is accepted only while it is still on 1800-01-01.
                        // Any change of year, month or day means the discount went past the extra
                        // hours, so the result becomes zero with the date part kept.
                        if (dtExtraHours.Year == extraHoursDateTime.Year && dtExtraHours.Month == extraHoursDateTime.Month && dtExtraHours.Day == extraHoursDateTime.Day)
                        {
                            dtExtraHours = extraHoursDateTime;
                        }
                        else
                        {
                            dtExtraHours = new DateTime(dtExtraHours.Year, dtExtraHours.Month, dtExtraHours.Day, 0, 0, 0);
                        }
                    }
                }
            }

            // Called before any absence is written below. Its last argument is true only when the
            // full effective time is zero minutes.
            removeFaultToAbsences(idEmployee, startDay, endDay, date, isento, dtEmployee, (tsFullEffectiveWorkHours.TotalMinutes == 0));
            // The movements table is passed by ref, so every later step in this method reads
            // whatever table ProccessTimeAndMovsFromBreaks leaves there. When isento is set, the
            // original table is kept.
            if (!isento)
                ProccessTimeAndMovsFromBreaks(idEmployee, idSchedule, dtScheduleBreaks, startDay, endDay, true, ref todayMoviments);

            // The global IgnoreExtraHours value is the default, and the employee row can override
            // it either way.
            bool discountHoursExFormEmployee = _logic.Parameters.IgnoreExtraHours;
            try
            {
                // The empty-string test also catches database nulls, whose ToString is empty, so
                // only a real value replaces the default. A conversion failure is logged and the
                // default stays.
                if (dtEmployee != null && dtEmployee.Rows.Count > 0 && dtEmployee.Rows[0]["ignoreExtraHours"] != null && dtEmployee.Rows[0]["ignoreExtraHours"].ToString() != "")
                {
                    discountHoursExFormEmployee = Convert.ToBoolean(dtEmployee.Rows[0]["ignoreExtraHours"]);
                }
            }
            catch (Exception ex) { Shared.Log.Error((_logic.DbMethods.AccountID != "" ? _logic.DbMethods.AccountID + " " : "") + "", ex); };
            // When set, the extra hours are zeroed and the date part of the encoding is kept.
            // Later steps see zero unless the outside-schedule step or the break-overrun step
            // rebuilds the value.
            if (discountHoursExFormEmployee)
            {
                dtExtraHours = dtExtraHours.AddHours(-dtExtraHours.Hour);
                dtExtraHours = dtExtraHours.AddMinutes(-dtExtraHours.Minute);
                dtExtraHours = dtExtraHours.AddSeconds(-dtExtraHours.Second);
                dtExtraHours = new DateTime(dtExtraHours.Year, dtExtraHours.Month, dtExtraHours.Day, 0, 0, 0);
            }

            // Minimum threshold in minutes: below it the day's extra hours are dropped, and at or
            // above it they are kept whole. Example: 30 gives 00:30, so 00:20 becomes zero and
            // 00:45 stays 00:45. A value past 24 hours sits on day 2 and always passes.
            if (_logic.Parameters.MinExtraHoursWorkDays > 0)
            {
                DateTime dtMinExtraHours = new DateTime(1800, 1, 1).AddMinutes(_logic.Parameters.MinExtraHoursWorkDays);
                if (dtExtraHours < dtMinExtraHours) //Só se adicionarão as horas extras se o numero de minutos operários a trabalhar nesse dia e superior a que está estipulado
                {
                    dtExtraHours = new DateTime(dtExtraHours.Year, dtExtraHours.Month, dtExtraHours.Day, 0, 0, 0);
                }
            }

            // Fixed deduction in minutes. Example: 15 turns 00:10 into zero and 01:00 into 00:45.
            // The deduction is applied only when the extra hours reach the value, so the result
            // does not go below zero.
            if (_logic.Parameters.ValueToDiscountFromExtraHours > 0)
            {
                DateTime dtMinExtraHours = new DateTime(1800, 1, 1).AddMinutes(_logic.Parameters.ValueToDiscountFromExtraHours);
                if (dtExtraHours < dtMinExtraHours) //Se as horas extras forem inferiores ao tempo nao a nenhuma adição de horas extras
                {
                    dtExtraHours = new DateTime(dtExtraHours.Year, dtExtraHours.Month, dtExtraHours.Day, 0, 0, 0);
                }
                else // Se o tempo de horas extras for superior ao valor configurado sera descontado a esse tempo
                {
                    dtExtraHours = dtExtraHours.AddMinutes(-_logic.Parameters.ValueToDiscountFromExtraHours);
                }
            }


            // Running total of the absence time that the checks below add as they write absences.
            // The shortfall fault later subtracts it from the missing time.
            TimeSpan lateTimeWithoutTolerance = new TimeSpan();
            // Collects the start and stop of the absences written below. The table is passed to
            // addFaultToAbsences in both fault branches.
            DataTable dtLateTimeAbsencesApplied = new DataTable();
            dtLateTimeAbsencesApplied.Columns.Add("start", typeof(DateTime));
            dtLateTimeAbsencesApplied.Columns.Add("stop", typeof(DateTime));

            //logica que verifica e aplica o max de minutos que o function
            //pode estar atrasado cada mês
            if (_logic.Parameters.MaxLateMonth > 0 & late)
            {
                // The month window runs from the 1st at 00:00 to 23:59:59 on the day before date,
                // so today's own stored resume is not counted. Example: a date on the 15th gives
                // the 1st 00:00 to the 14th 23:59:59. On the 1st, the end falls before the start.
                DateTime startMonth = new DateTime(date.Year, date.Month, 1, 0, 0, 0);
                DateTime endDate = new DateTime(date.Year, date.Month, date.Day, 23, 59, 59);
                endDate = endDate.AddDays(-1);
                // The stored resumes in that window supply the earlier lateness of the month.
                DataTable dtAuxiliar = _logic.DbMethods.GetWorkResume(startMonth, endDate, idEmployee);

                int minutesLateMonth = 0;
                for (int i = 0; i < dtAuxiliar.Rows.Count; i++)
                {
                    // Each stored lateTime is a DateTime whose time of day is the lateness. Its
                    // whole minutes are summed, so seconds are dropped.
                    minutesLateMonth = minutesLateMonth + ((int)Convert.ToDateTime(dtAuxiliar.Rows[i]["lateTime"]).TimeOfDay.TotalMinutes);
                }
                // Today's entry lateness becomes an absence only after the month's earlier
                // lateness exceeds MaxLateMonth minutes; being equal to the limit is not enough.
                if (minutesLateMonth > _logic.Parameters.MaxLateMonth)
                {
                    String idAbsence = "";
                    for (int i = 0; i < todayMoviments.Rows.Count; i++)
                    {
                        // Only the first EntryWork row is examined. The break at the end of this
                        // branch stops the search after that row, whether or not an absence was
                        // written.
                        if (todayMoviments.Rows[i]["movimentType"].ToString() == Oids.oidMovimentsTypeEntryWork) //é a entrada normal no trabalho
                        {
                            DateTime entryMoviment = Convert.ToDateTime(todayMoviments.Rows[i]["date"]);
                            if (_logic.Parameters.IgnoreSecondsOfMovements)
                                entryMoviment = entryMoviment.AddSeconds(-entryMoviment.Second);

                            // The scheduled entry is built on the movement's date with no
                            // tolerance, so the whole delay counts here, unlike in the
                            // tolerance-aware check further down.
                            DateTime entrySchedule = new DateTime(
                                entryMoviment.Year, entryMoviment.Month, entryMoviment.Day,
                                todaySchedule.EntryHour.Hour, todaySchedule.EntryHour.Minute, todaySchedule.EntryHour.Second);
                            if (entryMoviment > entrySchedule)
                            {
                                TimeSpan lateTimeDif = entryMoviment - entrySchedule;
                                // Unless BreakCountToLateTime is set, break time the employee
                                // missed by arriving during or after a break is taken out of the
                                // lateness.
                                if (!_logic.Parameters.BreakCountToLateTime)
                                {
                                    //SE entrar = 13 e inicio break 13:15 e saida53 a 14:00 lateTime = 3min apenas
                                    for (int j = 0; j < todaySchedule.BreaksList.Count; j++)
                                    {
                                        Breaks lunchBreak = todaySchedule.BreaksList[j];
                                        DateTime entryBreak = new DateTime(
                                            entryMoviment.Year, entryMoviment.Month, entryMoviment.Day,
                                            lunchBreak.EntryHour.Hour, lunchBreak.EntryHour.Minute, 0);
                                        DateTime exitBreak = new DateTime(
                                            entryMoviment.Year, entryMoviment.Month, entryMoviment.Day,
                                            lunchBreak.ExitHour.Hour, lunchBreak.ExitHour.Minute, 0);
                                        TimeSpan durationBreak = new TimeSpan(lunchBreak.Duration.Hour, lunchBreak.Duration.Minute, lunchBreak.Duration.Second);

                                        // Arriving after the whole break subtracts the break
                                        // window, capped at Duration. Example: entry 09:00,
                                        // arrival 14:10 and a break 13:00 to 14:00 with Duration
                                        // 01:00 give 5 h 10 min minus 1 h, so 4 h 10 min late.
                                        if (entryMoviment > entryBreak & entryMoviment > exitBreak)
                                        {
                                            TimeSpan timeToAdd = exitBreak - entryBreak;
                                            if (timeToAdd > durationBreak)
                                                timeToAdd = durationBreak;
                                            lateTimeDif = lateTimeDif - timeToAdd;
                                        }
                                        else if (entryMoviment > entryBreak & entryMoviment < exitBreak)
                                        {
                                            // Arriving inside the break subtracts only the part of
                                            // the break already passed, capped at Duration.
                                            // Example: break 13:00 to 14:00 and arrival at 13:20
                                            // subtract 20 minutes.
                                            TimeSpan timeToAdd = entryMoviment - entryBreak;
                                            if (timeToAdd > durationBreak)
                                                timeToAdd = durationBreak;
                                            lateTimeDif = lateTimeDif - timeToAdd;
                                        }
                                    }
                                }

                                // Only the Hours and Minutes components are used, so seconds and
                                // whole days are dropped. A negative minute part is made positive
                                // while the hours keep their sign.
                                int lateTimeDifMinutes = lateTimeDif.Minutes;
                                int lateTimeDifHours = lateTimeDif.Hours;
                                if (lateTimeDifMinutes < 0)
                                    lateTimeDifMinutes *= -1;

                                // A difference under one minute writes nothing.
                                if (lateTimeDifMinutes != 0 || lateTimeDifHours != 0)
                                {
                                    // Any existing absence returned for this interval, widened by
                                    // ten minutes on each side, stops the new absence from being
                                    // written.
                                    DateTime startDateAbsence = entrySchedule.AddMinutes(-10);
                                    DateTime endDateAbsence = entryMoviment.AddMinutes(10);

                                    DataTable dtEmployeeAbsencesFromDateTemp;

                                    // AbsenceInNotApprove only chooses which of the two DbMethods
                                    // queries runs. The same choice is repeated before every
                                    // absence written in this method.
                                    if (_logic.Parameters.AbsenceInNotApprove)
                                    {
                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                    }
                                    else
                                    {
                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                    }
                                    if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                    {
                                        // The total adds the break-corrected hours and minutes,
                                        // while the interval stored in dtLateTimeAbsencesApplied
                                        // is the raw span from the scheduled entry to the
                                        // movement.
                                        lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(lateTimeDifHours, lateTimeDifMinutes, 0));
                                        dtLateTimeAbsencesApplied.Rows.Add(entrySchedule, entryMoviment);
                                        //Texto no absence (xx:yy) <- segundo padrão temos que arredondar estes minutos
                                        _logic.DbMethods.addEmployeeAbsences(idEmployee, entrySchedule, entryMoviment, 1, Oids.oidReasonsLate, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, lateTimeDifHours, lateTimeDifMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
            }


            // One loop below handles first-entry lateness, last-exit earliness and late returns
            // from breaks. Each case also checks its own parameter, so either flag alone enables
            // only its own cases.
            if (_logic.Parameters.FaultInCaseOfLateEntryOrEarlyExit || _logic.Parameters.FaultInCaseOfLateEntryOrEarlyExitBreaks)
            {
                if (!isHoliday || (isHoliday && _logic.Parameters.HolidayAsNormalDayIfEmployeeHasSchedule && idSchedule != Oids.oidSchedules))
                {
                    // Skipped when isento is set, on vacation days and on days without movements.
                    if (!isento && !onVacancies && todayMoviments.Rows.Count > 0)
                    {
                        if (idSchedule != Oids.oidSchedules)
                        {
                            try
                            {
                                for (int i = 0; i < todayMoviments.Rows.Count; i++)
                                {
                                    string movimentType = todayMoviments.Rows[i]["movimentType"].ToString();
                                    // Lateness is checked only when the very first movement is an
                                    // EntryWork row. A first movement of any other type skips this
                                    // check.
                                    if (movimentType == Oids.oidMovimentsTypeEntryWork && _logic.Parameters.FaultInCaseOfLateEntryOrEarlyExit && i == 0)
                                    {
                                        DateTime dateMoviment = Convert.ToDateTime(todayMoviments.Rows[i]["date"]);
                                        if (_logic.Parameters.IgnoreSecondsOfMovements)
                                            dateMoviment = dateMoviment.AddSeconds(-dateMoviment.Second);

                                        // Built on date, not on the movement's date, and without
                                        // the day shift used in the tolerance section.
                                        DateTime entrySchedule = new DateTime(date.Year, date.Month, date.Day, todaySchedule.EntryHour.Hour, todaySchedule.EntryHour.Minute, todaySchedule.EntryHour.Second);
                                        // entrySchedule2 is the lateness threshold (entry plus
                                        // StopEntryHour). entrySchedule is where counting starts,
                                        // and it moves to the threshold only when
                                        // ToleranceCountToLateEntry is off. Example: entry 09:00,
                                        // tolerance 00:10 and arrival 09:25 give 25 minutes late
                                        // with the flag on and 15 with it off; an arrival at 09:08
                                        // gives none.
                                        DateTime entrySchedule2 = entrySchedule;
                                        entrySchedule2 = entrySchedule2.AddHours(todaySchedule.StopEntryHour.Hour);
                                        entrySchedule2 = entrySchedule2.AddMinutes(todaySchedule.StopEntryHour.Minute);
                                        entrySchedule2 = entrySchedule2.AddSeconds(todaySchedule.StopEntryHour.Second);
                                        //StopEntryHour
                                        if (!_logic.Parameters.ToleranceCountToLateEntry)
                                        {
                                            entrySchedule = entrySchedule.AddHours(todaySchedule.StopEntryHour.Hour);
                                            entrySchedule = entrySchedule.AddMinutes(todaySchedule.StopEntryHour.Minute);
                                            entrySchedule = entrySchedule.AddSeconds(todaySchedule.StopEntryHour.Second);
                                        }

                                        // An arrival inside a fixed period is pulled back to that
                                        // period's start, so lateness stops at the fixed start.
                                        // The fixed-period section below records the time spent
                                        // inside the period.
                                        if (_logic.Parameters.FaultInCaseOfMissingFixedSchedule)
                                        {
                                            if (todaySchedule.Fixed1)
                                            {
                                                DateTime fixedStart = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStart1.Hour, todaySchedule.FixedStart1.Minute, todaySchedule.FixedStart1.Second);
                                                DateTime fixedStop = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStop1.Hour, todaySchedule.FixedStop1.Minute, todaySchedule.FixedStop1.Second);
                                                if (dateMoviment > fixedStart && dateMoviment < fixedStop)
                                                    dateMoviment = fixedStart;
                                            }

                                            if (todaySchedule.Fixed2)
                                            {
                                                DateTime fixedStart = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStart2.Hour, todaySchedule.FixedStart2.Minute, todaySchedule.FixedStart2.Second);
                                                DateTime fixedStop = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStop2.Hour, todaySchedule.FixedStop2.Minute, todaySchedule.FixedStop2.Second);
                                                if (dateMoviment > fixedStart && dateMoviment < fixedStop)
                                                    dateMoviment = fixedStart;
                                            }
                                        }

                                        // The test is strictly after the threshold, so arriving
                                        // exactly at entry plus tolerance is on time.
                                        if (dateMoviment > entrySchedule2)
                                        {
                                            TimeSpan lateDate = dateMoviment - entrySchedule;
                                            // Same break deduction as in the monthly check, with
                                            // the break times built on date and their seconds
                                            // ignored.
                                            if (!_logic.Parameters.BreakCountToLateTime)
                                            {
                                                //SE entrar = 13 e inicio break 13:15 e saida53 a 14:00 lateTime = 3min apenas
                                                for (int j = 0; j < todaySchedule.BreaksList.Count; j++)
                                                {
                                                    Breaks lunchBreak = todaySchedule.BreaksList[j];
                                                    DateTime entryBreak = new DateTime(date.Year, date.Month, date.Day, lunchBreak.EntryHour.Hour, lunchBreak.EntryHour.Minute, 0);
                                                    DateTime exitBreak = new DateTime(date.Year, date.Month, date.Day, lunchBreak.ExitHour.Hour, lunchBreak.ExitHour.Minute, 0);
                                                    TimeSpan durationBreak = new TimeSpan(lunchBreak.Duration.Hour, lunchBreak.Duration.Minute, lunchBreak.Duration.Second);

                                                    if (dateMoviment > entryBreak && dateMoviment > exitBreak)
                                                    {
                                                        TimeSpan timeToAdd = exitBreak - entryBreak;
                                                        if (timeToAdd > durationBreak)
                                                            timeToAdd = durationBreak;
                                                        lateDate = lateDate - timeToAdd;
                                                    }
                                                    else if (dateMoviment > entryBreak && dateMoviment < exitBreak)
                                                    {
                                                        TimeSpan timeToAdd = dateMoviment - entryBreak;
                                                        if (timeToAdd > durationBreak)
                                                            timeToAdd = durationBreak;

                                                        lateDate = lateDate - timeToAdd;
                                                    }
                                                }
                                            }

                                            // The locals named after extra hours hold the lateness
                                            // here. As above, seconds and days are dropped and a
                                            // negative minute part is made positive.
                                            int extraHoursDateTimeMinutes = lateDate.Minutes;
                                            int extraHoursDateTimeHours = lateDate.Hours;
                                            if (extraHoursDateTimeMinutes < 0)
                                                extraHoursDateTimeMinutes *= -1;

                                            if (extraHoursDateTimeMinutes != 0 || extraHoursDateTimeHours != 0)
                                            {
                                                // The duplicate-check window starts ten minutes
                                                // before the counting start and ends ten minutes
                                                // after the arrival.
                                                DateTime startDateAbsence = entrySchedule.AddMinutes(-10);
                                                DateTime endDateAbsence = dateMoviment.AddMinutes(10);

                                                DataTable dtEmployeeAbsencesFromDateTemp;

                                                if (_logic.Parameters.AbsenceInNotApprove)
                                                {
                                                    dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                                }
                                                else
                                                {
                                                    dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                                }
                                                if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                                {
                                                    lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                                    dtLateTimeAbsencesApplied.Rows.Add(entrySchedule, dateMoviment);

                                                    string idAbsence = "";
                                                    _logic.DbMethods.addEmployeeAbsences(idEmployee, entrySchedule, dateMoviment, 1, Oids.oidReasonsLate, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);

                                                    // late and lateTime change only if the day was not
                                                    // already late, so an earlier lateness value is kept
                                                    // rather than increased. The late-return check below
                                                    // adds to lateTime every time.
                                                    if (!late)
                                                    {
                                                        late = true;
                                                        lateTime = lateTime.AddHours(extraHoursDateTimeHours);
                                                        lateTime = lateTime.AddMinutes(extraHoursDateTimeMinutes);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (movimentType == Oids.oidMovimentsTypeExitWork || movimentType == Oids.oidMovimentsTypeExitForBreak) //é a saida normal no trabalho
                                    {
                                        // Early exit is checked only on the last movement of the
                                        // day, only when it is an ExitWork or ExitForBreak row,
                                        // and only when the non-break parameter is set.
                                        if (i + 1 == todayMoviments.Rows.Count && _logic.Parameters.FaultInCaseOfLateEntryOrEarlyExit)
                                        {
                                            DateTime dateMoviment = Convert.ToDateTime(todayMoviments.Rows[i]["date"]);
                                            if (_logic.Parameters.IgnoreSecondsOfMovements)
                                                dateMoviment = dateMoviment.AddSeconds(-dateMoviment.Second);

                                            // exit2 (exit minus StartExitHour) is the threshold.
                                            // exit is where counting ends, and it moves back to
                                            // the threshold only when ToleranceCountToLateEntry is
                                            // off. Example: exit 18:00, tolerance 00:10 and
                                            // leaving at 17:30 give 30 minutes with the flag on
                                            // and 20 with it off; leaving at 17:55 gives none.
                                            DateTime exit = new DateTime(date.Year, date.Month, date.Day, todaySchedule.ExitHour.Hour, todaySchedule.ExitHour.Minute, todaySchedule.ExitHour.Second);
                                            DateTime exit2 = exit;

                                            exit2 = exit2.AddHours(-todaySchedule.StartExitHour.Hour);
                                            exit2 = exit2.AddMinutes(-todaySchedule.StartExitHour.Minute);
                                            exit2 = exit2.AddSeconds(-todaySchedule.StartExitHour.Second);

                                            if (!_logic.Parameters.ToleranceCountToLateEntry)
                                            {
                                                exit = exit.AddHours(-todaySchedule.StartExitHour.Hour);
                                                exit = exit.AddMinutes(-todaySchedule.StartExitHour.Minute);
                                                exit = exit.AddSeconds(-todaySchedule.StartExitHour.Second);
                                            }

                                            // Leaving inside a fixed period is pushed forward to
                                            // that period's stop, so the early-exit absence starts
                                            // after the fixed period, whose own absence is
                                            // recorded in the fixed-period section.
                                            if (_logic.Parameters.FaultInCaseOfMissingFixedSchedule)
                                            {
                                                if (todaySchedule.Fixed1)
                                                {
                                                    DateTime fixedStart = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStart1.Hour, todaySchedule.FixedStart1.Minute, todaySchedule.FixedStart1.Second);
                                                    DateTime fixedStop = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStop1.Hour, todaySchedule.FixedStop1.Minute, todaySchedule.FixedStop1.Second);
                                                    if (dateMoviment < fixedStop && dateMoviment > fixedStart)
                                                        dateMoviment = fixedStop;
                                                }

                                                if (todaySchedule.Fixed2)
                                                {
                                                    DateTime fixedStart = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStart2.Hour, todaySchedule.FixedStart2.Minute, todaySchedule.FixedStart2.Second);
                                                    DateTime fixedStop = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStop2.Hour, todaySchedule.FixedStop2.Minute, todaySchedule.FixedStop2.Second);
                                                    if (dateMoviment < fixedStop && dateMoviment > fixedStart)
                                                        dateMoviment = fixedStop;
                                                }
                                            }


                                            if (dateMoviment < exit2)
                                            {
                                                // The scheduled exit minus the departure; only its
                                                // Hours and Minutes are used, so seconds are
                                                // dropped.
                                                TimeSpan d1 = exit - dateMoviment;
                                                int extraHoursDateTimeMinutes = d1.Minutes;
                                                int extraHoursDateTimeHours = d1.Hours;
                                                if (extraHoursDateTimeMinutes < 0)
                                                    extraHoursDateTimeMinutes *= -1;

                                                if (extraHoursDateTimeMinutes != 0 || extraHoursDateTimeHours != 0)
                                                {
                                                    DateTime startDateAbsence = dateMoviment.AddMinutes(-10);
                                                    DateTime endDateAbsence = exit.AddMinutes(10);

                                                    DataTable dtEmployeeAbsencesFromDateTemp = null;
                                                    if (_logic.Parameters.AbsenceInNotApprove)
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    else
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                                    {
                                                        lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                                        dtLateTimeAbsencesApplied.Rows.Add(dateMoviment, exit);

                                                        string idAbsence = "";
                                                        // Early exit is stored with the Fault reason, while
                                                        // late entries use the Late reason. It leaves late
                                                        // and lateTime unchanged.
                                                        _logic.DbMethods.addEmployeeAbsences(idEmployee, dateMoviment, exit, 1, Oids.oidReasonsFault, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (movimentType == Oids.oidMovimentsTypeEntryAfterBreak && _logic.Parameters.FaultInCaseOfLateEntryOrEarlyExitBreaks)
                                    {
                                        // Late return from a break: the break is chosen first,
                                        // then the return is checked against the break end plus
                                        // tolerance. If that check writes nothing, the actual time
                                        // away is checked instead.
                                        DateTime dateMoviment = Convert.ToDateTime(todayMoviments.Rows[i]["date"]);
                                        if (_logic.Parameters.IgnoreSecondsOfMovements)
                                        {
                                            dateMoviment = dateMoviment.AddSeconds(-dateMoviment.Second);
                                        }

                                        Breaks lunchBreak = null;

                                        int minute = int.MaxValue;

                                        // A single scheduled break is used as is. With several,
                                        // the first whose window contains the movement is used;
                                        // otherwise the one whose end is nearest, if under 60
                                        // minutes away. Example: breaks 10:00-10:15 and
                                        // 13:00-14:00 and a return at 14:20 pick the second break
                                        // (20 minutes from 14:00, 245 from 10:15).
                                        if (todaySchedule.BreaksList.Count == 1)
                                        {
                                            lunchBreak = todaySchedule.BreaksList[0];
                                        }
                                        else
                                        {
                                            //se tiver mais que um break procura aquele que esta mais perto
                                            for (int j = 0; j < todaySchedule.BreaksList.Count; j++)
                                            {
                                                Breaks lunchBreakTemp = todaySchedule.BreaksList[j];

                                                DateTime entryBreak = new DateTime(date.Year, date.Month, date.Day, lunchBreakTemp.EntryHour.Hour, lunchBreakTemp.EntryHour.Minute, lunchBreakTemp.EntryHour.Second);
                                                DateTime exitBreak = new DateTime(date.Year, date.Month, date.Day, lunchBreakTemp.ExitHour.Hour, lunchBreakTemp.ExitHour.Minute, lunchBreakTemp.ExitHour.Second);

                                                if (dateMoviment >= entryBreak && dateMoviment <= exitBreak)
                                                {
                                                    //achou o break
                                                    lunchBreak = lunchBreakTemp;
                                                    break;
                                                }

                                                // Distance is measured to the break end because this
                                                // row is a return. The absolute value lets an early
                                                // return match as well.
                                                TimeSpan difMinutes = exitBreak - dateMoviment;
                                                int dif = (int)difMinutes.TotalMinutes;
                                                if (dif < 0)
                                                    dif = dif * (-1);

                                                // Because of the strict 60-minute limit, a movement
                                                // an hour or more from every break end matches none.
                                                // Among the rest, the closest wins.
                                                if (dif < minute && dif < 60)
                                                {
                                                    minute = dif;
                                                    lunchBreak = lunchBreakTemp;
                                                }
                                            }
                                        }

                                        // No matching break, which includes a schedule with no
                                        // breaks, means this row gets no late-return check.
                                        if (lunchBreak != null)
                                        {
                                            // Records whether the tolerance check wrote an
                                            // absence, so the actual-duration check below does not
                                            // charge the same return twice.
                                            bool lateTimeVar = false;

                                            DateTime exitBreak = new DateTime(date.Year, date.Month, date.Day, lunchBreak.ExitHour.Hour, lunchBreak.ExitHour.Minute, lunchBreak.ExitHour.Second);
                                            // Only the Minute component of StopEntryHour is added
                                            // as the return tolerance, so an hour part in that
                                            // setting is ignored.
                                            DateTime exitBreakHour = exitBreak.AddMinutes(lunchBreak.StopEntryHour.Minute); //Tolerancia para entrar no break
                                            TimeSpan durationBreak = new TimeSpan(lunchBreak.Duration.Hour, lunchBreak.Duration.Minute, lunchBreak.Duration.Second);


                                            // A return inside a fixed period is pulled back to the
                                            // fixed start, the same way as the first entry.
                                            if (_logic.Parameters.FaultInCaseOfMissingFixedSchedule)
                                            {
                                                if (todaySchedule.Fixed1)
                                                {
                                                    DateTime fixedStart = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStart1.Hour, todaySchedule.FixedStart1.Minute, todaySchedule.FixedStart1.Second);
                                                    DateTime fixedStop = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStop1.Hour, todaySchedule.FixedStop1.Minute, todaySchedule.FixedStop1.Second);
                                                    if (dateMoviment > fixedStart && dateMoviment < fixedStop)
                                                        dateMoviment = fixedStart;
                                                }

                                                if (todaySchedule.Fixed2)
                                                {
                                                    DateTime fixedStart = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStart2.Hour, todaySchedule.FixedStart2.Minute, todaySchedule.FixedStart2.Second);
                                                    DateTime fixedStop = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStop2.Hour, todaySchedule.FixedStop2.Minute, todaySchedule.FixedStop2.Second);
                                                    if (dateMoviment > fixedStart && dateMoviment < fixedStop)
                                                        dateMoviment = fixedStart;
                                                }
                                            }

                                            // Example: break end 14:00, tolerance 00:05 and return
                                            // at 14:20 give 20 minutes with
                                            // ToleranceCountToLateEntry on and 15 with it off. The
                                            // value is then capped at the break's Duration.
                                            if (dateMoviment > exitBreakHour)
                                            {
                                                if (!_logic.Parameters.ToleranceCountToLateEntry)
                                                {
                                                    exitBreak = exitBreakHour;
                                                }

                                                TimeSpan lateDate = dateMoviment - exitBreak;

                                                //diferença de tempo maior que a duração do break vai continuar atrasado
                                                if (lateDate > durationBreak)
                                                {
                                                    // Lateness on a return is never counted as more than
                                                    // the break's own Duration.
                                                    lateDate = durationBreak;
                                                }
                                                    

                                                int extraHoursDateTimeMinutes = lateDate.Minutes;
                                                int extraHoursDateTimeHours = lateDate.Hours;
                                                if (extraHoursDateTimeMinutes < 0)
                                                    extraHoursDateTimeMinutes *= -1;

                                                if (extraHoursDateTimeMinutes != 0 || extraHoursDateTimeHours != 0)
                                                {
                                                    DateTime startDateAbsence = exitBreak.AddMinutes(-10);
                                                    DateTime endDateAbsence = dateMoviment.AddMinutes(10);

                                                    DataTable dtEmployeeAbsencesFromDateTemp;

                                                    if (_logic.Parameters.AbsenceInNotApprove)
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    else
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                                    {
                                                        lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                                        dtLateTimeAbsencesApplied.Rows.Add(exitBreak, dateMoviment);

                                                        //Texto no absence (xx:yy)
                                                        string idAbsence = "";
                                                        _logic.DbMethods.addEmployeeAbsences(idEmployee, exitBreak, dateMoviment, 1, Oids.oidReasonsLate, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);

                                                        // Unlike first-entry lateness, this sets late every
                                                        // time and adds to lateTime, so several late returns
                                                        // accumulate.
                                                        late = true;
                                                        lateTime = lateTime.AddHours(extraHoursDateTimeHours);
                                                        lateTime = lateTime.AddMinutes(extraHoursDateTimeMinutes);
                                                        lateTimeVar = true;
                                                    }
                                                }
                                            }

                                            // Fallback when the window check wrote nothing: time
                                            // away beyond Duration becomes a Late absence ending
                                            // at the return. Example: a break scheduled
                                            // 12:00-14:00 with Duration 01:00, leaving at 12:10
                                            // and returning at 13:25 pass the window check but
                                            // give 15 minutes, 13:10 to 13:25.
                                            if (i > 0 && !lateTimeVar) //Antes do movimento anterior este movimento não foi travado atraso ...
                                            {
                                                // The previous row must be the ExitForBreak that
                                                // opened this break; any other row leaves the return
                                                // unchecked.
                                                if (todayMoviments.Rows[i - 1]["movimentType"].ToString() == Oids.oidMovimentsTypeExitForBreak)
                                                {
                                                    DateTime breakExit = Convert.ToDateTime(todayMoviments.Rows[i - 1]["date"]);
                                                    if (_logic.Parameters.IgnoreSecondsOfMovements)
                                                        breakExit = breakExit.AddSeconds(-breakExit.Second);

                                                    TimeSpan timeBreak = dateMoviment - breakExit;

                                                    TimeSpan breakDuration = new TimeSpan(lunchBreak.Duration.Hour, lunchBreak.Duration.Minute, lunchBreak.Duration.Second);
                                                    // Only time away longer than Duration counts;
                                                    // exactly Duration is fine.
                                                    if (timeBreak > breakDuration)
                                                    {
                                                        TimeSpan difTotal = timeBreak - breakDuration;
                                                        // The return time minus the excess, so the span from
                                                        // here to the return equals the excess.
                                                        DateTime dateMomentBreakDuration = dateMoviment.AddMinutes(-difTotal.TotalMinutes);

                                                        TimeSpan d1 = dateMoviment - dateMomentBreakDuration;
                                                        int extraHoursDateTimeMinutes = d1.Minutes;
                                                        int extraHoursDateTimeHours = d1.Hours;

                                                        if (extraHoursDateTimeMinutes < 0)
                                                            extraHoursDateTimeMinutes *= -1;

                                                        // An excess under one minute writes nothing.
                                                        if (extraHoursDateTimeMinutes != 0 || extraHoursDateTimeHours != 0)
                                                        {
                                                            DateTime startDateAbsence = dateMomentBreakDuration.AddMinutes(-10);
                                                            DateTime endDateAbsence = dateMoviment.AddMinutes(10);

                                                            DataTable dtEmployeeAbsencesFromDateTemp;
                                                            if (_logic.Parameters.AbsenceInNotApprove)
                                                            {
                                                                dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                                            }
                                                            else
                                                            {
                                                                dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                                            }
                                                            if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                                            {
                                                                lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                                                dtLateTimeAbsencesApplied.Rows.Add(dateMomentBreakDuration, dateMoviment);

                                                                //Texto no absence (xx:yy)
                                                                string idAbsence = "";
                                                                _logic.DbMethods.addEmployeeAbsences(idEmployee, dateMomentBreakDuration, dateMoviment, 1, Oids.oidReasonsLate, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);

                                                                late = true;
                                                                lateTime = lateTime.AddHours(extraHoursDateTimeHours);
                                                                lateTime = lateTime.AddMinutes(extraHoursDateTimeMinutes);
                                                                lateTimeVar = true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (movimentType == Oids.oidMovimentsTypeExitForBreak && _logic.Parameters.FaultInCaseOfLateEntryOrEarlyExitBreaks)
                                    {
                                        DateTime dateMoviment = Convert.ToDateTime(todayMoviments.Rows[i]["date"]);
                                        if (_logic.Parameters.IgnoreSecondsOfMovements)
                                        {
                                            dateMoviment = dateMoviment.AddSeconds(-dateMoviment.Second);
                                        }

                                        Breaks lunchBreak = null;

                                        int minute = int.MaxValue;

                                        if (todaySchedule.BreaksList.Count == 1)
                                        {
                                            lunchBreak = todaySchedule.BreaksList[0];
                                        }
                                        else
                                        {
                                            //se tiver mais que um break procura aquele que esta mais perto
                                            for (int j = 0; j < todaySchedule.BreaksList.Count; j++)
                                            {
                                                Breaks lunchBreakTemp = todaySchedule.BreaksList[j];

                                                DateTime entryBreak = new DateTime(date.Year, date.Month, date.Day, lunchBreakTemp.EntryHour.Hour, lunchBreakTemp.EntryHour.Minute, lunchBreakTemp.EntryHour.Second);
                                                DateTime exitBreak = new DateTime(date.Year, date.Month, date.Day, lunchBreakTemp.ExitHour.Hour, lunchBreakTemp.ExitHour.Minute, lunchBreakTemp.ExitHour.Second);

                                                if (dateMoviment >= entryBreak && dateMoviment <= exitBreak)
                                                {
                                                    //achou o break
                                                    lunchBreak = lunchBreakTemp;
                                                    break;
                                                }

                                                TimeSpan difMinutes = entryBreak - dateMoviment;
                                                int dif = (int)difMinutes.TotalMinutes;
                                                if (dif < 0)
                                                    dif = dif * (-1);

                                                if (dif < minute && dif < 60)
                                                {
                                                    minute = dif;
                                                    lunchBreak = lunchBreakTemp;
                                                }
                                            }
                                        }
                                        if (lunchBreak != null)
                                        {
                                            DateTime entryBreak = new DateTime(date.Year, date.Month, date.Day, lunchBreak.EntryHour.Hour, lunchBreak.EntryHour.Minute, lunchBreak.EntryHour.Second);
                                            DateTime entryBreakHour = entryBreak.AddMinutes(-lunchBreak.StartExitHour.Minute); //Tolerancia para entrar no break
                                            TimeSpan durationBreak = new TimeSpan(lunchBreak.Duration.Hour, lunchBreak.Duration.Minute, lunchBreak.Duration.Second);

                                            if (_logic.Parameters.FaultInCaseOfMissingFixedSchedule)
                                            {
                                                if (todaySchedule.Fixed1)
                                                {
                                                    DateTime fixedStart = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStart1.Hour, todaySchedule.FixedStart1.Minute, todaySchedule.FixedStart1.Second);
                                                    DateTime fixedStop = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStop1.Hour, todaySchedule.FixedStop1.Minute, todaySchedule.FixedStop1.Second);
                                                    if (dateMoviment > fixedStart && dateMoviment < fixedStop)
                                                        dateMoviment = fixedStop;
                                                }

                                                if (todaySchedule.Fixed2)
                                                {
                                                    DateTime fixedStart = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStart2.Hour, todaySchedule.FixedStart2.Minute, todaySchedule.FixedStart2.Second);
                                                    DateTime fixedStop = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStop2.Hour, todaySchedule.FixedStop2.Minute, todaySchedule.FixedStop2.Second);
                                                    if (dateMoviment > fixedStart && dateMoviment < fixedStop)
                                                        dateMoviment = fixedStop;
                                                }
                                            }

                                            if (dateMoviment < entryBreakHour)
                                            {
                                                if (!_logic.Parameters.ToleranceCountToLateEntry)
                                                {
                                                    entryBreak = entryBreakHour;
                                                }

                                                TimeSpan lateDate = entryBreak - dateMoviment;

                                                //diferença de tempo maior que a duração do break vai continuar atrasado
                                                if (lateDate > durationBreak)
                                                    lateDate = durationBreak;

                                                int extraHoursDateTimeMinutes = lateDate.Minutes;
                                                int extraHoursDateTimeHours = lateDate.Hours;
                                                if (extraHoursDateTimeMinutes < 0)
                                                    extraHoursDateTimeMinutes *= -1;

                                                if (extraHoursDateTimeMinutes != 0 || extraHoursDateTimeHours != 0)
                                                {
                                                    DateTime startDateAbsence = dateMoviment.AddMinutes(-10);
                                                    DateTime endDateAbsence = entryBreak.AddMinutes(10);

                                                    DataTable dtEmployeeAbsencesFromDateTemp;

                                                    if (_logic.Parameters.AbsenceInNotApprove)
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    else
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                                    }

                                                    if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                                    {
                                                        lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                                        dtLateTimeAbsencesApplied.Rows.Add(dateMoviment, entryBreak);

                                                        //Texto no absence (xx:yy)
                                                        string idAbsence = "";
                                                        _logic.DbMethods.addEmployeeAbsences(idEmployee, dateMoviment, entryBreak, 1, Oids.oidReasonsFault, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure anywhere in the loop stops the remaining movements
                                // from being checked. Absences already written stay.
                                Shared.Log.Error((_logic.DbMethods.AccountID != "" ? _logic.DbMethods.AccountID + " " : "") + "Error extraHoursDiscountTolerancePeriod, for employee(id):  " + idEmployee, ex);
                            }
                        }
                    }
                }
            }

            #region Falta horário fixo
            //Verifica faltas de horários fixos configurados no header
            if (_logic.Parameters.FaultInCaseOfMissingFixedSchedule)
            {
                // This section needs at least one movement. A day with none is handled by the
                // separate block after it.
                if (todayMoviments.Rows.Count > 0)
                {
                    //ALteracao nao fazer esta validacao quando estamos em dias de ferias
                    if (!isHoliday || (isHoliday && _logic.Parameters.HolidayAsNormalDayIfEmployeeHasSchedule && idSchedule != Oids.oidSchedules))
                    {
                        if (!onVacancies)
                        {
                            if (idSchedule != Oids.oidSchedules) //A FALTA DE HORARIO FIXO SÓ FUNCIONA CASO ELE ESTEJA NO PONTO DE CONTROLO
                            {
                                // Fixed period 1 is built on date with no day shift, so it is
                                // compared with the movements as same-day times.
                                if (todaySchedule.Fixed1)
                                {
                                    DateTime startFixed1 = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStart1.Hour, todaySchedule.FixedStart1.Minute, todaySchedule.FixedStart1.Second);
                                    DateTime stopFixed1 = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStop1.Hour, todaySchedule.FixedStop1.Minute, todaySchedule.FixedStop1.Second);

                                    // A single movement is treated as no attendance for the whole
                                    // fixed period, which becomes one absence unless an absence
                                    // already overlaps it.
                                    if (todayMoviments.Rows.Count == 1)
                                    {
                                        //caso não tenha movimentos / faltou
                                        DateTime startDateAbsence = startFixed1.AddMinutes(-10);
                                        DateTime endDateAbsence = stopFixed1.AddMinutes(10);

                                        DataTable dtEmployeeAbsencesFromDateTemp;
                                        if (_logic.Parameters.AbsenceInNotApprove)
                                        {
                                            dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                        }
                                        else
                                        {
                                            dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                        }
                                        if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                        {
                                            // Only the Hours and Minutes of the period length are
                                            // stored, and a zero-length period writes nothing.
                                            TimeSpan d1 = stopFixed1 - startFixed1;
                                            int extraHoursDateTimeMinutes = d1.Minutes;
                                            int extraHoursDateTimeHours = d1.Hours;

                                            if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                            {
                                                lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                                dtLateTimeAbsencesApplied.Rows.Add(startFixed1, stopFixed1);

                                                //Texto no absence (xx:yy)
                                                string idAbsence = "";
                                                _logic.DbMethods.addEmployeeAbsences(idEmployee, startFixed1, stopFixed1, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Set when the loop writes any fixed-period absence. If
                                        // the loop writes none, the gap test after it checks
                                        // whether the whole period was spent away.
                                        bool entryDone = false;

                                        for (int n = 0; n < todayMoviments.Rows.Count; n++)
                                        {
                                            String movimentType = todayMoviments.Rows[n]["movimentType"].ToString();

                                            DateTime dateMoviment = Convert.ToDateTime(todayMoviments.Rows[n]["date"]);
                                            if (_logic.Parameters.IgnoreSecondsOfMovements)
                                                dateMoviment = dateMoviment.AddSeconds(-dateMoviment.Second);

                                            // An entry-type movement inside the period means the
                                            // employee was away from the period start, or from an
                                            // earlier movement inside it, up to this entry.
                                            // Example: period 10:00-12:00 and a first movement
                                            // that is an entry at 10:20 record 10:00-10:20.
                                            if (movimentType == Oids.oidMovimentsTypeEntryWork || movimentType == Oids.oidMovimentsTypeEntryAfterBreak || movimentType == Oids.oidMovimentsTypeEntryExtraHours)
                                            {
                                                if (dateMoviment > startFixed1 && dateMoviment < stopFixed1) //Se conseguiu bater no intervalo de fixo normal
                                                {
                                                    // If another movement lies after the period start
                                                    // and before this entry, the absence starts at the
                                                    // first row returned instead of at the period start.
                                                    // One second is taken off so this entry itself is
                                                    // not matched.
                                                    DataRow[] rowsCountingActualMomentAgain = todayMoviments.Select(string.Format("date > '{0}' AND date <= '{1}' ", Utils.DateTimeToString(startFixed1), Utils.DateTimeToString(dateMoviment.AddSeconds(-1))));
                                                    DateTime realStart = startFixed1;
                                                    DateTime realEnd = dateMoviment;
                                                    if (rowsCountingActualMomentAgain.Length > 0)
                                                    {
                                                        realStart = ((DateTime)rowsCountingActualMomentAgain[0]["date"]);
                                                    }


                                                    // Duplicate-check window of ten minutes on each side
                                                    // of the real interval, as in the other checks.
                                                    DateTime startDateAbsence = realStart.AddMinutes(-10);
                                                    DateTime endDateAbsence = realEnd.AddMinutes(10);

                                                    DataTable dtEmployeeAbsencesFromDateTemp;

                                                    if (_logic.Parameters.AbsenceInNotApprove)
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    else
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                                    {
                                                        // Only Hours and Minutes are kept. A span under one
                                                        // minute writes nothing and leaves entryDone false.
                                                        TimeSpan d1 = realEnd - realStart;
                                                        int extraHoursDateTimeMinutes = d1.Minutes;
                                                        int extraHoursDateTimeHours = d1.Hours;

                                                        if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                                        {
                                                            lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                                            dtLateTimeAbsencesApplied.Rows.Add(realStart, realEnd);

                                                            string idAbsence = "";
                                                            _logic.DbMethods.addEmployeeAbsences(idEmployee, realStart, realEnd, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                                            entryDone = true;
                                                        }

                                                    }

                                                }
                                                else if (n == 0 && dateMoviment > stopFixed1) // Caso tenha batido a picada a entrada fora da tolerância ex: meio dia até ás 15
                                                {
                                                    // The first movement comes after the whole period,
                                                    // so the entire period is recorded as missed.
                                                    DateTime startDateAbsence = startFixed1.AddMinutes(-10);
                                                    DateTime endDateAbsence = stopFixed1.AddMinutes(10);

                                                    DataTable dtEmployeeAbsencesFromDateTemp;

                                                    if (_logic.Parameters.AbsenceInNotApprove)
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    else
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                                    {
                                                        TimeSpan d1 = stopFixed1 - startFixed1;
                                                        int extraHoursDateTimeMinutes = d1.Minutes;
                                                        int extraHoursDateTimeHours = d1.Hours;

                                                        if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                                        {
                                                            lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                                            dtLateTimeAbsencesApplied.Rows.Add(startFixed1, stopFixed1);

                                                            string idAbsence = "";
                                                            _logic.DbMethods.addEmployeeAbsences(idEmployee, startFixed1, stopFixed1, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                                            entryDone = true;
                                                        }

                                                    }
                                                }

                                            }
                                            else if (movimentType == Oids.oidMovimentsTypeExitWork || movimentType == Oids.oidMovimentsTypeExitForBreak || movimentType == Oids.oidMovimentsTypeExitExtraHours)
                                            {
                                                // An exit inside the period starts an absence that
                                                // runs to the next movement before the period stop,
                                                // or to the stop itself. Example: period
                                                // 10:00-12:00, exit 11:00 and return 11:30 record
                                                // 11:00-11:30. n++ then skips the return, so it is
                                                // not handled again as an entry inside the period.
                                                if (dateMoviment > startFixed1 && dateMoviment < stopFixed1)
                                                {
                                                    DataRow[] rowsCountingActualMomentAgain = todayMoviments.Select(string.Format("date >= '{0}' AND date < '{1}' ", Utils.DateTimeToString(dateMoviment.AddSeconds(1)), Utils.DateTimeToString(stopFixed1)));
                                                    DateTime realStart = dateMoviment;
                                                    DateTime realEnd = stopFixed1;
                                                    // The first row returned after the exit ends the
                                                    // absence.
                                                    if (rowsCountingActualMomentAgain.Length > 0)
                                                    {
                                                        realEnd = ((DateTime)rowsCountingActualMomentAgain[0]["date"]);
                                                        n++;
                                                    }

                                                    DateTime startDateAbsence = realStart.AddMinutes(-10);
                                                    DateTime endDateAbsence = realEnd.AddMinutes(10);

                                                    DataTable dtEmployeeAbsencesFromDateTemp;
                                                    if (_logic.Parameters.AbsenceInNotApprove)
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    else
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                                    {
                                                        TimeSpan d1 = realEnd - realStart;
                                                        int extraHoursDateTimeMinutes = d1.Minutes;
                                                        int extraHoursDateTimeHours = d1.Hours;

                                                        if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                                        {
                                                            lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                                            dtLateTimeAbsencesApplied.Rows.Add(realStart, realEnd);

                                                            string idAbsence = "";
                                                            _logic.DbMethods.addEmployeeAbsences(idEmployee, realStart, realEnd, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                                            entryDone = true;
                                                        }

                                                    }
                                                }
                                                else if (n == (todayMoviments.Rows.Count - 1) && dateMoviment < startFixed1) // Caso tenha batido a picada a entrada fora da tolerância ex: meio dia até ás 15
                                                {
                                                    // The last movement is an exit before the period
                                                    // starts, so the entire period is recorded as
                                                    // missed.
                                                    DateTime startDateAbsence = startFixed1.AddMinutes(-10);
                                                    DateTime endDateAbsence = stopFixed1.AddMinutes(10);

                                                    DataTable dtEmployeeAbsencesFromDateTemp;
                                                    if (_logic.Parameters.AbsenceInNotApprove)
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    else
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                                    {
                                                        TimeSpan d1 = stopFixed1 - startFixed1;
                                                        int extraHoursDateTimeMinutes = d1.Minutes;
                                                        int extraHoursDateTimeHours = d1.Hours;

                                                        if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                                        {
                                                            lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                                            dtLateTimeAbsencesApplied.Rows.Add(startFixed1, stopFixed1);

                                                            string idAbsence = "";
                                                            _logic.DbMethods.addEmployeeAbsences(idEmployee, startFixed1, stopFixed1, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                                            entryDone = true;
                                                        }

                                                    }
                                                }

                                            }
                                        }

                                        // Gap test: if the last movement at or before the period
                                        // start is an exit and the first at or after the period
                                        // stop is an entry, the employee was away for the whole
                                        // period. Example: exit 09:50, entry 12:10 and period
                                        // 10:00-12:00 record 10:00-12:00.
                                        if (!entryDone)
                                        {
                                            DataRow[] rowsCountingActualMoment = todayMoviments.Select(string.Format("date <= '{0}' ", startFixed1.ToString("yyyy-MM-dd HH:mm:ss")));
                                            if (rowsCountingActualMoment.Length > 0)
                                            {
                                                // The last element returned is taken as the latest
                                                // movement at or before the period start.
                                                string movimentType = rowsCountingActualMoment[rowsCountingActualMoment.Length - 1]["movimentType"].ToString();

                                                //Get next momment
                                                rowsCountingActualMoment = todayMoviments.Select(string.Format("date >= '{0}' ", stopFixed1.ToString("yyyy-MM-dd HH:mm:ss")));
                                                // Without any movement at or after the period stop,
                                                // the gap test writes nothing.
                                                if (rowsCountingActualMoment.Length > 0)
                                                {
                                                    string movimentTypeNext = rowsCountingActualMoment[0]["movimentType"].ToString();

                                                    // Exit types are ExitWork, ExitForBreak and
                                                    // ExitExtraHours; entry types are EntryWork,
                                                    // EntryAfterBreak and EntryExtraHours, the same sets
                                                    // as in the loop.
                                                    if ((movimentType == Oids.oidMovimentsTypeExitWork || movimentType == Oids.oidMovimentsTypeExitForBreak || movimentType == Oids.oidMovimentsTypeExitExtraHours) &&
                                                        (movimentTypeNext == Oids.oidMovimentsTypeEntryWork || movimentTypeNext == Oids.oidMovimentsTypeEntryAfterBreak || movimentTypeNext == Oids.oidMovimentsTypeEntryExtraHours))
                                                    {

                                                        DateTime startDateAbsence = startFixed1.AddMinutes(-10);
                                                        DateTime endDateAbsence = stopFixed1.AddMinutes(10);

                                                        DataTable dtEmployeeAbsencesFromDateTemp;
                                                        if (_logic.Parameters.AbsenceInNotApprove)
                                                        {
                                                            dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                                        }
                                                        else
                                                        {
                                                            dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                                        }
                                                        if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                                        {
                                                            TimeSpan d1 = stopFixed1 - startFixed1;
                                                            int extraHoursDateTimeMinutes = d1.Minutes;
                                                            int extraHoursDateTimeHours = d1.Hours;

                                                            if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                                            {
                                                                lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                                                dtLateTimeAbsencesApplied.Rows.Add(startFixed1, stopFixed1);

                                                                string idAbsence = "";
                                                                _logic.DbMethods.addEmployeeAbsences(idEmployee, startFixed1, stopFixed1, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                                                entryDone = true;
                                                            }

                                                        }

                                                    }

                                                }
                                            }


                                        }

                                    }

                                }

                                // Fixed period 2 applies the same rules as period 1 to its own
                                // window.
                                if (todaySchedule.Fixed2)
                                {
                                    DateTime startFixed2 = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStart2.Hour, todaySchedule.FixedStart2.Minute, todaySchedule.FixedStart2.Second);
                                    DateTime stopFixed2 = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStop2.Hour, todaySchedule.FixedStop2.Minute, todaySchedule.FixedStop2.Second);


                                    if (todayMoviments.Rows.Count == 1)
                                    {
                                        //caso não tenha movimentos
                                        DateTime startDateAbsence = startFixed2.AddMinutes(-10);
                                        DateTime endDateAbsence = stopFixed2.AddMinutes(10);

                                        DataTable dtEmployeeAbsencesFromDateTemp;

                                        if (_logic.Parameters.AbsenceInNotApprove)
                                        {
                                            dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                        }
                                        else
                                        {
                                            dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                        }
                                        if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                        {
                                            TimeSpan d1 = stopFixed2 - startFixed2;
                                            int extraHoursDateTimeMinutes = d1.Minutes;
                                            int extraHoursDateTimeHours = d1.Hours;

                                            if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                            {
                                                lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                                dtLateTimeAbsencesApplied.Rows.Add(startFixed2, stopFixed2);

                                                //Texto no absence (xx:yy)
                                                string idAbsence = "";
                                                _logic.DbMethods.addEmployeeAbsences(idEmployee, startFixed2, stopFixed2, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                            }

                                        }
                                    }
                                    else
                                    {
                                        bool entryDoneFixed2 = false;
                                        // Unlike the period 1 loop, absences written in this loop
                                        // and in the gap test after it are not added to
                                        // lateTimeWithoutTolerance or dtLateTimeAbsencesApplied,
                                        // so the shortfall fault and addFaultToAbsences do not see
                                        // them.
                                        for (int n = 0; n < todayMoviments.Rows.Count; n++)
                                        {
                                            String movimentType = todayMoviments.Rows[n]["movimentType"].ToString();
                                            DateTime dateMoviment = Convert.ToDateTime(todayMoviments.Rows[n]["date"]);
                                            if (_logic.Parameters.IgnoreSecondsOfMovements)
                                                dateMoviment = dateMoviment.AddSeconds(-dateMoviment.Second);

                                            if (movimentType == Oids.oidMovimentsTypeEntryWork || movimentType == Oids.oidMovimentsTypeEntryAfterBreak || movimentType == Oids.oidMovimentsTypeEntryExtraHours)
                                            {
                                                if (dateMoviment > startFixed2 && dateMoviment < stopFixed2) //Se conseguiu bater no intervalo de fixo normal
                                                {
                                                    DataRow[] rowsCountingActualMomentAgain = todayMoviments.Select(string.Format("date > '{0}' AND date <= '{1}' ", Utils.DateTimeToString(startFixed2), Utils.DateTimeToString(dateMoviment.AddSeconds(-1))));
                                                    DateTime realStart = startFixed2;
                                                    DateTime realEnd = dateMoviment;
                                                    if (rowsCountingActualMomentAgain.Length > 0)
                                                    {
                                                        realStart = ((DateTime)rowsCountingActualMomentAgain[0]["date"]);
                                                    }


                                                    DateTime startDateAbsence = realStart.AddMinutes(-10);
                                                    DateTime endDateAbsence = realEnd.AddMinutes(10);

                                                    DataTable dtEmployeeAbsencesFromDateTemp;

                                                    if (_logic.Parameters.AbsenceInNotApprove)
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    else
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                                    {
                                                        TimeSpan d1 = realEnd - realStart;
                                                        int extraHoursDateTimeMinutes = d1.Minutes;
                                                        int extraHoursDateTimeHours = d1.Hours;

                                                        if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                                        {
                                                            //Texto no absence (xx:yy)
                                                            string idAbsence = "";
                                                            _logic.DbMethods.addEmployeeAbsences(idEmployee, realStart, realEnd, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                                            entryDoneFixed2 = true;
                                                        }

                                                    }
                                                }
                                                else if (n == 0 && dateMoviment > stopFixed2) // Caso tenha batido a picada a entrada fora da tolerância ex: meio dia até ás 15
                                                {
                                                    DateTime startDateAbsence = startFixed2.AddMinutes(-10);
                                                    DateTime endDateAbsence = stopFixed2.AddMinutes(10);

                                                    DataTable dtEmployeeAbsencesFromDateTemp;
                                                    if (_logic.Parameters.AbsenceInNotApprove)
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    else
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                                    {
                                                        TimeSpan d1 = stopFixed2 - startFixed2;
                                                        int extraHoursDateTimeMinutes = d1.Minutes;
                                                        int extraHoursDateTimeHours = d1.Hours;

                                                        if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                                        {
                                                            //Texto no absence (xx:yy)
                                                            string idAbsence = "";
                                                            _logic.DbMethods.addEmployeeAbsences(idEmployee, startFixed2, stopFixed2, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                                            entryDoneFixed2 = true;
                                                        }

                                                    }
                                                }

                                            }
                                            else if (movimentType == Oids.oidMovimentsTypeExitWork || movimentType == Oids.oidMovimentsTypeExitForBreak || movimentType == Oids.oidMovimentsTypeExitExtraHours)
                                            {
                                                if (dateMoviment > startFixed2 && dateMoviment < stopFixed2)
                                                {
                                                    DataRow[] rowsCountingActualMomentAgain = todayMoviments.Select(string.Format("date >= '{0}' AND date < '{1}' ", Utils.DateTimeToString(dateMoviment.AddSeconds(1)), Utils.DateTimeToString(stopFixed2)));
                                                    DateTime realStart = dateMoviment;
                                                    DateTime realEnd = stopFixed2;
                                                    if (rowsCountingActualMomentAgain.Length > 0)
                                                    {
                                                        realEnd = ((DateTime)rowsCountingActualMomentAgain[0]["date"]);
                                                        n++;
                                                    }

                                                    DateTime startDateAbsence = realStart.AddMinutes(-10);
                                                    DateTime endDateAbsence = realEnd.AddMinutes(10);

                                                    DataTable dtEmployeeAbsencesFromDateTemp;
                                                    if (_logic.Parameters.AbsenceInNotApprove)
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    else
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                                    {
                                                        TimeSpan d1 = realEnd - realStart;
                                                        int extraHoursDateTimeMinutes = d1.Minutes;
                                                        int extraHoursDateTimeHours = d1.Hours;

                                                        if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                                        {
                                                            //Texto no absence (xx:yy)
                                                            string idAbsence = "";
                                                            _logic.DbMethods.addEmployeeAbsences(idEmployee, realStart, realEnd, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                                            entryDoneFixed2 = true;
                                                        }
                                                    }
                                                }
                                                else if (n == (todayMoviments.Rows.Count - 1) && dateMoviment < startFixed2) // Caso tenha batido a picada a entrada fora da tolerância ex: meio dia até ás 15
                                                {
                                                    DateTime startDateAbsence = startFixed2.AddMinutes(-10);
                                                    DateTime endDateAbsence = stopFixed2.AddMinutes(10);

                                                    DataTable dtEmployeeAbsencesFromDateTemp;
                                                    if (_logic.Parameters.AbsenceInNotApprove)
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    else
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                                    {
                                                        TimeSpan d1 = stopFixed2 - startFixed2;
                                                        int extraHoursDateTimeMinutes = d1.Minutes;
                                                        int extraHoursDateTimeHours = d1.Hours;

                                                        if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                                        {
                                                            //Texto no absence (xx:yy)
                                                            string idAbsence = "";
                                                            _logic.DbMethods.addEmployeeAbsences(idEmployee, startFixed2, stopFixed2, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                                            entryDoneFixed2 = true;
                                                        }

                                                    }
                                                }

                                            }
                                        }

                                        //se estiveram dentro do horario não faz nada, la em cima ja deu falta de atraso entrou ou saiu a uont ou neste fixo

                                        if (!entryDoneFixed2)
                                        {
                                            DataRow[] rowsCountingActualMoment = todayMoviments.Select(string.Format("date <= '{0}' ", startFixed2.ToString("yyyy-MM-dd HH:mm:ss")));
                                            if (rowsCountingActualMoment.Length > 0)
                                            {
                                                string movimentType = rowsCountingActualMoment[rowsCountingActualMoment.Length - 1]["movimentType"].ToString();

                                                //Get next momment
                                                rowsCountingActualMoment = todayMoviments.Select(string.Format("date >= '{0}' ", stopFixed2.ToString("yyyy-MM-dd HH:mm:ss")));
                                                if (rowsCountingActualMoment.Length > 0)
                                                {
                                                    string movimentTypeNext = rowsCountingActualMoment[0]["movimentType"].ToString();

                                                    if ((movimentType == Oids.oidMovimentsTypeExitWork || movimentType == Oids.oidMovimentsTypeExitForBreak || movimentType == Oids.oidMovimentsTypeExitExtraHours) &&
                                                        (movimentTypeNext == Oids.oidMovimentsTypeEntryWork || movimentTypeNext == Oids.oidMovimentsTypeEntryAfterBreak || movimentTypeNext == Oids.oidMovimentsTypeEntryExtraHours))
                                                    {
                                                        DateTime startDateAbsence = startFixed2.AddMinutes(-10);
                                                        DateTime endDateAbsence = stopFixed2.AddMinutes(10);

                                                        DataTable dtEmployeeAbsencesFromDateTemp;
                                                        if (_logic.Parameters.AbsenceInNotApprove)
                                                        {
                                                            dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                                        }
                                                        else
                                                        {
                                                            dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                                        }
                                                        if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                                        {
                                                            TimeSpan d1 = stopFixed2 - startFixed2;
                                                            int extraHoursDateTimeMinutes = d1.Minutes;
                                                            int extraHoursDateTimeHours = d1.Hours;

                                                            if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                                            {
                                                                //Texto no absence (xx:yy)
                                                                string idAbsence = "";
                                                                _logic.DbMethods.addEmployeeAbsences(idEmployee, startFixed2, stopFixed2, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                                                entryDoneFixed2 = true;
                                                            }

                                                        }

                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // With no movements at all, each fixed period is charged whole. When absences already
            // overlap it, only the gaps between them are charged.
            if (_logic.Parameters.FaultInCaseOfMissingFixedSchedule && todayMoviments.Rows.Count == 0)
            {
                if (!isHoliday || (isHoliday && _logic.Parameters.HolidayAsNormalDayIfEmployeeHasSchedule && idSchedule != Oids.oidSchedules))
                {
                    if (!onVacancies && idSchedule != Oids.oidSchedules)
                    {
                        if (todaySchedule.Fixed1)
                        {
                            DateTime startFixed1 = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStart1.Hour, todaySchedule.FixedStart1.Minute, todaySchedule.FixedStart1.Second);
                            DateTime stopFixed1 = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStop1.Hour, todaySchedule.FixedStop1.Minute, todaySchedule.FixedStop1.Second);

                            DateTime startDateAbsence = startFixed1.AddMinutes(-10);
                            DateTime endDateAbsence = stopFixed1.AddMinutes(10);

                            DataTable dtEmployeeAbsencesFromDateTemp;
                            if (_logic.Parameters.AbsenceInNotApprove)
                            {
                                dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                            }
                            else
                            {
                                dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                            }
                            if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                            {
                                TimeSpan d1 = stopFixed1 - startFixed1;
                                int extraHoursDateTimeMinutes = d1.Minutes;
                                int extraHoursDateTimeHours = d1.Hours;

                                if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                {
                                    lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                    dtLateTimeAbsencesApplied.Rows.Add(startFixed1, stopFixed1);

                                    //Texto no absence (xx:yy)
                                    string idAbsence = "";
                                    _logic.DbMethods.addEmployeeAbsences(idEmployee, startFixed1, stopFixed1, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                }
                            }
                            else
                            {
                                // Walks the existing absences in the order returned. Each gap
                                // between the current start and the next absence's start is
                                // filled, and the walk then continues from that absence's end.
                                // Example: period 09:00-13:00 with an absence 10:00-11:00 records
                                // 09:00-10:00 and 11:00-13:00.
                                DateTime dateStart = startFixed1;
                                foreach (DataRow r in dtEmployeeAbsencesFromDateTemp.Rows)
                                {
                                    DateTime absenceStart = Convert.ToDateTime(r["startDate"]);
                                    if (dateStart < absenceStart)
                                    {
                                        // The first gap is checked from the period start exactly.
                                        // Later gaps are checked from one second after the
                                        // previous absence ends, so the query does not return that
                                        // absence again.
                                        if (dateStart == startFixed1)
                                            startDateAbsence = dateStart;
                                        else
                                            startDateAbsence = dateStart.AddSeconds(1);
                                        // The check window stops one second before the next
                                        // absence so the query does not return it.
                                        endDateAbsence = absenceStart.AddSeconds(-1);

                                        DataTable dtEmployeeAbsencesFromDateTemp2;
                                        if (_logic.Parameters.AbsenceInNotApprove)
                                        {
                                            dtEmployeeAbsencesFromDateTemp2 = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                        }
                                        else
                                        {
                                            dtEmployeeAbsencesFromDateTemp2 = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                        }
                                        if (dtEmployeeAbsencesFromDateTemp2 == null || dtEmployeeAbsencesFromDateTemp2.Rows.Count == 0)
                                        {
                                            TimeSpan d1 = absenceStart - dateStart;
                                            int extraHoursDateTimeMinutes = d1.Minutes;
                                            int extraHoursDateTimeHours = d1.Hours;

                                            if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                            {
                                                lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                                dtLateTimeAbsencesApplied.Rows.Add(dateStart, absenceStart);

                                                //Texto no absence (xx:yy)
                                                string idAbsence = "";
                                                _logic.DbMethods.addEmployeeAbsences(idEmployee, dateStart, absenceStart, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                            }
                                        }

                                    }
                                    // The next gap begins where this absence ends.
                                    dateStart = Convert.ToDateTime(r["endDate"]);
                                }

                                // Whatever remains between the last absence's end and the period
                                // stop is charged as a final gap.
                                if (dateStart < stopFixed1)
                                {
                                    startDateAbsence = dateStart.AddSeconds(1);
                                    endDateAbsence = stopFixed1;

                                    DataTable dtEmployeeAbsencesFromDateTemp2;
                                    if (_logic.Parameters.AbsenceInNotApprove)
                                    {
                                        dtEmployeeAbsencesFromDateTemp2 = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                    }
                                    else
                                    {
                                        dtEmployeeAbsencesFromDateTemp2 = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                    }
                                    if (dtEmployeeAbsencesFromDateTemp2 == null || dtEmployeeAbsencesFromDateTemp2.Rows.Count == 0)
                                    {
                                        TimeSpan d1 = stopFixed1 - dateStart;
                                        int extraHoursDateTimeMinutes = d1.Minutes;
                                        int extraHoursDateTimeHours = d1.Hours;

                                        if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                        {
                                            lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                            dtLateTimeAbsencesApplied.Rows.Add(dateStart, stopFixed1);

                                            //Texto no absence (xx:yy)
                                            string idAbsence = "";
                                            _logic.DbMethods.addEmployeeAbsences(idEmployee, dateStart, stopFixed1, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                        }
                                    }

                                }


                            }



                        }

                        // Period 2 follows the same whole-or-gaps rule.
                        if (todaySchedule.Fixed2)
                        {
                            DateTime startFixed2 = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStart2.Hour, todaySchedule.FixedStart2.Minute, todaySchedule.FixedStart2.Second);
                            DateTime stopFixed2 = new DateTime(date.Year, date.Month, date.Day, todaySchedule.FixedStop2.Hour, todaySchedule.FixedStop2.Minute, todaySchedule.FixedStop2.Second);

                            DateTime startDateAbsence = startFixed2.AddMinutes(-10);
                            DateTime endDateAbsence = stopFixed2.AddMinutes(10);

                            DataTable dtEmployeeAbsencesFromDateTemp;
                            if (_logic.Parameters.AbsenceInNotApprove)
                            {
                                dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                            }
                            else
                            {
                                dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                            }
                            if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                            {
                                TimeSpan d1 = stopFixed2 - startFixed2;
                                int extraHoursDateTimeMinutes = d1.Minutes;
                                int extraHoursDateTimeHours = d1.Hours;

                                if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                {
                                    lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                    dtLateTimeAbsencesApplied.Rows.Add(startFixed2, stopFixed2);

                                    //Texto no absence (xx:yy)
                                    string idAbsence = "";
                                    _logic.DbMethods.addEmployeeAbsences(idEmployee, startFixed2, stopFixed2, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                }
                            }
                            else
                            {
                                DateTime dateStart = startFixed2;
                                foreach (DataRow r in dtEmployeeAbsencesFromDateTemp.Rows)
                                {
                                    DateTime absenceStart = Convert.ToDateTime(r["startDate"]);
                                    if (dateStart < absenceStart)
                                    {
                                        if (dateStart == startFixed2)
                                            startDateAbsence = dateStart;
                                        else
                                            startDateAbsence = dateStart.AddSeconds(1);
                                        endDateAbsence = absenceStart.AddSeconds(-1);

                                        DataTable dtEmployeeAbsencesFromDateTemp2;
                                        if (_logic.Parameters.AbsenceInNotApprove)
                                        {
                                            dtEmployeeAbsencesFromDateTemp2 = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                        }
                                        else
                                        {
                                            dtEmployeeAbsencesFromDateTemp2 = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                        }
                                        if (dtEmployeeAbsencesFromDateTemp2 == null || dtEmployeeAbsencesFromDateTemp2.Rows.Count == 0)
                                        {
                                            TimeSpan d1 = absenceStart - dateStart;
                                            int extraHoursDateTimeMinutes = d1.Minutes;
                                            int extraHoursDateTimeHours = d1.Hours;

                                            if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                            {
                                                lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                                dtLateTimeAbsencesApplied.Rows.Add(dateStart, absenceStart);

                                                //Texto no absence (xx:yy)
                                                string idAbsence = "";
                                                _logic.DbMethods.addEmployeeAbsences(idEmployee, dateStart, absenceStart, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                            }
                                        }

                                    }
                                    dateStart = Convert.ToDateTime(r["endDate"]);
                                }

                                if (dateStart < stopFixed2)
                                {
                                    startDateAbsence = dateStart.AddSeconds(1);
                                    endDateAbsence = stopFixed2;

                                    DataTable dtEmployeeAbsencesFromDateTemp2;
                                    if (_logic.Parameters.AbsenceInNotApprove)
                                    {
                                        dtEmployeeAbsencesFromDateTemp2 = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                    }
                                    else
                                    {
                                        dtEmployeeAbsencesFromDateTemp2 = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                    }
                                    if (dtEmployeeAbsencesFromDateTemp2 == null || dtEmployeeAbsencesFromDateTemp2.Rows.Count == 0)
                                    {
                                        TimeSpan d1 = stopFixed2 - dateStart;
                                        int extraHoursDateTimeMinutes = d1.Minutes;
                                        int extraHoursDateTimeHours = d1.Hours;

                                        if (extraHoursDateTimeMinutes > 0 || extraHoursDateTimeHours > 0)
                                        {
                                            lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(extraHoursDateTimeHours, extraHoursDateTimeMinutes, 0));
                                            dtLateTimeAbsencesApplied.Rows.Add(dateStart, stopFixed2);

                                            //Texto no absence (xx:yy)
                                            string idAbsence = "";
                                            _logic.DbMethods.addEmployeeAbsences(idEmployee, dateStart, stopFixed2, 1, Oids.oidReasonsFaultFixedSchedule, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, extraHoursDateTimeHours, extraHoursDateTimeMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                        }
                                    }

                                }


                            }

                        }
                    }
                }
            }
            #endregion

            // With exactly two movements, taken as the entry and the exit, each break lying wholly
            // between them becomes a Fault absence.
            if (_logic.Parameters.AddAbsenceIfNoBreakMovements && todayMoviments.Rows.Count == 2)
            {
                if (!isHoliday || (isHoliday && _logic.Parameters.HolidayAsNormalDayIfEmployeeHasSchedule && idSchedule != Oids.oidSchedules))
                {
                    if (!onVacancies && idSchedule != Oids.oidSchedules)
                    {
                        // Seconds are not trimmed here, even when IgnoreSecondsOfMovements is on.
                        DateTime dateEntry = Convert.ToDateTime(todayMoviments.Rows[0]["date"]);
                        DateTime dateExit = Convert.ToDateTime(todayMoviments.Rows[1]["date"]);
                        for (int k = 0; k < todaySchedule.BreaksList.Count; k++)
                        {
                            Breaks lunchBreak = todaySchedule.BreaksList[k];
                            // exitBreak holds the break's EntryHour (its start) and entryBreak
                            // holds its ExitHour (its end), naming them after the employee's exit
                            // for the break and entry after it.
                            DateTime exitBreak = new DateTime(date.Year, date.Month, date.Day, lunchBreak.EntryHour.Hour, lunchBreak.EntryHour.Minute, lunchBreak.EntryHour.Second);
                            DateTime entryBreak = new DateTime(date.Year, date.Month, date.Day, lunchBreak.ExitHour.Hour, lunchBreak.ExitHour.Minute, lunchBreak.ExitHour.Second);
                            TimeSpan durationBreak = new TimeSpan(lunchBreak.Duration.Hour, lunchBreak.Duration.Minute, lunchBreak.Duration.Second);

                            // The break must start after the entry and end before the exit.
                            // Example: in at 09:00, out at 18:00 and a break 13:00-14:30 with
                            // Duration 01:00 record 13:00-14:00, the window capped at Duration.
                            if (dateEntry < exitBreak && dateExit > entryBreak)
                            {
                                TimeSpan timeToAdd = entryBreak - exitBreak;
                                if (timeToAdd.TotalMinutes > durationBreak.TotalMinutes)
                                {
                                    timeToAdd = durationBreak;
                                    entryBreak = exitBreak.Add(durationBreak);
                                }
                                int timeToAddMinutes = timeToAdd.Minutes;
                                int timeToAddHours = timeToAdd.Hours;
                                if (timeToAddMinutes < 0)
                                    timeToAddMinutes *= -1;

                                if (timeToAddMinutes != 0 || timeToAddHours != 0)
                                {
                                    DateTime startDateAbsence = exitBreak.AddMinutes(-10);
                                    DateTime endDateAbsence = entryBreak.AddMinutes(10);

                                    DataTable dtEmployeeAbsencesFromDateTemp;
                                    if (_logic.Parameters.AbsenceInNotApprove)
                                    {
                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                    }
                                    else
                                    {
                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                    }
                                    if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                    {
                                        lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(timeToAddHours, timeToAddMinutes, 0));
                                        dtLateTimeAbsencesApplied.Rows.Add(exitBreak, entryBreak);

                                        //Texto no absence (xx:yy)
                                        string idAbsence = "";
                                        // This call passes 0 where the other absence writes pass
                                        // 1.
                                        _logic.DbMethods.addEmployeeAbsences(idEmployee, exitBreak, entryBreak, 0, Oids.oidReasonsFault, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, timeToAddHours, timeToAddMinutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            #region BreakLongerThanSpecifiedDuration
            // Break overrun: each exit followed by an entry is treated as a break. Time beyond the
            // matched break's Duration is taken out of the extra and full effective hours and
            // recorded as a Fault absence ending at the return.
            try
            {
                if (_logic.Parameters.AddAbsenceIfBreakLongerThanDuration)
                {
                    if (!isHoliday || (isHoliday && _logic.Parameters.HolidayAsNormalDayIfEmployeeHasSchedule && idSchedule != Oids.oidSchedules))
                    {
                        if (!onVacancies && idSchedule != Oids.oidSchedules && todayMoviments.Rows.Count > 2)
                        {
                            // k starts at 1 and stops one before the last row, so the first row
                            // never starts a pair and every pair has both of its rows.
                            for (int k = 1; k < todayMoviments.Rows.Count - 1; k++)
                            {
                                string moviment1 = todayMoviments.Rows[k]["movimentType"].ToString();
                                string moviment2 = todayMoviments.Rows[k + 1]["movimentType"].ToString();

                                // Only an exit-type row followed by an entry-type row forms a
                                // break; other pairs are skipped.
                                if (moviment1 == Oids.oidMovimentsTypeExitWork || moviment1 == Oids.oidMovimentsTypeExitForBreak || moviment1 == Oids.oidMovimentsTypeExitExtraHours)
                                {
                                    if (moviment2 == Oids.oidMovimentsTypeEntryWork || moviment2 == Oids.oidMovimentsTypeEntryAfterBreak || moviment2 == Oids.oidMovimentsTypeEntryExtraHours)
                                    {
                                        DateTime exitWork = Convert.ToDateTime(todayMoviments.Rows[k]["date"]);
                                        DateTime entrytWork = Convert.ToDateTime(todayMoviments.Rows[k + 1]["date"]);
                                        if (_logic.Parameters.IgnoreSecondsOfMovements)
                                        {
                                            entrytWork = entrytWork.AddSeconds(-entrytWork.Second);
                                            exitWork = exitWork.AddSeconds(-exitWork.Second);
                                        }


                                        // GetCorrectBreak picks the scheduled break for this exit.
                                        // With no match, the pair is skipped.
                                        Breaks correctBreak = GetCorrectBreak(todaySchedule, exitWork, date, startDay, endDay);

                                        if (correctBreak != null)
                                        {
                                            TimeSpan breakDuration = new TimeSpan(correctBreak.Duration.Hour, correctBreak.Duration.Minute, correctBreak.Duration.Second);
                                            TimeSpan breakTime2 = entrytWork - exitWork;

                                            // A break equal to or shorter than Duration changes
                                            // nothing.
                                            if (breakTime2 > breakDuration)
                                            {
                                                TimeSpan toDecraseFromBreakTime = breakTime2 - breakDuration;
                                                // Example: leaving at 13:00, returning at 14:20 with
                                                // Duration 01:00 gives a 20-minute excess, so
                                                // extraHours 01:00 becomes 00:40. Both totals are
                                                // floored at zero.
                                                extraHours = extraHours.Add(-toDecraseFromBreakTime);
                                                if (extraHours.TotalMinutes < 0)
                                                    extraHours = new TimeSpan(0, 0, 0);

                                                tsFullEffectiveWorkHours = tsFullEffectiveWorkHours.Add(-toDecraseFromBreakTime);
                                                if (tsFullEffectiveWorkHours.TotalMinutes < 0)
                                                    tsFullEffectiveWorkHours = new TimeSpan(0, 0, 0);


                                                // Effective hours drop only when the reduced full
                                                // effective time falls below the expected hours;
                                                // otherwise they stay as given.
                                                if (tsFullEffectiveWorkHours < expectedWorkHours)
                                                    effectiveWorkHours = tsFullEffectiveWorkHours;


                                                dtEffectiveWorkHours = new DateTime(1800, 01, 01, effectiveWorkHours.Hours, effectiveWorkHours.Minutes, effectiveWorkHours.Seconds);
                                                // Rebuilding from the extraHours parameter replaces
                                                // the earlier adjustments to dtExtraHours in this
                                                // method (tolerance discount, ignore flag, minimum
                                                // and fixed deduction) with the parameter minus the
                                                // excess.
                                                dtExtraHours = new DateTime(1800, 01, 01 + extraHours.Days, extraHours.Hours, extraHours.Minutes, extraHours.Seconds);
                                                dtFullEffectiveWorkHours = new DateTime(1800, 01, 01, tsFullEffectiveWorkHours.Hours, tsFullEffectiveWorkHours.Minutes, tsFullEffectiveWorkHours.Seconds);

                                                // The return minus the excess, so the absence covers
                                                // the last part of the break: 14:00 to 14:20 in the
                                                // example above.
                                                DateTime exitWorkToSum = entrytWork.Add(-toDecraseFromBreakTime);

                                                int minutesTimeToAdd = toDecraseFromBreakTime.Minutes;
                                                int hoursTimeToAdd = toDecraseFromBreakTime.Hours;
                                                if (minutesTimeToAdd < 0)
                                                    minutesTimeToAdd *= -1;

                                                if (minutesTimeToAdd != 0 || hoursTimeToAdd != 0)
                                                {
                                                    DateTime startDateAbsence = exitWorkToSum.AddMinutes(-10);
                                                    DateTime endDateAbsence = entrytWork.AddMinutes(10);

                                                    DataTable dtEmployeeAbsencesFromDateTemp;
                                                    if (_logic.Parameters.AbsenceInNotApprove)
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    else
                                                    {
                                                        dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                                                    }
                                                    if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                                                    {
                                                        lateTimeWithoutTolerance = lateTimeWithoutTolerance.Add(new TimeSpan(hoursTimeToAdd, minutesTimeToAdd, 0));
                                                        dtLateTimeAbsencesApplied.Rows.Add(exitWorkToSum, entrytWork);

                                                        //Texto no absence (xx:yy)
                                                        string idAbsence = "";
                                                        _logic.DbMethods.addEmployeeAbsences(idEmployee, exitWorkToSum, entrytWork, 0, Oids.oidReasonsFault, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, hoursTimeToAdd, minutesTimeToAdd, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            }

                        }
                    }
                }
            }
            catch (Exception ex) { Shared.Log.Error((_logic.DbMethods.AccountID != "" ? _logic.DbMethods.AccountID + " " : "") + "", ex); };
            #endregion


            #region FaltaSeDiaInteiro
            // Employee settings are read by name: mandatoryToMake2Movements sets noMoviments and
            // mandatoryToMake4Movements sets noExceptions. Any read error is swallowed, leaving
            // whatever values were read before it.
            bool noMoviments = false;
            bool noExceptions = false;

            // This table is read again later to override the night-shift hours.
            DataTable dtEmployeeParameters = _logic.DbMethods.GetEmployeesParameters(idEmployee);
            if (dtEmployeeParameters != null && dtEmployeeParameters.Rows.Count > 0)
            {
                try
                {
                    for (int e = 0; e < dtEmployeeParameters.Rows.Count; e++)
                    {
                        switch (dtEmployeeParameters.Rows[e]["name"].ToString())
                        {
                            case "mandatoryToMake2Movements":
                                noMoviments = _logic.Parameters.ConvertStringToBoolean(dtEmployeeParameters.Rows[e]["value"].ToString());
                                break;
                            case "mandatoryToMake4Movements":
                                noExceptions = _logic.Parameters.ConvertStringToBoolean(dtEmployeeParameters.Rows[e]["value"].ToString());
                                break;
                        }
                    }
                }
                catch (Exception) { }
            }

            // A fault day is passed to addFaultToAbsences. A half holiday passes the expected
            // hours as the length with the flag false; otherwise the flag is true and the length
            // is zero.
            if (fault == true)
            {
                if (halfHoliday)
                {
                    addFaultToAbsences(idEmployee, date, false, dtExpectedWorkHours.TimeOfDay, startDay, endDay, todayMoviments, dtSchedule, todaySchedule, dtLateTimeAbsencesApplied);
                }
                else
                {
                    addFaultToAbsences(idEmployee, date, true, new TimeSpan(0, 0, 0), startDay, endDay, todayMoviments, dtSchedule, todaySchedule, dtLateTimeAbsencesApplied);
                }
            }
            else if (dtEffectiveWorkHours < dtExpectedWorkHours)//Aplica falta caso o function tenha trabalhado menos que o esperado
            {
                if (_logic.Parameters.AbsenceInNotFullWork)
                {
                    // Besides the usual holiday rule, half holidays are also admitted here.
                    if (!isHoliday || (isHoliday && _logic.Parameters.HolidayAsNormalDayIfEmployeeHasSchedule && idSchedule != Oids.oidSchedules) || (isHoliday & halfHoliday))
                    {
                        // Starts true, and only the MaxAbsencesWorkDays floor can clear it.
                        bool faultApplied = true;

                        // Missing time is expected minus effective, less the absences
                        // GetTotalAbsencesForDay reports and the lateTimeWithoutTolerance written
                        // above. Example: 8 h expected, 6 h worked, 0 reported and 30 minutes of
                        // lateness give 1 h 30 min.
                        TimeSpan effectiveTimeLess = (dtExpectedWorkHours.TimeOfDay - dtEffectiveWorkHours.TimeOfDay) - GetTotalAbsencesForDay(idEmployee, startDay, endDay) - lateTimeWithoutTolerance;
                        if (effectiveTimeLess.TotalMinutes > 0)
                        {
                            if (_logic.Parameters.MaxAbsencesWorkDays > 0)
                            {
                                // MaxAbsencesWorkDays acts as a floor: a missing time below it
                                // writes no fault. Example: 60 minutes missing against a setting
                                // of 90.
                                TimeSpan dtMinWorkHoursAbsences = TimeSpan.FromMinutes(_logic.Parameters.MaxAbsencesWorkDays);
                                if (effectiveTimeLess < dtMinWorkHoursAbsences)
                                    faultApplied = false;
                            }

                            if (faultApplied)
                            {
                                // The fault flag set here can still be replaced when the day's
                                // absences are read back before saving.
                                fault = true;
                                //O ENTRY E EXIT NÂO INTERESSAM CASO O BOOL SEJA TRUE O METODO NÃO OS USA PORTANTO PODEM SER STRINGS VAZIAS
                                addFaultToAbsences(idEmployee, date, false, effectiveTimeLess, startDay, endDay, todayMoviments, dtSchedule, todaySchedule, dtLateTimeAbsencesApplied);
                            }
                        }

                    }
                }
            }


            //ALTEREI AOUI PARA JA NÃO EXISTIR DIAS POR PREENCHER
            if (todaySchedule.IdSchedules != Oids.oidSchedules)
            {
                // noMoviments takes precedence; noExceptions is checked only when noMoviments is
                // false.
                if (noMoviments)
                {
                    if (todayMoviments.Rows.Count == 1)
                    {
                        // The scheduled exit on date, shifted into the workday.
                        DateTime noMovimentDateTime = new DateTime(date.Year, date.Month, date.Day, todaySchedule.ExitHour.Hour, todaySchedule.ExitHour.Minute, todaySchedule.ExitHour.Second);
                        if (noMovimentDateTime > endDay)
                            noMovimentDateTime = noMovimentDateTime.AddDays(-1);
                        if (noMovimentDateTime < startDay)
                            noMovimentDateTime = noMovimentDateTime.AddDays(1);

                        // With one movement the absence ends at the scheduled exit. dutation is
                        // half of MinWorkHours, and the start is the exit minus half of dutation.
                        // Example: MinWorkHours 08:00 gives dutation 04:00, so an exit at 18:00
                        // gives 16:00 to 18:00, stored as 4 hours.
                        TimeSpan minTimeScheduleHours = new TimeSpan(todaySchedule.MinWorkHours.Hour, todaySchedule.MinWorkHours.Minute, todaySchedule.MinWorkHours.Second);
                        TimeSpan dutation = TimeSpan.FromTicks(minTimeScheduleHours.Ticks / 2);
                        DateTime entryDateNoMomements = noMovimentDateTime.AddMinutes(-(dutation.TotalMinutes / 2));

                        DateTime startDateAbsence = entryDateNoMomements.AddMinutes(-10);
                        DateTime endDateAbsence = noMovimentDateTime.AddMinutes(10);

                        DataTable dtEmployeeAbsencesFromDateTemp;

                        if (_logic.Parameters.AbsenceInNotApprove)
                        {
                            dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                        }
                        else
                        {
                            dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                        }
                        if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                        {
                            int minutes = dutation.Minutes;
                            int hours = dutation.Hours;

                            dtLateTimeAbsencesApplied.Rows.Add(entryDateNoMomements, noMovimentDateTime);

                            //Texto no absence (xx:yy)
                            string idAbsence = "";
                            _logic.DbMethods.addEmployeeAbsences(idEmployee, entryDateNoMomements, noMovimentDateTime, 1, Oids.oidReasonsFault, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, hours, minutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                        }
                    }
                }
                else if (noExceptions)
                {
                    // With one movement and noExceptions, the absence spans the scheduled entry to
                    // the scheduled exit and is stored with MinWorkHours' hours and minutes.
                    if (todayMoviments.Rows.Count == 1)
                    {
                        DateTime noMovimentDateTime = new DateTime(date.Year, date.Month, date.Day, todaySchedule.EntryHour.Hour, todaySchedule.EntryHour.Minute, todaySchedule.EntryHour.Second);
                        if (noMovimentDateTime > endDay)
                            noMovimentDateTime = noMovimentDateTime.AddDays(-1);
                        if (noMovimentDateTime < startDay)
                            noMovimentDateTime = noMovimentDateTime.AddDays(1);

                        DateTime noMovimentDateTimeExit = new DateTime(date.Year, date.Month, date.Day, todaySchedule.ExitHour.Hour, todaySchedule.ExitHour.Minute, todaySchedule.ExitHour.Second);
                        if (noMovimentDateTimeExit > endDay)
                            noMovimentDateTimeExit = noMovimentDateTimeExit.AddDays(-1);
                        if (noMovimentDateTimeExit < startDay)
                            noMovimentDateTimeExit = noMovimentDateTimeExit.AddDays(1);


                        DateTime startDateAbsence = noMovimentDateTime.AddMinutes(-10);
                        DateTime endDateAbsence = noMovimentDateTimeExit.AddMinutes(10);

                        DataTable dtEmployeeAbsencesFromDateTemp;
                        if (_logic.Parameters.AbsenceInNotApprove)
                        {
                            dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                        }
                        else
                        {
                            dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                        }
                        if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                        {
                            int minutes = todaySchedule.MinWorkHours.Minute;
                            int hours = todaySchedule.MinWorkHours.Hour;

                            dtLateTimeAbsencesApplied.Rows.Add(noMovimentDateTime, noMovimentDateTimeExit);

                            //Texto no absence (xx:yy)
                            string idAbsence = "";
                            _logic.DbMethods.addEmployeeAbsences(idEmployee, noMovimentDateTime, noMovimentDateTimeExit, 1, Oids.oidReasonsFault, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, hours, minutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                        }
                    }
                    else if (todayMoviments.Rows.Count == 2 || todayMoviments.Rows.Count == 3)
                    {
                        // Two or three movements use the same half-of-MinWorkHours rule, ending at
                        // the scheduled exit.
                        DateTime noMovimentDateTimeExit = new DateTime(date.Year, date.Month, date.Day, todaySchedule.ExitHour.Hour, todaySchedule.ExitHour.Minute, todaySchedule.ExitHour.Second);
                        if (noMovimentDateTimeExit > endDay)
                            noMovimentDateTimeExit = noMovimentDateTimeExit.AddDays(-1);
                        if (noMovimentDateTimeExit < startDay)
                            noMovimentDateTimeExit = noMovimentDateTimeExit.AddDays(1);

                        TimeSpan minTimeScheduleHours = new TimeSpan(todaySchedule.MinWorkHours.Hour, todaySchedule.MinWorkHours.Minute, todaySchedule.MinWorkHours.Second);
                        TimeSpan dutation = TimeSpan.FromTicks(minTimeScheduleHours.Ticks / 2);
                        DateTime entryDateNoMomements = noMovimentDateTimeExit.AddMinutes(-(dutation.TotalMinutes / 2));


                        DateTime startDateAbsence = entryDateNoMomements.AddMinutes(-10);
                        DateTime endDateAbsence = noMovimentDateTimeExit.AddMinutes(10);

                        DataTable dtEmployeeAbsencesFromDateTemp;
                        if (_logic.Parameters.AbsenceInNotApprove)
                        {
                            dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, startDateAbsence, endDateAbsence);
                        }
                        else
                        {
                            dtEmployeeAbsencesFromDateTemp = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithIncludeAndNotApprove(idEmployee, startDateAbsence, endDateAbsence);
                        }
                        if (dtEmployeeAbsencesFromDateTemp == null || dtEmployeeAbsencesFromDateTemp.Rows.Count == 0)
                        {
                            int minutes = dutation.Minutes;
                            int hours = dutation.Hours;

                            dtLateTimeAbsencesApplied.Rows.Add(entryDateNoMomements, noMovimentDateTimeExit);

                            //Texto no absence (xx:yy)
                            string idAbsence = "";
                            _logic.DbMethods.addEmployeeAbsences(idEmployee, entryDateNoMomements, noMovimentDateTimeExit, 1, Oids.oidReasonsFault, String.Empty, _logic.Parameters.AutomaticApproveSystemFaults, hours, minutes, "", ref idAbsence, _logic.Parameters.AutomaticApproveSystemFaults);
                        }
                    }
                }
            }
            #endregion

            #region AllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours
            // Replaces the extra hours with all work outside the schedule window, which runs from
            // EntryHour minus StartEntryHour to ExitHour plus StopExitHour, each shifted into the
            // workday.
            if (_logic.Parameters.AllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours)
            {
                if (!isHoliday || (isHoliday && _logic.Parameters.HolidayAsNormalDayIfEmployeeHasSchedule && idSchedule != Oids.oidSchedules))
                {
                    if (!isento)
                    {
                        if (todaySchedule.IdSchedules != Oids.oidSchedules)
                        {
                            if (todayMoviments.Rows.Count > 0)
                            {
                                // Shifted into the workday before the tolerance offsets are
                                // applied.
                                DateTime entrySchedule = new DateTime(date.Year, date.Month, date.Day, todaySchedule.EntryHour.Hour, todaySchedule.EntryHour.Minute, todaySchedule.EntryHour.Second);
                                if (entrySchedule < startDay)
                                    entrySchedule = entrySchedule.AddDays(1);
                                if (entrySchedule > endDay)
                                    entrySchedule = entrySchedule.AddDays(-1);

                                DateTime exitSchedule = new DateTime(date.Year, date.Month, date.Day, todaySchedule.ExitHour.Hour, todaySchedule.ExitHour.Minute, todaySchedule.ExitHour.Second);
                                if (exitSchedule < startDay)
                                    exitSchedule = exitSchedule.AddDays(1);
                                if (exitSchedule > endDay)
                                    exitSchedule = exitSchedule.AddDays(-1);

                                entrySchedule = entrySchedule.AddHours(-todaySchedule.StartEntryHour.Hour);
                                entrySchedule = entrySchedule.AddMinutes(-todaySchedule.StartEntryHour.Minute);
                                entrySchedule = entrySchedule.AddSeconds(-todaySchedule.StartEntryHour.Second);
                                exitSchedule = exitSchedule.AddHours(todaySchedule.StopExitHour.Hour);
                                exitSchedule = exitSchedule.AddMinutes(todaySchedule.StopExitHour.Minute);
                                exitSchedule = exitSchedule.AddSeconds(todaySchedule.StopExitHour.Second);

                                // The sum starts from zero, so earlier extra-hour results are
                                // discarded when this parameter is on.
                                dtExtraHours = new DateTime(dtExtraHours.Year, dtExtraHours.Month, dtExtraHours.Day, 0, 0, 0);
                                for (int j = 0; j < todayMoviments.Rows.Count; j++)
                                {
                                    DateTime dateMoviment = Convert.ToDateTime(todayMoviments.Rows[j]["date"]);
                                    if (_logic.Parameters.IgnoreSecondsOfMovements)
                                        dateMoviment = dateMoviment.AddSeconds(-dateMoviment.Second);

                                    string movimentType = todayMoviments.Rows[j]["movimentType"].ToString();

                                    if (movimentType == Oids.oidMovimentsTypeEntryAfterBreak || movimentType == Oids.oidMovimentsTypeEntryExtraHours || movimentType == Oids.oidMovimentsTypeEntryWork)
                                    {
                                        // An entry before the window counts up to the window
                                        // start, or up to the next row if that row is an exit also
                                        // before the start. Example: window from 08:30, entry
                                        // 07:30 followed by an exit at 08:00 adds 30 minutes;
                                        // followed by a row at 09:00 it adds 60.
                                        if (dateMoviment < entrySchedule)
                                        {
                                            DateTime exitDate = entrySchedule;
                                            if (j + 1 < todayMoviments.Rows.Count)
                                            {
                                                DateTime otherScheduleStop = Convert.ToDateTime(todayMoviments.Rows[j + 1]["date"]);
                                                if (_logic.Parameters.IgnoreSecondsOfMovements)
                                                    otherScheduleStop = otherScheduleStop.AddSeconds(-otherScheduleStop.Second);

                                                string nextType = todayMoviments.Rows[j + 1]["movimentType"].ToString();
                                                if (otherScheduleStop < entrySchedule)
                                                {
                                                    if (nextType == Oids.oidMovimentsTypeExitForBreak || nextType == Oids.oidMovimentsTypeExitExtraHours || nextType == Oids.oidMovimentsTypeExitWork)
                                                        exitDate = otherScheduleStop;
                                                }
                                            }

                                            TimeSpan dif = exitDate - dateMoviment;
                                            dtExtraHours = dtExtraHours.AddMinutes(dif.TotalMinutes);
                                        }
                                    }
                                    else if (movimentType == Oids.oidMovimentsTypeExitForBreak || movimentType == Oids.oidMovimentsTypeExitExtraHours || movimentType == Oids.oidMovimentsTypeExitWork)
                                    {
                                        // An exit after the window counts from the window end, or
                                        // from the previous row if that row is an entry also after
                                        // the end. Example: window end 18:15 and an exit at 19:00
                                        // after an entry at 13:00 add 45 minutes.
                                        if (dateMoviment > exitSchedule)
                                        {
                                            DateTime entryDate = exitSchedule;
                                            if (j > 0)
                                            {
                                                DateTime otherScheduleStop = Convert.ToDateTime(todayMoviments.Rows[j - 1]["date"]);
                                                if (_logic.Parameters.IgnoreSecondsOfMovements)
                                                    otherScheduleStop = otherScheduleStop.AddSeconds(-otherScheduleStop.Second);

                                                string nextType = todayMoviments.Rows[j - 1]["movimentType"].ToString();
                                                if (otherScheduleStop > exitSchedule)
                                                {
                                                    if (nextType == Oids.oidMovimentsTypeEntryAfterBreak || nextType == Oids.oidMovimentsTypeEntryExtraHours || nextType == Oids.oidMovimentsTypeEntryWork)
                                                        entryDate = otherScheduleStop;
                                                }
                                            }

                                            TimeSpan dif = dateMoviment - entryDate;
                                            dtExtraHours = dtExtraHours.AddMinutes(dif.TotalMinutes);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            #region Discountoutsideperiod
            // When the extra hours are non-zero and any movement is at or after 20:00, or on a
            // different day of the month from the first movement, one hour is taken off. This
            // happens at most once because the loop then breaks.
            if (_logic.Parameters.DiscountOneHourDinnerAfter20h)
            {
                DateTime extraHoursDateTime = dtExtraHours;
                if (extraHoursDateTime.Hour > 0 || extraHoursDateTime.Minute > 0 || extraHoursDateTime.Second > 0)
                {
                    try
                    {
                        // Holds the day's first movement, against which the day of every later
                        // movement is compared.
                        DateTime firstDateMoviment = DateTime.Now;
                        for (int i = 0; i < todayMoviments.Rows.Count; i++)
                        {
                            if (i == 0)
                            {
                                firstDateMoviment = Convert.ToDateTime(todayMoviments.Rows[i]["date"]);
                                if (_logic.Parameters.IgnoreSecondsOfMovements)
                                    firstDateMoviment = firstDateMoviment.AddSeconds(-firstDateMoviment.Second);
                            }

                            DateTime dateMoviment = Convert.ToDateTime(todayMoviments.Rows[i]["date"]);
                            if (_logic.Parameters.IgnoreSecondsOfMovements)
                                dateMoviment = dateMoviment.AddSeconds(-dateMoviment.Second);

                            if (dateMoviment.Hour >= 20 || dateMoviment.Day != firstDateMoviment.Day)
                            {
                                extraHoursDateTime = extraHoursDateTime.AddHours(-1);
                                break;
                            }
                        }
                    }
                    catch (Exception ex) { Shared.Log.Error((_logic.DbMethods.AccountID != "" ? _logic.DbMethods.AccountID + " " : "") + "Error discountOneHourDinnerAfter20h, for employee(id):  " + idEmployee, ex); }

                    //Verificação para impedir alterações de ano mes e dia a partir de 1800.1.1
                    if (dtExtraHours.Year == extraHoursDateTime.Year && dtExtraHours.Month == extraHoursDateTime.Month && dtExtraHours.Day == extraHoursDateTime.Day)
                    {
                        dtExtraHours = extraHoursDateTime;
                    }
                    else
                    {
                        // Less than an hour of extra hours would move the value to 1799-12-31, so
                        // the day check clamps it to zero.
                        dtExtraHours = new DateTime(dtExtraHours.Year, dtExtraHours.Month, dtExtraHours.Day, 0, 0, 0);
                    }
                }
            }

            #endregion


            #region ExtraHoursMax
            // Daily cap for working days, in hours: 2 allows 120 minutes, so 03:10 becomes 02:00.
            // TimeOfDay reads only the part within the current day of the encoding.
            if (_logic.Parameters.MaxExtraHoursWorkDays > 0 && idSchedule != Oids.oidSchedules)
            {
                if (!isHoliday || (isHoliday && _logic.Parameters.HolidayAsNormalDayIfEmployeeHasSchedule && idSchedule != Oids.oidSchedules))
                {
                    if (dtExtraHours.TimeOfDay.TotalMinutes > 0)
                    {
                        int maxOfExtraHours = (_logic.Parameters.MaxExtraHoursWorkDays * 60);
                        if (dtExtraHours.TimeOfDay.TotalMinutes > maxOfExtraHours)
                        {
                            dtExtraHours = dtExtraHours.AddHours(-dtExtraHours.Hour);
                            dtExtraHours = dtExtraHours.AddMinutes(-dtExtraHours.Minute);
                            dtExtraHours = dtExtraHours.AddSeconds(-dtExtraHours.Second);
                            // The time of day is cleared and the cap in hours is added back, so
                            // the date part of the encoding stays.
                            dtExtraHours = dtExtraHours.AddHours(_logic.Parameters.MaxExtraHoursWorkDays);
                        }
                    }
                }
            }
            // Cap for Oids.oidSchedules days and holidays. On a holiday treated as a normal day,
            // both caps can apply.
            if (_logic.Parameters.MaxExtraHoursNotWorkDays > 0 && (idSchedule == Oids.oidSchedules || isHoliday))
            {
                if (dtExtraHours.TimeOfDay.TotalMinutes > 0)
                {
                    int maxOfExtraHours = (_logic.Parameters.MaxExtraHoursNotWorkDays * 60);
                    if (dtExtraHours.TimeOfDay.TotalMinutes > maxOfExtraHours)
                    {
                        dtExtraHours = dtExtraHours.AddHours(-dtExtraHours.Hour);
                        dtExtraHours = dtExtraHours.AddMinutes(-dtExtraHours.Minute);
                        dtExtraHours = dtExtraHours.AddSeconds(-dtExtraHours.Second);
                        dtExtraHours = dtExtraHours.AddHours(_logic.Parameters.MaxExtraHoursNotWorkDays);
                    }
                }
            }



            // Weekly cap: the minutes already stored this week plus today's are compared with the
            // cap in minutes, and today's value is cut to what remains. Example: a cap of 10 gives
            // 600, so 540 stored plus 90 today makes 630 and today becomes 60 minutes.
            if (_logic.Parameters.MaxExtraHoursWeek > 0)
            {
                if (dtExtraHours.TimeOfDay.TotalMinutes > 0)
                {
                    int maxOfExtraHours = (_logic.Parameters.MaxExtraHoursWeek * 60);

                    DateTime startDayOfWeek = date;
                    DateTime endDayOfWeek = date;
                    // Weeks start on Monday: the switch steps back 0 to 6 days to that Monday at
                    // midnight.
                    switch (date.DayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            startDayOfWeek = date.Date;
                            break;
                        case DayOfWeek.Tuesday:
                            startDayOfWeek = date.Date.AddDays(-1);
                            break;
                        case DayOfWeek.Wednesday:
                            startDayOfWeek = date.Date.AddDays(-2);
                            break;
                        case DayOfWeek.Thursday:
                            startDayOfWeek = date.Date.AddDays(-3);
                            break;
                        case DayOfWeek.Friday:
                            startDayOfWeek = date.Date.AddDays(-4);
                            break;
                        case DayOfWeek.Saturday:
                            startDayOfWeek = date.Date.AddDays(-5);
                            break;
                        case DayOfWeek.Sunday:
                            startDayOfWeek = date.Date.AddDays(-6);
                            break;
                    }

                    endDayOfWeek = startDayOfWeek.AddDays(7).AddSeconds(-1);
                    // The range ends one second before today's midnight, so today's own stored
                    // resume is not part of the total.
                    if (endDayOfWeek > date)
                        endDayOfWeek = date.Date.AddSeconds(-1);

                    DataTable dtResume = _logic.DbMethods.GetWorkResume(startDayOfWeek, endDayOfWeek, idEmployee);
                    int _totalHoursExtra = 0;
                    foreach (DataRow r in dtResume.Rows)
                    {
                        // HoursExtra is summed as whole numbers and compared with the cap in
                        // minutes.
                        _totalHoursExtra += Int32.Parse(r["HoursExtra"].ToString());
                    }

                    if (_totalHoursExtra + dtExtraHours.TimeOfDay.TotalMinutes > maxOfExtraHours)
                    {
                        int extraHoursToAdd = maxOfExtraHours - _totalHoursExtra;
                        dtExtraHours = dtExtraHours.AddHours(-dtExtraHours.Hour);
                        dtExtraHours = dtExtraHours.AddMinutes(-dtExtraHours.Minute);
                        dtExtraHours = dtExtraHours.AddSeconds(-dtExtraHours.Second);
                        dtExtraHours = dtExtraHours.AddMinutes(extraHoursToAdd);
                    }

                }

            }

            if (_logic.Parameters.MaxExtraHoursMonth > 0)
            {
                if (dtExtraHours.TimeOfDay.TotalMinutes > 0)
                {
                    int maxOfExtraHours = (_logic.Parameters.MaxExtraHoursMonth * 60);

                    // Monthly cap: the same rule, from the 1st of the month to the end of
                    // yesterday.
                    DateTime startDayOfMonth = new DateTime(date.Year, date.Month, 1, 0, 0, 0);
                    DateTime endDayOfMonth = startDayOfMonth.AddMonths(1).AddSeconds(-1);
                    if (endDayOfMonth > date)
                        endDayOfMonth = date.Date.AddSeconds(-1);

                    DataTable dtResume = _logic.DbMethods.GetWorkResume(startDayOfMonth, endDayOfMonth, idEmployee);
                    int _totalHoursExtra = 0;
                    foreach (DataRow r in dtResume.Rows)
                    {
                        _totalHoursExtra += Int32.Parse(r["HoursExtra"].ToString());
                    }

                    if (_totalHoursExtra + dtExtraHours.TimeOfDay.TotalMinutes > maxOfExtraHours)
                    {
                        int extraHoursToAdd = maxOfExtraHours - _totalHoursExtra;
                        dtExtraHours = dtExtraHours.AddHours(-dtExtraHours.Hour);
                        dtExtraHours = dtExtraHours.AddMinutes(-dtExtraHours.Minute);
                        dtExtraHours = dtExtraHours.AddSeconds(-dtExtraHours.Second);
                        dtExtraHours = dtExtraHours.AddMinutes(extraHoursToAdd);
                    }

                }

            }

            if (_logic.Parameters.MaxExtraHoursYear > 0)
            {
                if (dtExtraHours.TimeOfDay.TotalMinutes > 0)
                {
                    int maxOfExtraHours = (_logic.Parameters.MaxExtraHoursYear * 60);

                    // Yearly cap: the same rule, from January 1st to the end of yesterday.
                    DateTime startDayOfYear = new DateTime(date.Year, 1, 1, 0, 0, 0);
                    DateTime endDayOfYear = startDayOfYear.AddYears(1).AddSeconds(-1);
                    if (endDayOfYear > date)
                        endDayOfYear = date.Date.AddSeconds(-1);

                    DataTable dtResume = _logic.DbMethods.GetWorkResume(startDayOfYear, endDayOfYear, idEmployee);
                    int _totalHoursExtra = 0;
                    foreach (DataRow r in dtResume.Rows)
                    {
                        _totalHoursExtra += Int32.Parse(r["HoursExtra"].ToString());
                    }

                    if (_totalHoursExtra + dtExtraHours.TimeOfDay.TotalMinutes > maxOfExtraHours)
                    {
                        int extraHoursToAdd = maxOfExtraHours - _totalHoursExtra;
                        dtExtraHours = dtExtraHours.AddHours(-dtExtraHours.Hour);
                        dtExtraHours = dtExtraHours.AddMinutes(-dtExtraHours.Minute);
                        dtExtraHours = dtExtraHours.AddSeconds(-dtExtraHours.Second);
                        dtExtraHours = dtExtraHours.AddMinutes(extraHoursToAdd);
                    }

                }

            }

            #endregion

            #region ExtraHours and TypesofExtraHours

            // Reads Rows[0] without the checks used above, so dtEmployee must hold at least one
            // row at this point.
            String country = dtEmployee.Rows[0]["country"].ToString();
            // AddExtraHours runs unless HiddeExtraHours is on and none of the listed day
            // conditions holds.
            if (!_logic.Parameters.HiddeExtraHours || //O calculo deve ser feito mesmo que não seja para mostrar
                    idSchedule != Oids.oidSchedules ||  //Aplica se o dia em causa não seja folga
                    onAbsences ||//Aplica se o dia em causa é de ausencias
                    onVacancies ||//Aplica se o dia em causa é de ferias
                    (isHoliday && (_logic.Parameters.HolidayAsNormalDayIfEmployeeHasSchedule && idSchedule != Oids.oidSchedules)) ||//Calcula as horas extras
                    (isHoliday & halfHoliday)//Aplica se o dia em causa é em feriado de periodo
                    )
            {
                TimeSpan tsExtraHoursAux = dtExtraHours.TimeOfDay;
                // A manual value replaces the computed one for the AddExtraHours call. A value of
                // zero or less records nothing.
                if (extraHoursManual)
                    tsExtraHoursAux = extraHoursManualValue.TimeOfDay;

                if (tsExtraHoursAux > new TimeSpan(0, 0, 0))
                {
                    // The fourth argument is true when the day's schedule is not
                    // Oids.oidSchedules.
                    AddExtraHours(idEmployee, date, tsExtraHoursAux, idSchedule != Oids.oidSchedules, todayMoviments, dtEmployee, todaySchedule, startDay, endDay, removeBreakHour, country, isHoliday);
                }
            }

            // weekIsento together with AddAbsencesAndExtraHoursInExemptSchedules passes the week
            // to CheckAbsencesAndExtraHoursOnWeekSchedule.
            if (weekIsento && _logic.Parameters.AddAbsencesAndExtraHoursInExemptSchedules)
            {
                CheckAbsencesAndExtraHoursOnWeekSchedule(idEmployee, date, dtSchedule, dtEmployee);
            }
            #endregion


            #region Types of Extra hours



            // The night-shift bounds start from the global parameters. When the employee row sets
            // differentParameters, named employee parameters override them.
            DateTime startNightShift = _logic.Parameters.ExtraHourNightShift;
            DateTime endNightShift = _logic.Parameters.ExtraHourNightShiftEnd;

            // differentTypeExtraHours also decides later whether night work is recomputed from the
            // movements.
            bool differentTypeExtraHours = false;
            try
            {
                if (dtEmployee.Rows.Count > 0)
                {
                    differentTypeExtraHours = Convert.ToBoolean(dtEmployee.Rows[0]["differentTypeExtraHours"]);
                    if (Convert.ToBoolean(dtEmployee.Rows[0]["differentParameters"]))
                    {
                        if (dtEmployeeParameters != null && dtEmployeeParameters.Rows.Count > 0)
                        {
                            for (int e = 0; e < dtEmployeeParameters.Rows.Count; e++)
                            {
                                switch (dtEmployeeParameters.Rows[e]["name"].ToString())
                                {
                                    case "initHourNightShift":
                                        startNightShift = Convert.ToDateTime(dtEmployeeParameters.Rows[e]["value"]);
                                        break;
                                    case "endHourNightShift":
                                        endNightShift = Convert.ToDateTime(dtEmployeeParameters.Rows[e]["value"]);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { Shared.Log.Error((_logic.DbMethods.AccountID != "" ? _logic.DbMethods.AccountID + " " : "") + "", ex); };

            //caso a hora de inicio seja inferior a um dia para poder saber de noite
            DateTime start1 = new DateTime(date.Year, date.Month, date.Day, startNightShift.Hour, startNightShift.Minute, startNightShift.Second);
            // Two night windows are built and clamped to the workday: start1 to stop1 is the night
            // ending on date, and start2 to stop2 is the night starting on it. Example: night
            // 22:00 to 07:00 and a workday 00:00 to 23:59:59 give 00:00-07:00 and 22:00-23:59:59.
            start1 = start1.AddDays(-1);
            if (start1 < startDay)
                start1 = startDay;
            if (start1 > endDay)
                start1 = endDay;

            DateTime stop1 = new DateTime(date.Year, date.Month, date.Day, endNightShift.Hour, endNightShift.Minute, endNightShift.Second);
            //caso a hora de inicio seja superior a um dia para poder saber de noite
            if (stop1 < startDay)
                stop1 = startDay;
            if (stop1 > endDay)
                stop1 = endDay;

            //caso as horas aos anos sejam inferiores a 00 que da inicio a conta
            DateTime start2 = new DateTime(date.Year, date.Month, date.Day, startNightShift.Hour, startNightShift.Minute, startNightShift.Second);
            //COMO O start2 JA TINHA O HORARIO NORMAL NÂO É NECESARIO VALIDAR
            if (start2 < stop1)
                start2 = start2.AddDays(1);
            // start2 moves a day later when it falls before stop1, which happens when the night
            // start is earlier on the clock than its end.
            if (start2 < startDay)
                start2 = startDay;
            if (start2 > endDay)
                start2 = endDay;

            DateTime stop2 = new DateTime(date.Year, date.Month, date.Day, endNightShift.Hour, endNightShift.Minute, endNightShift.Second);
            // stop2 is always the night end on the day after date, then clamped.
            stop2 = stop2.AddDays(1);
            if (stop2 < startDay)
                stop2 = startDay;
            if (stop2 > endDay)
                stop2 = endDay;


            //Tipo de hora extra - 1 noturnas etc
            decimal ExtraHoursToCalc = 0;
            // When true, the per-country type id from the matched row is sent to AddExtraHours;
            // otherwise the literal string "NULL" is sent.
            bool usarIdTypeExtraHoursByCountry = false;

            DataTable dtTypeExtraHours = null;
            // Type rows come from the employee's own list when differentTypeExtraHours is set.
            // Otherwise they come from the country list, falling back to all types when the
            // country is Oids.oidCountry or has no types.
            if (differentTypeExtraHours)
            {
                dtTypeExtraHours = _logic.DbMethods.GetEmployeesTypeExtraHours(idEmployee);
            }
            else
            {
                if (country == Oids.oidCountry)
                {
                    dtTypeExtraHours = _logic.DbMethods.GetAllTypeExtraHours();
                }
                else
                {
                    dtTypeExtraHours = _logic.DbMethods.GetTypeExtraHoursByCountry(country);
                    if (dtTypeExtraHours == null || dtTypeExtraHours.Rows.Count == 0)
                    {
                        dtTypeExtraHours = _logic.DbMethods.GetAllTypeExtraHours();
                    }
                    else
                    {
                        usarIdTypeExtraHoursByCountry = true;
                    }
                }
            }

            if (dtTypeExtraHours != null && dtTypeExtraHours.Rows.Count > 0)
            {
                for (int i = 0; i < dtTypeExtraHours.Rows.Count; i++)
                {
                    String typeExtraHours = dtTypeExtraHours.Rows[i]["idTypeExtraHours"].ToString();
                    // The factor is read as a decimal, and only its sign is used here.
                    decimal percent = Convert.ToDecimal(dtTypeExtraHours.Rows[i]["factor"]);


                    // Only the nocturnal type and the work-on-holiday type are recorded here, each
                    // only with a positive factor.
                    if (typeExtraHours == Oids.oidTypeExtraHoursNocturnal && percent > 0)
                    {
                        bool countNightHoursByScheduleCheckBox = false;

                        // countNightHoursByScheduleCheckBox stays false when there is no schedule
                        // row or the value cannot be read.
                        if (dtSchedule != null && dtSchedule.Rows.Count > 0)
                        {
                            try
                            {
                                countNightHoursByScheduleCheckBox = Convert.ToBoolean(dtSchedule.Rows[0]["countAsNightHours"]);

                            }
                            catch (Exception ex) { Shared.Log.Error((_logic.DbMethods.AccountID != "" ? _logic.DbMethods.AccountID + " " : "") + "", ex); };
                        }

                        // With countAsNightHours on the schedule, the whole shift counts as night
                        // work. The value is MinWorkHours if the first movement is no later than
                        // entry plus tolerance and the last is no earlier than exit minus
                        // tolerance; otherwise it is the smaller of MinWorkHours and the full
                        // effective time. Example: MinWorkHours 08:00, 6 h 30 min worked and a
                        // late arrival give 6.5.
                        if (countNightHoursByScheduleCheckBox)
                        {
                            DateTime entryHour = new DateTime(date.Year, date.Month, date.Day, todaySchedule.EntryHour.Hour, todaySchedule.EntryHour.Minute, todaySchedule.EntryHour.Second);
                            if (entryHour < startDay)
                                entryHour = entryHour.AddDays(1);
                            if (entryHour > endDay)
                                entryHour = entryHour.AddDays(-1);
                            // entryHour is entry plus StopEntryHour and exitHour is exit minus
                            // StartExitHour, the inner tolerance edges.
                            entryHour = entryHour.AddHours(todaySchedule.StopEntryHour.Hour);
                            entryHour = entryHour.AddMinutes(todaySchedule.StopEntryHour.Minute);
                            entryHour = entryHour.AddSeconds(todaySchedule.StopEntryHour.Second);


                            DateTime exitHour = new DateTime(date.Year, date.Month, date.Day, todaySchedule.ExitHour.Hour, todaySchedule.ExitHour.Minute, todaySchedule.ExitHour.Second);
                            if (exitHour < startDay)
                                exitHour = exitHour.AddDays(1);
                            if (exitHour > endDay)
                                exitHour = exitHour.AddDays(-1);
                            exitHour = exitHour.AddHours(-todaySchedule.StartExitHour.Hour);
                            exitHour = exitHour.AddMinutes(-todaySchedule.StartExitHour.Minute);
                            exitHour = exitHour.AddSeconds(-todaySchedule.StartExitHour.Second);

                            // At least two movements are needed; otherwise ExtraHoursToCalc stays
                            // zero.
                            if (todayMoviments.Rows.Count > 1)
                            {
                                DateTime firstMoviment = Convert.ToDateTime(todayMoviments.Rows[0]["date"]);
                                if (_logic.Parameters.IgnoreSecondsOfMovements)
                                    firstMoviment = firstMoviment.AddSeconds(-firstMoviment.Second);

                                DateTime lastMoviment = Convert.ToDateTime(todayMoviments.Rows[todayMoviments.Rows.Count - 1]["date"]);
                                if (_logic.Parameters.IgnoreSecondsOfMovements)
                                    lastMoviment = lastMoviment.AddSeconds(-lastMoviment.Second);

                                if (firstMoviment <= entryHour & lastMoviment >= exitHour) //Caso tenham saido a hora do inicio do expediente e entrou a hora do fim do mesmo contar as horas totais
                                {
                                    TimeSpan t2 = new TimeSpan(todaySchedule.MinWorkHours.Hour, todaySchedule.MinWorkHours.Minute, todaySchedule.MinWorkHours.Second);
                                    ExtraHoursToCalc = (decimal)t2.TotalHours;
                                }
                                else//Caso não tenha saido calcular as horas extras que o function fez
                                {
                                    TimeSpan t2 = new TimeSpan(todaySchedule.MinWorkHours.Hour, todaySchedule.MinWorkHours.Minute, todaySchedule.MinWorkHours.Second);
                                    if (t2 > tsFullEffectiveWorkHours)
                                        t2 = tsFullEffectiveWorkHours;
                                    ExtraHoursToCalc = (decimal)t2.TotalHours;
                                }
                            }
                        }
                        else
                        {
                            DateTime momentEntry = DateTime.Now;
                            DateTime momentExit = DateTime.Now;

                            DateTime momentEntry2 = DateTime.Now;
                            DateTime momentExit2 = DateTime.Now;


                            // Pairs each entry with the next exit and clips the pair to both night
                            // windows. Example with windows 00:00-07:00 and 22:00-23:59:59: entry
                            // 05:00 and exit 14:00 add 2 h from the first window and nothing from
                            // the second.
                            bool isEntry = true;
                            for (int j = 0; j < todayMoviments.Rows.Count; j++)
                            {
                                if (isEntry)
                                {
                                    if (todayMoviments.Rows[j]["movimentType"].ToString() == Oids.oidMovimentsTypeEntryAfterBreak ||
                                        todayMoviments.Rows[j]["movimentType"].ToString() == Oids.oidMovimentsTypeEntryWork ||
                                        todayMoviments.Rows[j]["movimentType"].ToString() == Oids.oidMovimentsTypeEntryExtraHours)
                                    {
                                        isEntry = false;
                                        momentEntry = Convert.ToDateTime(todayMoviments.Rows[j]["date"]);
                                        if (_logic.Parameters.IgnoreSecondsOfMovements)
                                            momentEntry = momentEntry.AddSeconds(-momentEntry.Second);
                                        // Only the entry is clamped up to the window start, and
                                        // only the exit is clamped down to the window end. A pair
                                        // wholly outside a window ends with the entry not before
                                        // the exit and adds nothing.
                                        if (momentEntry < start1)
                                            momentEntry = start1;

                                        momentEntry2 = Convert.ToDateTime(todayMoviments.Rows[j]["date"]);
                                        if (_logic.Parameters.IgnoreSecondsOfMovements)
                                            momentEntry2 = momentEntry2.AddSeconds(-momentEntry2.Second);
                                        if (momentEntry2 < start2)
                                            momentEntry2 = start2;

                                    }
                                }
                                else
                                {
                                    if (todayMoviments.Rows[j]["movimentType"].ToString() == Oids.oidMovimentsTypeExitExtraHours ||
                                        todayMoviments.Rows[j]["movimentType"].ToString() == Oids.oidMovimentsTypeExitForBreak ||
                                        todayMoviments.Rows[j]["movimentType"].ToString() == Oids.oidMovimentsTypeExitWork)
                                    {
                                        isEntry = true;
                                        momentExit = Convert.ToDateTime(todayMoviments.Rows[j]["date"]);
                                        if (_logic.Parameters.IgnoreSecondsOfMovements)
                                            momentExit = momentExit.AddSeconds(-momentExit.Second);
                                        if (momentExit > stop1)
                                            momentExit = stop1;

                                        momentExit2 = Convert.ToDateTime(todayMoviments.Rows[j]["date"]);
                                        if (_logic.Parameters.IgnoreSecondsOfMovements)
                                            momentExit2 = momentExit2.AddSeconds(-momentExit2.Second);
                                        if (momentExit2 > stop2)
                                            momentExit2 = stop2;

                                        if (momentEntry < momentExit)
                                            ExtraHoursToCalc += (decimal)(momentExit - momentEntry).TotalHours;

                                        if (momentEntry2 < momentExit2)
                                            ExtraHoursToCalc += (decimal)(momentExit2 - momentEntry2).TotalHours;
                                    }
                                    else
                                    {
                                        // A non-exit row after an entry resets the pairing without
                                        // counting anything.
                                        isEntry = true;
                                    }
                                }
                            }
                        }


                        // Night time under ToleranceNightWork minutes is dropped entirely.
                        if (_logic.Parameters.ToleranceNightWork > 0)
                        {
                            if (TimeSpan.FromHours((double)ExtraHoursToCalc).TotalMinutes < _logic.Parameters.ToleranceNightWork)
                                ExtraHoursToCalc = 0;
                        }

                        // Zero night hours record nothing. The value is also reused for the
                        // resume's night-work field below.
                        if (ExtraHoursToCalc > 0)
                        {
                            // The hours are passed as decimal text.
                            _logic.DbMethods.AddExtraHours(date, ExtraHoursToCalc.ToString(), Oids.oidTypeExtraHoursNocturnal, idEmployee, usarIdTypeExtraHoursByCountry ? dtTypeExtraHours.Rows[i]["idTypeExtraHoursByCountry"].ToString() : "NULL");
                        }
                    }
                    else if (typeExtraHours == Oids.oidTypeExtraHoursWorkOnHolidays && percent > 0 && isHoliday)
                    {
                        // On holidays, the full effective time in hours is recorded under the
                        // holiday type.
                        _logic.DbMethods.AddExtraHours(date, tsFullEffectiveWorkHours.TotalHours.ToString(), Oids.oidTypeExtraHoursWorkOnHolidays, idEmployee, usarIdTypeExtraHoursByCountry ? dtTypeExtraHours.Rows[i]["idTypeExtraHoursByCountry"].ToString() : "NULL");

                    }
                }
            }
            #endregion

            #region HourPackage

            // With FullEffectiveHours, the saved effective time becomes the full effective time.
            if (_logic.Parameters.FullEffectiveHours)
            {
                dtEffectiveWorkHours = new DateTime(1800, 01, 01, tsFullEffectiveWorkHours.Hours, tsFullEffectiveWorkHours.Minutes, tsFullEffectiveWorkHours.Seconds);
            }

            bool dtHourPackageNotCountNightWork = _logic.Parameters.HourPackageNotCountNightWork;
            // Becomes true when the employee uses hour packages and today's code appears in the
            // day list.
            bool hoursPackagesAplications = false;

            if (_logic.Parameters.UseHourPackage && dtEmployee != null && dtEmployee.Rows.Count > 0)
            {
                try
                {
                    if (Convert.ToBoolean(dtEmployee.Rows[0]["hoursPackage"]))
                    {
                        // The day list is a string of codes: 1 for Sunday through 7 for Saturday,
                        // and 8 for holidays. Example: "23456" includes Monday's "2" but not
                        // Sunday's "1".
                        string dtHourPackageDayToUse = _logic.Parameters.HourPackageDayToUse;

                        try
                        {
                            // Employee-specific package settings can override the day list, the
                            // night-work flag and the night-shift bounds.
                            if (Convert.ToBoolean(dtEmployee.Rows[0]["differentPackageHoursConfigurations"]))
                            {
                                DataTable dtEmployeesConfHourPackage = _logic.DbMethods.getEmployeesPackageHours(idEmployee);
                                if (dtEmployeesConfHourPackage != null && dtEmployeesConfHourPackage.Rows.Count > 0)
                                {
                                    for (int ir = 0; ir < dtEmployeesConfHourPackage.Rows.Count; ir++)
                                    {
                                        switch (dtEmployeesConfHourPackage.Rows[ir]["name"].ToString())
                                        {
                                            case "hourPackageDayToUse":
                                                dtHourPackageDayToUse = dtEmployeesConfHourPackage.Rows[ir]["value"].ToString();
                                                break;
                                            case "hourPackageDayToUseNegative":
                                                dtEmployeesConfHourPackage.Rows[ir]["value"].ToString();
                                                break;
                                            case "hourPackageNotCountNightWork":
                                                dtHourPackageNotCountNightWork = Convert.ToBoolean(dtEmployeesConfHourPackage.Rows[ir]["value"]);
                                                break;
                                            case "initHourNightShift":
                                                startNightShift = Convert.ToDateTime(dtEmployeesConfHourPackage.Rows[ir]["value"]);
                                                break;
                                            case "endHourNightShift":
                                                endNightShift = Convert.ToDateTime(dtEmployeesConfHourPackage.Rows[ir]["value"]);
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex) { Shared.Log.Error((_logic.DbMethods.AccountID != "" ? _logic.DbMethods.AccountID + " " : "") + "", ex); };

                        try
                        {
                            // The general employee parameters are read after the package settings,
                            // so their night-shift bounds win when both are set.
                            if (Convert.ToBoolean(dtEmployee.Rows[0]["differentParameters"]))
                            {
                                if (dtEmployeeParameters != null && dtEmployeeParameters.Rows.Count > 0)
                                {
                                    for (int e = 0; e < dtEmployeeParameters.Rows.Count; e++)
                                    {
                                        switch (dtEmployeeParameters.Rows[e]["name"].ToString())
                                        {
                                            case "initHourNightShift":
                                                startNightShift = Convert.ToDateTime(dtEmployeeParameters.Rows[e]["value"]);
                                                break;
                                            case "endHourNightShift":
                                                endNightShift = Convert.ToDateTime(dtEmployeeParameters.Rows[e]["value"]);
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex) { Shared.Log.Error((_logic.DbMethods.AccountID != "" ? _logic.DbMethods.AccountID + " " : "") + "", ex); };

                        string todayConfig = string.Empty;

                        if (isHoliday)
                        {
                            todayConfig = "8";
                            Shared.Log.Debug((_logic.DbMethods.AccountID != "" ? _logic.DbMethods.AccountID + " " : "") + "This day is holiday!");
                        }
                        else
                        {
                            switch (date.DayOfWeek)
                            {
                                case DayOfWeek.Sunday:
                                    todayConfig = "1";
                                    break;
                                case DayOfWeek.Monday:
                                    todayConfig = "2";
                                    break;
                                case DayOfWeek.Tuesday:
                                    todayConfig = "3";
                                    break;
                                case DayOfWeek.Wednesday:
                                    todayConfig = "4";
                                    break;
                                case DayOfWeek.Thursday:
                                    todayConfig = "5";
                                    break;
                                case DayOfWeek.Friday:
                                    todayConfig = "6";
                                    break;
                                case DayOfWeek.Saturday:
                                    todayConfig = "7";
                                    break;
                            }
                        }

                        // Contains matches a single character, so a holiday needs "8" in the list.
                        hoursPackagesAplications = dtHourPackageDayToUse.Contains(todayConfig);

                    }
                }
                catch (Exception ex) { Shared.Log.Error((_logic.DbMethods.AccountID != "" ? _logic.DbMethods.AccountID + " " : "") + "", ex); };
            }

            #endregion

            #region Compensatory break

            // moment1 to moment10 take the first ten movement dates for the resume. Rows past the
            // tenth are ignored, and unused slots stay at 1800-01-01 00:00.
            DateTime moment1, moment2, moment3, moment4, moment5, moment6, moment7, moment8, moment9, moment10, thisMomment;
            moment1 = new DateTime(1800, 01, 01, 0, 0, 0);
            moment2 = new DateTime(1800, 01, 01, 0, 0, 0);
            moment3 = new DateTime(1800, 01, 01, 0, 0, 0);
            moment4 = new DateTime(1800, 01, 01, 0, 0, 0);
            moment5 = new DateTime(1800, 01, 01, 0, 0, 0);
            moment6 = new DateTime(1800, 01, 01, 0, 0, 0);
            moment7 = new DateTime(1800, 01, 01, 0, 0, 0);
            moment8 = new DateTime(1800, 01, 01, 0, 0, 0);
            moment9 = new DateTime(1800, 01, 01, 0, 0, 0);
            moment10 = new DateTime(1800, 01, 01, 0, 0, 0);
            // thisMomment ends as the last movement read, which is the final movement when the day
            // has ten or fewer.
            thisMomment = new DateTime(1800, 01, 01, 0, 0, 0);

            if (todayMoviments != null)
            {
                for (int j = 0; j < todayMoviments.Rows.Count; j++)
                {
                    switch (j)
                    {
                        case 0:
                            moment1 = Convert.ToDateTime(todayMoviments.Rows[j]["date"]);
                            thisMomment = moment1;
                            break;
                        case 1:
                            moment2 = Convert.ToDateTime(todayMoviments.Rows[j]["date"]);
                            thisMomment = moment2;
                            break;
                        case 2:
                            moment3 = Convert.ToDateTime(todayMoviments.Rows[j]["date"]);
                            thisMomment = moment3;
                            break;
                        case 3:
                            moment4 = Convert.ToDateTime(todayMoviments.Rows[j]["date"]);
                            thisMomment = moment4;
                            break;
                        case 4:
                            moment5 = Convert.ToDateTime(todayMoviments.Rows[j]["date"]);
                            thisMomment = moment5;
                            break;
                        case 5:
                            moment6 = Convert.ToDateTime(todayMoviments.Rows[j]["date"]);
                            thisMomment = moment6;
                            break;
                        case 6:
                            moment7 = Convert.ToDateTime(todayMoviments.Rows[j]["date"]);
                            thisMomment = moment7;
                            break;
                        case 7:
                            moment8 = Convert.ToDateTime(todayMoviments.Rows[j]["date"]);
                            thisMomment = moment8;
                            break;
                        case 8:
                            moment9 = Convert.ToDateTime(todayMoviments.Rows[j]["date"]);
                            thisMomment = moment9;
                            break;
                        case 9:
                            moment10 = Convert.ToDateTime(todayMoviments.Rows[j]["date"]);
                            thisMomment = moment10;
                            break;
                    }
                }
            }


            bool weeklyComplementaryBreak = false;
            bool weeklyRequiredBreak = false;


            // The weekly break flags come from the schedule row when there is one; otherwise they
            // are inferred from the employee's last seven days of schedule ids.
            if (dtSchedule != null && dtSchedule.Rows.Count > 0)
            {
                weeklyComplementaryBreak = Convert.ToBoolean(dtSchedule.Rows[0]["weeklyComplementaryBreak"]);
                weeklyRequiredBreak = Convert.ToBoolean(dtSchedule.Rows[0]["weeklyRequiredBreak"]);

            }
            else
            {
                // Expects one row with columns day1 to day7 holding schedule ids.
                DataTable dtWeekScheduleTemp = _logic.DbMethods.GetEmployeeScheduleFromLastSevenDays(idEmployee, date);
                if (dtWeekScheduleTemp != null && dtWeekScheduleTemp.Rows.Count > 0)
                {
                    // Required: day1 and day7 are Oids.oidSchedules and days 2 to 6 are not.
                    // Complementary: days 1 and 2 are, and days 3 to 7 are not.
                    if (dtWeekScheduleTemp.Rows[0]["day7"].ToString() == Oids.oidSchedules &&
                        dtWeekScheduleTemp.Rows[0]["day6"].ToString() != Oids.oidSchedules &&
                        dtWeekScheduleTemp.Rows[0]["day5"].ToString() != Oids.oidSchedules &&
                        dtWeekScheduleTemp.Rows[0]["day4"].ToString() != Oids.oidSchedules &&
                        dtWeekScheduleTemp.Rows[0]["day3"].ToString() != Oids.oidSchedules &&
                        dtWeekScheduleTemp.Rows[0]["day2"].ToString() != Oids.oidSchedules &&
                        dtWeekScheduleTemp.Rows[0]["day1"].ToString() == Oids.oidSchedules)
                    {
                        weeklyRequiredBreak = true;
                    }
                    else if (dtWeekScheduleTemp.Rows[0]["day7"].ToString() != Oids.oidSchedules &&
                        dtWeekScheduleTemp.Rows[0]["day6"].ToString() != Oids.oidSchedules &&
                        dtWeekScheduleTemp.Rows[0]["day5"].ToString() != Oids.oidSchedules &&
                        dtWeekScheduleTemp.Rows[0]["day4"].ToString() != Oids.oidSchedules &&
                        dtWeekScheduleTemp.Rows[0]["day3"].ToString() != Oids.oidSchedules &&
                        dtWeekScheduleTemp.Rows[0]["day2"].ToString() == Oids.oidSchedules &&
                        dtWeekScheduleTemp.Rows[0]["day1"].ToString() == Oids.oidSchedules)
                    {
                        weeklyComplementaryBreak = true;
                    }
                }
            }


            #region Calculo da folga compensatoria
            // These twelve values are saved as separate resume columns. Each stays at 00:00 unless
            // its branch below fills it.
            DateTime time7 = new DateTime(1800, 1, 1, 0, 0, 0);
            DateTime time7d = new DateTime(1800, 1, 1, 0, 0, 0);
            DateTime time7i = new DateTime(1800, 1, 1, 0, 0, 0);
            DateTime time7o = new DateTime(1800, 1, 1, 0, 0, 0);
            DateTime time7s = new DateTime(1800, 1, 1, 0, 0, 0);
            DateTime timeex7 = new DateTime(1800, 1, 1, 0, 0, 0);
            DateTime timech7 = new DateTime(1800, 1, 1, 0, 0, 0);
            DateTime timer7 = new DateTime(1800, 1, 1, 0, 0, 0);
            DateTime timeofer7 = new DateTime(1800, 1, 1, 0, 0, 0);
            DateTime timessc7 = new DateTime(1800, 1, 1, 0, 0, 0);
            DateTime timessq7 = new DateTime(1800, 1, 1, 0, 0, 0);
            DateTime timessf7 = new DateTime(1800, 1, 1, 0, 0, 0);
            // Worked minutes use hours and minutes only, and the extra hours are added unless
            // FullEffectiveHours is on. Both come from the parameters, including the break-overrun
            // reductions.
            int minutesTimeWork = effectiveWorkHours.Hours * 60 + effectiveWorkHours.Minutes;

            if (!_logic.Parameters.FullEffectiveHours)
                minutesTimeWork = minutesTimeWork + extraHours.Hours * 60 + extraHours.Minutes;

            TimeSpan timeWorkday = TimeSpan.FromMinutes(minutesTimeWork);
            // On a required weekly break day, the first 480 minutes go to timessc7 and the rest to
            // timessf7. Example: 600 minutes give 08:00 and 02:00.
            if (weeklyRequiredBreak)
            {
                if (minutesTimeWork > 480)
                {
                    timessc7 = new DateTime(1800, 1, 1, 8, 0, 0);
                    TimeSpan helper = timeWorkday.Subtract(TimeSpan.FromMinutes(480));
                    timessf7 = new DateTime(1800, 1, 1, helper.Hours, helper.Minutes, helper.Seconds);
                }
                else
                {
                    timessc7 = new DateTime(1800, 1, 1, timeWorkday.Hours, timeWorkday.Minutes, timeWorkday.Seconds);
                }
            }
            else if (weeklyComplementaryBreak)
            {
                // Complementary break days split the same way, into timessq7 and time7s.
                if (minutesTimeWork > 480)
                {
                    timessq7 = new DateTime(1800, 1, 1, 8, 0, 0);
                    TimeSpan helper = timeWorkday.Subtract(TimeSpan.FromMinutes(480));
                    time7s = new DateTime(1800, 1, 1, helper.Hours, helper.Minutes, helper.Seconds);

                }
                else
                {
                    timessq7 = new DateTime(1800, 1, 1, timeWorkday.Hours, timeWorkday.Minutes, timeWorkday.Seconds);
                }
            }
            else if (isHoliday)
            {
                // Holidays split the same way, into timeofer7 and time7i.
                if (minutesTimeWork > 480)
                {
                    timeofer7 = new DateTime(1800, 1, 1, 8, 0, 0);
                    TimeSpan helper = timeWorkday.Subtract(TimeSpan.FromMinutes(480));
                    time7i = new DateTime(1800, 1, 1, helper.Hours, helper.Minutes, helper.Seconds);
                }
                else
                {
                    timeofer7 = new DateTime(1800, 1, 1, timeWorkday.Hours, timeWorkday.Minutes, timeWorkday.Seconds);
                }
            }
            else if (minutesTimeWork > expectedWorkHours.TotalMinutes)
            {
                // Otherwise only the time beyond the expected hours counts, split at the
                // night-shift start on date. The part after it goes to timeex7 (timer7 to
                // timech7), and the rest, before it, goes to time7 (time7o to time7d).
                TimeSpan hoursTimeWork = TimeSpan.FromMinutes(minutesTimeWork - expectedWorkHours.TotalMinutes);

                DateTime dateHoursStart = date.Date;
                dateHoursStart = dateHoursStart.AddHours(startNightShift.Hour);
                dateHoursStart = dateHoursStart.AddMinutes(startNightShift.Minute);
                DateTime dateHoursEnd = date.Date;
                dateHoursEnd = dateHoursEnd.AddHours(endNightShift.Hour);
                dateHoursEnd = dateHoursEnd.AddMinutes(endNightShift.Minute);

                // A night start at or before startDay moves both bounds a day later.
                if (dateHoursStart <= startDay)
                {
                    dateHoursStart = dateHoursStart.AddDays(1);
                    dateHoursEnd = dateHoursEnd.AddDays(1);
                }

                // Example: a 2 h excess, a night starting at 22:00 and a last movement at 22:30
                // put 30 minutes in timeex7 (22:00-22:30) and 1 h 30 min in time7 (20:30-22:00). A
                // last movement at 01:00 would put the whole 2 h in timeex7 (23:00-01:00).
                if (thisMomment > dateHoursStart)
                {

                    TimeSpan afterNightShiftStart = thisMomment - dateHoursStart;
                    if (afterNightShiftStart.TotalMinutes > hoursTimeWork.TotalMinutes)
                    {
                        timeex7 = new DateTime(1800, 1, 1, hoursTimeWork.Hours, hoursTimeWork.Minutes, hoursTimeWork.Seconds);
                        timech7 = thisMomment;
                        timer7 = (thisMomment).Add(-hoursTimeWork);
                    }
                    else
                    {
                        timeex7 = new DateTime(1800, 1, 1, afterNightShiftStart.Hours, afterNightShiftStart.Minutes, afterNightShiftStart.Seconds);
                        timer7 = dateHoursStart;
                        timech7 = thisMomment;

                        // hoursTimeWork becomes the part of the excess left before the night
                        // start.
                        hoursTimeWork = hoursTimeWork.Subtract(afterNightShiftStart);
                        time7 = new DateTime(1800, 1, 1, hoursTimeWork.Hours, hoursTimeWork.Minutes, hoursTimeWork.Seconds);
                        time7d = dateHoursStart;
                        time7o = (dateHoursStart).Add(-hoursTimeWork);

                    }


                }
                else
                {
                    // With the last movement before the night start, the whole excess ends at that
                    // movement and goes to time7.
                    time7 = new DateTime(1800, 1, 1, hoursTimeWork.Hours, hoursTimeWork.Minutes, hoursTimeWork.Seconds);
                    time7d = thisMomment;
                    time7o = time7d.Add(-hoursTimeWork);
                }

            }
            // A quarter of the listed minutes. Example: time7 01:30 plus timeex7 00:30 is 120
            // minutes, giving 30. timessc7 and timessf7 are not in the sum.
            double compensatoryBreakTime = ((time7.Hour * 60 + time7.Minute +
                timeex7.Hour * 60 + timeex7.Minute +
                timessq7.Hour * 60 + timessq7.Minute +
                time7s.Hour * 60 + time7s.Minute +
                timeofer7.Hour * 60 + timeofer7.Minute +
                time7i.Hour * 60 + time7i.Minute) * 0.25);

            if (_logic.Parameters.CompensatoryBreakCalculatedThroughRestHoursBetweenShifts)
            {
                compensatoryBreakTime = 0.0;

                DateTime dateTommorow = date.AddDays(1);

                if (HasEmployeeSchedule(idEmployee, dateTommorow, out DataTable dtSchedules, out bool CompleteIsHoliday, out bool holidayHalfDay))
                {
                    if (dtSchedules.Rows[0]["idSchedules"].ToString() != Oids.oidSchedules)
                    {
                        DateTime entryDate = Convert.ToDateTime(dtSchedules.Rows[0]["entryHour"]);
                        DateTime entryDateTomorrow = new DateTime(dateTommorow.Year, dateTommorow.Month, dateTommorow.Day, entryDate.Hour, entryDate.Minute, entryDate.Second);
                        DateTime startworkDay = Convert.ToDateTime(dtSchedules.Rows[0]["hourToChangeDay"]);
                        bool startPreviousDay = dtSchedules.Rows[0]["startPreviousDay"] != null ? Convert.ToBoolean(dtSchedules.Rows[0]["startPreviousDay"]) : false;
                        DateTime timeStart = new DateTime(dateTommorow.Year, dateTommorow.Month, dateTommorow.Day, 00, 00, 00);
                        timeStart = timeStart.AddHours(startworkDay.Hour);
                        timeStart = timeStart.AddMinutes(startworkDay.Minute);
                        if (startPreviousDay)
                            timeStart = timeStart.AddDays(-1);

                        DateTime timeStop = timeStart.AddDays(1).AddSeconds(-1);

                        if (entryDateTomorrow < timeStart) { entryDateTomorrow = entryDateTomorrow.AddDays(1); }
                        if (entryDateTomorrow > timeStop) { entryDateTomorrow = entryDateTomorrow.AddDays(-1); }

                        DateTime startFutureDay = new DateTime(date.Year, date.Month, date.Day, todaySchedule.ExitHour.Hour, todaySchedule.ExitHour.Minute, todaySchedule.ExitHour.Second);
                        if (startFutureDay < startDay) { startFutureDay = startFutureDay.AddDays(1); }
                        if (startFutureDay > endDay) { startFutureDay = startFutureDay.AddDays(-1); }

                        if (startFutureDay.AddHours(11) > entryDateTomorrow)
                        {
                            TimeSpan hoursTolerance = startFutureDay.AddHours(11) - entryDateTomorrow;
                            compensatoryBreakTime = hoursTolerance.TotalMinutes;
                        }
                    }
                }
            }

            // expectedBreak uses a 2000-01-01 base, unlike the 1800 base of the other durations.
            DateTime expectedBreak = new DateTime(2000, 01, 01, 00, 00, 00);
            int expectedBreakMinutes = 0;


            // Filled only when no weekly break applies and
            // CompensatoryBreakCalculatedThroughRestHoursBetweenShifts is off; otherwise it stays
            // zero.
            if (!weeklyRequiredBreak && !weeklyComplementaryBreak && !_logic.Parameters.CompensatoryBreakCalculatedThroughRestHoursBetweenShifts)
            {
                // When the hour package applies and night work is not counted, only time7 enters
                // the quarter.
                if (!dtHourPackageNotCountNightWork || hoursPackagesAplications == false)
                {
                    expectedBreak = new DateTime(2000, 01, 01, 00, 00, 00);
                    expectedBreak = expectedBreak.AddMinutes(compensatoryBreakTime);
                    // Minutes times 60, so expectedBreakMinutes holds seconds: 30 minutes give
                    // 1800. The discount below is subtracted in seconds to match.
                    expectedBreakMinutes = (int)(compensatoryBreakTime * 60);
                }
                else
                {
                    compensatoryBreakTime = ((time7.Hour * 60 + time7.Minute) * 0.25);
                    expectedBreak = new DateTime(2000, 01, 01, 00, 00, 00);
                    expectedBreak = expectedBreak.AddMinutes(compensatoryBreakTime);
                    expectedBreakMinutes = (int)(compensatoryBreakTime * 60);
                }
            }
            #endregion

            // The discount is subtracted in seconds, and the result can go below zero.
            expectedBreakMinutes = expectedBreakMinutes - (int)discountFromCompensatoryBreakTime.TotalSeconds;

            // breakPercent is 1 when worked time passes the threshold. On working days the
            // threshold is MinimumWokTimeToCountMeal, on Oids.oidSchedules days it is
            // MinimumWokTimeOnDayOffToCountMeal, and otherwise it is half the expected hours.
            // Example: 8 h expected needs more than 240 minutes.
            int breakPercent = 0;
            if (_logic.Parameters.MinimumWokTimeToCountMeal > 0 && idSchedule != Oids.oidSchedules) //Caso esteja definido o tempo minimo de trabalho para o calculo da refeição.
            {
                if (tsFullEffectiveWorkHours.TotalMinutes > _logic.Parameters.MinimumWokTimeToCountMeal)
                    breakPercent = 1;
            }
            else if (_logic.Parameters.MinimumWokTimeOnDayOffToCountMeal > 0 && idSchedule == Oids.oidSchedules) //Caso esteja definido o tempo minimo de trabalho para o calculo da refeição.
            {
                if (tsFullEffectiveWorkHours.TotalMinutes > _logic.Parameters.MinimumWokTimeOnDayOffToCountMeal)
                    breakPercent = 1;
            }
            else //Forma normal da aplicação beber as refeições.
            {
                double dailyMinimumWork = expectedWorkHours.TotalMinutes / 2;
                if (dailyMinimumWork < tsFullEffectiveWorkHours.TotalMinutes)
                    breakPercent = 1;
            }


            // Night work for the resume is computed from the movements when no night hours came
            // from the type step and differentTypeExtraHours is off; otherwise it is copied from
            // ExtraHoursToCalc.
            DateTime calculateNightWorkWhenNoExitBreak = new DateTime(1800, 1, 1, 0, 0, 0);
            //Caso não queira contar horas cortadas / intervalo na descanso compensatorio
            if (!dtHourPackageNotCountNightWork || hoursPackagesAplications == false || weeklyRequiredBreak || weeklyComplementaryBreak)
            {

                if (ExtraHoursToCalc == 0 && !differentTypeExtraHours) //So contar o tempo descanso compensatorio caso nao contar as horas
                {
                    if (todayMoviments != null)
                    {
                        for (int i = 0; i < todayMoviments.Rows.Count; i++)
                        {
                            DateTime dateMoviment = Convert.ToDateTime(todayMoviments.Rows[i]["date"]);
                            if (_logic.Parameters.IgnoreSecondsOfMovements)
                                dateMoviment = dateMoviment.AddSeconds(-dateMoviment.Second);

                            String movimentType = todayMoviments.Rows[i]["movimentType"].ToString();
                            if (movimentType == Oids.oidMovimentsTypeEntryWork || movimentType == Oids.oidMovimentsTypeEntryAfterBreak || movimentType == Oids.oidMovimentsTypeEntryExtraHours)
                            {
                                // An entry inside a night window counts up to the next exit if
                                // that exit is before the window end, and the exit row is then
                                // skipped. Otherwise it counts up to the window end. A next row
                                // must exist.
                                if (dateMoviment > start1 && dateMoviment < stop1)
                                {
                                    if (i + 1 < todayMoviments.Rows.Count)
                                    {
                                        DateTime movimentToCalc = stop1;
                                        DateTime movimentToCalcNext = Convert.ToDateTime(todayMoviments.Rows[i + 1]["date"]);
                                        if (_logic.Parameters.IgnoreSecondsOfMovements)
                                            movimentToCalcNext = movimentToCalcNext.AddSeconds(-movimentToCalcNext.Second);

                                        String movimentTypeToCalcNext = todayMoviments.Rows[i + 1]["movimentType"].ToString();

                                        if (movimentTypeToCalcNext == Oids.oidMovimentsTypeExitWork || movimentTypeToCalcNext == Oids.oidMovimentsTypeExitForBreak || movimentTypeToCalcNext == Oids.oidMovimentsTypeExitExtraHours)
                                        {
                                            if (movimentToCalcNext < stop1) //a saida tem que ser menor que o limite maximo. (Ex não pode chegar ás 20:10 e sair ás 20:30 deve sair no maximo ás 20:00).
                                            {
                                                movimentToCalc = movimentToCalcNext;
                                                i++;

                                                /* EXEMPLO SN:  
                                                 * actual: 19:00 future 19:55   
                                                 * entao  timeofer7 = 19:55  time7o = 19:00
                                                 */

                                                /* EXEMPLO SN2:  
                                                 * actual: 20:32 future 21:55 - stop 2 = 21:00
                                                 * entao  timeofer7 = 21:00  time7o = 20:32
                                                 * 
                                                 * 
                                                 * EXEMPLO SN3:  
                                                 * actual: 20:32 future 20:50 - stop 2 = 21:00 - Este exemplo nao entrava no calculo da folga
                                                 * porque a saida é inferior ao stop 2 e dureva pois a primeira batida é a saida no dia anterior no horario noturno
                                                 * entao  timeofer7 = 20:50  time7o = 20:32
                                                 * 
                                                 * 
                                                 * EXEMPLO SN4:  
                                                 * actual: 21:00 future 21:55 - stop 2 = 21:00
                                                 * entao  timeofer7 = 21:00  time7o = 21:00 - NÂO ENTRAREA NO CALCULO PQ SAIRIA FICANDO ZERO
                                                 * 
                                                 */

                                            }
                                        }

                                        // Adds to a value on the 1800-01-01 base; the tolerance
                                        // check below reads its hour, minute and second.
                                        calculateNightWorkWhenNoExitBreak = calculateNightWorkWhenNoExitBreak.Add(movimentToCalc - dateMoviment);
                                    }
                                }
                                else if (dateMoviment > start2 && dateMoviment < stop2)
                                {
                                    if (i + 1 < todayMoviments.Rows.Count)
                                    {
                                        DateTime movimentToCalc = stop2;
                                        DateTime movimentToCalcNext = Convert.ToDateTime(todayMoviments.Rows[i + 1]["date"]);
                                        if (_logic.Parameters.IgnoreSecondsOfMovements)
                                            movimentToCalcNext = movimentToCalcNext.AddSeconds(-movimentToCalcNext.Second);

                                        String movimentTypeToCalcNext = todayMoviments.Rows[i + 1]["movimentType"].ToString();

                                        if (movimentTypeToCalcNext == Oids.oidMovimentsTypeExitWork || movimentTypeToCalcNext == Oids.oidMovimentsTypeExitForBreak || movimentTypeToCalcNext == Oids.oidMovimentsTypeExitExtraHours)
                                        {
                                            if (movimentToCalcNext < stop2) //a saida tem que ser menor que o limite maximo. (Ex não pode chegar ás 20:10 e sair ás 20:30 deve sair no maximo ás 20:00).
                                            {
                                                movimentToCalc = movimentToCalcNext;
                                                i++;
                                            }
                                        }

                                        calculateNightWorkWhenNoExitBreak = calculateNightWorkWhenNoExitBreak.Add(movimentToCalc - dateMoviment);
                                    }

                                }
                            }
                            else if (movimentType == Oids.oidMovimentsTypeExitWork || movimentType == Oids.oidMovimentsTypeExitForBreak || movimentType == Oids.oidMovimentsTypeExitExtraHours)
                            {
                                // An exit inside a night window whose entry was not consumed above
                                // counts back to the window start, or to the previous entry if
                                // that is later.
                                if (dateMoviment > start1 && dateMoviment < stop1)
                                {
                                    if (i - 1 >= 0)
                                    {
                                        DateTime movimentToCalc = start1;
                                        DateTime movimentToCalcPrevious = Convert.ToDateTime(todayMoviments.Rows[i - 1]["date"]);
                                        if (_logic.Parameters.IgnoreSecondsOfMovements)
                                            movimentToCalcPrevious = movimentToCalcPrevious.AddSeconds(-movimentToCalcPrevious.Second);

                                        String movimentTypeToCalcPrevious = todayMoviments.Rows[i - 1]["movimentType"].ToString();
                                        if (movimentTypeToCalcPrevious == Oids.oidMovimentsTypeEntryWork || movimentTypeToCalcPrevious == Oids.oidMovimentsTypeEntryAfterBreak || movimentTypeToCalcPrevious == Oids.oidMovimentsTypeEntryExtraHours)
                                        {
                                            if (movimentToCalcPrevious > start1) //a entrada tem que ser maior que o limite minimo. (Ex não pode chegar ás 20:00 e sair ás 20:30 devera ser contado a partir das 20:10).
                                                movimentToCalc = movimentToCalcPrevious;
                                        }

                                        calculateNightWorkWhenNoExitBreak = calculateNightWorkWhenNoExitBreak.Add(dateMoviment - movimentToCalc);
                                    }
                                }
                                else if (dateMoviment > start2 && dateMoviment < stop2)
                                {
                                    if (i - 1 >= 0)
                                    {
                                        DateTime movimentToCalc = start2;
                                        DateTime movimentToCalcPrevious = Convert.ToDateTime(todayMoviments.Rows[i - 1]["date"]);
                                        if (_logic.Parameters.IgnoreSecondsOfMovements)
                                            movimentToCalcPrevious = movimentToCalcPrevious.AddSeconds(-movimentToCalcPrevious.Second);

                                        String movimentTypeToCalcPrevious = todayMoviments.Rows[i - 1]["movimentType"].ToString();
                                        if (movimentTypeToCalcPrevious == Oids.oidMovimentsTypeEntryWork || movimentTypeToCalcPrevious == Oids.oidMovimentsTypeEntryAfterBreak || movimentTypeToCalcPrevious == Oids.oidMovimentsTypeEntryExtraHours)
                                        {
                                            if (movimentToCalcPrevious > start2) //a entrada tem que ser maior que o limite minimo. (Ex não pode chegar ás 20:00 e sair ás 20:30 devera ser contado a partir das 20:10).
                                                movimentToCalc = movimentToCalcPrevious;
                                        }

                                        calculateNightWorkWhenNoExitBreak = calculateNightWorkWhenNoExitBreak.Add(dateMoviment - movimentToCalc);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    calculateNightWorkWhenNoExitBreak = calculateNightWorkWhenNoExitBreak.AddHours((double)ExtraHoursToCalc);
                }

            }


            // Night work under ToleranceNightWork minutes is reset to zero. Only its hour, minute
            // and second parts are compared.
            if (_logic.Parameters.ToleranceNightWork > 0)
            {
                TimeSpan nightWorkToTolerance = new TimeSpan(calculateNightWorkWhenNoExitBreak.Hour, calculateNightWorkWhenNoExitBreak.Minute, calculateNightWorkWhenNoExitBreak.Second);

                if (nightWorkToTolerance.TotalMinutes < _logic.Parameters.ToleranceNightWork)
                    calculateNightWorkWhenNoExitBreak = new DateTime(1800, 1, 1, 0, 0, 0);
            }
            #endregion

            // The day's absences read here decide onAbsences, recompute fault and can add to the
            // effective totals before saving.
            DataTable dtEmployeeAbsencesFromDate = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, startDay, endDay, date, isento, false, true);
            if (dtEmployeeAbsencesFromDate != null && dtEmployeeAbsencesFromDate.Rows.Count > 0)
            {
                // onAbsences becomes true whenever the day has any absence, even if it arrived
                // false.
                onAbsences = true;//usado para caso esteja de ausencia o horario ficar a verde

                // fault is reset and becomes true again only if one of the absences uses the
                // Fault, FaultFixedSchedule or Late reason.
                fault = false;//A falta é publicada no totalabsences por isso aqui deve ficar a falso para caso não dite penalização ter que adicionar


                foreach (DataRow dr in dtEmployeeAbsencesFromDate.Rows)
                {
                    //Se tiver ausencia de falta nao pode entrar na publicação da mesma naoquero validar o isento porque no calculo da falta ja usou até aqui
                    if (dr["idReason"].ToString() == Oids.oidReasonsFault || dr["idReason"].ToString() == Oids.oidReasonsFaultFixedSchedule || dr["idReason"].ToString() == Oids.oidReasonsLate)
                    {
                        fault = true;
                    }

                    try
                    {
                        // Absences flagged absenceTimeIsAddedToTheEffectiveHoursColumn add their
                        // hours and minutes to both effective totals. A row that cannot be read is
                        // skipped silently.
                        if (Convert.ToBoolean(dr["absenceTimeIsAddedToTheEffectiveHoursColumn"]))
                        {
                            dtEffectiveWorkHours = dtEffectiveWorkHours.AddMinutes(Convert.ToInt32(dr["hours"]) * 60 + Convert.ToInt32(dr["minutes"]));
                            dtFullEffectiveWorkHours = dtFullEffectiveWorkHours.AddMinutes(Convert.ToInt32(dr["hours"]) * 60 + Convert.ToInt32(dr["minutes"]));
                        }
                    }
                    catch (Exception) { };
                }
            }

            // The same absence table yields the text, colour, abbreviation and day-count strings,
            // depending on the flags passed.
            string textTypeAbsence = Utils.BuildAbsenceInfo(dtEmployeeAbsencesFromDate, false, false, false);
            string colorTypeAbsence = Utils.BuildAbsenceInfo(dtEmployeeAbsencesFromDate, true, false, false);
            string abbreviationTypeAbsence = Utils.BuildAbsenceInfo(dtEmployeeAbsencesFromDate, false, true, false);
            string absenceCountInScheduleDayTypeAbsence = Utils.BuildAbsenceInfo(dtEmployeeAbsencesFromDate, false, false, true);
            // Each pending-approval query only sets a flag when it returns rows. The flags are
            // saved and also choose the approval colours.
            DataTable lastEmplyeeMoviments = _logic.DbMethods.GetLastEmployeeMovimentsFromintervalToApproveAdmin(idEmployee, startDay, endDay, "");
            DataTable absencesToApproved = _logic.DbMethods.GetAbsencesToApproveAdminByDate(idEmployee, startDay, endDay);
            DataTable vacationsToApprove = _logic.DbMethods.GetVacationsToApproveAdminByDate(idEmployee, date);
            DataTable hoursPackagesToApprove = _logic.DbMethods.GetHoursPackageToApprove(idEmployee, startDay, endDay);
            bool lastEmployeeMovimentsToApproved = false;
            if (lastEmplyeeMoviments != null && lastEmplyeeMoviments.Rows.Count > 0)
                lastEmployeeMovimentsToApproved = true;

            bool absencesToApproveAdmin = false;
            if (absencesToApproved != null && absencesToApproved.Rows.Count > 0)
                absencesToApproveAdmin = true;

            bool vacationsToApproveAdmin = false;
            if (vacationsToApprove != null && vacationsToApprove.Rows.Count > 0)
                vacationsToApproveAdmin = true;

            bool HoursPackageToApproveAdmin = false;
            if (hoursPackagesToApprove != null && hoursPackagesToApprove.Rows.Count > 0)
                HoursPackageToApproveAdmin = true;


            String textColor = "";
            String backColor = "";

            try
            {

                // Colour precedence: absence colours first (the with-movements variant if any
                // absence asks for it and the day has movements), then vacations, holidays,
                // weekends, exceptions and pending approvals. Otherwise both colours stay empty.
                if (dtEmployeeAbsencesFromDate != null && dtEmployeeAbsencesFromDate.Rows.Count > 0)
                {
                    // The first absence with differentColorsWhenMovements supplies both colours,
                    // and only when the day has movements.
                    bool differentColorsWhenMovements = false;
                    if (todayMoviments.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtEmployeeAbsencesFromDate.Rows)
                        {
                            if (Convert.ToBoolean(dr["differentColorsWhenMovements"]))
                            {
                                differentColorsWhenMovements = true;
                                backColor = dr["backColorWhenMovements"].ToString();
                                textColor = dr["textColorWhenMovements"].ToString();
                                break;
                            }
                        }
                    }

                    if (!differentColorsWhenMovements)
                    {
                        backColor = dtEmployeeAbsencesFromDate.Rows[0]["backColor"].ToString();
                        textColor = dtEmployeeAbsencesFromDate.Rows[0]["textColor"].ToString();
                    }
                }
                else
                {

                    if (onVacancies)
                    {
                        // Vacation colours have their own with-movements variant in the global
                        // parameters.
                        if (todayMoviments.Rows.Count > 0 && _logic.Parameters.VacationsDifferentColorsWhenMovements)
                        {
                            backColor = _logic.Parameters.VacationsBackColorWhenMovements;
                            textColor = _logic.Parameters.VacationsTextColorWhenMovements;
                        }
                        else
                        {
                            backColor = _logic.Parameters.VacationsBackColor;
                            textColor = _logic.Parameters.VacationsTextColor;
                        }
                        // Vacations are appended to the absence text, or become the whole text
                        // when it is blank.
                        textTypeAbsence = textTypeAbsence.Trim() == "" ? Resources.Localization.Resx.Vacations : textTypeAbsence + " | " + Resources.Localization.Resx.Vacations;
                    }
                    else if (isHoliday)
                    {
                        backColor = _logic.Parameters.HolidaysBackColor;
                        textColor = _logic.Parameters.HolidaysTextColor;
                    }
                    else if (Utils.IsWeekend(date))
                    {
                        backColor = _logic.Parameters.WeekendsBackColor;
                        textColor = _logic.Parameters.WeekendsTextColor;
                    }
                    else if (existExceptions)
                    {
                        backColor = _logic.Parameters.ExceptionsBackColor;
                        textColor = _logic.Parameters.ExceptionsTextColor;
                    }
                    else if (lastEmployeeMovimentsToApproved | absencesToApproveAdmin | vacationsToApproveAdmin | HoursPackageToApproveAdmin)
                    {
                        backColor = _logic.Parameters.ApprovalsBackColor;
                        textColor = _logic.Parameters.ApprovalsTextColor;
                    }

                }
            }
            catch
            {
                // Any error leaves both colours empty.
                backColor = "";
                textColor = "";
            }


            // Default extra-hours text, built from a midnight DateTime. It is kept when the extra
            // hours are hidden or the hour package hides them.
            String extraHoursToDB = Utils.DateTimeToStringOnlyHourAbbreviated(new DateTime(1999, 1, 1, 0, 0, 0));

            if (!_logic.Parameters.HiddeExtraHours && (_logic.Parameters.HourPackageShowExtraHours || !hoursPackagesAplications))
            {
                DateTime dtAuxHours = dtExtraHours;
                // Rounds the minute to MinTimeForExtraHours steps. Example with a step of 15 and
                // RoundExtraHoursUp: 33 becomes 30 and 40 becomes 45; without RoundExtraHoursUp
                // both become 30. A minute already on a step, or zero, is left alone.
                if (_logic.Parameters.RoundExtraHours)
                {
                    int MinTimeForExtraHours1 = Convert.ToInt32(_logic.Parameters.MinTimeForExtraHours);
                    // The loop visits each step once. After one change the minute sits on a step
                    // and no later test matches, except that rounding up to 60 carries into the
                    // hour.
                    int maxCounter = 60 / MinTimeForExtraHours1;
                    for (int cont = 0; cont < maxCounter; cont++)
                    {
                        if (cont == 0)
                        {
                            if (dtAuxHours.Minute > 0 && dtAuxHours.Minute < MinTimeForExtraHours1)
                            {
                                if (_logic.Parameters.RoundExtraHoursUp)
                                {
                                    double middle = (_logic.Parameters.MinTimeForExtraHours / 2);
                                    if (dtAuxHours.Minute >= middle)
                                    {
                                        dtAuxHours = dtAuxHours.AddMinutes(MinTimeForExtraHours1 - dtAuxHours.Minute);
                                        dtAuxHours = dtAuxHours.AddSeconds(-dtAuxHours.Second);
                                    }
                                    else
                                    {
                                        dtAuxHours = dtAuxHours.AddMinutes(-dtAuxHours.Minute);
                                        dtAuxHours = dtAuxHours.AddSeconds(-dtAuxHours.Second);
                                    }
                                }
                                else
                                {
                                    dtAuxHours = dtAuxHours.AddMinutes(-dtAuxHours.Minute);
                                    dtAuxHours = dtAuxHours.AddSeconds(-dtAuxHours.Second);
                                }
                            }
                        }
                        else if (dtAuxHours.Minute > (MinTimeForExtraHours1 * cont) && dtAuxHours.Minute < (MinTimeForExtraHours1 * (cont + 1)))
                        {
                            if (_logic.Parameters.RoundExtraHoursUp)
                            {
                                double middle = (_logic.Parameters.MinTimeForExtraHours / 2);
                                int timeMomentAux = (dtAuxHours.Minute - (MinTimeForExtraHours1 * cont));
                                if (timeMomentAux >= middle)
                                {
                                    dtAuxHours = dtAuxHours.AddMinutes(MinTimeForExtraHours1 - timeMomentAux);
                                    dtAuxHours = dtAuxHours.AddSeconds(-dtAuxHours.Second);
                                }
                                else
                                {
                                    int dateTimeMiniutes = dtAuxHours.Minute;
                                    dtAuxHours = dtAuxHours.AddMinutes((MinTimeForExtraHours1 * cont) - dateTimeMiniutes);
                                    dtAuxHours = dtAuxHours.AddSeconds(-dtAuxHours.Second);
                                }
                            }
                            else
                            {
                                int timeAux = dtAuxHours.Minute;
                                dtAuxHours = dtAuxHours.AddMinutes((MinTimeForExtraHours1 * cont) - timeAux);
                                dtAuxHours = dtAuxHours.AddSeconds(-dtAuxHours.Second);
                            }
                        }
                    }
                }
                String departureH = "";

                // Turns the encoding back into total hours: 1800-01-02 02:30 gives 26.
                int dayTohours = (((dtAuxHours.Day - 1) * 24) + dtAuxHours.Hour);
                int minuteH = dtAuxHours.Minute;
                String hoursText = dayTohours + ":";

                if (minuteH < 10)
                {
                    departureH = "0";
                }
                departureH = departureH + minuteH;


                // Pads to at least two hour digits and two minute digits: 1 h 5 min becomes
                // "01:05" and 26 h 30 min becomes "26:30".
                String hh = (hoursText).PadLeft(3, '0');
                departureH = departureH.PadLeft(2, '0');
                extraHoursToDB = hh + departureH;
            }
            // When the text is "00:00", a resumeInfo of the extra-hours kind falls back to the
            // default.
            if (extraHoursToDB == "00:00" && resumeInfo == Oids.oidWorkInformationExtraHours)
            {
                resumeInfo = Oids.oidWorkInformationDefault;
            }

            // A manual value overrides the text regardless of the hide settings.
            if (extraHoursManual)
            {
                extraHoursToDB = Utils.DateTimeToStringOnlyHourAbbreviated(extraHoursManualValue);
            }

            // Starts at int.MinValue, so the method returns true only after a successful add
            // (which sets it to 0) or a change or delete that returns 0.
            int save = int.MinValue;
            // The id "0" marks a day without a stored resume.
            if (idWorkResume == "0")
            {
                if (createRes)
                {
                    // Returns the new resume id, or "-1" on failure. Extra-hour approval is saved
                    // as the opposite of ApprovalExtraHoursRequired.
                    idWorkResume = _logic.DbMethods.addWorkResume(idEmployee,
                                                                date,
                                                                idSchedule,
                                                                onAbsences,
                                                                onVacancies,
                                                                changedSchedule,
                                                                isento,
                                                                dtExpectedWorkHours,
                                                                dtEffectiveWorkHours,
                                                                dtExtraHours,
                                                                comments,
                                                                resumeInfo,
                                                                late,
                                                                fault,
                                                                lateTime,
                                                                existExceptions,
                                                                dtExpectedBreaktime,
                                                                dtBreakTime,
                                                                0,
                                                                0,
                                                                removeBreakHour,
                                                                !_logic.Parameters.ApprovalExtraHoursRequired,
                                                                //teams
                                                                "",
                                                                "",
                                                                dtFullEffectiveWorkHours,
                                                                dtExtraHoursUsed,
                                                                moment1,
                                                                moment2,
                                                                moment3,
                                                                moment4,
                                                                moment5,
                                                                moment6,
                                                                moment7,
                                                                moment8,
                                                                moment9,
                                                                moment10,
                                                                time7,
                                                                time7o,
                                                                time7d,
                                                                timeex7,
                                                                timer7,
                                                                timech7,
                                                                timessq7,
                                                                time7s,
                                                                timeofer7,
                                                                time7i,
                                                                expectedBreak,
                                                                timessc7,
                                                                timessf7,
                                                                breakPercent,
                                                                expectedBreakMinutes,
                                                                hoursPackagesAplications,
                                                                existExceptions,
                                                                extraHoursToDB,
                                                                textColor,
                                                                backColor,
                                                                textTypeAbsence,
                                                                colorTypeAbsence,
                                                                abbreviationTypeAbsence,
                                                                absenceCountInScheduleDayTypeAbsence,
                                                                startDay,
                                                                endDay,
                                                                calculateNightWorkWhenNoExitBreak,
                                                                extraHoursManual,
                                                                extraHoursManualValue,
                                                                lastEmployeeMovimentsToApproved,
                                                                absencesToApproveAdmin,
                                                                vacationsToApproveAdmin,
                                                                HoursPackageToApproveAdmin,
                                                                isHoliday
                                                                );
                    // A new resume counts as saved when its id is not "-1", and save is set to 0
                    // to mark that.
                    if (idWorkResume != "-1")
                    {
                        save = 0;
                    }
                }
            }
            else
            {
                // For an existing resume, createRes chooses between updating it and deleting it.
                if (createRes)
                {
                    save = _logic.DbMethods.changeWorkResume(idWorkResume,
                                                            idEmployee,
                                                            date,
                                                            idSchedule,
                                                            onAbsences,
                                                            onVacancies,
                                                            changedSchedule,
                                                            isento,
                                                            dtExpectedWorkHours,
                                                            dtEffectiveWorkHours,
                                                            dtExtraHours,
                                                            comments,
                                                            resumeInfo,
                                                            late,
                                                            fault,
                                                            lateTime,
                                                            existExceptions,
                                                            dtExpectedBreaktime,
                                                            dtBreakTime,
                                                            0,
                                                            0,
                                                            removeBreakHour,
                                                            dtFullEffectiveWorkHours,
                                                            dtExtraHoursUsed,
                                                            moment1,
                                                            moment2,
                                                            moment3,
                                                            moment4,
                                                            moment5,
                                                            moment6,
                                                            moment7,
                                                            moment8,
                                                            moment9,
                                                            moment10,
                                                            time7,
                                                            time7o,
                                                            time7d,
                                                            timeex7,
                                                            timer7,
                                                            timech7,
                                                            timessq7,
                                                            time7s,
                                                            timeofer7,
                                                            time7i,
                                                            expectedBreak,
                                                            timessc7,
                                                            timessf7,
                                                            breakPercent,
                                                            expectedBreakMinutes,
                                                            hoursPackagesAplications,
                                                            existExceptions,
                                                            extraHoursToDB,
                                                            textColor,
                                                            backColor,
                                                            textTypeAbsence,
                                                            colorTypeAbsence,
                                                            abbreviationTypeAbsence,
                                                            absenceCountInScheduleDayTypeAbsence,
                                                            startDay,
                                                            endDay,
                                                            calculateNightWorkWhenNoExitBreak,
                                                            extraHoursManual,
                                                            extraHoursManualValue,
                                                            lastEmployeeMovimentsToApproved,
                                                            absencesToApproveAdmin,
                                                            vacationsToApproveAdmin,
                                                            HoursPackageToApproveAdmin,
                                                            isHoliday);
                }
                else
                {
                    // With an existing resume and nothing to record, the row is deleted and the
                    // delete result is returned.
                    save = _logic.DbMethods.delWorkResume(idWorkResume);
                }
            }

            // Detail sync: today's extra minutes are assigned to actual time intervals. A matching
            // stored row is kept by setting its toDelete to 0, a new interval is added, and rows
            // still marked 1 are deleted.
            if (createRes)
            {
                if (idWorkResume != "-1")
                {
                    // Stored detail rows for this resume; each is matched below by exact start and
                    // end text.
                    DataTable dtWorkResumeExtrHoursDetails = _logic.DbMethods.GetWorkResumeExtraHoursDetails(idWorkResume);
                    // Only the hours and minutes of the time of day are counted, so whole days in
                    // the encoding are ignored.
                    int times = dtExtraHours.Hour * 60 + dtExtraHours.Minute;

                    if (times > 0)
                    {
                        // The stored resume's approval flag overrides the default from
                        // ApprovalExtraHoursRequired.
                        bool approved = !_logic.Parameters.ApprovalExtraHoursRequired;

                        if (dtWorkResume != null && dtWorkResume.Rows.Count > 0)
                            approved = Convert.ToBoolean(dtWorkResume.Rows[0]["extraHoursAproved"]);

                        // On working days that are not holidays, minutes are placed before the
                        // entry window, after the exit window and in overlong breaks. Otherwise
                        // every entry-to-exit pair is used in order until the minutes run out.
                        if (todaySchedule.IdSchedules != Oids.oidSchedules && !isHoliday)
                        {
                            DateTime entryHour = new DateTime(date.Year, date.Month, date.Day, todaySchedule.EntryHour.Hour, todaySchedule.EntryHour.Minute, todaySchedule.EntryHour.Second);
                            if (entryHour < startDay)
                                entryHour = entryHour.AddDays(1);
                            if (entryHour > endDay)
                                entryHour = entryHour.AddDays(-1);

                            //-- Horas extra -- Antes do escalonamento -- Tolerancia Começo da entrada e final da saida horario


                            DateTime exitHour = new DateTime(date.Year, date.Month, date.Day, todaySchedule.ExitHour.Hour, todaySchedule.ExitHour.Minute, todaySchedule.ExitHour.Second);
                            if (exitHour < startDay)
                                exitHour = exitHour.AddDays(1);
                            if (exitHour > endDay)
                                exitHour = exitHour.AddDays(-1);

                            entryHour = entryHour.AddHours(-todaySchedule.StartEntryHour.Hour);
                            entryHour = entryHour.AddMinutes(-todaySchedule.StartEntryHour.Minute);
                            entryHour = entryHour.AddSeconds(-todaySchedule.StartEntryHour.Second);
                            exitHour = exitHour.AddHours(todaySchedule.StopExitHour.Hour);
                            exitHour = exitHour.AddMinutes(todaySchedule.StopExitHour.Minute);
                            exitHour = exitHour.AddSeconds(todaySchedule.StopExitHour.Second);



                            // Minutes are placed movement by movement in row order. i is advanced
                            // inside the branches to skip rows already used as the end of a pair.
                            if (todayMoviments != null)
                            {
                                for (int i = 0; i < todayMoviments.Rows.Count; i++)
                                {
                                    DateTime dateMoviment = Convert.ToDateTime(todayMoviments.Rows[i]["date"]);
                                    if (_logic.Parameters.IgnoreSecondsOfMovements)
                                        dateMoviment = dateMoviment.AddSeconds(-dateMoviment.Second);

                                    String movimentType = todayMoviments.Rows[i]["movimentType"].ToString();

                                    bool momentsOfWorkOut = (i == todayMoviments.Rows.Count - 1);

                                    if (movimentType == Oids.oidMovimentsTypeEntryWork || movimentType == Oids.oidMovimentsTypeEntryExtraHours)
                                    {
                                        // An entry before the window start that has a following
                                        // row. If that row is after the window start, the interval
                                        // ends at the window start; if it is an exit, the whole
                                        // pair counts and the exit is skipped. Example: window
                                        // from 08:30, entry 07:30, next row 09:00 and 90 minutes
                                        // to place give 07:30-08:30 and leave 30.
                                        if (i + 1 < todayMoviments.Rows.Count && (dateMoviment < entryHour || (dateMoviment < entryHour && !_logic.Parameters.ExtraHoursDiscountTolerancePeriod)))
                                        {
                                            DateTime dateMoviment2 = Convert.ToDateTime(todayMoviments.Rows[i + 1]["date"]);
                                            if (_logic.Parameters.IgnoreSecondsOfMovements)
                                                dateMoviment2 = dateMoviment2.AddSeconds(-dateMoviment2.Second);

                                            String movimentType2 = todayMoviments.Rows[i + 1]["movimentType"].ToString();
                                            if (dateMoviment2 > entryHour)
                                            {
                                                TimeSpan d = entryHour - dateMoviment;
                                                int min1 = (int)d.TotalMinutes;
                                                if (times >= min1)
                                                {
                                                    DateTime helper = new DateTime(1800, 01, 01);
                                                    DateTime extraTime = helper.AddMinutes(min1);

                                                    // A stored row with the same start and end is kept
                                                    // instead of being added again.
                                                    DataRow[] rows = dtWorkResumeExtrHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMoviment), Utils.DateTimeToString(entryHour)));
                                                    if (rows.Length == 0)
                                                    {
                                                        _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, dateMoviment, entryHour, extraTime, approved);
                                                    }
                                                    else
                                                    {
                                                        rows[0]["toDelete"] = 0;
                                                    }

                                                    times -= min1;
                                                }
                                                else
                                                {
                                                    // Fewer minutes remain than the interval holds, so
                                                    // the last piece starts at the movement and runs
                                                    // forward for the remaining minutes, and placement
                                                    // ends.
                                                    DateTime dUntil = dateMoviment.AddMinutes(times);
                                                    DateTime helper = new DateTime(1800, 01, 01);
                                                    DateTime extraTime = helper.AddMinutes(times);

                                                    DataRow[] rows = dtWorkResumeExtrHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMoviment), Utils.DateTimeToString(dUntil)));

                                                    if (rows.Length == 0)
                                                    {
                                                        _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, dateMoviment, dUntil, extraTime, approved);
                                                    }
                                                    else
                                                    {
                                                        rows[0]["toDelete"] = 0;
                                                    }
                                                    break;
                                                }
                                            }
                                            else if (movimentType2 == Oids.oidMovimentsTypeExitWork || movimentType2 == Oids.oidMovimentsTypeExitExtraHours || movimentType2 == Oids.oidMovimentsTypeExitForBreak)
                                            {
                                                // Both movements are before the window start, so the
                                                // whole pair is extra.
                                                TimeSpan d = dateMoviment2 - dateMoviment;
                                                int min2 = (int)d.TotalMinutes;
                                                if (times >= min2)
                                                {
                                                    DateTime helper = new DateTime(1800, 01, 01);
                                                    DateTime extraTime = helper.AddMinutes(min2);

                                                    DataRow[] rows = dtWorkResumeExtrHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMoviment), Utils.DateTimeToString(dateMoviment2)));

                                                    if (rows.Length == 0)
                                                    {
                                                        _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, dateMoviment, dateMoviment2, extraTime, approved);
                                                    }
                                                    else
                                                    {
                                                        rows[0]["toDelete"] = 0;
                                                    }

                                                    times -= min2;

                                                }
                                                else
                                                {
                                                    DateTime dUntil = dateMoviment.AddMinutes(times);
                                                    DateTime helper = new DateTime(1800, 01, 01);
                                                    DateTime extraTime = helper.AddMinutes(times);


                                                    DataRow[] rows = dtWorkResumeExtrHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMoviment), Utils.DateTimeToString(dUntil)));

                                                    if (rows.Length == 0)
                                                    {
                                                        _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, dateMoviment, dUntil, extraTime, approved);
                                                    }
                                                    else
                                                    {
                                                        rows[0]["toDelete"] = 0;
                                                    }

                                                    times = 0;
                                                    break;
                                                }

                                                // The exit row was used as this pair's end and is
                                                // skipped.
                                                i++;
                                            }
                                        }

                                    }
                                    else if (movimentType == Oids.oidMovimentsTypeExitWork || movimentType == Oids.oidMovimentsTypeExitExtraHours)
                                    {
                                        // An exit after the window end whose previous row is
                                        // before the window end.
                                        if (i > 0 && (dateMoviment > exitHour || (dateMoviment > exitHour && !_logic.Parameters.ExtraHoursDiscountTolerancePeriod)))
                                        {
                                            DateTime dateMoviment2 = Convert.ToDateTime(todayMoviments.Rows[i - 1]["date"]);
                                            if (_logic.Parameters.IgnoreSecondsOfMovements)
                                                dateMoviment2 = dateMoviment2.AddSeconds(-dateMoviment2.Second);

                                            String movimentType2 = todayMoviments.Rows[i - 1]["movimentType"].ToString();

                                            if (dateMoviment2 < exitHour)
                                            {
                                                // On the last movement the interval is exactly the
                                                // remaining minutes ending at the exit, so the first
                                                // branch always applies. Example: 30 minutes left
                                                // and an exit at 19:00 record 18:30-19:00.
                                                if (momentsOfWorkOut) //CASO SEJA A ULTIMA PICADA E UMA SAIDA
                                                {
                                                    DateTime dateMoviment3 = dateMoviment.AddMinutes(-times);  //Momento final das horas extras
                                                    TimeSpan d = dateMoviment - dateMoviment3;           //Diferença entre estes dois momentos  (ex sai as 20:00 e as horas extras devem ser contadas ate o limite do horario 20 e 20:30 24 horas extras)    
                                                    int min = (int)d.TotalMinutes;
                                                    if (times >= min)
                                                    {
                                                        DateTime helper = new DateTime(1800, 01, 01);
                                                        DateTime extraTime = helper.AddMinutes(min);
                                                        DataRow[] rows = dtWorkResumeExtrHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMoviment3), Utils.DateTimeToString(dateMoviment)));
                                                        if (rows.Length == 0)
                                                        {
                                                            _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, dateMoviment3, dateMoviment, extraTime, approved);
                                                        }
                                                        else
                                                        {
                                                            rows[0]["toDelete"] = 0;
                                                        }

                                                        times -= min;
                                                    }
                                                    else
                                                    {
                                                        //SE entrar as 13 e inicio break 13:15 e saida 13.30(1 hora de diferença) e 14:15 como horario de fim de periodo 1 horário extra em vez de 45 minutos
                                                        DateTime dUntil = dateMoviment.AddMinutes(-times);
                                                        DateTime helper = new DateTime(1800, 01, 01);
                                                        DateTime extraTime = helper.AddMinutes(times);
                                                        DataRow[] rows = dtWorkResumeExtrHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dUntil), Utils.DateTimeToString(dateMoviment)));
                                                        if (rows.Length == 0)
                                                        {
                                                            _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, dUntil, dateMoviment, extraTime, approved);
                                                        }
                                                        else
                                                        {
                                                            rows[0]["toDelete"] = 0;
                                                        }

                                                        times = 0;
                                                        break;
                                                    }
                                                }
                                                else //BATIDAS NORMAIS
                                                {
                                                    // The previous row is an entry, so the interval runs
                                                    // from it to this exit.
                                                    if (movimentType2 == Oids.oidMovimentsTypeEntryWork || movimentType2 == Oids.oidMovimentsTypeEntryExtraHours || movimentType2 == Oids.oidMovimentsTypeEntryAfterBreak)
                                                    {
                                                        TimeSpan d = dateMoviment - dateMoviment2;
                                                        int min1 = (int)d.TotalMinutes;
                                                        if (times >= min1)
                                                        {
                                                            DateTime helper = new DateTime(1800, 01, 01);
                                                            DateTime extraTime = helper.AddMinutes(min1);
                                                            DataRow[] rows = dtWorkResumeExtrHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMoviment2), Utils.DateTimeToString(dateMoviment)));

                                                            if (rows.Length == 0)
                                                            {
                                                                _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, dateMoviment2, dateMoviment, extraTime, approved);
                                                            }
                                                            else
                                                            {
                                                                rows[0]["toDelete"] = 0;
                                                            }

                                                            times -= min1;

                                                        }
                                                        else
                                                        {
                                                            //SE entrar as 13 e inicio break 13:15 e saida 13.30(1 hora de diferença) e 14:15 como horario de fim de periodo 1 horário extra em vez de 45 minutos

                                                            DateTime dUntil = dateMoviment.AddMinutes(-times);
                                                            DateTime helper = new DateTime(1800, 01, 01);
                                                            DateTime extraTime = helper.AddMinutes(times);
                                                            DataRow[] rows = dtWorkResumeExtrHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dUntil), Utils.DateTimeToString(dateMoviment)));

                                                            if (rows.Length == 0)
                                                            {
                                                                _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, dUntil, dateMoviment, extraTime, approved);
                                                            }
                                                            else
                                                            {
                                                                rows[0]["toDelete"] = 0;
                                                            }

                                                            times = 0;
                                                            break;
                                                        }

                                                        i--;
                                                    }
                                                }
                                            }
                                        }

                                    }
                                    else if (movimentType == Oids.oidMovimentsTypeExitForBreak)
                                    {
                                        // An exit for a break that has a return after it. Unless
                                        // removeBreakHour is set, time beyond the matched break's
                                        // Duration can hold extra minutes.
                                        if (!removeBreakHour)
                                        {
                                            if (i + 1 < todayMoviments.Rows.Count)
                                            {
                                                Breaks correctBreak = null;
                                                // For an exit, break matching uses the distance to
                                                // the break start, nearest within 60 minutes.
                                                if (todaySchedule.BreaksList.Count == 1)
                                                {
                                                    correctBreak = todaySchedule.BreaksList[0];
                                                }
                                                else
                                                {
                                                    //se tiver mais que um break procura aquele que esta mais perto
                                                    int minute = int.MaxValue;
                                                    for (int j = 0; j < todaySchedule.BreaksList.Count; j++)
                                                    {
                                                        Breaks lunchBreakTemp = todaySchedule.BreaksList[j];

                                                        DateTime entryBreak = new DateTime(date.Year, date.Month, date.Day, lunchBreakTemp.EntryHour.Hour, lunchBreakTemp.EntryHour.Minute, lunchBreakTemp.EntryHour.Second);
                                                        DateTime exitBreak = new DateTime(date.Year, date.Month, date.Day, lunchBreakTemp.ExitHour.Hour, lunchBreakTemp.ExitHour.Minute, lunchBreakTemp.ExitHour.Second);

                                                        if (dateMoviment >= entryBreak && dateMoviment <= exitBreak)
                                                        {
                                                            //achou o break
                                                            correctBreak = lunchBreakTemp;
                                                            break;
                                                        }

                                                        TimeSpan difMinutes = entryBreak - dateMoviment;
                                                        int dif = (int)difMinutes.TotalMinutes;
                                                        if (dif < 0)
                                                            dif = dif * (-1);

                                                        if (dif < minute && dif < 60)
                                                        {
                                                            minute = dif;
                                                            correctBreak = lunchBreakTemp;
                                                        }
                                                    }
                                                }

                                                if (correctBreak != null)
                                                {
                                                    DateTime dateMoviment2 = Convert.ToDateTime(todayMoviments.Rows[i + 1]["date"]);
                                                    if (_logic.Parameters.IgnoreSecondsOfMovements)
                                                        dateMoviment2 = dateMoviment2.AddSeconds(-dateMoviment2.Second);

                                                    TimeSpan breakTimeTaken = dateMoviment2 - dateMoviment;

                                                    TimeSpan breakDuration = new TimeSpan(correctBreak.Duration.Hour, correctBreak.Duration.Minute, correctBreak.Duration.Second);

                                                    // Only a break longer than Duration can produce
                                                    // extra minutes here.
                                                    if (breakTimeTaken > breakDuration)
                                                    {
                                                        DateTime entryBreak = new DateTime(date.Year, date.Month, date.Day, correctBreak.EntryHour.Hour, correctBreak.EntryHour.Minute, 0);
                                                        DateTime exitBreak = new DateTime(date.Year, date.Month, date.Day, correctBreak.ExitHour.Hour, correctBreak.ExitHour.Minute, 0);


                                                        // Leaving after the scheduled break has ended: the
                                                        // excess ends at the exit movement. Example: break
                                                        // 13:00-13:30 with Duration 30, leaving at 13:40 and
                                                        // returning at 14:30 give 20 minutes, 13:20-13:40.
                                                        if (dateMoviment > entryBreak && dateMoviment > exitBreak)
                                                        {
                                                            //entran 13   inicio 13:15 fim 14:00
                                                            TimeSpan startBreakCalcHoursWithEntry = dateMoviment2 - dateMoviment; // 45min  fim - inicio
                                                            TimeSpan d1 = startBreakCalcHoursWithEntry - breakDuration;  // 45min - 30min duration break;
                                                            DateTime dateMomentBreakDuration = dateMoviment.AddMinutes(-(int)d1.TotalMinutes); //eu começei a saida as 13:15 mais 10 cento e tal minutos sera o inicio da contagem das horas extraw
                                                            TimeSpan d2 = dateMoviment.Subtract(dateMomentBreakDuration); //e entram 14:00 e começaram a contar horas extras

                                                            int min1 = d2.Minutes;
                                                            int hour1 = d2.Hours;

                                                            if (times >= (min1 + (hour1 * 60)))
                                                            {
                                                                DateTime helper = new DateTime(1800, 01, 01);
                                                                DateTime extraTime = helper.AddMinutes(min1 + (hour1 * 60));
                                                                DataRow[] rows = dtWorkResumeExtrHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMomentBreakDuration), Utils.DateTimeToString(dateMoviment)));
                                                                if (rows.Length == 0)
                                                                {
                                                                    _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, dateMomentBreakDuration, dateMoviment, extraTime, approved);
                                                                }
                                                                else
                                                                {
                                                                    rows[0]["toDelete"] = 0;
                                                                }
                                                                times -= min1 + (hour1 * 60);
                                                            }
                                                            else
                                                            {
                                                                DateTime dUntil = dateMoviment.AddMinutes(-times);
                                                                DateTime helper = new DateTime(1800, 01, 01);
                                                                DateTime extraTime = helper.AddMinutes(times);
                                                                DataRow[] rows = dtWorkResumeExtrHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dUntil), Utils.DateTimeToString(dateMoviment)));
                                                                if (rows.Length == 0)
                                                                {
                                                                    _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, dUntil, dateMoviment, extraTime, approved);
                                                                }
                                                                else
                                                                {
                                                                    rows[0]["toDelete"] = 0;
                                                                }
                                                                times = 0;
                                                                break;
                                                            }
                                                        }
                                                        // Returning before the scheduled break end: the span
                                                        // from the return to that end is used.
                                                        if (dateMoviment2 < exitBreak)
                                                        {
                                                            //19  começo break as 18:50  fim das 19 as 19:15           agua para
                                                            //19 começo break as 17:30 fim das 19 as 19:15       break duarion fim 19:45           
                                                            // break duration 30min

                                                            TimeSpan d3 = exitBreak - dateMoviment2;  // 19:45 - 19  = 45min
                                                            if (times >= (int)d3.TotalMinutes)
                                                            {
                                                                DateTime helper = new DateTime(1800, 01, 01);
                                                                // Only the Minutes component of the span is stored
                                                                // as its time, while the full minute total is
                                                                // subtracted from times.
                                                                DateTime extraTime = helper.AddMinutes(d3.Minutes);
                                                                DataRow[] rows = dtWorkResumeExtrHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMoviment2), Utils.DateTimeToString(exitBreak)));
                                                                if (rows.Length == 0)
                                                                {
                                                                    _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, dateMoviment2, exitBreak, extraTime, approved);
                                                                }
                                                                else
                                                                {
                                                                    rows[0]["toDelete"] = 0;
                                                                }
                                                                times -= (int)d3.TotalMinutes;
                                                            }
                                                            else
                                                            {
                                                                DateTime dUntil = dateMoviment2.AddMinutes(times);
                                                                DateTime helper = new DateTime(1800, 01, 01);
                                                                DateTime extraTime = helper.AddMinutes(times);
                                                                DataRow[] rows = dtWorkResumeExtrHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMoviment2), Utils.DateTimeToString(dUntil)));
                                                                if (rows.Length == 0)
                                                                {
                                                                    _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, dateMoviment2, dUntil, extraTime, approved);
                                                                }
                                                                else
                                                                {
                                                                    rows[0]["toDelete"] = 0;
                                                                }
                                                                times = 0;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // The return row is always skipped, even when no break
                                        // check ran.
                                        i++;
                                    }

                                    // Placement stops as soon as no minutes remain.
                                    if (times <= 0)
                                    {
                                        break;
                                    }
                                }
                            }

                            //Apaga os registos que nao serão mais usados
                            foreach (DataRow r in dtWorkResumeExtrHoursDetails.Rows)
                            {
                                // Only rows still marked 1 are deleted; rows matched above were
                                // set to 0.
                                if (r["toDelete"].ToString() == "1")
                                {
                                    _logic.DbMethods.DeleteWorkResumeExtraHoursById(r["idWorkResumeExtraHours"].ToString());
                                }
                            }
                        }
                        else
                        {
                            //Caso seja uma escala devem ser adicionadas todas as picadas
                            if (todayMoviments != null)
                            {
                                // On Oids.oidSchedules days and holidays, each entry and the exit
                                // after it form an interval, used in order, and the exit row is
                                // skipped.
                                for (int i = 0; i < todayMoviments.Rows.Count; i++)
                                {
                                    DateTime dateMoviment = Convert.ToDateTime(todayMoviments.Rows[i]["date"]);
                                    if (_logic.Parameters.IgnoreSecondsOfMovements)
                                        dateMoviment = dateMoviment.AddSeconds(-dateMoviment.Second);

                                    String movimentType = todayMoviments.Rows[i]["movimentType"].ToString();

                                    if (movimentType == Oids.oidMovimentsTypeEntryWork || movimentType == Oids.oidMovimentsTypeEntryExtraHours || movimentType == Oids.oidMovimentsTypeEntryAfterBreak)
                                    {
                                        if (i + 1 < todayMoviments.Rows.Count)
                                        {
                                            DateTime dateMoviment2 = Convert.ToDateTime(todayMoviments.Rows[i + 1]["date"]);
                                            if (_logic.Parameters.IgnoreSecondsOfMovements)
                                                dateMoviment2 = dateMoviment2.AddSeconds(-dateMoviment2.Second);

                                            String movimentType2 = todayMoviments.Rows[i + 1]["movimentType"].ToString();

                                            if (movimentType2 == Oids.oidMovimentsTypeExitWork || movimentType2 == Oids.oidMovimentsTypeExitExtraHours || movimentType2 == Oids.oidMovimentsTypeExitForBreak)
                                            {
                                                TimeSpan d = dateMoviment2 - dateMoviment;
                                                int min2 = (int)d.TotalMinutes;
                                                if (times >= min2)
                                                {
                                                    DateTime helper = new DateTime(1800, 01, 01);
                                                    DateTime extraTime = helper.AddMinutes(min2);

                                                    DataRow[] rows = dtWorkResumeExtrHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMoviment), Utils.DateTimeToString(dateMoviment2)));

                                                    if (rows.Length == 0)
                                                    {
                                                        _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, dateMoviment, dateMoviment2, extraTime, approved);
                                                    }
                                                    else
                                                    {
                                                        rows[0]["toDelete"] = 0;
                                                    }
                                                    times -= min2;

                                                }
                                                else
                                                {
                                                    DateTime dUntil = dateMoviment.AddMinutes(times);
                                                    DateTime helper = new DateTime(1800, 01, 01);
                                                    DateTime extraTime = helper.AddMinutes(times);

                                                    DataRow[] rows = dtWorkResumeExtrHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMoviment), Utils.DateTimeToString(dUntil)));

                                                    if (rows.Length == 0)
                                                    {
                                                        _logic.DbMethods.AddWorkResumeExtraHours(idWorkResume, dateMoviment, dUntil, extraTime, approved);
                                                    }
                                                    else
                                                    {
                                                        rows[0]["toDelete"] = 0;
                                                    }
                                                    times = 0;
                                                    break;
                                                }

                                                i++;
                                            }
                                        }
                                    }

                                    // Placement stops as soon as no minutes remain.
                                    if (times <= 0)
                                    {
                                        break;
                                    }
                                }

                                //Apaga os registos que nao serão mais usados
                                foreach (DataRow r in dtWorkResumeExtrHoursDetails.Rows)
                                {
                                    // Same cleanup as on the working-day path: unmatched stored
                                    // rows are removed.
                                    if (r["toDelete"].ToString() == "1")
                                    {
                                        _logic.DbMethods.DeleteWorkResumeExtraHoursById(r["idWorkResumeExtraHours"].ToString());
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //Caso venha a zero apaga tudo
                        if (dtWorkResumeExtrHoursDetails.Rows.Count > 0)
                        {
                            // Zero extra minutes remove every stored detail row for the resume.
                            _logic.DbMethods.DeleteWorkResumeExtraHours(idWorkResume);
                        }
                    }
                }
            }
            return (save == 0 ? true : false);

        }
    }
}
