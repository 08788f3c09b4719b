using UnityEngine;
using UnityEngine.Events;

public class LineUpdater : MonoBehaviour
{
    public MultipleLineDrawController.LineEvent onLineInit;
    public MultipleLineDrawController.LineEvent onLineFinish;
    public MultipleLineDrawController.LineEvent onNewLineCreated;

    private MultipleLineDrawController newTransform;

    void Start()
    {
        UpdateLine();
    }

    /// <summary>
    /// Swaps in the controller for the line style in current use, a pre-use id if there is one or
    /// else the current id. Existing lines are copied over before the old controller is destroyed.
    /// </summary>
    public void UpdateLine()
    {
        var currentTransform = newTransform;

        var id = ShopLineList.getLinePreuse();
        if (id < 0)
        {
            id = ShopLineList.getCurrentLineID();
        }

        var prefab = LinePrefab.getLine(id);
        newTransform = Instantiate(prefab, this.transform, false);
        newTransform.transform.localPosition = new Vector3(0, 0, 0);
        newTransform.gameObject.name = this.gameObject.name;

        // Listeners go on the new controller, so the outside events keep working after a swap.
        newTransform.onLineInit.AddListener((drawer) => { onLineInit.Invoke(drawer); });
        newTransform.onLineFinish.AddListener((drawer) => { onLineFinish.Invoke(drawer); });
        newTransform.onNewLineCreated.AddListener((drawer) => { onNewLineCreated.Invoke(drawer); });

        if (currentTransform != null)
        {
            newTransform.cloneLines(currentTransform);
            Destroy(currentTransform.gameObject);
        }
    }
}
