namespace TMPro
{
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Check for valid characters and if found, insert them to the text
            if (ch >= '0' && ch <= '9')
            {
                // Only the ASCII digits 0 to 9 are inserted at the caret, and the caret moves past
                // the new digit. Any other character returns (char)0, which rejects it.
                text = text.Insert(pos, ch.ToString());
                pos += 1;
                return ch;
            }

            // If the input is not valid, keep it Empty
            return (char)0;
        }
    }
}
