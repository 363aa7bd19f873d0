/*
 * Shakes the object this sits on through a short tween sequence, and fires a heavy haptic pulse
 * when the user has vibration on. DOTween manual updates are driven from Update with unscaled
 * time, so the sequences keep running when Time.timeScale is zero and halt while this component is
 * disabled.
 */
using DG.Tweening;
using UnityEngine;

public class CameraShake : SingletonMB<CameraShake>
{
    public enum ShakePower
    {
        Light,
        Medium,
        Heavy
    }

    private UserInfo m_UserInfo;

    private void Awake()
    {
        m_UserInfo = UserInfo.Instance;
    }

    private void Update()
    {
        DOTween.ManualUpdate(Time.unscaledDeltaTime, Time.unscaledDeltaTime);
    }

    /// <summary>
    /// Maps the power to an offset of 1, 2 or 3 units, falling back to 1.
    /// </summary>
    public void Shake(ShakePower _ShakePower)
    {
        float l_Value;
        switch (_ShakePower)
        {
            case ShakePower.Light:
                l_Value = 1;
                break;

            case ShakePower.Medium:
                l_Value = 2;
                break;

            case ShakePower.Heavy:
                l_Value = 3;
                break;

            default:
                l_Value = 1;
                break;
        }

        // Builds five 0.05 s local moves, 0.25 s in all, ending back at the local origin; the
        // haptic strength does not change with power.
        Sequence l_ShakeSequence = DOTween.Sequence().SetUpdate(UpdateType.Manual, true);

        l_ShakeSequence.Append(transform.DOLocalMove(new Vector3(l_Value, 0, 0), 0.05f).SetUpdate(UpdateType.Manual, true));
        l_ShakeSequence.Append(transform.DOLocalMove(new Vector3(l_Value, 0, l_Value), 0.05f).SetUpdate(UpdateType.Manual, true));
        l_ShakeSequence.Append(transform.DOLocalMove(new Vector3(0, l_Value, 0), 0.05f).SetUpdate(UpdateType.Manual, true));
        l_ShakeSequence.Append(transform.DOLocalMove(new Vector3(0, l_Value, l_Value), 0.05f).SetUpdate(UpdateType.Manual, true));
        l_ShakeSequence.Append(transform.DOLocalMove(new Vector3(0, 0, 0), 0.05f).SetUpdate(UpdateType.Manual, true));
        
        if (m_UserInfo.IsVibration)
        {
            HapticFeedback.DoHaptic(HapticFeedback.HapticForce.Heavy);
        }
    }
}
