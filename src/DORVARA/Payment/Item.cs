/*
 * Holds one purchasable product: a string id, a numeric id, a title, a price, an amount and a
 * type. Price and amount live in obscured fields from the anti-cheat library, and the public
 * properties convert to and from plain double and int, so callers only ever see ordinary values.
 */
using CodeStage.AntiCheat.ObscuredTypes;

namespace DORVARA.Payment
{
	public class Item
	{
		private ObscuredDouble _price;
		private ObscuredInt _amount;

		public Item()
		{
		}

		public Item(string itemId, int intId, double price, int amount)
		{
			this.ItemId = itemId;
			this.ItemIntId = intId;
			this.Price = price;
			this.Amount = amount;
			this.Type = ItemType.Consumable;
			this.Title = string.Empty;
		}

		/// <summary>
		/// Unlike the four-argument constructor, this one never sets Title, so it stays null rather
		/// than empty.
		/// </summary>
		public Item(string itemId, int intId, double price, int amount, ItemType type)
		{
			this.ItemId = itemId;
			this.ItemIntId = intId;
			this.Price = price;
			this.Amount = amount;
			this.Type = type;
		}

		public Item(string itemId, string title, int intId, double price, int amount, ItemType type)
		{
			this.ItemId = itemId;
			this.Title = title;
			this.ItemIntId = intId;
			this.Price = price;
			this.Amount = amount;
			this.Type = type;
		}

		public string ItemId { get; set; }

		public string Title { get; set; }

		public int ItemIntId { get; set; }

		public double Price
		{
			get
			{
				return this._price;
			}
			set
			{
				this._price = value;
			}
		}

		public int Amount
		{
			get
			{
				return this._amount;
			}
			set
			{
				this._amount = value;
			}
		}

		public ItemType Type { get; set; }
	}
}
