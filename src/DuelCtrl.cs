/*
 * Scene component that hands out a duel setup; getInstance searches for the GameObject named
 * DuelCtrl on every call, so that object must exist in the loaded scene.
 */
using System.Collections.Generic;
using Level;
using UnityEngine;

public class DuelCtrl : MonoBehaviour
{
    // Use this for initialization
    public GameObject a;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static DuelCtrl getInstance()
    {
        return GameObject.Find("DuelCtrl").GetComponent<DuelCtrl>();
    }

    public DuelData getDuelData()
    {
        // The returned object carries only colorIndex, holding the single value 7.
        DuelData duelData = new DuelData();
        duelData.colorIndex = new List<int> { 7 };
        return duelData;
    }

    private bool checkSP()
    {
        return false;
    }

    private void onePlayer()
    {
    }

    private void twoPlayer()
    {
    }

    private void rank()
    {
    }

    private void lead() { }
}
