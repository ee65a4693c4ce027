/*
 * Moves this object's local position on a map from the FPSController's world x and z, using
 * x*kx+cx and z*ky+cy. It does this on enable and every frame, so a player at world x=0 lands at
 * local x=-88.
 */
using UnityEngine;

public class MapaPosition : MonoBehaviour {

    public float kx= -0.54473686F;
    public float ky = 0.54210526F;
    public float cx = -88F;
    public float cy = 43.5F;

    Transform tr;
    public Transform pltr;
    void Awake () {
        tr = transform;
        pltr = GameObject.Find("FPSController").transform;
    }

    void OnEnable()
    {
        tr.localPosition = new Vector3(pltr.position.x* kx+cx,pltr.position.z* ky+cy,0);
    }

    void Update () {
        tr.localPosition = new Vector3(pltr.position.x* kx+cx,pltr.position.z* ky+cy,0);
    }
}
