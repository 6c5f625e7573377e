/*
 * Builds the columns of a DevExpress GridView from the public properties of a type that carry
 * InformacaoExibicao, making one column for each attribute not flagged BNaoInserirColuna. The
 * attributes are gathered into a dictionary that points back to their property names and sorted by
 * Sequencia. Each one becomes a read-only column with its caption, width, format, alignment and
 * initial sort, and decimal properties also get a footer sum. Errors during the build are shown
 * through FormMsg instead of propagating, but a view left with no columns afterwards raises
 * NotImplementedException.
 */
using DevExpress.XtraGrid.Columns;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using SOLLATRA.LibCore.Annotations;
using SOLLATRA.LibCore.Messages;


namespace SOLLATRA.Lib.WinForms.Grid { 
    public static class GridColumnHelper
    {

        /// <summary>
        /// Clears and rebuilds every column of gridView from tipoItem. larguraPadraoTotal is used
        /// only to widen the second column when the attribute widths add up to less than it.
        /// </summary>
        public static void ConfigurarColunas(DevExpress.XtraGrid.Views.Grid.GridView
                                        gridView,
                                        Type tipoItem,
                                        int larguraPadraoTotal = 778)
        {
            if (gridView == null)
            {
                throw new ArgumentNullException(nameof(gridView));
            }

            if (tipoItem == null)
            {
                throw new ArgumentNullException(nameof(tipoItem));
            }

            // Anything thrown inside is shown by FormMsg.ShowError and swallowed, so the caller
            // only learns of a failure through the empty-column check at the end.
            try
            {
                // Limpar colunas antigas
                gridView.Columns.Clear();  // para garantir que o campo ID ou campos invisíveis não sejam exibidos

                // Configurações do DevExpress
                gridView.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;
                // With automatic width on, the view would stretch the columns to fit and ignore
                // the attribute widths.
                gridView.OptionsView.ColumnAutoWidth = false; // Vamos ajustar a largura manualmente
                // The footer has to be visible for the decimal sums set below to appear.
                gridView.OptionsView.ShowFooter = true;

                // Pegar todas as propriedades
                PropertyInfo[] properties = tipoItem.GetProperties();

                // Guardar o nome da propriedade indexado pelo atributo
                Dictionary<InformacaoExibicao, string> atributosPorPropriedade = new Dictionary<
                    InformacaoExibicao,
                    string
                >();

                // GetProperties returns only public properties, so non-public ones never become
                // columns, and each matching attribute found on a property becomes its own entry.
                foreach (PropertyInfo prop in properties)
                {
                    foreach (
                        InformacaoExibicao att in prop.GetCustomAttributes(
                            typeof(InformacaoExibicao),
                            inherit: true
                        )
                    )
                    {
                        if (!att.BNaoInserirColuna)
                        {
                            atributosPorPropriedade.Add(att, prop.Name);
                        }
                    }
                }

                // Ordenar pelos atributos (Sequencia)
                var atributosOrdenados = atributosPorPropriedade
                    .Keys.OrderBy(i => i.Sequencia)
                    .ToList();

                // Holds the sum of every ColumnWidth, zero widths included, and is compared with
                // larguraPadraoTotal after the loop.
                int larguraTotalAcumulada = 0;

                foreach (InformacaoExibicao atributo in atributosOrdenados)
                {
                    string nomePropriedade = atributosPorPropriedade[atributo];
                    // The property is looked up again to read its type for the summary check, and
                    // a null result just skips the summary.
                    PropertyInfo propInfo = tipoItem.GetProperty(nomePropriedade);

                    // VisibleIndex takes Sequencia as it is, and Name reuses Header, so two
                    // columns with the same header also share a Name.
                    GridColumn coluna = new GridColumn
                    {
                        Caption = atributo.Header,
                        FieldName = nomePropriedade, // O FieldName deve bater com o nome da propriedade (ex: "Total")
                        Visible = true,
                        VisibleIndex = atributo.Sequencia,
                        Width = atributo.ColumnWidth,
                        Name = atributo.Header,
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                    };

                    // Configurações visuais padrão da grid
                    coluna.OptionsColumn.AllowEdit = false;
                    coluna.AppearanceHeader.TextOptions.HAlignment = DevExpress
                        .Utils
                        .HorzAlignment
                        .Center;
                    coluna.AppearanceHeader.Options.UseTextOptions = true;

                    // Aplica o resize, mesmo que seja 0
                    coluna.Resize(atributo.ColumnWidth);
                    larguraTotalAcumulada += atributo.ColumnWidth;

                    // Formatação Numérica
                    if (!string.IsNullOrWhiteSpace(atributo.FormatString))
                    {
                        // Any non-blank FormatString marks the column as numeric, for example "n2"
                        // shows 1234.5 as 1,234.50 under an English culture.
                        coluna.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                        coluna.DisplayFormat.FormatString = atributo.FormatString;
                    }

                    // Alinhamento da Célula
                    if (atributo.Alinhamento != InformacaoExibicao.HAlinhamento.Default)
                    {
                        // The enum is cast by its numeric value, so its members have to line up
                        // with the HorzAlignment values, while Default keeps the view's own
                        // alignment.
                        coluna.AppearanceCell.TextOptions.HAlignment = (DevExpress.Utils.HorzAlignment)atributo.Alinhamento;
                        coluna.AppearanceCell.Options.UseTextOptions = true;
                    }

                    // Ordenação Inicial
                    if (atributo.Ordenacao.HasValue)
                    {
                        coluna.SortOrder =
                            atributo.Ordenacao.Value
                            == InformacaoExibicao.FormaOrdenacao.Ascendente
                                ? DevExpress.Data.ColumnSortOrder.Ascending
                                : DevExpress.Data.ColumnSortOrder.Descending;
                    }

                    // Detecção de Sumarização Automática (para Sumarios/Rodape)
                    if (propInfo != null)
                    {
                        Type tipoPropriedade = propInfo.PropertyType;
                        // Only decimal and nullable decimal get a footer sum, and types such as
                        // int or double do not.
                        if (tipoPropriedade == typeof(decimal) || tipoPropriedade == typeof(decimal?))
                        {
                            coluna.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                            if (!string.IsNullOrWhiteSpace(atributo.FormatString))
                            {
                                // FormatString "n0" becomes "{0:n0}", so the total reuses the cell
                                // format, and without a format the total shows two decimals.
                                coluna.SummaryItem.DisplayFormat =
                                    "{0:" + atributo.FormatString + "}";
                            }
                            else
                            {
                                coluna.SummaryItem.DisplayFormat = "{0:n2}";
                            }
                        }
                    }

                    gridView.Columns.Add(coluna);
                }

                gridView.RefreshData();
                gridView.RefreshEditor(false);

                // Nao tirar pois impacta o grid quando faz filtro!
                // Ajuste fino para preencher a largura total da grid, se necessário
                if (gridView.Columns.Count > 1)
                {
                    // Example: with the default 778 and widths 100, 200 and 300, larguraSobra is
                    // 178 and Columns[1], the second-lowest Sequencia, grows from 200 to 378. A
                    // surplus of 15 or less, or a total above 778, leaves the widths unchanged.
                    int larguraSobra = larguraPadraoTotal - larguraTotalAcumulada;
                    // Adiciona a sobra na segunda coluna se houver espaço significativo
                    if (Math.Abs(larguraSobra) > 15 && larguraSobra > 0)
                    {
                        gridView.Columns[1].Width += larguraSobra;
                    }
                }
            }
            catch (Exception erro)
            {
                FormMsg.ShowError(erro);
            }

            // This is reached both when the type has nothing to show and when the try failed
            // before adding any column, after the error has already been shown.
            if (gridView.Columns.Count == 0)
            {
                throw new NotImplementedException("Classe " + tipoItem.Name + " não anotada com InformacaoExibicao");
            }
        }
        
    }
}
