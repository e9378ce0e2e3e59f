/*
 * Decides whether the system drive has room to install drivers for every device. It asks the size
 * counter for each device's requirement and sums the results, then reads the free space on the
 * drive that holds the Windows system directory. The check passes only when free space strictly
 * exceeds the total. Every run also stores the difference in megabytes, both in a field used for
 * logging and in a static member on InsufficientDiskSpace. Any exception makes the check return
 * false, and the fixed exit code and error view model below then describe the failure.
 */
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Helpers;
using Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader.Loaders;
using Installer.Core.Helpers;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.InfFilesReader;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.Kernel32Api;
using Installer.ViewModels.InstallerStages;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Validators
{
    public class DiskSpaceValidator : IDiskSpaceValidator
    {
        /// <summary>
        /// Driver installation process counter.
        /// </summary>
        private readonly IDriverInstallSizeCounter _driverInstallSizeCounter;

        /// <summary>
        /// Converter for changing bytes to MB.
        /// </summary>
        private readonly IBytesToMegaBytesConverter _bytesToMegaBytesConverter;

        /// <summary>
        /// Missing disk space.
        /// </summary>
        private double _missingDiskSpaceInMb;

        /// <summary>
        /// Constructor for DiskSpaceValidator
        /// </summary>
        /// <param name="driverInstallSizeCounter">Driver installation process counter.</param>
        /// <param name="bytesToMegaBytesConverter">Converter for changing bytes to MB.</param>
        public DiskSpaceValidator(IDriverInstallSizeCounter driverInstallSizeCounter, IBytesToMegaBytesConverter bytesToMegaBytesConverter)
        {
            _driverInstallSizeCounter = driverInstallSizeCounter;
            _bytesToMegaBytesConverter = bytesToMegaBytesConverter;
        }

        public WinExitCodes ExitCodeOnError => WinExitCodes.InsufficientDiskSpaceFail;

        /// <summary>
        /// A new view model is built on every read of this property.
        /// </summary>
        public ErrorStageViewModel ViewModelOnFailure => new ErrorStageViewModel(HandledExceptionType.InsufficientDiskSpace);

        public async Task<bool> IsPlatformPreparedAsync(ICollection<DeviceDataBundle> devicesData)
        {
            try
            {
                // Throws if any device lacks a matching INF or if devicesData is null. The catch
                // below turns that into a failed check.
                long requiredDiskSpace = await GetRequiredSizeForDevicesAsync(devicesData).ConfigureAwait(false);
                ulong freeSystemDiskSpace = GetSystemDiskFreeSpace();

                // Convert.ToInt64 throws OverflowException for free space above long.MaxValue, and
                // that is also caught and reported as a failure.
                bool isFreeSpaceForInstallation = IsFreeSpaceForInstallation(MapUlongToLong(freeSystemDiskSpace), requiredDiskSpace);
                // Runs even when there is enough space, in which case the stored value is
                // negative.
                SetMissingDiskSpace(freeSystemDiskSpace, requiredDiskSpace);
                // The argument is negated, so true here means the drive is short of space.
                LogDependedOnSpaceResult(!isFreeSpaceForInstallation);

                return isFreeSpaceForInstallation;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while checking if platform is prepared for DiskSpaceValidator.");
            }

            return false;
        }

        /// <summary>
        /// Gets the amount of free space on the system disk.
        /// </summary>
        /// <returns>Free space in bytes.</returns>
        public virtual ulong GetSystemDiskFreeSpace()
        {
            // Yields the drive root of the system directory, for example "C:\" for
            // "C:\Windows\system32". A null root is replaced by an empty string.
            var systemDiskDrivePath = Path.GetPathRoot(Environment.SystemDirectory);

            return Kernel32Api.GetDiskFreeSpace(systemDiskDrivePath ?? string.Empty);
        }

        /// <summary>
        /// Gets required space for all supported drivers.
        /// </summary>
        /// <param name="devicesData">Information about devices.</param>
        /// <returns>Required size in bytes.</returns>
        public virtual async Task<long> GetRequiredSizeForDevicesAsync(ICollection<DeviceDataBundle> devicesData)
        {
            if (devicesData is null)
            {
                throw new ArgumentNullException(nameof(devicesData));
            }

            long requiredSizeForDevices = 0;

            foreach (DeviceDataBundle dev in devicesData)
            {
                // Each device is measured on the thread pool, but each result is awaited before
                // the next device starts, so devices are measured one after another. A device
                // whose measurement fails inside the counter contributes 0.
                long sizeForSingleDevice = await Task.Run(() => GetRequiredSizeForSingleDevice(dev)).ConfigureAwait(false);
                requiredSizeForDevices += sizeForSingleDevice;
            }

            return requiredSizeForDevices;
        }

        private static void LogNoNeedOfAdditionalSpace()
        {
            Logger.Warning("The specified devices don't need any additional space for installation.");
        }

        private static void LogMissingSpaceMsg(double missingFreeSpaceInMb)
        {
            Logger.Message($"There is space for driver installation. Missing space: {Math.Round(missingFreeSpaceInMb)} MB.");
        }

        private static bool IsFreeSpaceForInstallation(long freeDiskSpace, long requiredSize)
        {
            // Strictly greater than, so free space equal to the requirement fails the check. For
            // example, 100 bytes free and 100 bytes required gives false.
            return freeDiskSpace > requiredSize;
        }

        private static long MapUlongToLong(ulong ulongValue)
        {
            return Convert.ToInt64(ulongValue);
        }

        private void SetMissingDiskSpace(ulong freeSpace, long requiredSizeForInstallation)
        {
            long freeSystemDiskSpace = MapUlongToLong(freeSpace);
            // Positive when the drive is short and negative when it has spare room. Example: 629
            // 145 600 required and 1 073 741 824 free gives -444 596 224 bytes, which is -424 MB.
            long missingDiskSpace = requiredSizeForInstallation - freeSystemDiskSpace;
            double missingDiskSpaceInMb = _bytesToMegaBytesConverter.ConvertBytesToMegabytes(missingDiskSpace);

            _missingDiskSpaceInMb = missingDiskSpaceInMb;
            // Because this member is static, the value outlives this instance and is overwritten
            // by the next run.
            InsufficientDiskSpace.MissingSpaceInMb = missingDiskSpaceInMb;
        }

        private long GetRequiredSizeForSingleDevice(DeviceDataBundle deviceData)
        {
            // A device without a matching INF cannot be measured. IsPlatformPreparedAsync catches
            // this exception and reports the whole check as failed.
            if (deviceData.MatchingInstallerInf is null)
            {
                throw new InvalidOperationException("Cannot measure required space. Matching INF file is null.");
            }

            return _driverInstallSizeCounter.GetInstallationSize(deviceData.Device, deviceData.MatchingInstallerInf);
        }

        /// <summary>
        /// True means the drive is short of space. In that case the rounded missing megabytes from
        /// the last SetMissingDiskSpace are logged.
        /// </summary>
        private void LogDependedOnSpaceResult(bool isMoreSpaceRequired)
        {
            if (isMoreSpaceRequired)
            {
                LogMissingSpaceMsg(_missingDiskSpaceInMb);
                return;
            }

            LogNoNeedOfAdditionalSpace();
        }
    }
}
