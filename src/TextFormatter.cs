/*
 * Turns a lightweight markup string into styled Avalonia inlines on a TextBlock.
 * DisplayFormattedText resets the block and supplies a table of backslash commands and their
 * symbols. FormatText first swaps those commands for their symbols, then scans the text with one
 * regular expression and appends a span for each plain stretch or matched markup. Bold, Italic,
 * Underline and Strikethrough build the single-run spans for the marker cases, and every run
 * produced there uses the same Latin font. SimpleTest fills a block with a fixed bold and italic
 * sample.
 */
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Media;
using System.Collections.Generic;
using System.Text.RegularExpressions;
namespace MyPaperVoc_IV;
public static class TextFormatter
{
    public static void FormatText(string input,
            List<(string, string)> replacements,
            TextBlock tb){

        string font_latin = "Cantarell";


        // A command only matches with its backslash and a trailing space, and the space is
        // consumed: with ("cdot","⋅"), "a \cdot b" becomes "a ⋅b". Pairs are applied in list
        // order.
        foreach (var (r, v) in replacements)
        {
            while (input.Contains("\\" + r + " "))
            {
                input = input.Replace("\\" + r + " ", v);
            }
        }

        // Inhalt der TextBlock.Inlines löschen
        tb.Inlines.Clear();
        // Marks the end of the last consumed match; text from here up to the next match is emitted
        // unstyled.
        int currentIndex = 0;
        // Group map: 2 bold (**..**), 3 italic (*..*), 4 underline (_.._), 5 strikethrough (~..~),
        // 6/7 word^word superscript, 8/9 single-character subscript; group 1 wraps the whole
        // alternation. Bold is listed before italic so "**x**" is not read as italic, and contents
        // cannot contain their own marker, so markers do not nest.
        string pattern = @"(\*\*([^*]+)\*\*|\*([^*]+)\*|_([^_]+)_|~([^~]+)~|(\w+)\^(\w+)|(\w)_(\w))";
        foreach (Match match in Regex.Matches(input, pattern)) {
            if (match.Index > currentIndex)
            {
                tb.Inlines.Add(new Span
                {
                    Inlines = { new Run(input.Substring(currentIndex, match.Index - currentIndex)) { FontFamily = new FontFamily(font_latin) } }
                });
            }

            // Group 1 succeeds for every match, so the script cases must be tested first. Example:
            // "H_2" with FontSize 16 gives "H" at normal size and "2" at 12 on the subscript
            // baseline.
            if (match.Groups[8].Success)
            {
                // Subscript
                tb.Inlines.Add(new Span
                {
                    Inlines =
                    {
                        new Run(match.Groups[8].Value) { FontFamily = new FontFamily(font_latin), BaselineAlignment = BaselineAlignment.Baseline },
                        new Run(match.Groups[9].Value) { FontFamily = new FontFamily(font_latin), FontSize = tb.FontSize * 0.75, BaselineAlignment = BaselineAlignment.Subscript }
                    }
                });
            }
            else if (match.Groups[6].Success)
            {
                // Superscript
                tb.Inlines.Add(new Span
                {
                    Inlines =
                    {
                        new Run(match.Groups[6].Value) { FontFamily = new FontFamily(font_latin), BaselineAlignment = BaselineAlignment.Baseline },
                        new Run(match.Groups[7].Value) { FontFamily = new FontFamily(font_latin), FontSize = tb.FontSize * 0.75, BaselineAlignment = BaselineAlignment.Superscript }
                    }
                });
            }
            else if (match.Groups[1].Success)
            {
                // Only one alternative can match, so at most one of groups 2 to 5 is non-empty and
                // at most one span is added here per match.
                var group = match.Groups[2].Value;
                if (!string.IsNullOrEmpty(group)) {

                    tb.Inlines.Add(Bold(group, font: font_latin));
                }
                else {
                    group = match.Groups[3].Value;
                    if (!string.IsNullOrEmpty(group)) {

                        tb.Inlines.Add(Italic(group, font: font_latin));
                    }
                }

                group = match.Groups[4].Value;
                if (!string.IsNullOrEmpty(group)) {

                    tb.Inlines.Add(Underline(group,  font_latin));
                }

                group = match.Groups[5].Value;
                if (!string.IsNullOrEmpty(group)) {

                    tb.Inlines.Add(Strikethrough(group,  font_latin));
                }

            }
            // Skips past the whole match, so the marker characters themselves never reach the
            // output.
            currentIndex = match.Index + match.Length;
        }
        // Emits the text after the last match; with no matches at all, the whole input becomes one
        // plain span.
        if (currentIndex < input.Length)
        {
            tb.Inlines.Add(new Span
            {
                Inlines = { new Run(input.Substring(currentIndex)) { FontFamily = new FontFamily(font_latin) } }
            });
        }
    }

    /// <summary>
    /// Each helper wraps one run in a Span carrying a single style plus the given font family.
    /// </summary>
    public static Span Bold(string text, string font) => new Span { Inlines = { new Run(text) { FontWeight = FontWeight.Bold, FontFamily = new FontFamily(font) } } };
    public static Span Italic(string text, string font) => new Span { Inlines = { new Run(text) { FontStyle = FontStyle.Italic, FontFamily = new FontFamily(font) } } };
    public static Span Underline(string text, string font) => new Span { Inlines = { new Run(text) { TextDecorations = TextDecorations.Underline, FontFamily = new FontFamily(font) } } };
    public static Span Strikethrough(string text, string font) => new Span { Inlines = { new Run(text) { TextDecorations = TextDecorations.Strikethrough, FontFamily = new FontFamily(font) } } };

    // Test Case
    public static void SimpleTest(TextBlock tb) {
        // Clearing first keeps repeated calls from appending a second copy of the sample.
        tb.Inlines.Clear();

        var boldRun = new Run("Bold Text")
        {
             FontWeight = FontWeight.Bold,
             FontFamily = new FontFamily("Cantarell")
        };
        tb.Inlines.Add(boldRun);
        tb.Inlines.Add(new Run(" - "));  // Zusätzliche Leerzeichen hinzufügen
        var italicRun = new Run("Italic Text")
        {
             FontStyle = FontStyle.Italic,
             FontFamily = new FontFamily("Cantarell")
        };
        tb.Inlines.Add(italicRun);
    }

    public static void DisplayFormattedText(string unformattedText, TextBlock textBlock)
    {
        textBlock.Inlines.Clear();
        // Resets Text as well as Inlines so no earlier content remains before FormatText rebuilds
        // the inlines.
        textBlock.Text = "";

        // Each key is written in the input as backslash, key, space; "not in" keeps its inner
        // space, so it is typed as "\not in ".
        List<(string, string)> replacements = new List<(string, string)>
        {
            ("cdot", "⋅"),
            ("wedge", "∧"),
            ("times", "×"),
            ("forall", "∀"),
            ("infty", "∞"),
            ("exists", "∃"),
            ("Leftarrow", "⇐"),
            ("Rightarrow", "⇒"),
            ("Leftrightarrow", "⇔"),
            ("not in", "∉"),
            ("doubleR", "ℝ"),
            ("doubleN", "ℕ"),
            ("doubleZ", "ℤ"),
            ("doubleQ", "ℚ"),
            ("subset", "⊂"),
            ("superset", "⊃"),
            ("cup", "∪"),
            ("cap", "∩"),
            ("sum", "∑"),
            ("doubleC", "ℂ"),
            ("delta", "δ")
        };

        FormatText(unformattedText, replacements, textBlock);
    }
}
