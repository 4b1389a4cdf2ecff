using UnityEngine;


public class vp_AssaultCrosshair : MonoBehaviour
{

	protected vp_FPPlayerEventHandler m_Player = null;		// component reference
	
	
	private vp_FPCamera playerFPCamera;
	private GameObject weaponCamera;
	public float zoomOffset = -8;

	public bool HideOnDeath = true;
	
	
	protected virtual void Awake()
	{
		m_Player = FindObjectOfType(typeof(vp_FPPlayerEventHandler)) as vp_FPPlayerEventHandler;
		playerFPCamera = m_Player.transform.GetComponentInChildren<vp_FPCamera>(); 
		weaponCamera = GameObject.Find("WeaponCamera");
	}
	
	
	protected virtual void OnEnable()
	{
		
		if (m_Player != null)
			m_Player.Register(this);
		
	}
	
	
	protected virtual void OnDisable()
	{
		
		if (m_Player != null)
			m_Player.Unregister(this);
		
	}
	

	/// <summary>
	/// Apply the camera zoom offset while zooming in first person
	/// </summary>
	void OnGUI()
	{
		
		// Dont apply the zoom offset if dead
		if (HideOnDeath && m_Player.Dead.Active)
			return;

		// Rewritten on every OnGUI call; the early return while dead leaves the last offset in
		// place.
		if (m_Player.Zoom.Active && m_Player.IsFirstPerson.Get())
		{
			playerFPCamera.ZoomOffset = zoomOffset;
		
		}
		else
		{
			// Zero clears the offset once zoom ends or first-person view is left.
			playerFPCamera.ZoomOffset = 0;

		}
		
	}

}
