/*
 * Reads calendar and organization data from the CRM organization service for business-day checks
 * and reshapes it into simple lists. The constructor takes the organization service (acting as the
 * workflow's user) and the tracing service from the activity context, and every other method
 * relies on both. One set of calls checks the server version and the calendar type. Others fetch
 * the closure and holiday calendars whose rules GetClosureList turns into dates, and
 * GetWeeklyWorkingList expands a calendar into weekday shifts. Each method catches service faults
 * and other exceptions and rethrows a plain Exception whose message starts with the method name,
 * such as "GetClosureList : ...".
 */
using System;
using System.Activities;
using System.Collections.Generic;
using Microsoft.Crm.Sdk.Messages;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Client;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Query;
using Microsoft.Xrm.Sdk.Workflow;

namespace Peltaren.IP.CRM.CalculateBusinessDays
{
    public class CRMHelper
    {
        /// <summary>
        /// CRM IOrganizationService
        /// </summary>
        IOrganizationService _service;

        /// <summary>
        /// Assigned only in the constructor. Every public method traces through it, so an instance
        /// is only usable when built through that constructor.
        /// </summary>
        private ITracingService _tracingService;

        /// <summary>
        /// Initializes a new instance of the <see cref="CRMHelper"/> class.
        /// </summary>
        /// <param name="executionContext"></param>
        public CRMHelper(CodeActivityContext executionContext)
        {
            var methodName = "CRMHelper";
            try
            {
                IWorkflowContext context = executionContext.GetExtension<IWorkflowContext>();
                IOrganizationServiceFactory serviceFactory = executionContext.GetExtension<IOrganizationServiceFactory>();
                // Calls made through this service run with the privileges of the user the workflow
                // executes as, given by context.UserId.
                _service = serviceFactory.CreateOrganizationService(context.UserId);
                _tracingService = executionContext.GetExtension<ITracingService>();
            }
            catch (System.ServiceModel.FaultException<Microsoft.Xrm.Sdk.OrganizationServiceFault> ex)
            {
                // Service faults are caught before the general case so the server's own message
                // from Detail is kept. Only that text is carried over, prefixed with the method
                // name.
                throw new Exception(methodName + " : " + ex.Detail.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(methodName + " : " + ex.Message);
            }
        }

        /// <summary>
        /// Checks whether the CRM version is greater than CRM2013 SP1
        /// </summary>
        /// <returns><c>true</c>, if vaild CRM version was ised, <c>false</c> otherwise.</returns>
        public bool IsValidCRMVersion()
        {
            var methodName = "IsValidCRMVersion";
            // Starts true, so a null version response counts as a valid version.
            bool isValid = true;
            try
            {
                _tracingService.Trace("Inside IsValidCRMVersion");
                var requiredVersion = 6.1;
                double currentCRMVersion = 0;
                _tracingService.Trace("Get currently running CRM version");
                var versionRequest = new RetrieveVersionRequest();
                var versionResponse = (RetrieveVersionResponse)_service.Execute(versionRequest);
                if (versionResponse != null)
                {
                    currentCRMVersion = Convert.ToDouble(versionResponse.Version.Substring(0, 3), System.Globalization.CultureInfo.InvariantCulture);
                    _tracingService.Trace("CRM version : " + currentCRMVersion);

                    if (currentCRMVersion < requiredVersion)
                    {
                        isValid = false;
                    }
                }
            }
            catch (System.ServiceModel.FaultException<Microsoft.Xrm.Sdk.OrganizationServiceFault> ex)
            {
                throw new Exception(methodName + " : " + ex.Detail.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(methodName + " : " + ex.Message);
            }
            return isValid;
        }

        /// <summary>
        /// Checks whether the retrieved calendar is type of service calendar
        /// </summary>
        /// <returns><c>true</c>, if service calendar was ised, <c>false</c> otherwise.</returns>
        /// <param name="calendarId">Calendar identifier.</param>
        public bool IsServiceCalendar(Guid calendarId)
        {
            var methodName = "IsServiceCalendar";
            bool isServiceCalendar = false;
            try
            {
                _tracingService.Trace("Inside IsServiceCalendar function");
                // The calendar passes only when its "type" option value equals 1.
                var customerServiceCalendar = 1;
                var custCalendarEntity = _service.Retrieve("calendar", calendarId, new ColumnSet("type"));
                if (custCalendarEntity != null)
                {
                    // A calendar without a "type" value returns false rather than throwing.
                    if (custCalendarEntity.Attributes.ContainsKey("type"))
                    {
                        _tracingService.Trace("Get calendar object");
                        OptionSetValue calendarType = custCalendarEntity.GetAttributeValue<OptionSetValue>("type");
                        _tracingService.Trace("Calendar type :" + calendarType.Value);

                        if (calendarType.Value == customerServiceCalendar)
                        {
                            isServiceCalendar = true;

                        }
                        _tracingService.Trace("Is Customer service calendar : " + isServiceCalendar);
                    }
                }
            }
            catch (System.ServiceModel.FaultException<Microsoft.Xrm.Sdk.OrganizationServiceFault> ex)
            {
                throw new Exception(methodName + " : " + ex.Detail.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(methodName + " : " + ex.Message);
            }
            return isServiceCalendar;
        }

        /// <summary>
        /// Gets the calendar from organization's business closure calendar
        /// </summary>
        /// <returns>The business closure calendar.</returns>
        public Entity GetBusinessClosureCalendar()
        {
            var methodName = "GetBusinessClosureCalendar";
            Entity businessClosureCalendar = null;
            try
            {
                _tracingService.Trace("Inside GetBusinessClosureCalendar function");
                var organizationRequest = new OrganizationRequest();
                // WhoAmI is sent as a generic OrganizationRequest, and the OrganizationId is read
                // from its Results by key.
                organizationRequest.RequestName = "WhoAmI";

                _tracingService.Trace("Retrieve the organization Id");
                var organizationRequestResponse = _service.Execute(organizationRequest);
                Guid orgId = (Guid)organizationRequestResponse.Results["OrganizationId"];

                _tracingService.Trace("Retrieve business closure calendar Id from organization");
                // The organization record points to the closure calendar by id. The value is cast
                // straight to Guid, so a missing or empty id raises an exception, which is
                // rewrapped below.
                Entity orgEntity = _service.Retrieve("organization", orgId, new ColumnSet("businessclosurecalendarid"));
                _tracingService.Trace("get business closure calendar");
                // Only "name" and "calendarrules" are fetched. The rules collection is what
                // CalcBusinessDays merges into the closure list.
                businessClosureCalendar = _service.Retrieve("calendar", (Guid)orgEntity["businessclosurecalendarid"], new ColumnSet("name", "calendarrules"));
            }
            catch (System.ServiceModel.FaultException<Microsoft.Xrm.Sdk.OrganizationServiceFault> ex)
            {
                throw new Exception(methodName + " : " + ex.Detail.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(methodName + " : " + ex.Message);
            }
            return businessClosureCalendar;
        }

        /// <summary>
        /// Gets the calendar from customer service calendar's holiday schedule calendar property
        /// </summary>
        /// <returns>The customer service holiday calendar.</returns>
        /// <param name="custServiceCalnId">Cust service calendar Id.</param>
        public Entity GetCustomerServiceHolidayCalendar(Guid custServiceCalnId)
        {
            var methodName = "GetCustomerServiceHolidayCalendar";
            // This trace runs outside the try, so a failure here is not prefixed with the method
            // name.
            _tracingService.Trace("Inside GetCustomerServiceHolidayCalendar function");
            Entity holidayCalendar = null;
            try
            {
                Entity custServiceEntity = _service.Retrieve("calendar", custServiceCalnId, new ColumnSet("holidayschedulecalendarid"));
                // Returns null when the calendar has no holiday schedule. The caller checks for
                // null before reading rules.
                if (custServiceEntity != null && custServiceEntity.Attributes.ContainsKey("holidayschedulecalendarid")
                    && custServiceEntity["holidayschedulecalendarid"] != null)
                {
                    _tracingService.Trace("Got customer service calendar.");
                    // Here the link is a lookup, so its Id is taken from the EntityReference. The
                    // organization's closure calendar id is read as a Guid instead.
                    var holidayCalEntityReference = (EntityReference)custServiceEntity["holidayschedulecalendarid"];
                    holidayCalendar = _service.Retrieve("calendar", holidayCalEntityReference.Id, new ColumnSet("name", "calendarrules"));
                    _tracingService.Trace("Got holiday calendar from customer service calendar");
                }
            }
            catch (System.ServiceModel.FaultException<Microsoft.Xrm.Sdk.OrganizationServiceFault> ex)
            {
                throw new Exception(methodName + " : " + ex.Detail.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(methodName + " : " + ex.Message);
            }
            return holidayCalendar;
        }

        /// <summary>
        /// Gets the list of working weekly days from the retrieved calendar
        /// </summary>
        /// <returns>The weekly working list.</returns>
        /// <param name="calendarId">Calendar identifier.</param>
        /// <param name="isUnSpecifiedKind">If set to <c>true</c> is un specified kind.</param>
        public List<WorkingWeeklyCalendar> GetWeeklyWorkingList(Guid calendarId, bool isUnSpecifiedKind)
        {
            var methodName = "GetWeeklyWorkingList";
            _tracingService.Trace("Inside GetWeeklyWorkingList function");

            // Stays null if the expand response is null. Callers then receive null instead of an
            // empty list.
            List<WorkingWeeklyCalendar> lstWorkingWeeklyCalendar = null;
            WorkingWeeklyCalendar newWeeklyCalendar = null;

            _tracingService.Trace("Prepare the start and end date to be passed to expand calendar request");
            // The window runs from local midnight today to 23:59:59 six days later, which is seven
            // whole days, so each weekday falls inside it once. For example, starting on a Monday
            // it ends on Sunday night. Both ends are converted to UTC for the request.
            var startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0).ToUniversalTime();
            var endDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59).AddDays(6).ToUniversalTime();
            _tracingService.Trace("start date : " + startDate + " end date : " + endDate);

            try
            {
                _tracingService.Trace("Expand the calendar : " + calendarId);
                ExpandCalendarRequest expandCalendarRequest = new ExpandCalendarRequest()
                {
                    CalendarId = calendarId,
                    Start = startDate,
                    End = endDate
                };

                ExpandCalendarResponse expandCalendarResponse = (ExpandCalendarResponse)_service.Execute(expandCalendarRequest);
                if (expandCalendarResponse != null)
                {
                    _tracingService.Trace("Create weekly working days calendar list");
                    lstWorkingWeeklyCalendar = new List<WorkingWeeklyCalendar>();
                    // Only Schedulable entries become working days. Other subcodes, such as breaks
                    // or time off, are ignored, so a weekday with no Schedulable entry in the window
                    // is treated as non-working.
                    foreach (TimeInfo info in expandCalendarResponse.result)
                    {
                        if (info.SubCode == SubCode.Schedulable)
                        {
                            newWeeklyCalendar = new WorkingWeeklyCalendar();

                            // When true, the weekday of the expanded start is taken as returned.
                            // Otherwise it is taken after conversion to UTC, so a shift starting
                            // late in the evening can be recorded under the next weekday.
                            if (isUnSpecifiedKind)
                            {
                                // This will consolidate the un specified kind dates 
                                newWeeklyCalendar.day = Convert.ToDateTime(info.Start).DayOfWeek;
                                _tracingService.Trace("Working day without UTC conversion :- " + newWeeklyCalendar.day);
                                _tracingService.Trace("Subcode : " + info.SubCode);
                                // The window variables are reused to hold each shift's start and
                                // end. This is harmless because the request has already been sent.
                                startDate = Convert.ToDateTime(info.Start);
                                endDate = Convert.ToDateTime(info.End);
                                _tracingService.Trace("start : " + startDate + "end : " + endDate);
                            }
                            else
                            {
                                // This will consolidate the UTC kind dates 
                                newWeeklyCalendar.day = Convert.ToDateTime(info.Start).ToUniversalTime().DayOfWeek;
                                _tracingService.Trace("Working day with UTC conversion :- " + newWeeklyCalendar.day);
                                _tracingService.Trace("Subcode : " + info.SubCode);
                                _tracingService.Trace("start before UTC Conversion: " + Convert.ToDateTime(info.Start));
                                _tracingService.Trace("end  before UTC Conversion: " + Convert.ToDateTime(info.End));
                                startDate = Convert.ToDateTime(info.Start).ToUniversalTime();
                                endDate = Convert.ToDateTime(info.End).ToUniversalTime();
                                _tracingService.Trace("start : " + startDate + "end : " + endDate);
                            }
                            _tracingService.Trace("Start hour : " + startDate.Hour + " Start minute : " + startDate.Minute + " Start Seconds : " + startDate.Second);
                            // Only the time of day is kept and the date is dropped. For example, a
                            // shift from 08:30 to 17:00 is stored as 08:30:00 and 17:00:00.
                            newWeeklyCalendar.startingTime = new TimeSpan(startDate.Hour, startDate.Minute, startDate.Second);
                            _tracingService.Trace("End hour : " + endDate.Hour + " End minute : " + endDate.Minute + " End Seconds : " + endDate.Second);
                            newWeeklyCalendar.endingTime = new TimeSpan(endDate.Hour, endDate.Minute, endDate.Second);
                            // A day with several Schedulable shifts produces one entry per shift, so
                            // the same weekday can appear more than once in the list.
                            lstWorkingWeeklyCalendar.Add(newWeeklyCalendar);
                        }
                    }
                }
            }
            catch (System.ServiceModel.FaultException<Microsoft.Xrm.Sdk.OrganizationServiceFault> ex)
            {
                throw new Exception(methodName + " : " + ex.Detail.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(methodName + " : " + ex.Message);
            }
            return lstWorkingWeeklyCalendar;
        }

        /// <summary>
        /// Gets and add the start and end dates of closure rules to list
        /// </summary>
        /// <returns>The closure list.</returns>
        /// <param name="holidayList">Holiday list.</param>
        public List<DateTime> GetClosureList(EntityCollection holidayList)
        {
            var methodName = "GetClosureList";
            List<DateTime> lstClosure = null;
            // Rule durations are in minutes, and one day is 1440 of them.
            long minutesPerDay = 1440;
            long businessOffDays = 0;
            try
            {
                _tracingService.Trace("Inside GetClosureList function");

                // Returns null for a null or empty rule collection. CheckOpen treats that as
                // having no closures.
                if (holidayList != null && holidayList.Entities != null && holidayList.Entities.Count > 0)
                {
                    _tracingService.Trace("Get closure days list");
                    lstClosure = new List<DateTime>();
                    foreach (Entity item in holidayList.Entities)
                    {
                        // Uses integer division. A duration of 2880 gives 2 days, 1440 gives 1
                        // day, and 720 gives 0.
                        businessOffDays = (Convert.ToInt64(item["duration"]) / minutesPerDay);

                        DateTime currentBusinessOffDate = ((DateTime)item["starttime"]).ToUniversalTime();
                        // The start date is always added, so even a rule shorter than a day closes
                        // the day it starts on.
                        lstClosure.Add(currentBusinessOffDate);
                        // The loop starts at 2 because the first day was already added. For 2880
                        // minutes it runs once, giving two dates in total, and for 1440 or less it
                        // does not run.
                        for (int iterator = 2; iterator <= businessOffDays; iterator++)
                        {
                            // AddDays keeps the UTC kind, so calling ToUniversalTime on the result
                            // leaves the value unchanged.
                            currentBusinessOffDate = currentBusinessOffDate.AddDays(1).ToUniversalTime();
                            lstClosure.Add(currentBusinessOffDate);
                        }
                    }
                }
            }
            catch (System.ServiceModel.FaultException<Microsoft.Xrm.Sdk.OrganizationServiceFault> ex)
            {
                throw new Exception(methodName + " : " + ex.Detail.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(methodName + " : " + ex.Message);
            }
            return lstClosure;
        }
    }
}
