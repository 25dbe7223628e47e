/// <summary>
/// Base for shop entries, each with a name, an ownership flag readable from outside, and its own
/// init and buy.
/// </summary>
public abstract class ShopModel
{
	protected bool isOwned;
	
	protected string name;
	
	public bool IsOwned
	{
		get{return isOwned;}	
	}
	
	public string Name
	{
		get{return name;}	
	}
	
	public abstract void init();
	
	public abstract void buy();
}
