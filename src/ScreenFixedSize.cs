/*
 * Component holding a scale value and an iPad check on the device model.
 */
using UnityEngine;
public class ScreenFixedSize : MonoBehaviour
{
	void Start()
	{
		
	}

	bool isIpad()
	{
		// ipad 机型必定是 "ipad"开头
		return SystemInfo.deviceModel.ToLower().Trim().StartsWith("ipad");
	}

	public float scale = 1f;

}
