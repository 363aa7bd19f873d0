using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The answer to an in-app purchase: ads removed, currency received, or the purchase failed.
/// </summary>
public class RewardView : SingletonMB<RewardView>
{
    [SerializeField] private GameObject m_Panel = default;
    [SerializeField] private TextMeshProUGUI m_MessageText = default;
    [SerializeField] private Button m_CloseButton = default;

    private void Awake()
    {
        m_CloseButton.onClick.AddListener(() => m_Panel.SetActive(false));
    }

    public void SetNoAds()
    {
        Show("ADS REMOVED");
    }

    public void SetReward(int _Amount)
    {
        Show("+" + _Amount);
    }

    public void SetFailed()
    {
        Show("PURCHASE FAILED");
    }

    private void Show(string _Message)
    {
        m_MessageText.text = _Message;
        m_Panel.SetActive(true);
    }
}
