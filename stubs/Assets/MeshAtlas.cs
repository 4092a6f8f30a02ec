// Stand-in for the MeshAtlas component: a mesh that shows one sprite of an NGUI atlas.
using UnityEngine;

public class MeshAtlas : MonoBehaviour
{
    public UIAtlas atlas;
    public string mSpriteName = "";
    // The sprite the mesh shows since the last UpdateMesh.
    public string shownSprite = "";

    public void UpdateMesh() { shownSprite = mSpriteName; }
}
