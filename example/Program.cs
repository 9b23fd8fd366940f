using System;
using System.Windows.Forms;

namespace NumberEditors.Example
{
    /// <summary>
    /// The example program: a form hosting a MultipleBaseNumberEditor and a label that shows its Value.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();

            var form = new Form { Text = "NumberEditors example", Width = 320, Height = 120 };
            var editor = new MultipleBaseNumberEditor { Left = 12, Top = 12, Width = 180 };
            var label = new Label { Left = 12, Top = 44, Width = 280, Text = "Value: (empty)" };

            editor.ValueChanged += (sender, e) => label.Text = "Value: " + editor.Value;

            form.Controls.Add(editor);
            form.Controls.Add(label);
            Application.Run(form);
        }
    }
}
