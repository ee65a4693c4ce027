using UnityEngine;
using System.Linq;

// INSTRUCTIONS.
// Place this script on a Empty GameObject.
// Add to this game object all the objects you want to do something in inspecitor by editing the array
// Add in the prefab that will change it in the inspector
// When the game runs it will change all objects stored in the inspector to the prefab your selected in the inspector


/// <summary>
/// Change object in runtime mode and editor.
/// </summary>
[ExecuteInEditMode]
public class ChangeObjectToPrefab : MonoBehaviour {

	public Transform[] objects;
    public Object prefab;
    public bool doIt = false;

	/// <summary>
	/// An empty array collects the transforms of all child Tree components.
	/// </summary>
	void Start() {
		if (objects == null || objects.Length == 0) 
		{
			objects = GetComponentsInChildren<Tree>().Select(ob => ob.GetComponent<Transform>()).ToArray();
		}
	}
    // Test run:
    // Drag n' drop a Prefab instance into every slot in the Inspector of this script (if you drag a prefab into the objects array it will not be observed as a script you are warned)
    // Drag n' drop a prefab you want the script to switch all those prefab instances with into the Prefab slot in the inspector of this script
    // TURN ON doIt
    // You may want Turn off doIt if you are placing this on a object you want it to do this upon load always

	void Update () {
        // Swaps each object for a prefab instance with the same pose, once per toggle.
        // DestroyImmediate is used because Destroy is not allowed in edit mode.
        if (doIt)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                var obj = objects[i];
                // as GameObject yields null unless prefab is a GameObject, and go.name would then
                // throw.
                var go = Instantiate(prefab,
                                         obj.position, obj.rotation) as GameObject;
                go.name = prefab.name;
                go.transform.parent = transform;

                DestroyImmediate(objects[i].gameObject);
                objects[i] = go.transform;
            }
            doIt = false;
        }
	}

}
