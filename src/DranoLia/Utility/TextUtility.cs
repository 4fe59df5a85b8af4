/*
 * Wraps text into lines of at most maxInALine characters by packing whole words greedily. The
 * string is replaced through ref and the number of lines is returned.
 */
using UnityEngine;
using System;

namespace DranoLia.Utility
{
    public class TextUtility
    {

        public static int SetTextByCharCountLineWise(ref string data, int maxInALine)
        {
            // Split(null) splits on any whitespace, so existing line breaks are lost, and runs of
            // spaces give empty words of length zero.
            string[] strWords = data.Split(null);
            int lineCount = 1;
            string lineString = string.Empty;

            lineString += strWords[0];
            int preLineCount = lineString.ToCharArray().Length;

           
            //-------setting Content in to Given length.... !!!
            for (int h = 1; h < strWords.Length; h++)
            {
                preLineCount++;
                int curwordCount = strWords[h].ToCharArray().Length;

                preLineCount += curwordCount;

                if (preLineCount > maxInALine)
                {
                    // A single word longer than the limit stays whole on its own line. The next
                    // line's count starts from that word's length.
                    preLineCount = strWords[h].ToCharArray().Length;
                    lineString = lineString + "\n" + strWords[h];
                    lineCount++;
                }
                else
                {
                    lineString = lineString + " " + strWords[h];
                }
            }

            data = lineString;

            return lineCount;
        }


    }
}
