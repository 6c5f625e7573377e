/*
 * Each test runs on the shared UI thread through UiThread.Run and opens a visible owner form. It
 * checks Application.OpenForms for FormLoading windows to see whether the loading window is up.
 * Together the tests cover the plain, task-returning and token-taking kinds of work, and check
 * that a result is returned, that an exception is passed on and that closing the owner cancels
 * quietly.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SOLLATRA.Lib.Winforms.RunAsync;
using Xunit;

namespace SOLLATRA.Lib.Winforms.Tests
{
    public class RunTaskAsyncTests
    {
        private static Form NovoDono()
        {
            Form dono = new Form();
            dono.Show();
            return dono;
        }

        private static FormLoading[] JanelasAbertas() => Application.OpenForms.OfType<FormLoading>().ToArray();

        [Fact]
        public void RunWithLoading_ShowsTheMessageWhileTheWorkRunsAndReturnsItsResult() => UiThread.Run(async () =>
        {
            Form dono = NovoDono();
            TaskCompletionSource<int> trabalho = new TaskCompletionSource<int>();

            // The TaskCompletionSource keeps the work pending, so the window can be checked before
            // the call ends; it is already visible when RunWithLoading returns its task.
            Task<int> chamada = RunTaskAsync.RunWithLoading(dono, () => trabalho.Task, "Carregando...");
            FormLoading janela = Assert.Single(JanelasAbertas());
            Assert.True(janela.Visible);
            // Controls[0] is the label that the FormLoading constructor adds with the message.
            Assert.Equal("Carregando...", janela.Controls[0].Text);

            trabalho.SetResult(42);
            Assert.Equal(42, await chamada);
            Assert.Equal(7, await RunTaskAsync.RunWithLoading(dono, () => 7));
            await RunTaskAsync.RunWithLoading(dono, () => Task.Delay(10));
            // Every awaited call has closed its window, including the ones without a message.
            Assert.Empty(JanelasAbertas());
            dono.Close();
        });

        [Fact]
        public void RunWithLoading_PassesTheWorksExceptionOnAndClosesTheWindow() => UiThread.Run(async () =>
        {
            Form dono = NovoDono();

            // A lambda that only throws fits several delegate types, so the cast picks the
            // Func<int> overload.
            await Assert.ThrowsAsync<InvalidOperationException>(
                () => RunTaskAsync.RunWithLoading(dono, new Func<int>(() => throw new InvalidOperationException())));
            await Assert.ThrowsAsync<InvalidOperationException>(
                () => RunTaskAsync.RunWithLoading(dono, token => Task.FromException<int>(new InvalidOperationException())));
            Assert.Empty(JanelasAbertas());
            dono.Close();
        });

        [Fact]
        public void RunWithLoading_CancelsTheWorkQuietlyWhenTheOwnerCloses() => UiThread.Run(async () =>
        {
            Form dono = NovoDono(), outroDono = NovoDono();

            // Task.Delay with an infinite timeout ends only when the token is cancelled, so the
            // owner's close is the only way out.
            Task<int> chamada = RunTaskAsync.RunWithLoading(dono, async token =>
            {
                await Task.Delay(Timeout.Infinite, token);
                return 1;
            });
            Task outraChamada = RunTaskAsync.RunWithLoading(outroDono, token => Task.Delay(Timeout.Infinite, token));
            dono.Close();
            outroDono.Close();

            // The cancelled call yields default(int), 0, instead of throwing.
            Assert.Equal(0, await chamada);
            await outraChamada;
            Assert.Empty(JanelasAbertas());
        });
    }
}
