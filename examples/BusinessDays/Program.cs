using System;
using System.Activities;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Workflow;
using Peltaren.IP.CRM.CalculateBusinessDays;
using Stubs.Crm;

namespace BusinessDays
{
    /// <summary>
    /// Does the Dynamics CRM workflow host's part for one run of CalculateBusinessDays or
    /// IsBusinessDay against the CRM stand-in loaded from a calendar data file, and prints the
    /// activity's output.
    /// </summary>
    static class Program
    {
        const string Usage = "usage: BusinessDays DATAFILE CalculateBusinessDays CALENDAR START END OBSERVECLOSURES\n" +
                             "       BusinessDays DATAFILE IsBusinessDay CALENDAR DATE OBSERVECLOSURES";

        static int Main(string[] args)
        {
            // Five arguments is the least either form takes, and the indexing of args[2] and
            // args[args.Length - 1] below relies on this check.
            if (args.Length < 5)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }
            var organization = new Organization(XElement.Load(args[0]));
            // The flag is always the last argument, so it is found in both forms: index 5 with six
            // arguments, index 4 with five. A calendar name not in the file gives a reference to
            // Guid.Empty.
            var inputs = new Dictionary<string, object>
            {
                ["calendar"] = new EntityReference("calendar", organization.CalendarId(args[2])),
                ["observeBusinessClosure"] = bool.Parse(args[args.Length - 1])
            };
            CodeActivity activity;
            // The count must fit the command, so IsBusinessDay given six arguments falls through
            // to the usage message.
            if (args[1] == "CalculateBusinessDays" && args.Length == 6)
            {
                activity = new CalculateBusinessDays();
                inputs["startDate"] = DateTime.Parse(args[3], CultureInfo.InvariantCulture);
                inputs["endDate"] = DateTime.Parse(args[4], CultureInfo.InvariantCulture);
            }
            else if (args[1] == "IsBusinessDay" && args.Length == 5)
            {
                activity = new IsBusinessDay();
                inputs["businessDate"] = DateTime.Parse(args[3], CultureInfo.InvariantCulture);
            }
            else
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            var invoker = new WorkflowInvoker(activity);
            // The Organization object is registered once and serves as both the service factory
            // and the organization service.
            invoker.Extensions.Add(organization);
            invoker.Extensions.Add(new TracingService());
            invoker.Extensions.Add(new WorkflowContext(organization));
            try
            {
                foreach (var output in invoker.Invoke(inputs))
                {
                    var label = activity.GetType().GetProperty(output.Key).GetCustomAttribute<OutputAttribute>().Name;
                    Console.WriteLine(label + ": " + output.Value);
                }
                return 0;
            }
            catch (InvalidPluginExecutionException e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
