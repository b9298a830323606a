/*
 * Each test builds a fresh ResourceMachine, runs Resource.exe in it and judges the outcome only by
 * exit codes and the files left behind: the shortcut in the IXVEVO Start menu folder and the flag
 * file in the app's resource folder. The using blocks delete each machine's folder even when an
 * assertion fails.
 */
using System.IO;
using System.Reflection;
using Xunit;

namespace Tests
{
    public class ResourceTests
    {
        [Fact]
        public void installOnSupportedBoardMakesShortcutAndFlagFile()
        {
            using (ResourceMachine machine = new ResourceMachine("158E"))
            {
                Assert.Equal(0, machine.run());

                // The shortcut is saved as Name=value lines with TargetPath first. Backslashes
                // become slashes so that a Windows-style path can match the machine's path, and
                // Trim drops any leftover line-end characters.
                string target = File.ReadAllText(machine.link).Split('\n')[0].Replace('\\', '/').Trim();
                Assert.Equal("TargetPath=" + machine.resourceDir + "HPThermalAssistant.exe", target);

                byte[] embedded;
                // The flag file must equal, byte for byte, the DLL that the Resource assembly
                // carries as an embedded resource.
                using (Stream stream = Assembly.Load("Resource").GetManifestResourceStream("Resource.HPThermalAssistant.dll"))
                {
                    embedded = new byte[stream.Length];
                    stream.Read(embedded, 0, embedded.Length);
                }
                Assert.Equal(embedded, File.ReadAllBytes(machine.flagFile));
            }
        }

        [Fact]
        public void installOnOtherBoardMakesNothing()
        {
            using (ResourceMachine machine = new ResourceMachine("1234"))
            {
                Assert.Equal(0, machine.run());
                // The IXVEVO folder must not exist at all, not even empty.
                Assert.False(Directory.Exists(machine.linkDir));
                Assert.False(File.Exists(machine.flagFile));
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void uninstallRemovesShortcutFlagFileAndEmptyFolder(bool otherShortcut)
        {
            using (ResourceMachine machine = new ResourceMachine("158F"))
            {
                Assert.Equal(0, machine.run());
                // A second shortcut keeps the folder from being empty, so after the uninstall the
                // folder exists exactly when otherShortcut is true.
                if (otherShortcut)
                    File.WriteAllText(machine.linkDir + "Other.lnk", "");

                Assert.Equal(0, machine.run("/uninstall"));

                Assert.False(File.Exists(machine.flagFile));
                Assert.False(File.Exists(machine.link));
                Assert.Equal(otherShortcut, Directory.Exists(machine.linkDir));
            }
        }

        [Fact]
        public void installFailureExitsWith1603()
        {
            using (ResourceMachine machine = new ResourceMachine("158E"))
            {
                // A file stands where the IXVEVO folder goes.
                File.WriteAllText(machine.linkDir.TrimEnd('/'), "");
                // Linux keeps only the low eight bits of an exit code: 1603 arrives as 67.
                Assert.Equal(1603 & 0xFF, machine.run());
            }
        }
    }
}
