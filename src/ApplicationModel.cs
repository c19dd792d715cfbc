/// <summary>
/// Static fields that live across scenes: the chosen weapon and skin, and a services flag.
/// </summary>
public class ApplicationModel
{
    public static WeaponGameplayInfo SelectedWeapon = null;
    public static WeaponSkin SelectedSkin = null;
    
    public static bool GoogleServicesActivated = false;
}
