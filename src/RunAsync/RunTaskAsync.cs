/*
 * Runs work on the thread pool while a FormLoading window with an optional message is shown over
 * an owner form, and closes that window however the work ends. The RunWithLoading overloads cover
 * work with or without a result, synchronous or asynchronous, and with or without a
 * CancellationToken. In the token overloads, closing the owner cancels the token and a resulting
 * OperationCanceledException ends the call quietly, while other exceptions reach the caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SOLLATRA.Lib.Winforms.RunAsync
{
    public static class RunTaskAsync
    {
        /// <summary>
        /// A cancelled call returns default(T), for example null for a reference type or 0 for int.
        /// </summary>
        public static async Task<T> RunWithLoading<T>(
            Form owner,
            Func<CancellationToken, Task<T>> action,
            string mensagem = "")
        {
            T resultado = default(T);
            using (var cts = new CancellationTokenSource())
            using (FormLoading loading = new FormLoading(mensagem))
            {
                // Create a FormClosed event handler for the owner
                FormClosedEventHandler onOwnerClosed = (s, e) => cts.Cancel();

                // Closing the owner cancels the token, but the work only stops if action checks
                // the token or if the token is already cancelled before Task.Run starts it.
                owner.FormClosed += onOwnerClosed;

                try
                {
                    // Show, Refresh and DoEvents paint the loading window before the await hands
                    // control back, so it does not sit blank while the work starts.
                    loading.Show(owner);
                    loading.Refresh();
                    Application.DoEvents();

                    // Task.Run unwraps the Task<T> that action returns, so the awaited value is
                    // the action's own result and its exceptions surface here.
                    resultado = await Task.Run(() => action.Invoke(cts.Token), cts.Token);
                }
                catch (OperationCanceledException)
                {
                    return resultado;
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    loading.Close();
                    // Unsubscribing before cts is disposed keeps a later close of the owner from
                    // calling Cancel on a disposed source.
                    owner.FormClosed -= onOwnerClosed;
                }
            }
            return resultado;
        }
        public static async Task<T> RunWithLoading<T>(
            Form owner,
            Func<Task<T>> action,
            string mensagem = "")
        {
            T resultado = default(T);
            using (FormLoading loading = new FormLoading(mensagem))
            {
                try
                {
                    loading.Show(owner);
                    loading.Refresh();
                    Application.DoEvents();

                    // Without a token, cancellation exceptions are not caught here and reach the
                    // caller like any other exception.
                    resultado = await Task.Run(action);
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    loading.Close();
                }
            }
            return resultado;
        }
        public static async Task RunWithLoading(
            Form owner,
            Func<CancellationToken, Task> action,
            string mensagem = "")
        {
            using (var cts = new CancellationTokenSource())
            using (FormLoading loading = new FormLoading(mensagem))
            {
                // Create a FormClosed event handler for the owner
                FormClosedEventHandler onOwnerClosed = (s, e) => cts.Cancel();

                owner.FormClosed += onOwnerClosed;

                try
                {
                    loading.Show(owner);
                    loading.Refresh();
                    Application.DoEvents();

                    await Task.Run(() => action.Invoke(cts.Token), cts.Token);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation ends the call normally, so the caller sees a completed task.
                    return;
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    loading.Close();
                    owner.FormClosed -= onOwnerClosed;  
                }
            }
        } // RunWithLoading

        /// <summary>
        /// The synchronous action runs on a pool thread, so it must not touch the owner's controls
        /// or those of any other form.
        /// </summary>
        public static async Task<T> RunWithLoading<T>(Form owner, Func<T> action, string mensagem = "")
        {
            T resultado = default(T);
            using (FormLoading loading = new FormLoading(mensagem))
            {
                try
                {
                    loading.Show(owner);
                    loading.Refresh();
                    Application.DoEvents();

                    resultado = await Task.Run(action);
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    loading.Close();
                }
            }
            return resultado;

        } // RunWithLoading

        public static async Task RunWithLoading(
            Form owner,
            Func<Task> action,
            string mensagem = "")
        {
            using (FormLoading loading = new FormLoading(mensagem))
            {
                try
                {
                    loading.Show(owner);
                    loading.Refresh();
                    Application.DoEvents();

                    await Task.Run(action);
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    loading.Close();
                }
            }
        } // RunWithLoading

    }
}
