/*
 * Accepts only the characters 0 to 9, appending each to the end of the text and moving the caret
 * one place. Any other character is rejected by returning '\0'.
 */
namespace TMPro
{
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                text = text + ch;
                pos += 1;
                return ch;
            }

            return '\0';
        }
    }
}
