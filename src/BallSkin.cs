/*
 * Shows this skin object only while its m_SkinID matches the inventory's ball skin, and clears or
 * toggles its trail when the ball requests it.
 */
using UnityEngine;

[DefaultExecutionOrder(10)]
public class BallSkin : MonoBehaviour
{
    public int m_SkinID;
    private TrailRenderer m_TrailRenderer;
    private Ball m_Ball;

    private void Awake()
    {
        // Subscribes before possibly deactivating itself, so a later skin change can reactivate
        // it.
        SingletonMB<InventoryManager>.Instance.OnBallSkinChanged += OnBallSkinChanged;
        gameObject.SetActive(SingletonMB<InventoryManager>.Instance.GetBallSkin().m_SkinID == m_SkinID);
        m_TrailRenderer = GetComponentInChildren<TrailRenderer>(true);
        m_Ball = SingletonMB<Ball>.Instance;
        m_Ball.OnTrailEnable += ActivateTrail;

    }

    private void OnBallSkinChanged(BallSkinData _Data)
    {
        gameObject.SetActive(_Data.m_SkinID == m_SkinID);
    }

    public void ActivateTrail(bool _IsActive)
    {
        if (!_IsActive)
        {
            // Clearing drops the recorded points, so re-enabling does not draw a streak across a
            // teleport.
            m_TrailRenderer.Clear();
        }
        m_TrailRenderer.enabled = _IsActive;
    }
}
