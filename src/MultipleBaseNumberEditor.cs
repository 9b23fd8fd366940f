using System.Windows.Forms;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Globalization;

namespace NumberEditors
{
    /// <summary>
    /// A control that supports multiple base entering and allows user to get a value in all
    /// available base.
    /// </summary>
    public class MultipleBaseNumberEditor : UserControl
    {
        #region Constants

        public const string Bin = "Bin";
        public const string Oct = "Oct";
        public const string Dec = "Dec";
        public const string Hex = "Hex";

        /// <summary>
        /// The order here must match BaseNumber, because cbBase_SelectedIndexChanged reads the
        /// combo index back as a base and updateBaseText sets the index from (int)baseNumber.
        /// </summary>
        public static string[] Options = new[] { Bin, Oct, Dec, Hex };

        //Indexes for BaseNumberSetting table.
        static int BININDEX = 0;
        /// <summary>
        /// These indexes must equal the BaseNumber integer values, because settings is always
        /// indexed with (int)baseNumber.
        /// </summary>
        static int OCTINDEX = 1;
        static int DECINDEX = 2;
        static int HEXINDEX = 3;

        //Array of allowed characters in binary value.
        internal static char[] binaryDigits = { '0', '1' };

        //Array of allowed characters in octal value.
        internal static char[] octalDigits = { '0', '1', '2', '3', '4', '5', '6', '7' };

        //Array of allowed characters in decimal value.
        internal static char[] decimalDigits = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

        //Array of allowed characters in hexadecimal value.
        internal static char[] hexadecimalDigits = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f', 'A', 'B', 'C', 'D', 'E', 'F' };

        //Array of allowed letters in hexadecimal value.
        internal static char[] hexadecimalLetters = { 'a', 'b', 'c', 'd', 'e', 'f', 'A', 'B', 'C', 'D', 'E', 'F' };
        #endregion

        //Configuration for each base used to display values in a particular base.
        BaseNumberSettings binarySettings;
        BaseNumberSettings octalSettings;
        BaseNumberSettings decimalSettings;
        BaseNumberSettings hexadecimalSettings;

        //Array of settings for each base used to display the value.
        BaseNumberSettings[] settings;

        //The current base used to diaply the value.
        BaseNumber baseNumber;
        /// <summary>
        /// The constructor and the Base setter keep this equal to (int)baseNumber; it selects the
        /// active entry of settings.
        /// </summary>
        int baseNumberIndex;

        //The raw value.
        long number;

        //The minimum value.
        long minimum;

        //The maximum value.
        long maximum;

        //The small value that will be added or removed when pressing up or down arrow.
        long step;

        //The big value that will be added or removed when pressing page up or page down.
        long bigStep;

        //Indicate if the control displays empty value.
        bool empty;

        //Indicate if the minimum and maximum value has been validated.
        bool validated;

        //Indicate that a tool tip should be displayed to view the current value.
        bool displayAllBaseConversions;

        //The character to use when padding is left padded in certain base.
        char padLeftChar;

        //Indicate the control is being updated, in order to prevent value reloading.
        bool updating;

