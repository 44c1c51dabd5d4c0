using System;
using DORVARA;
using DORVARA.Payment;

namespace DORVARA.Payment {
    /// <summary>
    ///  1.管理所有可购买的收费点对象.
    ///  2.提供支付调用接口.
    /// </summary>
    public interface IPaymentService {

        ///<summary>
        ///  购买商品
        ///  1.检查支付原计划
        ///  2.检查渠道剥离插件加载 (GoogleGP, Qihu360, )
        ///  3.发起支付
        ///  4.支付完成回调
        /// </summary>
        void BuyItem(Item item, Action<Item> succ, Action<string> fail);

        ///<summary>
        ///  初始化支付服务
        ///  1.调用渠道接口初始化
        ///</summary>
        void Initialize(IItemConfig config);
    }
}
