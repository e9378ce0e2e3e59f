/*
 * Builds a typed IDevice from a DeviceInfo in two lookups: the device's setup class GUID is mapped
 * to a DeviceSetupClassType, and that type is mapped to a constructor delegate. CreateDeviceAsync
 * runs the lookup in GetDeviceCreationFunc on a thread-pool task, then calls the chosen delegate.
 * GUIDs missing from the first table fall back to GeneralDevice, and so do types missing from the
 * second. Errors are logged and turned into a null result instead of being thrown. Both tables are
 * static, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader.DeviceManagerApi;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.DevicesReader
{
    public class DeviceFactory : IDeviceFactory
    {
        /// <summary>
        /// Guid.Empty maps to Unknown, so a device with no class GUID becomes an UnknownDevice.
        /// Extension, SoftwareComponent, System and USBDevice have no constructor entry below, so
        /// they are logged as unsupported and built as GeneralDevice.
        /// </summary>
        public static readonly IDictionary<Guid, DeviceSetupClassType> DeviceSetupClassesDefinitions =
            new Dictionary<Guid, DeviceSetupClassType>

            {
                {Guid.Empty, DeviceSetupClassType.Unknown},
                {new Guid("{4d36e968-e325-11ce-bfc1-08002be10318}"), DeviceSetupClassType.Display},
                {new Guid("{e2f84ce7-8efa-411c-aa69-97454ca4cb57}"), DeviceSetupClassType.Extension},
                {new Guid("{4d36e96c-e325-11ce-bfc1-08002be10318}"), DeviceSetupClassType.Media},
                {new Guid("{5c4c3332-344d-483c-8739-259e934c9cc8}"), DeviceSetupClassType.SoftwareComponent},
                {new Guid("{4d36e97d-e325-11ce-bfc1-08002be10318}"), DeviceSetupClassType.System},
                {new Guid("{88BAE032-5A81-49f0-BC3D-A4FF138216D6}"), DeviceSetupClassType.USBDevice}
            };

        /// <summary>
        /// Only Display, Unknown and Media have dedicated device types. A type gets its own device
        /// class only if it has an entry both here and in the GUID table.
        /// </summary>
        private static readonly
            IDictionary<DeviceSetupClassType, Func<DeviceInfo, IDevice>> DeviceCreationDefinitions =
                new Dictionary<DeviceSetupClassType, Func<DeviceInfo, IDevice>>
                {
                    {DeviceSetupClassType.Display, deviceInfo => new DisplayDevice(deviceInfo)},
                    {DeviceSetupClassType.Unknown, deviceInfo => new UnknownDevice(deviceInfo)},
                    {DeviceSetupClassType.Media, deviceInfo => new MediaDevice(deviceInfo)}
                };

        private static readonly Func<DeviceInfo, IDevice> DefaultCreationFunc = deviceInfo => new GeneralDevice(deviceInfo);

        public async Task<IDevice> CreateDeviceAsync(DeviceInfo deviceInfo)
        {
            try
            {
                var creationFunc = await Task.Run(() => GetDeviceCreationFunc(deviceInfo)).ConfigureAwait(false);
                if (creationFunc == null)
                {
                    // The lookup returns null only after it has caught and logged an exception,
                    // for example for a null deviceInfo. That case is therefore logged twice: once
                    // there and once in the catch below.
                    throw new InvalidOperationException("The creation function is NULL.");
                }

                return creationFunc(deviceInfo);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex,
                    $"Something went wrong while creating device. Device name = \"{deviceInfo?.Description ?? "NULL"}\", Guid = \"{deviceInfo?.ClassGuid.ToString() ?? "NULL"}\".");
            }

            // Callers get null for every failure, including an exception thrown by a device
            // constructor.
            return null;
        }

        private static Func<DeviceInfo, IDevice> GetDeviceCreationFunc(DeviceInfo deviceInfo)
        {
            try
            {
                if (deviceInfo == null)
                {
                    throw new ArgumentNullException(nameof(deviceInfo));
                }

                var deviceClassGuid = deviceInfo.ClassGuid;
                if (!DeviceSetupClassesDefinitions.ContainsKey(deviceClassGuid))
                {
                    return DefaultCreationFunc;
                }

                var deviceSetupType = DeviceSetupClassesDefinitions[deviceClassGuid];
                if (!DeviceCreationDefinitions.ContainsKey(deviceSetupType))
                {
                    Logger.Warning(
                        $"The specified device is not supported by the installer. Device name = \"{deviceInfo.Description ?? "NULL"}\", Guid = \"{deviceInfo.ClassGuid.ToString() ?? "NULL"}\".");
                    return DefaultCreationFunc;
                }

                return DeviceCreationDefinitions[deviceSetupType];
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            return null;
        }
    }
}
