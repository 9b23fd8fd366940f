/*
 * Tests drive a MultipleBaseNumberEditor through its private inner controls, reaching them by
 * reflection on their field names. Typed characters go through the text box's WndProc, key presses
 * through OnKeyDown, and leaving through OnValidating, so the editor's own handlers on that box
 * run as they would for a user. xUnit builds a new instance for each test, so each test starts
 * from a fresh editor on a fresh form. The assertions pin down the defaults: a range of 0 to 100
 * and the decimal base.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace NumberEditors.Tests
{
    /// <summary>
    /// One test for each job of the editor, then the rules those jobs rest on. The editor sits on a
    /// shown form, and keys and validation reach it through its inner text box's own events.
    /// </summary>
    public class MultipleBaseNumberEditorTests : IDisposable
    {
        /// <summary>
        /// Private instance members are matched by name, so renaming an inner field or hidden
        /// method breaks these lookups at run time with a null reference.
        /// </summary>
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        readonly Form form = new Form();
        readonly MultipleBaseNumberEditor editor = new MultipleBaseNumberEditor();
        readonly TextBox box;

        public MultipleBaseNumberEditorTests()
        {
            form.Controls.Add(editor);
            // Showing the form creates the window handles, and type needs box.Handle to address
            // its messages.
            form.Show();
            box = (TextBox)inner("txtNumber");
        }

        public void Dispose()
        {
            form.Close();
        }

        /// <summary>
        /// Reads a private field of the editor, such as txtNumber or cbBase, by its exact name.
        /// </summary>
        private object inner(string field)
        {
            return typeof(MultipleBaseNumberEditor).GetField(field, Hidden).GetValue(editor);
        }

        /// <summary>
        /// Types each character as the keyboard does, with a WM_CHAR message to the text box.
        /// </summary>
        private void type(string keys)
        {
            foreach (char key in keys)
            {
                // Each character is a separate message, so filtering and digit limits apply one
                // key at a time, as they would on a keyboard.
                object[] message = { Message.Create(box.Handle, 0x0102, (IntPtr)key, IntPtr.Zero) };
                typeof(TextBox).GetMethod("WndProc", Hidden).Invoke(box, message);
            }
        }

        private void press(Keys keys)
        {
            // Calls OnKeyDown directly, so no WM_KEYDOWN message is involved and KeyPress is not
            // raised.
            typeof(Control).GetMethod("OnKeyDown", Hidden).Invoke(box, new object[] { new KeyEventArgs(keys) });
        }

        /// <summary>
        /// Validates the text box as leaving it does; returns false when the validation is cancelled.
        /// </summary>
        private bool leave()
        {
            var e = new CancelEventArgs();
            // Cancel stays false unless a Validating handler on the box sets it.
            typeof(Control).GetMethod("OnValidating", Hidden).Invoke(box, new object[] { e });
            return !e.Cancel;
        }

        [Fact]
        public void ValueIsShownInTheActiveBaseAndClamped()
        {
            int changes = 0;
            // Changing the base re-renders the text without raising ValueChanged, so only the
            // three Value settings below count.
            editor.ValueChanged += (sender, e) => changes++;

            editor.Value = 77;
            Assert.Equal("77", box.Text);
            editor.Base = BaseNumber.Binary;
            // 77 is 64+8+4+1, which is 1001101 in binary, 115 in octal and 4D in hex.
            Assert.Equal("1001101", box.Text);
            editor.Base = BaseNumber.Octet;
            Assert.Equal("115", box.Text);
            editor.Base = BaseNumber.Hexadecimal;
            Assert.Equal("4D", box.Text);

            editor.Value = 150;
            // 150 is pulled down to the default maximum of 100, and -5 is pulled up to the minimum
            // of 0.
            Assert.Equal(100, editor.Value);
            editor.Value = -5;
            Assert.Equal(0, editor.Value);
            Assert.Equal(3, changes);
        }

        [Fact]
        public void TypedDigitsAreFilteredAndCommittedOnLeaving()
        {
            type("1a2345");
            // The letter is rejected in decimal, and digits stop at three, the width of the
            // maximum 100, so "45" is dropped.
            Assert.Equal("123", box.Text);
            Assert.True(leave());
            // 123 is committed on leaving and clamped to 100.
            Assert.Equal(100, editor.Value);
            Assert.Equal("100", box.Text);

            editor.Base = BaseNumber.Hexadecimal;
            editor.ConfigHexadecimal.DisplayPrefix = true;
            editor.Text = "0x3f";
            Assert.True(leave());
            Assert.Equal(63, editor.Value);
            // The prefix is parsed on leaving, and the text is rewritten in upper case with the
            // prefix: 3F is 63.
            Assert.Equal("0x3F", box.Text);
        }

        [Fact]
        public void BaseSwitchesFromTheComboTheButtonAndCode()
        {
            var button = (Button)inner("btnBase");
            int changes = 0;
            editor.BaseChanged += (sender, e) => changes++;
            editor.Value = 77;

            ((ComboBox)inner("cbBase")).SelectedIndex = 3;
            Assert.Equal(BaseNumber.Hexadecimal, editor.Base);
            Assert.Equal("4D", box.Text);

            editor.BaseChooserStyle = BaseChooserStyle.Button;
            button.PerformClick();
            // The button cycles through the bases and wraps from Hex back to Bin.
            Assert.Equal("Bin", button.Text);
            Assert.Equal("1001101", box.Text);
            button.PerformClick();
            Assert.Equal("Oct", button.Text);

            editor.Base = BaseNumber.Decimal;
            Assert.Equal("Dec", button.Text);
            Assert.Equal("77", box.Text);
            // BaseChanged fires for the combo, for each of the two clicks and for the code change,
            // but not for setting Value.
            Assert.Equal(4, changes);
        }

        [Fact]
        public void BoundsPullTheValueInAndSetTheDigitCount()
        {
            editor.Value = 50;
            editor.Maximum = 40;
            Assert.Equal("40", box.Text);
            // After these two settings Minimum reads 0, not 45 or -1.
            editor.Minimum = 45;
            editor.Minimum = -1;
            Assert.Equal(0, editor.Minimum);
            editor.Maximum = 4095;
            editor.Minimum = 45;
            // Raising the minimum to 45 pulls the value of 40 up to it.
            Assert.Equal(45, editor.Value);
            editor.Maximum = 20;
            // A maximum below the current minimum of 45 is refused, so the maximum stays at 4095.
            Assert.Equal(4095, editor.Maximum);

            editor.Base = BaseNumber.Hexadecimal;
            editor.Text = "";
            type("fffff");
            // 4095 is FFF, three hex digits, so typing stops after three characters, and the text
            // keeps the case it was typed in.
            Assert.Equal("fff", box.Text);
        }

        [Fact]
        public void KeysStepTheValueAndSnapAtTheBounds()
        {
            editor.Value = 50;
            press(Keys.Up);
            Assert.Equal(51, editor.Value);
            press(Keys.Down);
            press(Keys.PageUp);
            // Up and Down step by 1 and PageUp and PageDown by 10: 50, 51, 50, 60.
            Assert.Equal(60, editor.Value);
            press(Keys.PageDown);
            press(Keys.PageDown);
            Assert.Equal(40, editor.Value);

            editor.Value = 95;
            press(Keys.PageUp);
            // 95 + 10 snaps to the maximum rather than being refused.
            Assert.Equal(100, editor.Value);
            press(Keys.Control | Keys.PageDown);
            // Ctrl+PageDown jumps to the minimum and Ctrl+PageUp to the maximum, and Down at the
            // minimum stays there.
            Assert.Equal(0, editor.Value);
            press(Keys.Down);
            Assert.Equal(0, editor.Value);
            press(Keys.Control | Keys.PageUp);
            Assert.Equal("100", box.Text);

            editor.ReadOnly = true;
            press(Keys.Down);
            Assert.Equal(100, editor.Value);
        }

        [Fact]
        public void KeyRightAfterTypingStepsFromTheTypedNumber()
        {
            editor.Value = 10;
            box.SelectAll();
            type("50");
            press(Keys.Up);
            // The step starts from the typed but uncommitted 50, not from the stored 10.
            Assert.Equal("51", box.Text);
        }

        [Fact]
        public void EachBaseHasItsOwnFormat()
        {
            editor.Value = 5;
            editor.Base = BaseNumber.Binary;
            editor.ConfigBinary.DisplaySuffix = true;
            Assert.Equal("101b", box.Text);
            editor.ConfigBinary.PadLeft = true;
            // Padding fills to the seven binary digits of the maximum 100 (1100100).
            Assert.Equal("0000101b", box.Text);

            box.SelectionStart = 0;
            type("1");
            // Typing at position 0 in the full-width text replaces the first digit rather than
            // inserting, so the text becomes 1000101, which is 69.
            Assert.Equal("1000101b", box.Text);
            Assert.Equal(69, editor.Value);

            editor.ConfigDecimal.DisplayPrefix = true;
            // Decimal refuses a prefix, and the property reads back false.
            Assert.False(editor.ConfigDecimal.DisplayPrefix);
            editor.ConfigOctal.DisplaySuffix = true;
            editor.Base = BaseNumber.Octet;
            // 69 is 105 in octal and 45 in hex.
            Assert.Equal("105o", box.Text);
            editor.Base = BaseNumber.Hexadecimal;
            editor.ConfigHexadecimal.DisplayPrefix = true;
            Assert.Equal("0x45", box.Text);
        }

        [Fact]
        public void ToolTipShowsEveryBaseWhileSwitchedOn()
        {
            var toolTip = (ToolTip)inner("toolTip1");
            editor.Value = 77;

            editor.DisplayAllBaseConversions = true;
            // The tooltip lists all four bases joined with CRLF and is rebuilt when Value changes.
            Assert.Equal("Binary: 1001101\r\nOctal: 115\r\nDecimal: 77\r\nHexadecimal: 4D", toolTip.GetToolTip(box));
            editor.Value = 10;
            Assert.Equal("Binary: 1010\r\nOctal: 12\r\nDecimal: 10\r\nHexadecimal: A", toolTip.GetToolTip(box));

            editor.DisplayAllBaseConversions = false;
            Assert.Equal("", toolTip.GetToolTip(box));
        }

        [Fact]
        public void AppearanceReachesTheInnerControls()
        {
            string pressed = "";
            // KeyPress on the inner box is raised again on the editor itself.
            editor.KeyPress += (sender, e) => pressed += e.KeyChar;
            type("42");
            Assert.Equal("42", pressed);

            editor.BaseChooserStyle = BaseChooserStyle.Button;
            Assert.Equal(BaseChooserStyle.Button, editor.BaseChooserStyle);
            Assert.False(((ComboBox)inner("cbBase")).Visible);
            editor.DisplayBaseChooserButton = false;
            // Hiding the chooser hides its whole panel, not only the button.
            Assert.False(((Panel)inner("panelChooser")).Visible);

            editor.ReadOnly = true;
            editor.TextAlign = HorizontalAlignment.Right;
            editor.CharacterCasing = CharacterCasing.Upper;
            Assert.True(box.ReadOnly);
            Assert.Equal(HorizontalAlignment.Right, box.TextAlign);
            Assert.Equal(CharacterCasing.Upper, box.CharacterCasing);
            // Text settings pass through to the inner box, and editor.Text reads the box's text.
            Assert.Equal("42", editor.Text);
        }

        [Fact]
        public void TextThatDoesNotParseCancelsAndKeepsTheValue()
        {
            editor.Value = 42;
            foreach (BaseNumber numberBase in new[] { BaseNumber.Binary, BaseNumber.Octet, BaseNumber.Decimal, BaseNumber.Hexadecimal })
            {
                editor.Base = numberBase;
                // "9z" parses in none of the four bases, so validation is cancelled and the value
                // is kept.
                editor.Text = "9z";
                Assert.False(leave());
                Assert.Equal(42, editor.Value);
            }
        }

        [Fact]
        public void EmptiedTextEmptiesTheEditorOnce()
        {
            editor.Maximum = 200;
            editor.Minimum = 10;
            editor.Value = 42;
            int changes = 0;
            editor.ValueChanged += (sender, e) => changes++;

            editor.Text = "";
            Assert.True(leave());
            Assert.True(leave());
            // An emptied text is accepted and sets the value to the minimum, 10, so a second leave
            // changes nothing and raises no event.
            Assert.Equal(10, editor.Value);
            Assert.Equal(1, changes);

            press(Keys.Up);
            // Up from the emptied editor shows the minimum, 10, rather than stepping to 11.
            Assert.Equal("10", box.Text);
        }

        [Fact]
        public void DigitCountOfTheMaximumIsExact()
        {
            editor.Maximum = 511;
            editor.Value = 7;
            editor.Base = BaseNumber.Octet;
            editor.ConfigOctal.PadLeft = true;
            // 511 is 777 in octal, exactly three digits, so 7 is padded to "007".
            Assert.Equal("007", box.Text);
        }
    }
}
