/*
 * Routes one finger at a time to the highest-order SubMultipleTouchController whose parentTag
 * equals touchTag and whose isMatch accepts the touch's position. The chosen controller gets a
 * proxy Touch, and start, drag and end are forwarded to it from the real touch. count tracks every
 * finger held; currentTouch is the routed one until it ends.
 */
using System.Linq;
using UnityEngine;

public class MultipleObjectTouchBehaviour : MultipleTouchBehaviour {
    public string touchTag;
    new void Awake () {
        base.Awake();
        multiTouchController.registerNewTouch = (MultipleTouchController.Touch touch) => {
            // Only a touch that begins while no finger is held gets routed; later fingers are just
            // counted.
            if ((currentTouch == null && count == 0)) {
                try{
                    SubMultipleTouchController subTouchController = SubMultipleTouchController.subTouchs
                        .Where((_touchController) => {
                            return _touchController.parentTag.Equals(touchTag) && _touchController.isMatch(touch.lastPosition);
                        })
                        .OrderBy((_touchController) => {
                            return _touchController.order;
                        })
                        .Last();
                    MultipleTouchController.Touch newTouch = new MultipleTouchController.Touch(){
                        lastPosition = touch.lastPosition, 
                        fingerID = touch.fingerID
                    };
                
                    if (subTouchController.registerNewTouch != null) {
                        subTouchController.registerNewTouch(newTouch);
                    }
                    touch.onTouchStart = (screenPosition) => {
                        newTouch.onTouchStart(screenPosition);
                    };
                    touch.onDragging = (screenPosition) => {
                        if (newTouch != null) {
                            if (count <= 1) {
                                newTouch.onDragging(screenPosition);
                            } else {
                                // A second finger ends the proxy early and drops it, so nothing
                                // more is forwarded to it.
                                newTouch.onTouchEnd(screenPosition);
                                newTouch = null;
                            }
                        }
                    };
                    touch.onTouchEnd = (screenPosition) => {
                        if (newTouch != null) {
                            newTouch.onTouchEnd(screenPosition);
                        }
                        currentTouch = null;
                    };

                    currentTouch = touch;
                } catch {
                }
            }
            
            // Appending these keeps onTouchStart non-null, so the controller keeps every touch and
            // count can follow each release.
            touch.onTouchStart += (screenPosition) => {
            };
            touch.onDragging += (screenPosition) => {
            };
            touch.onTouchEnd += (screenPosition) => {
                count--;
            };
            count++;
        };
    }
    int count = 0;
    MultipleTouchController.Touch currentTouch;
}
