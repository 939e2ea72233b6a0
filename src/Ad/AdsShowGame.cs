using Ad;
using UnityEngine;

namespace Ad
{
public class AdsShowGame : MonoBehaviour
{
    public int chanceAds;
    private GameManager gManag;
    public GameObject Manager;

    // Start is called before the first frame update
    private void Start()
    {
    }
}
}
