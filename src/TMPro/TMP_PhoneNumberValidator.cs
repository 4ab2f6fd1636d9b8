/*
 * Builds a bracketed phone number as digits are typed, inserting the punctuation itself.
 * Non-digits are rejected with '\0'. A digit is placed according to the current text length, and
 * the caret is moved past what was added.
 */
using System;
using UnityEngine;

namespace TMPro
{
    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function for US Phone Numbers with the format of (000) 000-0000 & extensions up to 14 characters long.
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            if (ch < '0' || ch > '9') return '\0';

            int length = text.Length;

            // Runs i from 0 to the text length, and only the pass where i equals the length
            // appends anything. Earlier passes just overwrite pos, so the last pass decides the
            // caret. Typing 1234567890 gives "(123) 456-7890". For example, with "(12" (length 3),
            // the final pass appends "3) " and sets pos to 6.
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        if (i == length)
                            text = "(" + ch;
                        pos = 2;
                        break;
                    case 1:
                        if (i == length)
                            text += ch;
                        pos = 2;
                        break;
                    case 2:
                        if (i == length)
                            text += ch;
                        pos = 3;
                        break;
                    case 3:                        
                        if (i == length)
                            text += ch + ") ";
                        pos = 6;
                        break;
                    case 4:                        
                        // A length of 4 means the closing bracket is missing, as in "(123", so it
                        // is added before the digit.
                        if (i == length)
                            text += ") " + ch;
                        pos = 7;
                        break;
                    case 5:
                        if (i == length)
                            text += " " + ch;
                        pos = 7;    
                        break;
                    case 6:
                        if (i == length)
                            text += ch; 
                        pos = 7;    
                        break;
                    case 7:
                        if (i == length)
                            text += ch;
                        pos = 8;
                        break;
                    case 8:
                        if (i == length)
                            text += ch + "-";
                        pos = 10;    // We've inserted one character "-"
                        break;
                    case 9:
                        // A length of 9 means the dash is missing, so it is added before the
                        // digit.
                        if (i == length)
                            text += "-" + ch;
                        pos = 11;
                        break;
                    case 10:
                        if (i == length)
                            text += ch;
                        pos = 11;    
                        break;
                    case 11:
                        if (i == length)
                            text += ch;
                        pos = 12;
                        break;
                    case 12:
                        if (i == length)
                            text += ch;
                        pos = 13;
                        break;
                    case 13:
                        // Once the text has 14 characters, no case matches the final pass, so
                        // nothing is appended and pos stays 14, yet ch is still returned.
                        if (i == length)
                            text += ch;
                        pos = 14;
                        break;
                }
            }
            return ch;
        }
    }
}
