/*
 * Base class for bindable objects that raise PropertyChanged. Subscribing and unsubscribing are
 * lock-free and thread-safe. Raising goes through RaisePropertyChanged, which reuses one cached
 * event-args instance per property name and then calls the AfterPropertyChanged hook. Subclasses
 * can name the property as a string or as a lambda such as () => Value, and the lambda form is
 * checked to refer to a property of this object.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using JetBrains.Annotations;

namespace Pritelio.Atlanta.MVVM
{
    [Serializable]
    public abstract class BindableObject : INotifyPropertyChanged
    {
    	private const string ERROR_MSG =
            "{0} is not a public property of {1}";

		/// <summary>
		/// Static and keyed only by name, so every instance of every subclass shares one args
		/// object per property name, for example a single instance for "Value". The concurrent
		/// dictionary allows this from any thread.
		/// </summary>
		private static readonly 
            ConcurrentDictionary<string, PropertyChangedEventArgs> 
            eventArgCache;

        /// <summary>
        /// Excluded from serialization so subscribers are not serialized with the object. After
        /// deserialization the object has no handlers.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler propertyChanged;

        static BindableObject()
        {
            eventArgCache = 
                new ConcurrentDictionary<string, PropertyChangedEventArgs>();
        }

        protected BindableObject()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            // A compare-and-swap retry loop. It combines the new handler with the value last read
            // and installs the result only if the field still holds that value. If another thread
            // changed the field meanwhile, CompareExchange returns the newer delegate and the loop
            // retries with it, so no concurrent subscription is lost.
            add
            {
                PropertyChangedEventHandler propertyChanged =
                    this.propertyChanged;

                PropertyChangedEventHandler oldPropertyChanged;

                do
                {
                    oldPropertyChanged = propertyChanged;

                    PropertyChangedEventHandler newPropertyChanged =
                        (PropertyChangedEventHandler) Delegate.Combine(
                            oldPropertyChanged, value);

                    propertyChanged = System.Threading.Interlocked
                        .CompareExchange(
                            ref this.propertyChanged, 
                            newPropertyChanged, 
                            oldPropertyChanged);
                }
                while (propertyChanged != oldPropertyChanged);
            }
            // Mirrors the add accessor, using Delegate.Remove. Removing a handler that was never
            // added leaves the delegate as it is.
            remove
            {
                PropertyChangedEventHandler propertyChanged =
                    this.propertyChanged;

                PropertyChangedEventHandler oldPropertyChanged;

                do
                {
                    oldPropertyChanged = propertyChanged;

                    PropertyChangedEventHandler newPropertyChanged =
                        (PropertyChangedEventHandler)Delegate.Remove(
                            oldPropertyChanged, value);

                    propertyChanged = System.Threading.Interlocked
                        .CompareExchange(
                            ref this.propertyChanged,
                            newPropertyChanged,
                            oldPropertyChanged);
                }
                while (propertyChanged != oldPropertyChanged);
            }
        }

        public static PropertyChangedEventArgs GetPropertyChangedEventArgs(
            string propertyName)
        {
            // The check only happens when a name is looked up. RaisePropertyChanged skips the
            // lookup when nothing is subscribed, so a null name passes silently in that case.
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException(
                    "propertyName cannot be null or empty.");
            }

            return eventArgCache.GetOrAdd(
                propertyName,
                key => new PropertyChangedEventArgs(key));
        }

        protected virtual void AfterPropertyChanged(string propertyName)
        {
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so an unsubscribe on another thread can't
            // make it null between the check and the call.
            PropertyChangedEventHandler handler = propertyChanged;

            if (handler != null)
            {
                PropertyChangedEventArgs eventArgs = 
                    GetPropertyChangedEventArgs(propertyName);

                handler(this, eventArgs);
            }

            // Runs whether or not anyone is subscribed, and after all handlers have returned.
            // Subclasses can rely on the new state already having been announced.
            AfterPropertyChanged(propertyName);
        } 

        protected void RaisePropertyChanged<TProperty>(
            Expression<Func<TProperty>> propertyExpression)
        {
            var memberExpression =
                propertyExpression.Body as MemberExpression;

            // For () => Value inside an instance method, the body is a MemberExpression whose
            // target is this. A method call, a field or a property of some other object fails one
            // of these three tests and is rejected.
            if (memberExpression == null ||
                !(memberExpression.Member is PropertyInfo) ||
                !IsPropertyOfThis(memberExpression))
            {
                throw new ArgumentException(string.Format(
                    CultureInfo.CurrentCulture,
                    "Expression must be of the form 'this.PropertyName'. " +
                        "Invalid expression '{0}'.",
                    propertyExpression),
                    "propertyExpression");
            }

            RaisePropertyChanged(memberExpression.Member.Name);
        }

        private bool IsPropertyOfThis(MemberExpression property)
        {
            // Compares the target expression's static type with the runtime type of this. A
            // property declared on a base class or interface of this object therefore passes.
            return property.Expression.Type.IsAssignableFrom(GetType());
        }

        [Conditional("DEBUG")]
        private void VerifyProperty(string propertyName)
        {
            Type type = GetType();

            PropertyInfo propertyInfo = type.GetProperty(propertyName);

            if (propertyInfo == null)
            {
                string.Format(
                    ERROR_MSG,
                    propertyName,
                    type.FullName);
            }
        }
    } 
}
