/*
 * Edits the font of a RichTextBox selection: toggles bold, italic, underline or strikeout, changes
 * size or family, and loads RTF with a plain-text fallback. Every setter starts from
 * GetSelectionFont, which uses the control's Font when the selection has no single font. A mixed
 * selection is therefore reset to that font with the requested change applied.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ConvenientLib.Common.Extensions
{
    /// <summary>
    /// RichTextBox 확장 클래스
    /// </summary>
    public static class RichTextBoxExtensions
    {
        /// <summary>
        /// 글꼴 반환
        /// </summary>
        /// <param name="richText"></param>
        /// <returns></returns>
        private static Font GetSelectionFont(this RichTextBox richText)
        {
            // SelectionFont is null when the selection spans more than one font.
            if (richText.SelectionFont != null)
                return richText.SelectionFont;
            else
                return richText.Font;
        }

        /// <summary>
        /// Font Style 변환
        /// </summary>
        /// <param name="richText"></param>
        /// <param name="changeFontStyle"></param>
        /// <returns></returns>
        private static FontStyle ConvertFontStyle(this RichTextBox richText, FontStyle changeFontStyle)
        {
            Font font = richText.GetSelectionFont();
            FontStyle fontStyle = richText.GetSelectionFontStyle();

            // Toggles one flag. Subtracting is safe because the flag is known to be set, so it
            // clears exactly that bit. Example: Bold|Italic (3) toggled with Bold gives 3 - 1 = 2,
            // Italic alone. Italic (2) toggled with Bold gives 2 | 1 = 3.
            if (changeFontStyle == FontStyle.Bold)
            {
                if (font.Bold)
                    fontStyle -= changeFontStyle;
                else
                    fontStyle |= changeFontStyle;
            }

            if (changeFontStyle == FontStyle.Italic)
            {
                if (font.Italic)
                    fontStyle -= changeFontStyle;
                else
                    fontStyle |= changeFontStyle;
            }

            if (changeFontStyle == FontStyle.Underline)
            {
                if (font.Underline)
                    fontStyle -= changeFontStyle;
                else
                    fontStyle |= changeFontStyle;
            }

            if (changeFontStyle == FontStyle.Strikeout)
            {
                if (font.Strikeout)
                    fontStyle -= changeFontStyle;
                else
                    fontStyle |= changeFontStyle;
            }

            // A value with several flags, or Regular, matches none of the checks above, and the
            // current style comes back unchanged.
            return fontStyle;
        }

        /// <summary>
        /// 글꼴 설정
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="richText"></param>
        /// <param name="value"></param>
        private static void SetSelectionFont<T>(this RichTextBox richText, T value)
        {
            Font font = richText.GetSelectionFont();

            // The runtime type of value decides what changes: a string replaces the family, a
            // float replaces the size, and any other type keeps both. Style, unit, character set
            // and vertical flag are carried over from the current font.
            string fontName = value.GetType() == typeof(string) ? (string)System.Convert.ChangeType(value, typeof(string)) : font.FontFamily.Name;
            float fontSize = value.GetType() == typeof(float) ? (float)System.Convert.ChangeType(value, typeof(float)) : font.Size;
            FontStyle fontStyle = richText.GetSelectionFontStyle();

            richText.SelectionFont = new Font(fontName, fontSize, fontStyle, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
        }


        /// <summary>
        /// 현재 글꼴 스타일 반환
        /// </summary>
        /// <param name="richText"></param>
        /// <returns></returns>
        public static FontStyle GetSelectionFontStyle(this RichTextBox richText)
        {
            // Rebuilt from the four flag properties of the selection font, starting from Regular.
            FontStyle fontStyle = FontStyle.Regular;

            Font font = richText.GetSelectionFont();
            if (font.Bold)
                fontStyle |= FontStyle.Bold;
            if (font.Italic)
                fontStyle |= FontStyle.Italic;
            if (font.Underline)
                fontStyle |= FontStyle.Underline;
            if (font.Strikeout)
                fontStyle |= FontStyle.Strikeout;

            return fontStyle;
        }

        /// <summary>
        /// 글꼴 스타일 설정
        /// </summary>
        /// <param name="richText"></param>
        /// <param name="fontStyle"></param>
        public static void SetSelectionFontStyle(this RichTextBox richText, FontStyle fontStyle)
        {
            Font font = richText.GetSelectionFont();
            FontStyle fontStyleValue = richText.ConvertFontStyle(fontStyle);
            // This Font constructor keeps family and size and replaces only the style.
            richText.SelectionFont = new Font(font, fontStyleValue);
        }

        /// <summary>
        /// 글꼴 크기 설정
        /// </summary>
        /// <param name="richText"></param>
        /// <param name="fontSize"></param>
        public static void SetSelectionFontSize(this RichTextBox richText, float fontSize)
        {
            // Passed as a float, so SetSelectionFont changes only the size.
            richText.SetSelectionFont(fontSize);
        }

        /// <summary>
        /// 글꼴 설정
        /// </summary>
        /// <param name="richText"></param>
        /// <param name="fontFamily"></param>
        public static void SetSelectionFontFamily(this RichTextBox richText, string fontFamily)
        {
            // Passed as a string, so SetSelectionFont changes only the family.
            richText.SetSelectionFont(fontFamily);
        }

        /// <summary>
        /// RTF 설정
        /// </summary>
        /// <param name="richText"></param>
        /// <param name="rtf"></param>
        public static void SetRtf(this RichTextBox richText, string rtf, string text = null)
        {
            // Non-empty rtf is tried first. Setting Rtf throws ArgumentException on text that is
            // not valid RTF, and the plain text is shown instead.
            if (!string.IsNullOrEmpty(rtf))
            {
                try
                {
                    richText.Rtf = rtf;
                }
                catch
                {
                    richText.Text = text;
                }
            }
            else
            {
                // Empty or null rtf shows text directly.
                richText.Text = text;
            }
        }
    }
}
