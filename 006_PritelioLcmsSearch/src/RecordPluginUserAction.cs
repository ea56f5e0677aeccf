/*
 * Builds user action records whose properties can only be set inside the class. A null name
 * becomes empty and null attributes become an empty sequence. Static factories choose how details
 * become XML attributes: either a single Parameters attribute from one object's ToString, or one
 * attribute per public property read by reflection. Each factory has an overload without timing
 * that passes a null time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Pritelio.Lcms.Search
{
    public class RecordPluginUserAction : IRecordPluginUserAction
    {
        /// <summary>
        /// Chains to the private constructor with a null time and null attributes, so the action
        /// carries only its name.
        /// </summary>
        public RecordPluginUserAction(string name)
            : this(name, null, null)
        {
        }

        private RecordPluginUserAction(string name, TimeSpan? timeTaken, IEnumerable<XAttribute> attributes)
        {
            // Consumers can rely on Name and Attributes never being null, while TimeTaken may stay
            // null.
            Name = name ?? string.Empty;
            TimeTaken = timeTaken;
            Attributes = attributes ?? Enumerable.Empty<XAttribute>();
        }

        public static RecordPluginUserAction FromSingleParameter(string actionName, object parameter)
        {
            return FromSingleParameter(actionName, null, parameter);
        }

        public static RecordPluginUserAction FromSingleParameter(string actionName, TimeSpan? timeTaken, object parameter)
        {
            // parameter.ToString() runs at once, so a null parameter throws NullReferenceException
            // here and the value is captured as text at creation.
            return new RecordPluginUserAction(
                actionName,
                timeTaken,
                new[] { new XAttribute("Parameters", parameter.ToString()) });
        }

        public static RecordPluginUserAction FromAnonymousType(string actionName, object parameters)
        {
            return FromAnonymousType(actionName, null, parameters);
        }

        public static RecordPluginUserAction FromAnonymousType(string actionName, TimeSpan? timeTaken, object parameters)
        {
            return new RecordPluginUserAction(
                actionName,
                timeTaken,
                ConvertToAttributes(parameters));
        }

        /// <summary>
        /// Each public property becomes an attribute named after it, such as new { Count = 3 }
        /// giving Count="3"; a null value gives an empty one. The selection is lazy, so values are
        /// read each time Attributes is enumerated.
        /// </summary>
        private static IEnumerable<XAttribute> ConvertToAttributes(object parameters)
        {
            // A null parameters object throws at GetType, before any attribute is built.
            return parameters.GetType().GetProperties()
                .Select(x => new XAttribute(x.Name, x.GetValue(parameters, null) ?? string.Empty));
        }

        public string Name { get; private set; }

        public TimeSpan? TimeTaken { get; private set; }

        public IEnumerable<XAttribute> Attributes { get; private set; }
    }
}
