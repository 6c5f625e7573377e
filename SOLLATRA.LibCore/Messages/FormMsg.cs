using System;
using System.Windows.Forms;

namespace SOLLATRA.LibCore.Messages
{
    public static class FormMsg
    {
        /// <summary>
        /// Shows the exception's message in a modal error box.
        /// </summary>
        public static void ShowError(Exception erro)
        {
            MessageBox.Show(erro.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
