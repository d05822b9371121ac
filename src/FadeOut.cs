/*
 * Once fadeOut is set, drops the collider and eases the material alpha toward zero, then destroys
 * the root object when alpha reaches destroyMargin.
 */
using UnityEngine;

public class FadeOut : MonoBehaviour
{
    public bool fadeOut;
    public float fadeSpeed = 1.0f;
    public float destroyMargin = 0.05f;

    void Update()
    {
        if (!fadeOut)
        {
            return;
        }

        Destroy(collider);

        Color transparent = renderer.material.color;
        transparent.a = 0.0f;

        // Each frame removes a fadeSpeed * deltaTime share of the alpha that remains.
        renderer.material.color = Color.Lerp(renderer.material.color, transparent, fadeSpeed * Time.deltaTime);

        if (renderer.material.color.a <= destroyMargin)
        {
            Destroy(transform.root.gameObject);
        }
    }
}
