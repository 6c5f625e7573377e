using System;
using System.Drawing;
using System.Windows.Forms;

namespace SOLLATRA.Lib.Winforms.RunAsync
{
    /// <summary>
    /// Small window that RunTaskAsync shows over the owner, with the message, while the work runs.
    /// </summary>
    public class FormLoading : Form
    {
        public FormLoading(string mensagem)
        {
            Text = "Aguarde";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(300, 80);
            Controls.Add(new Label
            {
                Text = mensagem,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter
            });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Show(owner) does not honour CenterParent, so the window centres itself on its owner.
            CenterToParent();
        }
    }
}
