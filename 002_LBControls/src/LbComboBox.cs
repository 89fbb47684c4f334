/*
 * Restricts a ComboBox's typed text to LBRegex, the same way the text box does, and restores the
 * last matching text on a mismatch. Text equal to any entry in Items is accepted without checking
 * the pattern and is not stored as rollback text.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;

namespace LBControls
{
    [ToolboxBitmap(typeof(ComboBox))]
    public class LbComboBox : ComboBox
    {
        private string m_sLbRegex = "";
        private string m_sPreContent = null;

        public string LBRegex
        {
            get { return m_sLbRegex; }
            set { m_sLbRegex = value; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Empty text returns without clearing m_sPreContent, so the last matching text stays
            // the rollback target.
            if (this.Text.Equals("") || this.Text.Equals(m_sPreContent))
            {
                return;
            }
            // foreach casts each entry to string, so a non-string entry in Items throws here.
            foreach (string item in Items)
            {
                // 存在符合的选项
                if (this.Text.Equals(item))
                {
                    return;
                }
            }
			// 正则匹配部分
            if (m_sLbRegex.Length > 0)
            {
				bool bIsMatch = Regex.IsMatch(Text, LBRegex);
                if (!bIsMatch)
                {
                    // Same caret clamp as the text box: SelectionStart 0 gives 0, otherwise one
                    // less.
                    int index = this.SelectionStart - 1 < 0 ? 0 : this.SelectionStart - 1;
                    this.Text = m_sPreContent;
                    Select(index, 0);
                    return;
                }
                else
                {
                    m_sPreContent = this.Text;
                }
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
    }
}
