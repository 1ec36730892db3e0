/*
 * Keeps a single static UIManager and animates UI colour and position through coroutines. Each
 * public method starts a coroutine on this component that steps once per physics tick. Every step
 * lerps from the element's current value toward a target over the given duration. Nothing tracks
 * or stops earlier animations, so several can act on the same element at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager instance = null;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        if (instance != this)
        {
            // Destroys the whole GameObject, not just this component, so everything else attached
            // to a duplicate goes too.
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void Fade(Graphic affectedGraphic, float targetOpacity, float Duration)
    {
        // The coroutines run on this component, so they stop if its GameObject is destroyed or
        // deactivated.
        StartCoroutine(fade(affectedGraphic, targetOpacity, Duration));
    }

    public void FadeIn(Graphic affectedGraphic, float duration)
    {
        StartCoroutine(fadeIn(affectedGraphic, duration));
    }
    public void FadeOut(Graphic affectedGraphic, float duration)
    {
        StartCoroutine(fadeOut(affectedGraphic, duration));
    }

    /// <summary>
    /// The target is fixed at call time: an anchoredPosition of (10, 0) plus (5, 0) gives (15, 0),
    /// even if the element moves later.
    /// </summary>
    public void Moveby(RectTransform affectedTransform, Vector2 translateVector, float duration)
    {
        StartCoroutine(moveTo(affectedTransform, affectedTransform.anchoredPosition + translateVector, duration));
    }

    public void MoveTo(RectTransform affectedTransform, Vector2 targetPos, float duration)
    {
        StartCoroutine(moveTo(affectedTransform, targetPos, duration));
    }

    public IEnumerator moveTo(RectTransform affectedTransform, Vector2 targetPos, float duration)
    {
        float elapsed = 0;
        while (elapsed <= duration)
        {
            // Lerps from the current position rather than the start, with t growing each step. The
            // Vector2 target converts to a Vector3 with z set to 0.
            affectedTransform.anchoredPosition3D = Vector3.Lerp(affectedTransform.anchoredPosition3D, targetPos, elapsed / duration);
            // Advances by the physics timestep to match WaitForFixedUpdate. With a 0.02 s step and
            // a 1 s duration, the loop runs about 50 times.
            elapsed += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        yield return null;
    }
    public IEnumerator fadeOut(Graphic affectedGraphic, float duration)
    {
        float elapsed = 0;
        // The target keeps the RGB read when the coroutine starts and only sets alpha to 0.
        // Color.Lerp clamps t to the range 0 to 1.
        Color targetColor = new Color(affectedGraphic.color.r, affectedGraphic.color.g, affectedGraphic.color.b, 0);
        while (elapsed <= duration)
        {
            affectedGraphic.color = Color.Lerp(affectedGraphic.color, targetColor, elapsed / duration);
            elapsed += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        yield return null;
    }

    public IEnumerator fadeIn(Graphic affectedGraphic, float duration)
    {
        float elapsed = 0;
        // Same pattern as fadeOut, but toward full opacity.
        Color targetColor = new Color(affectedGraphic.color.r, affectedGraphic.color.g, affectedGraphic.color.b, 1);
        while (elapsed <= duration)
        {
            affectedGraphic.color = Color.Lerp(affectedGraphic.color, targetColor, elapsed / duration);
            elapsed += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        yield return null;
    }

    public IEnumerator fade(Graphic affectedGraphic, float targetOpacity, float duration)
    {
        float elapsed = 0;
        // Generalises fadeIn and fadeOut by using the caller's targetOpacity as the alpha.
        Color targetColor = new Color(affectedGraphic.color.r, affectedGraphic.color.g, affectedGraphic.color.b, targetOpacity);
        while (elapsed <= duration)
        {
            affectedGraphic.color = Color.Lerp(affectedGraphic.color, targetColor, elapsed / duration);
            elapsed += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        yield return null;
    }
}
