// Stand-in for the context and tracing service that Dynamics CRM's workflow host hands to a
// custom workflow activity: a run by the organization's user, traced to standard error.
using System;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Workflow;

namespace Stubs.Crm
{
    public sealed class WorkflowContext : IWorkflowContext
    {
        /// <summary>
        /// The user, initiating user and organization ids come from the Organization, so the
        /// context and the service agree on who is running.
        /// </summary>
        public WorkflowContext(Organization organization)
        {
            UserId = organization.UserId;
            InitiatingUserId = organization.UserId;
            OrganizationId = organization.OrganizationId;
        }

        public Guid UserId { get; }
        public Guid InitiatingUserId { get; }
        public Guid OrganizationId { get; }
        public Guid CorrelationId { get; } = Guid.NewGuid();

        /// <summary>
        /// Every member from here down throws NotSupportedException, where the CRM workflow host's
        /// context supplies a value.
        /// </summary>
        public Guid BusinessUnitId => throw new NotSupportedException();
        public int Depth => throw new NotSupportedException();
        public ParameterCollection InputParameters => throw new NotSupportedException();
        public bool IsExecutingOffline => throw new NotSupportedException();
        public bool IsInTransaction => throw new NotSupportedException();
        public bool IsOfflinePlayback => throw new NotSupportedException();
        public int IsolationMode => throw new NotSupportedException();
        public string MessageName => throw new NotSupportedException();
        public int Mode => throw new NotSupportedException();
        public DateTime OperationCreatedOn => throw new NotSupportedException();
        public Guid OperationId => throw new NotSupportedException();
        public string OrganizationName => throw new NotSupportedException();
        public ParameterCollection OutputParameters => throw new NotSupportedException();
        public EntityReference OwningExtension => throw new NotSupportedException();
        public EntityImageCollection PostEntityImages => throw new NotSupportedException();
        public EntityImageCollection PreEntityImages => throw new NotSupportedException();
        public Guid PrimaryEntityId => throw new NotSupportedException();
        public string PrimaryEntityName => throw new NotSupportedException();
        public Guid? RequestId => throw new NotSupportedException();
        public string SecondaryEntityName => throw new NotSupportedException();
        public ParameterCollection SharedVariables => throw new NotSupportedException();
        public IWorkflowContext ParentContext => throw new NotSupportedException();
        public string StageName => throw new NotSupportedException();
        public int WorkflowCategory => throw new NotSupportedException();
        public int WorkflowMode => throw new NotSupportedException();
    }

    public sealed class TracingService : ITracingService
    {
        public void Trace(string format, params object[] args) => Console.Error.WriteLine(format, args);
    }
}
