using System;

namespace SOLLATRA.LibCore.Annotations
{
    /// <summary>
    /// Describes the grid column shown for a property; several on one property give one column
    /// each.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class InformacaoExibicao : Attribute
    {
        public enum HAlinhamento
        {
            Default,
            Near,
            Center,
            Far
        }

        public enum FormaOrdenacao
        {
            Ascendente,
            Descendente
        }

        public InformacaoExibicao(int sequencia, string header, int columnWidth)
        {
            Sequencia = sequencia;
            Header = header;
            ColumnWidth = columnWidth;
        }

        // A nullable can't be an attribute argument, so the initial sort has its own constructor.
        public InformacaoExibicao(int sequencia, string header, int columnWidth, FormaOrdenacao ordenacao)
            : this(sequencia, header, columnWidth)
        {
            Ordenacao = ordenacao;
        }

        public int Sequencia { get; }

        public string Header { get; }

        public int ColumnWidth { get; }

        public FormaOrdenacao? Ordenacao { get; }

        public string FormatString { get; set; }

        public HAlinhamento Alinhamento { get; set; }

        public bool BNaoInserirColuna { get; set; }
    }
}
