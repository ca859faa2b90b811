// Stand-in for the 2D Toolkit (tk2d) runtime: only the members src/ calls; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Vector3 scale = new Vector3(1, 1, 1);
}

public class tk2dSpriteAnimationClip
{
    public string name = "";
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimationClip CurrentClip = new tk2dSpriteAnimationClip();

    public void Play(string name) => CurrentClip = new tk2dSpriteAnimationClip { name = name };
}

public class tk2dTextMesh : MonoBehaviour { }

public class tk2dSpriteCollectionData : MonoBehaviour { }
