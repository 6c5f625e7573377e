/*
 * Tests the attribute-driven column builder by configuring a fresh GridView from Pedido and
 * checking column order, captions, widths, number formats, footer sums, alignment, initial sort
 * and argument checks. Pedido declares its properties out of Sequencia order, gives one property
 * two attributes and marks Id as not inserted, so the ordering, one-column-per-attribute and skip
 * rules all show up in the expected arrays.
 */
using System;
using System.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using SOLLATRA.Lib.WinForms.Grid;
using SOLLATRA.LibCore.Annotations;
using Xunit;

namespace SOLLATRA.Lib.Winforms.Tests
{
    public class GridColumnHelperTests
    {
        // Declared out of Sequencia order; widths 200 + 100 + 150 + 80 + 60 + 50 = 640.
        public class Pedido
        {
            [InformacaoExibicao(3, "Valor total", 150, FormatString = "n0", Alinhamento = InformacaoExibicao.HAlinhamento.Far)]
            public decimal Valor { get; set; }

            [InformacaoExibicao(1, "Nome do cliente", 200, InformacaoExibicao.FormaOrdenacao.Descendente)]
            public string Cliente { get; set; }

            [InformacaoExibicao(2, "Emissão", 100, InformacaoExibicao.FormaOrdenacao.Ascendente)]
            public DateTime Data { get; set; }

            [InformacaoExibicao(4, "Qtd.", 80, FormatString = "n0")]
            [InformacaoExibicao(6, "Qtd. conferida", 60)]
            public int Quantidade { get; set; }

            [InformacaoExibicao(5, "Desconto", 50)]
            public decimal? Desconto { get; set; }

            [InformacaoExibicao(0, "Id", 40, BNaoInserirColuna = true)]
            public int Id { get; set; }
        }

        /// <summary>
        /// The default of 778 leaves 138 over the declared 640, enough to widen a column; the
        /// theory passes smaller totals to see that widths stay as declared.
        /// </summary>
        private static GridColumn[] Colunas(int larguraPadraoTotal = 778)
        {
            GridView view = new GridView();
            GridColumnHelper.ConfigurarColunas(view, typeof(Pedido), larguraPadraoTotal);
            return view.Columns.ToArray();
        }

        [Fact]
        public void ConfigurarColunas_BuildsOneColumnPerAttributeInSequenciaOrder()
        {
            GridColumn[] colunas = Colunas();

            // Quantidade appears twice, fourth and sixth, because each of its attributes gives a
            // column. Id has none because of BNaoInserirColuna, so its 40 is not part of the 640.
            Assert.Equal(new[] { "Cliente", "Data", "Valor", "Quantidade", "Desconto", "Quantidade" }, colunas.Select(c => c.FieldName));
            Assert.Equal(new[] { "Nome do cliente", "Emissão", "Valor total", "Qtd.", "Desconto", "Qtd. conferida" }, colunas.Select(c => c.Caption));
            // 778 - 640 = 138 left over, added to the second column.
            Assert.Equal(new[] { 200, 238, 150, 80, 50, 60 }, colunas.Select(c => c.Width));
        }

        [Theory]
        [InlineData(650)] // 10 left over: too little to fill
        [InlineData(600)] // wider than the total: nothing to fill
        public void ConfigurarColunas_KeepsDeclaredWidthsWithoutSignificantSpaceLeft(int larguraPadraoTotal)
        {
            // A total of 650 leaves only 10, and 600 leaves less than nothing; in both cases every
            // width stays as declared.
            Assert.Equal(new[] { 200, 100, 150, 80, 50, 60 }, Colunas(larguraPadraoTotal).Select(c => c.Width));
        }

        [Fact]
        public void ConfigurarColunas_FormatsNumbersAndSumsOnlyDecimals()
        {
            GridColumn[] colunas = Colunas();
            // After sorting by Sequencia, index 2 is Valor (3), index 3 is the first Quantidade
            // column (4) and index 4 is Desconto (5).
            GridColumn valor = colunas[2], quantidade = colunas[3], desconto = colunas[4];

            // Valor is a decimal with FormatString n0, so it gets a numeric display format and a
            // footer sum shown with that same format.
            Assert.Equal(FormatType.Numeric, valor.DisplayFormat.FormatType);
            Assert.Equal("n0", valor.DisplayFormat.FormatString);
            Assert.Equal(SummaryItemType.Sum, valor.SummaryItem.SummaryType);
            Assert.Equal("{0:n0}", valor.SummaryItem.DisplayFormat);

            Assert.Equal(FormatType.Numeric, quantidade.DisplayFormat.FormatType);
            // Quantidade is an int, so it gets its n0 format but no footer sum; only the decimal
            // columns are summed.
            Assert.Equal(SummaryItemType.None, quantidade.SummaryItem.SummaryType);

            // Desconto has no FormatString, so no display format is set, yet as a nullable decimal
            // it still gets a footer sum, formatted with n2.
            Assert.Equal(FormatType.None, desconto.DisplayFormat.FormatType);
            Assert.Equal(SummaryItemType.Sum, desconto.SummaryItem.SummaryType);
            Assert.Equal("{0:n2}", desconto.SummaryItem.DisplayFormat);
        }

        [Fact]
        public void ConfigurarColunas_MapsAlignmentAndInitialSort()
        {
            GridColumn[] colunas = Colunas();
            GridColumn cliente = colunas[0], data = colunas[1], valor = colunas[2];

            Assert.Equal(HorzAlignment.Far, valor.AppearanceCell.TextOptions.HAlignment);
            Assert.True(valor.AppearanceCell.Options.UseTextOptions);
            // Cliente keeps the Default alignment, so its cell text options are left unused; only
            // a set alignment such as Far turns them on.
            Assert.False(cliente.AppearanceCell.Options.UseTextOptions);
            // Headers are centred whatever the cell alignment.
            Assert.All(colunas, c => Assert.Equal(HorzAlignment.Center, c.AppearanceHeader.TextOptions.HAlignment));

            // Descendente and Ascendente map to the grid's Descending and Ascending; columns built
            // without a sort argument stay at None.
            Assert.Equal(ColumnSortOrder.Descending, cliente.SortOrder);
            Assert.Equal(ColumnSortOrder.Ascending, data.SortOrder);
            Assert.Equal(ColumnSortOrder.None, valor.SortOrder);
        }

        [Fact]
        public void ConfigurarColunas_RejectsMissingViewTypeOrAnnotations()
        {
            Assert.Throws<ArgumentNullException>(() => GridColumnHelper.ConfigurarColunas(null, typeof(Pedido)));
            Assert.Throws<ArgumentNullException>(() => GridColumnHelper.ConfigurarColunas(new GridView(), null));
            // string carries no InformacaoExibicao on any property, which gives
            // NotImplementedException rather than an empty grid.
            Assert.Throws<NotImplementedException>(() => GridColumnHelper.ConfigurarColunas(new GridView(), typeof(string)));
        }
    }
}
