/*
 * Runs the registry, version, disk space and architecture helpers against the real machine.
 * Registry tests work in HKEY_CURRENT_USER under a key path that includes a new GUID for each test
 * instance, so tests never share keys. Sub keys are deleted one level at a time unless the tree
 * delete is used. Version tests read a version string from the registry and compare it with
 * NorvaLorVersion. Disk space results are checked against DriveInfo for the same root.
 */
namespace Com.DorvoVan.Infrastructure.Tests
{
    using System;
    using System.IO;
    using Com.DorvoVan.Infrastructure.Utilities;
    using Microsoft.Win32;
    using Xunit;

    /// <summary>
    /// Registry, versions, disk space and architecture, on this machine.
    /// </summary>
    public class UtilitiesTests
    {
        /// <summary>
        /// Every registry call here uses the current user hive.
        /// </summary>
        private const NorvaLorTypeOfRegistryBase User = NorvaLorTypeOfRegistryBase.HKeyCurrentUser;

        /// <summary>
        /// A new GUID for each test instance gives each test its own key path; the "N" format drops
        /// the hyphens.
        /// </summary>
        private readonly string keyPath = @"Software\DorvoVanTests\" + Guid.NewGuid().ToString("N");

        [Fact]
        public void RegistryKeysAndEntriesAreCreatedReadCountedAndDeleted()
        {
            // Creating the "Printers" sub key also creates the key path above it, because the next
            // entry is written to this.keyPath, which nothing else creates first.
            Assert.True(NorvaLorModifyRegistry.CreateKeyRegister("Printers", this.keyPath, User));
            Assert.True(NorvaLorModifyRegistry.CreateRegisterEntry("VERSION", "1.2.0.0", this.keyPath, RegistryValueKind.String, User));

            // The existence check takes the full path and a registry view, here the 32-bit one.
            Assert.True(NorvaLorModifyRegistry.ExistKeyRegister(this.keyPath + @"\Printers", RegistryView.Registry32, User));
            Assert.True(NorvaLorModifyRegistry.ExistRegisterEntry("VERSION", this.keyPath, User));
            // The entry was written as "VERSION" and is read as "Version", which works because
            // registry value names are case-insensitive.
            Assert.Equal("1.2.0.0", NorvaLorModifyRegistry.ReadRegisterEntry("Version", this.keyPath, User));
            Assert.Equal(1, NorvaLorModifyRegistry.CountRegistryKeyEntries(this.keyPath, User));
            // The key holds one value and one sub key, so both counts are one.
            Assert.Equal(1, NorvaLorModifyRegistry.CountRegistrySonKeys(this.keyPath, User));
            Assert.NotNull(NorvaLorModifyRegistry.GetKeyRegister(this.keyPath, User));

            Assert.True(NorvaLorModifyRegistry.DeleteKeyRegister("Printers", this.keyPath, User));
            Assert.False(NorvaLorModifyRegistry.ExistKeyRegister(this.keyPath + @"\Printers", RegistryView.Registry32, User));
        }

        [Fact]
        public void DeleteKeyRegisterRefusesAKeyWithChildrenThatDeleteKeyTreeRegisterRemoves()
        {
            NorvaLorModifyRegistry.CreateKeyRegister("Child", this.keyPath + @"\Parent", User);

            // A plain delete fails while the key has a child. The tree delete then removes it, and
            // a second tree delete fails because the key is gone.
            Assert.False(NorvaLorModifyRegistry.DeleteKeyRegister("Parent", this.keyPath, User));
            Assert.True(NorvaLorModifyRegistry.DeleteKeyTreeRegister("Parent", this.keyPath, User));
            Assert.False(NorvaLorModifyRegistry.ExistKeyRegister(this.keyPath + @"\Parent", RegistryView.Registry32, User));
            Assert.False(NorvaLorModifyRegistry.DeleteKeyTreeRegister("Parent", this.keyPath, User));
        }

