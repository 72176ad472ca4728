/*
 * Android purchase adapter that forwards work to AInAppPurchase and tracks one purchase at a time
 * through TransactionState. The static Init creates the shared instance and initializes the native
 * side with a game object name, and Destory unregisters and destroys it. Register resets the state
 * to idle. BuyProduct marks the transaction running and records its start time. Update, when
 * called, turns a running transaction into failed once the timeout passes, except on the "google"
 * build type.
 */
using UnityEngine;
using System;
using ICSharpCode.SharpZipLib.Zip;

public class CInAppPurchase_Android: ICInAppPurchase 
{	
	public TRANSACTION_STATE TransactionState = TRANSACTION_STATE.TRANSACTION_STATE_IDLE;
	public float TickStartTime = 0.0f;
	public float TimeOutInSecs;
	private static CInAppPurchase_Android m_instance = null;

	public override void Init(string[] products, string marketPublicKey)
	{
	}

	public override bool IsTurnedOn()
	{
		return true;
	}

	public override bool IsAvailable()
	{
		return true;
	}

	public override CInAppPurchaseProduct[]	GetAvailableProducts()
	{
		return null;
	}
	
	public override string RetrieveProduct()
	{
		return string.Empty;
	}

	/// <summary>
	/// Only the first call creates the instance and initializes AInAppPurchase; later calls return
	/// the existing instance and ignore their gameObjectName.
	/// </summary>
	public static CInAppPurchase_Android Init( string gameObjectName )
	{
		if ( m_instance == null )
		{
			m_instance = new CInAppPurchase_Android();

			AInAppPurchase.Init(gameObjectName);
		}

		return m_instance;
	}

	public static void Destory()
	{
		if ( m_instance != null )
		{
			AInAppPurchase.Unregister();
			AInAppPurchase.Destroy();
		}

		m_instance = null;
	}

	public void Register()
	{
		AInAppPurchase.Register();		
		TransactionState = TRANSACTION_STATE.TRANSACTION_STATE_IDLE;
	}

	public void Update()
	{
		if (TransactionState == TRANSACTION_STATE.TRANSACTION_STATE_RUNNING) {
			if(!AJavaTools.Properties.GetBuildType().Equals("google")) {
				// Example: a purchase started at 10.0 s with the 60 s default fails on the first
				// Update after 70.0 s of real time.
				if ( (UnityEngine.Time.realtimeSinceStartup - TickStartTime) > TimeOutInSecs ) {
					TransactionState = TRANSACTION_STATE.TRANSACTION_STATE_FAILED;
					TickStartTime = 0.0f;
				}
			}
		}
	}

	public override void BuyProduct( string product )
	{
		TickStartTime = UnityEngine.Time.realtimeSinceStartup;
		if(AJavaTools.Properties.GetBuildType().Equals("amazon")) {
			TimeOutInSecs = 120.0f; //2mins, amazon needs at least 60seconds to timeout
		} else {
			TimeOutInSecs = 60.0f; //1 min default
		}
		TransactionState = TRANSACTION_STATE.TRANSACTION_STATE_RUNNING;
		// The product id is lowercased before the request.
		AInAppPurchase.RequestPurchase(product.ToLower(), string.Empty);
	}

	public override TRANSACTION_STATE GetPurchaseTransactionStatus()
	{			
		return TransactionState;
	}
}
