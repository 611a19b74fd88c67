/*
 * Registers the asset module's entity mappings on a model builder as an extension method, so a
 * context's OnModelCreating can apply the goods, category, type, unit, document, document-detail
 * and shop configurations in one call.
 */
using Microsoft.EntityFrameworkCore;
using Entities.AssetsEntities;
using Data.AssetsMappings;

namespace Data.AssetsMaapings
{
    public static class AssetsConfigs
    {
        public static void ApplyAssetsConfigs(this ModelBuilder modelbuilder)
        {

            modelbuilder.ApplyConfiguration(new ApplyGoodsMapping());

            modelbuilder.ApplyConfiguration(new ApplyGoodsCategoryMapping());

            modelbuilder.ApplyConfiguration(new ApplyGoodsTypeMapping());

            modelbuilder.ApplyConfiguration(new ApplyGoodsUnitMapping());

            modelbuilder.ApplyConfiguration(new ApplyAssetesDocumentsMapping());

            modelbuilder.ApplyConfiguration(new ApplyAssetsDocumentsDetailsMapping());

            modelbuilder.ApplyConfiguration(new ApplyShopMapping());
        }
    }
}
