/*
 * Tests drive Module1's checker by pointing Console output at a StringWriter, calling FindError or
 * Main, and splitting the captured report into lines. Error lines are those starting with
 * "Error>>> ", so assertions compare the exact error messages and their count, while other report
 * lines are checked by membership.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace GSC_Error_Checker.Tests
{
    // Console is shared, so every test stays in this one class, which xunit runs one test at a time.
    public class Module1Tests
    {
        private static string[] Lines(string report)
        {
            // Splitting on both "\r\n" and "\n" lets reports with either line ending be compared
            // line by line.
            return report.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        }

        private static string[] ErrorLines(string report)
        {
            return Lines(report).Where(l => l.StartsWith("Error>>> ")).ToArray();
        }

        private static string Check(string script)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            Module1.FindError(script);
            return output.ToString();
        }

        [Fact]
        public void MainReportsIncludesBytesAndSurplusBraces()
        {
            // One include and one '}' after main's closed body, so the test expects one include, a
            // single surplus-brace error and no other errors.
            string script = "#include maps\\_utility;\r\nmain()\r\n{\r\n  foo(1);\r\n}\r\n}\r\n";
            string path = Path.GetTempFileName();
            File.WriteAllText(path, script);
            var output = new StringWriter();
            Console.SetIn(new StringReader(path + "\r\n"));
            Console.SetOut(output);

            Module1.Main();
            File.Delete(path);

            string report = output.ToString();
            string[] lines = Lines(report);
            Assert.Contains("Enter the script path:", lines);
            Assert.Contains("Includes Count = 1", lines);
            // The script is plain ASCII, so its character count equals its byte count on disk.
            Assert.Contains("File Bytes = " + script.Length, lines);
            Assert.Equal(new[] { "Error>>> Too many closed '}'" }, ErrorLines(report));
            Assert.Contains("Finished to check the syntax.", report);
        }

        [Theory]
        [InlineData("main()\r\n{\r\n  foo(1);\r\n}\r\n", null, 0)]
        [InlineData("{\r\n}\r\n}\r\n}\r\n", "Too many closed '}'", 2)]
        [InlineData("{\r\n{\r\n}\r\n", "Too many open '{'", 1)]
        [InlineData("foo(a))\r\n", "Too many closed ')'", 1)]
        [InlineData("foo((a)\r\n", "Too many open '('", 1)]
        [InlineData("foo(); // } )\r\n", null, 0)]
        [InlineData("main()\n{\n// note\n}\n", null, 0)]
        public void FindErrorPrintsOneLinePerSurplusBracket(string script, string message, int count)
        {
            // A null message with count 0 gives an empty sequence, so those scripts must print no
            // error line. "{ } } }" has two surplus '}', so two identical lines are expected.
            Assert.Equal(Enumerable.Repeat("Error>>> " + message, count), ErrorLines(Check(script)));
        }

        [Fact]
        public void FindErrorTakesManyIncludesAndCalls()
        {
            // Thirty includes and 500 calls, which must all be counted without any error.
            string script = string.Concat(Enumerable.Repeat("#include common;\r\n", 30)) + string.Concat(Enumerable.Repeat("f();\r\n", 500));

            string report = Check(script);

            Assert.Contains("Includes Count = 30", Lines(report));
            Assert.Empty(ErrorLines(report));
        }
    }
}
