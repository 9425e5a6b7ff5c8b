// Stand-in for a Dynamics CRM organization service, which these machines lack: an in-memory
// organization loaded from a calendar data file (see examples/BusinessDays/calendars.xml), serving
// only what the business-day workflow activities call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using Microsoft.Crm.Sdk.Messages;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;

namespace Stubs.Crm
{
    public sealed class Organization : IOrganizationServiceFactory, IOrganizationService
    {
        static readonly string[] WeekDays = { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };

        readonly string _version;
        readonly Dictionary<string, Guid> _calendarIds = new Dictionary<string, Guid>();
        readonly Dictionary<Guid, XElement> _calendars = new Dictionary<Guid, XElement>();
        readonly string _businessClosureCalendar;

        /// <param name="data">The data file's root: organization, with version and
        /// businessClosureCalendar, holding calendar elements (name, type, holidaySchedule) whose
        /// rule elements are weekly working rules (pattern, offset, duration) or closures (start,
        /// duration).</param>
        public Organization(XElement data)
        {
            _version = (string)data.Attribute("version");
            _businessClosureCalendar = (string)data.Attribute("businessClosureCalendar");
            foreach (XElement calendar in data.Elements("calendar"))
            {
                var id = Guid.NewGuid();
                _calendarIds.Add((string)calendar.Attribute("name"), id);
                _calendars.Add(id, calendar);
            }
        }

        public Guid OrganizationId { get; } = Guid.NewGuid();

        public Guid UserId { get; } = Guid.NewGuid();

        public Guid BusinessUnitId { get; } = Guid.NewGuid();

        /// <summary>The id of the calendar with this name, or Guid.Empty when there is none.</summary>
        public Guid CalendarId(string name)
        {
            return name != null && _calendarIds.TryGetValue(name, out var id) ? id : Guid.Empty;
        }

        /// <summary>
        /// Every userId gets this same in-memory service, whereas CRM's factory returns a service
        /// that acts as the given user.
        /// </summary>
        public IOrganizationService CreateOrganizationService(Guid? userId) => this;

        public Entity Retrieve(string entityName, Guid id, ColumnSet columnSet)
        {
            var entity = new Entity(entityName, id);
            // Only the organization and calendar entities are known here, and the organization
            // carries only its business closure calendar; CRM would retrieve any entity with all
            // its stored columns.
            if (entityName == "organization" && id == OrganizationId)
            {
                if (_businessClosureCalendar != null)
                {
                    entity["businessclosurecalendarid"] = CalendarId(_businessClosureCalendar);
                }
            }
            else if (entityName == "calendar")
            {
                XElement calendar = Calendar(id);
                entity["name"] = (string)calendar.Attribute("name");
                entity["type"] = new OptionSetValue((int)calendar.Attribute("type"));
                string holidaySchedule = (string)calendar.Attribute("holidaySchedule");
                if (holidaySchedule != null)
                {
                    entity["holidayschedulecalendarid"] = new EntityReference("calendar", CalendarId(holidaySchedule));
                }
                entity["calendarrules"] = new EntityCollection(calendar.Elements("rule").Select(CalendarRule).ToList());
            }
            else
            {
                throw DoesNotExist(entityName, id);
            }
            foreach (string column in entity.Attributes.Keys.ToList())
            {
                if (!columnSet.AllColumns && !columnSet.Columns.Contains(column))
                {
                    entity.Attributes.Remove(column);
                }
            }
            return entity;
        }

        public OrganizationResponse Execute(OrganizationRequest request)
        {
            if (request is RetrieveVersionRequest)
            {
                return new RetrieveVersionResponse { Results = { ["Version"] = _version } };
            }
            if (request is ExpandCalendarRequest expand)
            {
                return new ExpandCalendarResponse { Results = { ["result"] = Expand(expand) } };
            }
            if (request.RequestName == "WhoAmI")
            {
                return new OrganizationResponse
                {
                    Results = { ["UserId"] = UserId, ["BusinessUnitId"] = BusinessUnitId, ["OrganizationId"] = OrganizationId }
                };
            }
            // Only RetrieveVersion, ExpandCalendar and WhoAmI are answered; any other request
            // throws NotSupportedException, where CRM would execute it.
            throw new NotSupportedException(request.RequestName);
        }

        /// <summary>
        /// The calendar's weekly working rules over Start..End: one Schedulable entry in UTC for
        /// each working day, from the rule's offset after midnight for its duration.
        /// </summary>
        TimeInfo[] Expand(ExpandCalendarRequest request)
        {
            var entries = new List<TimeInfo>();
            DateTime start = request.Start.ToUniversalTime(), end = request.End.ToUniversalTime();
            foreach (XElement rule in Calendar(request.CalendarId).Elements("rule").Where(rule => rule.Attribute("pattern") != null))
            {
                string byDay = ((string)rule.Attribute("pattern")).Split(';').First(part => part.StartsWith("BYDAY=")).Substring(6);
                var days = byDay.Split(',').Select(day => (DayOfWeek)Array.IndexOf(WeekDays, day)).ToList();
                for (DateTime day = DateTime.SpecifyKind(start.Date, DateTimeKind.Utc); day < end; day = day.AddDays(1))
                {
                    DateTime shiftStart = day.AddMinutes((int)rule.Attribute("offset"));
                    DateTime shiftEnd = shiftStart.AddMinutes((int)rule.Attribute("duration"));
                    if (days.Contains(day.DayOfWeek) && shiftStart < end && shiftEnd > start)
                    {
                        entries.Add(new TimeInfo
                        {
                            CalendarId = request.CalendarId,
                            Start = shiftStart,
                            End = shiftEnd,
                            SubCode = SubCode.Schedulable,
                            TimeCode = TimeCode.Available
                        });
                    }
                }
            }
            return entries.ToArray();
        }

        XElement Calendar(Guid id)
        {
            return _calendars.TryGetValue(id, out var calendar) ? calendar : throw DoesNotExist("calendar", id);
        }

        static Entity CalendarRule(XElement rule)
        {
            var entity = new Entity("calendarrule");
            entity["duration"] = (int)rule.Attribute("duration");
            if (rule.Attribute("pattern") != null)
            {
                entity["pattern"] = (string)rule.Attribute("pattern");
                entity["offset"] = (int)rule.Attribute("offset");
            }
            if (rule.Attribute("start") != null)
            {
                entity["starttime"] = DateTime.Parse((string)rule.Attribute("start"), CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            }
            return entity;
        }

        static FaultException<OrganizationServiceFault> DoesNotExist(string entityName, Guid id)
        {
            string message = entityName + " With Id = " + id + " Does Not Exist";
            return new FaultException<OrganizationServiceFault>(new OrganizationServiceFault { Message = message }, message);
        }

        /// <summary>
        /// Create, Update, Delete, Associate, Disassociate and RetrieveMultiple all throw
        /// NotSupportedException in this stub, where CRM carries them out.
        /// </summary>
        public Guid Create(Entity entity) => throw new NotSupportedException();

        public void Update(Entity entity) => throw new NotSupportedException();

        public void Delete(string entityName, Guid id) => throw new NotSupportedException();

        public void Associate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities) => throw new NotSupportedException();

        public void Disassociate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities) => throw new NotSupportedException();

        public EntityCollection RetrieveMultiple(QueryBase query) => throw new NotSupportedException();
    }
}
