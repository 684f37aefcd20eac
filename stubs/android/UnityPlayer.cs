// Stands in for the Android host's com.unity3d.player.UnityPlayer, which hands the scripts the running activity.
namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static android.app.Activity currentActivity;
    }
}
