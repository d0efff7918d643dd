/*
 * Starts the Avalonia app: loads its XAML, then loads the language of the system UI culture, then
 * creates the main window when running on a desktop lifetime.
 */
using System.Globalization;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;

namespace MyPaperVoc_IV
{
    public partial class App : Application
    {
        public override void Initialize()
        {
            AvaloniaXamlLoader.Load(this);
        }

        public override void OnFrameworkInitializationCompleted()
        {
            // This passes a two-letter code such as "de". It runs before the window is created, so
            // the window's first texts come from the chosen language.
            LocalizationManager.LoadLanguage(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
            if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                desktop.MainWindow = new MainWindow();
            }
            base.OnFrameworkInitializationCompleted();
        }
    }
}
