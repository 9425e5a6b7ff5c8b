/*
 * Workflow activity that reports whether one given date is a business day on a chosen customer
 * service calendar. Execute strips the time from the input and uses that day as both start and end
 * of a range, builds a CRMHelper, validates the server version and the calendar type, and then
 * counts business days in the range. Because the range is one day, the count is 0 or 1, and the
 * output is true when it is 1. Counting merges closure rules from the organization's business
 * closure calendar (only when the flag is set) with those of the calendar's holiday calendar.
 * CheckOpen then tests each date against the resulting closure list and the calendar's working
 * weekdays. Any failure reaches the workflow as an InvalidPluginExecutionException.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using Microsoft.Crm.Sdk.Messages;
using System.ServiceModel;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Client;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Query;
using Microsoft.Xrm.Sdk.Workflow;

namespace Peltaren.IP.CRM.CalculateBusinessDays
{
    public sealed class IsBusinessDay : CodeActivity
    {
        /// <summary>
        /// Calendar lookup on which the input date is checked for business day
        /// </summary>
        [RequiredArgument]
        [ReferenceTarget("calendar")]
        [Input("Calendar")]
        public InArgument<EntityReference> calendar { get; set; }

        /// <summary>
        /// Input date is checked for business day based on calendar selected
        /// </summary>
        [RequiredArgument]
        [Input("Business date")]
        public InArgument<DateTime> businessDate { get; set; }

        /// <summary>
        /// Flag to hint if business closures should be considered or not while calculating	
        /// </summary>	
        [RequiredArgument]
        [Input("Observe business closures")]
        public InArgument<bool> observeBusinessClosure { get; set; }

        /// <summary>
        /// Output denoting whether the input date is business date or not
        /// </summary>
        [Output("Is Business Day")]
        public OutArgument<bool> isBusinessDay { get; set; }

        /// <summary>
        /// Executes the WorkFlow.
        /// </summary>
        /// <param name="executionContext">The execution context.</param>
        protected override void Execute(CodeActivityContext executionContext)
        {
            Dictionary<string, object> inputParams = null;
            int businessDays = 0;
            CRMHelper crmHelper = null;

            try
            {
                //Create the tracing service
                ITracingService tracer = executionContext.GetExtension<ITracingService>();
                // Without a tracing service nothing else can be logged, so execution stops here.
                if (tracer == null)
                {
                    throw new InvalidPluginExecutionException("Failed to retrieve tracing service.");
                }

                tracer.Trace("Entered IsBusinessDay.Execute(), Activity Instance Id: {0}, Workflow Instance Id: {1}",
               executionContext.ActivityInstanceId,
               executionContext.WorkflowInstanceId);

                //Create the context
                IWorkflowContext context = executionContext.GetExtension<IWorkflowContext>();
                if (context == null)
                {
                    throw new InvalidPluginExecutionException("Failed to retrieve workflow context.");
                }

                tracer.Trace("IsBusinessDay.Execute(), Correlation Id: {0}, Initiating User: {1}",
               context.CorrelationId,
               context.InitiatingUserId);

                // With no calendar nothing is computed and isBusinessDay is not set.
                if (calendar.Get(executionContext) != null)
                {
                    var businessDateRetrieved = businessDate.Get(executionContext);
                    inputParams = new Dictionary<string, object>();
                    // The time of day is dropped and the value has Unspecified kind. STARTDATE and
                    // ENDDATE hold the same value, so the counting loop runs exactly once.
                    inputParams.Add("STARTDATE", new DateTime(businessDateRetrieved.Year, businessDateRetrieved.Month, businessDateRetrieved.Day, 0, 0, 0));
                    inputParams.Add("ENDDATE", new DateTime(businessDateRetrieved.Year, businessDateRetrieved.Month, businessDateRetrieved.Day, 0, 0, 0));
                    inputParams.Add("BIZCLOSURE", observeBusinessClosure.Get(executionContext));
                    inputParams.Add("CALENDAR", calendar.Get(executionContext));

                    crmHelper = new CRMHelper(executionContext);
                    // Validation throws on a failed check, so CalcBusinessDays only runs for a
                    // supported version and a customer service calendar.
                    ValidateInput(inputParams, crmHelper, tracer);
                    businessDays = CalcBusinessDays(inputParams, crmHelper, tracer);
                    // With a one-day range, a count above zero means that single date was open.
                    if (businessDays > 0)
                    {
                        isBusinessDay.Set(executionContext, true);
                    }
                    else
                    {
                        isBusinessDay.Set(executionContext, false);
                    }
                }
                tracer.Trace("Exiting IsBusinessDay.Execute(), Correlation Id: {0}", context.CorrelationId);
            }
            catch (InvalidPluginExecutionException ex)
            {
                // Exceptions already of the platform's type pass through without another wrapper.
                throw ex;
            }
            catch (Exception ex)
            {
                // Helper errors arrive as plain exceptions carrying the chained method-name
                // prefixes, and that message becomes the workflow error.
                throw new InvalidPluginExecutionException(ex.Message);
            }
        }

        /// <summary>
        /// This method checks crm version and if the calendar selected is customer service calendar
        /// </summary>
        /// <param name="inputParams">Input parameters.</param>
        /// <param name="crmHelper">Object of crmhelper</param>
        /// <param name="tracingService">Tracing service.</param>
        private void ValidateInput(Dictionary<string, object> inputParams, CRMHelper crmHelper, ITracingService tracingService)
        {
            var methodName = "ValidateInput";

            try
            {
                tracingService.Trace("Validate Input Params");

                tracingService.Trace("Check if the crm version is greater than CRM 2013 Service Pack 1");
                // The version is checked before the calendar, so an unsupported server fails even
                // when the calendar is valid.
                var isValid = crmHelper.IsValidCRMVersion();
                if (!isValid)
                {
                    throw new Exception("Invalid CRM Version. This assembly only support CRM 2013 SP1+ versions");
                }
                tracingService.Trace("Got valid CRM version");

                // A missing calendar and a calendar of the wrong type produce the same message.
                if (inputParams["CALENDAR"] != null)
                {
                    tracingService.Trace("Calendar Id : " + ((EntityReference)inputParams["CALENDAR"]).Id);
                    tracingService.Trace("Check if the retrieved calendar is Customer Service calendar");
                    bool isServiceCalendar = crmHelper.IsServiceCalendar(((EntityReference)inputParams["CALENDAR"]).Id);
                    if (!isServiceCalendar)
                    {
                        // This throw is caught by the general catch below, so the caller sees
                        // "ValidateInput : Please choose a valid Customer Service Calendar."
                        throw new Exception("Please choose a valid Customer Service Calendar.");
                    }
                }
                else
                {
                    throw new Exception("Please choose a valid Customer Service Calendar.");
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
        }

        /// <summary>
        /// This method calculates the number of business days between 2 dates
        /// </summary>
        /// <param name="inputParams">Input parameters.</param>
        /// <param name="crmHelper">Object of crmhelper</param>
        /// <param name="tracingService">Tracing service.</param>
        private int CalcBusinessDays(Dictionary<string, object> inputParams, CRMHelper crmHelper, ITracingService tracingService)
        {
            var methodName = "CalcBusinessDays";
            var totalBusinessDays = 0;
            Entity businessClosureCalendar = null;
            Entity holidayCalendar = null;
            EntityCollection holidayList = null;

            try
            {
                tracingService.Trace("observerBusinssClosure : " + inputParams["BIZCLOSURE"]);
                // The organization-wide closure calendar is consulted only when the caller asks to
                // observe business closures.
                if ((bool)inputParams["BIZCLOSURE"] == true)
                {
                    tracingService.Trace("Retrieving business closure calendar");
                    businessClosureCalendar = crmHelper.GetBusinessClosureCalendar();
                }

                tracingService.Trace("Retrieve the customer service schedule calendar’s related holiday calendar if one exists");
                // The calendar's holiday calendar is always read, whatever the flag. The result is
                // null when none is linked.
                holidayCalendar = crmHelper.GetCustomerServiceHolidayCalendar(((EntityReference)inputParams["CALENDAR"]).Id);

                if (businessClosureCalendar != null && businessClosureCalendar.Attributes.ContainsKey("calendarrules")
                    && businessClosureCalendar["calendarrules"] != null)
                {
                    tracingService.Trace("Got business closure calendarrules calendar.");
                    // The collection is created only when a calendar has rules. If neither has
                    // rules it stays null, and GetClosureList then returns null.
                    if (holidayList == null)
                    {
                        holidayList = new EntityCollection();
                    }
                    tracingService.Trace("Retrieve calendarrules from organization business closure calendar");
                    tracingService.Trace("Organization closure count : " + businessClosureCalendar.GetAttributeValue<EntityCollection>("calendarrules").Entities.Count);
                    holidayList.Entities.AddRange(businessClosureCalendar.GetAttributeValue<EntityCollection>("calendarrules").Entities);
                    tracingService.Trace("holidayList count : " + holidayList.Entities.Count);
                }

                if (holidayCalendar != null && holidayCalendar.Attributes.ContainsKey("calendarrules")
                    && holidayCalendar["calendarrules"] != null)
                {
                    tracingService.Trace("holiday closure calendarrules");
                    if (holidayList == null)
                    {
                        holidayList = new EntityCollection();
                    }
                    tracingService.Trace("Retrieve calendarrules from holiday closure calendar");
                    tracingService.Trace("Holiday closure count : " + holidayCalendar.GetAttributeValue<EntityCollection>("calendarrules").Entities.Count);
                    holidayList.Entities.AddRange(holidayCalendar.GetAttributeValue<EntityCollection>("calendarrules").Entities);
                    tracingService.Trace("holidayList count : " + holidayList.Entities.Count);
                }

                tracingService.Trace("Get Business + holiday closures list");
                List<DateTime> lstClosure = crmHelper.GetClosureList(holidayList);

                tracingService.Trace("Retrieve working weekly days");
                // Passing false takes each shift's weekday after conversion to UTC.
                List<WorkingWeeklyCalendar> lstWorkingdays = crmHelper.GetWeeklyWorkingList(((EntityReference)inputParams["CALENDAR"]).Id, false);

                DateTime workingDate = (DateTime)inputParams["STARTDATE"];
                DateTime endingDate = (DateTime)inputParams["ENDDATE"];
                tracingService.Trace("workingDate : " + workingDate + "endingDate : " + endingDate);

                tracingService.Trace("start with the loop for retrieving business days count");
                // Both ends are inclusive, so a start equal to the end still checks that one date.
                for (; workingDate <= endingDate; workingDate = workingDate.AddDays(1))
                {
                    if (CheckOpen(workingDate, lstClosure, lstWorkingdays, tracingService))
                    {
                        totalBusinessDays = totalBusinessDays + 1;
                    }
                }
                tracingService.Trace("Finished with looping through start date and end date");
            }
            catch (System.ServiceModel.FaultException<Microsoft.Xrm.Sdk.OrganizationServiceFault> ex)
            {
                throw new Exception(methodName + " : " + ex.Detail.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(methodName + " : " + ex.Message);
            }
            return totalBusinessDays;
        }

        /// <summary>
        /// This method checks the input date is available in closure list or weekly working list
        /// </summary>
        /// <param name="workingDate">Working date.</param>
        /// <param name="closureList">Closure list.</param>
        /// <param name="lstWorkingdays">Lst workingdays.</param>
        /// <param name="tracingService">Tracing service.</param>
        private bool CheckOpen(DateTime workingDate, List<DateTime> closureList, List<WorkingWeeklyCalendar> lstWorkingdays, ITracingService tracingService)
        {
            var methodName = "CheckOpen";
            // A date counts as open only if it passes both checks: it is not a closure date, and
            // it falls on a working weekday.
            var isOpen = true;

            try
            {
                if (closureList != null && closureList.Count > 0)
                {
                    tracingService.Trace("ClosureList count : " + closureList.Count);
                    tracingService.Trace("Loop through the closure list and check if working date is present in the closure list");
                    foreach (DateTime closureDate in closureList)
                    {
                        tracingService.Trace("workingDate : " + workingDate.Date + " closureDate : " + closureDate.Date);
                        // Only the date parts are compared. Closure dates are in UTC, while
                        // workingDate keeps the date given by the caller.
                        if (workingDate.Date == closureDate.Date)
                        {
                            isOpen = false;
                            tracingService.Trace("isOpen in closurelist : " + isOpen);
                            break;
                        }
                    }
                }

                tracingService.Trace("Check with the working day of week");
                if (isOpen == true)
                {
                    // The result is reset to closed and reopened only by a matching weekday, so a
                    // null or empty working list makes every date closed. For example, a Saturday
                    // checked against Monday to Friday shifts gives false.
                    isOpen = false;
                    if (lstWorkingdays != null && lstWorkingdays.Count > 0)
                    {
                        tracingService.Trace("Loop through the list of working weekly days");
                        foreach (WorkingWeeklyCalendar workingDay in lstWorkingdays)
                        {
                            tracingService.Trace("workingDay.day : " + workingDay.day + " workingDate.DayOfWeek : " + workingDate.DayOfWeek);
                            // The same weekday may appear once per shift, so the loop stops at the
                            // first match.
                            if (workingDay.day == workingDate.DayOfWeek)
                            {
                                isOpen = true;
                                tracingService.Trace("isOpen in weekly working list : " + isOpen);
                                break;
                            }
                        }
                    }
                }
                tracingService.Trace("IsOpen : " + isOpen);
            }
            catch (System.ServiceModel.FaultException<Microsoft.Xrm.Sdk.OrganizationServiceFault> ex)
            {
                throw new Exception(methodName + " : " + ex.Detail.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(methodName + " : " + ex.Message);
            }
            return isOpen;
        }
    }
}
