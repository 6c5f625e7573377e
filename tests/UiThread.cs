/*
 * Gives all form tests one background STA thread with a message loop. On first use it creates a
 * form there, forces its handle and runs Application.Run. Run posts each test onto that loop and
 * blocks the calling thread until the test's task ends, fails or 30 seconds pass.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace SOLLATRA.Lib.Winforms.Tests
{
    /// <summary>
    /// One STA thread with a message loop that runs every form test, as forms need under Mono.
    /// </summary>
    internal static class UiThread
    {
        private static readonly Form Janela = Iniciar();

        private static Form Iniciar()
        {
            Form janela = null;
            ManualResetEventSlim pronta = new ManualResetEventSlim();
            Thread thread = new Thread(() =>
            {
                janela = new Form();
                // Reading Handle creates the window on this thread; BeginInvoke needs a created
                // handle and marshals to the thread that owns it.
                IntPtr handle = janela.Handle;
                pronta.Set();
                // Runs with no main form until the process exits; IsBackground keeps this loop
                // from holding the process open.
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Blocks until janela and its handle exist, so Janela is never null when used.
            pronta.Wait();
            return janela;
        }

        public static void Run(Func<Task> teste)
        {
            TaskCompletionSource<bool> fim = new TaskCompletionSource<bool>();
            Janela.BeginInvoke(new Action(async () =>
            {
                try
                {
                    await teste();
                    fim.SetResult(true);
                }
                catch (Exception erro)
                {
                    fim.SetException(erro);
                }
            }));
            // Wait throws an AggregateException wrapping the test's own exception if it failed,
            // and returns false on timeout.
            Assert.True(fim.Task.Wait(TimeSpan.FromSeconds(30)), "the form test did not end in time");
        }
    }
}
