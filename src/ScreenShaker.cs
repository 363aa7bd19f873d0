/*
 * Jitters or rocks its own transform for a short time through coroutines. Shake offsets the
 * position and Wave rotates about an axis; both share one coroutine slot, so starting either stops
 * the effect already running. Each frame the offset is applied, rendered, and undone at the end of
 * the frame, so other scripts always work from the unshaken pose.
 */
using System.Collections;
using UnityEngine;

public class ScreenShaker : SingletonMB<ScreenShaker>
{
    #region Publics and serialized

    private const float c_DefaultShakeIntensity = 0.15f;
    private const float c_DefaultWaveIntensity  = 2f;
    private const float c_DefaultDuration       = 0.2f;

    #endregion

    #region Privates

    private Transform m_Transform;
    private Coroutine m_ShakeCoroutine;

    #endregion

    #region Lifespan methods

    private void Awake()
    {
        m_Transform = transform;
    }

    #endregion

    #region Public methods

    public void Shake(bool _FadeOut = false)
    {
        Shake(c_DefaultShakeIntensity, c_DefaultDuration, _FadeOut);
    }

    public void Shake(float _Intensity, float _Duration, bool _FadeOut = false)
    {
        if (m_ShakeCoroutine != null)
        {
            StopCoroutine(m_ShakeCoroutine);
        }

        m_ShakeCoroutine = StartCoroutine(ShakeCoroutine(_Intensity, _Duration, _FadeOut));
    }

    private IEnumerator ShakeCoroutine(float _Intensity, float _Duration, bool _FadeOut = false)
    {
        float l_Time      = 0;
        float l_Intensity = _Intensity;

        while (l_Time < _Duration)
        {
            // The base is read again on each loop, so movement made by other scripts between
            // frames is kept and the jitter follows it.
            Vector3 l_BasePos = transform.position;

            // insideUnitCircle has no z, so the jitter stays in the world x-y plane and is at most
            // l_Intensity units.
            m_Transform.position = l_BasePos + (Vector3)Random.insideUnitCircle * l_Intensity;

            yield return new WaitForEndOfFrame();

            m_Transform.position = l_BasePos;

            yield return null;

            if (_FadeOut)
            {
                // The fade compounds: each frame multiplies the intensity by 1 - t/duration, so at
                // 0.1 s of 0.2 s it halves.
                l_Intensity = Mathf.Lerp(l_Intensity, 0f, (l_Time / _Duration));
            }

            l_Time += Time.deltaTime;
        }
    }

    public void Wave(bool _FadeOut = true)
    {
        Wave(Vector3.right, c_DefaultWaveIntensity, c_DefaultDuration, _FadeOut);
    }

    public void Wave(Vector3 _Axis, float _Intensity, float _Duration, bool _FadeOut = true)
    {
        if (m_ShakeCoroutine != null)
        {
            StopCoroutine(m_ShakeCoroutine);
        }

        m_ShakeCoroutine = StartCoroutine(WaveCoroutine(_Axis, _Intensity, _Duration, _FadeOut));
    }

    private IEnumerator WaveCoroutine(Vector3 _Axis, float _Intensity, float _Duration, bool _FadeOut = true)
    {
        float l_Time      = 0;
        float l_Intensity = _Intensity;

        int l_Sign = 1;

        while (l_Time < _Duration)
        {
            Quaternion l_BaseRot = m_Transform.rotation;

            m_Transform.rotation = l_BaseRot;
            // Rotate takes degrees, so the default wave tilts 2° about local x.
            m_Transform.Rotate(_Axis, l_Intensity * l_Sign, Space.Self);

            yield return new WaitForEndOfFrame();

            m_Transform.rotation = l_BaseRot;

            yield return null;

            // The quarter of the duration that the current time falls in, from 0 to 3: with 0.2 s,
            // t = 0.07 gives segment 1.
            int l_Seg = (int)Mathf.Floor((l_Time / (_Duration / 4)));

            if (_FadeOut)
            {
                // Scales the intensity by (1 - 0.25 × segment), then by one minus the fraction
                // already passed in that quarter: at t = 0.07 of 0.2 s that is 0.75 × 0.6 = 0.45
                // of the current value.
                l_Intensity = Mathf.Lerp(
                    Mathf.Lerp(l_Intensity, 0, (0.25f * l_Seg)),
                    0,
                    (l_Time - ((_Duration / 4) * (l_Seg))) / (_Duration / 4)
                );
            }

            l_Time += Time.deltaTime;
            // Sets the sign for the next frame, which flips each quarter: positive, negative,
            // positive, negative.
            l_Sign = l_Seg % 2 == 0 ? 1 : -1;
        }
    }

    #endregion
}
