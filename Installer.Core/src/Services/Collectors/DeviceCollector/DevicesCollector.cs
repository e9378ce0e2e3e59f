/*
 * Gathers Device Manager devices into three lists, each built on demand through an AsyncLazy:
 * graphics plus unknown devices matched by the PCI enumerator, the Intel subset of that list, and
 * Intel media devices plus unknown devices matched by the audio enumerator. Each builder runs its
 * lookups concurrently and merges them into one list. On any exception it logs and returns an
 * empty list instead of throwing. The Intel graphics builder reads GfxAndOtherDevices rather than
 * enumerating again. The collector owns the device info set and the two categories, which are
 * created on first use, and releases them in Dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader;
using Installer.Core.Services.Readers.DevicesReader.DeviceManagerApi;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;
using Microsoft.Extensions.Logging;
using LogLevel = NLog.LogLevel;

namespace Installer.Core.Services.Collectors.DeviceCollector
{
    public class DevicesCollector : IDevicesCollector, IDisposable
    {
        private readonly IDeviceDetailsPreparer _deviceDetailsPreparer;
        private readonly IDeviceFactory _deviceFactory;
        /// <summary>
        /// Source of the unknown devices that GetOtherDevicesAsync filters by enumerator; it is
        /// created once in the constructor and disposed with the collector.
        /// </summary>
        private readonly DeviceInfoSet _deviceInfoSet;
        /// <summary>
        /// Both category fields stay null until DisplayCategory or MediaCategory is first read, so
        /// Dispose must null-check them.
        /// </summary>
        private DeviceCategory<DisplayDevice> _displayDeviceCategory;
        private DeviceCategory<MediaDevice> _mediaDeviceCategory;

        public DevicesCollector(IDeviceFactory deviceFactory, IDeviceDetailsPreparer deviceDetailsPreparer)
        {
            _deviceDetailsPreparer = deviceDetailsPreparer ?? throw new ArgumentNullException(nameof(deviceDetailsPreparer));
            _deviceFactory = deviceFactory ?? throw new ArgumentNullException(nameof(deviceFactory));
            _deviceInfoSet = new DeviceInfoSet(true);

            // Only delegates are passed here; no enumeration happens in the constructor.
            GfxAndOtherDevices = new AsyncLazy<ICollection<IDevice>>(GetGfxAndOtherDevicesAsync);
            // This builder reads GfxAndOtherDevices when it runs, which is after construction, so
            // the assignment order within the constructor does not matter.
            IntelGfxAndOtherDevices = new AsyncLazy<ICollection<IDevice>>(GetIntelGfxAndOtherDevicesAsync);
            IntelAudioAndOtherDevices = new AsyncLazy<ICollection<IDevice>>(GetIntelAudioAndOtherDevicesAsync);
        }

        public AsyncLazy<ICollection<IDevice>> IntelGfxAndOtherDevices { get; }
        public AsyncLazy<ICollection<IDevice>> IntelAudioAndOtherDevices { get; }
        public AsyncLazy<ICollection<IDevice>> GfxAndOtherDevices { get; }

        /// <summary>
        /// The category is stored in the field on first access so later reads reuse it and Dispose
        /// can release it.
        /// </summary>
        private DeviceCategory<DisplayDevice> DisplayCategory =>
            _displayDeviceCategory ?? (_displayDeviceCategory =
                new DeviceCategory<DisplayDevice>(_deviceFactory, DeviceSetupClassType.Display));

        private DeviceCategory<MediaDevice> MediaCategory =>
            _mediaDeviceCategory ?? (_mediaDeviceCategory =
                new DeviceCategory<MediaDevice>(_deviceFactory, DeviceSetupClassType.Media));

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Resources are released only when disposing is true; no finalizer is declared, so the
        /// false path does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _deviceInfoSet?.Dispose();
                _displayDeviceCategory?.Dispose();
                _mediaDeviceCategory?.Dispose();
            }
        }

        private void LogGfxAndOtherDevices(ICollection<IDevice> devices)
        {
            Logger.Message(_deviceDetailsPreparer.PrepareDetailedInfoAboutDevices(devices, "List of Graphics and Other Devices in Device Manager: "));
        }

        /// <summary>
        /// Media devices come first in the result, then unknown devices. A failure in the media
        /// lookup empties the whole result, while GetOtherDevicesAsync handles its own failures.
        /// </summary>
        private async Task<ICollection<IDevice>> GetIntelAudioAndOtherDevicesAsync()
        {
            try
            {
                var intelMediaDevicesTask = Task.Run(async () =>
                {
                    var devices = await MediaCategory.Devices;
                    if (devices.Count == 0)
                    {
                        Logger.Message("No Media devices were found.");
                        return new List<MediaDevice>();
                    }

                    // For example, three media devices with one Intel device yield a one-item
                    // list.
                    var intelMediaDev = devices.Where(d => d.IsIntelDevice).ToList();
                    if (intelMediaDev.Count == 0)
                    {
                        Logger.Message("No Intel media devices were found.");
                        return new List<MediaDevice>();
                    }

                    return intelMediaDev;
                });

                var otherDevicesTask = GetOtherDevicesAsync(Constants.EnumeratorForIntelAudioDevices);

                // Once WhenAll completes, the two awaits below only unwrap results. An exception
                // from the media task surfaces here, and the catch then discards the unknown
                // devices too.
                await Task.WhenAll(intelMediaDevicesTask, otherDevicesTask).ConfigureAwait(false);
                var mediaDevices = await intelMediaDevicesTask.ConfigureAwait(false);
                var otherDevices = await otherDevicesTask.ConfigureAwait(false);

                var intelAudioDevices = new List<IDevice>();
                intelAudioDevices.AddRange(mediaDevices);
                intelAudioDevices.AddRange(otherDevices);
                return intelAudioDevices;
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while collecting audio and other devices.");
            }

            return new List<IDevice>();
        }

        /// <summary>
        /// Filters the unknown devices by enumerator and creates a device for each match
        /// concurrently. Results that the factory does not return as UnknownDevice are dropped
        /// without a message.
        /// </summary>
        private async Task<ICollection<UnknownDevice>> GetOtherDevicesAsync(string deviceEnumerator)
        {
            try
            {
                // ToList snapshots the unknown-device set before filtering; the comparison ignores
                // case, and a device without an enumerator is left out.
                var pciDeviceInfoSet = await Task.Run(() =>
                        _deviceInfoSet.UnknownDevices.ToList().Where(dev => string.Equals(dev.TryGetProperty<string>(DevicePropertiesRepository.DeviceEnumeratorName), deviceEnumerator, StringComparison.OrdinalIgnoreCase))
                            .ToList())
                    .ConfigureAwait(false);

                if (pciDeviceInfoSet.Count == 0)
                {
                    Logger.Message("No Unknown PCI devices were found.");
                    return new List<UnknownDevice>();
                }

                // A concurrent bag is used because the creation lambdas may add at the same time,
                // so the output order need not follow the input order.
                var devicesBag = new ConcurrentBag<UnknownDevice>();
                await Task.WhenAll(pciDeviceInfoSet.Select(async devInfo =>
                {
                    var unknownDevice = await _deviceFactory.CreateDeviceAsync(devInfo).ConfigureAwait(false) as UnknownDevice;
                    if (unknownDevice != null) devicesBag.Add(unknownDevice);
                })).ConfigureAwait(false);

                return devicesBag.ToList();
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while getting data about other devices from Device Manager.");
            }

            return new List<UnknownDevice>();
        }

        /// <summary>
        /// Returns the category's own list when it is non-empty, and a new empty list otherwise.
        /// </summary>
        private async Task<ICollection<DisplayDevice>> GetGraphicsDevicesAsync()
        {
            try
            {
                var displayDevices = await DisplayCategory.Devices;
                if (displayDevices.Count == 0)
                {
                    Logger.Message("No Graphics devices were found.");
                    return new List<DisplayDevice>();
                }

                return displayDevices;
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while collecting data about graphics devices from Device Manager.");
            }

            return new List<DisplayDevice>();
        }

        /// <summary>
        /// The result follows the order of the merged list, because AsOrdered keeps it under the
        /// parallel filter. For example, [Intel display, other display, Intel unknown] becomes
        /// [Intel display, Intel unknown].
        /// </summary>
        private async Task<ICollection<IDevice>> GetIntelGfxAndOtherDevicesAsync()
        {
            try
            {
                return (await GfxAndOtherDevices).AsParallel().AsOrdered().Where(d => d.IsIntelDevice).ToList();
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while collecting Intel graphics and unknown devices.");
            }

            return new List<IDevice>();
        }

        /// <summary>
        /// Graphics lookup and unknown-device lookup start before either is awaited, so they
        /// overlap. Both catch their own exceptions, so the catch here covers only the merge and
        /// logging steps.
        /// </summary>
        private async Task<ICollection<IDevice>> GetGfxAndOtherDevicesAsync()
        {
            try
            {
                var gfxDevicesTask = GetGraphicsDevicesAsync();
                var otherDevicesTask = GetOtherDevicesAsync(Constants.EnumeratorForPciDevices);

                await Task.WhenAll(gfxDevicesTask, otherDevicesTask).ConfigureAwait(false);
                var gfxDevices = await gfxDevicesTask.ConfigureAwait(false);
                var otherDevices = await otherDevicesTask.ConfigureAwait(false);

                var devices = new List<IDevice>();
                devices.AddRange(gfxDevices);
                devices.AddRange(otherDevices);

                // The list is logged only when the merge succeeds; the catch path returns an empty
                // list without logging it.
                LogGfxAndOtherDevices(devices);

                return devices;
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while collecting graphics and other devices.");
            }

            return new List<IDevice>();
        }
    }
}
