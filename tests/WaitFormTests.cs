/*
 * Runs WaitForm.exe as separate mono processes and reads what they show through the X11 tools
 * xwininfo and xprop. The popup tests check the shown text, the fade-in opacity and the
 * self-ending after about three minutes. The copies tests check how copies react to each other.
 * Those copies start on a copy of the runtime file named WaitForm so that each can find the
 * others. Every test ends its own processes in a finally block, and both classes share the
 * WaitForm collection so they never run at the same time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace Wellavio.Tests
{
    /// <summary>
    /// Starts WaitForm.exe as its users do, under mono on the test's X display, and ends only the
    /// processes that it started. Mono names every other process after its executable, so copies
    /// that must see each other run on a copy of the runtime named WaitForm.
    /// </summary>
    static class WaitFormProcess
    {
        /// <summary>
        /// The test output folder holds WaitForm.exe, and the process also starts in that folder.
        /// </summary>
        static readonly string exe = Path.Combine(StubProcess.OutputFolder, "WaitForm.exe");
        /// <summary>
        /// Created once on first use, then shared by every test that starts a named copy.
        /// </summary>
        static string namedRuntime;

        public static Process Start(string arguments, bool named = false)
        {
            // The exe path is quoted so a folder with spaces stays one argument; named chooses the
            // renamed runtime in place of plain mono.
            ProcessStartInfo info = new ProcessStartInfo(named ? NamedRuntime() : StubProcess.Mono, "\"" + exe + "\" " + arguments);
            info.UseShellExecute = false;
            info.WorkingDirectory = Path.GetDirectoryName(exe);
            return Process.Start(info);
        }

        static string NamedRuntime()
        {
            // The lock lets only one caller create the runtime copy, even when tests call this at
            // the same time.
            lock (exe)
            {
                if (namedRuntime == null)
                {
                    // A fresh folder with a unique name means File.Copy never finds an existing
                    // target, which would make it throw.
                    string dir = Path.Combine(Path.GetTempPath(), "waitform-" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(dir);
                    namedRuntime = Path.Combine(dir, "WaitForm");
                    File.Copy(StubProcess.Mono, namedRuntime);
                    // Waits for chmod to finish so the copy can run before the first Start uses
                    // it.
                    Process.Start("chmod", "+x \"" + namedRuntime + "\"").WaitForExit();
                }
                return namedRuntime;
            }
        }

        /// <summary>Mono names each control's X window after its text: waits for the label's.</summary>
        public static bool WaitForWindow(string text, Process owner, int seconds = 40)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // The loop also stops once the popup exits, so a crashed popup fails at once instead
            // of after the full 40 seconds.
            while (DateTime.Now < end && !owner.HasExited)
            {
                // xwininfo prints each window name in quotes followed by a colon, so "Saving" does
                // not match a window named "Saving files".
                if (X11("xwininfo", "-root -tree").Contains("\"" + text + "\":"))
                    return true;
                Thread.Sleep(500);
            }
            return false;
        }

        /// <summary>What an X11 tool of x11-utils prints.</summary>
        public static string X11(string tool, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(tool, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.StandardOutputEncoding = Encoding.UTF8;
            using (Process process = Process.Start(info))
            {
                // All output is read before WaitForExit, so a full output pipe cannot block the
                // tool.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        public static void End(Process process)
        {
            // Kill is skipped for a process that has already exited; the final wait makes sure the
            // process is gone before the next test starts.
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
        }
    }

    /// <summary>
    /// A popup counts every process named WaitForm, so no two of these tests run at once.
    /// </summary>
    [Collection("WaitForm")]
    public class WaitFormPopupTests
    {
        [Fact]
        public void PopupShowsTheTextBetweenTheFirstAndSecondHashWhileItFadesIn()
        {
            // From "/m#Saving#files", only "Saving", the text between the first and second hash,
            // should appear.
            Process popup = WaitFormProcess.Start("/m#Saving#files");
            try
            {
                Assert.True(WaitFormProcess.WaitForWindow("Saving", popup));
                // The form keeps an opacity below full only while it fades in.
                Assert.Contains("CARDINAL", WaitFormProcess.X11("xprop", "-name frmMesg _NET_WM_WINDOW_OPACITY"));
                Assert.Contains("IsViewable", WaitFormProcess.X11("xwininfo", "-name Saving"));
                Assert.False(popup.HasExited);
            }
            finally
            {
                WaitFormProcess.End(popup);
            }
        }

        [Fact]
        public void PopupWithoutArgumentShowsThePleaseWaitText()
        {
            Process popup = WaitFormProcess.Start("");
            try
            {
                Assert.True(WaitFormProcess.WaitForWindow("אנא המתן...", popup));
            }
            finally
            {
                WaitFormProcess.End(popup);
            }
        }

        [Fact]
        public void PopupEndsByItselfAfterAboutThreeMinutes()
        {
            Stopwatch watch = Stopwatch.StartNew();
            Process popup = WaitFormProcess.Start("/m#Ending");
            try
            {
                Assert.True(popup.WaitForExit(240000));
                // The lower bound of 181 seconds is just over three minutes; the upper bound
                // matches the 240000 ms wait.
                Assert.InRange(watch.Elapsed.TotalSeconds, 181, 240);
            }
            finally
            {
                WaitFormProcess.End(popup);
            }
        }
    }

    [Collection("WaitForm")]
    public class WaitFormCopiesTests
    {
        [Fact]
        public void SecondCopyEndsAtOnceWhileOneShows()
        {
            // Both copies run under the runtime named WaitForm, so each can count the other.
            Process first = WaitFormProcess.Start("/m#First", true);
            try
            {
                Assert.True(WaitFormProcess.WaitForWindow("First", first));
                Process second = WaitFormProcess.Start("/m#Second", true);
                // The second copy must end within 15 seconds while the first one keeps showing.
                Assert.True(second.WaitForExit(15000));
                Assert.False(first.HasExited);
            }
            finally
            {
                WaitFormProcess.End(first);
            }
        }

        [Fact]
        public void AnyOtherArgumentEndsTheOtherCopiesAndItself()
        {
            Process first = WaitFormProcess.Start("/m#Showing", true);
            try
            {
                Assert.True(WaitFormProcess.WaitForWindow("Showing", first));
                // "close" has no /m# prefix, so it counts as any other argument.
                Process close = WaitFormProcess.Start("close", true);
                Assert.True(close.WaitForExit(15000));
                Assert.True(first.WaitForExit(15000));
            }
            finally
            {
                WaitFormProcess.End(first);
            }
        }
    }
}
