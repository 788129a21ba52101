using System.Diagnostics;
using System.Threading;
using TelleTec;
using Xunit;

namespace Tests
{
    public class KeyInterceptorTests
    {
        // One xdotool reads its commands from standard input: the display lets go of the keys
        // that an xdotool pressed once it exits.
        static void Send(Process xdotool, string command)
        {
            xdotool.StandardInput.WriteLine(command);
            xdotool.StandardInput.Flush();
            Thread.Sleep(300);
        }

        static bool Intercepted(string firstKey, string secondKey)
        {
            KeyInterceptor interceptor = new KeyInterceptor(0x11, 0x41);
            ManualResetEvent intercepted = new ManualResetEvent(false);
            interceptor.Intercepted += delegate { intercepted.Set(); };
            using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", "-") { UseShellExecute = false, RedirectStandardInput = true }))
            {
                Send(xdotool, "keydown " + firstKey);
                interceptor.TryIntercept();
                Send(xdotool, "keydown " + secondKey);
                interceptor.TryIntercept();
                Send(xdotool, "keyup " + secondKey + " " + firstKey);
                xdotool.StandardInput.Close();
                xdotool.WaitForExit();
            }
            return intercepted.WaitOne(2000);
        }

        [Fact]
        public void CtrlThenARaisesIntercepted()
        {
            // The interceptor starts an operation on the current context and never completes it:
            // xunit's own context would wait for it forever, a plain one posts to the thread pool.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            Assert.True(Intercepted("ctrl", "a"));
            Assert.False(Intercepted("a", "ctrl"));
        }
    }
}
