/*
 * Canvas subtype whose doWork coroutine ends immediately without doing anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SuspensionCanvas : basicCanvas
{

    public override IEnumerator doWork()
    {
        yield break;
    }
}
