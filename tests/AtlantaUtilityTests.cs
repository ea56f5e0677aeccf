/*
 * Tests small shared helpers. The checked wrappers for subscriptions, schedulers and tasks must
 * push exceptions into one shared stream of reports. A merging reader joins several readers into
 * one text, and resettable string and stream readers start over on Reset. Also covered are file
 * name sanitizing and disposal that tolerates null. The last test compiles an executable without
 * product or company attributes and reads ProgramVersionInfo.Product inside it.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.CSharp;
using Pritelio.Atlanta.Extensions;
using Pritelio.Atlanta.Program;
using Pritelio.Atlanta.Readers;
using Pritelio.Atlanta.Utilities;
using Xunit;

namespace Tests
{
    public class AtlantaUtilityTests
    {
        [Fact]
        public void CheckedWrappersReportExceptions()
        {
            var reported = new List<string>();
            // Reports are collected only until the using block disposes the subscription. The
            // "wrapper" prefix filter below drops any other exceptions sent through the same
            // stream.
            using (ExtensionsForReportingExceptions.ExceptionsToReport.Subscribe(e => reported.Add(e.Message)))
            {
                var source = new Subject<int>();
                var seen = new List<int>();
                // The throw for 1 is reported, but the subscription keeps working, so 2 is still
                // seen. The OnError below has no handler and is reported as well.
                source.SubscribeChecked(x => { if (x == 1) throw new Exception("wrapper onNext"); seen.Add(x); });
                source.OnNext(1);
                source.OnNext(2);
                source.OnError(new Exception("wrapper source"));
                Assert.Equal(new[] { 2 }, seen);

                Observable.Throw<int>(new Exception("wrapper source 2"))
                    .SubscribeChecked(x => { }, e => { throw new Exception("wrapper onError"); }, () => { });
                // The immediate scheduler runs the action at once, so its report comes before the
                // task steps.
                ImmediateScheduler.Instance.ScheduleChecked(() => { throw new Exception("wrapper scheduled"); });

                // The wrapped task still faults, so Wait throws AggregateException, and the fault
                // is also reported.
                var faulted = Task.Run(new Func<int>(() => { throw new Exception("wrapper task"); })).ReportUnhandledExceptions();
                Assert.Throws<AggregateException>(() => faulted.Wait());
                // A cancelled task stays cancelled through the wrapper, so Wait still throws.
                var cancelled = Task.FromCanceled(new CancellationToken(true)).ReportUnhandledExceptions();
                Assert.Throws<AggregateException>(() => cancelled.Wait());
            }
            // Assert.Equal compares sequences, so the order of the reports is checked too.
            Assert.Equal(new[] { "wrapper onNext", "wrapper source", "wrapper onError", "wrapper scheduled", "wrapper task" },
                reported.FindAll(m => m.StartsWith("wrapper")));
        }

        [Fact]
        public void ReadersMergeAndReset()
        {
            // Lines run across reader boundaries: "ab", then nothing from the empty reader, then
            // "c" make the line "abc". Peek gives -1 only after every reader is exhausted.
            var merged = new MergeReader(new StringReader("ab"), new StringReader(""), new StringReader("c\nd"));
            Assert.Equal("abc", merged.ReadLine());
            Assert.Equal("d", merged.ReadToEnd());
            Assert.Equal(-1, merged.Peek());

            // Reset goes back to the start after a full read, so 'x' is read again.
            var text = new ResettableStringReader("xy");
            Assert.Equal("xy", text.ReadToEnd());
            text.Reset();
            Assert.Equal('x', text.Read());

            // After reading a line, Reset rewinds to the first line even though the stream was
            // read through a buffer.
            using (var stream = new ResettableStreamReader(new MemoryStream(Encoding.UTF8.GetBytes("one\ntwo"))))
            {
                Assert.Equal("one", stream.ReadLine());
                stream.Reset();
                Assert.Equal("one", stream.ReadLine());
                Assert.Equal("two", stream.ReadLine());
            }
        }

        private class Disposable : IDisposable
        {
            public bool Disposed;
            public void Dispose() { Disposed = true; }
        }

        [Fact]
        public void FileNamesAndDisposal()
        {
            // '/' is not allowed in a file name and becomes '_'. Empty input throws
            // ArgumentException, and null throws ArgumentNullException.
            Assert.Equal("a_b", ValidFileNameGenerator.GenerateValidFileName("a/b"));
            Assert.Throws<ArgumentException>(() => ValidFileNameGenerator.GenerateValidFileName(""));
            Assert.Throws<ArgumentNullException>(() => ValidFileNameGenerator.GenerateValidFileName(null));

            var disposable = new Disposable();
            // As an extension method it can be called on null, which the next statement does
            // without throwing.
            disposable.DisposeIfNotNull();
            Assert.True(disposable.Disposed);
            ((IDisposable)null).DisposeIfNotNull();
        }

        [Fact]
        public void ProgramVersionInfoOfAnEntryAssemblyWithoutProductOrCompany()
        {
            var exe = Path.Combine(Helpers.TempFolder().FullName, "Bare.exe");
            // The source references the library's own assembly, and GenerateExecutable gives it a
            // Main, so ExecuteAssembly can run it as the entry assembly.
            var options = new CompilerParameters(new[] { typeof(ProgramVersionInfo).Assembly.Location }, exe) { GenerateExecutable = true };
            var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(options,
                "static class Bare { static void Main() { System.AppDomain.CurrentDomain.SetData(\"product\", Pritelio.Atlanta.Program.ProgramVersionInfo.Product); } }");
            Assert.Empty(compiled.Errors);
            // ApplicationBase points at the test folder so the new domain can load the referenced
            // library. SetData and GetData carry the value back across the domain boundary.
            var domain = AppDomain.CreateDomain("bare", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            domain.ExecuteAssembly(exe);
            // A missing product attribute gives an empty string, not null.
            Assert.Equal(string.Empty, domain.GetData("product"));
            AppDomain.Unload(domain);
        }
    }
}
