/*
 * Owns the active MultipleLineDrawController. It instantiates one from LinePrefab.getLine for the
 * chosen id, re-raises that controller's three events through its own, and on later calls replaces
 * it while carrying over the lines already drawn.
 */
using UnityEngine;
using UnityEngine.Events;

public class LineUpdater : MonoBehaviour
{
    public MultipleLineDrawController.LineEvent onLineInit;
    public MultipleLineDrawController.LineEvent onLineFinish;
    public MultipleLineDrawController.LineEvent onNewLineCreated;

    private MultipleLineDrawController lineController;

    void Start()
    {
        UpdateLine();
    }

    public void UpdateLine()
    {
        var oldLineController = lineController;

        // A non-negative getLinePreuse id takes priority; otherwise getCurrentLineID is used.
        var id = ShopLineList.getLinePreuse();
        if (id < 0)
        {
            id = ShopLineList.getCurrentLineID();
        }

        var prefab = LinePrefab.getLine(id);
        lineController = Instantiate(prefab, this.transform, false);
        lineController.transform.localPosition = new Vector3(0, 0, 0);
        lineController.gameObject.name = this.gameObject.name;

        lineController.onLineInit.AddListener((drawer) => { onLineInit.Invoke(drawer); });
        lineController.onLineFinish.AddListener((drawer) => { onLineFinish.Invoke(drawer); });
        lineController.onNewLineCreated.AddListener((drawer) => { onNewLineCreated.Invoke(drawer); });

        // Lines are cloned into the new controller before the old one is destroyed, because
        // cloneLines reads the old controller's drawers.
        if (oldLineController != null)
        {
            lineController.cloneLines(oldLineController);
            Destroy(oldLineController.gameObject);
        }
    }
}
