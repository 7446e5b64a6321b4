/*
 * Moves this UI object to the end of its sibling list each time it is enabled, so it draws above
 * its siblings.
 */
using UnityEngine;

public class UIBringToFront : MonoBehaviour
{
	void OnEnable()
    {
        transform.SetAsLastSibling();
    }
}
