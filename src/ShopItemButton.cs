/*
 * Represents one shop item slot: Load binds an UnlockableData, shows its locked overlay, lets the
 * data draw on the button image and activates the slot, and Unload hides it again. A click
 * forwards m_ID to OnClick when a delegate is set, and Refresh updates the novelty badge from the
 * bound data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemButton : MonoBehaviour
{
    public OnButtonClicked OnClick = null;

    public GameObject m_SelectedItem;
    public GameObject m_LockedItem;
    public GameObject m_NoveltyIcon;

    public int m_ID;
    public bool m_Locked;

    private GameObject m_GameObject;
    private UnlockableData m_Data;

    public Button Button {get;private set;}
    public Image Image {get;private set;}

    private void Awake() 
    {
        Button = GetComponent<Button>();
        Image = Button.image;
        m_GameObject = gameObject;
        m_Locked = false;
    }

    public void Click()
    {
        if(OnClick != null)
        {
            OnClick(m_ID);
        }
    }

    public void SetSelected(bool _Active)
    {
        m_SelectedItem.SetActive(_Active);
    }

    public void Load(UnlockableData _Data)
    {
        m_Data = _Data;

        m_Locked = !_Data.Unlocked;

        m_LockedItem.SetActive(m_Locked);

        _Data.Show(Image);

        m_GameObject.SetActive(true);

        Refresh();
    }

    public void Refresh()
    {
        // Before any Load there is no data, so the badge is left as it is.
        if(m_Data != null)
        {
            m_NoveltyIcon.SetActive(m_Data.Novelty);
        }
    }

    public void Unload()
    {
        m_GameObject.SetActive(false);
    }
}
