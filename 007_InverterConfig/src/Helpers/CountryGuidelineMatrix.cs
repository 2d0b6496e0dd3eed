/*
 * Builds, once per process, a lookup from integer standard codes to the CountrySettings values
 * that may be changed under each code. The static constructor fills ActiveSettings with 72 keys
 * before its first use, and each key gets its own new list, so no two codes share a list instance.
 * Every non-empty list begins with MaximumPowerTime and DefaultLanguage, and all but four of the
 * non-empty lists also hold RampOff. Key 999 maps to an empty list. The dictionary is exposed as a
 * public field, so reads go straight to it with no accessor logic.
 */
using System.Collections.Generic;
using Business.Enums;

namespace InverterConfig.Helpers
{
	/// <summary>
	/// Has no instance members; its only state is the dictionary that the static constructor fills.
	/// </summary>
	public static class CountryGuidelineMatrix
	{
		/// <summary>
		/// Este diccionario contiene por codigo de estandar qué parametros pueden cambiar
		/// </summary>
		public static Dictionary<int, List<CountrySettings>> ActiveSettings;
		/// <summary>
		/// The runtime runs this once, before the first access to ActiveSettings. If it throws, for
		/// example because Add meets a key that is already present, the failure surfaces as
		/// TypeInitializationException and the type stays unusable for the rest of the process.
		/// </summary>
		static CountryGuidelineMatrix()
		{
			// Keys are added in no numeric order, and lookups do not depend on that order. Codes
			// such as 0, 26, 41, 50 or 73 are never added, so the indexer throws
			// KeyNotFoundException for them while TryGetValue returns false.
			ActiveSettings = new Dictionary<int, List<CountrySettings>>();
			// Each block below assigns this variable a fresh List before adding to it, which keeps
			// the dictionary values independent. Adding to the previous list instead would
			// silently change the settings of codes already inserted.
			List<CountrySettings> valueSettings;

			valueSettings = new List<CountrySettings>();
			// Code 999 is present, so ContainsKey returns true, yet its list is empty, so a
			// Contains check for any setting returns false.
			ActiveSettings.Add(999,
			                   valueSettings);
			// Code 4 gets MaximumPowerTime, DefaultLanguage and RampOff. This three-item set is
			// the most common one, shared by 35 of the 72 codes.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(4,
			                   valueSettings);
			// Code 23 adds RampOn before RampOff. This four-item set is the second most common,
			// used by 22 codes.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(23,
			                   valueSettings);
			// Code 5 extends the four-item set with Voltage and DynamicU; codes 43, 1 and 3 get
			// the same six items.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			valueSettings.Add(CountrySettings.Voltage);
			valueSettings.Add(CountrySettings.DynamicU);
			ActiveSettings.Add(5,
			                   valueSettings);
			// Code 53 uses the four-item set, so both RampOn and RampOff are changeable.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(53,
			                   valueSettings);
			// Code 20 uses the four-item set, the same as 53.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(20,
			                   valueSettings);
			// Code 72 uses the three-item set, which has no RampOn, so a Contains check for RampOn
			// returns false here.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(72,
			                   valueSettings);
			// Code 64 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(64,
			                   valueSettings);
			// Code 65 uses the three-item set, the same as 64.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(65,
			                   valueSettings);
			// Code 7 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(7,
			                   valueSettings);
			// Code 51 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(51,
			                   valueSettings);
			// Code 33 is the only code whose list adds VoltageRange without also holding Voltage
			// or DynamicU; codes 107 and 108 have VoltageRange together with both.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			valueSettings.Add(CountrySettings.VoltageRange);
			ActiveSettings.Add(33,
			                   valueSettings);
			// Code 6 uses the four-item set with both ramps.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(6,
			                   valueSettings);
			// Code 43 gets the same six items as code 5, in the same order.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			valueSettings.Add(CountrySettings.Voltage);
			valueSettings.Add(CountrySettings.DynamicU);
			ActiveSettings.Add(43,
			                   valueSettings);
			// Code 66 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(66,
			                   valueSettings);
			// Code 44 uses the four-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(44,
			                   valueSettings);
			// Code 10 uses the four-item set, the same as 44.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(10,
			                   valueSettings);
			// Code 39 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(39,
			                   valueSettings);
			// Code 40 uses the four-item set, so it differs from the neighbouring 39 only by
			// RampOn.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(40,
			                   valueSettings);
			// Code 58 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(58,
			                   valueSettings);
			// Code 59 uses the four-item set, so, as with 39 and 40, it differs from 58 only by
			// RampOn.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(59,
			                   valueSettings);
			// Code 1 gets the six-item set with Voltage and DynamicU, like 5 and 43.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			valueSettings.Add(CountrySettings.Voltage);
			valueSettings.Add(CountrySettings.DynamicU);
			ActiveSettings.Add(1,
			                   valueSettings);
			// Code 2 is one of the four non-empty lists without RampOff. It keeps RampOn and adds
			// Frequency, Voltage and TrippingCurve, giving six entries.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.Frequency);
			valueSettings.Add(CountrySettings.Voltage);
			valueSettings.Add(CountrySettings.TrippingCurve);
			ActiveSettings.Add(2,
			                   valueSettings);
			// Code 3 gets the six-item set with Voltage and DynamicU.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			valueSettings.Add(CountrySettings.Voltage);
			valueSettings.Add(CountrySettings.DynamicU);
			ActiveSettings.Add(3,
			                   valueSettings);
			// Code 11 uses the four-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(11,
			                   valueSettings);
			// Code 12 uses the four-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(12,
			                   valueSettings);
			// Code 31 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(31,
			                   valueSettings);
			// Code 34 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(34,
			                   valueSettings);
			// Code 13 uses the four-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(13,
			                   valueSettings);
			// Code 14 allows only the two settings that every non-empty list starts with. Code 15
			// is the only other code with this two-item list.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			ActiveSettings.Add(14,
			                   valueSettings);
			// Code 47 has eleven entries, which ties with 48 for the largest list. Only 47 and 48
			// hold LVRT together with both ramps.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.Frequency);
			valueSettings.Add(CountrySettings.RampOff);
			valueSettings.Add(CountrySettings.Voltage);
			valueSettings.Add(CountrySettings.DynamicU);
			valueSettings.Add(CountrySettings.LVRT);
			valueSettings.Add(CountrySettings.FrequencyRange);
			valueSettings.Add(CountrySettings.TrippingCurve);
			valueSettings.Add(CountrySettings.Power);
			ActiveSettings.Add(47,
			                   valueSettings);
			// Code 48 matches code 47 in content and order, but it is a separate list instance, so
			// changing one leaves the other intact.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.Frequency);
			valueSettings.Add(CountrySettings.RampOff);
			valueSettings.Add(CountrySettings.Voltage);
			valueSettings.Add(CountrySettings.DynamicU);
			valueSettings.Add(CountrySettings.LVRT);
			valueSettings.Add(CountrySettings.FrequencyRange);
			valueSettings.Add(CountrySettings.TrippingCurve);
			valueSettings.Add(CountrySettings.Power);
			ActiveSettings.Add(48,
			                   valueSettings);
			// Code 49 takes the set of code 47, drops RampOn and RampOff and adds Relay, giving
			// ten entries.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.Frequency);
			valueSettings.Add(CountrySettings.Voltage);
			valueSettings.Add(CountrySettings.DynamicU);
			valueSettings.Add(CountrySettings.LVRT);
			valueSettings.Add(CountrySettings.FrequencyRange);
			valueSettings.Add(CountrySettings.TrippingCurve);
			valueSettings.Add(CountrySettings.Power);
			valueSettings.Add(CountrySettings.Relay);
			ActiveSettings.Add(49,
			                   valueSettings);
			// Code 15 gets the same two-item list as code 14.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			ActiveSettings.Add(15,
			                   valueSettings);
			// Code 107 is the three-item set plus Voltage, DynamicU, Relay and VoltageRange, seven
			// entries in all; code 108 repeats it. Relay otherwise appears only for code 49.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			valueSettings.Add(CountrySettings.Voltage);
			valueSettings.Add(CountrySettings.DynamicU);
			valueSettings.Add(CountrySettings.Relay);
			valueSettings.Add(CountrySettings.VoltageRange);
			ActiveSettings.Add(107,
			                   valueSettings);
			// Code 108 has the same seven entries as code 107, in a separate list.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			valueSettings.Add(CountrySettings.Voltage);
			valueSettings.Add(CountrySettings.DynamicU);
			valueSettings.Add(CountrySettings.Relay);
			valueSettings.Add(CountrySettings.VoltageRange);
			ActiveSettings.Add(108,
			                   valueSettings);
			// Code 45 uses the four-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(45,
			                   valueSettings);
			// Code 46 uses the four-item set, the same as 45.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(46,
			                   valueSettings);
			// Code 21 uses the four-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(21,
			                   valueSettings);
			// Codes 62, 63, 69, 55, 22, 68 and 42 are added one after another, and all get the
			// three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(62,
			                   valueSettings);
			// Code 63 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(63,
			                   valueSettings);
			// Code 69 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(69,
			                   valueSettings);
			// Code 55 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(55,
			                   valueSettings);
			// Code 22 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(22,
			                   valueSettings);
			// Code 68 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(68,
			                   valueSettings);
			// Code 42 closes that run of three-item sets.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(42,
			                   valueSettings);
			// Code 54 uses the four-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(54,
			                   valueSettings);
			// Code 17 uses the four-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(17,
			                   valueSettings);
			// Code 24 is code 2's set plus RampOff, inserted between Frequency and Voltage. List
			// order does not affect Contains checks, but it does change enumeration order.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.Frequency);
			valueSettings.Add(CountrySettings.RampOff);
			valueSettings.Add(CountrySettings.Voltage);
			valueSettings.Add(CountrySettings.TrippingCurve);
			ActiveSettings.Add(24,
			                   valueSettings);
			// Code 35 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(35,
			                   valueSettings);
			// Code 52 uses the four-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(52,
			                   valueSettings);
			// Code 60 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(60,
			                   valueSettings);
			// Code 61 uses the three-item set, the same as 60.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(61,
			                   valueSettings);
			// Code 25 uses the four-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(25,
			                   valueSettings);
			// Code 18 uses the four-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(18,
			                   valueSettings);
			// Codes 57, 16, 8, 56, 9, 67 and 27 are added in a run, and all get the three-item
			// set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(57,
			                   valueSettings);
			// Code 16 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(16,
			                   valueSettings);
			// Code 8 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(8,
			                   valueSettings);
			// Code 56 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(56,
			                   valueSettings);
			// Code 9 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(9,
			                   valueSettings);
			// Code 67 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(67,
			                   valueSettings);
			// Code 27 uses the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(27,
			                   valueSettings);
			// Code 28 uses the four-item set, although its neighbours 27 and 36 use the three-item
			// set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(28,
			                   valueSettings);
			// Codes 36, 37 and 38 all use the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(36,
			                   valueSettings);
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(37,
			                   valueSettings);
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(38,
			                   valueSettings);
			// Code 30 uses the four-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(30,
			                   valueSettings);
			// Code 29 uses the four-item set, the same as 30.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOn);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(29,
			                   valueSettings);
			// Codes 71, 32, 19 and 70 all use the three-item set.
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(71,
			                   valueSettings);
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(32,
			                   valueSettings);
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			ActiveSettings.Add(19,
			                   valueSettings);
			valueSettings = new List<CountrySettings>();
			valueSettings.Add(CountrySettings.MaximumPowerTime);
			valueSettings.Add(CountrySettings.DefaultLanguage);
			valueSettings.Add(CountrySettings.RampOff);
			// This is the last insertion, so the dictionary ends with 72 codes, from 1 to 108 plus
			// 999.
			ActiveSettings.Add(70,
			                   valueSettings);
		}
	}
}
