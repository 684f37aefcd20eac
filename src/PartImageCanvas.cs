/*
 * Canvas holding a wish-list controller reference, whose doWork coroutine ends as soon as it
 * starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static wishListController;

public class PartImageCanvas : basicCanvas
{
    public wishListController WishListController;
    public override IEnumerator doWork()
    {
        yield break;
    }

    public void saveClicked() {

    }

}
