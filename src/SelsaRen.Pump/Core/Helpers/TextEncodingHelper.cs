/*
 * Binds a DevExpress LookUpEdit to a fixed list of six text encodings and converts between the
 * editor's value, the TextEncoding enum and System.Text.Encoding. FillEncodingComboBox must run
 * before SetEncoding, because it builds the shared static list that SetEncoding searches; each
 * fill rebuilds that list. GetSelectedEncoding maps the editor's value by its text form, and the
 * two conversion methods turn an enum value into a framework encoding.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Properties;

namespace SelsaRen.Pump.Core.Helpers
{
    internal static class TextEncodingHelper
    {
        /// <summary>
        /// Shared by every editor filled through this class; each fill replaces it, and SetEncoding
        /// reads whichever list was built last.
        /// </summary>
        private static List<ComboBoxItem<SelsaRen.Pump.Engine.Configuration.TextEncoding>> encodings;

        public static void FillEncodingComboBox(LookUpEdit comboBox)
        {
            encodings = new List<ComboBoxItem<SelsaRen.Pump.Engine.Configuration.TextEncoding>>()
            {
                new ComboBoxItem<SelsaRen.Pump.Engine.Configuration.TextEncoding>()
                    {Value = SelsaRen.Pump.Engine.Configuration.TextEncoding.Unicode, Text = "Unicode"},
                new ComboBoxItem<SelsaRen.Pump.Engine.Configuration.TextEncoding>()
                    {Value = SelsaRen.Pump.Engine.Configuration.TextEncoding.ASCII, Text = "ASCII"},
                new ComboBoxItem<SelsaRen.Pump.Engine.Configuration.TextEncoding>()
                    {Value = SelsaRen.Pump.Engine.Configuration.TextEncoding.Utf7, Text = "Utf7"},
                new ComboBoxItem<SelsaRen.Pump.Engine.Configuration.TextEncoding>()
                    {Value = SelsaRen.Pump.Engine.Configuration.TextEncoding.Utf8, Text = "Utf8"},
                new ComboBoxItem<SelsaRen.Pump.Engine.Configuration.TextEncoding>()
                    {Value = SelsaRen.Pump.Engine.Configuration.TextEncoding.Utf32, Text = "Utf32"},
                new ComboBoxItem<SelsaRen.Pump.Engine.Configuration.TextEncoding>()
                    {Value = SelsaRen.Pump.Engine.Configuration.TextEncoding.Default, Text = "Default"}
            };

            comboBox.Properties.Columns.Clear();
            // Only the Text column shows in the drop-down, while ValueMember makes EditValue hold
            // the enum value itself rather than its label.
            comboBox.Properties.Columns.Add(new LookUpColumnInfo("Text"));
            comboBox.Properties.DisplayMember = "Text";
            comboBox.Properties.ValueMember = "Value";
            comboBox.Properties.DataSource = encodings;
        }

        public static SelsaRen.Pump.Engine.Configuration.TextEncoding GetSelectedEncoding(LookUpEdit comboBox)
        {
            // Matching is on EditValue's text, which for an enum value is its member name, so
            // TextEncoding.Utf8 gives "Utf8"; Equals here is ordinal and case-sensitive. EditValue
            // must be set, since ToString on null throws. Text that matches none of these falls
            // through to Default.
            if (comboBox.EditValue.ToString().Equals("ASCII"))
            {
                return SelsaRen.Pump.Engine.Configuration.TextEncoding.ASCII;
            }
            else if (comboBox.EditValue.ToString().Equals("Default"))
            {
                return SelsaRen.Pump.Engine.Configuration.TextEncoding.Default;
            }
            else if (comboBox.EditValue.ToString().Equals("Unicode"))
            {
                return SelsaRen.Pump.Engine.Configuration.TextEncoding.Unicode;
            }
            else if (comboBox.EditValue.ToString().Equals("Utf32"))
            {
                return SelsaRen.Pump.Engine.Configuration.TextEncoding.Utf32;
            }
            else if (comboBox.EditValue.ToString().Equals("Utf7"))
            {
                return SelsaRen.Pump.Engine.Configuration.TextEncoding.Utf7;
            }
            else if (comboBox.EditValue.ToString().Equals("Utf8"))
            {
                return SelsaRen.Pump.Engine.Configuration.TextEncoding.Utf8;
            }
            return SelsaRen.Pump.Engine.Configuration.TextEncoding.Default;
        }

        /// <summary>
        /// Converts the editor's current choice to a framework encoding; unlike
        /// TextEncodingToEncoding, it throws for an enum value it does not list instead of falling
        /// back to Encoding.Default.
        /// </summary>
        public static System.Text.Encoding GetSelectedSystemEncoding(LookUpEdit comboBox)
        {
            switch (GetSelectedEncoding(comboBox))
            {
                case SelsaRen.Pump.Engine.Configuration.TextEncoding.ASCII:
                    return System.Text.Encoding.ASCII;
                case SelsaRen.Pump.Engine.Configuration.TextEncoding.Default:
                    return System.Text.Encoding.Default;
                case SelsaRen.Pump.Engine.Configuration.TextEncoding.Unicode:
                    return System.Text.Encoding.Unicode;
                case SelsaRen.Pump.Engine.Configuration.TextEncoding.Utf32:
                    return System.Text.Encoding.UTF32;
                case SelsaRen.Pump.Engine.Configuration.TextEncoding.Utf7:
                    return System.Text.Encoding.UTF7;
                case SelsaRen.Pump.Engine.Configuration.TextEncoding.Utf8:
                    return System.Text.Encoding.UTF8;
                default:
                    throw new InvalidOperationException(GuiStrings.UnsupportedEncoding);
            }
        }

        /// <summary>
        /// Looks the item up by its display text, such as "Utf8", and selects its enum value;
        /// unknown text leaves the editor unchanged, and calling this before any fill throws
        /// because the list is still null.
        /// </summary>
        public static void SetEncoding(LookUpEdit comboBox, string text)
        {
            foreach (var encoding in encodings)
            {
                if (encoding.Text == text)
                {
                    comboBox.EditValue = encoding.Value;
                    GetSelectedEncoding(comboBox);
                    return;
                }
            }
        }

        /// <summary>
        /// Extension method on the enum, so a stored setting converts with
        /// value.TextEncodingToEncoding(); Default and any unlisted value both give
        /// Encoding.Default.
        /// </summary>
        public static System.Text.Encoding TextEncodingToEncoding(this SelsaRen.Pump.Engine.Configuration.TextEncoding encoding)
        {
            switch (encoding)
            {
                case SelsaRen.Pump.Engine.Configuration.TextEncoding.ASCII:
                    return System.Text.Encoding.ASCII;
                case SelsaRen.Pump.Engine.Configuration.TextEncoding.Unicode:
                    return System.Text.Encoding.Unicode;
                case SelsaRen.Pump.Engine.Configuration.TextEncoding.Utf32:
                    return System.Text.Encoding.UTF32;
                case SelsaRen.Pump.Engine.Configuration.TextEncoding.Utf7:
                    return System.Text.Encoding.UTF7;
                case SelsaRen.Pump.Engine.Configuration.TextEncoding.Utf8:
                    return System.Text.Encoding.UTF8;
                default:
                    return System.Text.Encoding.Default;
            }
        }
    }
}
