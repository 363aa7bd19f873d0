/*
 * Shows a particle effect while the object's PhysicBody is not moving and hides it while it moves,
 * driven by the body's movement-active event.
 */
using UnityEngine;

public class ParticuleDisplayer : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem      m_Particule                 = null;

    private void                Awake()
    {
        // Requires a PhysicBody on the same GameObject.
        PhysicBody _PhysicBody = this.GetComponent<PhysicBody>();
        _PhysicBody.OnMovementActiveChange += OnMovementActive;
    }

    private void                OnMovementActive(bool _IsActive)
    {
        this.DisplayParticule(!_IsActive);
    }

    public void                 DisplayParticule(bool _IsDisplayed)
    {
        this.m_Particule.gameObject.SetActive(_IsDisplayed);
        // The effect is snapped back to its parent's origin on every toggle, whether it is being
        // shown or hidden.
        this.m_Particule.gameObject.transform.localPosition = Vector3.zero;
        if (_IsDisplayed)
        {
            this.m_Particule.Play();
        }
        else
        {
            this.m_Particule.Pause();
        }
    }
}
