/*
 * Answers whether a numbered parameter should be shown for the device type currently selected. A
 * fixed table maps device type strings to lists of long parameter numbers. A caller first assigns
 * the shared DeviceType property, then calls GetIsVisible with a parameter number. The answer is
 * true only when the table has an entry for that exact type and that entry's list contains the
 * number. All state is static, so the table and the selected type are shared by every caller in
 * the application domain, and a type change made by one caller alters the answers every other
 * caller gets.
 */
namespace Business.Entities
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Static, so it has no instances and no constructor. The type initializer builds the table
    /// once, before the first member is used. The selected type lives in a static property instead
    /// of being passed to each call, so code that needs an answer for a different device must
    /// reassign DeviceType first.
    /// </summary>
    public static class DynamicParameterVisibilities
    {
        /// <summary>
        /// Each key is a device type string and each value is the list of parameter numbers visible
        /// for it; in the shown table every entry carries the same fourteen numbers, not in sorted
        /// order. The collection initializer calls Add for each pair, so a key written twice would
        /// throw when the type initializes and make the class unusable. Keys use the default
        /// ordinal, case-sensitive comparison, so "800R010" and "800R010-BE" are separate entries
        /// and a lowercase "802r010" finds no entry. The readonly modifier only stops the field
        /// being reassigned; the dictionary and its lists stay mutable.
        /// </summary>
        private static readonly IDictionary<string, IList<long>> relations = new Dictionary<string, IList<long>>
                                                                                 {
                                                                                     { "800R015", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "800R010", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "800R011", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "800R012", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "810R100", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "820R500", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "810B100", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802R010", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802R013", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802R016", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802R017", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802R020", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802S010", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802S013", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802S016", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802S017", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802S020", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "820R630", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "810R160", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "801S004", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "801S005", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "801S006", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "801R006", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "801R005", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "801R004", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "830R333", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "822R630", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "822R500", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "804R024", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802R008", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "804R020", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "804R016", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "804R012", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "800B010", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "800B16", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "800R010-BE", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802C010", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802C013", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802C017", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802C020", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "805R020", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "804S012", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "804S016", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "804S020", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "804S024", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "806R023", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802D010", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802D012", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802D017", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802D020", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802L010", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802L013", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802L017", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802L020", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802U008", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802U010", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802U013", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802U017", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "802U020", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "901R000", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "901S000", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "807R020", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "803R010", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "803R008", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "801R2K3", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "801R3K0", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "801R3K6", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "801R4K2", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "804C016", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "808R020", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "808R017", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "808R013", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "803C008", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "803C010", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "861R012", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "861R016", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "861R020", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "861R024", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "864R012", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "864R016", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "864R020", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "864R024", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "862R020", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "862R024", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "863R020", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } },
                                                                                     { "863R024", new List<long> { 1150L, 1156L, 1151L, 1152L, 1104L, 1105L, 1106L, 1121L, 1122L, 1167L, 1162L, 92L, 1191L, 1193L } }
                                                                                 };

        /// <summary>
        /// Returns the dictionary instance held in the field itself, not a copy. Adding a key,
        /// replacing a list or changing a list's contents through this property therefore changes
        /// what every later GetIsVisible call returns. GetIsVisible reads the table through this
        /// property rather than through the field.
        /// </summary>
        public static IDictionary<string, IList<long>> Relations
        {
            // There is no setter, so callers can change the table's contents but cannot replace
            // the table with a different dictionary.
            get
            {
                // Every read returns the one instance created by the static initializer, so a
                // reference obtained earlier stays in step with any later change made through
                // another reference.
                return relations;
            }
        }

        /// <summary>
        /// Holds the device type used as the lookup key by GetIsVisible. As an auto-property with
        /// no initializer it starts as null. It must be set to a non-null value before GetIsVisible
        /// is called, because Dictionary.TryGetValue throws ArgumentNullException for a null key.
        /// Any value that is not a key of the table makes every visibility query return false until
        /// it is changed. Since it is static, the last assignment from any caller wins.
        /// </summary>
        public static string DeviceType { get; set; }

        /// <summary>
        /// Looks up the list for the current DeviceType and reports whether it contains pnu. It
        /// returns false at the first check that fails: no entry for the type, a null list, or the
        /// number absent from the list. For example, with DeviceType "802R010", pnu 1104 is in that
        /// entry's list and the method returns true, while pnu 1103 is not and it returns false.
        /// With DeviceType "802r010" there is no entry, and it returns false for every pnu.
        /// </summary>
        public static bool GetIsVisible(long pnu, ushort index)
        {
            // Receives the entry's list when the lookup succeeds and is set to null when it fails.
            IList<long> deviceRelations;
            // TryGetValue does a single hashed lookup and does not throw for a missing key, only
            // for a null one. An unset DeviceType therefore raises an exception here instead of
            // producing false.
            if (!Relations.TryGetValue(DeviceType, out deviceRelations))
            {
                // A device type absent from the table has no visible parameters at all, rather
                // than all of them.
                return false;
            }

            // The shown initializer never stores a null list, but an entry can be set to null
            // through the Relations property. That case is treated like a missing type instead of
            // failing on the Contains call below.
            if (deviceRelations == null)
            {
                // A null list therefore hides every parameter for that device type.
                return false;
            }

            // List<long>.Contains compares elements in order until it finds an equal value, so the
            // cost grows with the list length; for the shown entries that is at most fourteen
            // comparisons. Matching is exact on the long value: 1104, 1105 and 1106 are visible,
            // while 1103 and 1107 are not.
            if (!deviceRelations.Contains(pnu))
            {
                // The device type is known, but this parameter number is not listed for it, so the
                // parameter is hidden.
                return false;
            }

            // Reached only when the type has a non-null list that contains pnu.
            return true;
        }

        /// <summary>
        /// Convenience overload for callers that have no index. It forwards to the two-argument
        /// overload with index 0, so its result follows the same checks and the same DeviceType
        /// rules, including the exception when DeviceType is null.
        /// </summary>
        public static bool GetIsVisible(long pnu)
        {
            // Two arguments select the (long, ushort) overload, so this call does not recurse into
            // itself. The int literal 0x00 converts implicitly to ushort because the constant is
            // in range.
            return GetIsVisible(pnu, 0x00);
        }
    }
}
