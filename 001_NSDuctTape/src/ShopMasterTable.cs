/// <summary>
/// Holds a fixed six-entry table of shop products (id, product id, count, price) that is filled in
/// at run time through static setters. SetMasterID numbers the entries from 1. The product id,
/// count and price are set per index. CheckShopMaster reports whether every entry has been filled:
/// any entry whose id, count or price is 0, or whose product id equals string.Empty, fails it, and
/// the starting table does. The lookups return a default ShopMaster when nothing matches.
/// </summary>
public struct ShopMaster
{
    public int shop_master_id;
    public string product_id;
    public int item_num;
    public int price;

	public ShopMaster(int _shopmasterID, string _productID, int _num, int _price)
	{
        shop_master_id = _shopmasterID;
        product_id = _productID;
		item_num  = _num;
		price   = _price;
	}
}

public class ShopMasterTable
{
    static ShopMaster[] table = new ShopMaster[]
	{
		new ShopMaster(0, string.Empty, 0, 0),//0
		new ShopMaster(0, string.Empty, 0, 0),//1
		new ShopMaster(0, string.Empty, 0, 0),//2
		new ShopMaster(0, string.Empty, 0, 0),//3
		new ShopMaster(0, string.Empty, 0, 0),//4
 		new ShopMaster(0, string.Empty, 0, 0) //5
	};

    public static bool initialized = false;

	public static bool CheckShopMaster()
	{
        foreach (ShopMaster shopMaster in table)
        {
            if (shopMaster.shop_master_id == 0)
                return false;
            if (shopMaster.product_id == string.Empty)
                return false;
            if (shopMaster.item_num == 0)
                return false;
            if (shopMaster.price == 0)
                return false;
        }

		return true;
	}
	
	public static ShopMaster[] GetShopMasters()
	{
		// This returns the array itself, not a copy, so changes a caller makes to its elements are
		// seen by later lookups.
		return table;
	}
	
    public static ShopMaster GetShopMaster(int index)
	{
        // An out-of-range index gives an all-default struct instead of throwing.
        if (index < 0 || index >= table.Length)
			return new ShopMaster();

		return table[index];
	}

    public static ShopMaster GetShopMaster(string productID)
    {
        foreach (ShopMaster shopMaster in table)
        {
            // Returns the first matching entry. If none matches, a default struct with a null
            // product id is returned.
            if (shopMaster.product_id == productID)
                return shopMaster;
        }

        return new ShopMaster();
    }

    public static void SetMasterID()
    {
        for (int i = 0; i < table.Length; ++i)
        {
            // Ids run 1 to 6, so a filled table never holds the 0 that CheckShopMaster rejects.
            table[i].shop_master_id = i + 1;
        }
    }

    public static void SetProductID(int index, string productID)
    {
        // The setters do no bounds check, so an index outside 0–5 throws IndexOutOfRangeException.
        table[index].product_id = productID;
    }

    public static void SetItemNum(int index, int num)
    {
        table[index].item_num = num;
    }

    public static void SetPrice(int index, int price)
    {
        table[index].price = price;
    }

    public static int GetShopMasterLength()
    {
        return table.Length;
    }
}
