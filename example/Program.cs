/*
 * Builds grid columns for the Venda type from its attributes on a view that is never drawn and
 * prints each column's settings. It then opens a window whose Shown handler runs two jobs through
 * RunWithLoading: one sums and prints the result, and the other runs on a second window that is
 * closed half a second in. After that call ends, the main window is closed, which ends
 * Application.Run.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using SOLLATRA.Lib.WinForms.Grid;
using SOLLATRA.Lib.Winforms.RunAsync;
using SOLLATRA.LibCore.Annotations;

namespace Example
{
    public class Venda
    {
        /// <summary>
        /// The tests show that a property marked BNaoInserirColuna gets no column, so Id is never
        /// printed.
        /// </summary>
        [InformacaoExibicao(0, "Id", 50, BNaoInserirColuna = true)]
        public int Id { get; set; }

        [InformacaoExibicao(3, "Total", 120, FormatString = "n2", Alinhamento = InformacaoExibicao.HAlinhamento.Far)]
        public decimal Total { get; set; }

        /// <summary>
        /// The four-argument constructor sets the initial sort, so Cliente should print with sort
        /// Ascending.
        /// </summary>
        [InformacaoExibicao(1, "Cliente", 200, InformacaoExibicao.FormaOrdenacao.Ascendente)]
        public string Cliente { get; set; }

        [InformacaoExibicao(2, "Itens", 80, FormatString = "n0", Alinhamento = InformacaoExibicao.HAlinhamento.Center)]
        public int Itens { get; set; }
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            GridView view = new GridView();
            GridColumnHelper.ConfigurarColunas(view, typeof(Venda));
            // The columns come out in Sequencia order (Cliente, Itens, Total), not in the order
            // the properties are declared.
            foreach (GridColumn coluna in view.Columns)
            {
                Console.WriteLine(
                    $"{coluna.FieldName}: caption '{coluna.Caption}', width {coluna.Width}, format '{coluna.DisplayFormat.FormatString}', " +
                    $"alignment {coluna.AppearanceCell.TextOptions.HAlignment}, sort {coluna.SortOrder}, " +
                    $"footer {coluna.SummaryItem.SummaryType} '{coluna.SummaryItem.DisplayFormat}'");
            }

            Form owner = new Form { Text = "SOLLATRA.Lib.Winforms example" };
            owner.Shown += async (s, e) =>
            {
                // The sum of 1 to 100 is 5050, which is printed once the loading window has
                // closed.
                int soma = await RunTaskAsync.RunWithLoading(owner, () => Enumerable.Range(1, 100).Sum(), "Somando...");
                Console.WriteLine("RunWithLoading result: " + soma);

                Form segundo = new Form { Text = "Closed while working" };
                segundo.Show(owner);
                // The work waits a minute on the token it is given, so it ends early only if that
                // token is cancelled.
                Task chamada = RunTaskAsync.RunWithLoading(segundo, token => Task.Delay(TimeSpan.FromMinutes(1), token), "Aguardando...");
                await Task.Delay(500);
                segundo.Close();
                // Closing segundo cancels the delay's token, and the call then completes without
                // throwing, as the tests also expect, so this await returns long before the minute
                // is up.
                await chamada;
                Console.WriteLine("Owner closed during the work: the call ended quietly");
                owner.Close();
            };
            // Returns once owner.Close runs at the end of the Shown handler.
            Application.Run(owner);
        }
    }
}
