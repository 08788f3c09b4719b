/*
 * In Awake, puts an instance of prefab in this object's place. With UpdateAsChild, the instance
 * becomes a child at the local origin and this component removes itself. Otherwise it becomes a
 * sibling with this object's local position, optionally its scale, and its sibling index, and this
 * object is destroyed. Either way, the instance takes this object's name.
 */
using UnityEngine;

public class TransformUpdater : MonoBehaviour
{
    public bool UpdateAsChild = false;
    public bool UpdateScale = false;
    public Transform prefab;

    void Awake(){
        Transform tr;
        if(prefab.GetComponent<RectTransform>() != null){
            tr = Instantiate(prefab.GetComponent<RectTransform>(),UpdateAsChild ? transform : transform.parent, false);
        }else{
            tr = Instantiate(prefab,UpdateAsChild ? transform : transform.parent, false);
        }
        if(UpdateAsChild){
            tr.transform.localPosition = new Vector3(0,0,0);
        }else{
            tr.transform.localPosition = transform.localPosition;
        }
        if(UpdateScale && UpdateAsChild == false){
            tr.transform.localScale = transform.localScale;
        }
        tr.gameObject.name = transform.gameObject.name;
        if(UpdateAsChild){
            Destroy(this);
        }else{
            tr.SetSiblingIndex(transform.GetSiblingIndex());
            Destroy(gameObject);
        }
    }

}
