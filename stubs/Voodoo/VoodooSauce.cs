// Stands in for VoodooSauce, the publisher's SDK (ads, A/B cohorts, purchases, tracking), and its IPurchaseDelegate
// and VoodooLog. No ad or store is reached: each call prints one line to standard output; purchases always fail
// as unpaid, and only a test's CompleteTestPurchase completes one.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing;

public interface IPurchaseDelegate
{
    void OnInitializeSuccess();
    void OnPurchaseComplete(string productId);
    void OnPurchaseFailure(string productId, PurchaseFailureReason reason);
}

public static class VoodooSauce
{
    /// <summary>The A/B cohort the user belongs to (the host's --cohort), "" for none.</summary>
    public static string Cohort = "";
    /// <summary>Whether the user watches rewarded videos to the end.</summary>
    public static bool RewardedVideoWatched = true;

    private static IPurchaseDelegate s_PurchaseDelegate;
    private static bool s_Premium;

    private static void Print(string _Line)
    {
        Console.WriteLine("[VoodooSauce] " + _Line);
    }

    public static string GetPlayerCohort()
    {
        return Cohort;
    }

    public static void ShowBanner(Action _OnLoaded)
    {
        Print(s_Premium ? "ShowBanner skipped (premium)" : "ShowBanner");
    }

    public static void ShowCrossPromo()
    {
        Print("ShowCrossPromo");
    }

    public static void HideCrossPromo()
    {
        Print("HideCrossPromo");
    }

    public static void OnGameStarted()
    {
        Print("OnGameStarted");
    }

    public static void OnGameFinished(bool _LevelComplete, float _Score)
    {
        Print("OnGameFinished levelComplete=" + _LevelComplete + " score=" + _Score);
    }

    public static void TrackCustomEvent(string _EventName, Dictionary<string, object> _EventProperties)
    {
        string _Properties = _EventProperties == null ? "" : string.Join(", ", _EventProperties.Select(_Pair => _Pair.Key + "=" + _Pair.Value));
        Print("TrackCustomEvent " + _EventName + " {" + _Properties + "}");
    }

    /// <summary>The interstitial "closes" at once (none is shown once premium) and _OnClosed is called.</summary>
    public static void ShowInterstitial(Action _OnClosed)
    {
        Print(s_Premium ? "ShowInterstitial skipped (premium)" : "ShowInterstitial closed");
        if (_OnClosed != null)
        {
            _OnClosed();
        }
    }

    /// <summary>Answers at once with RewardedVideoWatched.</summary>
    public static void ShowRewardedVideo(Action<bool> _OnComplete)
    {
        Print("ShowRewardedVideo watched=" + RewardedVideoWatched);
        if (_OnComplete != null)
        {
            _OnComplete(RewardedVideoWatched);
        }
    }

    /// <summary>Registering reaches the (stand-in) store, which reports itself initialized.</summary>
    public static void RegisterPurchaseDelegate(IPurchaseDelegate _Delegate)
    {
        s_PurchaseDelegate = _Delegate;
        Print("RegisterPurchaseDelegate");
        _Delegate.OnInitializeSuccess();
    }

    /// <summary>Nobody pays here: the registered delegate hears OnPurchaseFailure.</summary>
    public static void Purchase(string _ProductId)
    {
        Print("Purchase " + _ProductId + " failed: unpaid");
        if (s_PurchaseDelegate != null)
        {
            s_PurchaseDelegate.OnPurchaseFailure(_ProductId, PurchaseFailureReason.PaymentDeclined);
        }
    }

    /// <summary>For tests only: completes a purchase of _ProductId through the registered delegate.</summary>
    public static void CompleteTestPurchase(string _ProductId)
    {
        Print("CompleteTestPurchase " + _ProductId);
        if (s_PurchaseDelegate != null)
        {
            s_PurchaseDelegate.OnPurchaseComplete(_ProductId);
        }
    }

    /// <summary>The no-ads purchase: banners and interstitials are no longer shown.</summary>
    public static void EnablePremium()
    {
        s_Premium = true;
        Print("EnablePremium");
    }
}

namespace Voodoo.Sauce.Internal
{
    public static class VoodooLog
    {
        public static void Log(string _Tag, string _Message)
        {
            Console.WriteLine("[" + _Tag + "] " + _Message);
        }

        public static void LogW(string _Tag, string _Message)
        {
            Console.WriteLine("[" + _Tag + "] WARNING: " + _Message);
        }
    }
}
