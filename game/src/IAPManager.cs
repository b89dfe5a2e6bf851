/*
 * Forwards shop calls and Unity lifecycle events to an Android store backend created in Awake.
 * Start initialises that backend, in simulation mode if GameManager asks for it, and requests
 * product prices.
 */
using UnityEngine;

public class IAPManager : MonoBehaviour
{
	private static IAPManager instance;
	private AIAPManager manager;
	
	public static IAPManager Instance
	{
		get
		{
			return instance;
		}
	}
	
	public bool ShopInitialized
	{
		get
		{
			return manager.ShopInitialized;
		}
	}

	private void Awake()
	{
		// The backend is created in Awake because Unity calls OnEnable right after Awake, and
		// OnEnable uses manager.
		manager = new IAPManagerAndroid();
		
		instance = this;
	}

	private void Start()
	{
		manager.Start(GameManager.Instance.simulateShop);
		manager.UpdateProductPrices();
	}

	public void UpdateProductPrices()
	{
		manager.UpdateProductPrices();
	}

	public void Buy(ProductID productID)
	{
		manager.Buy(productID);
	}
	
	public void Buy(ProductID productID, State returnState)
	{
		manager.Buy(productID, returnState);
	}

	public void Restore()
	{
		manager.Restore();
	}

	private void OnEnable()
	{
		manager.OnEnable();
	}

	private void OnDisable()
	{
		manager.OnDisable();
	}

	private void Update()
	{
		manager.OnUpdate();
	}
}
