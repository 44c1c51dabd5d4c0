// Stand-in for Soomla's IStoreAssets (Soomla Unity store, not available here): what a game hands the store
// to describe its catalogue.
namespace Soomla
{
    public interface IStoreAssets
    {
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
        NonConsumableItem[] GetNonConsumableItems();
    }
}
