/*
 * Checks, in the LocalMachine registry, that reading an absent value creates it empty and that a
 * later write reads back.
 */
using Microsoft.Win32;
using Xunit;

namespace briviVo.Tests
{
    public class ToolsTests
    {
        private const string SubKey = "Software\\calraRix\\briviVo.Tests";

        [Fact]
        public void GetKeyCreatesTheValueEmptyAndSetKeyKeepsTheServer()
        {
            // Passing false keeps a missing key from throwing, so each run starts from nothing.
            Registry.LocalMachine.DeleteSubKeyTree(SubKey, false);

            Assert.Equal("", Tools.get_key(SubKey, "talleRel_URL"));
            // Reading the registry directly proves get_key stored the value.
            Assert.Equal("", Registry.LocalMachine.OpenSubKey(SubKey).GetValue("talleRel_URL"));

            Tools.set_key(SubKey, "talleRel_URL", "servidor.example");
            Assert.Equal("servidor.example", Tools.get_key(SubKey, "talleRel_URL"));

            Registry.LocalMachine.DeleteSubKeyTree(SubKey, false);
        }
    }
}
