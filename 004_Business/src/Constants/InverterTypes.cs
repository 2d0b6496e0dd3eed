/*
 * Maps inverter type codes to the model names shown for them, held in one static dictionary that
 * is built once, when the class is first used, and then read through a property. The keys are all
 * distinct, but many share a display name: 800R010, 802R010 and 803R010 all give REFUsol 010K. So
 * the map cannot be inverted to recover a single code from a name. A lookup is an exact,
 * case-sensitive match on the whole code string, including suffixed codes such as 800R010-BE.
 */
using System;
using System.Collections.Generic;

namespace Business.Constants
{
    /// <summary>
    /// Static-only holder with nothing to construct, so every caller sees the same table.
    /// </summary>
    public static class InverterTypes
    {
        /// <summary>
        /// Hands out the backing dictionary itself rather than a copy, so any Add or Remove made
        /// through it is seen by every other reader for the rest of the process. The indexer throws
        /// KeyNotFoundException for a code that is not listed, while TryGetValue or ContainsKey let
        /// the caller handle an unknown code without an exception.
        /// </summary>
        public static IDictionary<string, string> InverterTypesDictionary
        {
            // Nothing is created lazily here; the static initializer has already assigned the
            // field before this getter can run.
            get { return inverterTypesDictionary; }
        }

