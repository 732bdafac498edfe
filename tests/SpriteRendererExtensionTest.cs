/*
 * Checks that SetColorWithChildren tints the renderer it is called on and every renderer below it,
 * including those under an inactive object, and leaves renderers outside that tree white.
 */
using UnityEngine;
using Xunit;

public class SpriteRendererExtensionTest : GameTest
{
    [Fact]
    public void TheTintReachesEveryRendererBelowInactiveOnesIncluded()
    {
        GameObject root = Obj("page"), child = Obj("picture", default, root), hidden = Obj("hidden", default, child);
        // The deepest object is inactive, which the tint must still reach.
        hidden.SetActive(false);
        SpriteRenderer[] below = { root.AddComponent<SpriteRenderer>(), child.AddComponent<SpriteRenderer>(), hidden.AddComponent<SpriteRenderer>() };
        SpriteRenderer other = Obj("other").AddComponent<SpriteRenderer>();
        Color tint = new Color(1, 0.5f, 0, 1);
        below[0].SetColorWithChildren(tint);
        foreach (SpriteRenderer r in below) Assert.Equal(tint, r.color);
        // A renderer outside the tree keeps its default white.
        Assert.Equal(Color.white, other.color);
    }
}
