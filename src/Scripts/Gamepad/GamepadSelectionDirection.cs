/*
 * Names the neighbour objects that InputResponder selects from this one in each direction.
 */
using UnityEngine;

public class GamepadSelectionDirection : MonoBehaviour{
 
    public GameObject rightSelection;
    public GameObject leftSelection;
    public GameObject upSelection;
    public GameObject downSelection;
}
