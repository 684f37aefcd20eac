/*
 * Canvas whose doWork ends at once; saveClicked runs the part controller's getImg coroutine on
 * that controller, so it lives and stops with that component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static wishListController;

public class SaveCanvas : basicCanvas
{
    public wishListController WishListController;
    public select_tune selectTune;
    public partController PartController;
    public override IEnumerator doWork()
    {
        yield break;
    }

    public void saveClicked() {
        PartController.StartCoroutine(PartController.getImg());
    }

}
