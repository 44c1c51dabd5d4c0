namespace DORVARA.Payment
{
    /// <summary>
    /// This enum represents the Item types of <c>DORVARA.Payment.Item</c>.  
    /// </summary>
	public enum ItemType : int
	{
		/// <summary>
        /// 消耗品——可以重复购买的虚拟物品（每次购买，Google Play里的该物品库存就会增加），比如500Q币，钻石等。
		/// </summary>
        Consumable = 0,
		/// <summary>
        /// 不可消耗品- 用户购买后无法再次购买的虚拟物品（Google Play每人每样最多一件），比如会员等VIP特权，一次性破解版等。
        /// </summary>
		NonConsumable = 1
	}
}
