// Stand-in for the part of Windows Workflow Foundation 4 (System.Activities) that the CRM workflow
// activities use, since Mono has none: a code activity, its context and arguments, and
// WorkflowInvoker, the host's entry that runs one activity.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace System.Activities
{
    public abstract class CodeActivity
    {
        protected abstract void Execute(CodeActivityContext context);

        internal void Run(CodeActivityContext context) => Execute(context);
    }

    public sealed class CodeActivityContext
    {
        readonly IEnumerable<object> _extensions;

        internal readonly Dictionary<object, object> Values = new Dictionary<object, object>();

        internal CodeActivityContext(IEnumerable<object> extensions)
        {
            _extensions = extensions;
        }

        public string ActivityInstanceId { get; } = "1";

        public Guid WorkflowInstanceId { get; } = Guid.NewGuid();

        public T GetExtension<T>() where T : class => _extensions.OfType<T>().FirstOrDefault();
    }

    public sealed class InArgument<T>
    {
        public T Get(CodeActivityContext context) => Get<T>(context);

        public TValue Get<TValue>(CodeActivityContext context) =>
            context.Values.TryGetValue(this, out var value) ? (TValue)value : default(TValue);
    }

    public sealed class OutArgument<T>
    {
        public void Set(CodeActivityContext context, T value) => context.Values[this] = value;
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RequiredArgumentAttribute : Attribute
    {
    }

    public sealed class WorkflowInvoker
    {
        readonly CodeActivity _activity;

        public WorkflowInvoker(CodeActivity activity)
        {
            _activity = activity;
        }

        public ICollection<object> Extensions { get; } = new List<object>();

        /// <summary>
        /// Binds the inputs to the activity's InArgument properties by name, runs it once and
        /// returns the OutArguments it set, by name.
        /// </summary>
        public IDictionary<string, object> Invoke(IDictionary<string, object> inputs)
        {
            var context = new CodeActivityContext(Extensions);
            var outputs = new Dictionary<object, string>();
            // Inputs are looked up per argument property, so a key in inputs that names no
            // argument is silently ignored in this stub, whereas the WF4 WorkflowInvoker throws an
            // ArgumentException for such a key.
            foreach (PropertyInfo property in _activity.GetType().GetProperties())
            {
                Type type = property.PropertyType;
                if (!type.IsGenericType)
                {
                    continue;
                }
                Type kind = type.GetGenericTypeDefinition();
                if (kind != typeof(InArgument<>) && kind != typeof(OutArgument<>))
                {
                    continue;
                }
                object argument = property.GetValue(_activity) ?? Activator.CreateInstance(type);
                property.SetValue(_activity, argument);
                if (kind == typeof(OutArgument<>))
                {
                    outputs[argument] = property.Name;
                }
                else if (inputs.TryGetValue(property.Name, out var value))
                {
                    context.Values[argument] = value;
                }
                else if (property.IsDefined(typeof(RequiredArgumentAttribute)))
                {
                    throw new ArgumentException("Value for the required argument '" + property.Name + "' was not supplied.", nameof(inputs));
                }
            }
            _activity.Run(context);
            return context.Values.Where(value => outputs.ContainsKey(value.Key))
                .ToDictionary(value => outputs[value.Key], value => value.Value);
        }
    }
}
