using System;

namespace NumberEditors
{
    /// <summary>
    /// Available number bases.
    /// </summary>
    public enum BaseNumber
    {
        /// <summary>
        /// Binary, base 2.
        /// </summary>
        Binary, 
        /// <summary>
        /// Octet, base 8.
        /// </summary>
        Octet,
        /// <summary>
        /// Decimal, base 10.
        /// </summary>
        Decimal, 
        /// <summary>
        /// Hexadecimal, base 16.
        /// </summary>
        Hexadecimal
    }

    /// <summary>
    /// Available styles to choose bases.
    /// </summary>
    public enum BaseChooserStyle
    {
        /// <summary>
        /// Displayed as a button.
        /// </summary>
        Button, 
        /// <summary>
        /// Displayed as a combo.
        /// </summary>
        Combo
    }

    /// <summary>
    /// Its values name the four combinations of showing a prefix and a suffix: neither, only one of
    /// them, or both.
    /// </summary>
    public enum NumberDisplayMode
    {
        None,
        Prefix,
        Sufix,
        Both
    }
}
