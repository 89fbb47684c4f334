/*
 * Checks that the two regex-bound input controls undo an edit their pattern rejects and keep the
 * caret where it was, while empty text or a list entry is accepted.
 */
using LBControls;
using Xunit;

namespace Tests
{
    public class LBControlsTests
    {
        [Fact]
        public void LBTextBoxRollsBackTextTheRegexRejectsAndLetsEmptyPass()
        {
            using (LBTextBox box = new LBTextBox { LBRegex = @"^\d+$" })
            {
                box.Text = "123";
                box.Select(1, 0);
                // Typing "a" at position 1 would give "1a23", which ^\d+$ rejects, so the text
                // returns to "123".
                box.SelectedText = "a";
                Assert.Equal("123", box.Text);
                Assert.Equal(1, box.SelectionStart);

                // Empty text stays even though the pattern needs a digit, and a rejected "x" then
                // rolls back to empty.
                box.Text = "";
                Assert.Equal("", box.Text);
                box.Text = "x";
                Assert.Equal("", box.Text);
            }
        }

        [Fact]
        public void LbComboBoxRollsBackTextTheRegexRejectsButLetsListEntriesPass()
        {
            using (LbComboBox combo = new LbComboBox { LBRegex = @"^\d+$" })
            {
                combo.Items.Add("auto");
                combo.Text = "12";
                combo.Select(1, 0);
                combo.SelectedText = "a";
                Assert.Equal("12", combo.Text);
                Assert.Equal(1, combo.SelectionStart);

                combo.Text = "auto";
                Assert.Equal("auto", combo.Text);
            }
        }
    }
}