        #region IDisposable Support
        /// <summary>
        /// components owns toolTip1, so disposing it releases the tooltip together with the
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Designer code
        private IContainer components;
        private System.Windows.Forms.TextBox txtNumber;
        private System.Windows.Forms.Button btnBase;
        private System.Windows.Forms.Panel panelNumber;
        private System.Windows.Forms.ComboBox cbBase;
        private System.Windows.Forms.Panel panelChooser;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtNumber = new System.Windows.Forms.TextBox();
            this.btnBase = new System.Windows.Forms.Button();
            this.panelNumber = new System.Windows.Forms.Panel();
            this.cbBase = new System.Windows.Forms.ComboBox();
            this.panelChooser = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelNumber.SuspendLayout();
            this.panelChooser.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtNumber
            // 
            this.txtNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtNumber.Location = new System.Drawing.Point(0, 0);
            this.txtNumber.Name = "txtNumber";
            this.txtNumber.Size = new System.Drawing.Size(86, 20);
            this.txtNumber.TabIndex = 0;
            this.txtNumber.TextChanged += new System.EventHandler(this.txtNumber_TextChanged);
            this.txtNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNumber_KeyDown);
            this.txtNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNumber_KeyPress);
            this.txtNumber.Validating += new System.ComponentModel.CancelEventHandler(this.txtNumber_Validating);
            // 
            // btnBase
            // 
            this.btnBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnBase.Location = new System.Drawing.Point(0, 0);
            this.btnBase.Name = "btnBase";
            this.btnBase.Size = new System.Drawing.Size(50, 20);
            this.btnBase.TabIndex = 1;
            this.btnBase.UseVisualStyleBackColor = true;
            this.btnBase.Visible = false;
            this.btnBase.Click += new System.EventHandler(this.btnBase_Click);
            // 
            // panelNumber
            // 
            this.panelNumber.Controls.Add(this.txtNumber);
            this.panelNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelNumber.Location = new System.Drawing.Point(0, 0);
            this.panelNumber.Name = "panelNumber";
            this.panelNumber.Size = new System.Drawing.Size(86, 20);
            this.panelNumber.TabIndex = 0;
            // 
            // cbBase
            // 
            this.cbBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbBase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBase.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbBase.FormattingEnabled = true;
            this.cbBase.Location = new System.Drawing.Point(0, 0);
            this.cbBase.Name = "cbBase";
            this.cbBase.Size = new System.Drawing.Size(50, 21);
            this.cbBase.TabIndex = 2;
            this.cbBase.SelectedIndexChanged += new System.EventHandler(this.cbBase_SelectedIndexChanged);
            // 
            // panelChooser
            // 
            this.panelChooser.Controls.Add(this.btnBase);
            this.panelChooser.Controls.Add(this.cbBase);
            this.panelChooser.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelChooser.Location = new System.Drawing.Point(86, 0);
            this.panelChooser.Name = "panelChooser";
            this.panelChooser.Size = new System.Drawing.Size(50, 20);
            this.panelChooser.TabIndex = 3;
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // MultipleBaseNumberEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelNumber);
            this.Controls.Add(this.panelChooser);
            this.Name = "MultipleBaseNumberEditor";
            this.Size = new System.Drawing.Size(136, 20);
            this.panelNumber.ResumeLayout(false);
            this.panelNumber.PerformLayout();
            this.panelChooser.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        public MultipleBaseNumberEditor()
        {
            InitializeComponent();

            // Binary, octal and decimal get an empty prefix, so their DisplayPrefix can never be
            // switched on. Hexadecimal gets an empty suffix, so showing its suffix adds nothing.
            binarySettings = new BaseNumberSettings(2, binaryDigits, "", "b");
            octalSettings = new BaseNumberSettings(8, octalDigits, "", "o");
            decimalSettings = new BaseNumberSettings(10, decimalDigits);
            hexadecimalSettings = new BaseNumberSettings(16, hexadecimalDigits, "0x", "");

            // settings must be filled before Maximum is set below, because the Maximum setter
            // computes numerals for every entry.
            settings = new BaseNumberSettings[4];
            settings[BININDEX] = binarySettings;
            settings[OCTINDEX] = octalSettings;
            settings[DECINDEX] = decimalSettings;
            settings[HEXINDEX] = hexadecimalSettings;

            baseNumber = BaseNumber.Decimal;
            baseNumberIndex = (int)baseNumber;

            step = 1;
            bigStep = 10;

            empty = true;
            validated = false;

            padLeftChar = '0';

            // Setting Minimum first does nothing because both bounds start at 0. Setting Maximum
            // to 100 then gives numerals of 7 in binary, 3 in octal, 3 in decimal and 2 in
            // hexadecimal.
            Minimum = 0;
            Maximum = 100;

            //Subscribe to PropertyChanged to handle change to display.
            binarySettings.PropertyChanged += settingsPropertyChanged;
            octalSettings.PropertyChanged += settingsPropertyChanged;
            decimalSettings.PropertyChanged += settingsPropertyChanged;
            hexadecimalSettings.PropertyChanged += settingsPropertyChanged;
        }

        private void settingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the active base is redrawn. Changes to another base show when Base switches to
            // it, since the Base setter calls updateText.
            if (sender is BaseNumberSettings && sender == settings[baseNumberIndex])
            {
                updateText();
            }
        }

        
        /// <summary>
        /// Backing delegate for ValueChanged. The Value setter raises it, and so does Validating
        /// when the text becomes empty.
        /// </summary>
        EventHandler ValueChangedHandler;
        /// <summary>
        /// Occurs when Value property changes, which can be triggerd by UI or user code.
        /// </summary>
        [Category("Property Changed"),
        Description("Occurs when Value changes, which is only after validating.")]
        public event EventHandler ValueChanged
        {
            add
            {
                ValueChangedHandler += value;
            }
            remove
            {
                ValueChangedHandler -= value;
            }
        }

        
        EventHandler BaseChangedHandler;
        /// <summary>
        /// Occurs when Base property changes, which only be triggered by UI.
        /// </summary>
        [Category("Property Changed")]
        [Description("Occurs when the base number changes.")]
        public event EventHandler BaseChanged
        {
            add
            {
                BaseChangedHandler += value;
            }
            remove
            {
                BaseChangedHandler -= value;
            }
        }


        /// <summary>
        /// Gets or sets the base used to display the value.
        /// </summary>
        [Category("Appearance"),
        Description("Define the base."),
        DefaultValue(BaseNumber.Decimal),
        Browsable(true)]
        public BaseNumber Base
        {
            get { return baseNumber; }
            set
            {
                // The equality check also stops recursion: updateBaseText sets
                // cbBase.SelectedIndex, and that handler assigns Base again with the same value.
                if (baseNumber != value)
                {
                    baseNumber = value;
                    baseNumberIndex = (int)baseNumber;
                    // The text is rebuilt from number, not parsed again from the text box, so the
                    // new base shows the last validated value.
                    updateText();
                    updateBaseText();
                    if (BaseChangedHandler!=null)
                    {
                        BaseChangedHandler(this, new EventArgs());
                    }
                }
            }
        }

        
        /// <summary>
        /// Gets or sets the value displayed in control. Well formed. Must be within bounderies (Minimum and Maximum).
        /// </summary>
        [Category("Data"),
        Description("Define the value used in control. Must be within Minimum and Maximum values."),
        TypeConverter(typeof(Int64Converter)),
        Browsable(true)]
        public long Value
        {
            get { return number; }
            set
            {
                // While empty, even an equal value is applied, so the text leaves its empty state
                // and ValueChanged fires. Out-of-range values are clamped, not rejected: with
                // Minimum 0 and Maximum 100, 150 is stored as 100 and -5 as 0.
                if (empty || number != value)
                {
                    if (value < minimum)
                    {
                        number = minimum;
                    }
                    else if (value > maximum)
                    {
                        number = maximum;
                    }
                    else
                    {
                        number = value;
                    }

                    // empty must be cleared before updateText, or only the prefix would be shown.
                    empty = false;
                    updateText();

                    updateToolTip();

                    if (ValueChangedHandler != null)
                    {
                        ValueChangedHandler(this, new EventArgs());
                    }
                }
                    
            }
        }

        /// <summary>
        /// Gets or sets the Minimum allowed value.
        /// </summary>
        [Category("Behavior"),
        Description("Define the minimum allowed value."),
        DefaultValue(0),
        TypeConverter(typeof(Int64Converter)),
        Browsable(true)]
        public long Minimum
        {
            get { return minimum; }
            set
            {
                if (minimum != value)
                {
                    // A minimum above Maximum or below zero is ignored without error, so to raise
                    // both bounds, set Maximum first.
                    if (value <= maximum)
                    {
                        // Bounds stay non-negative, so number stays non-negative too.
                        // Convert.ToString in base 2, 8 or 16 would write a negative long as
                        // 64-bit two's complement digits.
                        if (value >= 0)
                        {
                            minimum = value;
                            // Raising the minimum drags the current value up through Value, which
                            // raises ValueChanged.
                            if (number < minimum)
                            {
                                Value = minimum;
                                updateText();
                            }
                        }
                    }
                }
            }
        }

        
        /// <summary>
        /// Gets or sets the Maximum allowed value.
        /// </summary>
        [Category("Behavior"),
        Description("Define the maximum allowed value."),
        DefaultValue(100),
        Browsable(true),
        TypeConverter(typeof(Int64Converter))]
        public long Maximum
        {
            get { return maximum; }
            set
            {
                if (maximum != value)
                {
                    // A maximum below Minimum or below zero is ignored without error.
                    if (value >= minimum)
                    {
                        if (value >= 0)
                        {
                            maximum = value;

                            // numerals is the digit count of maximum written in each base.
                            // Maximum 100 needs 2 hex digits ("64"); maximum 300 needs 3 ("12C").
                            // It sets both the pad width and how many digits may be typed.
                            foreach (BaseNumberSettings baseSettings in settings)
                            {
                                //The base may be variable from the property change.
                                baseSettings.numerals = Convert.ToString(maximum, baseSettings.Value).Length;
                            }

                            // Lowering the maximum drags the current value down through Value,
                            // which raises ValueChanged.
                            if (number > maximum)
                            {
                                Value = maximum;
                                updateText();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the base chooser button panel.
        /// </summary>
        [Category("Appearance"),
        Description("Show or hide the base chooser button."),
        DefaultValue(true),
        Browsable(true)]
        public bool DisplayBaseChooserButton
        {
            get { return panelChooser.Visible; }
            set { panelChooser.Visible = value; }
        }

        /// <summary>
        /// Set the editor control text ("Value") with a string representation of a number in the current base.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the control's text."),
        Browsable(true)]
        public override string Text
        {
            get
            {
                // This is the raw text, including prefix and suffix. Setting it does not change
                // Value until the text is validated, except in PadLeft mode, where TextChanged
                // parses it at once.
                return txtNumber.Text;
            }
            set
            {
                txtNumber.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets if value is editable.
        /// </summary>
        [Category("Behavior"),
        Description("Define if content is read only."),
        DefaultValue(false),
        Browsable(true)]
        public bool ReadOnly
        {
            get
            {
                return txtNumber.ReadOnly;
            }
            set
            {
                txtNumber.ReadOnly = value;
            }
        }

        /// <summary>
        /// Gets or sets how the text should be waligned in the edit text control.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets how the text is aligned in MultipleBaseNumberEditor."),
        DefaultValue(HorizontalAlignment.Left),
        Browsable(true)]
        public HorizontalAlignment TextAlign
        {
            get { return txtNumber.TextAlign; }
            set { txtNumber.TextAlign = value; }
        }

        /// <summary>
        /// Gets or sets if the character case is modified while text is typed.
        /// </summary>
        [Category("Behavior"),
        Description("Gets or sets whether MultipleBaseNumberEditor modifies the character case while they are typed."),
        DefaultValue(CharacterCasing.Normal),
        Browsable(true)]
        public CharacterCasing CharacterCasing
        {
            get { return txtNumber.CharacterCasing; }
            set { txtNumber.CharacterCasing = value; }
        }

        /// <summary>
        /// Set or gets the style of the base choser. Can be Button or Combo.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or set the chooser style."),
        DefaultValue(BaseChooserStyle.Combo),
        Browsable(true)]
        public BaseChooserStyle BaseChooserStyle
        {
            get
            {
                // The style is read back from which chooser is visible; the designer starts with
                // the combo shown and the button hidden.
                if (cbBase.Visible)
                {
                    return BaseChooserStyle.Combo;
                }
                return BaseChooserStyle.Button;
            }
            set
            {
                switch (value)
                {
                    case BaseChooserStyle.Button:
                        cbBase.Visible = false;
                        btnBase.Visible = true;
                        break;
                    case BaseChooserStyle.Combo:
                        cbBase.Visible = true;
                        btnBase.Visible = false;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the display settings for Binary value.
        /// </summary>
        [Category("Appearance"),
        Description("Configure settings for Binary value display and formatting."),
        Browsable(true)]
        public BaseNumberSettings ConfigBinary
        {
            get { return binarySettings; }
        }

        /// <summary>
        /// Gets the display settings for Octal value.
        /// </summary>
        [Category("Appearance"),
        Description("Configure settings for Octal value display and formatting."),
        Browsable(true)]
        public BaseNumberSettings ConfigOctal
        {
            get { return octalSettings; }
        }

        /// <summary>
        /// Gets the display settings for Decimal value.
        /// </summary>
        [Category("Appearance"),
        Description("Configure settings for Decimal value display and formatting."),
        Browsable(true)]
        public BaseNumberSettings ConfigDecimal
        {
            get { return decimalSettings; }
        }

        /// <summary>
        /// Gets the display settings for Hexadecimal value.
        /// </summary>
        [Category("Appearance"),
        Description("Configure settings for Hexadecimal value display and formatting."),
        Browsable(true)]
        public BaseNumberSettings ConfigHexadecimal
        {
            get { return hexadecimalSettings; }
        }

        /// <summary>
        /// Gets or sets the Tool Tip statu.
        /// </summary>
        [Category("Appearance"),
        Description("Display all the base numbers within a tool tip."),
        DefaultValue(false),
        Browsable(true)]
        public bool DisplayAllBaseConversions
        {
            get
            {
                return displayAllBaseConversions;
            }
            set
            {
                if (displayAllBaseConversions != value)
                {
                    displayAllBaseConversions = value;
                    // Enabling builds the tooltip from the current number right away. Disabling
                    // removes it, and updateToolTip then does nothing.
                    if (displayAllBaseConversions)
                    {
                        updateToolTip();
                    }
                    else
                    {
                        toolTip1.RemoveAll();
                    }
                }
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // The combo is filled here, not in the constructor. It must be filled before
            // updateBaseText so the current base can be selected.
            loadComboBaseOption();
            updateBaseText();

            updateText(); //Insure that the display is correct.
            
        }

        /// <summary>
        /// Update the text for description in base chooser (Button or Combo)
        /// </summary>
        private void updateBaseText()
        {
            // Before OnCreateControl the combo has no items, and setting SelectedIndex then would
            // throw ArgumentOutOfRangeException.
            if (baseNumberIndex < cbBase.Items.Count)
            {
                cbBase.SelectedIndex = (int)baseNumber;
            }
            switch (baseNumber)
            {
                case BaseNumber.Binary:
                    btnBase.Text = Bin;
                    break;
                case BaseNumber.Octet:
                    btnBase.Text = Oct;
                    break;
                case BaseNumber.Decimal:
                    btnBase.Text = Dec;
                    break;
                case BaseNumber.Hexadecimal:
                    btnBase.Text = Hex;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Update the text according to the current number base and value. Format is also modified.
        /// </summary>
        private void updateText()
        {
            // An empty value shows only the prefix, such as "0x", or nothing; number is not
            // displayed.
            if (empty)
            {
                //Not displaying the value Prefix is pefer.
                if (settings[baseNumberIndex].DisplayPrefix)
                {
                    txtNumber.Text = settings[baseNumberIndex].Prefix;
                }
                else
                {
                    txtNumber.Text = "";
                }
            }
            else
            {

                // The steps run in a fixed order: pad, upper-case, then add prefix and suffix.
                // This keeps the padding between prefix and digits and leaves the prefix in its
                // own case. Example in hexadecimal with Maximum 300 and PadLeft (numerals 3): 10
                // gives "a", then "00a", "00A" and finally "0x00A". The caret is saved and
                // restored because replacing Text moves it.
                string numberbuffer;

                // Save the current cursor position.
                var sstart = txtNumber.SelectionStart;

                //Get a string for the number in its current base with the correct characters.
                numberbuffer = Convert.ToString(number, settings[baseNumberIndex].Value);


                // PadLeft based on the settings.
                if (settings[baseNumberIndex].PadLeft)
                {
                    // PadLeft never truncates, and since number never exceeds maximum, the digits
                    // never exceed numerals. Example: binary with Maximum 100 pads 5 ("101") to
                    // "0000101".
                    numberbuffer = numberbuffer.PadLeft(settings[baseNumberIndex].numerals, padLeftChar);
                }

                //Exception for hexadecimal based value.
                if (baseNumber == BaseNumber.Hexadecimal)
                {
                    //Get Upper case values.
                    numberbuffer = numberbuffer.ToUpper();
                }

                //Add the prefix (or not) based on settings.
                if (settings[baseNumberIndex].DisplayPrefix)
                {
                    numberbuffer = settings[baseNumberIndex].Prefix + numberbuffer;
                }

                //Add the surfix (or not) based on the settings.
                if (settings[baseNumberIndex].DisplaySuffix)
                {
                    numberbuffer = numberbuffer + settings[baseNumberIndex].Suffix;
                }

                //Set the text in the display.
                txtNumber.Text = numberbuffer;

                //Update the cursor position. If possible, the exact same position in the text box.
                txtNumber.SelectionStart = sstart;
            }
        }

        /// <summary>
        /// Update the Tool Tip with the appropriate values in all base.
        /// </summary>
        private void updateToolTip()
        {
            // The tooltip always shows plain digits in every base, without padding, prefix or
            // suffix. Hexadecimal is upper-cased as in the text box.
            if (displayAllBaseConversions)
            {
                //Build a message with all base values.
                string message = string.Format("Binary: {0}\r\nOctal: {1}\r\nDecimal: {2}\r\nHexadecimal: {3}",
                    Convert.ToString(number, binarySettings.Value),
                    Convert.ToString(number, octalSettings.Value),
                    Convert.ToString(number, decimalSettings.Value),
                    Convert.ToString(number, hexadecimalSettings.Value).ToUpper()
                    );

                toolTip1.SetToolTip(txtNumber, message);
            }
        }

        /// <summary>
        /// Take the change value on the current number and affect to number.
        /// Return true if the number is changed. New value can be out of bounderies so number may not be the default one.
        /// </summary>
        /// <param name="change"></param>
        /// <returns></returns>
        private bool take(long change)
        {
            // Text typed since the last validation is parsed first, so number and empty reflect
            // it.
            if (validated == false)
            {
                //A validating event has not compiled the number with the actual text in the text box...Must do it,
                //to consider all digits.
                txtNumber_Validating(this, new CancelEventArgs());
            }

            // The step is taken from the number just parsed.
            long result = number + change;

            //Update Value but insure value will be checked in Value property in case there is one unwanted value issue.
            if (empty)
            {
                // An empty box is filled with number without stepping. After the text was cleared,
                // number is minimum, so the first key press shows the minimum.
                Value = number;
                return true;
            }
            else if (result <= maximum && result >= minimum)
            {
                // A step past a bound snaps to that bound: with Maximum 100, PageUp from 95 gives
                // 100, not 105.
                Value = result;
                return true;
            }
            else if (result > maximum)
            {
                //pass the maximum value
                Value = maximum;
                return true;
            }
            else if (result < minimum)
            {
                //Pass the minimum value
                Value = minimum;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Pass to the next base.
        /// </summary>
        private void btnBase_Click(object sender, EventArgs e)
        {
            // Each click moves to the next base in the cycle Binary, Octet, Decimal, Hexadecimal,
            // then back to Binary.
            switch (baseNumber)
            {
                case BaseNumber.Binary:
                    Base = BaseNumber.Octet;
                    break;
                case BaseNumber.Octet:
                    Base = BaseNumber.Decimal;
                    break;
                case BaseNumber.Decimal:
                    Base = BaseNumber.Hexadecimal;
                    break;
                case BaseNumber.Hexadecimal:
                    Base = BaseNumber.Binary;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles the keypress in text control.
        /// </summary>
        private void txtNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            bool noRoomForNewChar = true;

            int prefixchars = 0, sufixchars = 0;

            //Block not allowed characters.
            if (!char.IsControl(e.KeyChar)) // Insure control charaters are allowed (arrows, delete, backspace, paste, etc.)
            {
                // Marking a key Handled stops the TextBox from inserting it. Hexadecimal accepts
                // both letter cases, and updateText upper-cases them.
                if (!settings[baseNumberIndex].allowedDigits.Contains(e.KeyChar)) //using Linq
                {
                    e.Handled = true;
                }
            }

            //Prevent extra character possible in highest base.
            if (settings[baseNumberIndex].DisplayPrefix)
            {
                prefixchars = settings[baseNumberIndex].Prefix.Length;
            }

            if (settings[baseNumberIndex].DisplaySuffix)
            {
                sufixchars = settings[baseNumberIndex].Suffix.Length;
            }
            // The digits already shown are the text length minus any visible prefix and suffix.
            // Example: hexadecimal with Maximum 100 (numerals 2) and text "0x64" has 4 - 2 = 2
            // digits, so there is no room.
            noRoomForNewChar = (txtNumber.TextLength - (prefixchars + sufixchars)) >= (settings[baseNumberIndex].numerals);

            if (!e.Handled && e.KeyChar != 0)
            {
                //Overwrite digits in higher number to propertly handle padding left character position.
                if (settings[baseNumberIndex].PadLeft)
                {
                    // In PadLeft mode the typed digit replaces one selected character instead of
                    // being inserted, so the width set by numerals stays fixed.
                    if (txtNumber.SelectionLength != 1) //Select 1 character to overwrite.
                    {
                        txtNumber.SelectionLength = 1;
                    }
                }

                //Prevent being to the left of the prefix.
                if (settings[baseNumberIndex].DisplayPrefix && txtNumber.SelectionStart < settings[baseNumberIndex].Prefix.Length)
                {
                    txtNumber.SelectionStart = settings[baseNumberIndex].Prefix.Length;
                }
            }

            if (!char.IsControl(e.KeyChar))
            {
                if (noRoomForNewChar || settings[baseNumberIndex].PadLeft)
                {
                    // If nothing is selected to replace, the key becomes '\0' so no digit is
                    // added. This always applies in PadLeft mode, and otherwise once numerals
                    // digits are present; typing over a selection is still allowed.
                    if (txtNumber.SelectionLength <= 0)
                    {
                        e.KeyChar = '\0';
                    }
                }
            }

            // Raises this control's own KeyPress with the same arguments, so handlers on the
            // editor see keys typed into the inner text box.
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Value change dur to arrow, page up and down.
        /// </summary>
        private void txtNumber_KeyDown(object sender, KeyEventArgs e)
        {
            // ReadOnly also disables stepping with the arrow and page keys.
            if (!ReadOnly)
            {
                //Modify the value for comfortable interraction.
                if (e.KeyCode == Keys.Up)
                {
                    // Up and Down are checked before the modifiers, so Ctrl+Up steps like Up. The
                    // defaults are step 1 and bigStep 10.
                    if (take(step))
                    {
                        // Handled stops the TextBox from also acting on the key.
                        e.Handled = true;
                    }
                }
                else if (e.KeyCode == Keys.Down)
                {
                    if (take(step * -1))
                    {
                        e.Handled = true;
                    }
                }
                else if (e.Modifiers == Keys.Control)
                {
                    // Prior and Next are PageUp and PageDown; with Ctrl alone they jump to the
                    // bounds. The modifier test is exact, so Ctrl+Shift+PageUp takes the bigStep
                    // branch instead.
                    if (e.KeyCode == Keys.Prior)
                    {
                        Value = maximum;
                        e.Handled = true;
                    }
                    if (e.KeyCode == Keys.Next)
                    {
                        Value = minimum;
                        e.Handled = true;
                    }
                }
                else if (e.KeyCode == Keys.Prior)
                {
                    if (take(bigStep))
                    {
                        e.Handled = true;
                    }
                }
                else if (e.KeyCode == Keys.Next)
                {
                    if (take(bigStep * -1))
                    {
                        e.Handled = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Insure text is well formed then give to number the value.
        /// </summary>
        private void txtNumber_Validating(object sender, CancelEventArgs e)
        {
            long res;
            string buffer = txtNumber.Text;

            //Removing Strings for parsing to real value.
            if (settings[baseNumberIndex].DisplayPrefix)
            {
                // Prefix and suffix are removed before parsing because none of the parsers below
                // accept them; HexNumber parsing does not accept "0x".
                if (buffer.StartsWith(settings[baseNumberIndex].Prefix))
                {
                    buffer = buffer.Replace(settings[baseNumberIndex].Prefix, "");
                }
            }
            if (settings[baseNumberIndex].DisplaySuffix && settings[baseNumberIndex].Suffix != null)
            {
                if (buffer.EndsWith(settings[baseNumberIndex].Suffix))
                {
                    buffer = buffer.Substring(0, buffer.Length - settings[baseNumberIndex].Suffix.Length);
                }
            }

            // Text with no digits puts the control in the empty state. number is set to minimum so
            // Value stays in range, and ValueChanged is raised only on the change into that state.
            if (string.IsNullOrEmpty(buffer))
            {
                if (!empty)
                {
                    empty = true;
                    number = minimum; //To keep value in the range.
                    if (ValueChangedHandler != null)
                    {
                        ValueChangedHandler(this, new EventArgs());
                    }
                }
            }
            else
            {
                //For each base, check well formdness,
                switch (baseNumber)
                {
                    case BaseNumber.Binary:
                        if (tryParseBinary(buffer, out res)) //Well formdness
                        {
                            // Value clamps the parsed number into range and raises ValueChanged
                            // only if it changed.
                            Value = res; //Value is checked inside
                        }
                        else
                        {
                            // Cancelling Validating keeps focus in the control until the text
                            // parses, and number keeps its previous value.
                            e.Cancel = true; //Refuse changing
                        }
                        break;
                    case BaseNumber.Octet:
                        if (tryParseOctet(buffer, out res))
                        {
                            Value = res;
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                        break;
                    case BaseNumber.Decimal:
                        // This parses with the current culture and the default integer style, so
                        // surrounding spaces and a leading sign are accepted. A negative result is
                        // clamped to Minimum by Value.
                        if (long.TryParse(buffer, out res)) 
                        {
                            Value = res;
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                        break;
                    case BaseNumber.Hexadecimal:
                        if (long.TryParse(buffer, System.Globalization.NumberStyles.HexNumber,
                            CultureInfo.CurrentCulture.NumberFormat, out res))
                        {
                            Value = res;
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                        break;
                    default:
                        break;
                }
            }

            //Shenanigans to display prefix all the time even when no good prefix was set before.
            //NOTE: won't send ValueChanged event since Value will not change
            if (!updating && settings[baseNumberIndex].DisplayPrefix)
            {
                // Rebuilding the text here restores a prefix the user deleted. It is skipped while
                // updating because the TextChanged path calls updateText itself right after.
                if ((string.IsNullOrEmpty(txtNumber.Text) && empty) ||
                        !txtNumber.Text.StartsWith(settings[baseNumberIndex].Prefix))
                {
                    updateText();
                }
            }

            //Insure any validating will consider validation code below.
            validated = true;
        }

        /// <summary>
        /// Try to parse the text to a binary number by handling exceptions from Convert.ToInt64.
        /// </summary>
        private static bool tryParseBinary(string value, out long result)
        {
            // Any exception from Convert.ToInt64, such as a digit other than 0 or 1 or more than
            // 64 binary digits, makes this return false with result 0.
            result = 0;
            bool worked = true;
            try
            {
                result = Convert.ToInt64(value, 2);
            }
            catch (Exception)
            {
                worked = false;
            }
            return worked;
        }

        /// <summary>
        /// Try to parse the text to a octal number by handling exceptions from Convert.ToInt64.
        /// </summary>
        private static bool tryParseOctet(string value, out long result)
        {
            // Same rule as tryParseBinary, for base 8 digits.
            result = 0;
            bool worked = true;
            try
            {
                result = Convert.ToInt64(value, 8);
            }
            catch (Exception)
            {
                worked = false;
            }
            return worked;
        }

        /// <summary>
        /// Insure validation code will be fired when value is needed.
        /// Only used for PadLeft base number, only works for padLeft character == '0'
        /// </summary>
        private void txtNumber_TextChanged(object sender, EventArgs e)
        {
            // Any edit marks the text unparsed, so take parses it before stepping.
            validated = false;

            //Shenanigans to avoid worsening Left Padded base number.
            //If 0 and insert 1 -> become 10 -> shenanigans to reforce with 1...
            if (!updating && settings[baseNumberIndex].PadLeft)
            {
                // In PadLeft mode every edit is parsed and redrawn at once, keeping the fixed
                // width. For example, decimal with Maximum 100 shows "000"; overwriting the last
                // character with 5 gives "005", which parses as 5 and is shown again as "005".
                // Text that does not parse is replaced by the last valid value. updating stops
                // recursion, since updateText sets Text and raises TextChanged again.
                updating = true;
                txtNumber_Validating(this, new CancelEventArgs());
                updateText();
                updating = false;
            }
        }

        /// <summary>
        /// Load Options list in select combo box.
        /// </summary>
        private void loadComboBaseOption()
        {
            // Clearing first keeps a second call from duplicating the entries.
            cbBase.Items.Clear();
            cbBase.Items.AddRange(Options);
        }

        /// <summary>
        /// Change the base when combo changes.
        /// </summary>
        private void cbBase_SelectedIndexChanged(object sender, EventArgs e)
        {
            // These indexes follow the order of Options.
            switch (cbBase.SelectedIndex)
            {
                case 0:
                    Base = BaseNumber.Binary;
                    break;
                case 1:
                    Base = BaseNumber.Octet;
                    break;
                case 2:
                    Base = BaseNumber.Decimal;
                    break;
                case 3:
                    Base = BaseNumber.Hexadecimal;
                    break;
                default:
                    break;
            }
        }
    }
}
