/*
 * Covers smaller Core services: the installation status informer and its observers, the directory
 * copier, the process extension methods, the reference equality comparer, and the command line
 * parser. Each test builds its service directly and asserts on return values, recorded calls or
 * files written to the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Installer.Core.Extensions;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.DirectoryCopier;
using Installer.Core.Services.InstallationStatusInformer;
using CommandLine;
using Xunit;
using static Installer.Tests.TestSupport;

namespace Installer.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// Keeps only the status text it receives and ignores the message parameters, so tests can
        /// check which statuses reached it and in what order.
        /// </summary>
        private class RecordingObserver : IInstallationStatusObserver
        {
            public List<string> Statuses { get; } = new();

            public void ReactOnInstallationStatus(string status, params string[] messageParameters) => Statuses.Add(status);
        }

        [Fact]
        public void ReportsStatusToObserversAndTheEventLog()
        {
            var informer = new InstallationStatusInformer();
            var observer = new RecordingObserver();
            informer.RegisterObserver(observer);
            informer.RegisterObserver(new EventLogObserver());

            // The first status goes to both observers; after the recorder is removed, the second
            // reaches only the event log observer.
            informer.NotifyObservers(InstallationStatus.InstallingNewGraphicsDriver);
            informer.UnregisterObserver(observer);
            informer.NotifyObservers(InstallationStatus.FinalizingOperations);

            // The observer receives localized text from Lang rather than the enum name, so a
            // changed resource string changes what is recorded.
            Assert.Equal(new[] { Lang.InstallationStatus_InstallingNewGraphicsDriver }, observer.Statuses);
            // The event log observer writes to Application.log under an EventLog folder in the
            // temp path, and each line holds the level, the source name and the message.
            string eventLog = File.ReadAllText(Path.Combine(Path.GetTempPath(), "EventLog", "Application.log"));
            Assert.Contains("Information Installer " + Lang.InstallationStatus_FinalizingDriverMessage, eventLog);
        }

        [Fact]
        public void CopiesAFolderTree()
        {
            var source = CreateTempFolder();
            File.WriteAllText(Path.Combine(source.CreateSubdirectory("a").CreateSubdirectory("b").FullName, "f.txt"), "new");
            var target = CreateTempFolder();
            var copier = new DirectoryCopier();

            // A fresh target copies the nested file and reports success.
            Assert.True(copier.Copy(source, target, false));
            Assert.Equal("new", File.ReadAllText(Path.Combine(target.FullName, "a", "b", "f.txt")));
            // Copying again without overwrite fails because the file already exists, and with
            // overwrite the same copy succeeds.
            Assert.False(copier.Copy(source, target, false));
            Assert.True(copier.Copy(source, target, true));
            // A source folder that does not exist makes the copy return false instead of throwing.
            Assert.False(copier.Copy(new DirectoryInfo(Path.Combine(source.FullName, "missing")), target, true));
        }

        [Fact]
        public void ProcessHelpersAndReferenceEquality()
        {
            // These are Unix commands: "true" exits with 0 and "false" with 1, and "sleep" stays
            // running long enough to test a live process.
            using var succeeded = Process.Start("true");
            using var failed = Process.Start("false");
            using var child = Process.Start("sleep", "5");
            succeeded.WaitForExit();
            failed.WaitForExit();

            Assert.True(succeeded.EndedUpSuccessfully());
            Assert.False(failed.EndedUpSuccessfully());
            // Asking for the result of a process that is still running throws ArgumentException.
            Assert.Throws<ArgumentException>(() => child.EndedUpSuccessfully());
            // A process started by the test run reports the test process as its parent.
            Assert.Equal(Environment.ProcessId, child.Parent().Id);
            child.Kill();

            var comparer = new Core.Extensions.ReferenceEqualityComparer();
            string text = "abc";
            Assert.True(comparer.Equals(text, text));
            // Building the string from a char array makes a separate instance with the same text,
            // so only reference identity can tell the two apart.
            Assert.False(comparer.Equals(text, new string("abc".ToCharArray())));
        }

        [Fact]
        public void ParsesTheInstallerSwitches()
        {
            var service = new ArgsParserService(new[] { "-s", "--noExtras" });

            service.ParseResult();

            // Short and long switch forms both parse, and a switch not given stays false.
            Assert.Equal(ParserResultType.Parsed, service.ParserSummaryResult);
            Assert.True(service.ParsedSwitches.SilentMode);
            Assert.True(service.ParsedSwitches.NoExtras);
            Assert.False(service.ParsedSwitches.PassiveMode);
            // The help text carries the message passed in along with the localized help for each
            // switch.
            string help = service.GenerateHelpText("Wrong switches.");
            Assert.Contains(Lang.CommandLineParser_SilentModeHelpTxt, help);
            Assert.Contains("Wrong switches.", help);
        }

        /// <summary>
        /// Silent and passive together conflict, and an unknown switch is rejected.
        /// </summary>
        [Theory]
        [InlineData("-s", "-p")]
        [InlineData("--unknown")]
        public void RefusesConflictingAndUnknownSwitches(params string[] args)
        {
            var service = new ArgsParserService(args);

            service.ParseResult();

            Assert.Equal(ParserResultType.NotParsed, service.ParserSummaryResult);
            // After a failed parse no switch is set, even one that appears in the arguments.
            Assert.False(service.ParsedSwitches.SilentMode);
        }
    }
}
