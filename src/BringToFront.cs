/*
 * Each time it is enabled, moves itself last among its siblings, so it draws on top in Unity UI.
 */
using UnityEngine;

public class BringToFront : MonoBehaviour {

	void OnEnable () {
        transform.SetAsLastSibling();
    }
	
}
