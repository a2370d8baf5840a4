using UnityEngine;

// The controller on each leg; Carsmash switches it off when the character falls.
public class LimbController2 : MonoBehaviour {
}
