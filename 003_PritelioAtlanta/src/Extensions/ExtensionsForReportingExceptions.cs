/*
 * Keeps Rx subscriber callbacks, scheduled actions and task failures from throwing into the caller
 * or the observable pipeline. The wrappers catch exceptions from user callbacks and push them onto
 * one static subject, and code that wants to log or display them subscribes through
 * ExceptionsToReport. Because the subject is static, every wrapped call anywhere in the process
 * reports into the same stream. Exceptions raised while nothing is subscribed are dropped, so a
 * reporter should subscribe before work starts.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace Pritelio.Atlanta.Extensions
{
    [PublicAPI]
    public static class ExtensionsForReportingExceptions
    {
        /// <summary>
        /// Shared by all the methods below. It is exposed only as IObservable, so outside code can
        /// listen but can't push exceptions into it.
        /// </summary>
        private static readonly Subject<Exception> exceptionsToReport =
            new Subject<Exception>();

        public static IDisposable SubscribeChecked<T>(
            this IObservable<T> observable,
            Action<T> onNext)
        {
            // The empty completion action lets this overload reuse the three-argument wrapper.
            // Errors from the source are still reported rather than thrown.
            return SubscribeChecked(observable, onNext, () => { });
        }

        public static IDisposable SubscribeChecked<T>(
            this IObservable<T> observable,
            Action<T> onNext,
            Action onCompleted)
        {
            // An exception thrown by onNext is caught, so the subscription stays alive and later
            // values are still delivered. An OnError from the source has no user handler in this
            // overload, so the error itself goes straight to the subject.
            return observable.Subscribe(
                x =>
                {
                    try
                    {
                        onNext(x);
                    }
                    catch (Exception e)
                    {
                        exceptionsToReport.OnNext(e);
                    }
                },
                ex => exceptionsToReport.OnNext(ex),
                () =>
                {
                    try
                    {
                        onCompleted();
                    }
                    catch (Exception e)
                    {
                        exceptionsToReport.OnNext(e);
                    }
                });
        }

        public static IDisposable SubscribeChecked<T>(
            this IObservable<T> observable,
            Action<T> onNext,
            Action<Exception> onError,
            Action onCompleted)
        {
            // Unlike the overload above, a source error reaches the caller's onError first. Only
            // an exception thrown by that handler is reported.
            return observable.Subscribe(
                x =>
                {
                    try
                    {
                        onNext(x);
                    }
                    catch (Exception e)
                    {
                        exceptionsToReport.OnNext(e);
                    }
                },
                error =>
                {
                    try
                    {
                        onError(error);
                    }
                    catch (Exception e)
                    {
                        exceptionsToReport.OnNext(e);
                    }
                },
                () =>
                {
                    try
                    {
                        onCompleted();
                    }
                    catch (Exception e)
                    {
                        exceptionsToReport.OnNext(e);
                    }
                });
        }

        public static IDisposable ScheduleChecked(
            this IScheduler scheduler, 
            Action action)
        {
            // The action runs on the given scheduler. A throw inside it is reported instead of
            // escaping onto the scheduler's thread, where it could end the process.
            return Scheduler.Schedule(
                scheduler, 
                () =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        exceptionsToReport.OnNext(e);
                    }
                });            
        }

        public static Task ReportUnhandledExceptions(
            this Task task)
        {
            // Materialize turns a fault into an ordinary notification that Do can inspect without
            // handling it. Dematerialize then restores it, so the returned task still faults or
            // cancels exactly as the input did, while the exception has also been reported.
            return task
                .ToObservable()
                .Materialize()
                .Do(x =>
                    {
                        // Cancellation is expected control flow and is not reported. The is check
                        // also excludes subclasses such as TaskCanceledException.
                        if (x.Exception != null &&
                            !(x.Exception is OperationCanceledException))
                        {
                            exceptionsToReport.OnNext(
                                x.Exception);
                        }
                    })
                .Dematerialize()
                .ToTask();
        }

        public static Task<T> ReportUnhandledExceptions<T>(
            this Task<T> task)
        {
            // Same pipeline as the non-generic overload. A successful result passes through
            // unchanged to the returned task.
            return task
                .ToObservable()
                .Materialize()
                .Do(x =>
                    {
                        if (x.Exception != null &&
                            !(x.Exception is OperationCanceledException))
                        {
                            exceptionsToReport.OnNext(
                                x.Exception);
                        }
                    })
                .Dematerialize()
                .ToTask();
        }

        public static IObservable<Exception> ExceptionsToReport 
        {
            get { return exceptionsToReport; }
        }
    }
}
