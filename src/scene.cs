/*
 * Holds game progress in static fields shared by all callers, so Level, setLevel, getCurrentLevel
 * and levelUp all read and write the same counter, which starts at 1.
 */
using UnityEngine;
public class scene
{
    private static scene instance;
    private static int level = 1;
    private static string _scene;

    public scene()
    {
    }

    public static int Level
    {

        get
        {
            return level;
        }
        set
        {
            level = value;
        }

    }


    public static string Scene
    {

        get
        {
            return _scene;
        }
        set
        {
            _scene = value;
        }

    }


    public static scene Instance
    {
        get
        {
            if (instance == null)
            {
                // Built only on the first read; later reads return this same object.
                instance = new scene();
            }
            return instance;
        }
    }
    public static void levelUp()
    {
        level++;
        // Logs after incrementing, so level 3 becomes 4 and logs "4:level".
        MyLog.MyLogger.Log(level + ":level");
    }
    public static void setLevel(int i)
    {
        level = i;
    }
    //New Custom Function to get direct current level - This will clean up code a bit.
    //Yet also another form of encapsulation
    public static int getCurrentLevel()
    {
        return level;
    }

}
