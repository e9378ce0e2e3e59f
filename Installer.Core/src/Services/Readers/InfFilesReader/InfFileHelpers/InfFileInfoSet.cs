using System;
using Installer.Core.WindowsApi.SetupApi;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers
{
    public partial class InfFileInfoSet
    {
        /// <summary>
        /// Closes the open handle; reading InfHandle afterwards opens the file again.
        /// </summary>
        public void Release()
        {
            SetupApi.CloseInfFile(_infHandle);
            _infHandle = IntPtr.Zero;
        }
    }
}
