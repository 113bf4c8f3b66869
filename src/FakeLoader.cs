/*
 * Hides its own game object once the serialized delay has elapsed after Start, acting as a timed
 * loading screen.
 */
using UnityEngine;
using System.Collections;

public class FakeLoader : MonoBehaviour {

    [SerializeField]
    private float timeToShowFor;

    private bool shown;

	// Use this for initialization
	void Start () {
        if (!shown) {
            StartCoroutine(Hide());
            shown = true;
        }
    }

    IEnumerator Hide() {
        yield return new WaitForSeconds(timeToShowFor);
        transform.gameObject.SetActive(false);
    }
}
