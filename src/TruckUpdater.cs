/*
 * Replaces this object's children with an instance of the selected truck prefab. It passes level
 * settings into the truck's collector and wheel components, and lines the truck up with this
 * object. UpdateSkin later copies sprites from the currently selected prefab onto the live truck.
 */
using System.Linq;
using UnityEngine;

public class TruckUpdater : MonoBehaviour
{
    public int collectorActiveCollider;
    public int wheelActivePhysicsMaterial;

    TruckController truck;

    private void Awake()
    {
        // Any existing children are destroyed first, so only the spawned truck stays under this
        // object.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        int truckPreUse = ShopTruckList.getTruckPreuse();
        // A negative pre-use value falls back to the current truck ID.
        // GamePlayController.backButton writes -1 for this.
        if (truckPreUse < 0)
        {
            truckPreUse = ShopTruckList.getCurrentTruckID();
        }
        TruckController truckPrefab = TruckPrefab.getTruck(truckPreUse);
        truck = Instantiate(truckPrefab, transform.parent, false);
        truck.transform.SetParent(transform);
        // Both values are set right after instantiation, before the Start methods that read them
        // have run.
        truck.GetComponentInChildren<RockCollectorController>(true).activeCollider = collectorActiveCollider;
        truck.GetComponentInChildren<WheelPhysicsMaterialInitialize>(true).materialType = wheelActivePhysicsMaterial;
        // The position is reset after reparenting, which puts the truck exactly at this object's
        // origin.
        truck.transform.localPosition = new Vector3(0, 0, 0);
        // Only the x scale is multiplied, by FuncMath.laydau of this object's x scale.
        truck.transform.localScale = new Vector3(FuncMath.laydau(transform.localScale.x) * truck.transform.localScale.x, truck.transform.localScale.y, truck.transform.localScale.z);
        truck.transform.rotation = transform.rotation;
        // The truck takes this object's name.
        truck.gameObject.name = transform.gameObject.name;
    }

    public void UpdateSkin()
    {
        int truckPreUse = ShopTruckList.getTruckPreuse();
        if (truckPreUse < 0)
        {
            truckPreUse = ShopTruckList.getCurrentTruckID();
        }
        TruckController truckPrefab = TruckPrefab.getTruck(truckPreUse);
        SpriteRenderer[] targetSprites = truckPrefab.GetComponentsInChildren<SpriteRenderer>(true);
        SpriteRenderer[] sourceSprites = truck.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (SpriteRenderer truckImage in sourceSprites)
        {
            // Sprites are matched by transform name, and the first match wins. A renderer with no
            // match keeps its current sprite.
            SpriteRenderer matchedImage = targetSprites.Where((_image) => _image.transform.name.Equals(truckImage.transform.name)).FirstOrDefault();
            if (matchedImage != null)
            {
                truckImage.sprite = matchedImage.sprite;
            }
        }
    }
}
