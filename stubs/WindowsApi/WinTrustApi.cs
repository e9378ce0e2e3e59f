// Stand-in for the Authenticode file signature check of Windows WinTrust: a file counts as signed
// when it is a PE file whose certificate table is present.
using System;
using System.IO;
using System.Reflection.PortableExecutable;

namespace Installer.Core.WindowsApi.WinTrustApi
{
    public static class WinTrustApi
    {
        public static bool VerifyFileSignature(string filePath)
        {
            try
            {
                using var stream = File.OpenRead(filePath);
                using var peReader = new PEReader(stream);
                return peReader.PEHeaders.PEHeader?.CertificateTableDirectory.Size > 0;
            }
            catch (BadImageFormatException)
            {
                return false;
            }
        }
    }
}
