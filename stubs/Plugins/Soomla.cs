// Stand-in for the Soomla store with its billing: the catalogue is kept, and the billing answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class VirtualItem
	{
		public string Name, Description, ItemId;
		protected VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
	}
	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}
	public abstract class PurchaseType { }
	public class PurchaseWithMarket : PurchaseType
	{
		public string ProductId;
		public double Price;
		public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
	}
	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) { PurchaseType = purchaseType; }
	}
	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }
	}
	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}
	public class VirtualCategory { }

	public static class StoreEvents
	{
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		/// <summary>
		/// The payload passed to OnMarketPurchase is always empty and the extra-info dictionary
		/// holds nothing, unlike Soomla, which passes the purchase's payload and the market's
		/// purchase details.
		/// </summary>
		internal static void MarketPurchase(PurchasableVirtualItem item) { OnMarketPurchase?.Invoke(item, "", new Dictionary<string, string>()); }
	}

	public static class SoomlaStore
	{
		internal static IStoreAssets assets;
		public static void Initialize(IStoreAssets storeAssets) { assets = storeAssets; }
	}

	/// <summary>The market's billing. It answers unpaid; only a test may set it to paid.</summary>
	public static class Billing
	{
		static bool paid;
		public static void SetPaidForTest(bool value) { paid = value; }
		internal static bool Charge(PurchaseWithMarket purchase) { return paid; }
	}

	public static class StoreInventory
	{
		/// <summary>Asks the billing for the pack's product; only a paid answer credits it.</summary>
		public static void BuyItem(string itemId)
		{
			VirtualCurrencyPack pack = SoomlaStore.assets?.GetCurrencyPacks().FirstOrDefault(p => p.ItemId == itemId);
			// Only currency packs are looked up here, and an unknown id throws ArgumentException,
			// where Soomla throws its own VirtualItemNotFoundException.
			if (pack == null) throw new ArgumentException("unknown item " + itemId);
			if (pack.PurchaseType is PurchaseWithMarket market && Billing.Charge(market)) StoreEvents.MarketPurchase(pack);
		}
	}
}
