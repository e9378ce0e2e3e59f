/*
 * Builds a readable text block describing a set of devices, listing each device's name, version,
 * instance path and manufacturer in its own braces under a header supplied by the caller. Any
 * failure, including a null device sequence, is logged and becomes an empty string, so callers
 * never get an exception from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Collectors.DeviceCollector
{
    public class DeviceDetailsPreparer : IDeviceDetailsPreparer
    {
        public string PrepareDetailedInfoAboutDevices(IEnumerable<IDevice> devices, string header)
        {
            try
            {
                if (devices == null)
                {
                    throw new ArgumentNullException(nameof(devices));
                }

                var detailedInfoBuilder = new System.Text.StringBuilder();
                detailedInfoBuilder.AppendLine();
                detailedInfoBuilder.Append(header);
                // The output starts with a line break and the header, then "{". For header
                // "Devices:" and one device with only DisplayName "X" set, it gives a line break,
                // "Devices:{", a line break, "  {", "    Device detected: X", "    Version: NULL",
                // the other two NULL lines and then "  }}".
                detailedInfoBuilder.Append('{');

                // An empty sequence gives "{  EMPTY", a line break and then the closing brace.
                if (!devices.Any())
                {
                    detailedInfoBuilder.AppendLine("  EMPTY");
                }

                foreach (var device in devices)
                {
                    // Null entries are skipped and leave no braces or placeholder behind.
                    if (device != null)
                    {
                        detailedInfoBuilder.AppendLine();
                        detailedInfoBuilder.Append("  {");
                        detailedInfoBuilder.AppendLine();

                        detailedInfoBuilder.AppendLine(
                            $"    Device detected: {device.DisplayName ?? "NULL"}"
                        );
                        detailedInfoBuilder.AppendLine(
                            $"    Version: {device.Version ?? "NULL"}"
                        );
                        detailedInfoBuilder.AppendLine(
                            $"    Device Instance Path: {device.DeviceInstancePath ?? "NULL"}"
                        );
                        detailedInfoBuilder.AppendLine(
                            $"    Device manufacturer: {device.Manufacturer ?? "NULL"}"
                        );

                        detailedInfoBuilder.Append("  }");
                    }
                }

                detailedInfoBuilder.Append('}');
                return detailedInfoBuilder.ToString();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while preparing detailed info about devices.");
            }

            // Reached only after the catch, so an empty string always means the failure was
            // logged.
            return string.Empty;
        }
    }
}
