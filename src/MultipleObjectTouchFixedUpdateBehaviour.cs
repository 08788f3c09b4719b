/*
 * Hands every new touch, unchanged, to the highest-order SubMultipleTouchController whose
 * parentTag equals touchTag and whose isMatch accepts its position.
 */
using System.Linq;
using UnityEngine;

public class MultipleObjectTouchFixedUpdateBehaviour : MultipleTouchFixedUpdateBehaviour {
    public string touchTag;
    new void Awake () {
        base.Awake();
        multiTouchController.registerNewTouch = (MultipleTouchController.Touch touch) => {
            try{
                SubMultipleTouchController subTouchController = SubMultipleTouchController.subTouchs
                    .Where((_touchController) => {
                        return _touchController.parentTag.Equals(touchTag) && _touchController.isMatch(touch.lastPosition);
                    })
                    .OrderBy((_touchController) => {
                        return _touchController.order;
                    })
                    .Last();
                if (subTouchController.registerNewTouch != null) {
                    subTouchController.registerNewTouch(touch);
                }
            } catch {
            }
        };
    }
}
