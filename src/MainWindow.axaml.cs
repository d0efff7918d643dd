/*
 * Builds the window and redraws the formatted input into Output after every edit.
 */
using Avalonia.Controls;

namespace MyPaperVoc_IV
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            Input.TextChanged += (_, _) => TextFormatter.DisplayFormattedText(Input.Text ?? "", Output);
        }
    }
}
