/*
 * Runs the program entry point Module1.main in process. With --help it must print usage and the
 * action names to standard output and return 0; an unknown action, or an action given without an
 * -i= input, must return 1.
 */
using System;
using System.IO;
using Xunit;

namespace icm.Tests
{
    public class HelpTests
    {
        public HelpTests() { Folders.Init(); }

        [Fact]
        public void HelpPrintsUsageAndActions()
        {
            var output = new StringWriter();
            var saved = Console.Out;
            // Output is captured in a StringWriter and restored in finally, so a failing assert
            // cannot leave Console.Out redirected for the tests that follow.
            Console.SetOut(output);
            try
            {
                Assert.Equal(0, Module1.main(new[] { "--help" }));
            }
            finally
            {
                Console.SetOut(saved);
            }
            string text = output.ToString();
            Assert.Contains("usage:", text);
            Assert.Contains("import", text);
            Assert.Contains("export", text);
            Assert.Contains("dump", text);
        }

        [Theory]
        [InlineData("frobnicate", "-i=a.xml")]
        [InlineData("import")]
        public void UnknownActionOrMissingInputExitsWithOne(params string[] args)
        {
            Assert.Equal(1, Module1.main(args));
        }
    }
}
