/*
 * Exposes advert fact models as an AsyncLazy list of AdvertFactModel.
 */
using Installer.Core.Models;
using Installer.Core.Models.Advertisement;
using System.Collections.Generic;

namespace Installer.Core.Services.Readers.AdvertsReader
{
    public interface IAdvertsFactsReader
    {
        AsyncLazy<IList<AdvertFactModel>> AdvertFactModels { get; }
    }
}
