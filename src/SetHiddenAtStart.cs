/*
 * Deactivates its GameObject in Start, keeping it hidden until activated.
 */
using UnityEngine;


public class SetHiddenAtStart : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(false);
    }
}
