// Stand-in for the MaterialMotion component: scrolls a renderer's texture offset while it plays.
using UnityEngine;

public class MaterialMotion : MonoBehaviour
{
    public bool AffectSharedMaterial = true;
    public Vector2 speed = new Vector2(0, 1);
    public bool playing = true;

    public void Play() { playing = true; }
    public void Pause() { playing = false; }

    public void Update()
    {
        Renderer r = GetComponent<Renderer>();
        if (!playing || r == null) return;
        Material m = AffectSharedMaterial ? r.sharedMaterial : r.material;
        if (m == null) return;
        Vector2 o;
        m.textureOffset.TryGetValue("_MainTex", out o);
        m.SetTextureOffset("_MainTex", o + speed * Time.deltaTime);
    }
}
