/// <summary>
/// The outside services the menu uses.
/// </summary>
public class ServicesManager
{
    public IAPService iapService = new IAPService();
}
