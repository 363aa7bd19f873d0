/*
 * Connects in-app purchases to the game through VoodooSauce. Awake keeps the object across scene
 * loads and registers it as the purchase delegate. Purchase passes a product id on to VoodooSauce,
 * which later calls back into the IPurchaseDelegate methods below. Successful initialization sets
 * the initialized flag and raises onInitSuccess. A completed purchase is matched by product id
 * either to premium with no ads or to a fixed currency grant shown through RewardView. A failed
 * purchase is logged and RewardView is told to show its failed state.
 */
using UnityEngine;
using UnityEngine.Purchasing;

using System;

class IAPManager : SingletonMB<IAPManager>, IPurchaseDelegate
{
    private bool m_Initialized = false;

    public bool initialized
    {
        get { return m_Initialized; }
    }

    private void Awake()
    {
      // Kept across scene loads so the delegate registered below stays alive for callbacks that
      // arrive after a scene change.
      DontDestroyOnLoad(gameObject);

          Debug.Log("Registering delegate");
          VoodooSauce.RegisterPurchaseDelegate(this);
    }

    public void Purchase(string _ProductId)
    {
        Voodoo.Sauce.Internal.VoodooLog.Log("IAPManager", "Purchasing " + _ProductId + "...");
        VoodooSauce.Purchase(_ProductId);
    }

    #region IPurchaseDelegate implementation
    /// <summary>
    /// Raised on each OnInitializeSuccess call and not replayed, so a subscriber added after
    /// initialization should check initialized instead.
    /// </summary>
    public event OnInitSuccess onInitSuccess;

    public delegate void OnInitSuccess();
    public void OnInitializeSuccess()
    {
      Voodoo.Sauce.Internal.VoodooLog.Log("IAPManager", "IAP Initialized");
      m_Initialized = true;
      if (onInitSuccess !=null)
      {
        onInitSuccess.Invoke();
      }
    }
    
    /// <summary>
    /// Only logs: initialized stays false and onInitSuccess is not raised.
    /// </summary>
    public void OnInitializeFailure(InitializationFailureReason reason)
        {
          Voodoo.Sauce.Internal.VoodooLog.Log("IAPManager", "IAP Initialization failed");

        }

    /// <summary>
    /// Uses exact string comparison, so an unknown id falls through every branch and grants
    /// nothing. Each diamond pack adds to GameManager currency the same amount RewardView displays;
    /// for example, the second pack adds 1050.
    /// </summary>
    public void OnPurchaseComplete(string productId)
        {
          if(productId.Equals("com.examplestudio.ballmayhem.noads"))
              {
                VoodooSauce.EnablePremium();
                SingletonMB<RewardView>.Instance.SetNoAds();
              }
          else
            if(productId.Equals("com.examplestudio.ballmayhem.diamond1"))
                {
                  SingletonMB<Managers.GameManager>.Instance.AddCurrency(450);
                  SingletonMB<RewardView>.Instance.SetReward(450);
                }
          else if (productId.Equals("com.examplestudio.ballmayhem.diamond2"))
              {
                SingletonMB<Managers.GameManager>.Instance.AddCurrency(1050);
                SingletonMB<RewardView>.Instance.SetReward(1050);
              }
          else if (productId.Equals("com.examplestudio.ballmayhem.diamond3"))
              {
                SingletonMB<Managers.GameManager>.Instance.AddCurrency(2250);
                SingletonMB<RewardView>.Instance.SetReward(2250);
              }
          else if (productId.Equals("com.examplestudio.ballmayhem.diamond4"))
              {
                SingletonMB<Managers.GameManager>.Instance.AddCurrency(7500);
                SingletonMB<RewardView>.Instance.SetReward(7500);
              }
          else if (productId.Equals("com.examplestudio.ballmayhem.diamond5"))
              {
                SingletonMB<Managers.GameManager>.Instance.AddCurrency(17500);
                SingletonMB<RewardView>.Instance.SetReward(17500);
              }



        }

    public void OnPurchaseFailure(string productId, PurchaseFailureReason reason)
        {
          Voodoo.Sauce.Internal.VoodooLog.LogW("IAPManager", string.Format("Error while purchasing. Bundle id provided: {0}, reason: {1}", productId, reason));
          SingletonMB<RewardView>.Instance.SetFailed();
        }
    #endregion
}
