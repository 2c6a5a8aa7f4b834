/*
 * Asks for a script path, reads the whole file and reports unbalanced braces and parentheses on
 * the console. Main passes the text to FindError, which splits it into lines and drops anything
 * after the first "//" on each line. It then adds each line's bracket counts, taken through
 * CharCount, to running totals for the whole file. During the same pass it records the text after
 * each #include and the text before '(' on some lines. At the end it prints the include count and
 * the UTF-8 byte size, then one error line for each surplus bracket.
 */
using System;
using System.Text;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace GSC_Error_Checker
{
    [StandardModule()]
    sealed class Module1
    {
        public static int inc = 0;
        /// <summary>
        /// Slides a window the length of Chars over OrigString, starting at 1-based position 1, and
        /// counts the windows that equal Chars. Overlapping matches count, so "aaa" with "aa" gives
        /// 2.
        /// </summary>
        public static long CharCount(string OrigString, string Chars, bool CaseSensitive = false)
        {
            object compareMethod;
            long CharCount = default, Found = default;
            // An empty OrigString skips the scan and returns 0.
            if (Operators.CompareString(OrigString, "", false) == 0)
            {
            }
            else
            {
                string StrSearch;
                long I;
                // EndPos is the last start position where a full window fits. If Chars is longer
                // than OrigString, EndPos is 0 or less, the loop never runs and the result is 0.
                long EndPos = checked(Strings.Len(OrigString) - Strings.Len(Chars) + 1);
                // Binary compares exactly, while Text ignores case. The default of false gives the
                // case-insensitive mode.
                compareMethod = Interaction.IIf(CaseSensitive, CompareMethod.Binary, CompareMethod.Text);
                long loopTo = EndPos;
                for (I = 1L; I <= loopTo; I = checked(I + 1L))
                {
                    StrSearch = Strings.Mid(OrigString, checked((int)I), Strings.Len(Chars));
                    if (Strings.StrComp(StrSearch, Chars, (CompareMethod)Conversions.ToByte(compareMethod)) == 0)
                    {
                        Found = checked(Found + 1L);
                    }
                }

                CharCount = Found;
            }

            return CharCount;
        }
        public static void FindError(string script)
        {
            int rawlines = 1;
            int OpenBraces = 0;
            int CloseBraces = 0;
            int OpenParens = 0;
            int CloseParens = 0;
            int IfEquals = 0;
            int Equalmissingpipe = -1;
            int Equalmissingpipe1 = -1;
            // CR and LF are separate separators, so a CRLF file yields an empty entry between
            // lines. Empty entries add nothing to any count.
            string[] lines = script.Split(new[] { (char)13, (char)10 });
            string[] functions = new string[451];
            string[] includes = new string[26];
            string mathequal = "";
            int functionCount = 0;
            int includeCount = 0;

            foreach (
                var line in lines)
            {
                string aNewLine = line;
                int ifIndex;
                int codeLength = line.Length;
                // Brackets after the first "//" are left out of the totals. The "if" text below
                // still uses the whole line.
                if (line.LastIndexOf("//") != -1)
                    codeLength = line.IndexOf("//");
                mathequal = "";
                // Matches "if" anywhere in the line, including inside longer words.
                if (line.LastIndexOf("if") != -1)
                {
                    ifIndex = line.IndexOf("if");
                    string ifText = line.Substring(ifIndex);
                    int close = ifText.LastIndexOf(")");
                    try
                    {
                        // The second argument is a length taken from an index in the substring.
                        // When the line has no ')', close is -1, the exception is swallowed and
                        // mathequal stays empty for this line.
                        mathequal = line.Substring(ifIndex, close);
                    }
                    catch (Exception ex)
                    {

                    }
                }

                string code = line.Substring(0, codeLength);

                // Totals build up across the whole file, so only the file-wide balance is checked,
                // not each line.
                OpenBraces = checked((int)(OpenBraces + CharCount(code, "{", false)));
                CloseBraces = checked((int)(CloseBraces + CharCount(code, "}", false)));
                OpenParens = checked((int)(OpenParens + CharCount(code, "(", false)));
                CloseParens = checked((int)(CloseParens + CharCount(code, ")", false)));
                IfEquals = checked((int)(IfEquals + CharCount(mathequal, "=", false)));
                // Each negated flag is 0 or -1, and -1 & x & -1 equals x. So the test passes only
                // when the brace totals so far match (this line included), the line has no
                // #include, IndexOf("}") is not 0 and the line has '('. For example, "init()" at
                // top level records "init", but "init() {" leaves one brace open and is skipped.
                if ((-(OpenBraces == CloseBraces ? 1 : 0) & line.IndexOf("}") & -(line.IndexOf("#include") == -1 ? 1 : 0)) != 0 && line.IndexOf("(") != -1)
                {
                    // The array doubles when full. It starts at 451 slots, so it never doubles
                    // from zero.
                    if (functionCount == functions.Length)
                        Array.Resize(ref functions, checked(functionCount * 2));
                    functions[functionCount] = line.Substring(0, line.IndexOf("("));
                    functionCount = checked(functionCount + 1);
                }


                if (line.IndexOf("#include") != -1)
                {
                    if (includeCount == includes.Length)
                        Array.Resize(ref includes, checked(includeCount * 2));
                    // 8 is the length of "#include", and the stored text keeps everything after
                    // it, so "#include a;" stores " a;".
                    includes[includeCount] = line.Substring(checked(line.IndexOf("#include") + 8));
                    includeCount = checked(includeCount + 1);
                }


                rawlines = checked(rawlines + 1);
            }
            string functionList = "";
            string includeList = "";
            int loopTo = checked(unchecked(functions.Length) - 1);
            for (int i = 0; i <= loopTo; i = checked(i + 1))
                functionList = functionList + functions[i] + ",";
            functions = new string[2];
            int loopTo1 = checked(unchecked(includes.Length) - 1);
            for (int i = 0; i <= loopTo1; i = checked(i + 1))
                includeList = includeList + includes[i] + ",";
            includes = new string[2];
            rawlines = 1;
            Console.WriteLine("Started to check syntax....");
            Console.WriteLine("Includes Count = " + includeCount.ToString());
            // Main reads the file as UTF-8, so UTF-8 gives back its byte count, less any byte order
            // mark.
            var bytes = System.Text.Encoding.UTF8.GetBytes(script);
            Console.WriteLine("File Bytes = " + Conversions.ToString(bytes.Length) + "\r\n");
            string Error1 = "Too many closed '}'", Error2 = "Too many open '{'", Error4 = "Too many open '('", Error3 = "Too many closed ')'", Error5 = "WARNING: Please add an other '=' after the if.";
            // Each branch prints one line for each unmatched bracket. For example, 1 '{' and 3 '}'
            // gives loopTo2 = 1 and two "Too many closed" lines.
            if (OpenBraces < CloseBraces)
            {
                int loopTo2 = checked(CloseBraces - OpenBraces - 1);
                for (int i = 0; i <= loopTo2; i = checked(i + 1))
                    Console.WriteLine("Error>>> " + Error1);
            }

            // With 3 '{' and 1 '}', loopTo3 is 1, so "Too many open '{'" prints twice.
            if (CloseBraces < OpenBraces)
            {
                int loopTo3 = checked(OpenBraces - CloseBraces - 1);
                for (int i = 0; i <= loopTo3; i = checked(i + 1))
                    Console.WriteLine("Error>>> " + Error2);
            }

            // Parentheses follow the same pattern, based on counts of '(' and ')' outside
            // comments.
            if (OpenParens < CloseParens)
            {
                int loopTo4 = checked(CloseParens - OpenParens - 1);
                for (int i = 0; i <= loopTo4; i = checked(i + 1))
                    Console.WriteLine("Error>>> " + Error3);
            }

            if (CloseParens < OpenParens)
            {
                int loopTo5 = checked(OpenParens - CloseParens - 1);
                for (int i = 0; i <= loopTo5; i = checked(i + 1))
                    Console.WriteLine("Error>>> " + Error4);
            }

            Console.WriteLine("Finished to check the syntax.");
            Console.WriteLine("=========================================================");
        }

        [STAThread]
        public static void Main()
        {
            Console.Title = "GSC Error Finder";
            Console.WriteLine("================================================");
            Console.WriteLine("========= GSC Error Finder By GarriVo =========");
            Console.WriteLine("================================================");
            Console.WriteLine("\r\nEnter the script path:");
            string path = Console.ReadLine();
            // The StreamReader constructor throws if the path cannot be opened, and nothing here
            // catches it.
            using (System.IO.StreamReader reader = new System.IO.StreamReader(path))
            {
                string fileText = reader.ReadToEnd();
                Console.WriteLine("\r\n=========================================================");
                Module1.FindError(fileText);
            }

            // Keeps the console window open until Enter is pressed.
            Console.ReadLine();
        }
    }
}
