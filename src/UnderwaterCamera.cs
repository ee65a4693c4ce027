/*
 * Switches the scene between an underwater look and an above-water look when this camera crosses
 * the water height. Going below swaps the rain sound and particles for the underwater sound,
 * applies the underwater fog and clears the camera to a solid colour. Going back above restores
 * rain, fog and the skybox. isUnder makes each switch run only once per crossing.
 */
using UnityEngine;


public class UnderwaterCamera : MonoBehaviour {

	private float waterLevel;
	public Transform waterTrf;

	public GameObject[] barOxygenObjects;

	public GameObject rainPtcl;
	public GameObject rainSnd;
	public GameObject underWaterSnd;

	public Color fogColorUnder;
	public Color fogColorOver;

	public float fogDensityUnder = 0.05f;
	public float fogDensityOver = 0.005f;

	public bool isUnder;
	
	private Camera cam;
	
	void Awake() 
	{
		// The water height is read only once, so later moves of waterTrf are not followed.
		waterLevel = waterTrf.position.y;
		if (cam == null)
		{
		cam = GetComponent<Camera>();
		}
	}
	
	void Update () 
	{
		var pos = transform.position;
		// At exactly the water height, the camera counts as underwater.
		if (pos.y <= waterLevel && !isUnder)
		{
			//Complete submersion
			rainSnd.SetActive(false);
			underWaterSnd.SetActive(true);
			rainPtcl.SetActive(false);

			RenderSettings.fogColor = fogColorUnder;
			
			RenderSettings.fogDensity = fogDensityUnder;
			
			// Solid colour clear underwater. Above water, it goes back to Skybox.
			cam.clearFlags = CameraClearFlags.SolidColor;
			isUnder = true;
			
			foreach (GameObject go in barOxygenObjects)
			{
				
			}
		}
		if (transform.position.y > waterLevel && isUnder)
		{
			rainSnd.SetActive(true);
			underWaterSnd.SetActive(false);
			rainPtcl.SetActive(true);

			RenderSettings.fogColor = fogColorOver;

			RenderSettings.fogDensity = fogDensityOver;

			cam.clearFlags = CameraClearFlags.Skybox;

			isUnder = false;

			foreach (GameObject go in barOxygenObjects)
			{

			}
		}
	}
}
