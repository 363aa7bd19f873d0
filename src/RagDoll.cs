/*
 * Drives a short-lived ragdoll. Initialize finds the child Rigidbody, launches it with one impulse
 * and schedules it to deactivate 2.5 seconds later. Game phase changes also tidy it up, hiding it
 * on success or failure and destroying it at kickoff. The phase subscription is removed again in
 * OnDestroy.
 */
using UnityEngine;

public class RagDoll : MonoBehaviour
{
    private Rigidbody               m_Rigidbody             = null;
    private FSMManager              m_FsmManager            = null;
    private PlayerSkinController    m_SkinController        = null;

    private void                    Awake()
    {
        this.m_FsmManager = SingletonMB<FSMManager>.Instance;
        this.m_SkinController = GetComponent<PlayerSkinController>();
        this.m_FsmManager.onGamePhaseChanged += GamePhaseChanged;
    }

    private void                    OnDestroy()
    {
        this.m_FsmManager.onGamePhaseChanged -= GamePhaseChanged;
    }

    private void                    GamePhaseChanged(GamePhase _Gamephase)
    {
        switch (_Gamephase)
        {
            case GamePhase.SUCCESS:
            case GamePhase.FAILURE:
                if (this.gameObject)
                {
                    this.gameObject.SetActive(false);
                }
                break;

            case GamePhase.KICKOFF:
                Destroy(this.gameObject);
                break;
        }
    }

    public void                     Initialize(Vector3 _Direction)
    {
        this.m_Rigidbody = this.GetComponentInChildren<Rigidbody>();
        // The direction is normalized and added to straight up, so a flat direction (1,0,0) gives
        // (1,1,0) times 2000, an impulse of about 2828 at 45 degrees.
        this.m_Rigidbody.AddForce((Vector3.up + _Direction.normalized) * 2000, ForceMode.Impulse);
        
        // Invoke looks the method up by name, so renaming SelfDestroy breaks this call.
        // SelfDestroy hides the object rather than destroying it.
        this.Invoke("SelfDestroy", 2.5f);
    }

    public void                     SelfDestroy()
    {
        this.gameObject.SetActive(false);
    }

    public void                     Reset()
    {
        // Only valid after Initialize has set m_Rigidbody.
        this.m_Rigidbody.transform.localPosition = Vector3.zero;
    }

    public Material                 Material
    {
        // Write-only; it forwards to the skin controller found in Awake or assigned through
        // SkinController.
        set { this.m_SkinController.Material = value; }
    }

    public PlayerSkinController     SkinController
    {
        get
        {
            return (this.m_SkinController);
        }
        set
        {
            this.m_SkinController = value;
        }
    }
}
