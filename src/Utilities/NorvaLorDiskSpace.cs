namespace Com.DorvoVan.Infrastructure.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;

    /// <summary>
    /// NorvaLorDiskSpace class
    /// </summary>
    public class NorvaLorDiskSpace
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NorvaLorDiskSpace"/> class.  
        /// This constructor detects free space and total size in ProgramFiles drive
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Designjet, Reviewed. It is OK")]
        public NorvaLorDiskSpace()
        {
            string progFilesPath = string.Empty;

            // A 64-bit process, or a 32-bit process under WOW64 (which sets
            // PROCESSOR_ARCHITEW6432), means 64-bit Windows, where the 32-bit Program Files folder
            // is used.
            if (IntPtr.Size == 8 || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable(@"PROCESSOR_ARCHITEW6432")))
            {
                progFilesPath = Environment.GetEnvironmentVariable(@"ProgramFiles(x86)");
            }
            else
            {
                progFilesPath = Environment.GetEnvironmentVariable(@"ProgramFiles");
            }

            // DriveInfo takes a path and keeps only its root, so the second DriveInfo is built
            // from the root name alone, e.g. "C:\Program Files (x86)" gives "C:\".
            DriveInfo driveProgFiles = new DriveInfo(progFilesPath);
            DriveInfo driveDetected = new DriveInfo(driveProgFiles.Name);

            // Both values are read once here, so later calls report space as it was when the
            // object was made.
            this.FreeSpace = driveDetected.AvailableFreeSpace;
            this.TotalSize = driveDetected.TotalSize;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NorvaLorDiskSpace"/> class.  
        /// This constructor detects free space and total size in user specified path
        /// </summary>
        /// <param name="path">path to search used space in Hard Disk</param>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Designjet, Reviewed. It is OK")]
        public NorvaLorDiskSpace(string path)
        {
            // The path must be rooted in a drive letter; DriveInfo does not accept UNC paths.
            DriveInfo driveOfPath = new DriveInfo(path);
            DriveInfo driveDetected = new DriveInfo(driveOfPath.Name);

            this.FreeSpace = driveDetected.AvailableFreeSpace;
            this.TotalSize = driveDetected.TotalSize;
        }

        private long TotalSize { get; set; }

        private long FreeSpace { get; set; }

        /// <summary>
        /// Gets the Total Free Space.
        /// </summary>
        /// <param name="units">Disk size unit.</param>
        /// <returns>Free space in the requested unit</returns>
        public double GetFreeSpace(NorvaLorDiskUnit units = NorvaLorDiskUnit.Bytes)
        {
            // Units are powers of 1024; e.g. 5368709120 bytes reports as 5 in GB.
            double free_space = -1;

            switch (units)
            {
                case NorvaLorDiskUnit.Bytes:
                    free_space = this.FreeSpace;
                    break;
                case NorvaLorDiskUnit.KB:
                    free_space = this.FreeSpace / 1024d;
                    break;
                case NorvaLorDiskUnit.MB:
                    free_space = this.FreeSpace / 1024d / 1024d;
                    break;
                case NorvaLorDiskUnit.GB:
                    free_space = this.FreeSpace / 1024d / 1024d / 1024d;
                    break;
                case NorvaLorDiskUnit.TB:
                    free_space = this.FreeSpace / 1024d / 1024d / 1024d / 1024d;
                    break;
                default:
                    free_space = this.FreeSpace;
                    break;
            }

            return free_space;
        }

        /// <summary>
        /// Gets the Total Disk Size.
        /// </summary>
        /// <param name="units">Disk size unit.</param>
        /// <returns>Total size in the requested unit</returns>
        public double GetTotalSize(NorvaLorDiskUnit units = NorvaLorDiskUnit.Bytes)
        {
            double total_size = 0;

            switch (units)
            {
                case NorvaLorDiskUnit.Bytes:
                    total_size = this.TotalSize;
                    break;
                case NorvaLorDiskUnit.KB:
                    total_size = this.TotalSize / 1024d;
                    break;
                case NorvaLorDiskUnit.MB:
                    total_size = this.TotalSize / 1024d / 1024d;
                    break;
                case NorvaLorDiskUnit.GB:
                    total_size = this.TotalSize / 1024d / 1024d / 1024d;
                    break;
                case NorvaLorDiskUnit.TB:
                    total_size = this.TotalSize / 1024d / 1024d / 1024d / 1024d;
                    break;
                default:
                    total_size = this.TotalSize;
                    break;
            }

            return total_size;
        }
    }
}
