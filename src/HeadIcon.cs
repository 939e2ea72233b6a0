using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 人物头像跟换
/// </summary>
public class HeadIcon : MonoBehaviour
{
    /// <summary>
    /// 精灵组件
    /// </summary>
    public SpriteRenderer icon;
    
    /// <summary>
    /// 翻转
    /// </summary>
    public bool droite;
    /// <summary>
    /// Empty lifecycle methods; all work happens in changeByIndex.
    /// </summary>
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 跟换头像
    /// </summary>
    /// <param name="index"></param>
    public void changeByIndex(int index)
    {
        // Index 3 gives "HeadIcon/head_3", loaded from a Resources folder.
        string path = "HeadIcon/head_" + index;
        // When no sprite exists at the path the cast yields null and the icon is cleared.
        icon.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        
        // On the right side heads 3, 6 and 11 are flipped; any other index clears an earlier flip
        // when this icon is reused.
        if(droite)
        {
            switch (index)
            {
                case 3:
                case 6:
                case 11:
                    icon.flipX = true;
                    break;
                default:
                    icon.flipX = false;
                    break;
            }
        }
    }
}