        /// <summary>
        /// The collection initializer calls Add for each pair, so a repeated key would throw
        /// ArgumentException during type initialization, and every later use of the class would
        /// then fail with TypeInitializationException. Most codes are three digits, one letter and
        /// three characters, but 800B16 and 800R010-BE break that pattern, so code that reads these
        /// keys must not assume a fixed length or layout.
        /// </summary>
        private static IDictionary<string, string> inverterTypesDictionary = new Dictionary<string, string> { 
            { "800R015", "REFUsol 015K" }, 
            { "800R010", "REFUsol 010K" }, 
            { "800R011", "REFUsol 011K" }, 
            { "800R012", "REFUsol 012K" }, 
            { "810R100", "REFUsol 100K" }, 
            { "820R500", "REFUsol 500K" },
            { "810B100", "REFUsol 100K" }, 
            { "802R010", "REFUsol 010K" }, 
            { "802R013", "REFUsol 013K" }, 
            { "802R016", "REFUsol 016K" }, 
            { "802R017", "REFUsol 017K" }, 
            { "802R020", "REFUsol 020K" }, 
            { "802S010", "SINVERT PVM10" }, 
            { "802S013", "SINVERT PVM13" }, 
            { "802S016", "SINVERT PVM16" }, 
            { "802S017", "SINVERT PVM17" }, 
            { "802S020", "SINVERT PVM20" }, 
            { "820R630", "REFUsol 630K" }, 
            { "810R160", "REFUsol 160K" }, 
            { "801S004", "REFUsol 004K" }, 
            { "801S005", "REFUsol 005K" }, 
            { "801S006", "REFUsol 006K" }, 
            { "801R006", "REFUsol 006K" }, 
            { "801R005", "REFUsol 005K" }, 
            { "801R004", "REFUsol 004K" },
            { "830R333", "REFUsol 333K" }, 
            { "822R630", "REFUsol 630K" },  
            { "822R500", "REFUsol 500K" },
            { "804R024", "REFUsol 024K-UL" },
            { "802R008", "REFUsol 008K" },
            { "804R020", "REFUsol 020K-UL" },
            { "804R016", "REFUsol 016K-UL" },
            { "804R012", "REFUsol 012K-UL" },
            { "800B010", "REFUsol 010k Belgium" }, 
            { "800B16", "Refusol 016k Qualevel" },
            { "800R010-BE", "REFUsol 010k Belgium" },
            { "802C010", "REFUsol 010K Concentrator" },
            { "802C013", "REFUsol 013k Concentrator" },
            { "802C017", "REFUsol 017k Concentrator" },
            { "802C020", "REFUsol 020k Concentrator" },
            { "805R020", "REFUsol 020k functionally grounded PV Array" },
            { "804S012", "SINVERT PVM12-UL" },
            { "804S016", "SINVERT PVM16-UL" },
            { "804S020", "SINVERT PVM20-UL" },
            { "804S024", "SINVERT PVM24-UL" },
            { "806R023", "REFUsol 023k 460V" },
            { "802D010", "Talvovel AKO Platinum 11000TL" },
            { "802D012", "Talvovel AKO Platinum 13000TL" },
            { "802D017", "Talvovel AKO Platinum 17000TL" },
            { "802D020", "Talvovel AKO Platinum 11000TL" },
            { "802L010", "L&S SolarVert LSRP-T010L" },
            { "802L013", "L&S SolarVert LSRP-T013L" },
            { "802L017", "L&S SolarVert LSRP-T017L" },
            { "802L020", "L&S SolarVert LSRP-T020L" },
            { "802U008", "TORTALIA IPE 8000SN 04" },
            { "802U010", "TORTALIA IPE 010 CN 04" },
            { "802U013", "TORTALIA IPE 013 CN 04" },
            { "802U017", "TORTALIA IPE 017 CN 04" },
            { "802U020", "TORTALIA IPE 020 CN 04" },
            { "901R000", "REFUsol Power Management Unit" },
            { "901S000", "Siemens Control Box" },
            { "807R020", "REFUsol 020k SCI" },
            { "803R010", "REFUsol 010K" },
            { "803R008", "REFUsol 008K" },
            { "801R2K3", "REFUsol 2,3K" },
            { "801R3K0", "REFUsol 3,0K" },
            { "801R3K6", "REFUsol 3,6K" },
            { "801R4K2", "REFUsol 4,2K" }, 
            { "804C016", "REFUsol 016K Concentrator" },
            { "808R020", "REFUsol 020K+" },
            { "808R017", "REFUsol 017K+" },
            { "808R013", "REFUsol 013K+" },
            { "803C008", "REFUsol 008K Concentrator" },
            { "803C010", "REFUsol 010K Concentrator" },
            { "861R012", "AE 3TL 012K-UL 1000V" },
            { "861R016", "AE 3TL 016K-UL 1000V" },
            { "861R020", "AE 3TL 020K-UL 1000V" },
            { "861R024", "AE 3TL 024K-UL 1000V" },
            { "862N024", "OMRON KP240N" },
            { "862R020", "AE 3TL 020K-JP 1000V" },
            { "862R024", "AE 3TL 024K-JP 1000V" },
            { "863R020", "AE 3TL 020K-JP 500V" },
            { "863R024", "AE 3TL 024K-JP 500V" },
            { "863N024", "OMRON 024K-JP 500V" },
            { "864R012", "AE 3TL 012K-UL 500V" },
            { "864R016", "AE 3TL 016K-UL 500V" },
            { "864R020", "AE 3TL 020K-UL 500V" },
            { "864R024", "AE 3TL 024K-UL 500V" },
            { "866R008", "AE 3TL 008K" },
            { "866R010", "AE 3TL 010K" },
            { "867R013", "AE 3TL 013K" },
            { "867R017", "AE 3TL 017K" },
            { "867R020", "AE 3TL 020K" },
            { "867R023", "AE 3TL 023K" },
            { "868R012", "AE 3TL 012K-UL-AFCI 1000V" },
            { "868R016", "AE 3TL 016K-UL-AFCI 1000V" },
            { "868R020", "AE 3TL 020K-UL-AFCI 1000V" },
            { "868R024", "AE 3TL 024K-UL-AFCI 1000V" },
            { "869R012", "AE 3TL 012K-UL-AFCI 500V" },
            { "869R016", "AE 3TL 016K-UL-AFCI 500V" },
            { "869R020", "AE 3TL 020K-UL-AFCI 500V" },
            { "869R024", "AE 3TL 024K-UL-AFCI 500V" },
            };
    }
}
