/*
 * Adds no behaviour: its Start and Update methods are both empty.
 */
using UnityEngine;

public class RadioMusic : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
