/// <summary>
/// The offer widget of StorePopup's purchase items: a PackageHintWidget under this name.
/// </summary>
public class PurchaseShopItemWidget : PackageHintWidget {}
