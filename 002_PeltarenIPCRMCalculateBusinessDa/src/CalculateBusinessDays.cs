/*
 * Counts the days in an inclusive date range that a chosen Customer Service calendar treats as
 * open, as a custom CRM workflow step. Execute reads the designer inputs and strips the time of
 * day from both dates. It packs the values into a dictionary under fixed string keys and passes
 * that dictionary, with one CRMHelper built from the activity context, to ValidateInput and then
 * to CalcBusinessDays, in that order. CalcBusinessDays merges closure rules from the organization
 * closure calendar (when requested) and from the service calendar's holiday calendar, and gets
 * closure dates and weekly working days from the helper. It then walks the range one day at a
 * time, asking CheckOpen about each day.
 */
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Workflow;
using Microsoft.Xrm.Sdk.Query;
using System.Activities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace Peltaren.IP.CRM.CalculateBusinessDays
{
    /// <summary>
    /// Workflow activity whose properties are bound by the workflow designer; the single output is
    /// written only when a calendar reference is supplied.
    /// </summary>
    public sealed class CalculateBusinessDays: CodeActivity
    {
        // These are the arguments sent in from the Workflow designer.
        [RequiredArgument]
        [Input("Calendar")]
        [ReferenceTarget("calendar")]
        public InArgument<EntityReference> calendar { get; set; }

        /// <summary>
        /// Only the date part is used, because Execute rebuilds the value at midnight before any
        /// comparison.
        /// </summary>
        [Input("Start date")]
        [RequiredArgument]        
        public InArgument<DateTime> startDate { get; set; }

        /// <summary>
        /// The end date is counted if it is open, and after truncation it must not fall before the
        /// start date.
        /// </summary>
        [Input("End date")]
        [RequiredArgument]
        public InArgument<DateTime> endDate { get; set; }

        /// <summary>
        /// When true, the rules of the organization business closure calendar are added to the
        /// closures; holidays from the service calendar are applied either way.
        /// </summary>
        [Input("Observe business closures")]
        [RequiredArgument]
        public InArgument<bool> observeBusinessClosure { get; set; }
        
        // These are the arguments that are passed back out of the workflow.
        [Output("Business days")]
        public OutArgument<int> businessDays { get; set; }

        /// <summary>
        /// Runs once per workflow step; all real work happens in ValidateInput and
        /// CalcBusinessDays, which share the dictionary and helper built here.
        /// </summary>
        protected override void Execute(CodeActivityContext executionContext)
        {
            Dictionary<string, object> inputParams = null;
            int businessDays = 0;
            CRMHelper crmHelper = null;

            try
            {
                // The tracing service is obtained first because every later step writes trace
                // lines through it.
                ITracingService tracingService = executionContext.GetExtension<ITracingService>();
                if (tracingService == null)
                {
                    throw new InvalidPluginExecutionException("Failed to retrieve tracing service.");
                }

                tracingService.Trace(
                         "Entered CalculateBusinessDays.Execute(), Activity Instance Id: {0}, Workflow Instance Id: {1}",
                         executionContext.ActivityInstanceId,
                         executionContext.WorkflowInstanceId);

                IWorkflowContext workflowContext = executionContext.GetExtension<IWorkflowContext>();
                if (workflowContext == null)
                {
                    throw new InvalidPluginExecutionException("Failed to retrieve workflow context.");
                }

                tracingService.Trace(
                                   "CalculateBusinessDays.Execute(), Correlation Id: {0}, Initiating User: {1}",
                                   workflowContext.CorrelationId,
                                   workflowContext.InitiatingUserId);

                // With no calendar the whole calculation is skipped and businessDays is never set.
                if (calendar.Get<EntityReference>(executionContext) != null)
                {
                    inputParams = new Dictionary<string, object>();

                    DateTime dtStartDate = startDate.Get<DateTime>(executionContext);
                    DateTime dtEndDate = endDate.Get<DateTime>(executionContext);
                    // Rebuilding both dates at midnight makes the loop compare whole days. Without
                    // it, a start at 09:00 and an end at 08:00 three days later would stop after
                    // three steps, because the fourth step lands at 09:00, which is past 08:00,
                    // and the last day would be dropped.
                    inputParams.Add("STARTDATE", new DateTime(dtStartDate.Year, dtStartDate.Month, dtStartDate.Day, 0, 0, 0));
                    inputParams.Add("ENDDATE", new DateTime(dtEndDate.Year, dtEndDate.Month, dtEndDate.Day, 0, 0, 0));
                    inputParams.Add("BIZCLOSURE", observeBusinessClosure.Get<bool>(executionContext));
                    // These four keys are the only contract with ValidateInput and
                    // CalcBusinessDays; a mismatched key fails at run time with
                    // KeyNotFoundException.
                    inputParams.Add("CALENDAR", calendar.Get<EntityReference>(executionContext));

                    // One helper instance serves both validation and calculation.
                    crmHelper = new CRMHelper(executionContext);

                    // Validation runs first so CalcBusinessDays can assume start is not after end
                    // and that the calendar is a service calendar.
                    ValidateInput(inputParams, crmHelper, tracingService);

                    businessDays = CalcBusinessDays(inputParams, crmHelper, tracingService);

                    // Set the business days.
                    this.businessDays.Set(executionContext, businessDays);
                }

                tracingService.Trace(
                    "Exiting CalculateBusinessDays.Execute(), Correlation Id: {0}",
                    workflowContext.CorrelationId);
            }
            catch (InvalidPluginExecutionException e)
            {
                // Plugin exceptions, including the ones thrown above for a missing tracing service
                // or context, pass through unchanged.
                throw e;
            }
            catch (Exception e)
            {
                // Every other exception, including the plain Exception raised by the private
                // methods, is converted into the plugin exception type, and only its message is
                // kept.
                throw new InvalidPluginExecutionException(e.Message);
            }
        }

        /// <summary>
        /// Validate the input Parameters
        /// </summary>
        /// <param name="inputParams"></param>
        /// <param name="crmHelper"></param>
        /// <param name="tracingService"></param>
        private void ValidateInput(Dictionary<string, object> inputParams, CRMHelper crmHelper, ITracingService tracingService)
        {
            // Prefixed to every error message raised here, so the workflow error shows which stage
            // failed.
            String MethodName = "ValidateInput";
            try
            {
                tracingService.Trace("Validate Input Params");
                tracingService.Trace("Check if the crm version is greater than CRM 2013 Service Pack 1");
                // Check CRM version
                if (!crmHelper.IsValidCRMVersion())
                {
                    // Raised when the helper reports an unsupported CRM version. The catch below
                    // re-wraps it, so the final message starts with "ValidateInput : ".
                    throw new Exception("Invalid CRM Version. This assembly only support CRM 2013 SP1+ versions");
                }

                tracingService.Trace("Got valid CRM version");
                tracingService.Trace("Validate if ending date is greater than start date");

                // Validate the starting date and ending dates
                if ((DateTime)inputParams["STARTDATE"] > (DateTime)inputParams["ENDDATE"])
                {
                    // Equal dates pass this check, so a one-day range is allowed and yields 0 or
                    // 1.
                    throw new Exception("Start date should be less than end date");
                }
                else
                {
                    // The calendar must exist and must be a Customer Service calendar according to
                    // the helper; both failures give the same message.
                    if (inputParams["CALENDAR"] != null)
                    {
                        tracingService.Trace("Calendar Id : " + ((EntityReference)inputParams["CALENDAR"]).Id);
                        tracingService.Trace("Check if the retrieved calendar is Customer Service calendar");

                        if (!crmHelper.IsServiceCalendar(((EntityReference)inputParams["CALENDAR"]).Id))
                        {
                            throw new Exception("Please choose a valid Customer Service Calendar.");
                        }
                    }
                    else
                    {
                        throw new Exception("Please choose a valid Customer Service Calendar.");
                    }
                }
            }
            catch (FaultException<OrganizationServiceFault> e)
            {
                // Service faults carry their readable text in Detail, so that text is used instead
                // of the fault's own message.
                throw new Exception(MethodName + " : " + e.Detail.Message);
            }
            catch(Exception e)
            {
                throw new Exception(MethodName + " : " + e.Message);
            }
        }

        /// <summary>
        /// Calculate the business days between starting and ending days
        /// </summary>
        /// <param name="inputParams"></param>
        /// <param name="crmHelper"></param>
        /// <param name="tracingService"></param>
        /// <returns></returns>
        private int CalcBusinessDays(Dictionary<string, object> inputParams, CRMHelper crmHelper, ITracingService tracingService)
        {
            String MethodName = "CalcBusinessDays";
            int businessDays = 0;
            // Both calendars stay null unless fetched. holidayList stays null when neither
            // calendar has rules, and in that case it is passed to GetClosureList as null.
            Entity businessClosureCalendar = null;
            Entity holidayClosureCalendar = null;
            EntityCollection holidayList = null;

            try
            {
                tracingService.Trace("observerBusinssClosure : " + inputParams["BIZCLOSURE"]);

                // Retrieve business closure calendar if observeBusinessClosures is true
                if ((bool)inputParams["BIZCLOSURE"])
                {
                    tracingService.Trace("Retrieving business closure calendar");
                    // Fetched only when closures are to be observed; otherwise this calendar
                    // contributes nothing.
                    businessClosureCalendar = crmHelper.GetBusinessClosureCalendar();
                }


                tracingService.Trace("Retrieve the customer service schedule calendar’s related holiday calendar if one exists");
                // The holiday calendar is requested regardless of the closure flag.
                holidayClosureCalendar = crmHelper.GetCustomerServiceHolidayCalendar(((EntityReference)inputParams["CALENDAR"]).Id);

                // Check if the Business closure and holiday closure calendar is not null
                // Check if calendarrules property is not null
                if (businessClosureCalendar != null && businessClosureCalendar.Attributes.ContainsKey("calendarrules") && businessClosureCalendar["calendarrules"] != null)
                {
                    // The guard checks for the key before indexing because the Entity indexer
                    // throws on a missing attribute, and it also rejects a present but null value.
                    tracingService.Trace("Got business closure calendarrules calendar.");
                    // Created lazily, so it exists only if at least one calendar supplies rules.
                    if (holidayList == null) { holidayList = new EntityCollection(); }

                    tracingService.Trace("Retrieve calendarrules from organization business closure calendar");
                    tracingService.Trace("Organization closure count : " +  businessClosureCalendar.GetAttributeValue<EntityCollection>("calendarrules").Entities.Count);
                    // Rules from both calendars go into one collection without removing
                    // duplicates; a repeated date is harmless because CheckOpen stops at its first
                    // match.
                    holidayList.Entities.AddRange(businessClosureCalendar.GetAttributeValue<EntityCollection>("calendarrules").Entities);
                    tracingService.Trace("holidayList count : " + holidayList.Entities.Count);
                }

                if (holidayClosureCalendar != null && holidayClosureCalendar.Attributes.ContainsKey("calendarrules") && holidayClosureCalendar["calendarrules"] != null)
                {
                    tracingService.Trace("holiday closure calendarrules");
                    
                    if (holidayList == null) { holidayList = new EntityCollection(); }

                    tracingService.Trace("Retrieve calendarrules from holiday closure calendar");
                    tracingService.Trace("Holiday closure count : " +  holidayClosureCalendar.GetAttributeValue<EntityCollection>("calendarrules").Entities.Count);
                    holidayList.Entities.AddRange(holidayClosureCalendar.GetAttributeValue<EntityCollection>("calendarrules").Entities);
                    tracingService.Trace("holidayList count : " + holidayList.Entities.Count);
                }

                tracingService.Trace("Get Business + holiday closures list");
                // Get Business + holiday closures list
                var closureList = crmHelper.GetClosureList(holidayList);

                tracingService.Trace("Retrieve working weekly days");
                // Retrieve working weekly days
                var lstWorkingdays = crmHelper.GetWeeklyWorkingList(((EntityReference)inputParams["CALENDAR"]).Id, false);

                DateTime workingDate = (DateTime)inputParams["STARTDATE"];
                DateTime endingDate = (DateTime)inputParams["ENDDATE"];

                tracingService.Trace("workingDate : " + workingDate + "endingDate : " + endingDate);

                tracingService.Trace("start with the loop for retrieving business days count");
                // The range includes both ends. For example, Monday through the following Sunday
                // is seven iterations. With Monday to Friday as working days and one closure on
                // Wednesday, the result is 4.
                while (workingDate <= endingDate)
                {
                    if (CheckOpen(workingDate, closureList, lstWorkingdays, tracingService))
                        businessDays = businessDays + 1;
                    
                    // Each step adds exactly one day, and because the start is at midnight every
                    // iteration also lands at midnight.
                    workingDate = workingDate.AddDays(1);
                }
                tracingService.Trace("Finished with looping through start date and end date");
            }
            catch (FaultException<OrganizationServiceFault> e)
            {
                throw new Exception(MethodName + " : " + e.Detail.Message);
            }
            catch(Exception e)
            {
                throw new Exception(MethodName + " : " + e.Message);
            }
            // Reached only if the loop finished; any failure above has already been rethrown with
            // the method name.
            return businessDays;
        }

        /// <summary>
        /// Check the working date is valid for the closure calendars and working weekly days
        /// </summary>
        /// <param name="workingDate"></param>
        /// <param name="closureList"></param>
        /// <param name="lstWorkingdays"></param>
        /// <param name="tracingService"></param>
        /// <returns></returns>
        private bool CheckOpen(DateTime workingDate, List<DateTime> closureList, List<WorkingWeeklyCalendar> lstWorkingdays, ITracingService tracingService)
        {
            // Used only to prefix error messages.
            String MethodName = "CheckOpen";
            // A day starts as open and must pass two tests in order: it must not be a closure
            // date, and its weekday must be a working day.
            bool isOpen = true;
            try
            {
                // Check if workingDate is present in closure list
                if (closureList != null && closureList.Count > 0)
                {
                    tracingService.Trace("ClosureList count : " + closureList.Count);
                    tracingService.Trace("Loop through the closure list and check if working date is present in the closure list");

                    foreach (var closureDate in closureList)
                    {
                        tracingService.Trace("workingDate : " + workingDate.Date + " closureDate : " + closureDate.Date);
                        // Comparing Date parts ignores any time of day carried by a closure entry.
                        if (workingDate.Date == closureDate.Date)
                        {
                            isOpen = false;
                            tracingService.Trace("isOpen in closurelist : " + isOpen);
                            break;
                        }
                    }
                }

                tracingService.Trace("Check with the working day of week");
                // Check for working days 
                if (isOpen)
                {
                    // From here the day counts as open only if its weekday appears in the working
                    // list, so a null or empty list makes every day closed and the total 0.
                    isOpen = false;
                    if (lstWorkingdays != null && lstWorkingdays.Count > 0)
                    {
                        tracingService.Trace("Loop through the list of working weekly days");
                        foreach (var workingDay in lstWorkingdays) //check working day
                        {
                            tracingService.Trace("workingDay.day : " + workingDay.day + " workingDate.DayOfWeek : " + workingDate.DayOfWeek);
                            // A single matching weekday is enough; the remaining entries are
                            // skipped.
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
            catch (FaultException<OrganizationServiceFault> e)
            {
                throw new Exception(MethodName + " : " + e.Detail.Message);
            }
            catch(Exception e)
            {
                throw new Exception(MethodName + " : " + e.Message);
            }
            // Returns false for closure dates and non-working weekdays, and true otherwise.
            return isOpen;
        }
    }
}
