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
        public static long CharCount(string OrigString, string Chars, bool CaseSensitive = false)
        {
            object CaseSensitive2;
            long CharCount = default, Found = default;
            // An empty input string returns 0 without searching.
            if (Operators.CompareString(OrigString, "", false) == 0)
            {
            }
            else
            {
                string StrSearch;
                long I;
                // If Chars is longer than OrigString, EndPos is below 1, the loop never runs, and
                // the count is 0.
                long EndPos = checked(Strings.Len(OrigString) - Strings.Len(Chars) + 1);
                // Binary compares case-sensitively and Text does not. This makes no difference for
                // bracket characters.
                CaseSensitive2 = Interaction.IIf(CaseSensitive, CompareMethod.Binary, CompareMethod.Text);
                long loopTo = EndPos;
                for (I = 1L; I <= loopTo; I = checked(I + 1L))
                {
                    StrSearch = Strings.Mid(OrigString, checked((int)I), Strings.Len(Chars));
                    var obj1 = Strings.StrComp(StrSearch, Chars, (Microsoft.VisualBasic.CompareMethod)Conversions.ToByte(CaseSensitive2));
                    if (obj1 == 0)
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
            string[] rawLine = script.Split(new[] { (char)13, (char)10 });
            string[] includes = new string[451];
            string[] includes2 = new string[26];
            string mathequal = "";
            int cout = 0;
            int cout2 = 0;

            foreach (
                var LinE in rawLine)
            {
                string aNewLine = LinE;
                int getvar;
                int codespace = LinE.Length;
                // Only "//" comments are cut, at their first occurrence even inside a string.
                // Block comments are still counted.
                if (LinE.LastIndexOf("//") != -1)
                    codespace = LinE.IndexOf("//");
                mathequal = "";
                if (LinE.LastIndexOf("if") != -1)
                {
                    getvar = LinE.IndexOf("if");
                    string getvariable = LinE.Substring(getvar);
                    int close = getvariable.LastIndexOf(")");
                    try
                    {
                        // The second argument is a length taken from an index in the substring.
                        // When the line has no ')', close is -1, the exception is swallowed and
                        // mathequal stays empty for this line.
                        mathequal = LinE.Substring(getvar, close);
                    }
                    catch (Exception ex)
                    {

                    }
                }

                string aLine = LinE.Substring(0, codespace);

                OpenBraces = checked((int)(OpenBraces + CharCount(aLine, "{", false)));
                CloseBraces = checked((int)(CloseBraces + CharCount(aLine, "}", false)));
                OpenParens = checked((int)(OpenParens + CharCount(aLine, "(", false)));
                CloseParens = checked((int)(CloseParens + CharCount(aLine, ")", false)));
                IfEquals = checked((int)(IfEquals + CharCount(mathequal, "=", false)));
                // In this bitwise test, -1 & x is x, so it is nonzero only when the brace totals
                // are equal so far, '}' is not at index 0 (absent gives -1, which passes), and
                // there is no #include. Example: "main()" at top level gives IndexOf("}") = -1, so
                // "main" is recorded.
                if ((-(OpenBraces == CloseBraces ? 1 : 0) & LinE.IndexOf("}") & -(LinE.IndexOf("#include") == -1 ? 1 : 0)) != 0 && LinE.IndexOf("(") != -1)
                {
                    if (cout == includes.Length)
                        Array.Resize(ref includes, checked(cout * 2));
                    includes[cout] = LinE.Substring(0, LinE.IndexOf("("));
                    cout = checked(cout + 1);
                }


                if (LinE.IndexOf("#include") != -1)
                {
                    if (cout2 == includes2.Length)
                        Array.Resize(ref includes2, checked(cout2 * 2));
                    // Adding 8 skips the length of "#include", so the rest of the line, including
                    // its leading space, is kept.
                    includes2[cout2] = LinE.Substring(checked(LinE.IndexOf("#include") + 8));
                    cout2 = checked(cout2 + 1);
                }


                rawlines = checked(rawlines + 1);
            }
            string funcs = "";
            string funcs2 = "";
            int loopTo = checked(unchecked(includes.Length) - 1);
            for (int i = 0; i <= loopTo; i = checked(i + 1))
                funcs = funcs + includes[i] + ",";
            includes = new string[2];
            int loopTo1 = checked(unchecked(includes2.Length) - 1);
            for (int i = 0; i <= loopTo1; i = checked(i + 1))
                funcs2 = funcs2 + includes2[i] + ",";
            includes2 = new string[2];
            // After this reset rawlines is only a leftover value, and it is not printed.
            rawlines = 1;
            Console.WriteLine("Started to check syntax....");
            Console.WriteLine("Includes Count = " + cout2.ToString());
            // Main reads the file as UTF-8, so UTF-8 gives back its byte count, less any byte order
            // mark.
            var bytes = System.Text.Encoding.UTF8.GetBytes(script);
            Console.WriteLine("File Bytes = " + Conversions.ToString(bytes.Length) + "\r\n");
            string Error1 = "Too many closed '}'", Error2 = "Too many open '{'", Error4 = "Too many open '('", Error3 = "Too many closed ')'", Error5 = "WARNING: Please add an other '=' after the if.";
            if (OpenBraces < CloseBraces)
            {
                int loopTo2 = checked(CloseBraces - OpenBraces - 1);
                for (int i = 0; i <= loopTo2; i = checked(i + 1))
                    Console.WriteLine("Error>>> " + Error1);
            }

            if (CloseBraces < OpenBraces)
            {
                int loopTo3 = checked(OpenBraces - CloseBraces - 1);
                for (int i = 0; i <= loopTo3; i = checked(i + 1))
                    Console.WriteLine("Error>>> " + Error2);
            }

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
            using (System.IO.StreamReader reader = new System.IO.StreamReader(path))
            {
                string filec = reader.ReadToEnd();
                Console.WriteLine("\r\n=========================================================");
                Module1.FindError(filec);
            }

            Console.ReadLine();
        }
    }
}
