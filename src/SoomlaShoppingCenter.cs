using Soomla.Store;

/// <summary>
/// Defines the virtual currencies and currency packs of the store, and the product IDs
/// that get reported to the market.
/// </summary>
public class SoomlaShoppingCenter : IStoreAssets {
	/// <summary>
	/// Item IDs of the two currencies; each pack's currency argument must be one of these to credit
	/// the right balance.
	/// </summary>
	public const string GOLD_COIN_CURRENCY_ID 			= "currency_gold";
	public const string SILVER_COIN_CURRENCY_ID			= "currency_silver";
	
	/// <summary>
	/// Each pack ID serves both as its Soomla item ID and as its market product ID, so it must
	/// match the product set up in the store console.
	/// </summary>
	public const string silverpack1 						= "silverpack1";
	public const string silverpack2 						= "silverpack2";
	public const string silverpack3 						= "silverpack3";
	
	public const string goldpack1 						= "goldpack1";
	public const string goldpack2 						= "goldpack2";
	public const string goldpack3 						= "goldpack3";
	
	/** Virtual Currencies **/
	public static VirtualCurrency GOLD = new VirtualCurrency(
		"GOLD COIN",						// name
		string.Empty,		                              	// description
		GOLD_COIN_CURRENCY_ID			      	              	  	// item id
	);
	
	public static VirtualCurrency SILVER = new VirtualCurrency(
		"SILVER COIN",						// name
		string.Empty,		                              	// description
		SILVER_COIN_CURRENCY_ID			      	              	  	// item id
		);
		
	/// <summary>
	/// The name and description restate the pack amount, so they must be edited together with the
	/// amount argument.
	/// </summary>
	public static VirtualCurrencyPack SILVER_PACK_1 = new VirtualCurrencyPack(	
		"91,000 SILVER COIN",                                    		// name 
		"91,000 SILVER COIN",                                                                       // description  
		silverpack1,                      								// item id
		91000,                                                             		// number of currencies in the pack
		SILVER_COIN_CURRENCY_ID,                                   	// the currency associated with this pack
		new PurchaseWithMarket(silverpack1, 3000)                     // purchase type and price for android
		);

	public static VirtualCurrencyPack SILVER_PACK_2 = new VirtualCurrencyPack(	
		"300,000 SILVER COIN",                                    		// name
		"300,000 SILVER COIN",                                                                       // description
		silverpack2,                      								// item id
		300000,                                                             		// number of currencies in the pack
		SILVER_COIN_CURRENCY_ID,                                   	// the currency associated with this pack
		new PurchaseWithMarket(silverpack2, 10000)                     // purchase type and price for android
		);

	public static VirtualCurrencyPack SILVER_PACK_3 = new VirtualCurrencyPack(	
		"1,600,000 SILVER COIN",                                    		// name
		"1,600,000 SILVER COIN",                                                                       // description
		silverpack3,                      								// item id
		1600000,                                                             		// number of currencies in the pack
		SILVER_COIN_CURRENCY_ID,                                   	// the currency associated with this pack
		new PurchaseWithMarket(silverpack3, 50000)                     // purchase type and price for android
		);
	
	/// <summary>
	/// At equal price, silver packs pay about 25 to 30 silver per gold coin. For example, at 10000
	/// there are 300,000 silver against 12,000 gold, which is 25 to 1.
	/// </summary>
	public static VirtualCurrencyPack GOLD_PACK_1 = new VirtualCurrencyPack(	
		"3,000 GOLD COIN",                                    		// name
		"3,000 GOLD COIN",                                                                       // description
		goldpack1,                      								// item id
		3000,                                                             		// number of currencies in the pack
		GOLD_COIN_CURRENCY_ID,                                   	// the currency associated with this pack
		new PurchaseWithMarket(goldpack1, 3000)                     // purchase type and price for android
		);

	/// <summary>
	/// Gold per price unit rises with the tier: 3000/3000 = 1.0, 12000/10000 = 1.2, 65000/50000 =
	/// 1.3.
	/// </summary>
	public static VirtualCurrencyPack GOLD_PACK_2 = new VirtualCurrencyPack(	
		"12,000 GOLD COIN",                                    		// name
		"12,000 GOLD COIN",                                                                       // description
		goldpack2,                      								// item id
		12000,                                                             		// number of currencies in the pack
		GOLD_COIN_CURRENCY_ID,                                   	// the currency associated with this pack
		new PurchaseWithMarket(goldpack2, 10000)                     // purchase type and price for android
		);

	public static VirtualCurrencyPack GOLD_PACK_3 = new VirtualCurrencyPack(	
		"65,000 GOLD COIN",                                    		// name
		"65,000 GOLD COIN",                                                                       // description
		goldpack3,                      								// item id
		65000,                                                             		// number of currencies in the pack
		GOLD_COIN_CURRENCY_ID,                                   	// the currency associated with this pack
		new PurchaseWithMarket(goldpack3, 50000)                     // purchase type and price for android
		);
	
	/// <summary>
	/// Soomla compares this number with the stored one to decide whether to replace saved store
	/// metadata, so it should rise whenever the catalog changes.
	/// </summary>
	public int GetVersion() {
		return 0;
	}
	
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{GOLD,SILVER};
	}
	
	/// <summary>
	/// An empty array rather than null means the store has no goods.
	/// </summary>
	public VirtualGood[] GetGoods() {
		return new VirtualGood[]{};
	}
	
	/// <summary>
	/// Every pack listed here must also exist as a field above; the order of the array is the order
	/// Soomla receives.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{  
			SILVER_PACK_1,
			SILVER_PACK_2,
			SILVER_PACK_3,
			
			GOLD_PACK_1,
			GOLD_PACK_2,
			GOLD_PACK_3
		};
	}
	
	/// <summary>
	/// An empty array means no categories.
	/// </summary>
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}
}
