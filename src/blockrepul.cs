using UnityEngine;

/// <summary>
/// Lights a child BlockLight sprite at full alpha on each 2D collision. It then fades the sprite by
/// 0.05 per physics step until the alpha reaches about 0.1.
/// </summary>
public class blockrepul : MonoBehaviour {

    public float colorIntensity;
    public SpriteRenderer Bloc;

    SpriteRenderer blockLight;

    // Use this for initialization
    void Start ()
    {

        Bloc = this.gameObject.GetComponent<SpriteRenderer>();
        // Requires a child named BlockLight with a SpriteRenderer.
        blockLight = transform.Find("BlockLight").GetComponent<SpriteRenderer>();
       
    }

    void FixedUpdate()
    {
        // From 1 the fade takes about 18 physics steps, roughly 0.36 s at Unity's default 0.02 s
        // step, and stops just above zero.
        if (colorIntensity > 0.1f)
        {
            colorIntensity -= 0.05f;
            blockLight.color = new Color(1, 1, 1, colorIntensity);
        }

    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        colorIntensity = 1;
        blockLight.color = new Color(1, 1, 1, colorIntensity);
    }
}
