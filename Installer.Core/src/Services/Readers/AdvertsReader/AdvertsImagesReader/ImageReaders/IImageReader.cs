/*
 * Asynchronously returns a list of advert image models for a requested amount.
 */
using Installer.Core.Models.Advertisement;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Core.Services.Readers.AdvertsReader.AdvertsImagesReader.ImageReaders
{
    public interface IImageReader
    {
        Task<List<AdvertImageModel>> GetAdvertsImagesAsync(int neededAdvertAmount);
    }
}
