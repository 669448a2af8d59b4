/*
 * Holds a fixed table of GS1 application identifiers (AIs), each with its length limits and
 * labels, and looks numbers up in that table. FindAi scans AiList from the top and stops at the
 * first row that matches. A row matches either on its exact AI number, or, for rows flagged for a
 * fourth digit, on a four-digit number whose first three digits are that row's AI. For a flagged
 * match it builds a new AiNumber that carries the full four-digit number in place of the table's
 * three-digit one. The two character-set strings are kept alongside the table for checking field
 * content.
 */
using System;
using System.Linq;

namespace RalbeLia
{
    /// <summary>
    /// The table of known AIs and their length rules. FindAi returns the first match in this order.
    /// </summary>
    static class Gs1AppIdentifiers
    {
        // The FNC1 character separates fields when there are two or more variable length fields.
        // In Code 128 this character is FNC 1.
        public static readonly int[] PredefinedLengthIdentifiers = { 0, 1, 2, 3, 4, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 31, 32, 33, 34, 35, 36, 41 };

        /// <summary>
        /// Each row passes, in order: the AI, the minimum and maximum numeric length, the minimum
        /// and maximum text length, a long description and a short title. FindAi reads positions
        /// two to five back as MinLengthNumeric, MaxLengthNumeric, MinLengthText and MaxLengthText.
        /// A row may end with either an int (18 for SSCC, 14 for GTIN, 13 for GDTI) or a bool true,
        /// which marks the row as taking a fourth digit. A 0,0 pair means that kind of length is
        /// not set for the row. Some rows set both kinds: 253 has numeric 13..13 and text 1..17,
        /// and 8003 has numeric 14..14 and text 0..16. AIs are stored as ints, so leading zeros are
        /// gone: "00", "01" and "02" become 0, 1 and 2. The rows are not in numeric order; 30
        /// follows 255, 37 follows 369, and 90 to 99 come last. Because FindAi returns the first
        /// hit, order only matters when two rows can match one number. With these rows none do: the
        /// flagged ranges 3100..3699, 3900..3939 and 7030..7039 never contain an unflagged
        /// four-digit AI such as 7001 or 8001.
        /// </summary>
        static AiNumber[] AiList =
        {
            new AiNumber(     0, 18, 18,  0,  0, "SSCC (Serial Shipping Container Code)",         "SSCC", 18),  // ai00
            new AiNumber(     1, 14, 14,  0,  0, "Global Trade Item Number (GTIN)",               "GTIN", 14),  // ai01
            new AiNumber(     2, 14, 14,  0,  0, "GTIN of Contained Trade Items",                 "CONTENT", 14),  // ai02
            new AiNumber(    10,  0,  0,  1, 20, "Batch or Lot Number",                           "BATCH/LOT"),  // ai10
            new AiNumber(    11,  6,  6,  0,  0, "Production Date (YYMMDD)",                     "PROD DATE"),  // ai11
            new AiNumber(    12,  6,  6,  0,  0, "Due Date (YYMMDD)",                             "DUE DATE"),  // ai12
            new AiNumber(    13,  6,  6,  0,  0, "Packaging Date (YYMMDD)",                       "PACK DATE"),  // ai13
            new AiNumber(    15,  6,  6,  0,  0, "Best Before Date (YYMMDD)",                     "BEST BEFORE or BEST BY"),  // ai15
            new AiNumber(    16,  6,  6,  0,  0, "Sell By Date (YYMMDD)",                         "SELL BY"),  // ai16
            new AiNumber(    17,  6,  6,  0,  0, "Expiration Date (YYMMDD)",                     "USE BY or EXPIRY"),  // ai17
            new AiNumber(    20,  2,  2,  0,  0, "Variant",                                       "VARIANT"),  // ai20
            new AiNumber(    21,  0,  0,  1, 20, "Serial Number",                                 "SERIAL"),  // ai21
            new AiNumber(   240,  0,  0,  1, 30, "Additional Item Identification",               "ADDITIONAL ID"),  // ai240
            new AiNumber(   241,  0,  0,  1, 30, "Customer Part Number",                         "CUST. PART NO."),  // ai241
            new AiNumber(   242,  1,  6,  0,  0, "Made-to-Order Variation Number",               "MTO VARIANT"),  // ai242
            new AiNumber(   243,  0,  0,  1, 20, "Packaging Component Number",                   "PCN"),  // ai243
            new AiNumber(   250,  0,  0,  1, 30, "Secondary Serial Number",                      "SECONDARY SERIAL"),  // ai250
            new AiNumber(   251,  0,  0,  1, 30, "Reference to Source Entity",                   "REF. TO SOURCE"),  // ai251
            new AiNumber(   253, 13, 13,  1, 17, "Global Document Type Identifier (GDTI)",       "GDTI", 13),  // ai253
            new AiNumber(   254,  0,  0,  1, 20, "GLN Extension Component",                      "GLN EXTENSION COMPONENT"),  // ai254
            new AiNumber(   255, 13, 25,  0,  0, "Global Coupon Number (GCN)",                   "GCN", 13),  // ai255
            new AiNumber(    30, 1,  8,  0,   0, "Count of Items (Variable Measure Trade Item)",  "VAR. COUNT"),  // ai30
            new AiNumber(   310,  6,  6,  0,  0, "Net weight, kilograms (Variable Measure Trade Item)", "NET WEIGHT (kg)", true),  // ai310x
            new AiNumber(   311,  6,  6,  0,  0, "Length or first dimension, metres (Variable Measure Trade Item)", "LENGTH (m)", true),  // ai311x
            new AiNumber(   312,  6,  6,  0,  0, "Width, diameter, or second dimension, metres (Variable Measure Trade Item)", "WIDTH (m)", true),  // ai312x
            new AiNumber(   313,  6,  6,  0,  0, "Depth, thickness, height, or third dimension, metres (Variable Measure Trade Item)", "HEIGHT (m)", true),  // ai313x
            new AiNumber(   314,  6,  6,  0,  0, "Area, square meters (Variable Measure Trade Item)", "AREA (m^2)", true),  // ai314x
            new AiNumber(   315,  6,  6,  0,  0, "Net volume, litres (Variable Measure Trade Item)", "NET VOLUME (l)", true),  // ai315x
            new AiNumber(   316,  6,  6,  0,  0, "Net volume, cubic metres (Variable Measure Trade Item)", "NET VOLUME (m^3)", true),  // ai316x
            new AiNumber(   320,  6,  6,  0,  0, "Net weight, pounds (Variable Measure Trade Item)", "NET WEIGHT (lb)", true),  // ai320x
            new AiNumber(   321,  6,  6,  0,  0, "Length or first dimension, inches (Variable Measure Trade Item)", "LENGTH (i)", true),  // ai321x
            new AiNumber(   322,  6,  6,  0,  0, "Length or first dimension, feet (Variable Measure Trade Item)", "LENGTH (f)", true),  // ai322x
            new AiNumber(   323,  6,  6,  0,  0, "Length or first dimension, yards (Variable Measure Trade Item)", "LENGTH (y)", true),  // ai323x
            new AiNumber(   324,  6,  6,  0,  0, "Width, diameter, or second dimension, inches (Variable Measure Trade Item)", "WIDTH (i)", true),  // ai324x
            new AiNumber(   325,  6,  6,  0,  0, "Width, diameter, or second dimension, feet (Variable Measure Trade Item)", "WIDTH (f)", true),  // ai325x
            new AiNumber(   326,  6,  6,  0,  0, "Width, diameter, or second dimension, yards (Variable Measure Trade Item)", "WIDTH (y)", true),  // ai326x
            new AiNumber(   327,  6,  6,  0,  0, "Depth, thickness, height, or third dimension, inches (Variable Measure Trade Item)", "HEIGHT (i)", true),  // ai327x
            new AiNumber(   328,  6,  6,  0,  0, "Depth, thickness, height, or third dimension, feet (Variable Measure Trade Item)", "HEIGHT (f)", true),  // ai328x
            new AiNumber(   329,  6,  6,  0,  0, "Depth, thickness, height, or third dimension, yards (Variable Measure Trade Item)", "HEIGHT (y)", true),  // ai329x
            new AiNumber(   330,  6,  6,  0,  0, "Logistic weight, kilograms",                       "GROSS WEIGHT (kg)", true),  // ai330x
            new AiNumber(   331,  6,  6,  0,  0, "Length or first dimension, metres",                "LENGTH (m), log", true),  // ai331x
            new AiNumber(   332,  6,  6,  0,  0, "Width, diameter, or second dimension, metres",     "WIDTH (m), log", true),  // ai332x
            new AiNumber(   333,  6,  6,  0,  0, "Depth, thickness, height, or third dimension, metres", "HEIGHT (m), log", true),  // ai333x
            new AiNumber(   334,  6,  6,  0,  0, "Area, square metres",                              "AREA (m^2), log", true),  // ai334x
            new AiNumber(   335,  6,  6,  0,  0, "Logistic volume, litres",                          "VOLUME (l), log", true),  // ai335x
            new AiNumber(   336,  6,  6,  0,  0, "Logistic volume, cubic metres",                    "VOLUME (m^3), log", true),  // ai336x
            new AiNumber(   337,  6,  6,  0,  0, "Kilograms per square metre",                       "KG PER m^2", true),  // ai337x
            new AiNumber(   340,  6,  6,  0,  0, "Logistic weight, pounds",                          "GROSS WEIGHT (lb)", true),  // ai340x
            new AiNumber(   341,  6,  6,  0,  0, "Length or first dimension, inches",               "LENGTH (i), log", true),  // ai341x
            new AiNumber(   342,  6,  6,  0,  0, "Length or first dimension, feet",                  "LENGTH (f), log", true),  // ai342x
            new AiNumber(   343,  6,  6,  0,  0, "Length or first dimension, yards",                "LENGTH (y), log", true),  // ai343x
            new AiNumber(   344,  6,  6,  0,  0, "Width, diameter, or second dimension, inches",     "WIDTH (i), log", true),  // ai344x
            new AiNumber(   345,  6,  6,  0,  0, "Width, diameter, or second dimension, feet",       "WIDTH (f), log", true),  // ai345x
            new AiNumber(   346,  6,  6,  0,  0, "Width, diameter, or second dimension, yards",      "WIDTH (y), log", true),  // ai346x
            new AiNumber(   347,  6,  6,  0,  0, "Depth, thickness, height, or third dimension, inches", "HEIGHT (i), log", true),  // ai347x
            new AiNumber(   348,  6,  6,  0,  0, "Depth, thickness, height, or third dimension, feet", "HEIGHT (f), log", true),  // ai348x
            new AiNumber(   349,  6,  6,  0,  0, "Depth, thickness, height, or third dimension, yards", "HEIGHT (y), log", true),  // ai349x
            new AiNumber(   350,  6,  6,  0,  0, "Area, square inches (Variable Measure Trade Item)", "AREA (i^2)", true),  // ai350x
            new AiNumber(   351,  6,  6,  0,  0, "Area, square feet (Variable Measure Trade Item)",  "AREA (f^2)", true),  // ai351x
            new AiNumber(   352,  6,  6,  0,  0, "Area, square yards (Variable Measure Trade Item)", "AREA (y^2)", true),  // ai352x
            new AiNumber(   353,  6,  6,  0,  0, "Area, square inches",                             "AREA (i^2), log", true),  // ai353x
            new AiNumber(   354,  6,  6,  0,  0, "Area, square feet",                               "AREA (f^2), log", true),  // ai354x
            new AiNumber(   355,  6,  6,  0,  0, "Area, square yards",                              "AREA (y^2), log", true),  // ai355x
            new AiNumber(   356,  6,  6,  0,  0, "Net weight, troy ounces (Variable Measure Trade Item)", "NET WEIGHT (t)", true),  // ai356x
            new AiNumber(   357,  6,  6,  0,  0, "Net weight (or volume), ounces (Variable Measure Trade Item)", "NET VOLUME (oz)", true),  // ai357x
            new AiNumber(   360,  6,  6,  0,  0, "Net volume, quarts (Variable Measure Trade Item)", "NET VOLUME (q)", true),  // ai360x
            new AiNumber(   361,  6,  6,  0,  0, "Net volume, gallons U.S. (Variable Measure Trade Item)", "NET VOLUME (g)", true),  // ai361x
            new AiNumber(   362,  6,  6,  0,  0, "Logistic volume, quarts",                         "VOLUME (q), log", true),  // ai362x
            new AiNumber(   363,  6,  6,  0,  0, "Logistic volume, gallons U.S.",                   "VOLUME (g), log", true),  // ai363x
            new AiNumber(   364,  6,  6,  0,  0, "Net volume, cubic inches (Variable Measure Trade Item)", "VOLUME (i^3)", true),  // ai364x
            new AiNumber(   365,  6,  6,  0,  0, "Net volume, cubic feet (Variable Measure Trade Item)", "VOLUME (f^3)", true),  // ai365x
            new AiNumber(   366,  6,  6,  0,  0, "Net volume, cubic yards (Variable Measure Trade Item)", "VOLUME (y^3)", true),  // ai366x
            new AiNumber(   367,  6,  6,  0,  0, "Logistic volume, cubic inches",                    "VOLUME (i^3), log", true),  // ai367x
            new AiNumber(   368,  6,  6,  0,  0, "Logistic volume, cubic feet",                     "VOLUME (f^3), log", true),  // ai368x
            new AiNumber(   369,  6,  6,  0,  0, "Logistic volume, cubic yards",                    "VOLUME (y^3), log", true),  // ai369x
            new AiNumber(    37,  1,  8,  0,  0, "Count of Trade Items",                            "COUNT"),  // ai37
            new AiNumber(   390,  1, 15,  0,  0, "Applicable Amount Payable, local currency",       "AMOUNT", true),  // ai390x
            new AiNumber(   391,  4, 18,  0,  0, "Applicable Amount Payable with ISO Currency Code", "AMOUNT", true),  // ai391x
            new AiNumber(   392,  1, 15,  0,  0, "Applicable Amount Payable, single monetary area (Variable Measure Trade Item)", "PRICE", true),  // ai392x
            new AiNumber(   393,  4, 18,  0,  0, "Applicable Amount Payable with ISO Currency Code (Variable Measure Trade Item)", "PRICE", true),  // ai393x
            new AiNumber(   400,  0,  0,  1, 30, "Customer's Purchase Order Number",                "ORDER NUMBER"),  // ai400
            new AiNumber(   401,  0,  0,  1, 30, "Global Identificaion Number for Consignment (GINC)", "GINC"),  // ai401
            new AiNumber(   402, 17, 17,  0,  0, "Global Shipment Identificaion Number (GSIN)",     "GSIN", 17),  // ai402
            new AiNumber(   403,  0,  0,  1, 30, "Routing Code",                                    "ROUTE"),  // ai403
            new AiNumber(   410, 13, 13,  0,  0, "Ship to - Deliver to Global Location Number",     "SHIP TO LOC"),  // ai410
            new AiNumber(   411, 13, 13,  0,  0, "Bill to - Invoice to Global Location Number",     "BILL TO"),  // ai411
            new AiNumber(   412, 13, 13,  0,  0, "Purchased from Global Location Number",           "PURCHASE FROM"),  // ai412
            new AiNumber(   413, 13, 13,  0,  0, "Ship for - Deliver for - Forward to Global Location Number", "SHIP FOR LOC"),  // ai413
            new AiNumber(   414, 13, 13,  0,  0, "Identification of a Physical Location - Global Location Number", "LOC No"),  // ai414
            new AiNumber(   415, 13, 13,  0,  0, "Global Location Number of the Invoicing Party",   "PAY TO"),  // ai415
            new AiNumber(   420,  0,  0,  1, 20, "Ship to - Deliver to Postal Code Within a Single Postal Authority", "SHIP TO POST"),  // ai420
            new AiNumber(   421,  3,  3,  1,  9, "Ship to - Deliver to Postal Code with ISO Country Code", "SHIP TO POST"),  // ai421
            new AiNumber(   422,  3,  3,  0,  0, "Country of Origin of a Trade Item",               "ORIGIN"),  // ai422
            new AiNumber(   423,  4, 15,  0,  0, "Country of Initial Processing",                   "COUNTRY - INITIAL PROCESS"),  // ai423
            new AiNumber(   424,  3,  3,  0,  0, "Country of Processing",                           "COUNTRY - PROCESS"),  // ai424
            new AiNumber(   425,  3,  3,  0,  0, "Country of Disassembly",                          "COUNTRY - DISASSEMBLY"),  // ai425
            new AiNumber(   426,  3,  3,  0,  0, "Country Covering full Process Chain",             "COUNTRY - FULL PROCESS"),  // ai426
            new AiNumber(   427,  0,  0,  1,  3, "Country Subdivision of Origin",                   "ORIGIN SUBDIVISION"),  // ai427
            new AiNumber(  7001, 13, 13,  0,  0, "NATO Stock Number (NSN)",                         "NSN"),  // ai7001
            new AiNumber(  7002,  0,  0,  1, 30, "UN/ECE Meat Carcasses and Cuts Classification",   "MEAT CUT"),  // ai7002
            new AiNumber(  7003, 10, 10,  0,  0, "Expiration Date and Time",                        "EXPIRY TIME"),  // ai7003
            new AiNumber(  7004,  1,  4,  0,  0, "Active Potency",                                  "ACTIVE POTENCY"),  // ai7004
            new AiNumber(   703,  3,  3,  1, 27, "Approval Number of Processor with ISO Country Code", "PROCESSOR # s", true),  // ai703s
            new AiNumber(   710,  0,  0,  1, 20, "National Healthcare Reimbursement Number (NHRN) - Germany PZN", "NHRN PZN"),  // ai710
            new AiNumber(   711,  0,  0,  1, 20, "National Healthcare Reimbursement Number (NHRN) - France CIP", "NHRN CIP"),  // ai711
            new AiNumber(   712,  0,  0,  1, 20, "National Healthcare Reimbursement Number (NHRN) - Spain CN", "NHRN CN"),  // ai712
            new AiNumber(   713,  0,  0,  1, 20, "National Healthcare Reimbursement Number (NHRN) - Brasil DRN", "NHRN DRN"),  // ai713
            new AiNumber(  8001, 14, 14,  0,  0, "Roll Products (Width, Length, Core Diameter, Direction, Splices)", "DIMENSIONS"),  // ai8001
            new AiNumber(  8002,  0,  0,  1, 20, "Cellular Mobile Telephone Identifier",             "CMT No"),  // ai8002
            new AiNumber(  8003, 14, 14,  0, 16, "Global Returnable Asset Identifier (GRAI)",       "GRAI", 14),  // ai8003
            new AiNumber(  8004,  0,  0,  1, 30, "Global Individual Asset Identifier (GIAI)",        "GIAI"),  // ai8004
            new AiNumber(  8005,  6,  6,  0,  0, "Price Per Unit of Measure",                        "PRICE PER UNIT"),  // ai8005
            new AiNumber(  8006, 18, 18,  0,  0, "Identification of the Components of a Trade Item", "GCTIN"),  // ai8006
            new AiNumber(  8007,  0,  0,  1, 34, "International Bank Account Number (IBAN)",        "IBAN"),  // ai8007
            new AiNumber(  8008,  8, 12,  0,  0, "Date and Time of Production",                     "PROD TIME"),  // ai8008
            new AiNumber(  8010,  0,  0,  1, 30, "Component / Part Identifier (CPID)",              "CPID"),  // ai8010
            new AiNumber(  8011,  1, 12,  0,  0, "Component / Part Identifier Serial Number (CPID SERIAL)", "CPID SERIAL"),  // ai8011
            new AiNumber(  8017, 18, 18,  0,  0, "Global Service Relation Number to identify the relationship between an organisation offering services and the provider of services", "GSRN - PROVIDER", 18),  // ai8017
            new AiNumber(  8018, 18, 18,  0,  0, "Global Service Relation Number to identify the relationship between an organisation offering services and the recipient of services", "GSRN - RECIPIENT", 18),  // ai8018
            new AiNumber(  8019,  1, 10,  0,  0, "Service Relation Instance Number (SRIN)",          "SRIN"),  // ai8019
            new AiNumber(  8020,  0,  0,  1, 25, "Payment Slip Reference Number",                   "REF No"),  // ai8020
            new AiNumber(  8100,  6,  6,  0,  0, "GS1-128 Coupon Extended Code",                    "-"),  // ai8100
            new AiNumber(  8101, 10, 10,  0,  0, "GS1-128 Coupon Extended Code",                    "-"),  // ai8101
            new AiNumber(  8102,  2,  2,  0,  0, "GS1-128 Coupon Extended Code",                    "-"),  // ai8102
            new AiNumber(  8110,  0,  0,  1, 70, "Coupon Code Identification for Use in North America", "-"),  // ai8110
            new AiNumber(  8200,  0,  0,  1, 70, "Extended Packaging URL",                          "PRODUCT URL"),  // ai8200
            new AiNumber(    90,  0,  0,  1, 30, "Information Mutually Agreed Between Trading Partners", "INTERNAL"),  // ai90
            new AiNumber(    91,  0,  0,  1, 30, "Company Internal Information",                    "INTERNAL"),  // ai91
            new AiNumber(    92,  0,  0,  1, 30, "Company Internal Information",                    "INTERNAL"),  // ai92
            new AiNumber(    93,  0,  0,  1, 30, "Company Internal Information",                    "INTERNAL"),  // ai93
            new AiNumber(    94,  0,  0,  1, 30, "Company Internal Information",                    "INTERNAL"),  // ai94
            new AiNumber(    95,  0,  0,  1, 30, "Company Internal Information",                    "INTERNAL"),  // ai95
            new AiNumber(    96,  0,  0,  1, 30, "Company Internal Information",                    "INTERNAL"),  // ai96
            new AiNumber(    97,  0,  0,  1, 30, "Company Internal Information",                    "INTERNAL"),  // ai97
            new AiNumber(    98,  0,  0,  1, 30, "Company Internal Information",                    "INTERNAL"),  // ai98
            new AiNumber(    99,  0,  0,  1, 30, "Company Internal Information",                    "INTERNAL")  // ai99
        };

