/*
 * Routes method calls on a MarshalByRefObject through a WPF dispatcher: Create wraps the target in
 * a remoting proxy, and Invoke runs each intercepted call on the dispatcher's thread.
 */
using System;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Messaging;
using System.Windows.Threading;
using System.Runtime.Remoting;

namespace Pritelio.Atlanta.Threading
{
    public class DispatcherProxy<T> : RealProxy where T : MarshalByRefObject
    {
        private readonly T inner;
        private readonly Dispatcher dispatcher;

        private DispatcherProxy(T inner, Dispatcher dispatcher) : base(typeof(T)) {
            this.inner = inner;
            this.dispatcher = dispatcher;
        }

        public static T Create(T inner, Dispatcher dispatcher)
        {
            var proxy = new DispatcherProxy<T>(inner, dispatcher);
            // Callers use this transparent proxy as a T, and each method call on it reaches
            // Invoke.
            var transparentProxy = (T) proxy.GetTransparentProxy();
            return transparentProxy;
        }

        public override IMessage Invoke(IMessage msg)
        {
            var methodCall = msg as IMethodCallMessage;
            if (methodCall != null)
            {
                IMessage result = null;
                // Dispatcher.Invoke blocks until the delegate finishes, so result is set before it
                // is returned.
                dispatcher.Invoke(new Action(() => { result = RemotingServices.ExecuteMessage(inner, methodCall); }), new object[0]);
                return result;
            }
            // Messages that are not method calls get a null reply.
            return null;
        }
    }
}
