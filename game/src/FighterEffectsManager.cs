/*
 * Drives the fighter's visual effects: a shrinking magnet ring, a scale pulse for powerups, a
 * repair pop-in shaped by a curve, score-chaser particles, and a timed volley of missiles followed
 * by explosions. Start caches and hides the magnet and power effects, so MagnetizeEffect and
 * ResetMagnetEffect can only run after it. MagnetizeEffect is called once per frame and keeps its
 * cycle in mEffectTime. The power, repair and volley effects are coroutines that advance one frame
 * or one fixed wait per step.
 */
using UnityEngine;
using System.Collections;

public class FighterEffectsManager : MonoBehaviour
{
    public GameObject magnetEffect;
    Transform magnetEffectTransform;
    const float mSize = 2f;

    float	mEffectTime = 0f; //so the rings starts at their origin

    public bool isMagnetized = false;

    public Material magnetEffectMat;

    public Transform powerEffectTransform;
    public Renderer powerEffectRenderer;

    public EMPEffect empEffect;

    float effectTime;

    public Transform repairEffectTransform;
    public AnimationCurve repairEffectCurve;
    float repairEffectTime;

    public ParticleSystem scoreChaserParticles;
    public Renderer scoreChaserParticlesRenderer;

    public GameObject misile;
    public GameObject explosion;

    public int amount=20;

    public float maxDistanceToExplosion = 25f;

    void SetupMagnetEffect()
    {
        magnetEffectTransform = magnetEffect.transform;
        magnetEffectTransform.localScale = Vector3.zero;
        magnetEffectMat = magnetEffect.renderer.material;
    }
    public void ResetMagnetEffect()
    {
        magnetEffectTransform.localScale = Vector3.zero;
    }
    public void MagnetizeEffect()
    {
        // Each call moves the timer toward zero at 1.5 per second. At zero the ring is turned to a
        // random near upside-down angle and restarted just under full size, so one cycle lasts
        // about 0.67 s.
        if (mEffectTime > 0f) //shrink
            mEffectTime -= Time.deltaTime * 1.5f;
        else //expand
        {
            magnetEffectTransform.Rotate(new Vector3(0f, 0f, Random.Range(-45f, 45f) + 180f)); //random upside-down
            mEffectTime = 1f - Time.deltaTime * 1.5f;
        }

        // Scale is twice the timer, so the ring goes from size 2 down to 0. Alpha is 1 - 1.5 ×
        // timer, clamped: 0 while the timer is above 0.67, 0.25 at 0.5 and 1 at the end, so the
        // ring fades in as it shrinks.
        magnetEffectTransform.localScale = Vector3.one * mEffectTime * 2f;

        magnetEffectTransform.Rotate(new Vector3(0f, 0f, Time.deltaTime * 2f));
        magnetEffectMat.SetFloat("_Alpha", Mathf.Clamp01(1f - mEffectTime * 1.5f));
    }

    public void SetupPowerEffect()
    {
        powerEffectTransform.localScale = Vector3.zero;
        powerEffectRenderer.enabled = false;
    }
    public void PowerEffect(bool on)
    {
        StartCoroutine(ActivatePowerEffect(on));
    }
    public IEnumerator ActivatePowerEffect(bool on)
    {
        powerEffectRenderer.enabled = true;

        // Turning on shrinks the effect from scale 1 to 0 in 0.2 s. Turning off grows it as
        // Lerp(t, 1, t) / 1.4 over 0.125 s, e.g. t 0.5 gives 0.75 / 1.4 ≈ 0.54, ending near 0.71.
        if (on)
        {
            effectTime = 1f;
            do
            {
                effectTime -= Time.deltaTime * 5f;
                powerEffectTransform.localScale = new Vector3(effectTime, effectTime, effectTime);
                yield return null;
            } while (effectTime > 0f);

        }
        else
        {
            effectTime = 0f;
            float fF = 1f / 1.4f;
            do
            {
                effectTime += Time.deltaTime * 8f;
                float defScale = Mathf.Lerp(effectTime, 1f, effectTime) * fF;
                powerEffectTransform.localScale = new Vector3(defScale, defScale, defScale);
                yield return null;
            } while (effectTime < 1f);
        }

        // Both directions end hidden at zero scale, whatever scale the last step left.
        powerEffectRenderer.enabled = false;
        powerEffectTransform.localScale = Vector3.zero;
        effectTime = 0f;
    }

    public void EMPEffect(bool on)
    {
        Fighter.Instance.EMP(on);
    }

    public void ResetRepairEffect()
    {
        repairEffectTransform.localScale = Vector3.zero;
    }
    /// <summary>
    /// Must be started with StartCoroutine. It samples repairEffectCurve over one second and leaves
    /// the last scale in place until ResetRepairEffect clears it.
    /// </summary>
    public IEnumerator RepairEffect()
    {
        repairEffectTime = 0;
        do
        {
            repairEffectTransform.localScale = Vector3.one * repairEffectCurve.Evaluate(repairEffectTime);
            repairEffectTime += Time.deltaTime;
            yield return null;
        } 
        while (repairEffectTime < 1f);
    }

    void Start()
    {
        SetupMagnetEffect();

        SetupPowerEffect();
    }

    public void ScoreChaserEffect(bool enable)
    {
        scoreChaserParticles.enableEmission = enable;
    }

    public IEnumerator TheBigKahuna()
    {
        for (int i = 0; i < amount; i++)
        {
            Quaternion rotation = Quaternion.identity;
            rotation.eulerAngles = new Vector3(
                Random.Range(-50f, 50f),
                Random.Range(-60f, 60f),
                0f
                );

            Instantiate(misile, transform.position, rotation);
            yield return new WaitForSeconds(0.05f);
        }

        for (int i = 0; i < amount; i++)
        {
            Quaternion rotation = Quaternion.identity;
            rotation.eulerAngles = new Vector3(
                0f,
                0f,
                Random.Range(-180f, 180f)
                );


            yield return new WaitForSeconds(0.05f);
            // Explosions are placed in world space at a random x and y within ±1.3, with z =
            // maxDistanceToExplosion - i. With the defaults z steps from 25 down to 6, one every
            // 0.05 s, each with a random roll.
            Instantiate(explosion, new Vector3(
                Random.Range(-1.3f, 1.3f),
                Random.Range(-1.3f, 1.3f),
                maxDistanceToExplosion - i
                ), rotation);
        }
    }
}
