/*
 * Restricts a TextBox to input that matches the LBRegex pattern. After each text change, text that
 * fails the pattern is replaced with the last text that matched, and the caret moves back one
 * position.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Drawing;

namespace LBControls
{
    [ToolboxBitmap(typeof(TextBox))]
    public class LBTextBox : TextBox
    {
        private string m_sLbRegex = "";
        private string m_sTextBoxName = "";
        private string m_sPreContent;

        public string LBRegex
        {
            get { return m_sLbRegex; } 
            set { m_sLbRegex = value; }
        }

        public string LBName
        {
            get { return m_sTextBoxName; }
            set { m_sTextBoxName = value; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Setting Text during a rollback raises this handler again. This check makes that
            // nested call return at once.
            if (Text.Equals(m_sPreContent))
            {
                return;
            }
            // Clearing the box is always allowed, and the empty string becomes the text to roll
            // back to.
            if (Text.Equals(""))
            {
                m_sPreContent = "";
                return;
            }
            // 正则匹配部分
            if (m_sLbRegex.Length > 0)
            {
                bool bIsMatch = Regex.IsMatch(Text, LBRegex);
                if (!bIsMatch)
                {
                    // The caret goes one left of its position after the rejected edit, clamped at
                    // 0. For example, a bad character typed at position 3 leaves SelectionStart at
                    // 4, so the caret returns to 3.
                    int index = SelectionStart - 1 < 0 ? 0 : SelectionStart - 1;
                    Text = m_sPreContent;
                    Select(index, 0);
                    return;
                }
                else
                {
                    m_sPreContent = Text;
                }
            }
        }
    }    
}
