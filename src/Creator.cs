/*
 * Drives a placement preview for building. Awake hides the preview, the build button and the
 * slider. UpdateObj2 loads a mesh and offsets from a ReferenceOnMeshFilter. Each frame, Update
 * places the preview at target plus offsetPosition, turned by the slider, and for a Boat toggles
 * material and build button by whether it touches Water. CreateObj moves the real object to the
 * preview pose minus the offset, consumes the item, records the build and resets everything.
 */
using UnityEngine;
using UnityEngine.UI;

public class Creator : MonoBehaviour {

    private float fbGridSize;
    public ItemType objtype;
    public GameObject obj;
    public Transform plrtr;
    public Transform target;
    public Material On;
    public Material Of;
    private GameController gc;
    private float gridStep;
    private float yawStep;
    private MeshFilter meshFilter;
    private MeshRenderer meshRenderer;
    private Slider slider;
    public Vector3 offsetPosition;
    public Vector3 offsetRotation;
    public Vector3 offsetScale;
    public ItemType type;
    private bool onWater;

    void Awake ()
    {   
        // The preview starts at zero scale; Update later sets localScale to offsetScale on every
        // frame.
        transform.localScale = new Vector3(0,0,0);
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        gc.btnCreator.transform.localScale = new Vector3(0,0,0);
        gc.Slider.transform.localScale = new Vector3(0,0,0);
        fbGridSize = gc.fbGridSize;
        gridStep = fbGridSize * 2;
        yawStep = 45f;
        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();
        slider = GameController.Instance.Slider.GetComponent<Slider>();
    }
    	
	/// <summary>
	/// Called every frame from Update. Yaw is slider.value times 2 plus offsetRotation.y, so a
	/// slider value of 45 with an offset of 10 gives 100 degrees.
	/// </summary>
	void UpdateObj (ItemType it ,Transform tr, int k = 2) 
    {
        gridStep = fbGridSize * k;

        tr.eulerAngles = new Vector3(offsetRotation.x, slider.value * 2 + offsetRotation.y, offsetRotation.z);

        tr.position = new Vector3(target.position.x, target.position.y, target.position.z);
        tr.position += offsetPosition;
        tr.localScale = offsetScale;
	}
    /// <summary>
    /// Only boats are checked; the button and material are left alone for any other type.
    /// </summary>
    public void canBuild()
    {
        if(objtype == ItemType.Boat)
        {
            if (onWater)
            {
                meshRenderer.material = On;
                gc.btnCreator.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                meshRenderer.material = Of;
                gc.btnCreator.transform.localScale = new Vector3(0, 0, 0);
            }
        }
    }

    /// <summary>
    /// obj must carry a ReferenceOnMeshFilter; its mesh and three offsets become the preview's.
    /// </summary>
    public void UpdateObj2(GameObject obj)
    {
        meshFilter.mesh = obj.GetComponent<ReferenceOnMeshFilter>().Mesh.mesh;
        transform.localScale = obj.transform.localScale;
        transform.rotation = obj.transform.rotation;

        offsetPosition = obj.GetComponent<ReferenceOnMeshFilter>().offsetPosition;
        offsetRotation = obj.GetComponent<ReferenceOnMeshFilter>().offsetRotation;
        offsetScale = obj.GetComponent<ReferenceOnMeshFilter>().offsetScale;
    }

    void Update()
    {
        canBuild();
        // Uses the default k of 2 for gridStep.
        UpdateObj(objtype, transform);
    }

    /// <summary>
    /// Entering any collider on the Water layer marks the preview as afloat, which canBuild reads
    /// for boats.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Water"))
        {
            onWater = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Water"))
        {
            onWater = false;
        }
    }

    /// <summary>
    /// Snaps player yaw to 45-degree steps plus 90 for stairs: a yaw of 100 gives round(2.22) = 2,
    /// then 90 + 90 = 180. Tables are raised by fixed heights.
    /// </summary>
    void TransformObj(ItemType it, Transform tr)
    {
        switch (it)
        {
            case ItemType.BStair:
                tr.position += new Vector3(0, 0.2f, 0);
                tr.rotation = Quaternion.Euler(0, Mathf.Round(plrtr.rotation.eulerAngles.y / yawStep) * yawStep + 90f, 0);
                break;

            case ItemType.BTable:
            case ItemType.BTableW:
            case ItemType.BTableA:
            case ItemType.BTableB:
                tr.position += new Vector3(0, 0.5f, 0);
                break;
            case ItemType.BTableM:
                tr.position += new Vector3(0, 1f, 0);
                break;
            case ItemType.BTableS:
                tr.position += new Vector3(0, 0.5f, 0);
                break;
        }
        
    }

    public void CreateObj()
    {
        obj.transform.rotation = Quaternion.Euler(obj.transform.eulerAngles.x, transform.eulerAngles.y, obj.transform.eulerAngles.z);
        // Subtracts the offset that UpdateObj added, so the object lands where the preview's
        // anchor was.
        obj.transform.position = transform.position - offsetPosition;
        transform.localScale = new Vector3(0f, 0f, 0f);
        GameController.Instance.ConsumeItem(objtype);

        GameController.Instance.buildsaver.AddBuild(objtype, obj.transform);

        gc.btnCreator.transform.localScale = new Vector3(0, 0, 0);
        gc.Slider.transform.localScale = new Vector3(0, 0, 0);
        offsetPosition = new Vector3(0, 0, 0);
        offsetRotation = new Vector3(0, 0, 0);
        // With offsetScale zero, UpdateObj keeps the preview at zero scale until UpdateObj2 loads
        // new offsets.
        offsetScale = new Vector3(0, 0, 0);
        objtype = ItemType.Fists;
    }

    
}
