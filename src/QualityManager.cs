using UnityEngine;

/// <summary>
/// This class is to manage if the device is high or low end.
/// </summary>
public class QualityManager : Singleton<QualityManager>
{
	private bool m_IsLowEndDevice = false;
	
	void Start()
	{
		// A device is low-end if it reports under 700 MB of memory or a screen under 720 pixels
		// tall.
		if(SystemInfo.systemMemorySize < 700 || Screen.height < 720)
		{
			m_IsLowEndDevice = true;
		}
	}
	
	public bool IsLowEndDevice()
	{
		return m_IsLowEndDevice;
	}
}
