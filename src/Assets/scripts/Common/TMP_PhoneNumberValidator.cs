/*
 * Formats typed digits as a TextMesh Pro input validator into the mask (XXX) XXX-XXXX. Validate
 * rejects anything but a digit. It then appends the digit, plus any bracket, space or dash the
 * mask needs at that point, choosing by the current text length alone, and moves the caret to the
 * end of the new text.
 */
using System;
using UnityEngine;

namespace TMPro
{
    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        /// <summary>
        /// The incoming pos is never read; every case the loop reaches overwrites it, so the value
        /// left is set by the case equal to text.Length. For lengths 0 to 13 that value equals the
        /// new length. Example: text "(555) 12" (length 8) and ch '3' give "(555) 123-" and pos 10.
        /// </summary>
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            // Anything outside '0' to '9' returns the null character and leaves text and pos
            // untouched.
            if (ch < '0' || ch > '9')
            {
                return (char)0;
            }

            int length = text.Length;

            // Runs one index past the last character so that the case equal to the current length,
            // the only one whose append fires, is reached.
            for (int i = 0; i < length + 1; i += 1)
            {
                switch (i)
                {
                    // Cases 0 to 3 build the area code: an empty field gets "(" before the digit,
                    // and the third digit also closes it with ") ".
                    case 0:
                        if (i == length)
                        {
                            text += "(" + ch.ToString();
                        }

                        pos = 2;
                        break;
                    case 1:
                        if (i == length)
                        {
                            text += ch.ToString();
                        }

                        pos = 2;
                        break;
                    case 2:
                        if (i == length)
                        {
                            text += ch.ToString();
                        }

                        pos = 3;
                        break;
                    case 3:
                        if (i == length)
                        {
                            text += ch.ToString() + ") ";
                        }

                        pos = 6;
                        break;
                    // Cases 4 and 5 handle text that stops partway through ") ", such as "(555" or
                    // "(555)", and supply the missing separator before the digit.
                    case 4:
                        if (i == length)
                        {
                            text += ") " + ch.ToString();
                        }

                        pos = 7;
                        break;
                    case 5:
                        if (i == length)
                        {
                            text += " " + ch.ToString();
                        }

                        pos = 7;
                        break;
                    case 6:
                        if (i == length)
                        {
                            text += ch.ToString();
                        }

                        pos = 7;
                        break;
                    case 7:
                        if (i == length)
                        {
                            text += ch.ToString();
                        }

                        pos = 8;
                        break;
                    case 8:
                        if (i == length)
                        {
                            text += ch.ToString() + "-";
                        }

                        pos = 10;
                        break;
                    case 9:
                        if (i == length)
                        {
                            text += "-" + ch.ToString();
                        }

                        pos = 11;
                        break;
                    case 10:
                        if (i == length)
                        {
                            text += ch.ToString();
                        }

                        pos = 11;
                        break;
                    case 11:
                        if (i == length)
                        {
                            text += ch.ToString();
                        }

                        pos = 12;
                        break;
                    case 12:
                        if (i == length)
                        {
                            text += ch.ToString();
                        }

                        pos = 13;
                        break;
                    // The last digit brings the text to 14 characters; no case exists past 13, so
                    // longer text gets no append and pos is left at 14.
                    case 13:
                        if (i == length)
                        {
                            text += ch.ToString();
                        }

                        pos = 14;
                        break;
                }
            }

            // Returned for every digit, including when no case appended it.
            return ch;
        }
    }
}
