/*
 * Fills a detail panel from a quality level q, which indexes the outline colour list and names the
 * board sprite; for example, q 2 uses the third colour and Item/main_tb_show_2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TreasureDetail : MonoBehaviour
{
    public List<Color> outlineColores;
    public Text title;
    public Text detail;
    public Image board;

    public void init(string title,string detail,int q)
    {
        this.title.text = title;
        (this.title.GetComponentInChildren<Outline>() as Shadow).effectColor = outlineColores[q];
        this.detail.text = detail;
        board.sprite = Resources.Load<Sprite>("Item/main_tb_show_" + q);
    }
}
