/*
 * Runs an unknown command and expects exit 156, the low byte of -100, with a parameter error left
 * in ErrMes.
 */
using System.IO;
using Xunit;

namespace Prescription.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void UnknownCommandExitsWithParamErrAndLeavesMessage()
        {
            Helpers.NewSetting();
            string sOut;
            Assert.Equal(156, Helpers.Run(out sOut, "/nosuch", "A", "B", "C"));
            Assert.Contains("パラメータが不正", File.ReadAllText(Path.Combine(Helpers.Dir, "ErrMes")));
        }
    }
}
