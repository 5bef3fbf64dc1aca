public class IAPInfo : UnityEngine.MonoBehaviour
{
    public string shopId;
    public tk2dTextMesh textLabel;
    public tk2dTextMesh textPrice;

    // Start is called before the first frame update
    void Start()
    {
        Refresh();
    }

    public void Refresh()
    {
        Common.ShopItem shopItem = PlatformInfo.Instance.GetShopItemByID(shopId);
        if (null != shopItem)
        {
            textLabel.text = string.Format("Buy {0} {1}s",
                shopItem.rewards[0].count,
                Common.Wallet.Get(shopItem.rewards[0].itemId).name.EN
                );

            if (shopItem.type == Common.ShopItemType.HardGoods)
            {
                textLabel.text = string.Format("Get {0} {1}s",
                    shopItem.rewards[0].count,
                    Common.Wallet.Get(shopItem.rewards[0].itemId).name.EN
                    );

                if (shopItem.rewards[0].count == 1)
                {
                    textLabel.text = string.Format("Get {0} {1}",
                    shopItem.rewards[0].count,
                    Common.Wallet.Get(shopItem.rewards[0].itemId).name.EN
                    );
                }
            }

            textLabel.Commit();
        }

        if (shopItem != null)
        {
            int storeIndex = 0;

            PlatformInfo.StoreType storeType = Common.Platform.Info.storeType;
            
            #if UNITY_EDITOR
            storeIndex = 1;
            #endif

            #if UNITY_IOS
            storeIndex = 1;
            #endif

            #if UNITY_ANDROID
            storeIndex = 2;
            #endif

            if (Locale.current == LocaleType.KR)
            {
                if (PlatformInfo.Instance.storeType != PlatformInfo.StoreType.GooglePlay)
                {
                    storeIndex = 2;
                }
            }

            if (storeIndex >= shopItem.prices.Length)
            {
                storeIndex = 0;
            }

            if (shopItem.type == Common.ShopItemType.HardGoods)
            {
                textPrice.text = string.Format("(Coin {0})", shopItem.prices[storeIndex].name);
            }
            else
            {
                textPrice.text = string.Format("({0})", shopItem.prices[storeIndex].name);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