        /// <summary>
        /// Character sets allowed in alphanumeric GS1 fields, used with MyMath.IsCharValid.
        /// </summary>
        public static string ValidCharsSet82 = "!\"%&'()*+,-./0123456789:;<=>?ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";
        /// <summary>
        /// The string has 39 characters: '#', '-', '/', the ten digits and the 26 uppercase
        /// letters. It has no lowercase letters or spaces, so a field checked against it fails on
        /// those. ValidCharsSet82 above has 82 characters: 13 punctuation marks from '!' to '/',
        /// the digits, six marks from ':' to '?', both letter cases and '_'. Both fields are public
        /// static and not readonly, unlike PredefinedLengthIdentifiers, so any code that can see
        /// the class can replace them.
        /// </summary>
        public static string ValidCharsSet39 = "#-/0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// Looks up an AI number. Entries flagged AddDigitToAi, such as 310x, match any four-digit
        /// number whose first three digits are the entry's AI; 3103 matches 310, for example.
        /// Returns null when nothing matches.
        /// </summary>
        public static AiNumber? FindAi(int checkAi)
        {
            // This is a linear scan over roughly 140 rows with no index, and it returns at the
            // first row that matches. A trace for 3103: rows 0 through 30 fail both tests. Row 310
            // is flagged, and 3103 / 10 is 310 by integer division, so the scan stops there. Any
            // of 3100..3109 lands on the same row. Likewise 7035 lands on row 703, because 7035 /
            // 10 is 703.
            foreach (AiNumber curAiNum in AiList)
            {
                // The exact test is limited to unflagged rows. A flagged row therefore never
                // matches its own three-digit number. FindAi(310) gets past the flagged 310 row,
                // fails the four-digit test because 310 is not above 1000, and ends up returning
                // null. For unflagged two-, three- or four-digit AIs the test needs nothing more:
                // FindAi(10) returns the batch row and FindAi(8004) returns the GIAI row. The
                // four-digit branch needs checkAi above 1000. For a value from 1001 to 9999,
                // checkAi / 10 gives the leading three digits. Larger numbers also reach the
                // division: 31030 / 10 is 3103, which no row holds, so they fall through.
                if (curAiNum.Ai == checkAi && curAiNum.AddDigitToAi == false)
                {
                    // The row is returned as built in the table, so a trailing int such as 18 for
                    // row 0 or 13 for row 255 comes with it. In the flagged branch, by contrast,
                    // that argument and the flag are dropped in the new AiNumber, as the inner
                    // comment there notes.
                    return curAiNum;
                }
                else if (curAiNum.AddDigitToAi && checkAi > 1000 && curAiNum.Ai == checkAi / 10)
                {
                    // The copy is built without the flag or check digit position, so AiAsText
                    // comes from the full four-digit AI.
                    return new AiNumber(checkAi, curAiNum.MinLengthNumeric, curAiNum.MaxLengthNumeric, curAiNum.MinLengthText, curAiNum.MaxLengthText, curAiNum.DataContent, curAiNum.DataTitle);
                }
            }

            // Null is returned for any number no row accepts. Examples are 5, 14, 999, 310, and
            // four-digit numbers such as 7005 that have neither an exact row nor a flagged
            // three-digit prefix. The return type is the nullable AiNumber?, so callers must check
            // for null before reading the length limits or labels.
            return null;
        }
    }
}