        [Fact]
        public void MissingKeysAndEmptyNamesGiveNoResult()
        {
            Assert.False(NorvaLorModifyRegistry.ExistKeyRegister(this.keyPath, RegistryView.Registry32, User));
            Assert.Null(NorvaLorModifyRegistry.GetKeyRegister(this.keyPath, User));
            Assert.False(NorvaLorModifyRegistry.ExistRegisterEntry("VERSION", this.keyPath, User));
            Assert.Null(NorvaLorModifyRegistry.ReadRegisterEntry("VERSION", this.keyPath, User));
            // Writing an entry fails when its key does not exist; the key is not created on
            // demand.
            Assert.False(NorvaLorModifyRegistry.CreateRegisterEntry("VERSION", "1.0", this.keyPath, RegistryValueKind.String, User));
            Assert.Equal(0, NorvaLorModifyRegistry.CountRegistryKeyEntries(this.keyPath, User));
            Assert.False(NorvaLorModifyRegistry.CreateKeyRegister(string.Empty, this.keyPath, User));
            Assert.False(NorvaLorModifyRegistry.DeleteKeyRegister(null, this.keyPath, User));
        }

        [Fact]
        public void VersionsAreReadFromTheRegistryAndCompared()
        {
            NorvaLorModifyRegistry.CreateKeyRegister("App", this.keyPath, User);
            NorvaLorModifyRegistry.CreateRegisterEntry("APPVERSION", "14.1.59.1015", this.keyPath + @"\App", RegistryValueKind.String, User);

            // "AppVersion" finds the "APPVERSION" value, since value names are matched regardless
            // of case.
            string installed = NorvaLorVersion.GetVersionFromRegistry("AppVersion", this.keyPath + @"\App", User, RegistryView.Registry32);

            Assert.Equal("14.1.59.1015", installed);
            Assert.True(NorvaLorVersion.IsNewVersionAvailable(installed, "15.6.0.447"));
            Assert.False(NorvaLorVersion.IsNewVersionAvailable("15.6.0.447", installed));
            // A missing value gives an empty string, unlike ReadRegisterEntry, which gives null.
            Assert.Equal(string.Empty, NorvaLorVersion.GetVersionFromRegistry("DriverVersion", this.keyPath + @"\App", User, RegistryView.Registry32));
        }

        [Fact]
        public void UnreadableVersionsAreNeverNewer()
        {
            // A single number gives null, while two parts are enough, matching System.Version's
            // need for at least major and minor.
            Assert.Null(NorvaLorVersion.ParseVersion("15"));
            Assert.Equal(new Version(15, 6), NorvaLorVersion.ParseVersion("15.6"));
            // A version that cannot be parsed, including an empty string, never reports an update.
            Assert.False(NorvaLorVersion.IsNewVersionAvailable("15.a", "16.0"));
            Assert.False(NorvaLorVersion.IsNewVersionAvailable(string.Empty, "16.0"));
        }

        [Fact]
        public void DiskSpaceIsGivenInEachUnit()
        {
            DriveInfo drive = new DriveInfo("/");
            NorvaLorDiskSpace space = new NorvaLorDiskSpace("/");

            Assert.Equal(drive.TotalSize, space.GetTotalSize());
            // Each unit divides by 1024 once more than the one below, so GB is bytes divided by
            // 1024 three times and TB four times.
            Assert.Equal(drive.TotalSize / 1024d / 1024d / 1024d, space.GetTotalSize(NorvaLorDiskUnit.GB));
            Assert.Equal(drive.TotalSize / 1024d / 1024d / 1024d / 1024d, space.GetTotalSize(NorvaLorDiskUnit.TB));
            // Free space in KB must be at least 1 and no more than the total size in KB.
            Assert.InRange(space.GetFreeSpace(NorvaLorDiskUnit.KB), 1, drive.TotalSize / 1024d);
        }

        [Fact]
        public void DiskSpaceDefaultsToTheProgramFilesDrive()
        {
            // Pointing both Program Files variables at the root makes the default constructor
            // measure the same drive as DriveInfo("/").
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", "/");
            Environment.SetEnvironmentVariable("ProgramFiles", "/");

            Assert.Equal(new DriveInfo("/").TotalSize, new NorvaLorDiskSpace().GetTotalSize(NorvaLorDiskUnit.Bytes));
        }

        [Fact]
        public void ArchitectureFollowsTheSystemX86Folder()
        {
            // On 64-bit Windows the SystemX86 folder is SysWOW64, while on a 32-bit system it is
            // System32, and the helper must agree with this check.
            bool is64 = !Environment.GetFolderPath(Environment.SpecialFolder.SystemX86).ToUpperInvariant().Contains("SYSTEM32");

            Assert.Equal(is64, ArchitectureOS.Is64Architecture());
            Assert.Equal(is64 ? "x64" : "x86", ArchitectureOS.ArchitectureValue);
        }
    }
}
