/*
 * Runs one in-app purchase at a time as a small state machine. StartIAP starts a purchase through
 * the platform plugin unless one is already in progress. Update then polls the plugin each frame
 * while Purchasing, logs an analytics event and settles on a final TransactionStatus. Callers read
 * the outcome through GetStatus and GetState and clear it with SetStatusToInvalid.
 */
using UnityEngine;


public class ProcessIAP : MonoBehaviour
{
    public enum State
    {
        None = 0,
        Uninitialized,
        Unavailable,
        Blocked,
        Available,
        Purchasing,
        Idle,
    }

    public enum TransactionStatus
    {
        IAP_Processing = 0,
        IAP_Success,
        IAP_Failed,
        IAP_Cancelled,
        IAP_Invalid,
    }

    private State state;
    private bool     cancelled;
    private TransactionStatus     status;
	
		// Singleton stuff
		private static ProcessIAP instance = null;
		/// <summary>
		/// Finds the scene's ProcessIAP on first access and caches it; once HasShutdown is true no
		/// lookup is made, and the cached value, which may be null, is returned.
		/// </summary>
		public static ProcessIAP Instance {
			get {
				if(instance == null && !HasShutdown)
				{
					instance = FindObjectOfType(typeof(ProcessIAP)) as ProcessIAP;
				}
				return instance;
		}
	}

    public static bool HasShutdown
    {
        get;
        private set;
    }

    void Start()
    {
        state = State.Idle;
        // IAP_Invalid marks that no purchase result is available yet.
        status = TransactionStatus.IAP_Invalid;
    }

    /// <summary>
    /// Returns true when a purchase was started; it returns false only while a purchase is already
    /// Purchasing, and in that case nothing changes.
    /// </summary>
    public bool StartIAP(GeneralConfig.EIAPProductIDs IAPIndex)
    {
        bool launchAlertView = false;

        if( state != State.Purchasing )
        {
            Initialize(IAPIndex);
            launchAlertView = true;
        }

        return launchAlertView;
    }

    private void Initialize(GeneralConfig.EIAPProductIDs IAPindex)
    {
        // Off the device platform the purchase succeeds at once without the plugin, so the next
        // GetStatus returns IAP_Success.
        if (!ApplicationUtilities.OnPlatform()) 
        {
            state = State.Idle;
            status = TransactionStatus.IAP_Success;
            return;
        }
		
		state = State.Purchasing;
		status = TransactionStatus.IAP_Processing;
		// The product ID is looked up by the enum's integer value, so the enum order must match
		// the GeneralConfig.IAPProductIDs array.
		GlobalData.Instance.IAP.Plugin.BuyProduct(GeneralConfig.IAPProductIDs[(int)IAPindex]);
    }
	
    void Update()
    {
        switch( state)
        {
        case State.Purchasing:
            const int kTransactionStatusNone = 0;
            const int kTransactionStatusComplete = 2;
            const int kTransactionStatusFailed = 3;
            const int kTransactionStatusCanceled1 = 4;
            const int kTransactionStatusCanceled2 = 5;

            // A plugin that is turned off ends the attempt as Failed, but leaves the state Blocked
            // rather than Idle.
            if (!GlobalData.Instance.IAP.Plugin.IsTurnedOn())
			{
				Analytics.instance.LogCustomEvent("IAP_Failed", AnalyticsEventData.instance.GetCompressedStringFromEventData(), 0, 0);
                status = TransactionStatus.IAP_Failed;
                state = State.Blocked;
			}
            else if (GlobalData.Instance.IAP.Plugin.GetPurchaseTransactionStatus() == (ICInAppPurchase.TRANSACTION_STATE)kTransactionStatusComplete)
            {
				Analytics.instance.LogCustomEvent("IAP_Completed", AnalyticsEventData.instance.GetCompressedStringFromEventData(), 0, 0);
				status = TransactionStatus.IAP_Success;
                state = State.Idle;
            }
            else if (GlobalData.Instance.IAP.Plugin.GetPurchaseTransactionStatus() == (ICInAppPurchase.TRANSACTION_STATE)kTransactionStatusFailed )
            {
				Analytics.instance.LogCustomEvent("IAP_Failed", AnalyticsEventData.instance.GetCompressedStringFromEventData(), 0, 0);
				status = TransactionStatus.IAP_Failed;
                state = State.Idle;
            }
            else if(GlobalData.Instance.IAP.Plugin.GetPurchaseTransactionStatus() == (ICInAppPurchase.TRANSACTION_STATE)kTransactionStatusCanceled1 || GlobalData.Instance.IAP.Plugin.GetPurchaseTransactionStatus() == (ICInAppPurchase.TRANSACTION_STATE)kTransactionStatusCanceled2 || GlobalData.Instance.IAP.Plugin.GetPurchaseTransactionStatus()  == (ICInAppPurchase.TRANSACTION_STATE)kTransactionStatusNone )
            {
				Analytics.instance.LogCustomEvent("IAP_Canceled", AnalyticsEventData.instance.GetCompressedStringFromEventData(), 0, 0);
				status = TransactionStatus.IAP_Cancelled;
                state = State.Idle;
            }
        break;
        default:break;
        }
    }


    public TransactionStatus GetStatus()
    {
        return status;
    }

    public State GetState()
    {
        return state;
    }

    public void SetStatusToInvalid() {
        // A result is not cleared while the transaction is still processing; otherwise status and
        // state return to the values Start sets.
        if (status == TransactionStatus.IAP_Processing) {
            Debug.Log("ProcessIAP:SetStatusToInvalid - In the Middle of a Transaction!");
            return;
        }

        status = TransactionStatus.IAP_Invalid;
        state = State.Idle;
    }
}
