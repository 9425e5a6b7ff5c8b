using System;
using System.Activities;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Microsoft.Xrm.Sdk;
using Peltaren.IP.CRM.CalculateBusinessDays;
using Stubs.Crm;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the workflow activities through WorkflowInvoker and the CRM stand-in, as the
    /// BusinessDays example does. December 2026 starts on a Tuesday and has 23 weekdays; Friday
    /// the 25th is a holiday and the business closure runs from Monday 28 through Wednesday 30.
    /// </summary>
    public class BusinessDaysTests
    {
        /// <summary>
        /// Run replaces the VERSION token per test, so one document serves both accepted and
        /// refused CRM versions. The holiday's 1440 minutes cover the 25th alone and the closure's
        /// 4320 minutes cover the three days from the 28th to the 30th named in the class summary.
        /// </summary>
        const string Data =
            "<organization version='VERSION' businessClosureCalendar='Closures'>" +
            "  <calendar name='Service' type='1' holidaySchedule='Holidays'>" +
            "    <rule pattern='FREQ=WEEKLY;INTERVAL=1;BYDAY=MO,TU,WE,TH,FR' offset='480' duration='540' />" +
            "  </calendar>" +
            "  <calendar name='Holidays' type='2'><rule start='2026-12-25' duration='1440' /></calendar>" +
            "  <calendar name='Closures' type='0'><rule start='2026-12-28' duration='4320' /></calendar>" +
            "</organization>";

        /// <summary>
        /// Because version sits before the params array, a caller that gives dates without a
        /// version must name them as dates:, as the IsBusinessDay test does; each date string
        /// becomes a DateTime input under its argument name.
        /// </summary>
        static object Run(CodeActivity activity, string calendar, bool observeClosures, string version = "9.0.2.60",
            params (string Name, string Date)[] dates)
        {
            var organization = new Organization(XElement.Parse(Data.Replace("VERSION", version)));
            var inputs = new Dictionary<string, object>
            {
                ["calendar"] = new EntityReference("calendar", organization.CalendarId(calendar)),
                ["observeBusinessClosure"] = observeClosures
            };
            foreach (var date in dates)
            {
                inputs[date.Name] = DateTime.Parse(date.Date);
            }
            var invoker = new WorkflowInvoker(activity);
            invoker.Extensions.Add(organization);
            invoker.Extensions.Add(new TracingService());
            invoker.Extensions.Add(new WorkflowContext(organization));
            IDictionary<string, object> outputs = invoker.Invoke(inputs);
            return Assert.Single(outputs).Value;
        }

        static object BusinessDays(string start, string end, bool observeClosures = true, string calendar = "Service", string version = "9.0.2.60")
        {
            return Run(new CalculateBusinessDays(), calendar, observeClosures, version, ("startDate", start), ("endDate", end));
        }

        [Fact]
        public void CalculateBusinessDaysSkipsWeekendsHolidaysAndObservedClosures()
        {
            // Of December's 23 weekdays the holiday on the 25th removes one, leaving 22, and
            // observing the closure also removes Monday 28 to Wednesday 30, giving 19; with
            // observeClosures false the holiday is still skipped, so the answer is 22.
            Assert.Equal(19, BusinessDays("2026-12-01", "2026-12-31"));
            Assert.Equal(22, BusinessDays("2026-12-01", "2026-12-31", observeClosures: false));
        }

        [Fact]
        public void ClosureOfSeveralDaysClosesEachOfItsDays()
        {
            // Of the four weekdays 28 to 31 only Thursday 31 lies outside the closure, so the one
            // three-day closure rule must remove each of its days, not only its first, to give 1;
            // the result also shows the end date is counted.
            Assert.Equal(1, BusinessDays("2026-12-28", "2026-12-31"));
        }

        [Theory]
        [InlineData("2026-12-24", true)]
        [InlineData("2026-12-25", false)]
        public void IsBusinessDayAnswersForAnOpenWeekdayAndAHoliday(string date, bool expected)
        {
            // The 24th is the Thursday before the holiday and is open; the 25th is the holiday
            // itself.
            Assert.Equal(expected, Run(new IsBusinessDay(), "Service", true, dates: ("businessDate", date)));
        }

        [Theory]
        [InlineData("2026-12-31", "2026-12-01", "Service", "9.0.2.60", "ValidateInput : Start date should be less than end date")]
        [InlineData("2026-12-01", "2026-12-31", "Holidays", "9.0.2.60", "ValidateInput : Please choose a valid Customer Service Calendar.")]
        [InlineData("2026-12-01", "2026-12-31", "Service", "6.0.0.0", "ValidateInput : Invalid CRM Version. This assembly only support CRM 2013 SP1+ versions")]
        [InlineData("2026-12-01", "2026-12-31", "Missing", "9.0.2.60", "ValidateInput : IsServiceCalendar : calendar With Id = 00000000-0000-0000-0000-000000000000 Does Not Exist")]
        public void InvalidInputReachesTheCallerWithTheCodesMessage(string start, string end, string calendar, string version, string message)
        {
            var error = Assert.Throws<InvalidPluginExecutionException>(() => BusinessDays(start, end, calendar: calendar, version: version));
            Assert.Equal(message, error.Message);
        }

        [Fact]
        public void OldCrmVersionIsRefusedUnderACultureWithADecimalComma()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as decimal separator, and the assertion requires the same version
            // refusal and message under it as under the default culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var error = Assert.Throws<InvalidPluginExecutionException>(() => BusinessDays("2026-12-01", "2026-12-31", version: "6.0.0.0"));
                Assert.Equal("ValidateInput : Invalid CRM Version. This assembly only support CRM 2013 SP1+ versions", error.Message);
            }
            finally
            {
                // Restored in finally so this thread's culture is back to its earlier value for
                // later tests, even when the assertion fails.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
