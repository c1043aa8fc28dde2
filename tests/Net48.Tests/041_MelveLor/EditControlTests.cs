using System.Windows.Forms;
using MelveLor.Development.EditControl;
using Xunit;

namespace Net48.Tests.RuntimeConfigurator
{
    /// <summary>
    /// Typed input of the EditControl: keystrokes that would make the text no number of the data
    /// type, or a number outside the limits, are refused and reported.
    /// </summary>
    public class EditControlTests
    {
        /// <summary>The control with a keystroke entry point, as the text box gets it from the user.</summary>
        private class TypedEditControl : EditControl
        {
            public bool Type(char c)
            {
                var e = new KeyPressEventArgs(c);
                OnKeyPress(e);
                if (!e.Handled)
                {
                    int at = SelectionStart;
                    Text = Text.Insert(at, c.ToString());
                    SelectionStart = at + 1;
                }
                return !e.Handled;
            }
        }

        [Fact]
        public void NumericInput_RefusesTextAndValuesOutsideTheLimits()
        {
            var edit = new TypedEditControl();
            ((System.ComponentModel.ISupportInitialize)edit).BeginInit();
            edit.DataType = DataTypes.Integer;
            edit.LimitCheck = LimitCheckMode.MinMax;
            edit.LimitMin = 0;
            edit.LimitMax = 100;
            ((System.ComponentModel.ISupportInitialize)edit).EndInit();
            edit.Text = string.Empty;

            int invalidInputs = 0;
            int limits = 0;
            edit.InvalidInput += (sender, e) => invalidInputs++;
            edit.Limit += (sender, e) => limits++;

            Assert.True(edit.Type('5'));
            Assert.True(edit.Type('0'));
            Assert.False(edit.Type('x'));
            Assert.Equal(1, invalidInputs);
            Assert.False(edit.Type('0'));
            Assert.Equal(1, limits);
            Assert.Equal("50", edit.Text);
        }

        [Fact]
        public void SignKeysOnANegativeNumber_CommitTheNumberTheBoxShows()
        {
            var edit = new TypedEditControl();
            ((System.ComponentModel.ISupportInitialize)edit).BeginInit();
            edit.DataType = DataTypes.Integer;
            ((System.ComponentModel.ISupportInitialize)edit).EndInit();
            edit.Value = -5;
            edit.SelectionStart = edit.Text.Length;

            Assert.True(edit.Type('-'));
            Assert.Equal("-5", edit.Text);
            edit.StopEdit(true);

            Assert.Equal(-5, edit.Value);
            Assert.Equal("-5", edit.Text);

            // Plus makes the negative number positive: the box and the committed value agree.
            edit.Select(edit.Text.Length, 0);
            Assert.True(edit.Type('+'));
            edit.StopEdit(true);
            Assert.Equal(5, edit.Value);
            Assert.Equal("5", edit.Text);
        }
    }
}
