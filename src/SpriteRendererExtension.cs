/*
 * Applies one colour to the given renderer and to every SpriteRenderer beneath it, inactive
 * children included.
 */
using UnityEngine;

public static class SpriteRendererExtension {

	public static void SetColorWithChildren(this SpriteRenderer sRenderer, Color c) {
        foreach (SpriteRenderer sR in sRenderer.gameObject.GetComponentsInChildren<SpriteRenderer>(true)) {
            sR.color = c;
        }
    }
}
