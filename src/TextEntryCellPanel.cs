using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BriraLia.DraleTia
{
    /// <summary>
    /// Panel containing a text box and combo box.
    /// </summary>
    public class TextEntryCellPanel : Panel
    {
        private readonly TextBox textBox;
        private readonly ComboBox comboBox;
        private readonly Collection<string> comboStrings = new Collection<string>();

        private string valueText = string.Empty;

        /// <summary>
        /// Initializes a new instance of the TextEntryCellPanel class.
        /// </summary>
        public TextEntryCellPanel()
        {
            // Create the text box for text and integer entry
            textBox = new TextBox { Parent = this, Text = string.Empty, Visible = true };
            // Create the combo box for enumerations
            comboBox = new ComboBox { Parent = this, Visible = true, DropDownStyle = ComboBoxStyle.DropDownList };
            comboBox.Leave += this.OnComboLeave;
            textBox.Leave += this.OnTextBoxLeave;

            // Set the right control visible
            textBox.BringToFront();
        }

        /// <summary>
        /// WindowsForms page
        /// </summary>
        public static Page EditControl { get; set; }

        /// <summary>
        /// Default value
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// Text box/combo box contents.
        /// </summary>
        public string Value
        {
            // Returns the last text assigned or captured when a child control lost focus, not the
            // live contents of the text box or combo box.
            get { return this.valueText; }
            set
            {
                this.valueText = value;
                // When ComboStrings is set, the combo box is refilled and shown on top; the text
                // box is then not updated, so set ComboStrings before Value.
                if ((this.ComboStrings != null) && (this.ComboStrings.Count > 0))
                {
                    this.comboBox.Items.Clear();
                    foreach (string displayText in this.ComboStrings)
                    {
                        this.comboBox.Items.Add(displayText);
                        // If value matches no entry, no item is selected and the previous
                        // selection is lost because Items was cleared.
                        if (value == displayText)
                        {
                            this.comboBox.SelectedItem = displayText;
                        }
                    }

                    this.comboBox.BringToFront();
                }
                else
                {
                    this.textBox.BringToFront();
                    this.textBox.Text = this.valueText;
                }
            }
        }

        /// <summary>
        /// Combo box drop down values - if empty a text box is used instead.
        /// </summary>
        public Collection<string> ComboStrings
        {
            get { return this.comboStrings; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Both children share the same position and width, so only the one brought to front is
            // visible.
            this.textBox.Left = 0;
            this.textBox.Width = this.Width;
            this.comboBox.Left = 0;
            this.comboBox.Width = this.Width;
        }

        /// <summary>
        /// Select all of the text box contents.
        /// </summary>
        protected void SelectTextBoxContents()
        {
            // Selection is only done for the text box; the combo box needs no caret placement.
            if ((this.ComboStrings != null) && (this.ComboStrings.Count > 0))
            {
                return;
            }

            // Places the caret after the last character rather than selecting the text.
            this.textBox.SelectionStart = this.textBox.Text.Length;
            this.textBox.Select();
        }

        private void OnTextBoxLeave(object sender, EventArgs eventArguments)
        {
            // Focus loss is the only point where edits are copied into valueText, so typing alone
            // does not change Value.
            this.valueText = ((TextBox)sender).Text;
            ((TextEntryCellEditControl)this).EditingControlValueChanged = true;
        }

        private void OnComboLeave(object sender, EventArgs eventArguments)
        {
            // Text of a DropDownList combo box is the selected item's display text, or empty when
            // nothing is selected.
            this.valueText = ((ComboBox)sender).Text;
            ((TextEntryCellEditControl)this).EditingControlValueChanged = true;
        }
    }
}
