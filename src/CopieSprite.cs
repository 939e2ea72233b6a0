using UnityEngine;

public class CopieSprite : MonoBehaviour
{
    public SpriteRenderer SpriteCopie;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // SpriteCopie must be assigned; this mirrors its visibility every frame.
        GetComponent<SpriteRenderer>().enabled = SpriteCopie.enabled;
    }
}
