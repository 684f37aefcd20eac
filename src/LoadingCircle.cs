/*
 * Shows or hides its own GameObject through start and end.
 */
using UnityEngine;

public class LoadingCircle : MonoBehaviour
{
    public void start()
    {
        gameObject.SetActive(true);
    }

    public void end()
    {
        gameObject.SetActive(false);
    }
}
