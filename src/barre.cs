using UnityEngine;

/// <summary>
/// A fighter's health bar ("Barre vert Gauche" or "Barre vert Droite"). Its width follows Hp, and
/// an empty bar loses the round for its fighter.
/// </summary>
public class barre : MonoBehaviour
{
    public float Hp = 100f;

    /// <summary>
    /// True for the right fighter's bar.
    /// </summary>
    public bool droite;

    [SerializeField]
    private GameEndCtrl gameEndCtrl;

    void FixedUpdate()
    {
        transform.localScale = new Vector3(Mathf.Max(Hp, 0f) / 100f, 1f, 1f);
        // timeToReset is 1 until the round ends, so the round ends once.
        if (Hp <= 0 && gameEndCtrl.timeToReset == 1)
        {
            gameEndCtrl.endRound(droite);
        }
    }
}
