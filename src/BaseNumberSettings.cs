using System;
using System.ComponentModel;

namespace NumberEditors
{
    /// <summary>
    /// Settings for a particular base of display. This class is used to configure each parts of
    /// the MultipleBaseNumberEditor control (ConfigBinary, ConfigOctal, ConfigDecimal, ConfigHexadecimal).
    /// </summary>
    [DesignTimeVisible(false)]
    public class BaseNumberSettings : Component
    {
        /// <summary>
        /// The prefix of the number. Is nothing for a number base that has no prefix in real use. 
        /// </summary>
        private string prefix;

        /// <summary>
        /// Display the prefix or not, For a number base that never use the prefix, this is disabled and cannot be enabled.
        /// </summary>
        private bool displayPrefix;

        /// <summary>
        /// The suffix of the number. Is nothing for a number base that has no suffix in real use. 
        /// </summary>
        private string suffix;

        /// <summary>
        /// Display the suffix or not.
        /// </summary>
        private bool displaySuffix;

        /// <summary>
        /// Pad left the number or not.
        /// </summary>
        private bool padLeft;

        /// <summary>
        /// The base value.
        /// </summary>
        private int value;

        /// <summary>
        /// The number of available digits (char) of the number in its base.
        /// </summary>
        internal int numerals;

        /// <summary>
        /// The allowed digits that can be piped in the text control when the number is in this base.
        /// </summary>
        internal char[] allowedDigits;


        /// <summary>
        /// Creates a new instance of BaseNumberSetting. Use Decimal base number by default.
        /// </summary>
        public BaseNumberSettings()
        {
            //Use decimal by default
            initialize(10, MultipleBaseNumberEditor.decimalDigits, "", "");
        }

        /// <summary>
        /// Creates a new instance of BaseNumberSetting with no prefix or suffix.
        /// </summary>
        /// <param name="value">A valid base (2 to 36).</param>
        /// <param name="allowedDigits">An array of all allowed digits.</param>
        public BaseNumberSettings(int value, char[] allowedDigits)
        {
            // The editor later passes Value to Convert.ToString and Convert.ToInt64, which support
            // only bases 2, 8, 10 and 16 there.
            initialize(value, allowedDigits, "", "");
        }

        /// <summary>
        /// Creates a new instance of BaseNumberSetting.
        /// </summary>
        /// <param name="value">A valid base (2 to 36).</param>
        /// <param name="allowedDigits">An array of all allowed digits.</param>
        /// <param name="prefix">The number prefix (like "0x").</param>
        /// <param name="suffix">The number suffix (like "b").</param>
        public BaseNumberSettings(int value, char[] allowedDigits, string prefix, string suffix)
        {
            // Prefix and suffix are stored as given; with a null or empty prefix, DisplayPrefix
            // can never be enabled.
            initialize(value, allowedDigits, prefix, suffix);
        }


        /// <summary>
        /// Raised only by the DisplayPrefix, DisplaySuffix and PadLeft setters, and only on an
        /// actual change. Setting Prefix or Suffix raises nothing, so the editor does not redraw
        /// for them.
        /// </summary>
        PropertyChangedEventHandler PropertyChangedHandler;
        /// <summary>
        /// Occurs when a property change, which configuration mostly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedHandler += value;
            }
            remove
            {
                PropertyChangedHandler -= value;
            }
        }

        /// <summary>
        /// Gets the prefix used by the number in this base when DisplayPrefix is true.
        /// </summary>
        [Browsable(false),
        Description("Gets the prefix used by this base number when DisplayPrefix is true.")]
        public string Prefix { get { return prefix; } internal set { prefix = value; } }

        /// <summary>
        /// Gets or sets if the Prefix is displayed in the text control.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets if the prefix should be displayed. Is alway false if there is no preffix."),
        DefaultValue(false),
        Browsable(true)]
        public bool DisplayPrefix
        {
            get
            {
                return displayPrefix;
            }
            set
            {
                if (displayPrefix != value)
                {
                    // A request is ignored, without raising PropertyChanged, when there is no
                    // prefix, so in the editor only hexadecimal can show one.
                    if (!string.IsNullOrEmpty(prefix))
                    {
                        displayPrefix = value;
                        if (PropertyChangedHandler != null)
                        {
                            PropertyChangedHandler(this, new PropertyChangedEventArgs("DisplayPrefix"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the suffix used by the number in this base when DisplayPrefix is true.
        /// </summary>
        [Browsable(false),
        Description("Gets the sufix used by this base number when DisplayPrefix is true.")]
        public string Suffix { get { return suffix; } internal set { suffix = value; } }

        /// <summary>
        /// Gets or sets if the Suffix is displayed in the text control.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets if the prefix should be displayed."),
        DefaultValue(false),
        Browsable(true)]
        public bool DisplaySuffix
        {
            get
            {
                return displaySuffix;
            }
            set
            {
                if (displaySuffix != value)
                {
                    // Unlike DisplayPrefix, this accepts the change even when the suffix is empty;
                    // the hexadecimal suffix is empty, so showing it adds no characters.
                    displaySuffix = value;
                    if (PropertyChangedHandler != null)
                    {
                        PropertyChangedHandler(this, new PropertyChangedEventArgs("DisplaySuffix"));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or Sets if the value is left padded with a character.
        /// </summary>
        [Category("Appearance"),
        Description("Tells how to display the number with padding left character or not."),
        Browsable(true)]
        public bool PadLeft {
            get
            {
                return padLeft;
            }
            set
            {
                if (padLeft != value)
                {
                    // Changing PadLeft on the active base makes the editor redraw the text and
                    // switch its key handling to overwrite mode.
                    padLeft = value;
                    if (PropertyChangedHandler != null)
                    {
                        PropertyChangedHandler(this, new PropertyChangedEventArgs("PadLeft"));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the base value. Can be 2 to 36.
        /// </summary>
        [Browsable(false),
        Description("Gets the base value")]
        public int Value { get {return value;} }

        /// <summary>
        /// numerals is not set here; it stays 0 until the editor's Maximum setter computes it for
        /// this base.
        /// </summary>
        private void initialize(int value, char[] allowedDigits, string prefix, string suffix)
        {
            this.value = value;
            this.allowedDigits = allowedDigits;
            this.prefix = prefix;
            this.suffix = suffix;
        }
    }
}
