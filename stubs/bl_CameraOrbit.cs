// Stands in for the third-party orbit camera bl_CameraOrbit, written from its callers (assetCotrollerCar, newUIscript).
using UnityEngine;

public class bl_CameraOrbit : MonoBehaviour {
    public Transform Target;
}
