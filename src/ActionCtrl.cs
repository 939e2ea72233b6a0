using UnityEngine;

public class ActionCtrl : MonoBehaviour
{
    private PlayerProperty property;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void init(PlayerProperty data)
    {
        property = data;

        // Tints only child sprites tagged as body parts; inactive children are skipped and keep
        // their colour.
        foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>())
        {
            if (sprite.tag == "Joint" || sprite.tag == "tete" || sprite.tag == "pointfaible" || sprite.tag == "membre")
            {
                sprite.color = data.skinColor;
            }
        }
    }
}
