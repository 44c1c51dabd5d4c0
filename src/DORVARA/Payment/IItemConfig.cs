using DORVARA;

namespace DORVARA.Payment {
    /// <summary>
    /// Supplies the item catalogue that IPaymentService.Initialize receives, and GetVersion tells
    /// config revisions apart.
    /// </summary>
    public interface IItemConfig {

        /// <summary>
        /// 获取配置文件版本号
        /// </summary>
        /// <returns>返回实际是int类型</returns>
        int GetVersion();

        /// <summary>
        /// 获得所有的计费配置.
        /// </summary>
        /// <returns>IItem的子类列表</returns>
        Item[] GetItems();

        /// <summary>
        /// 获得永久计费配置.
        /// </summary>
        /// <returns>IItem的子类列表</returns>
        Item[] GetNonconsumableItems();
    }
}
