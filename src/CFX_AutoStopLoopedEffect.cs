/*
 * Stops a particle system and its children once a countdown from effectDuration runs out, and
 * restarts the count each time the component is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
/// <summary>
/// 用于在指定的时间后停止正在播放的粒子系统
/// </summary>
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
    //在停止粒子系统之前的持续时间(以秒为单位)
    public float effectDuration = 2.5f;
    private float d;
    void OnEnable()
    {
        d = effectDuration;
    }

    void Update()
    {
        // The d > 0 guard makes the stop run once per enable, and with an effectDuration of 0 or
        // less nothing is ever stopped. At 2.5 s and 60 fps it fires after about 150 frames.
        if (d > 0)
        {
            d -= Time.deltaTime;
            if (d <= 0)
            {
                GetComponent<ParticleSystem>().Stop(true);
                var cfx_demo_Translate = gameObject.GetComponent<CFX_Demo_Translate>();
                if (cfx_demo_Translate != null)
                {
                    cfx_demo_Translate.enabled = false;
                }
            }
        }
    }
}
