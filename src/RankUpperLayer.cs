/*
 * Promotion popup that plays its particle effect on Start and shows the medal and stars set by its
 * caller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankUpperLayer : MonoBehaviour
{
    public List<Image> stars;
    public Image rankIcon;
    public List<Sprite> rankIcons;
    public ParticleSystem effect;

    void Start()
    {
        effect.Play();
    }

    void Update()
    {
        
    }

    /// <summary>
    /// 设置勋章
    /// </summary>
    public void setRankIcon(int rankLevel)
    {
        // rankLevel must be a valid index into rankIcons.
        rankIcon.sprite = rankIcons[rankLevel];
    }

    /// <summary>
    /// 设置星
    /// </summary>
    public void setStar(int starLevel)
    {
        // Same rule as in RankInfo: every star is hidden, then those at indices below starLevel
        // are shown.
        foreach (Image star in stars)
        {
            star.gameObject.SetActive(false);
        }

        for (int i = 0; i < stars.Count; i++)
        {
            if (i < starLevel)
            {
                stars[i].gameObject.SetActive(true);
            }
        }
    }
}
