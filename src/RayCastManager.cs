/*
 * Wraps physics raycasts: the distance to a named object along a direction, all hits between two
 * points, and the object under the mouse as seen from the main camera or from a camera carrying a
 * UICamera component.
 */
using UnityEngine;
using Talmeria.Up;
using Camera = UnityEngine.Camera;

public class RayCastManager : Singleton<RayCastManager> {

	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

    public float GetDistance(GameObject obj, Vector3 direction, string targetName) {
        float distance = 100f;
        // Casts up to 100 units from the object's position. It returns the distance to the first
        // hit whose transform name equals targetName, or -1 if none. RaycastAll does not sort hits
        // by distance, so with two such hits either may be returned.
        RaycastHit[] hitObj = Physics.RaycastAll(new Vector3(obj.transform.position.x, obj.transform.position.y, obj.transform.position.z), direction.normalized, distance);
        Debug.DrawRay(obj.transform.position, direction.normalized, Color.magenta, 10f);
        if (hitObj != null && hitObj.Length > 0) {
            for (int i = 0; i < hitObj.Length; ++i) {
                if (targetName == hitObj[i].transform.name) {
                    return Vector3.Distance(obj.transform.position, hitObj[i].point);
                }
            }
        }
        return -1;
    }

    public RaycastHit[] GetSpaceObj(Vector3 pos1, Vector3 pos2) {
        float distance = Vector3.Distance(pos1, pos2);
        Vector3 dir = pos2 - pos1;
        // Finds hits only along the segment from pos1 to pos2. The debug ray drawn below is one
        // unit long because its direction is normalized.
        RaycastHit[] hitObj = Physics.RaycastAll(pos1, dir.normalized, distance);
        Debug.DrawRay(pos1, dir.normalized, Color.gray, 10f);
        return hitObj;
    }

    public GameObject GetScreenPointObj() {
        GameObject obj = null;
        if (Camera.main == null) {
            Debug.Log("main null");
            return null;
        }
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Casts with no length or layer limit, so the nearest collider of any layer is returned;
        // null means nothing was hit.
        if (Physics.Raycast(ray.origin, ray.direction, out hit)) {
            obj = hit.collider.gameObject;
        }
        return obj;
    }

    public GameObject GetUIScreenPointObj() {
        GameObject obj = null;
        Camera uiCamera = null;
        // When several cameras carry UICamera, the last one in allCameras is used.
        for (int i = 0; i < Camera.allCamerasCount; ++i) {
            if (Camera.allCameras[i].GetComponent<UICamera>() != null) {
                uiCamera = Camera.allCameras[i];
            }
        }

        if (null == uiCamera) {
            Debug.Log("NULL");
            return null;
        }
        Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray.origin, ray.direction, out hit)) {
            obj = hit.collider.gameObject;
        }
        return obj;
    }
}
