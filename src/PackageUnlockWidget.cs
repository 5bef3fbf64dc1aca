/// <summary>
/// The offer widget of MorePackageScene's unlock-all row: a PackageHintWidget under this name.
/// </summary>
public class PackageUnlockWidget : PackageHintWidget {}
