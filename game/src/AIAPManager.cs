using System.Collections.Generic;

/// <summary>
/// A store back-end behind IAPManager. The shop counts as initialized once the products are known.
/// </summary>
public abstract class AIAPManager
{
	protected Dictionary<string, StoreProduct> products;

	public bool ShopInitialized
	{
		get { return products != null; }
	}

	public abstract void Start(bool isTest);

	public abstract void OnUpdate();

	public abstract void OnEnable();

	public abstract void OnDisable();

	public abstract void UpdateProductPrices();

	public abstract void Buy(ProductID productID);

	public abstract void Buy(ProductID productID, State returnState);

	public abstract void Restore();
}
