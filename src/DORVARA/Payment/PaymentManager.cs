/*
 * Keeps one process-wide manager that holds the chosen payment service and a lookup of configured
 * items by their string id. Initialize must run before Instance is used: it builds the manager
 * from the config's consumable and non-consumable lists, then initializes the service with the
 * same config. BuyItem resolves an id through the lookup and hands the item and both callbacks to
 * the service; for an unknown id it only logs an error, and neither callback runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DORVARA.Payment
{
	public class PaymentManager
	{
		private IPaymentService paymentService;

		private static PaymentManager instance;

		private IDictionary<string, Item> itemCache;

		private PaymentManager()
		{
		}

		private PaymentManager(IItemConfig config, IPaymentService service)
		{
			this.paymentService = service;
			this.itemCache = new Dictionary<string, Item>();
			Item[] items = config.GetItems();
			if (items != null)
			{
				foreach (Item item in items)
				{
					// Dictionary.Add throws on a repeated ItemId, including an id that appears in
					// both lists.
					this.itemCache.Add(item.ItemId, item);
				}
			}
			Item[] nonconsumableItems = config.GetNonconsumableItems();
			if (nonconsumableItems != null)
			{
				foreach (Item item in nonconsumableItems)
				{
					this.itemCache.Add(item.ItemId, item);
				}
			}
		}

		public static PaymentManager Instance
		{
			get
			{
				if (PaymentManager.instance == null)
				{
					Debug.LogError("you should call Initialize first before you can get a PaymentManager Instance");
				}
				return PaymentManager.instance;
			}
		}

		public static void Initialize(IItemConfig config, IPaymentService service)
		{
			if (config == null)
			{
				Debug.LogError("Item Config should not be null");
				return;
			}
			if (service == null)
			{
				Debug.LogError("PaymentService should not be null");
				return;
			}
			// Each successful call replaces the instance, and it is set before service.Initialize
			// runs.
			PaymentManager.instance = new PaymentManager(config, service);
			service.Initialize(config);
		}

		public void BuyItem(string itemId, Action<Item> succ, Action<string> fail)
		{
			Item item = this.GetItem(itemId);
			if (item != null)
			{
				this.paymentService.BuyItem(item, succ, fail);
			}
			else
			{
				Debug.LogError("no item found with id:" + itemId);
			}
		}

		public Item GetItem(string itemId)
		{
			if (this.itemCache.ContainsKey(itemId))
			{
				return this.itemCache[itemId];
			}
			return null;
		}
	}
}
