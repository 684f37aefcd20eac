/*
 * Base for scripts that wait for a scene level. Go polls once per frame until
 * scene.getCurrentLevel reaches level, then starts the subclass's doWork coroutine.
 */
using UnityEngine;
using System.Collections;
public abstract class basicScript : MonoBehaviour
{
	//공용변수
	public GlobalProperty GlobalProperty;

	public basicScript ()
	{
		this.GlobalProperty = new GlobalProperty ();
	}

	public IEnumerator Go(int level)
	{
		while(scene.getCurrentLevel() < level)
		{
			yield return null;
		}
		StartCoroutine(doWork());
	}
    // must override
	public abstract IEnumerator doWork();
}
