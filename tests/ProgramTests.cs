/*
 * Runs the real app headlessly under xUnit and checks localization and formatting. The
 * localization tests cover the window title per language, Translate's fallback order, falling back
 * to English, and retranslating an open window. The formatting tests cover how TextFormatter turns
 * markers and escapes into styled Runs. Helpers flatten a TextBlock's nested Spans into one list
 * of Runs, so assertions can compare texts and styles by index.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using MyPaperVoc_IV;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(MyPaperVoc_IV.Tests.TestApp))]
// LocalizationManager is static: tests that change the language must not overlap.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyPaperVoc_IV.Tests
{
    public static class TestApp
    {
        /// <summary>
        /// This is the same builder as the program, so App's startup still runs, but windows use
        /// the headless platform instead of the detected one.
        /// </summary>
        public static AppBuilder BuildAvaloniaApp() =>
            Program.BuildAvaloniaApp().UseHeadless(new AvaloniaHeadlessPlatformOptions());
    }

    public class ProgramTests
    {
        /// <summary>
        /// These are the titles expected from the English and German resources, and several tests
        /// share them.
        /// </summary>
        private const string EnglishTitle = "MyPaperVoc - Text formatting";
        private const string GermanTitle = "MyPaperVoc - Textformatierung";

        /// <summary>
        /// Walks the inlines depth-first. A Span such as Bold yields its inner runs, a Run yields
        /// itself, and anything else yields nothing. Indices used in assertions therefore count
        /// Runs only, in reading order.
        /// </summary>
        private static IEnumerable<Run> Runs(InlineCollection inlines) =>
            inlines.SelectMany(i => i is Span s ? Runs(s.Inlines) : i is Run r ? new[] { r } : Enumerable.Empty<Run>());

        private static List<Run> Format(string text)
        {
            var tb = new TextBlock();
            TextFormatter.DisplayFormattedText(text, tb);
            return Runs(tb.Inlines).ToList();
        }

        /// <summary>
        /// Joins the run texts and drops their styles, to check which characters survive
        /// formatting.
        /// </summary>
        private static string Plain(string text) => string.Concat(Format(text).Select(r => r.Text));

        [AvaloniaFact]
        public void MainWindowShowsTitleFromEnglishFile()
        {
            // The language is static and earlier tests may change it, so this test sets it
            // explicitly.
            LocalizationManager.LoadLanguage("en");
            var window = new MainWindow();
            window.Show();
            Assert.Equal(EnglishTitle, window.Title);
        }

        [AvaloniaFact]
        public void TypedTextShowsFormattedBelowTheTextBox()
        {
            var window = new MainWindow();
            window.Show();
            // Typed text goes to the focused control and fires TextChanged, the same path a user's
            // typing takes.
            window.FindControl<TextBox>("Input").Focus();
            window.KeyTextInput("a **b** c");
            var runs = Runs(window.FindControl<TextBlock>("Output").Inlines).ToList();
            Assert.Equal(new[] { "a ", "b", " c" }, runs.Select(r => r.Text));
            Assert.Equal(FontWeight.Bold, runs[1].FontWeight);
        }

        [AvaloniaFact]
        public void TranslateGivesLanguageThenEnglishThenMarkedKey()
        {
            // The test puts xx.json in the resources folder beside the assembly for LoadLanguage
            // to read. The finally block deletes it so no later run sees that language.
            string file = Path.Combine(Path.GetDirectoryName(typeof(LocalizationManager).Assembly.Location), "resources", "xx.json");
            File.WriteAllText(file, "{\"title\": \"Only title\"}");
            try
            {
                LocalizationManager.LoadLanguage("xx");
                Assert.Equal("Only title", LocalizationManager.Translate("title"));
                // xx.json has no "input" key, so the English text is expected.
                Assert.Equal("Type text to format:", LocalizationManager.Translate("input"));
                // For a key missing from the language, the binding indexer must give the same
                // fallback as Translate.
                Assert.Equal("Type text to format:", TranslationSource._instance["input"]);
                // A key found in no file comes back wrapped in double brackets, so it stays
                // visible in the UI.
                Assert.Equal("[[nothing]]", LocalizationManager.Translate("nothing"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [AvaloniaFact]
        public void MissingLanguageFallsBackToEnglishAndSaysSo()
        {
            LocalizationManager.LoadLanguage("de");
            Assert.Equal("de", LocalizationManager.CurrentLanguage);
            Assert.Equal(GermanTitle, LocalizationManager.Translate("title"));
            LocalizationManager.LoadLanguage("fr");
            // After the "fr" request falls back, CurrentLanguage reports the language actually
            // used, "en", not the code that was asked for.
            Assert.Equal("en", LocalizationManager.CurrentLanguage);
            Assert.Equal(EnglishTitle, LocalizationManager.Translate("title"));
        }

        [AvaloniaFact]
        public void WindowTextsFollowASecondLoadLanguage()
        {
            LocalizationManager.LoadLanguage("en");
            var window = new MainWindow();
            window.Show();
            // The language changes while the window is open, so the title can only update through
            // its binding being notified.
            LocalizationManager.LoadLanguage("de");
            Assert.Equal(GermanTitle, window.Title);
        }

        [AvaloniaFact]
        public void MarkersBecomeStyledRuns()
        {
            // Trace of the expected runs: "x^2" gives "x" plus a superscript "2" at index 9, and
            // "a_b" gives "a" plus a subscript "b" at index 12. A single "_" between letters means
            // subscript, while "_u_" means underline.
            var runs = Format("**b** *i* _u_ ~s~ x^2 a_b");
            Assert.Equal(new[] { "b", " ", "i", " ", "u", " ", "s", " ", "x", "2", " ", "a", "b" }, runs.Select(r => r.Text));
            Assert.Equal(FontWeight.Bold, runs[0].FontWeight);
            Assert.Equal(FontStyle.Italic, runs[2].FontStyle);
            Assert.Equal(TextDecorations.Underline, runs[4].TextDecorations);
            Assert.Equal(TextDecorations.Strikethrough, runs[6].TextDecorations);
            Assert.Equal(BaselineAlignment.Superscript, runs[9].BaselineAlignment);
            Assert.Equal(BaselineAlignment.Subscript, runs[12].BaselineAlignment);
        }

        [AvaloniaFact]
        public void EscapesConsumeTheirSpaceAndStayAtTheEnd()
        {
            // An escape and the one space after it become a single symbol. With no space after it,
            // at the end of the text, "\cdot" stays literal.
            Assert.Equal("⋅x ∞y", Plain("\\cdot x \\infty y"));
            Assert.Equal("a \\cdot", Plain("a \\cdot"));
        }

        [AvaloniaFact]
        public void UnclosedMarkerAndSurroundingTextStayPlain()
        {
            var runs = Format("before ~open _u_ after");
            // The unclosed "~" stays literal inside one plain run, and the later "_u_" is still
            // underlined.
            Assert.Equal(new[] { "before ~open ", "u", " after" }, runs.Select(r => r.Text));
            // The leading run keeps the default weight, so an unclosed marker styles nothing.
            Assert.Equal(FontWeight.Normal, runs[0].FontWeight);
        }
    }
}
