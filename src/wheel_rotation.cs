/*
 * Runs a drive preview while the shared start flag is on. Each frame it slides the road forward
 * along z and spins the current wheel's corners around their x axis.
 */
using UnityEngine;

public class wheel_rotation : MonoBehaviour
{
    public Transform road;
    public static bool start = false;
    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Flips the static flag, so every instance starts or stops together.
    /// </summary>
    public void toogle()
    {
        start = !start;
    }

    public float rotation = 1000;

    // Update is called once per frame
    void Update()
    {
        if (start)
        {
            road.position = new Vector3(road.position.x, road.position.y, road.position.z + 10 * Time.deltaTime);
            road.gameObject.SetActive(true);

            foreach (Transform wheel in partController.Parts
                .Find(item => item.partCategory == "wheel").partAsset)
            {
                wheel.GetComponent<Transform>().transform.Rotate(Vector3.right * rotation * Time.deltaTime);
            }
        }
    }
}
