// Stands in for the Android host's com.dorrarix.indicar.UnityPlayerActivity: menuClicked hands the app back to the host.
using System.Collections.Generic;

namespace com.dorrarix.indicar
{
    public class UnityPlayerActivity : android.app.Activity
    {
        public UnityPlayerActivity(Dictionary<string, string> extras) : base(new android.content.Intent(extras))
        {
        }

        public static void menuClicked()
        {
            UnityEngine.Debug.Log("UnityPlayerActivity.menuClicked: back to the host");
            UnityEngine.Application.Quit();
        }
    }
}
