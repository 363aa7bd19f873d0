/*
 * Exposes four stored settings (name, vibration, currency and matches played), each as a property
 * over a static PersistentVariable with its own key and default. Whichever of the getter or setter
 * runs first creates the variable, so either order works. Setting Currency also raises
 * OnCurrencyChange with the new value. Setting NbMatchPlayed also mirrors the value into a
 * serialized field shown in the inspector.
 */
using UnityEngine;

/// <summary>
/// Persistent user settings. Each value is loaded lazily on first use and shared statically across
/// instances.
/// </summary>
public class UserInfo : SingletonMB<UserInfo>
{
    /// <summary>
    /// Inspector mirror of NbMatchPlayed. Only the setter writes it, so reads from storage do not
    /// refresh it.
    /// </summary>
    [SerializeField]
    private int m_NbMatchPlayed;

    // EVENTS
    public delegate void OnCurrencyChangeEvent(int _Value);
    /// <summary>
    /// Raised after the currency value is stored. Only the Currency setter fires it, and the call
    /// is skipped when there are no subscribers.
    /// </summary>
    public OnCurrencyChangeEvent OnCurrencyChange;

    // NAME
    private const string c_DefaultName = "You";
    private const string c_NamePrefKey = "userName";
    /// <summary>
    /// Public and static, so every instance and any other code share one stored value. It stays
    /// null until first use.
    /// </summary>
    public static PersistentVariable<string> s_PersistentNickname;
    public string Name
    {
        get
        {
            if (s_PersistentNickname == null)
            {
                s_PersistentNickname = new PersistentVariable<string>(c_NamePrefKey, c_DefaultName);
            }
            return s_PersistentNickname.Value;
        }
        set
        {
            if (s_PersistentNickname == null)
                s_PersistentNickname = new PersistentVariable<string>(c_NamePrefKey, c_DefaultName);
            s_PersistentNickname.Value = value;
        }
    }

    // VIBRATION
    private const bool c_DefaultVibration = true;
    private const string c_VibrationPrefKey = "vibration";
    public static PersistentVariable<bool> s_PersistentVibration;
    public bool IsVibration
    {
        get
        {
            if (s_PersistentVibration == null)
            {
                s_PersistentVibration = new PersistentVariable<bool>(c_VibrationPrefKey, c_DefaultVibration);
            }
            return s_PersistentVibration.Value;
        }
        set
        {
            if (s_PersistentVibration == null)
                s_PersistentVibration = new PersistentVariable<bool>(c_VibrationPrefKey, c_DefaultVibration);
            s_PersistentVibration.Value = value;
        }
    }

    // CURRENCY
    private const int c_DefaultCurrency = 0;
    private const string c_CurrencyPrefKey = "currency";
    public static PersistentVariable<int> s_PersistentCurrency;
    public int Currency
    {
        get
        {
            if (s_PersistentCurrency == null)
            {
                s_PersistentCurrency = new PersistentVariable<int>(c_CurrencyPrefKey, c_DefaultCurrency);
            }
            return s_PersistentCurrency.Value;
        }
        set
        {
            if (s_PersistentCurrency == null)
                s_PersistentCurrency = new PersistentVariable<int>(c_CurrencyPrefKey, c_DefaultCurrency);
            s_PersistentCurrency.Value = value;
            // Listeners are called with the value just written, even when it equals the previous
            // one.
            if (OnCurrencyChange != null)
                OnCurrencyChange(value);
        }
    }

    // NB MATCH PLAYED
    private const int c_DefaultNbMatchPlayed = 0;
    private const string c_NbMatchPlayedPrefKey = "nbMatchPlayed";
    public static PersistentVariable<int> s_PersistentNbMatchPlayed;

    /// <summary>
    /// Available from the component's context menu in the editor. It goes through the setter, so
    /// both the stored value and the inspector field return to 0.
    /// </summary>
    [ContextMenu("Reset Nb Match")]
    public void          ResetNbMatch()
    {
        this.NbMatchPlayed = c_DefaultNbMatchPlayed;
    }

    public int NbMatchPlayed
    {
        get
        {
            if (s_PersistentNbMatchPlayed == null)
            {
                s_PersistentNbMatchPlayed = new PersistentVariable<int>(c_NbMatchPlayedPrefKey, c_DefaultNbMatchPlayed);
            }
            return s_PersistentNbMatchPlayed.Value;
        }
        set
        {
            // Updates the inspector field before the stored value.
            m_NbMatchPlayed = value;
            if (s_PersistentNbMatchPlayed == null)
                s_PersistentNbMatchPlayed = new PersistentVariable<int>(c_NbMatchPlayedPrefKey, c_DefaultNbMatchPlayed);
            s_PersistentNbMatchPlayed.Value = value;
        }
    }
}
