/*
 * Lets a view model react to one named property of an INotifyPropertyChanged source.
 * RegisterHandler turns a property expression into the property's name and stores handlers under
 * it. The PropertyChanged subscription made in the constructor then runs the stored handlers for
 * that name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Pritelio.Atlanta.MVVM
{
    /// <summary>
    /// Runs the handlers registered for a property of the source whenever the source raises
    /// PropertyChanged for that property.
    /// </summary>
    public class PropertyObserver<TSource> where TSource : class, INotifyPropertyChanged
    {
        private readonly TSource source;
        /// <summary>
        /// One multicast delegate per property name; registering again for the same name adds to
        /// it, and both run in registration order.
        /// </summary>
        private readonly Dictionary<string, Action<TSource>> handlers = new Dictionary<string, Action<TSource>>();

        public PropertyObserver(TSource source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            this.source = source;
            source.PropertyChanged += OnPropertyChanged;
        }

        public PropertyObserver<TSource> RegisterHandler(
            Expression<Func<TSource, object>> expression,
            Action<TSource> handler)
        {
            // A value-type property is boxed to object, so the lambda body becomes a Convert node
            // around the member access, as in x => x.Count; the node is unwrapped here.
            var body = expression.Body is UnaryExpression
                ? ((UnaryExpression)expression.Body).Operand
                : expression.Body;
            // For a chain such as x => x.A.B, only B's name is stored.
            var member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("Expression must be of the form 'x => x.PropertyName'.", "expression");
            }
            Action<TSource> existing;
            handlers.TryGetValue(member.Member.Name, out existing);
            // A missing key leaves existing null, and null plus a delegate is that delegate.
            handlers[member.Member.Name] = existing + handler;
            return this;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Action<TSource> handler;
            // A null PropertyName finds no handler, so none runs.
            if (e.PropertyName != null && handlers.TryGetValue(e.PropertyName, out handler))
            {
                // Handlers receive the stored source, not the event's sender.
                handler(source);
            }
        }
    }
}
