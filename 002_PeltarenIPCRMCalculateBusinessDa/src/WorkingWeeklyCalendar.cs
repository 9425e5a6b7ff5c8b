/*
 * Holds one working shift of a calendar: its weekday and its daily start and end times.
 */
using System;
namespace Peltaren.IP.CRM.CalculateBusinessDays
{
    public class WorkingWeeklyCalendar
    {
        public DayOfWeek day { get; set; }
        public TimeSpan startingTime { get; set; }
        public TimeSpan endingTime { get; set; }
    }
}
